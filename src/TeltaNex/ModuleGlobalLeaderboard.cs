using System.Collections.Generic;
using UISystem;
using UnityEngine;

namespace TeltaNex
{
    /// <summary>
    /// Global tab of the leaderboard popup: one LeaderboardItem row per entry of
    /// FacebookLeaderBoard.globalLeaderboard, ranked from 1.
    /// </summary>
    public class ModuleGlobalLeaderboard : Module
    {
        public LeaderboardItem leaderboardItem;
        public Transform content;

        List<LeaderboardItem> rows = new List<LeaderboardItem>();

        public override void Show()
        {
            base.Show();
            PopulateList();
            // The board is asked for until it has loaded once; FacebookLeaderBoard calls
            // PopulateList again when the answer arrives, and SignOut clears the flag.
            if (!FacebookLeaderBoard.Instance.isGlobalLBLoaded)
            {
                FacebookLeaderBoard.Instance.GetGlobalLeaderboard();
            }
        }

        /// <summary>
        /// Replaces the old rows with one row per entry of the global board.
        /// </summary>
        public void PopulateList()
        {
            foreach (LeaderboardItem row in rows)
            {
                if (row != null)
                {
                    Destroy(row.gameObject);
                }
            }
            rows.Clear();

            List<LeaderboardDataItem> board = FacebookLeaderBoard.Instance.globalLeaderboard;
            for (int i = 0; i < board.Count; i++)
            {
                LeaderboardItem row = Instantiate(leaderboardItem, content);
                row.SetItem(i + 1, board[i]);
                rows.Add(row);
            }
        }
    }
}
