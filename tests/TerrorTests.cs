using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The terror phase after a conversation (and its buy round), its terror card effects and the
/// pivotal events, played through the console commands.
/// </summary>
public class TerrorTests {
    // The console cannot choose the next terror card, so the test lays it face up on top of the
    // terror deck with the deck's own AddCard: a face-up top card is drawn as it lies.
    static string EndConversationDrawing(GameHarness h, GameControl gc, int id, DeckCard.CardType type, string commands) {
        gc.terrorDeck.GetComponent<TerrorDeck>().AddCard(id, type, true);
        h.EndConversation();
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
            GameControl gc = h.NewGame();
            string look = EndConversationDrawing(h, gc, id, DeckCard.CardType.Terror, "");
            Assert.Contains(shown.Replace("\n", " / "), look);
            look = h.Run((commands + ";look").Split(';'));
            Has(look, after);
            // A new demand leaves the discards for the terror demands.
            Deck pile = (Array.IndexOf(CardData.TerrorDemandIds, id) >= 0 ? gc.terrorDemandsDeck : gc.terrorDiscards).GetComponent<Deck>();
            Assert.NotEqual(-1, pile.GetCardIdxForId(id));
        }
    }

    // With five cards in hand the bribe is rolled for (seed 1: 6, above the hand size): the player
    // takes a market card up to that cost for free, and it joins the hand. The test takes a card
    // out of the hand with the hand's own DeleteCard.
    [Fact]
    public void WealthyBribeGivesAFreeMarketCard() {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            Deck hand = gc.playerHandGO.GetComponent<Deck>();
            hand.DeleteCard(hand.GetTopCard().cardId);
            string look = EndConversationDrawing(h, gc, 15, DeckCard.CardType.Terror, "click ShowTerrorCardDialogOkButton;click ShowTerrorCardDialogOkButton");
            Assert.Contains("MakeYouWealthyDialogText", look);
            look = h.Run("drag SixCostCard1 PurchasedCards", "look");
            Has(look, "ConversationCounter: 0|Conversation 2");
            Assert.Equal(6, hand.cardCount);
            Assert.Equal(0, gc.availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().sixCostCards.GetComponent<Deck>().cardCount);
        }
    }

    // The pivotal event is the last card of the terror deck: the test empties the deck and lays
    // the chosen event there. Drawn, it ends the red cards: the final conversation starts, and the
    // buy button replaces the end-conversation button.
    [Theory]
    [InlineData(1, "click ShowTerrorCardDialogOkButton;click NumDiceChangeNotifyOkButton", "Threat will be moved to K.", "ThreatCounter: 7", 6)]
    [InlineData(2, "click ShowTerrorCardDialogOkButton;drag PlayerHandCard1 PlayArea", "You must discard the most expensive", "ThreatCounter: 4", 5)]
    [InlineData(3, "click ShowTerrorCardDialogOkButton", "The abductor cannot be eliminated", "ThreatCounter: 4", 6)]
    [InlineData(4, "click ShowTerrorCardDialogOkButton", "", "ThreatCounter: 4", 6)]
    [InlineData(5, "click ShowTerrorCardDialogOkButton;drag PlayerHandCard1 PlayArea;drag PlayerHandCard2 PlayArea", "You must discard conversation cards until you have only 4 left.", "ThreatCounter: 4", 4)]
    [InlineData(6, "click ShowTerrorCardDialogOkButton", "You may not purchase 0 cost cards", "ThreatCounter: 4", 6)]
    [InlineData(7, "click ShowTerrorCardDialogOkButton;click CardRemovedNotifyOkButton;click CardRemovedNotifyOkButton", "All 1 cost cards are removed from the game.", "ThreatCounter: 4", 6)]
    [InlineData(8, "click ShowTerrorCardDialogOkButton;click CardRemovedNotifyOkButton", "Major and Minor Demands will be removed from the game.", "ThreatCounter: 4", 6)]
    public void PivotalEventIsShownAndApplied(int id, string commands, string shown, string after, int hand) {
        using (GameHarness h = new GameHarness(() => { PlayerPrefs.SetInt(Purchaser.expansion3, 1); PlayerPrefs.SetInt(Purchaser.expansion4, 1); })) {
            GameControl gc = h.NewGame(true);
            gc.terrorDeck.GetComponent<Deck>().DeleteAllCards();
            string look = EndConversationDrawing(h, gc, id, DeckCard.CardType.PivotalEvent, "");
            Assert.Contains("ShowTerrorCardText: " + shown, look);
            look = h.Run((commands + ";tap;look").Split(';'));
            Has(look, after);
            Assert.Equal(0, gc.terrorDeck.GetComponent<Deck>().cardCount);
            Assert.True(GameHarness.CanPress(look, "BuyConversationCardsButton"));
            Assert.Equal(hand, gc.playerHandGO.GetComponent<Deck>().cardCount);
            Assert.Equal(id == 3, gc.humanShield);
            Assert.Equal(id == 4, gc.changeOfPlans);
            AvailableForPurchaseDeck market = gc.availableCardsDeck.GetComponent<AvailableForPurchaseDeck>();
            Assert.Equal(id == 7, market.oneCostCards.GetComponent<Deck>().cardCount == 0);
            Assert.Equal(id == 8, gc.majorDemandDeck.GetComponent<Deck>().cardCount == 0);
        }
    }

    // A kill with "You don't want to do this" (expansion 3, marked bought) in hand asks first;
    // the test puts the card in the hand with the hand's own AddCard. Discarding it turns the
    // kill into a Stockholm Syndrome hostage; going on kills.
    [Theory]
    [InlineData("drag PlayerHandCard7 PlayArea", "HeldHostagesCounter: 6|StockholmSyndromeCounter: 1|KilledHostagesCounter: 0", 6)]
    [InlineData("click CancelKillsDialogExitButton", "HeldHostagesCounter: 6|KilledHostagesCounter: 1", 7)]
    public void CancelKillsAsksThePlayer(string choice, string after, int hand) {
        using (GameHarness h = new GameHarness(() => PlayerPrefs.SetInt(Purchaser.expansion3, 1))) {
            GameControl gc = h.NewGame(true);
            gc.playerHandGO.GetComponent<Deck>().AddCard(28, true);
            string look = EndConversationDrawing(h, gc, 5, DeckCard.CardType.Terror, "click ShowTerrorCardDialogOkButton");
            Assert.True(GameHarness.CanPress(look, "CancelKillsDialogExitButton"));
            look = h.Run(choice, "tap", "look");
            Has(look, after + "|ThreatCounter: 5");
            Assert.Equal(hand, gc.playerHandGO.GetComponent<Deck>().cardCount);
        }
    }

    // The villains' own terror cards, each in its villain's game (all expansions marked bought).
    // Each row: villain, the villain's own start dialogs, card, the commands that resolve the card
    // once the conversation is ended, what the card shows and the screen after.
    [Theory]
    [InlineData("Connor", "click VillainSpecialRulesDialogOkButton;click RevealDemandDialogOkButton", 22, "click ShowTerrorCardDialogOkButton", "The abductor kills one hostage.", "KilledHostagesCounter: 1|ThreatCounter: 6")]
    [InlineData("Jackson", "click VillainSpecialRulesDialogOkButton;click LtJacksonNormalButton", 35, "click ShowTerrorCardDialogOkButton;click ShowTerrorCardDialogOkButton;click ShowTerrorCardDialogOkButton", "A hostage considers allying himself with the abductor.", "StockholmSyndromeCounter: 1|ThreatCounter: 5")]
    [InlineData("Jackson", "click VillainSpecialRulesDialogOkButton;click LtJacksonNormalButton", 39, "click ShowTerrorCardDialogOkButton", "Threat will increase by 1.", "StockholmSyndromeCounter: 1|ThreatCounter: 4")]
    [InlineData("Jackson", "click VillainSpecialRulesDialogOkButton;click LtJacksonNormalButton", 40, "click ShowTerrorCardDialogOkButton", "The abductor releases 1 hostage.", "EscapedHostagesCounter: 1|HeldHostagesCounter: 5")]
    [InlineData("Jackson", "click VillainSpecialRulesDialogOkButton;click LtJacksonNormalButton", 41, "click ShowTerrorCardDialogOkButton", "This is the first Terror card. Threat will increase by 1.", "ThreatCounter: 4")]
    public void VillainTerrorCardIsShownAndApplied(string villain, string start, int id, string commands, string shown, string after) {
        using (GameHarness h = new GameHarness(() => {
            foreach (string e in new[] { Purchaser.expansion1, Purchaser.expansion2, Purchaser.expansion3, Purchaser.expansion4 }) PlayerPrefs.SetInt(e, 1);
        })) {
            h.Run(("click StartButton;click Play" + villain + "Button;click ExpansionsOKButton;click PrivacyPolicyDialogOkButton;click VillainIntroductionDialogOkButton;" + start + ";tap").Split(';'));
            GameControl gc = GameHarness.Get<GameControl>("GameControl");
            gc.terrorDeck.GetComponent<TerrorDeck>().AddCard(id, DeckCard.CardType.Terror, true);
            Assert.Contains(shown, h.EndConversation());
            string look = h.Run((commands + ";look").Split(';'));
            Has(look, after);
        }
    }

    // A Deja Vu resolved after an earlier one would replay that Deja Vu, and so itself, without
    // end: it raises the threat by one instead, and the game goes on.
    [Fact]
    public void DejaVuAfterDejaVuRaisesTheThreatByOne() {
        using (GameHarness h = new GameHarness(() => PlayerPrefs.SetInt(Purchaser.expansion3, 1))) {
            h.Run("click StartButton;click PlayJacksonButton;click ExpansionsOKButton;click PrivacyPolicyDialogOkButton;click VillainIntroductionDialogOkButton;click VillainSpecialRulesDialogOkButton;click LtJacksonNormalButton;tap".Split(';'));
            GameControl gc = GameHarness.Get<GameControl>("GameControl");
            string look = EndConversationDrawing(h, gc, 41, DeckCard.CardType.Terror, "click ShowTerrorCardDialogOkButton");
            Has(look, "ThreatCounter: 4|Conversation 2 / Conversation Phase");
            Assert.Equal(41, gc.lastTerrorCardId);
            h.Run("tap");
            look = EndConversationDrawing(h, gc, 41, DeckCard.CardType.Terror, "");
            Has(look, "The last Terror card was a Deja Vu. Threat will increase by 1.");
            look = h.Run("click ShowTerrorCardDialogOkButton", "look");
            Has(look, "ThreatCounter: 5|Conversation 3 / Conversation Phase");
            Assert.False(GameHarness.CanPress(look, "ShowTerrorCardDialogOkButton"));
        }
    }

    // A face-down terror deck is shuffled as it is dealt, but the pivotal event at its bottom
    // stays there and is dealt last.
    [Fact]
    public void ThePivotalEventIsTheLastTerrorCardDealt() {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            TerrorDeck deck = gc.terrorDeck.GetComponent<TerrorDeck>();
            int pivotal = deck.cards[0].GetComponent<DeckCard>().cardId;
            int count = deck.cardCount;
            // Terror card ids and pivotal event ids are counted apart, so they may share a number:
            // the cards dealt before the pivotal event must be the terror cards above it.
            int[] terror = Array.ConvertAll(deck.cards[1..count], c => c.GetComponent<DeckCard>().cardId);
            System.Collections.IEnumerator deal = deck.DealToDeck(count, gc.terrorDiscards, false, false);
            while (deal.MoveNext()) { }
            Deck discards = gc.terrorDiscards.GetComponent<Deck>();
            int[] dealt = Array.ConvertAll(discards.cards[..(count - 1)], c => c.GetComponent<DeckCard>().cardId);
            Array.Sort(terror);
            Array.Sort(dealt);
            Assert.Equal(terror, dealt);
            Assert.Equal(pivotal, discards.GetTopCard().cardId);
            Assert.Equal(DeckCard.CardType.PivotalEvent, discards.GetTopCard().cardType);
        }
    }
}
