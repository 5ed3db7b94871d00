/*
 * Discard pile for terror cards that stores both the id and the card type of each arriving card,
 * so the card can choose its texture set.
 */
using UnityEngine;

public class TerrorDiscards : Deck
{
    /// <summary>
    /// Fills the first inactive slot, so callers need one free slot; without one, slot stays -1.
    /// </summary>
    public void AddCard(int cardId, DeckCard.CardType cardType, bool showFaceUp)
    {
        // Find a slot for the arriving card.
        
        int slot = -1;
        for (int i = 0; i < cards.Length
                        && slot == -1; i++)
        {
            if (!cards[i].GetComponent<DeckCard>().isActiveAndEnabled)
            {
                slot = i;
 
            }
        }

        cards[slot].GetComponent<DeckCard>().cardId = cardId;
        cards[slot].GetComponent<DeckCard>().cardType = cardType;
        cardCount++;

        if (showFaceUp)
        {
            cards[slot].GetComponent<DeckCard>().ShowFace();
        }
        else
        {
            cards[slot].GetComponent<DeckCard>().ShowBack();
        }
    }


}
