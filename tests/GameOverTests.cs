using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The end of a game (result, stats, trophies, review request), surrender and exit, the
/// button panel and the in-game settings, played through the console commands.</summary>
public class GameOverTests {
    const string Captured = "You have rescued at least  half of the hostages and have captured the abductor.";

    /// <summary>Ends the game the way the game's own checks do (GameOver with a mode and its reason);
    /// returns the screen then.</summary>
    static string End(GameHarness h, GameControl gc, GameOverDialog.DialogModes mode, string why) {
        gc.StartCoroutine(gc.GameOver(mode, why));
        return h.Look();
    }

    /// <summary>Presses the button as long as it can be pressed; returns how often.</summary>
    static int PressWhileShown(GameHarness h, string button) {
        int n = 0;
        while (GameHarness.CanPress(h.Look(), button)) {
            h.Run("click " + button);
            n++;
        }
        return n;
    }

    /// <summary>Every trophy earned before, so no trophy comes between the stats and what a test checks.</summary>
    static void AllTrophiesOwned() {
        foreach (AchievementSystem.Achievements a in Enum.GetValues(typeof(AchievementSystem.Achievements))) {
            PlayerPrefs.SetInt(AchievementSystem.GetResourceForTrophy(a), 1);
        }
    }

    [Theory]
    [InlineData(GameOverDialog.DialogModes.GameWon, Captured, "GameWon", true)]
    [InlineData(GameOverDialog.DialogModes.GameWonSpeedboat, "You have rescued at least half of the hostages and have eliminated the abductors.", "SpeedboatBomb", true)]
    [InlineData(GameOverDialog.DialogModes.GameLost, "The abductor has escaped.", "GameLost", false)]
    [InlineData(GameOverDialog.DialogModes.GameLostSecretPassage, "The abductor has escaped through a secret passage.", "GameLost", false)]
    [InlineData(GameOverDialog.DialogModes.GameLostHostageLoss, "You have lost over half of the hostages. The abductor has escaped.", "GameLost", false)]
    [InlineData(GameOverDialog.DialogModes.GameLostGonzaloCliff, "Game over.\nGonzalo has driven the bus off the cliff.", "BusOverCliff", false)]
    [InlineData(GameOverDialog.DialogModes.GameLostGonzaloBorder, "You have eliminated Gonzalo but lost over half of the hostages.", "BusAtBorder", false)]
    public void EachEndingSaysWhyBeforeTheStatsThenReturnsToSplash(GameOverDialog.DialogModes mode, string why, string image, bool won) {
        using (GameHarness h = new GameHarness(AllTrophiesOwned)) {
            GameControl gc = h.NewGame();
            string look = End(h, gc, mode, why);
            // The result is shown alone: the stats wait until it is closed.
            Assert.Contains("GameOverDialogText: " + why.Replace("\n", " / "), look);
            Assert.Equal(image, GameHarness.Get<GameOverDialog>("GameOverDialog").GetComponentInChildren<RawImage>().texture.name);
            Assert.DoesNotContain("OverallGamesWon", look);
            Assert.False(GameHarness.CanPress(look, "EndConversationButton"));
            Assert.False(SaveRestoreGame.SaveExists());
            look = h.Run("click GameOverDialogOkButton", "look");
            Assert.Contains("OverallGamesWon: " + (won ? 1 : 0), look);
            Assert.Contains("OverallGamesLost: " + (won ? 0 : 1), look);
            h.Run("click CloseStatsButton");
            Assert.Equal("Splash", SceneManager.GetActiveScene().name);
            // The win counter takes only GameWon (a speedboat win counts as won in the stats only).
            Assert.Equal(mode == GameOverDialog.DialogModes.GameWon ? 1 : 0, PlayerPrefs.GetInt("Wins"));
        }
    }

    [Fact]
    public void WinsAgainstTheThreeFreeVillainsUnlockConnor() {
        using (GameHarness h = new GameHarness(() => {
            AllTrophiesOwned();
            foreach (string win in new[] { "ArkayneWin", "DonnaWin", "QuinnWin" }) PlayerPrefs.SetInt(win, 1);
        })) {
            GameControl gc = h.NewGame();
            End(h, gc, GameOverDialog.DialogModes.GameWon, Captured);
            string look = h.Run("click GameOverDialogOkButton", "click CloseStatsButton", "look");
            Assert.Contains("ConnorUnlockNotifyText", look);
            Assert.Equal(0, PlayerPrefs.GetInt(Purchaser.expansion1));
            h.Run("click ConnorUnlockNotifyOkButton");
            Assert.Equal(1, PlayerPrefs.GetInt(Purchaser.expansion1));
            // Back on the splash, Connor can be played.
            Assert.True(GameHarness.CanPress(h.Run("click StartButton", "look"), "PlayConnorButton"));
        }
    }

    /// <summary>The stats dialog's lines of a `look`.</summary>
    static string StatsLines(string look) {
        return string.Join("\n", Array.FindAll(look.Split('\n'), l => Regex.IsMatch(l, @"^\s+(Overall|Villain)(Games|Hostages|Rating|Streak)")));
    }

    [Fact]
    public void WonGameUpdatesTheStatsAndTheSplashShowsTheSame() {
        // One lost game (with 5 rolls) stored before: the win ends a losing streak. A villain's
        // stats without rolls would not survive the wipe of a new game's save.
        using (GameHarness h = new GameHarness(() => {
            AllTrophiesOwned();
            PlayerPrefs.SetInt("StatsGamesLost", 1); PlayerPrefs.SetInt("StatsStreakCount", 1); PlayerPrefs.SetInt("StatsRolls", 5);
            PlayerPrefs.SetInt("StatsVillain" + (int)GameSettings.VillainIds.Arkayne + "Rolls", 5);
            PlayerPrefs.SetInt("StatsVillain" + (int)GameSettings.VillainIds.Arkayne + "GamesLost", 1);
            PlayerPrefs.SetInt("StatsVillain" + (int)GameSettings.VillainIds.Arkayne + "StreakCount", 1);
        })) {
            GameControl gc = h.NewGame();
            // Four hostages rescued and one killed, set on the counters as the game's rescues do.
            gc.StartCoroutine(gc.escapedHostageCounter.GetComponent<Counter>().SetValue(4));
            gc.StartCoroutine(gc.killedHostageCounter.GetComponent<Counter>().SetValue(1));
            gc.cardThreatRolls = 10; gc.cardThreatRollSuccesses = 7;
            End(h, gc, GameOverDialog.DialogModes.GameWon, Captured);
            string end = StatsLines(h.Run("click GameOverDialogOkButton", "look"));
            foreach (string line in new[] { "OverallGamesWon: 1", "OverallGamesLost: 1", "OverallHostagesSaved: 4", "OverallHostagesKilled: 1",
                "OverallRating: Ave.", "OverallStreak: W1", "VillainGamesWon: 1", "VillainGamesLost: 1", "VillainHostagesSaved: 4", "VillainStreak: W1" }) {
                Assert.Contains(line, end);
            }
            Assert.Equal(15, PlayerPrefs.GetInt("StatsRolls"));
            Assert.Equal(7, PlayerPrefs.GetInt("StatsSuccesses"));
            h.Run("click CloseStatsButton");
            Assert.Equal(1, PlayerPrefs.GetInt("Wins"));
            Assert.Equal(1, PlayerPrefs.GetInt("ArkayneConsecWin"));
            // After a restart, the villain's stats on the splash show the same.
            h.Restart();
            Assert.Equal(end, StatsLines(h.Run("click StartButton", "click ArkayneStatsButton", "look")));
        }
    }

    [Fact]
    public void TrophiesOfAWinAreShownAtOnceAndStayInTheCase() {
        // Nine wins stored before: this win is the tenth.
        using (GameHarness h = new GameHarness(() => PlayerPrefs.SetInt("Wins", 9))) {
            GameControl gc = h.NewGame();
            End(h, gc, GameOverDialog.DialogModes.GameWon, Captured);
            h.Run("click GameOverDialogOkButton");
            GameHarness.Get<Button>("CloseStatsButton").onClick.Invoke();
            for (int i = 0; i < 5; i++) {
                Engine.Frame();
            }
            // The notice slides in as soon as the stats close, then the trophy itself is shown.
            Assert.NotNull(GameObject.Find("TrophyAchievedNotify"));
            string look = h.Look();
            Assert.Contains("TrophyTitle: " + AchievementSystem.GetTrophyName(AchievementSystem.Achievements.Wins10), look);
            // Then the other trophies this win earns: a win in the first five conversations and none killed.
            Assert.True(PressWhileShown(h, "TrophyDisplayDialogOkButton") >= 3);
            Assert.Equal("Splash", SceneManager.GetActiveScene().name);
            foreach (AchievementSystem.Achievements a in new[] { AchievementSystem.Achievements.Wins10, AchievementSystem.Achievements.WinIn5Turns, AchievementSystem.Achievements.ArkayneZeroDeaths }) {
                Assert.Equal(1, PlayerPrefs.GetInt(AchievementSystem.GetResourceForTrophy(a)));
            }
            Assert.Equal(0, PlayerPrefs.GetInt(AchievementSystem.GetResourceForTrophy(AchievementSystem.Achievements.Wins25)));
            // The trophy case shows the earned ones in full and the others faded.
            h.Restart();
            h.Run("click TrophiesButton");
            Assert.Equal(1f, GameHarness.Get<RawImage>("Wins10Image").color.a);
            Assert.Equal(0.5f, GameHarness.Get<RawImage>("Wins25Image").color.a);
        }
    }

    [Fact]
    public void RescueAtThreatSevenEarnsItsTrophyOnceDuringTheGame() {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            // Threat at 7 and a rescue, through the game's own counter and rescue routines (what a
            // card effect calls).
            gc.StartCoroutine(gc.threatCounter.GetComponent<Counter>().SetValue(7));
            gc.StartCoroutine(gc.HostageEscape(1, false));
            string look = h.Look();
            Assert.Contains("TrophyTitle: " + AchievementSystem.GetTrophyName(AchievementSystem.Achievements.RescueWhileK), look);
            look = h.Run("click TrophyDisplayDialogOkButton", "look");
            Assert.Equal(1, PlayerPrefs.GetInt(AchievementSystem.GetResourceForTrophy(AchievementSystem.Achievements.RescueWhileK)));
            Assert.Contains("EscapedHostagesCounter: 1", look);
            // A second rescue earns it no more.
            gc.StartCoroutine(gc.HostageEscape(1, false));
            look = h.Look();
            Assert.Contains("EscapedHostagesCounter: 2", look);
            Assert.DoesNotContain("TrophyTitle", look);
            Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        }
    }

    [Theory]
    [InlineData(0, 1, "No", 1)]
    [InlineData(0, 1, "Yes", 3)]
    [InlineData(3, 1, null, 3)]
    [InlineData(0, 2, null, 0)]
    public void ReviewRequestFollowsACleanWinAtMostThreeTimes(int asked, int rescued, string answer, int askedAfter) {
        using (GameHarness h = new GameHarness(() => { AllTrophiesOwned(); PlayerPrefs.SetInt("rateAppPromptCount", asked); })) {
            GameControl gc = h.NewGame();
            // A clean win: the terror deck used up (emptied through the deck's own method) and one
            // more hostage rescued than killed, none killed here.
            gc.terrorDeck.GetComponent<Deck>().DeleteAllCards();
            gc.StartCoroutine(gc.escapedHostageCounter.GetComponent<Counter>().SetValue(rescued));
            End(h, gc, GameOverDialog.DialogModes.GameWon, Captured);
            string look = h.Run("click GameOverDialogOkButton", "click CloseStatsButton", "look");
            Assert.Equal(answer != null, GameHarness.CanPress(look, "AppRatingDialogYesButton"));
            if (answer != null) {
                Assert.Contains("AppRatingDialogText: Enjoying the game?", look);
                h.Run("click AppRatingDialog" + answer + "Button");
            }
            Assert.Equal("Splash", SceneManager.GetActiveScene().name);
            Assert.Equal(askedAfter, PlayerPrefs.GetInt("rateAppPromptCount"));
        }
    }

    [Fact]
    public void SurrenderAsksAndEndsTheGameAsLostOnlyOnYes() {
        using (GameHarness h = new GameHarness(AllTrophiesOwned)) {
            GameControl gc = h.NewGame();
            string look = h.Run("click ExpandButtonPanelButton", "click SurrenderButton", "look");
            Assert.Contains("ConfirmSurrenderDialogText: Surrender?", look);
            look = h.Run("click ConfirmSurrenderDialogNoButton", "look");
            Assert.DoesNotContain("ConfirmSurrenderDialogText", look);
            Assert.NotEqual(GameControl.GameStates.GameOver, gc.gameState);
            Assert.True(GameHarness.CanPress(look, "EndConversationButton"));
            Assert.True(SaveRestoreGame.SaveExists());

            look = h.Run("click ExpandButtonPanelButton", "click SurrenderButton", "click ConfirmSurrenderDialogYesButton", "look");
            Assert.Contains("GameOverDialogText: The abductor has escaped.", look);
            look = h.Run("click GameOverDialogOkButton", "look");
            Assert.Contains("VillainGamesLost: 1", look);
            Assert.Contains("VillainStreak: L1", look);
            Engine.Log.Clear();
            look = h.Run("click CloseStatsButton", "look");
            // Back on the splash with the fast intro, the save erased.
            Assert.Contains("MainControl.Start() - fast intro sequence", Engine.Log);
            Assert.Contains("Greyed: ResumeButton", look);
            Assert.Equal(0, PlayerPrefs.GetInt("Wins"));
        }
    }

    [Fact]
    public void ExitReturnsToSplashWithTheFastIntroAndKeepsTheGame() {
        using (GameHarness h = new GameHarness()) {
            h.NewGame();
            Engine.Log.Clear();
            string look = h.Run("click ExpandButtonPanelButton", "click ExitGameButton", "look");
            Assert.Equal("Splash", SceneManager.GetActiveScene().name);
            Assert.Contains("MainControl.Start() - fast intro sequence", Engine.Log);
            Assert.True(GameHarness.CanPress(look, "ResumeButton"));
            Assert.Equal(0, PlayerPrefs.GetInt("StatsGamesLost"));
        }
    }

    [Fact]
    public void ButtonPanelExpandsAndShrinksAndSettingsOpenOverTheGame() {
        using (GameHarness h = new GameHarness()) {
            h.NewGame();
            string look = h.Run("click ExpandButtonPanelButton", "look");
            foreach (string b in new[] { "ExpandedEndConversationButton", "ExpandedViewMarketButton", "SurrenderButton", "ExitGameButton", "ShrinkButtonPanelButton" }) {
                Assert.True(GameHarness.CanPress(look, b), b);
            }
            Assert.False(GameHarness.CanPress(look, "ExpandedBuyConversationCardsButton"));
            Assert.False(GameHarness.CanPress(look, "EndConversationButton"));
            look = h.Run("click ShrinkButtonPanelButton", "look");
            Assert.False(GameHarness.CanPress(look, "SurrenderButton"));
            Assert.True(GameHarness.CanPress(look, "EndConversationButton"));
            Assert.True(GameHarness.CanPress(look, "ViewMarketButton"));
            // Shrunk while still expanding (as a quick second press), it expands to full size later.
            ButtonPanel panel = GameHarness.Get<ButtonPanel>("GameControl");
            panel.ExpandButtonPanel();
            Engine.Frame();
            Engine.Frame();
            panel.ShrinkButtonPanel();
            h.Run("click ExpandButtonPanelButton");
            Assert.Equal(1f, panel.expandedButtonPanel.transform.localScale.x, 3);
            h.Run("click ShrinkButtonPanelButton");

            look = h.Run("click SettingsButton", "slide MusicVolumeSlider 0.25", "look");
            Assert.True(GameHarness.CanPress(look, "CloseSettingsButton"));
            Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
            look = h.Run("click CloseSettingsButton", "look");
            Assert.False(GameHarness.CanPress(look, "CloseSettingsButton"));
            Assert.True(GameHarness.CanPress(look, "EndConversationButton"));
            Assert.Equal(0.25f, PlayerPrefs.GetFloat("musicVolume"), 3);
        }
    }
}
