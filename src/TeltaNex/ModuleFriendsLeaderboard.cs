/*
 * Points the leaderboard tab at the friends board: rows come from friendsLeaderboards, and Show
 * asks FriendScores for them until isFriendsLBLoaded is set.
 */
using System.Collections.Generic;

namespace TeltaNex
{
    /// <summary>
    /// Friends tab of the leaderboard popup: FacebookLeaderBoard.friendsLeaderboards.
    /// </summary>
    public class ModuleFriendsLeaderboard : ModuleLeaderboard
    {
        protected override List<LeaderboardDataItem> Board => FacebookLeaderBoard.Instance.friendsLeaderboards;

        protected override bool IsLoaded => FacebookLeaderBoard.Instance.isFriendsLBLoaded;

        protected override void Load() => FacebookLeaderBoard.Instance.FriendScores();
    }
}
