using System.Collections.Generic;
using UISystem;
using UnityEngine;

namespace TeltaNex
{
    /// <summary>
    /// A tab of the leaderboard popup: one LeaderboardItem row per entry of its board, ranked
    /// from 1. Each tab names its board and how it is loaded.
    /// </summary>
    public class ModuleLeaderboard : Module
    {
        public LeaderboardItem leaderboardItem;
        public Transform content;

        List<LeaderboardItem> rows = new List<LeaderboardItem>();

        protected virtual List<LeaderboardDataItem> Board
        {
            get { return new List<LeaderboardDataItem>(); }
        }

        protected virtual bool IsLoaded
        {
            get { return false; }
        }

        protected virtual void Load()
        {
        }

        public override void Show()
        {
            base.Show();
            PopulateList();
            // The board is asked for until it has loaded once; FacebookLeaderBoard calls
            // PopulateList again when the answer arrives, and SignOut clears the flag.
            if (!IsLoaded)
            {
                Load();
            }
        }

        /// <summary>
        /// Replaces the old rows with one row per entry of the board.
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

            List<LeaderboardDataItem> board = Board;
            for (int i = 0; i < board.Count; i++)
            {
                LeaderboardItem row = Instantiate(leaderboardItem, content);
                row.SetItem(i + 1, board[i]);
                rows.Add(row);
            }
        }
    }
}
