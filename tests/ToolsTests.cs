/*
 * Covers editor and debug helpers: a round trip of highlight tags through a JSON file, and lookups
 * in a dictionary keyed by two values. It also covers the inspector buttons that add money, unlock
 * every character and wipe the save.
 */
using System.IO;
using TeltaNex;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ToolsTests
    {
        [Fact]
        public void HighlightTagsAreSavedUnderTheDataPathAndTwoKeyMapsFindTheirPairs()
        {
            Example.Game game = Play.Splash();
            Tags tags = new Tags();
            tags.tagNames.Add("Ground");
            tags.tagColors.Add(Color.red);
            tags.instanceID.Add(7);
            // Save writes highlightData.json under Application.dataPath, and Load fills a fresh
            // Tags with the same three lists.
            HighlightData.Save(tags);
            Assert.True(File.Exists(Path.Combine(Application.dataPath, "highlightData.json")));
            Tags loaded = new Tags();
            HighlightData.Load(loaded);
            Assert.Equal(new[] { "Ground" }, loaded.tagNames);
            Assert.Equal(Color.red, loaded.tagColors[0]);
            Assert.Equal(new[] { 7 }, loaded.instanceID);

            var map = new MultiKeyDictionary<int, string, float>();
            // map[1] yields the inner map for key 1, so ContainsKey is true only for the exact
            // pair (1, "a").
            map[1]["a"] = 2.5f;
            Assert.True(map.ContainsKey(1, "a"));
            Assert.False(map.ContainsKey(1, "b"));
            Assert.False(map.ContainsKey(2, "a"));
            Assert.Equal(2.5f, map[1]["a"]);
            game.Stop();
        }

        [Fact]
        public void InspectorButtonsAddMoneyUnlockAllAndResetTheSave()
        {
            Example.Game game = Play.MainScene();
            SessionData s = game.Session;
            Play.Run(game, "call MoneyIncrementScript AddMoney", "call SessionData UnlockAll");
            // AddMoney adds 1000000 to the starting 100.
            Assert.Equal(1000100, s.GetTotalCash());
            Assert.True(s.IsFriendUnlocked(9) && s.IsVillainUnlocked(18));

            // After ResetSaves the cash is back to 100, and only the first friend and the first
            // villain stay unlocked.
            Assert.DoesNotContain("error", Play.Run(game, "call SessionData ResetSaves"));
            Assert.Equal(100, s.GetTotalCash());
            Assert.True(s.IsFriendUnlocked(0) && s.IsVillainUnlocked(0));
            Assert.False(s.IsFriendUnlocked(9) || s.IsVillainUnlocked(18));
            game.Stop();

            // Reopening the splash on the same data directory shows the terms popup again, so the
            // reset also cleared their acceptance.
            game = Play.Splash(game.DataDir);
            Assert.Contains("popup Info:", Play.Run(game, "screen"));
            game.Stop();
        }
    }
}
