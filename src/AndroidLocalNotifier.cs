/*
 * Sends and cancels Android local notifications through static calls on a Java plugin class, and
 * tracks the ids it issues. SendNotification draws a random id that avoids those saved as
 * "oldList", passes it to the plugin with the content and delay, and then records it in the static
 * indexList, which is persisted as "indexList". CancelNotification asks the plugin to cancel the
 * persisted ids, drops that key, and moves the in-memory ids into "oldList" before clearing them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class AndroidLocalNotifier
{
    static int messageIndex = 0;

    static List<int> indexList = new List<int>();

    public static void SendNotification(string titleText, string messageText, string bigIcon, string smallIcon, string subText, string tickerText, string notificationSound, int secondAfter)
    {
        // generating a unique messageId
        
        messageIndex = GetNewMessageIndex();
        
        AndroidJavaClass notificationClass = GetAppClass();

        notificationClass.CallStatic("sendNotification", new object[] { titleText, messageText, bigIcon, smallIcon,
            subText,tickerText, notificationSound, secondAfter, messageIndex });

        // store the currently message indexes to the indexList, to cancel them on next game launch
        indexList.Add (messageIndex);       
        PlayerPrefsX.SetIntArray ("indexList", indexList.ToArray ());
    }

    public static void CancelNotification ()
    {
        AndroidJavaObject notificationClass = GetAppClass();

        // cancel old notifications and clears the list
        notificationClass.CallStatic ("CancelNotification", new object[] {PlayerPrefsX.GetIntArray ("indexList") });
        PlayerPrefs.DeleteKey ("indexList");

        PlayerPrefs.DeleteKey ("oldList");
        // oldList is rewritten from the ids sent during this run, which GetNewMessageIndex later
        // reads to avoid reusing them.
        PlayerPrefsX.SetIntArray ("oldList", indexList.ToArray ());

        indexList.Clear ();
    }

    private static AndroidJavaClass GetAppClass()
    {
        return new AndroidJavaClass("com.pluginvendor.notification_plugin.EasyLocalNotification");
    }

    // message index generator ,avoiding collision
    private static int GetNewMessageIndex()
    {
        // Integer Range excludes the upper bound, so ids fall between 0 and int.MaxValue minus
        // one.
        int r = UnityEngine.Random.Range(0, int.MaxValue);

        int[] list = PlayerPrefsX.GetIntArray("oldList");

        if (list != null)
        {
            for (int i = 0; i < list.Length; i++)
            {
                while (list[i] == r)
                    r = UnityEngine.Random.Range(0, int.MaxValue);
            }
        }
        
        return r;
    }
}
