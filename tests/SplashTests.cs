/*
 * Drives the splash scene through a GameHarness, one fresh harness per test inside a using block,
 * using console commands such as click, tap, drag, slide and look. Each call to Run returns the
 * screen text from its look command, which the tests check for "Name: text" lines, "Greyed:"
 * markers and, through CanPress, buttons that can be pressed. Some harnesses take a lambda that
 * writes PlayerPrefs values (stats, trophies, owned expansions), and the tests then expect the
 * screens to show those values. Other tests restart the harness to show that settings written to
 * PlayerPrefs are read back on a fresh launch.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The splash scene's jobs, played through the console commands.</summary>
public class SplashTests {
    [Fact]
    public void IntroEndsOnMainScreenWithResumeGreyedWithoutSave() {
        using (GameHarness h = new GameHarness()) {
            // Frames are advanced with no input at all, so nothing can cut the intro short before
            // the checks.
            for (int i = 0; i < 30; i++) {
                Engine.Frame();
            }
            // One second in, the intro is still playing and the menu is hidden.
            Assert.Null(GameObject.Find("MainUI"));
            // animationSequence is a DOTween sequence, and IsPlaying is the DG.Tweening extension
            // on it.
            Assert.True(GameHarness.Get<StartScreen>("MainScreen").animationSequence.IsPlaying());
            h.Run("tap");
            // The log line shows the tap went through the intro's shutdown path instead of letting
            // the animation run to its end.
            Assert.Contains("MainControl.Update() - Shutting Down Intro Animation", Engine.Log);
            string look = h.Look();
            // One snapshot is checked for all four buttons; b is passed as the message so a
            // failure names the button.
            foreach (string b in new[] { "StartButton", "SettingsButton", "TrophiesButton", "CreditsButton" }) {
                Assert.True(GameHarness.CanPress(look, b), b);
            }
            Assert.Contains("Greyed: ResumeButton", look);
            Assert.DoesNotContain("RestorePurchasesButton", look);
        }
    }

    [Fact]
    public void StartOpensVillainSelectionAndBackReturns() {
        using (GameHarness h = new GameHarness()) {
            string look = h.Run("click StartButton", "look");
            Assert.Contains("VillainSelectionTitle: Choose Your Opponent", look);
            Assert.True(GameHarness.CanPress(look, "PlayArkayneButton"));
            Assert.True(GameHarness.CanPress(look, "QuinnStatsButton"));
            // Expansion villains are locked until bought; a new player gets the advice panel.
            Assert.True(GameHarness.CanPress(look, "BuyGonzaloButton"));
            Assert.False(GameHarness.CanPress(look, "PlayGonzaloButton"));
            Assert.Contains("NewPlayerAdviceText", look);
            // The villain selection covers the main screen, so its buttons stop taking presses.
            Assert.False(GameHarness.CanPress(look, "StartButton"));
            // A swipe to the left slides the carousel towards the next villains; a tap stops it.
            Transform carousel = GameObject.Find("VillainCarousel").transform;
            h.Run("drag DonnaPanel ArkaynePanel");
            // A drag from DonnaPanel to ArkaynePanel is a leftward swipe, so the carousel's x goes
            // below 0.
            float x = carousel.position.x;
            Assert.True(x < 0, "carousel at " + x);
            h.Run("tap VillainCarousel");
            // The position read just after the tap must match the one after a further command, so
            // any slide still running would fail the test.
            x = carousel.position.x;
            h.Run("look");
            Assert.Equal(x, carousel.position.x);
            look = h.Run("click BackButton", "look");
            Assert.DoesNotContain("VillainSelectionTitle", look);
            Assert.True(GameHarness.CanPress(look, "StartButton"));
            // With no saved game, Back leaves Resume greyed, as it is at the start.
            Assert.Contains("Greyed: ResumeButton", look);
            // An alpha of 1 means the main UI is fully shown again, not left part-faded.
            Assert.Equal(1f, GameHarness.Get<CanvasGroup>("MainUI").alpha);
        }
    }

    [Fact]
    public void ChoosingVillainLoadsGamePlayWithSettings() {
        using (GameHarness h = new GameHarness()) {
            // With no expansion owned, choosing a villain goes straight to the GamePlay scene.
            h.Run("click StartButton", "click PlayDonnaButton");
            GameSettings gs = GameHarness.Get<GameSettings>("GameSettings");
            Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
            Assert.Equal(GameSettings.VillainIds.Donna, gs.villain);
            Assert.Equal(GameSettings.LaunchTypes.StartNew, gs.launchType);
            Assert.False(gs.expansion4Used);
        }
        // An owner of an expansion picks the expansions first; Gonzalo forces his own on.
        using (GameHarness h = new GameHarness(() => PlayerPrefs.SetInt(Purchaser.expansion4, 1))) {
            string look = h.Run("click StartButton", "click PlayGonzaloButton", "look");
            Assert.Contains("Expansion4Text", look);
            // Gonzalo needs expansion 4, so its toggle is greyed on and cannot be turned off.
            Assert.Contains("Greyed: Expansion4Button", look);
            // The scene stays Splash until the expansions dialog is confirmed.
            Assert.Equal("Splash", SceneManager.GetActiveScene().name);
            h.Run("click ExpansionsOKButton");
            GameSettings gs = GameHarness.Get<GameSettings>("GameSettings");
            Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
            Assert.Equal(GameSettings.VillainIds.Gonzalo, gs.villain);
            Assert.True(gs.expansion4Used);
        }
    }

    [Fact]
    public void StatsShowSavedValuesAndSettingsResetClearsThem() {
        using (GameHarness h = new GameHarness(() => {
            PlayerPrefs.SetInt("StatsGamesWon", 7);
            PlayerPrefs.SetInt("StatsGamesLost", 3);
            PlayerPrefs.SetInt("StatsWinStreak", 1);
            PlayerPrefs.SetInt("StatsStreakCount", 2);
            // Per-villain keys are built from the villain's enum value, for example "StatsVillain"
            // + id + "GamesWon".
            PlayerPrefs.SetInt("StatsVillain" + (int) GameSettings.VillainIds.Quinn + "GamesWon", 4);
            PlayerPrefs.SetInt("StatsVillain" + (int) GameSettings.VillainIds.Quinn + "GamesLost", 1);
        })) {
            string look = h.Run("click StartButton", "click QuinnStatsButton", "look");
            // Saved stats mean the player is no longer new, so the advice panel is gone.
            Assert.DoesNotContain("NewPlayerAdviceText", look);
            Assert.Contains("OverallGamesWon: 7", look);
            Assert.Contains("OverallRating: VG", look);
            // StatsWinStreak 1 with StatsStreakCount 2 is shown as W2, and after the reset a
            // streak flag of 0 with a count of 0 is shown as L0.
            Assert.Contains("OverallStreak: W2", look);
            Assert.Contains("VillainGamesWon: 4", look);
            Assert.Contains("VillainRating: Exc.", look);
            // The stats are closed and the game goes back to settings, resets, and reopens the
            // same Quinn stats to compare.
            look = h.Run("click CloseStatsButton", "click BackButton", "click SettingsButton", "click ResetStatsButton",
                "click CloseSettingsButton", "click StartButton", "click QuinnStatsButton", "look");
            Assert.Contains("OverallGamesWon: 0", look);
            Assert.Contains("OverallStreak: L0", look);
            Assert.Contains("VillainGamesWon: 0", look);
            // The reset writes zeros to PlayerPrefs as well as to the display.
            Assert.Equal(0, PlayerPrefs.GetInt("StatsGamesWon"));
        }
    }

    [Fact]
    public void TrophyCaseShowsEarnedTrophies() {
        using (GameHarness h = new GameHarness(() => {
            // The PlayerPrefs key for a trophy comes from GetResourceForTrophy.
            PlayerPrefs.SetInt(AchievementSystem.GetResourceForTrophy(AchievementSystem.Achievements.Wins10), 1);
            PlayerPrefs.SetInt(Purchaser.expansion2, 1);
        })) {
            string look = h.Run("click TrophiesButton", "look");
            // 29 base trophies and the 5 of the owned expansion's villain.
            Assert.Contains("TrophyCaseTitle: Achievements - 1/34", look);
            // Rolph's trophies are listed because expansion 2 is owned, while Gonzalo's expansion
            // is not.
            Assert.Contains("RolphWinReasonTitle", look);
            Assert.DoesNotContain("GonzaloFastStopTitle", look);
            // Earned trophies are drawn at full alpha and unearned ones at half.
            Assert.Equal(1f, GameHarness.Get<RawImage>("Wins10Image").color.a);
            Assert.Equal(0.5f, GameHarness.Get<RawImage>("Wins25Image").color.a);
            look = h.Run("click Wins10Trophy", "look");
            Assert.Contains("TrophyTitle: 10 Wins", look);
            // The expected description comes from the same lookup the game uses, not from a fixed
            // string.
            Assert.Contains("TrophyDescription: " + AchievementSystem.GetTrophyDescription(AchievementSystem.Achievements.Wins10), look);
            look = h.Run("click CloseTrophyButton", "click CloseTrophiesButton", "look");
            Assert.DoesNotContain("TrophyCaseTitle", look);
        }
    }

    [Fact]
    public void SettingsKeepVolumesAndTutorialChoiceAfterRestart() {
        using (GameHarness h = new GameHarness()) {
            h.Run("click SettingsButton", "slide MusicVolumeSlider 0.3", "slide EffectsVolumeSlider 0.6", "click TutorialButton");
            string offer = h.Run("click ExpansionsButton", "look");
            // A default of -1 makes a missing key fail both of the expected values, 1 when the
            // label reads "Select By Default" and 0 otherwise.
            int offered = PlayerPrefs.GetInt("ExpansionsOffer", -1);
            Assert.Equal(offer.Contains("ExpansionsButtonLabel: Select By Default") ? 1 : 0, offered);
            h.Run("click ExpansionsButton");
            // A second click flips the saved value, for example 1 to 0.
            Assert.Equal(1 - offered, PlayerPrefs.GetInt("ExpansionsOffer"));
            Assert.Contains("PrivacyText: This game collects no personal data.", h.Run("click PrivacyButton", "look"));
            h.Run("click ClosePrivacyButton");
            // The sliders set the live AudioSource volumes directly.
            Assert.Equal(0.3f, GameHarness.Get<AudioSource>("MusicAudio").volume);
            Assert.Equal(0.6f, GameHarness.Get<AudioSource>("SoundAudio").volume);
            h.Run("click CloseSettingsButton");
            // After the restart, the volumes can only come from saved settings.
            h.Restart();
            h.Run("look");
            Assert.Equal(0.3f, GameHarness.Get<AudioSource>("MusicAudio").volume);
            Assert.Equal(0.6f, GameHarness.Get<AudioSource>("SoundAudio").volume);
            string look = h.Run("click SettingsButton", "look");
            Assert.Equal(0.3f, GameHarness.Get<Slider>("MusicVolumeSlider").value);
            Assert.Contains("TutorialButtonLabel: Enable", look);
            // A default of 1 means a missing key would fail, so the single tutorial click must
            // have saved 0.
            Assert.Equal(0, PlayerPrefs.GetInt("offerTutorial", 1));
        }
    }

    [Fact]
    public void CreditsShowAndCloseBackToMainScreen() {
        using (GameHarness h = new GameHarness()) {
            string look = h.Run("click CreditsButton", "look");
            Assert.Contains("CreditsText: Credits", look);
            Assert.False(GameHarness.CanPress(look, "StartButton"));
            look = h.Run("click CloseCreditsButton", "look");
            Assert.DoesNotContain("CreditsText", look);
            Assert.True(GameHarness.CanPress(look, "StartButton"));
        }
    }

    [Fact]
    public void StoreRefusesUnpaidPurchaseWithErrorDialog() {
        using (GameHarness h = new GameHarness()) {
            string look = h.Run("click StartButton", "click BuyRolphButton", "look");
            // Before any attempt the status shows a price, starting with "$".
            Assert.Contains("Expansion2PurchaseStatus: $", look);
            look = h.Run("click BuyExpansion2Button", "look");
            Assert.Contains("PurchaseErrorText: Unable to complete purchase", look);
            // In the harness the store declines payment, and the reason is shown in the status.
            Assert.Contains("Expansion2PurchaseStatus: The purchase failed (PaymentDeclined).", look);
            // A failed purchase leaves the expansion's PlayerPrefs key at 0.
            Assert.Equal(0, PlayerPrefs.GetInt(Purchaser.expansion2));
            look = h.Run("click PurchaseErrorOKButton", "click CloseExpansion2Button", "look");
            Assert.DoesNotContain("PurchaseErrorText", look);
            Assert.True(GameHarness.CanPress(look, "BuyRolphButton"));
            // Rolph stays locked, so only the Buy button can be pressed.
            Assert.False(GameHarness.CanPress(look, "PlayRolphButton"));
        }
    }
}
