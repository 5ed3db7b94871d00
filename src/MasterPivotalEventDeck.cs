using System.Collections;

/// <summary>
/// The pivotal events of this game; one is dealt to the bottom of the terror deck at setup.
/// </summary>
public class MasterPivotalEventDeck : Deck {
    /// <summary>
    /// Adds, in id order, the pivotal events of the base game (expansion 0) and of expansions 3
    /// and 4 when in use.
    /// </summary>
    public void Initialize(bool expansion3Used, bool expansion4Used) {
        CardDictionary dictionary = gameControlGO.GetComponent<GameControl>().pivotalEventDictionary.GetComponent<CardDictionary>();
        bool[] expansionUsed = { true, false, false, expansion3Used, expansion4Used };

        foreach (int cardId in dictionary.CardIds()) {
            if (expansionUsed[dictionary.GetExpansion(cardId)]) {
                AddCard(cardId, false);
            }
        }
    }

    /// <summary>
    /// Deals one card at a time and marks each as a pivotal event in the child deck, since the
    /// terror deck keeps a card's type with its slot; the card is then shown again so it takes the
    /// pivotal event face or back.
    /// </summary>
    public override IEnumerator DealToChildDeck(int numCardsToDeal, bool showFaceUp, bool animate) {
        for (int i = 0; i < numCardsToDeal; i++) {
            yield return StartCoroutine(base.DealToChildDeck(1, showFaceUp, animate));
            DeckCard dealt = childDeck.GetComponent<Deck>().GetTopCard();
            dealt.cardType = DeckCard.CardType.PivotalEvent;
            if (showFaceUp) {
                dealt.ShowFace();
            }
            else {
                dealt.ShowBack();
            }
        }
    }
}
