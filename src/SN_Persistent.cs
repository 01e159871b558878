/// <summary>
/// Static settings kept across scene loads: the recording toggle (no fuel drain, whole path kept)
/// and the number of races started in this session.
/// </summary>
public static class SN_Persistent
{
    public static bool isRecordingMode = false;
    public static int raceCount = 0;
}
