using System.Collections;

/// <summary>
/// Every conversation card of the game before it is dealt: Initialize fills it with the cards of
/// the chosen villain and expansions, DealToChildDeck(bool, bool) deals the starting hand to the
/// child deck (the player's hand) and MoveToAvailableForPurchaseDeck puts the rest on sale.
/// </summary>
public class MasterConversationDeck : Deck {
    /// <summary>
    /// Adds, in id order, each card that is for every villain or for this one (Dolph comes with
    /// Rolph), and that is from the base game (expansion 0) or an expansion in use. "Speedboat"
    /// and "Dolph sniper" are left out: the game adds them itself when an effect calls for them.
    /// </summary>
    public void Initialize(GameSettings.VillainIds villain, bool expansion1Used, bool expansion2Used, bool expansion3Used, bool expansion4Used) {
        ConversationCardDictionary dictionary = gameControlGO.GetComponent<GameControl>().conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>();
        bool[] expansionUsed = { true, expansion1Used, expansion2Used, expansion3Used, expansion4Used };
        int speedboatId = dictionary.GetCardIdForName("Speedboat");
        int dolphSniperId = dictionary.GetCardIdForName("Dolph sniper");

        foreach (int cardId in dictionary.CardIds()) {
            GameSettings.VillainIds cardVillain = dictionary.GetVillain(cardId);
            bool villainOk = dictionary.UseForAllVillains(cardId) || cardVillain == villain ||
                (villain == GameSettings.VillainIds.Rolph && cardVillain == GameSettings.VillainIds.Dolph);
            if (villainOk && expansionUsed[dictionary.GetExpansion(cardId)] &&
                cardId != speedboatId && cardId != dolphSniperId) {
                AddCard(cardId, false);
            }
        }
    }

    /// <summary>
    /// Deals the starting hand: every zero-cost card except card 30, which is bought from the
    /// Discard Three pile instead (see AvailableForPurchaseDeck).
    /// </summary>
    public IEnumerator DealToChildDeck(bool showFaceUp, bool animate) {
        ConversationCardDictionary dictionary = gameControlGO.GetComponent<GameControl>().conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>();
        for (int i = 0; i < cards.Length; i++) {
            int cardId = cards[i].GetComponent<DeckCard>().cardId;
            if (cards[i].activeInHierarchy && cardId != 30 && dictionary.GetCost(cardId) == 0) {
                yield return StartCoroutine(MoveCardToChildDeck(cardId, showFaceUp, animate, true));
            }
        }
    }

    /// <summary>
    /// Moves every card left in this deck, at once, onto the pile of its cost on the purchase board.
    /// </summary>
    public void MoveToAvailableForPurchaseDeck() {
        AvailableForPurchaseDeck availableDeck = gameControlGO.GetComponent<GameControl>().availableCardsDeck.GetComponent<AvailableForPurchaseDeck>();
        for (int i = 0; i < cards.Length; i++) {
            if (cards[i].activeInHierarchy) {
                availableDeck.AddCard(cards[i].GetComponent<DeckCard>().cardId);
                cards[i].GetComponent<DeckCard>().HideCard();
                cardCount--;
            }
        }
    }
}
