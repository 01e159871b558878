// Stand-in for the GPAndroid Play Games wrapper (leaderboards, achievements): keeps what it is sent.
using System.Collections.Generic;

public static class GPAndroid
{
    /// <summary>Scores reported, oldest first.</summary>
    public static readonly List<(string leaderboardId, int score)> scores = new List<(string, int)>();
    /// <summary>Achievement ids unlocked, oldest first (repeats included).</summary>
    public static readonly List<string> achievements = new List<string>();

    public static void ReportScore(string leaderboardId, int score) => scores.Add((leaderboardId, score));
    public static void UnlockAchievement(string achievementId) => achievements.Add(achievementId);
}
