// Stand-in for the Game Center plugin's GameCenterManager: reported scores are kept in memory, the best per
// leaderboard, and showing the leaderboards logs them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GameCenterManager
{
    public static readonly Dictionary<int, long> Best = new Dictionary<int, long>();

    public static void ReportScore(long score, int leaderboardId)
    {
        if (!Best.TryGetValue(leaderboardId, out long best) || score > best) Best[leaderboardId] = score;
    }

    public static void ShowLeaderboard() =>
        Debug.Log("GameCenter leaderboards: " + string.Join(", ", Best.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value)));
}
