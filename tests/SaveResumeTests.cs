using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Saving a game left in the middle (by the game's exit or by closing the program) and resuming it
/// from the splash, played through the console commands.
/// </summary>
public class SaveResumeTests {
    /// <summary>Closes each dialog the game opens (OK buttons, no tutorial, Jackson's normal
    /// difficulty, the expansion choice) and taps the conversation stats away, until the game waits
    /// for the player.</summary>
    static void Advance(GameHarness h) {
        for (int i = 0; i < 30; i++) {
            string look = h.Look();
            string next = GameHarness.Buttons(look).FirstOrDefault(b => b.EndsWith("OkButton") || b == "ExpansionsOKButton" || b == "NoTutorialButton" || b == "LtJacksonNormalButton");
            if (next != null) {
                h.Run("click " + next);
            } else if (look.Contains("ConversationStatsHint")) {
                h.Run("tap");
            } else {
                return;
            }
        }
    }

    static void NewGame(GameHarness h, string villain) {
        h.Run("click StartButton", "click Play" + villain + "Button");
        Advance(h);
    }

    /// <summary>Relaunches the program on the same PlayerPrefs and presses Resume on the splash.</summary>
    static void RelaunchAndResume(GameHarness h) {
        h.Restart();
        string look = h.Run("tap", "look");
        Assert.True(GameHarness.CanPress(look, "ResumeButton"));
        h.Run("click ResumeButton");
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// What the game holds: every card of every deck the save covers (id, side, type, slot), every
    /// counter, the dice, the bus inset, the Stockholm Syndrome panel, the points left to spend and
    /// GameControl's own values (phase, conversation, demands conceded...). convCardPlayed is left
    /// out: the game saves after a card play before it sets that flag (GameControl.CardPlayAndBus).
    /// </summary>
    static List<string> Board() {
        List<string> s = new List<string>();
        GameObject gcGO = GameObject.Find("GameControl");
        SaveRestoreGame save = gcGO.GetComponent<SaveRestoreGame>();
        HashSet<Transform> roots = new HashSet<Transform>();
        foreach (FieldInfo f in typeof(SaveRestoreGame).GetFields()) {
            if (f.GetValue(save) is GameObject go && go != null) {
                roots.Add(go.transform.root);
            }
        }
        List<GameObject> all = new List<GameObject>();
        void Walk(Transform t) { all.Add(t.gameObject); foreach (Transform c in t) Walk(c); }
        foreach (Transform r in roots) {
            Walk(r);
        }
        foreach (GameObject g in all) {
            Deck d = g.GetComponent<Deck>();
            if (d != null) {
                string line = g.name + " " + d.cardCount + ":";
                for (int i = 0; i < d.cards.Length; i++) {
                    DeckCard c = d.cards[i].GetComponent<DeckCard>();
                    if (d.cards[i].activeSelf) {
                        line += " " + i + "=" + c.cardType + c.cardId + (c.isFaceUp ? "up" : "down");
                    }
                }
                s.Add(line);
            }
            Counter k = g.GetComponent<Counter>();
            // The save keeps only the buy board's points and threat; its hostage counters are set
            // again whenever the buy board is shown.
            if (k != null && !(g.name.StartsWith("BuyBoard") && g.name.EndsWith("HostagesCounter"))) {
                s.Add(g.name + " = " + k.GetValue());
            }
            Die die = g.GetComponent<Die>();
            if (die != null) {
                s.Add(g.name + " = " + die.currentValue + (g.activeSelf ? "" : " hidden"));
            }
        }
        BusLocationInset bus = save.busLocationInset.GetComponent<BusLocationInset>();
        s.Add("bus shown=" + bus.gameObject.activeSelf + " location=" + bus.locationCardId + " faceUp=" + bus.locationCardFaceUp + " moving=" + bus.busMoving);
        StockholmSyndromeCounter ssc = gcGO.GetComponent<StockholmSyndromeCounter>();
        s.Add("stockholm shown=" + ssc.stockholmSyndromePanel.activeSelf + " hostages=" + ssc.GetValue());
        s.Add("pointsToSpend=" + gcGO.GetComponent<PurchaseDialog>().pointsToSpend);
        GameControl gc = gcGO.GetComponent<GameControl>();
        foreach (FieldInfo f in typeof(GameControl).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
            if ((f.FieldType == typeof(int) || f.FieldType == typeof(bool) || f.FieldType.IsEnum) && f.Name != "convCardPlayed" && f.Name != "currConvCardEffectIdx") {
                s.Add("gc." + f.Name + "=" + f.GetValue(gc));
            }
        }
        s.Sort();
        return s;
    }

    [Fact]
    public void GameLeftByExitOrClosedResumesWhereItWasAndPlayGoesOn() {
        using (GameHarness h = new GameHarness()) {
            NewGame(h, "Arkayne");
            h.Run("drag PlayerHandCard1 PlayArea");
            Advance(h);
            List<string> board = Board();
            Assert.Contains("PlayArea 1: 0=Conversation1up", board);
            Assert.Contains("ConversationCounter = 2", board);

            // The game's exit goes back to the splash, where Resume loads the game as it was.
            h.Run("click ExpandButtonPanelButton", "click ExitGameButton");
            Assert.Equal("Splash", SceneManager.GetActiveScene().name);
            Assert.True(GameHarness.CanPress(h.Look(), "ResumeButton"));
            h.Run("click ResumeButton");
            Assert.Equal(GameSettings.LaunchTypes.Resume, GameHarness.Get<GameSettings>("GameSettings").launchType);
            Assert.Equal(board, Board());

            // Play goes on: the next card is played and saved, the program is closed and started
            // again, and Resume brings back that later state.
            h.Run("drag PlayerHandCard2 PlayArea");
            Advance(h);
            board = Board();
            Assert.Contains("PlayerHand 4:", string.Join("\n", board));
            Assert.Contains("PlayArea 2: 0=Conversation1up 1=Conversation2up", board);
            RelaunchAndResume(h);
            Assert.Equal(board, Board());
            Assert.True(GameHarness.CanPress(h.Look(), "EndConversationButton"));
        }
    }

    [Fact]
    public void BuyRoundResumesOnTheBuyBoardWithThePointsLeft() {
        using (GameHarness h = new GameHarness()) {
            NewGame(h, "Arkayne");
            h.Run("drag PlayerHandCard1 PlayArea");
            Advance(h);
            // Two conversation points; a one-cost card is bought, which saves the game.
            h.Run("click EndConversationButton", "click ConfirmEndConversationDialogYesButton", "drag OneCostCard1 PurchasedCards");
            List<string> board = Board();
            Assert.Contains("pointsToSpend=1", board);
            Assert.Contains("PurchasedCards 1: 0=Conversation7up", board);

            RelaunchAndResume(h);
            Assert.Equal(board, Board());
            Assert.Equal(GameControl.GameStates.EndOfConversation, GameHarness.Get<GameControl>("GameControl").gameState);
            Assert.True(GameHarness.Get<GameControl>("GameControl").mainCamera.GetComponent<CameraControl>().atCardPurchase);
            Assert.Contains("BuyBoardConversationCounter: 1", h.Look());
        }
    }

    [Fact]
    public void NextConversationResumesAfterTheTerrorPhase() {
        using (GameHarness h = new GameHarness()) {
            NewGame(h, "Arkayne");
            h.Run("drag PlayerHandCard1 PlayArea");
            Advance(h);
            h.Run("click EndConversationButton", "click ConfirmEndConversationDialogYesButton", "drag OneCostCard1 PurchasedCards",
                "click PurchaseCardsButton", "click ConfirmEndPurchasesDialogYesButton");
            // The terror card is shown, then the second conversation starts and the game is saved.
            Advance(h);
            List<string> board = Board();
            Assert.Contains("gc.convCount=2", board);
            Assert.Contains("TerrorDiscards 1: 0=Terror10up", board);
            Assert.Contains("PlayerHand 6: 0=Conversation7up 1=Conversation2up 2=Conversation3up 3=Conversation4up 4=Conversation5up 5=Conversation6up", board);

            RelaunchAndResume(h);
            Assert.Equal(board, Board());
        }
    }

    /// <summary>The villains of the expansions keep their own state: Jackson's Stockholm Syndrome
    /// hostages, Gonzalo's bus and its locations.</summary>
    [Theory]
    [InlineData("Jackson", "stockholm shown=True hostages=1")]
    [InlineData("Gonzalo", "bus shown=True location=2 faceUp=True moving=True")]
    public void VillainsOwnStateIsResumed(string villain, string state) {
        // Owned as the purchase code records it.
        using (GameHarness h = new GameHarness(() => {
            foreach (string expansion in new[] { Purchaser.expansion1, Purchaser.expansion2, Purchaser.expansion3, Purchaser.expansion4 }) {
                PlayerPrefs.SetInt(expansion, 1);
            }
        })) {
            NewGame(h, villain);
            h.Run("drag PlayerHandCard1 PlayArea");
            Advance(h);
            List<string> board = Board();
            Assert.Contains(state, board);

            RelaunchAndResume(h);
            Assert.Equal(board, Board());
        }
    }

    [Fact]
    public void ResumedStockholmPanelGoesBackToItsPlaceWhenEmptied() {
        using (GameHarness h = new GameHarness(() => PlayerPrefs.SetInt(Purchaser.expansion3, 1))) {
            NewGame(h, "Jackson");
            Vector3 place = GameHarness.Get<StockholmSyndromeCounter>("GameControl").stockholmSyndromePanel.transform.localPosition;
            RelaunchAndResume(h);
            // Show Of Faith wins the Stockholm Syndrome hostage back: the panel slides off and
            // waits at its place for the next slide-in.
            GameControl gc = GameHarness.Get<GameControl>("GameControl");
            StockholmSyndromeCounter ssc = gc.GetComponent<StockholmSyndromeCounter>();
            Assert.Equal(1, ssc.GetValue());
            gc.terrorDeck.GetComponent<TerrorDeck>().AddCard(40, DeckCard.CardType.Terror, true);
            h.EndConversation();
            Advance(h);
            Assert.Equal(0, ssc.GetValue());
            Assert.False(ssc.stockholmSyndromePanel.activeSelf);
            Assert.Equal(place, ssc.stockholmSyndromePanel.transform.localPosition);
        }
    }
}
