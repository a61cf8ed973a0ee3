using System;
using System.IO;
using Example;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the game through the example's own code, each in a fresh data folder, and reads what
    /// it printed.
    /// </summary>
    static class Play
    {
        public static string NewDir() => Path.Combine(Path.GetTempPath(), "cricket-tests", Guid.NewGuid().ToString("N"));

        /// <summary>The splash scene, as a player first sees it.</summary>
        public static Game Splash(string dir = null) => Game.Start(dir ?? NewDir(), new StringWriter());

        /// <summary>The main scene in Ready: the terms accepted where they were not yet.</summary>
        public static Game MainScene(string dir = null)
        {
            Game game = Splash(dir);
            if (game.Session.CurrentState() == TeltaNex.GameState.None && UnityEngine.PlayerPrefs.GetInt("HasAcceptedTerms") == 0)
            {
                game.Execute("toggle PopupInfo IAccept");
                game.Execute("call PopupInfo OnIAccpetButton");
            }
            game.Execute("wait 3");
            return game;
        }

        public static readonly string[] AllGuides = { "IsBatSwingShown", "IsPerfectSwingShown", "IsUpgradeShown", "IsBatShopShown", "IsBallShopShown" };

        /// <summary>The main scene in Ready on a fresh save where the named guides were already done.</summary>
        public static Game Ready(params string[] guidesDone)
        {
            Game game = Splash();
            foreach (string flag in guidesDone)
                EncryptedPrefs.SetInt(flag, 1);
            Run(game, "toggle PopupInfo IAccept", "call PopupInfo OnIAccpetButton", "wait 3");
            return game;
        }

        /// <summary>The same save started again, as a second run of the program.</summary>
        public static Game Restart(Game game)
        {
            game.Stop();
            return MainScene(game.DataDir);
        }

        /// <summary>What the game printed since it started.</summary>
        public static string Printed(Game game) => game.Output.ToString();

        /// <summary>Runs the commands and returns what they printed.</summary>
        public static string Run(Game game, params string[] commands)
        {
            int start = Printed(game).Length;
            foreach (string command in commands)
                game.Execute(command);
            return Printed(game).Substring(start);
        }
    }
}
