using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing conversation cards and rolling the dice in a new game (against Arkayne unless a test
/// names another villain). The seed fixes the dice: the first roll of seed 1 is 6 5, seed 2 gives
/// 4 3, seed 3 1 1, seed 4 4 5.
/// </summary>
public class ConversationTests {
    // A new game against the villain, through its opening dialogs, waiting for the first card.
    static GameHarness NewGame(int seed, string villain = "Arkayne", Action prefs = null) {
        GameHarness h = new GameHarness(prefs, seed);
        h.Run("click StartButton", "click Play" + villain + "Button");
        string[] opening = { "ExpansionsOKButton", "PrivacyPolicyDialogOkButton", "VillainIntroductionDialogOkButton",
            "VillainSpecialRulesDialogOkButton", "RevealDemandDialogOkButton", "NoTutorialButton" };
        for (string button = ""; button != null; ) {
            string look = h.Look();
            button = Array.Find(opening, b => GameHarness.CanPress(look, b));
            if (button != null) {
                h.Run("click " + button);
            }
        }
        h.Run("tap");
        return h;
    }

    static GameControl GC => GameHarness.Get<GameControl>("GameControl");
    static Deck HandDeck => GC.playerHandGO.GetComponent<Deck>();
    static Deck Played => GC.playedCardsDeck.GetComponent<Deck>();
    static int Value(GameObject counter) => counter.GetComponent<Counter>().GetValue();
    static int DiceRolled => GC.dice.GetComponent<Dice>().GetDiceRolled();

    // The console cannot deal chosen cards, so the test puts them in the hand with the deck's own
    // methods, in slots PlayerHandCard1, 2, ...
    static void Hand(params int[] ids) {
        HandDeck.DeleteAllCards();
        foreach (int id in ids) {
            HandDeck.AddCard(id, true);
        }
        HandDeck.EnableMovement();
    }

    [Fact]
    public void CardPlayedFaceUpRollsItsDiceAndAppliesItsResult() {
        using (GameHarness h = NewGame(1)) {
            Hand(5, 11, 3);
            // Threat 4 rolls two dice: 6 5, two successes of Keep cool.
            string look = h.Run("drag PlayerHandCard1 PlayArea", "look");
            Assert.Equal(2, DiceRolled);
            Assert.Contains("ThreatRollResultText: Threat will decrease by 1 / AND / You gain 1 conversation point", look);
            look = h.Run("click ThreatRollOkButton", "look");
            Assert.Contains("ThreatCounter: 3", look);
            Assert.Contains("ConversationCounter: 1", look);
            Assert.Equal(2, HandDeck.cardCount);
            Assert.NotEqual(-1, Played.GetCardIdxForId(5));
            // The round's stats count the roll and its successes.
            SingleGameStatsDialog stats = GC.playerStatsDialog.GetComponent<SingleGameStatsDialog>();
            Assert.Equal("1", stats.rollsTextfield.GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal("2", stats.successesTextfield.GetComponent<UnityEngine.UI.Text>().text);

            // Minor extraction rolls 4 2: no success kills a hostage and ends the conversation.
            look = h.Run("drag PlayerHandCard2 PlayArea", "look");
            Assert.Contains("ThreatRollResultText: A hostage is killed / AND / This conversation ends", look);
            look = h.Run("click ThreatRollOkButton", "look");
            Assert.Contains("HeldHostagesCounter: 6", look);
            Assert.Contains("KilledHostagesCounter: 1", look);
            Assert.Equal(GameControl.GameStates.EndOfConversation, GC.gameState);
        }
    }

    [Fact]
    public void ConversationStatsRatingFollowsTheLadder() {
        using (GameHarness h = NewGame(1)) {
            Hand(5);
            // 11 successes in 9 rolls so far; Keep cool's roll adds two: 13 in 10 is 1.3.
            GC.cardThreatRolls = 9;
            GC.cardThreatRollSuccesses = 11;
            h.Run("drag PlayerHandCard1 PlayArea", "click ThreatRollOkButton");
            SingleGameStatsDialog stats = GC.playerStatsDialog.GetComponent<SingleGameStatsDialog>();
            UnityEngine.UI.Text rating = stats.ratingTextfield.GetComponent<UnityEngine.UI.Text>();
            Assert.Equal("Very Good!", rating.text);
            foreach ((int successes, string text) in new[] { (25, "Very Good!"), (29, "Very Good!"), (30, "Excellent!"), (24, "Good") }) {
                stats.UpdateStats(20, successes);
                Assert.Equal(text, rating.text);
            }
        }
    }

    [Fact]
    public void ChoiceOfEffectsIsMadeInTheEffectSelector() {
        using (GameHarness h = NewGame(1)) {
            Hand(15, 1);
            // Let me help you, two successes: rescue a hostage or gain 3 points.
            string look = h.Run("drag PlayerHandCard1 PlayArea", "click ThreatRollOkButton", "look");
            Assert.Contains("EffectOption1Label: Rescue Hostage", look);
            Assert.Contains("EffectOption2Label: +3 Conversation / Points", look);
            look = h.Run("click EffectOption1Button", "look");
            Assert.False(GC.actionSelectorGO.activeSelf);
            Assert.Contains("HeldHostagesCounter: 6", look);
            Assert.Contains("EscapedHostagesCounter: 1", look);
            Assert.Contains("ConversationCounter: 0", look);
        }
    }

    [Fact]
    public void FourIsConvertedByDiscardingTwoCards() {
        using (GameHarness h = NewGame(4)) {
            Hand(1, 2, 3, 5);
            // 4 5: one success and a four.
            string look = h.Run("drag PlayerHandCard1 PlayArea", "look");
            Assert.Contains("ThreatRollResultText: You gain 1 conversation point", look);
            Assert.False(GameHarness.CanPress(look, "ThreatRollRerollButton"));
            look = h.Run("click ThreatRollConvertFourButton", "look");
            Assert.Contains("ConvertFourDialogText", look);
            // A face-down play is refused while the dialog waits for discards: the card stays.
            h.Run("drag PlayerHandCard2 ConversationCounter");
            Assert.Equal(3, HandDeck.cardCount);
            Assert.Equal(0, Value(GC.conversationCounter));
            look = h.Run("drag PlayerHandCard2 PlayArea", "drag PlayerHandCard3 PlayArea", "look");
            Assert.Contains("ThreatRollResultText: You gain 2 conversation points", look);
            h.Run("click ThreatRollOkButton");
            Assert.Equal(2, Value(GC.conversationCounter));
            Assert.Equal(1, HandDeck.cardCount);
            Assert.Equal(3, Played.cardCount);
        }
    }

    [Fact]
    public void RerollCardRerollsAndIsRefusedAsANormalPlay() {
        using (GameHarness h = NewGame(2)) {
            Hand(1, 7, 2);
            // Played on its own, the reroll card is refused and stays in the hand.
            h.Run("drag PlayerHandCard2 PlayArea");
            Assert.Equal(3, HandDeck.cardCount);
            Assert.NotEqual(-1, HandDeck.GetCardIdxForId(7));
            Assert.Equal(0, Played.cardCount);
            // 4 3: no success; the reroll card rerolls the failed dice.
            string look = h.Run("drag PlayerHandCard1 PlayArea", "look");
            Assert.Contains("ThreatRollResultText: No effect.", look);
            look = h.Run("click ThreatRollRerollButton", "look");
            Assert.Contains("RerollDialogText", look);
            // Both dice failed and are rolled again: 2 5.
            look = h.Run("drag PlayerHandCard2 PlayArea", "look");
            Assert.Contains("ThreatRollResultText: You gain 1 conversation point", look);
            Assert.NotEqual(-1, Played.GetCardIdxForId(7));
            h.Run("click ThreatRollOkButton");
            Assert.Equal(1, Value(GC.conversationCounter));
        }
    }

    [Fact]
    public void CardPlayedFaceDownGainsAConversationPoint() {
        using (GameHarness h = NewGame(1)) {
            string look = h.Run("drag PlayerHandCard1 ConversationCounter", "look");
            Assert.Contains("ConversationCounter: 1", look);
            Assert.DoesNotContain("ThreatRollResultText", look);
            Assert.Equal(5, HandDeck.cardCount);
            Assert.Equal(1, Played.FaceDownCount());
        }
    }

    // Plays the hand card in the slot and closes the roll's result; returns the result text.
    static string Play(GameHarness h, int slot) {
        string look = h.Run("drag PlayerHandCard" + slot + " PlayArea", "look");
        h.Run("click ThreatRollOkButton");
        return look;
    }

    [Fact]
    public void NextRollCardsChangeTheDiceOfTheNextRoll() {
        using (GameHarness h = NewGame(1)) {
            Hand(9, 13, 1, 2);
            // You need to trust me (6 5): the next roll is improved, so its 4 2 count as 5 3,
            // one success of Let me think: one more die on the roll after.
            Play(h, 1);
            Assert.Contains("ThreatRollResultText: An extra die on the next roll", Play(h, 2));
            Assert.Equal(2, DiceRolled);
            Play(h, 3);
            Assert.Equal(3, DiceRolled);
            Play(h, 4);
            Assert.Equal(2, DiceRolled);
        }
    }

    [Fact]
    public void AllRollsCardAddsADieToEveryRollAndTheNoticeTellsOfNewBaseDice() {
        using (GameHarness h = NewGame(1)) {
            Hand(17, 13, 5, 6, 1);
            // I'm coming in to talk (6 5): threat 3 and one more die on every later roll.
            Play(h, 1);
            Assert.Equal(3, Value(GC.threatCounter));
            // Let me think fails on 4 2 4: one die less on the next roll only.
            Play(h, 2);
            Assert.Equal(3, DiceRolled);
            // Keep cool (5 5) and Keep cool (6 1 1) bring threat to 1: three base dice.
            Play(h, 3);
            Assert.Equal(2, DiceRolled);
            string look = h.Run("drag PlayerHandCard4 PlayArea", "click ThreatRollOkButton", "look");
            Assert.Equal(3, DiceRolled);
            Assert.Contains("Good Threat Management / You now have 3 base dice.", look);
            h.Run("click NumDiceChangeNotifyOkButton");
            Assert.Equal(1, Value(GC.threatCounter));
            h.Run("drag PlayerHandCard5 PlayArea");
            Assert.Equal(4, DiceRolled);
        }
    }

    [Fact]
    public void PlayerEndsTheConversationAfterConfirming() {
        using (GameHarness h = NewGame(1)) {
            string look = h.Run("click EndConversationButton", "look");
            Assert.Contains("ConfirmEndConversationDialogText", look);
            h.Run("click ConfirmEndConversationDialogNoButton");
            Assert.Equal(GameControl.GameStates.Conversation, GC.gameState);
            // With no points to spend the terror phase follows, then the next conversation's stats.
            h.EndConversation();
            Assert.Equal(GameControl.GameStates.EndOfConversation, GC.gameState);
            // Things Escalate draws Finger On The Trigger, shown before and after its roll.
            look = h.Run("click ShowTerrorCardDialogOkButton", "click ShowTerrorCardDialogOkButton", "click ShowTerrorCardDialogOkButton", "look");
            Assert.Contains("ConversationStatsTitle: Conversation 2 / Conversation Phase", look);
            Assert.Equal(GameControl.GameStates.Conversation, GC.gameState);
        }
    }

    [Fact]
    public void SpentHandEndsTheConversationAndOpensThePurchases() {
        using (GameHarness h = NewGame(1)) {
            Hand(1);
            string look = h.Run("drag PlayerHandCard1 PlayArea", "click ThreatRollOkButton", "look");
            Assert.Equal(GameControl.GameStates.EndOfConversation, GC.gameState);
            Assert.True(GameHarness.CanPress(look, "PurchaseCardsButton"));
        }
    }

    [Fact]
    public void ExtendedSilenceReordersTheNextTerrorCards() {
        // Rolph comes with expansion 2; the test marks it bought as the purchase code does.
        using (GameHarness h = NewGame(1, "Rolph", () => PlayerPrefs.SetInt(Purchaser.expansion2, 1))) {
            // The console cannot reveal a chosen demand: Extended Silence is put in the major
            // demands face up with the deck's own methods.
            Deck majors = GC.majorDemandDeck.GetComponent<Deck>();
            majors.DeleteCard(majors.GetTopCard().cardId);
            majors.AddCard(12, true);
            string look = h.Run("tap MajorDemandCard2", "click SelectionCard2", "click ConcedeDemandButton", "look");
            Assert.Contains("EffectOption2Label: Reorder Terror Cards", look);
            look = h.Run("click EffectOption2Button", "look");
            Assert.Contains("ReorderRedCardsDialogText", look);
            Deck reorder = GC.reorderDeck.GetComponent<Deck>();
            Assert.Equal(3, reorder.cardCount);
            int first = reorder.cards[0].GetComponent<DeckCard>().cardId;
            int third = reorder.cards[2].GetComponent<DeckCard>().cardId;
            h.Run("drag ReorderCard1 ReorderCard3");
            Assert.Equal(third, reorder.cards[0].GetComponent<DeckCard>().cardId);
            Assert.Equal(first, reorder.cards[2].GetComponent<DeckCard>().cardId);
            // The cards go back on the terror deck, the first one on top; the conversation ends
            // and the terror phase draws it.
            h.Run("click ReorderRedCardsDialogExitButton");
            Assert.Equal(third, GC.terrorDiscards.GetComponent<Deck>().GetTopCard().cardId);
            Assert.Equal(GameControl.GameStates.EndOfConversation, GC.gameState);
        }
    }

    [Fact]
    public void FinalOfferIsRemovedFromTheGame() {
        // Final offer comes with expansion 1 (Connor); the test marks it bought.
        using (GameHarness h = NewGame(1, "Connor", () => PlayerPrefs.SetInt(Purchaser.expansion1, 1))) {
            Hand(23, 1);
            // 6 5: the card is removed and two hostages are rescued.
            string look = h.Run("drag PlayerHandCard1 PlayArea", "click ThreatRollOkButton", "look");
            Assert.Contains("CardRemovedNotifyText: \"Final offer\" is removed from the game.", look);
            look = h.Run("click CardRemovedNotifyOkButton", "look");
            Assert.NotEqual(-1, GC.removedCardsDeck.GetComponent<Deck>().GetCardIdxForId(23));
            Assert.Equal(-1, Played.GetCardIdxForId(23));
            Assert.Contains("EscapedHostagesCounter: 2", look);
        }
    }

    [Fact]
    public void InternalInfluenceCardIsNotRefusedAndItsFailureRemovesTheInternalInfluenceCards() {
        using (GameHarness h = NewGame(3, "Connor", () => PlayerPrefs.SetInt(Purchaser.expansion1, 1))) {
            Hand(21, 22, 1);
            // No play refuses Inside man; it rolls 1 1, and no success removes both Inside man
            // cards, the played one and the one in hand, from the game.
            string look = h.Run("drag PlayerHandCard1 PlayArea", "click ThreatRollOkButton", "look");
            Assert.Contains("CardRemovedNotifyText: \"Inside man\" is removed from the game.", look);
            h.Run("click CardRemovedNotifyOkButton", "click CardRemovedNotifyOkButton");
            Deck removed = GC.removedCardsDeck.GetComponent<Deck>();
            Assert.NotEqual(-1, removed.GetCardIdxForId(21));
            Assert.NotEqual(-1, removed.GetCardIdxForId(22));
            Assert.Equal(1, HandDeck.cardCount);
            Assert.Equal(0, Played.cardCount);
        }
    }

    [Fact]
    public void HandOfOnlyARerollCardEndsWithoutConfirmation() {
        using (GameHarness h = NewGame(1)) {
            Hand(7);
            h.Run("click EndConversationButton");
            Assert.False(GC.confirmEndConversationDialog.activeSelf);
            Assert.Equal(GameControl.GameStates.EndOfConversation, GC.gameState);
        }
    }
}
