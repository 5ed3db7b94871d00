using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

public class ScratchGamePlay {
    readonly ITestOutputHelper o;
    public ScratchGamePlay(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Jackson() {
        using (GameHarness h = new GameHarness(() => PlayerPrefs.SetInt(Purchaser.expansion3, 1))) {
            h.Run("click StartButton", "click PlayJacksonButton", "click ExpansionsOKButton", "click PrivacyPolicyDialogOkButton");
            o.WriteLine(h.Look());
            o.WriteLine(h.Run("click VillainIntroductionDialogOkButton", "look"));
            o.WriteLine(h.Run("click VillainSpecialRulesDialogOkButton", "look"));
            o.WriteLine(h.Run("click LtJacksonHardButton", "look"));
            o.WriteLine(h.Run("tap", "look"));
            o.WriteLine("terror=" + GameObject.Find("GameControl").GetComponent<GameControl>().terrorDeck.GetComponent<Deck>().cardCount);
            o.WriteLine(h.Run("tap TerrorCard1", "look"));
        }
    }

    [Fact]
    public void GonzaloTutorial() {
        using (GameHarness h = new GameHarness()) {
            h.Run("look");
            GameSettings gs = GameObject.Find("GameSettings").GetComponent<GameSettings>();
            gs.villain = GameSettings.VillainIds.Gonzalo;
            gs.launchType = GameSettings.LaunchTypes.StartNew;
            SceneManager.LoadScene("GamePlay");
            o.WriteLine(h.Run("click PrivacyPolicyDialogOkButton", "look"));
            o.WriteLine(h.Run("click VillainIntroductionDialogOkButton", "look"));
            o.WriteLine(h.Run("click TutorialRulesButton", "look"));
            for (int i = 0; i < 12; i++) o.WriteLine(h.Run("click TutorialNextButton", "look"));
        }
    }
}
