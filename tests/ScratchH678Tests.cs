using System;
using TeltaNex;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    public class ScratchH678Tests
    {
        readonly ITestOutputHelper o;
        public ScratchH678Tests(ITestOutputHelper o) { this.o = o; }
        void R(Example.Game g, params string[] c) { string s = Play.Run(g, c); foreach (var l in s.Split('\n')) if (l.StartsWith(">") || l.StartsWith("popup") || l.StartsWith("guide") || l.StartsWith("state") || l.StartsWith("error") || l.StartsWith("Toast")|| l.Contains("Tut") || l.Contains("ironSource")) o.WriteLine(l.TrimEnd()); }
        string F() => $"flags bat={EncryptedPrefs.GetInt("IsBatSwingShown")} perf={EncryptedPrefs.GetInt("IsPerfectSwingShown")} bounce={EncryptedPrefs.GetInt("IsBounceShown")} shopbat={EncryptedPrefs.GetInt("IsBatShopShown")} shopball={EncryptedPrefs.GetInt("IsBallShopShown")} up={EncryptedPrefs.GetInt("IsUpgradeShown")} ts={Time.timeScale} active={TutorialsHandler.Instance.isTutorialActive} idx={TutorialsHandler.Instance.CurrentActiveIndex}";

        [Fact]
        public void Explore()
        {
            Example.Game game = Play.Main();
            var m = UnityEngine.Object.FindObjectOfType<ModuleUpgrade>();
            o.WriteLine("vrn " + m.VideoRandomNumber);
            R(game, "call ModuleUpgrade OnSelectUpgrade power", "screen", "call ModuleUpgrade OnApplyUpgrade power", "wait 3.1", "screen");
            game.Session.SetTotalCash(5000);
            R(game, "call ModuleUpgrade OnSelectUpgrade power", "call ModuleUpgrade OnApplyUpgrade power", "screen");
            for (int i = 0; i < 6; i++) { R(game, "call ModuleUpgrade OnApplyUpgrade power", "screen"); o.WriteLine("run " + m.upgradeUI[0].CurrentRunCount + " reward " + m.upgradeUI[0].isRewardUpgrade + " inter " + m.upgradeUI[0].button.GetComponent<UnityEngine.UI.Button>().interactable); }
            game.Session.SetUpgradeLevel(Upgrade.Power, 75);
            R(game, "call ModuleUpgrade OnSelectUpgrade power", "call ModuleUpgrade OnApplyUpgrade power", "screen");
            game.Stop();
        }
    }
}
