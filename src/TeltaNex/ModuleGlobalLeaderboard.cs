/*
 * Points the leaderboard tab at the global board: rows come from globalLeaderboard, and Show asks
 * GetGlobalLeaderboard for them until isGlobalLBLoaded is set.
 */
using System.Collections.Generic;

namespace TeltaNex
{
    /// <summary>
    /// Global tab of the leaderboard popup: FacebookLeaderBoard.globalLeaderboard.
    /// </summary>
    public class ModuleGlobalLeaderboard : ModuleLeaderboard
    {
        protected override List<LeaderboardDataItem> Board => FacebookLeaderBoard.Instance.globalLeaderboard;

        protected override bool IsLoaded => FacebookLeaderBoard.Instance.isGlobalLBLoaded;

        protected override void Load() => FacebookLeaderBoard.Instance.GetGlobalLeaderboard();
    }
}
