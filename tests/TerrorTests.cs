using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The terror phase after a conversation (and its buy round), its terror card effects and the
/// pivotal events, played through the console commands.
/// </summary>
public class TerrorTests {
    static GameControl Start(GameHarness h) {
        h.Run("click StartButton", "click PlayArkayneButton", "click PrivacyPolicyDialogOkButton", "click VillainIntroductionDialogOkButton",
            "click VillainSpecialRulesDialogOkButton", "click NoTutorialButton", "tap");
        return GameHarness.Get<GameControl>("GameControl");
    }

    // The console cannot choose the next terror card, so the test lays it face up on top of the
    // terror deck with the deck's own AddCard: a face-up top card is drawn as it lies.
    static string EndConversationDrawing(GameHarness h, GameControl gc, int id, DeckCard.CardType type, string commands) {
        gc.terrorDeck.GetComponent<TerrorDeck>().AddCard(id, type, true);
        h.Run("click EndConversationButton", "click ConfirmEndConversationDialogYesButton");
        return h.Run((commands + ";look").Split(';', StringSplitOptions.RemoveEmptyEntries));
    }

    static void Has(string look, string expected) {
        foreach (string line in expected.Split('|')) {
            Assert.Contains(line, look);
        }
    }

    // Arkayne starts at threat 4 with 7 hostages; the seed rolls 6 first (6 5 for two dice); the
    // hand holds the six zero-cost cards. Each row: card, the player's commands after the card
    // is drawn, and what the screen shows once the effect is done.
    [Theory]
    [InlineData(3, "click ShowTerrorCardDialogOkButton", "Threat will increase by 2.", "ThreatCounter: 6|Conversation 2 / Conversation Phase")]
    [InlineData(1, "click ShowTerrorCardDialogOkButton", "Threat will increase by 1.\nThreat will increase by 1 due to unrevealed demands.", "ThreatCounter: 6")]
    [InlineData(5, "click ShowTerrorCardDialogOkButton", "The abductor kills 1 hostage.", "HeldHostagesCounter: 6|KilledHostagesCounter: 1|ThreatCounter: 5")]
    [InlineData(8, "click ShowTerrorCardDialogOkButton", "The abductor releases 1 hostage.", "HeldHostagesCounter: 6|EscapedHostagesCounter: 1")]
    [InlineData(7, "click ShowTerrorCardDialogOkButton;click ThreatRollOkButton", "A hostage is attempting to escape!", "HeldHostagesCounter: 6|EscapedHostagesCounter: 1")]
    [InlineData(9, "click ShowTerrorCardDialogOkButton;click ShowTerrorCardDialogOkButton", "The abductor considers killing a hostage.", "HeldHostagesCounter: 7|ThreatCounter: 5")]
    [InlineData(12, "click ShowTerrorCardDialogOkButton;click ShowTerrorCardDialogOkButton", "The abductor takes more hostages.", "HeldHostagesCounter: 8")]
    [InlineData(13, "click ShowTerrorCardDialogOkButton;click ShowTerrorCardDialogOkButton", "An additional Terror card will be revealed.", "TerrorDeckCount: 9")]
    [InlineData(14, "click ShowTerrorCardDialogOkButton", "The threat returns to its original value.", "ThreatCounter: 4")]
    [InlineData(11, "click ShowTerrorCardDialogOkButton;click TimeRunningOutDiscardButton", "You will be given two choices", "TerrorDeckCount: 6")]
    [InlineData(11, "click ShowTerrorCardDialogOkButton;click TimeRunningOutKeepButton", "You will be given two choices", "TerrorDeckCount: 9")]
    [InlineData(15, "click ShowTerrorCardDialogOkButton", "You have 6 or more cards in your hand - event cancelled.", "Conversation 2 / Conversation Phase")]
    [InlineData(19, "click ShowTerrorCardDialogOkButton", "The abductor reveals a new demand.", "Conversation 2 / Conversation Phase")]
    [InlineData(17, "click ShowTerrorCardDialogOkButton;drag PlayerHandCard1 PlayArea", "You must return one card from your hand", "Conversation 2 / Conversation Phase")]
    [InlineData(16, "click ShowTerrorCardDialogOkButton;drag FiveCostCard1 PurchasedCards;click CardRemovedNotifyOkButton", "You must choose a card from the purchase screen", "Conversation 2 / Conversation Phase")]
    public void TerrorCardIsShownAndApplied(int id, string commands, string shown, string after) {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = Start(h);
            string look = EndConversationDrawing(h, gc, id, DeckCard.CardType.Terror, "");
            Assert.Contains(shown.Replace("\n", " / "), look);
            look = h.Run((commands + ";look").Split(';'));
            Has(look, after);
            // A new demand leaves the discards for the terror demands.
            Deck pile = (id == 19 ? gc.terrorDemandsDeck : gc.terrorDiscards).GetComponent<Deck>();
            Assert.NotEqual(-1, pile.GetCardIdxForId(id));
        }
    }
}
