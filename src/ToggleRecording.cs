/*
 * Copies a UI toggle's on state into the static recording-mode flag on SN_Persistent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleRecording : MonoBehaviour
{
    public void RecordingToggle (Toggle toggle)
    {
        if(toggle.isOn)
        {
            SN_Persistent.isRecordingMode = true;
        }

        else
        {
            SN_Persistent.isRecordingMode = false;
        }
    }
}
