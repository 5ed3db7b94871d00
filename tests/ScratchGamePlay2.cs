using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

public class ScratchGamePlay2 {
    readonly ITestOutputHelper o;
    public ScratchGamePlay2(ITestOutputHelper o) { this.o = o; }

    [Theory]
    [InlineData("Arkayne")] [InlineData("Donna")] [InlineData("Quinn")] [InlineData("Connor")]
    [InlineData("Rolph")] [InlineData("Jackson")] [InlineData("Gonzalo")]
    public void Villain(string v) {
        using (GameHarness h = new GameHarness(() => { PlayerPrefs.SetInt(Purchaser.expansion1, 1); PlayerPrefs.SetInt(Purchaser.expansion2, 1); PlayerPrefs.SetInt(Purchaser.expansion3, 1); PlayerPrefs.SetInt(Purchaser.expansion4, 1); })) {
            h.Run("click StartButton", "click Play" + v + "Button", "click ExpansionsOKButton", "click PrivacyPolicyDialogOkButton");
            for (int i = 0; i < 12; i++) {
                string look = h.Look();
                string btn = new[] { "VillainIntroductionDialogOkButton", "VillainSpecialRulesDialogOkButton", "LtJacksonNormalButton", "GonzaloTerrorDeckNotifyOkButton", "GonzaloBusNotifyOkButton", "RevealDemandDialogOkButton", "GonzaloBusMovingNotifyOkButton" }.FirstOrDefault(b => GameHarness.CanPress(look, b));
                if (btn != null) { o.WriteLine("> " + btn); h.Run("click " + btn); }
                else if (look.Contains("ConversationStatsHint")) { o.WriteLine("> tap"); h.Run("tap"); }
                else break;
            }
            o.WriteLine(h.Look());
            foreach (string l in Engine.Log) if (l.Contains("Exception") || l.StartsWith("Error")) o.WriteLine(l);
        }
    }
}
