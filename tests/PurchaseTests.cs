using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The purchase phase at the end of a conversation, and the market viewed during one.</summary>
public class PurchaseTests {
    static GameControl GC { get { return GameHarness.Get<GameControl>("GameControl"); } }
    static AvailableForPurchaseDeck Market { get { return GC.availableCardsDeck.GetComponent<AvailableForPurchaseDeck>(); } }

    /// <summary>A new game against Arkayne, tutorial declined, waiting for the first card.</summary>
    static GameHarness NewGame() {
        GameHarness h = new GameHarness();
        h.NewGame();
        return h;
    }

    /// <summary>Plays n hand cards face down onto the conversation counter (a point each).</summary>
    static void PlayFaceDown(GameHarness h, int n) {
        for (int i = 0; i < n; i++) {
            h.Run("drag " + GC.playerHandGO.GetComponent<Deck>().cards.First(c => c.activeSelf).name + " ConversationCounter");
        }
    }

    static int[] Ids(GameObject deck) {
        return deck.GetComponent<Deck>().cards.Where(c => c.activeSelf).Select(c => c.GetComponent<DeckCard>().cardId).OrderBy(id => id).ToArray();
    }

    static string First(GameObject deck) {
        return deck.GetComponent<Deck>().cards.First(c => c.activeSelf).name;
    }

    static int Points { get { return GC.GetComponent<PurchaseDialog>().pointsToSpend; } }

    /// <summary>A test arrangement through the game's own deck methods: market card to the hand.</summary>
    static void MarketToHand(params int[] ids) {
        foreach (int id in ids) {
            Market.DeleteCard(id);
            GC.playerHandGO.GetComponent<Deck>().AddCard(id, true);
        }
    }

    [Fact]
    public void PurchasePhaseOpensWithThePointsEarnedAndShowsTheMarketByCost() {
        using (GameHarness h = NewGame()) {
            PlayFaceDown(h, 3);
            string look = h.EndConversation();
            Assert.Equal(GameControl.GameStates.EndOfConversation, GC.gameState);
            Assert.Equal("Conversation 1\nPurchase Phase", GC.purchasePhaseNotify.GetComponentInChildren<Text>(true).text);
            Assert.Equal(3, Points);
            Assert.Contains("BuyBoardConversationCounter: 3", look);
            Assert.True(GameHarness.CanPress(look, "PurchaseCardsButton"));
            // The hand is copied to the purchase board.
            Assert.Equal(Ids(GC.playerHandGO), Ids(GC.buyBoardPlayerHand));

            // Each subdeck holds the cards of its cost; those costing more than the points are locked.
            ConversationCardDictionary dict = GC.conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>();
            GameObject[] subdecks = { Market.oneCostCards, Market.twoCostCards, Market.threeCostCards, Market.fourCostCards,
                                      Market.fiveCostCards, Market.sixCostCards, Market.sevenCostCards, Market.eightCostCards };
            for (int cost = 1; cost <= 8; cost++) {
                foreach (GameObject card in subdecks[cost - 1].GetComponent<Deck>().cards.Where(c => c.activeSelf)) {
                    Assert.Equal(cost, dict.GetCost(card.GetComponent<DeckCard>().cardId));
                    Assert.Equal(cost <= 3, card.GetComponent<DeckCard>().movementEnabled);
                }
            }

            // A tap zooms the card's pile, for buying; a card of cost 6 to 8 zooms all three piles.
            look = h.Run("tap OneCostCard1", "look");
            Assert.Contains("SelectionCard1Name: What I meant was...", look);
            Assert.Equal(CardSelectionPanel.DialogModes.AvailableForPurchase, GC.cardSelectionPanel.GetComponent<CardSelectionPanel>().dialogMode);
            look = h.Run("click CardSelectionExitButton", "tap SevenCostCard1", "look");
            Assert.Contains("SelectionCard1Name: Major extraction", look);
            Assert.Contains("SelectionCard3Name: Storm the building", look);
            Assert.Equal(CardSelectionPanel.DialogModes.AvailableForPurchase, GC.cardSelectionPanel.GetComponent<CardSelectionPanel>().dialogMode);
        }
    }

    [Fact]
    public void DraggingBuysACardForItsCostAndBackUnbuysIt() {
        using (GameHarness h = NewGame()) {
            PlayFaceDown(h, 4);
            h.EndConversation();
            h.Run("drag ThreeCostCard1 PurchasedCards");
            Assert.Equal(new[] { 11 }, Ids(GC.purchasedCardsDeck));
            Assert.Equal(new[] { 12 }, Ids(Market.threeCostCards));
            Assert.Equal(1, Points);
            Assert.Contains("ConversationCounter: 1", h.Look());

            // Four points are more than the one left: the card stays on the market.
            h.Run("drag FourCostCard1 PurchasedCards");
            Assert.Equal(new[] { 11 }, Ids(GC.purchasedCardsDeck));
            Assert.Equal(2, Market.fourCostCards.GetComponent<Deck>().cardCount);

            // Dropped back on the market, the card is refunded.
            string look = h.Run("drag PurchasedCard1 Market", "look");
            Assert.Empty(Ids(GC.purchasedCardsDeck));
            Assert.Equal(new[] { 11, 12 }, Ids(Market.threeCostCards));
            Assert.Equal(4, Points);
            Assert.Contains("BuyBoardConversationCounter: 4", look);
        }
    }

    [Fact]
    public void ZeroCostCardsAreBoughtAtOnceWithTheirButton() {
        using (GameHarness h = NewGame()) {
            // Arranged: two zero-cost cards of the hand go back to the market, as played cards do
            // after a conversation.
            foreach (int id in new[] { 1, 2 }) {
                GC.playerHandGO.GetComponent<Deck>().DeleteCard(id);
                Market.AddCard(id);
            }
            PlayFaceDown(h, 1);
            string look = h.EndConversation();
            Assert.Contains("PurchaseAllZeroesDialogText", look);
            look = h.Run("click BuyAllZeroCostCardsButton", "look");
            Assert.Equal(new[] { 1, 2 }, Ids(GC.purchasedCardsDeck));
            Assert.Equal(0, Market.zeroCostCards.GetComponent<Deck>().cardCount);
            Assert.Equal(1, Points);
            Assert.DoesNotContain("PurchaseAllZeroesDialogText", look);
            Assert.True(GameHarness.CanPress(look, "PurchaseCardsButton"));
        }
    }

    [Fact]
    public void BuyingAllZeroCostCardsStopsAtTheTenCardMaximum() {
        using (GameHarness h = NewGame()) {
            // Arranged: three zero-cost cards go back to the market and seven market cards join
            // the hand; one played face down leaves nine in hand.
            foreach (int id in new[] { 1, 2, 3 }) {
                GC.playerHandGO.GetComponent<Deck>().DeleteCard(id);
                Market.AddCard(id);
            }
            MarketToHand(13, 14, 15, 16, 17, 18, 19);
            PlayFaceDown(h, 1);
            h.EndConversation();
            string look = h.Run("click BuyAllZeroCostCardsButton", "look");
            Assert.Equal(1, GC.purchasedCardsDeck.GetComponent<Deck>().cardCount);
            Assert.Equal(2, Market.zeroCostCards.GetComponent<Deck>().cardCount);
            Assert.Contains("TenCardMaxInsetText", look);
        }
    }

    [Fact]
    public void FreeBonusCardsStayLockedInThePurchasedCards() {
        using (GameHarness h = NewGame()) {
            // Set as conceding the Fugitives demand sets it: the next two cards bought are free.
            GC.majorDemandFugitivesBuyBonus = 2;
            PlayFaceDown(h, 1);
            string look = h.EndConversation();
            Assert.Contains("FugitivesBuyBonusDialogText", look);
            h.Run("drag OneCostCard1 PurchasedCards");
            Assert.Equal(1, Points);
            // No refund for a card that cost nothing: it stays.
            h.Run("drag PurchasedCard1 Market");
            Assert.Equal(new[] { 7 }, Ids(GC.purchasedCardsDeck));
            Assert.False(GC.purchasedCardsDeck.GetComponent<Deck>().cards[0].GetComponent<DeckCard>().movementEnabled);
            // The second free card ends the bonus.
            look = h.Run("drag OneCostCard2 PurchasedCards", "look");
            Assert.Equal(new[] { 7, 8 }, Ids(GC.purchasedCardsDeck));
            Assert.Equal(1, Points);
            Assert.Equal(0, GC.majorDemandFugitivesBuyBonus);
            Assert.DoesNotContain("FugitivesBuyBonusDialogText", look);
        }
    }

    [Fact]
    public void EndingPurchasesPutsTheCardsInTheHandAndTheTerrorPhaseFollows() {
        using (GameHarness h = NewGame()) {
            PlayFaceDown(h, 4);
            h.EndConversation();
            h.Run("drag TwoCostCard1 PurchasedCards");
            // Two points still buy a card: the player is asked, and may go on buying.
            string look = h.Run("click PurchaseCardsButton", "look");
            Assert.True(GameHarness.CanPress(look, "ConfirmEndPurchasesDialogYesButton"));
            h.Run("click ConfirmEndPurchasesDialogNoButton");
            Assert.Equal(new[] { 9 }, Ids(GC.purchasedCardsDeck));
            Assert.Equal(GameControl.GameStates.EndOfConversation, GC.gameState);

            look = h.Run("click PurchaseCardsButton", "click ConfirmEndPurchasesDialogYesButton", "look");
            Assert.Equal(new[] { 5, 6, 9 }, Ids(GC.playerHandGO));
            Assert.Empty(Ids(GC.purchasedCardsDeck));
            // The previous hand keeps the hand as it was when the purchases began.
            Assert.Equal(new[] { 5, 6 }, Ids(GC.buyBoardPlayerHand));
            Assert.False(GC.mainCamera.GetComponent<CameraControl>().atCardPurchase);
            Assert.False(GameHarness.CanPress(look, "PurchaseCardsButton"));
            // The terror phase draws a card; the played cards are back on the market.
            Assert.Contains("TerrorDeckCount: 10", look);
            Assert.True(GameHarness.CanPress(look, "ShowTerrorCardDialogOkButton"));
            Assert.Equal(new[] { 1, 2, 3, 4 }, Ids(Market.zeroCostCards));
        }
    }

    [Fact]
    public void InTheFinalConversationPurchasesReturnToCardPlayWithoutATerrorPhase() {
        using (GameHarness h = NewGame()) {
            // Arranged as the game leaves the last conversation: no terror cards left, and the buy
            // button in place of the end-conversation button.
            Deck terror = GC.terrorDeck.GetComponent<Deck>();
            while (terror.cardCount > 0) {
                terror.DeleteCard(terror.cards.First(c => c.activeSelf).GetComponent<DeckCard>().cardId);
            }
            GC.GetComponent<LayoutManager>().GetEndConversationButton().SetActive(false);
            GC.GetComponent<LayoutManager>().GetBuyConvresationCardsButton().SetActive(true);
            PlayFaceDown(h, 2);
            h.Run("click BuyConversationCardsButton", "drag TwoCostCard1 PurchasedCards");
            string look = h.Run("click PurchaseCardsButton", "look");
            Assert.Equal(GameControl.GameStates.Conversation, GC.gameState);
            Assert.Equal(new[] { 3, 4, 5, 6, 9 }, Ids(GC.playerHandGO));
            Assert.False(GameHarness.CanPress(look, "ShowTerrorCardDialogOkButton"));
            Assert.True(GameHarness.CanPress(look, "BuyConversationCardsButton"));
            Assert.False(GameHarness.CanPress(look, "EndConversationButton"));
        }
    }

    [Fact]
    public void TheTenthCardLocksTheMarketUntilACardIsHandedBack() {
        using (GameHarness h = NewGame()) {
            // Arranged: a zero-cost card goes to the market and five market cards join the hand.
            GC.playerHandGO.GetComponent<Deck>().DeleteCard(1);
            Market.AddCard(1);
            MarketToHand(13, 14, 15, 16, 17);
            PlayFaceDown(h, 2);
            h.EndConversation();
            h.Run("drag " + First(Market.oneCostCards) + " PurchasedCards");
            Assert.False(GC.tenCardMaxInset.activeSelf);
            string look = h.Run("drag " + First(Market.oneCostCards) + " PurchasedCards", "look");
            Assert.Contains("TenCardMaxInsetText", look);
            Assert.Equal(new[] { 7, 8 }, Ids(GC.purchasedCardsDeck));
            // The zero-cost card is affordable, but the hand is full.
            Assert.False(GameObject.Find(First(Market.zeroCostCards)).GetComponent<DeckCard>().movementEnabled);

            look = h.Run("drag PurchasedCard2 Market", "look");
            Assert.DoesNotContain("TenCardMaxInsetText", look);
            Assert.Equal(1, Points);
            Assert.True(GameObject.Find(First(Market.zeroCostCards)).GetComponent<DeckCard>().movementEnabled);

            // With ten cards the purchases end without asking, though a card is still affordable.
            look = h.Run("drag " + First(Market.zeroCostCards) + " PurchasedCards", "click PurchaseCardsButton", "look");
            Assert.DoesNotContain("ConfirmEndPurchasesDialogText", look);
            Assert.Equal(10, GC.playerHandGO.GetComponent<Deck>().cardCount);
            Assert.Empty(Ids(GC.purchasedCardsDeck));
        }
    }

    [Fact]
    public void ViewMarketShowsTheCardsForSaleAndReturnsToTheConversation() {
        using (GameHarness h = NewGame()) {
            PlayFaceDown(h, 2);
            string look = h.Run("click ViewMarketButton", "look");
            Assert.True(GC.mainCamera.GetComponent<CameraControl>().atCardPurchase);
            Assert.Contains("BuyBoardConversationCounter: 2", look);
            Assert.True(GameHarness.CanPress(look, "ReturnToGameButton"));
            Assert.False(GameHarness.CanPress(look, "PurchaseCardsButton"));
            // The cards can be zoomed, for viewing only, but not bought.
            look = h.Run("tap SixCostCard1", "look");
            Assert.Contains("SelectionCard1Name: Major extraction", look);
            Assert.Equal(CardSelectionPanel.DialogModes.Other, GC.cardSelectionPanel.GetComponent<CardSelectionPanel>().dialogMode);
            h.Run("click CardSelectionExitButton", "drag OneCostCard1 PurchasedCards");
            Assert.Empty(Ids(GC.purchasedCardsDeck));

            look = h.Run("click ReturnToGameButton", "look");
            Assert.False(GC.mainCamera.GetComponent<CameraControl>().atCardPurchase);
            Assert.Equal(GameControl.GameStates.Conversation, GC.gameState);
            Assert.True(GameHarness.CanPress(look, "EndConversationButton"));
            // The purchase board's button is off screen with the board.
            Assert.False(GameHarness.CanPress(look, "PurchaseCardsButton"));
            PlayFaceDown(h, 1);
            Assert.Contains("ConversationCounter: 3", h.Look());
        }
    }
}
