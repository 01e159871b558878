/*
 * Static helpers that store the last reward-claim date and a day index in PlayerPrefs. They also
 * provide a three-hour cooldown measured from a saved UTC timestamp.
 */
using UnityEngine;
using System;

public class DateTimeManager
{
    static DateTime today;
    static DateTime lastDay;

    const string LastDate = "BlahBlahBlackSheep";
    static string dayString = "HaveYouAnyWool";
    static int dayIndex;

    public static int GetDayIndex()
    {
        return dayIndex;
    }

    public static DateTime GetLastDate()
    {
        today = GetCurrentDate();
        // Dates are stored in the current culture's short date format and parsed back with
        // Convert.ToDateTime. A missing key defaults to today.
        string lastDateString = PlayerPrefs.GetString(LastDate, today.ToString("d"));
        return System.Convert.ToDateTime(lastDateString);
    }

    public static void SetLastDate()
    {
        today = GetCurrentDate();
        PlayerPrefs.SetString(LastDate, today.ToString("d"));
        PlayerPrefs.SetInt(dayString, dayIndex);     
    }

    public static DateTime GetCurrentDate()
    {
        return System.DateTime.Today;
    }

    static void GetLastDay()
    {
        dayIndex = PlayerPrefs.GetInt(dayString, 0);
    }

    static bool IsDateChaged()
    {
        return today != lastDay;
    }

    static void ChangeDayIndex()
    {
        GetLastDay();
        // Adds one to the index until it reaches 6, then keeps it at 6.
        dayIndex = dayIndex >= 6 ? dayIndex : ++dayIndex;
    }

    public static void SetStartTimeOfButtonClick()
    {
        DateTime startTime = DateTime.UtcNow;
        PlayerPrefs.SetString("ButtonClickedOn", startTime.ToString("yyyyMMddHHmmss"));
    }

    static DateTime GetStartTimeOfButtonClick()
    {
        // A missing timestamp defaults to three hours ago, so the button counts as ready.
        string timerText = PlayerPrefs.GetString("ButtonClickedOn", System.DateTime.UtcNow.AddHours(-3).ToString("yyyyMMddHHmmss"));
        return DateTime.ParseExact(timerText, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static bool IsButtonEnabled()
    {
        DateTime dtNow = DateTime.UtcNow;
        DateTime dtOld = GetStartTimeOfButtonClick();
        TimeSpan span = dtNow.Subtract(dtOld);
        // Hours are truncated to whole numbers. For example, 2 h 59 min gives 2 and returns false,
        // while 3 h 0 min gives 3 and returns true.
        int wholeHours = (int)span.TotalHours;
        if (wholeHours >= 3)
        {
            return true;
        }
        return false;
    }
}
