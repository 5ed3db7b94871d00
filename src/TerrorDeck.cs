/*
 * Terror draw pile that fills inactive card slots with incoming cards and deals from its top, the
 * card at index cardCount - 1. Active cards are expected to sit at indices 0 to cardCount - 1.
 * AddCard takes the first inactive slot, and DealToDeck hides the top card and then decrements the
 * count, so together they keep that block contiguous. Shuffling happens lazily: each face-down top
 * card swaps ids with a random card below it just before it leaves. The card is then optionally
 * flipped and animated before its id is handed to the destination deck.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TerrorDeck : Deck
{
    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Reuses the first card object whose DeckCard is not active and enabled, so callers need at
    /// least one such slot; without one, slot stays -1. The card type is stored alongside the id so
    /// the card can pick its texture set when shown.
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

    // Update is called once per frame
    void Update()
    {
        // Refreshes the inherited roundel display every frame.
        UpdateRoundel();
    }

    /// <summary>
    /// Deals to the inherited childDeck and waits, through the nested coroutine, until every card
    /// has moved before logging completion.
    /// </summary>
    public override IEnumerator DealToChildDeck(int numCardsToDeal, bool showFaceUp, bool animate)
    {
        Debug.Log("Executing TerorDeck::DealToChildDeck()");
        yield return StartCoroutine(DealToDeck(numCardsToDeal, childDeck, showFaceUp, animate));
        Debug.Log("TerorDeck::DealToChildDeck() completed");
    }


    /// <summary>
    /// Needs cardCount to be at least numCardsToDeal, since each pass reads cards[cardCount - 1]
    /// and lowers cardCount by one. A card already face up on top is dealt as it is, without the
    /// random swap.
    /// </summary>
    public IEnumerator DealToDeck(int numCardsToDeal, GameObject destinationDeck, bool showFaceUp, bool animate)
    {
        Debug.Log("Executing TerorDeck::DealToDeck()");
        for (int i = 0; i < numCardsToDeal; i++)
        {
            // swap last card with a random card.
            if (!cards[cardCount - 1].GetComponent<DeckCard>().isFaceUp)
            {
                int randomIndex = 0;

                // With only one card left, randomIndex stays 0 and no swap happens.
                if (cardCount > 1)
                {
                    // The range starts at 1, so index 0 is never swapped: the pivotal event is
                    // dealt there first at setup and must be dealt last. With cardCount 5 the top
                    // card trades ids with index 1 to 3, or can stay at 4.
                    randomIndex = Random.Range(1, cardCount);

                    int id = cards[cardCount - 1].GetComponent<DeckCard>().cardId;
                    cards[cardCount - 1].GetComponent<DeckCard>().cardId = cards[randomIndex].GetComponent<DeckCard>().cardId;
                    cards[randomIndex].GetComponent<DeckCard>().cardId = id;
                }
            }


            // The flip sound plays only when the top card actually turns over.
            if (showFaceUp)
            {
                if (!cards[cardCount - 1].GetComponent<DeckCard>().isFaceUp)
                {
                    soundEffects.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.CardFlip);
                }
                cards[cardCount - 1].GetComponent<DeckCard>().ShowFace();
            }

            int destCardIdx = -1;
            if (animate)
            {
                // The path has two points. The first is the top card's current x and y pulled
                // forward to z -20. The second is the position of the destination deck's first
                // inactive slot, which is the same slot the later AddCard call fills.
                List<Vector3> destPositions = new List<Vector3>();
                Vector3 position = new Vector3(cards[cardCount - 1].GetComponent<DeckCard>().gameObject.transform.position.x,
                                                cards[cardCount - 1].GetComponent<DeckCard>().gameObject.transform.position.y,
                                                -20);
                destPositions.Add(position);
                destCardIdx = -1;
                for (int j = 0; j < destinationDeck.GetComponent<Deck>().cards.Length
                                    && destCardIdx == -1; j++)
                {
                    if (!destinationDeck.GetComponent<Deck>().cards[j].GetComponent<DeckCard>().isActiveAndEnabled)
                    {
                        destCardIdx = j;
                        
                    }
                }

                position = destinationDeck.GetComponent<Deck>().cards[destCardIdx].transform.position;
                destPositions.Add(position);
                ObjectAnimator animator = cards[cardCount - 1].GetComponent<ObjectAnimator>();

                yield return StartCoroutine(animator.MoveTo(destPositions, null));
                soundEffects.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.CardDrop);

                // wait for sound to complete
                yield return new WaitForSeconds(soundEffects.GetComponent<SoundAudio>().GetClip(SoundAudio.Sounds.CardDrop).length * .4f);

                // After the move, the animated card is put back at its animator's start position
                // and left inactive, so the pile's card object is back in place before it is
                // hidden below.
                cards[cardCount - 1].gameObject.SetActive(true);
                cards[cardCount - 1].transform.position = cards[cardCount - 1].GetComponent<ObjectAnimator>().startPosition;
                cards[cardCount - 1].gameObject.SetActive(false);
            }

            // Only a destination named "TerrorDiscards" receives the card type; any other deck
            // gets just the id through the base AddCard.
            if (destinationDeck.name == "TerrorDiscards")
            {
                destinationDeck.GetComponent<TerrorDiscards>().AddCard(cards[cardCount - 1].GetComponent<DeckCard>().cardId, cards[cardCount - 1].GetComponent<DeckCard>().cardType, showFaceUp);
            }
            else
            {
                destinationDeck.GetComponent<Deck>().AddCard(cards[cardCount - 1].GetComponent<DeckCard>().cardId, showFaceUp);
            }

            // Hiding the top card and then decrementing cardCount makes the card below it the new
            // top for the next pass.
            cards[cardCount - 1].GetComponent<DeckCard>().HideCard();
            cardCount--;
        }

        Debug.Log("TerorDeck::DealToDeck() completed");

    }

}
