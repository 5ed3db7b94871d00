/*
 * Keeps a fixed array of card slot objects, where a slot holds a card while its object is active,
 * and cardCount counts the occupied slots. The move, deal and remove coroutines all follow one
 * pattern. They pick a source slot, optionally fly it to the first free slot of a destination Deck
 * and play a drop sound, then return the slot object to its start position inactive. Finally they
 * call AddCard on the destination, HideCard here, and decrement cardCount. The removal coroutines
 * pause before each move until a notice dialog closes. Other members look up cards by id or name,
 * mask and lock slots, fill the shared CardSelectionPanel, and save or restore slots through
 * PlayerPrefs under keys built from the object's name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// The move methods start nested coroutines on this Deck, and Unity stops them if the object is
/// deactivated or destroyed, which can leave a card mid-flight with no deck updated.
/// </summary>
public class Deck : MonoBehaviour {
    // Array holding card objects
    public GameObject[] cards;
    /// <summary>
    /// The removal coroutines poll this object's active state each frame and wait while it is
    /// active, so it must deactivate itself when dismissed or the removal never continues.
    /// </summary>
    public GameObject cardRemovedNotify;
    /// <summary>
    /// AddCard raises this and the move, deal and delete methods lower it. MoveToDeck and
    /// DealToChildDeck take cardCount - 1 as the top slot, so they rely on occupied slots sitting
    /// at indices 0 to cardCount - 1. DealToChildDeck repacks slots before dealing, and MoveToDeck
    /// does not.
    /// </summary>
    public int cardCount;
    /// <summary>
    /// MoveTopToChildDeck, MoveAllToChildDeck, MoveCardToChildDeck, DealToChildDeck and the
    /// parameterless RemoveCards send cards here, so this object must carry a Deck component.
    /// </summary>
    public GameObject childDeck;
    /// <summary>
    /// Must carry a GameControl, which supplies the conversation card dictionary, the removed-cards
    /// deck and the card selection panel.
    /// </summary>
    public GameObject gameControlGO;
    /// <summary>
    /// When set, UpdateRoundel writes cardCount into the roundel's child TextMesh and toggles the
    /// roundel.
    /// </summary>
    public bool useRoundel;
    public GameObject roundel;
    /// <summary>
    /// Must carry a SoundAudio with a CardDrop clip, since every animated move plays that clip and
    /// waits on its length.
    /// </summary>
    public GameObject soundEffects;
    /// <summary>
    /// Cleared by DisableMovement and set by EnableMovement, and nothing else in this class changes
    /// it.
    /// </summary>
    public bool zoomEnabled = true;


    // Methods

    public void DisableMovement (bool mask) {
        // Touches every slot, empty ones included, and masks before disabling so both changes
        // happen in the same pass.
        for (var i = 0; i < cards.Length; i++) {
            if (mask) {
                cards[i].GetComponent<DeckCard>().Mask();
            }
            cards[i].GetComponent<DeckCard>().DisableMovement();
        }
        zoomEnabled = false;
    }

    /// <summary>
    /// Reverses DisableMovement on every slot. It always unmasks, even after
    /// DisableMovement(false), and sets zoomEnabled back on.
    /// </summary>
    public void EnableMovement() {
        for (var i = 0; i < cards.Length; i++) {

            cards[i].GetComponent<DeckCard>().Unmask();

            cards[i].GetComponent<DeckCard>().EnableMovement();
        }
        zoomEnabled = true;
    }

    /// <summary>
    /// Read-only counterpart of RemoveInternalInfluenceCards with the same filter: the slot is
    /// active, the card is a Conversation card, and the dictionary flags its id. It returns the
    /// DeckCards instead of moving them, and an empty list means there is nothing to remove.
    /// </summary>
    public List<DeckCard> GetInternalInfluenceCards() {
        // gets all the cards that cannot be played in this deck,
        // because they are internal influence cards that can only
        // be played on the influence deck during the formal debate.
        List<DeckCard> invalidCards = new List<DeckCard>();

        GameObject conversationCardDictionaryGO = gameControlGO.GetComponent<GameControl>().conversationCardDictionaryGO;

        for (var i = 0; i < cards.Length; i++) {
            DeckCard card = cards[i].GetComponent<DeckCard>();
            // Inactive slots are skipped, so leftover cardIds in empty slots are never reported.
            if (cards[i].activeInHierarchy &&
                card.cardType == DeckCard.CardType.Conversation) {

                if (conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>().IsInternalinfluence(card.cardId)) {
                    invalidCards.Add(card);
                }
            }
        }

        return invalidCards;
    }

    /// <summary>
    /// Cards leave one at a time. For each match it shows the notice, waits for it to close, and
    /// then flies the card face up into GameControl's removedCardsDeck before it checks the next
    /// slot.
    /// </summary>
    public IEnumerator RemoveInternalInfluenceCards() {
        // Removes internal influence cards from this deck.
        GameObject conversationCardDictionaryGO = gameControlGO.GetComponent<GameControl>().conversationCardDictionaryGO;

        for (var i = 0; i < cards.Length; i++) {
            DeckCard card = cards[i].GetComponent<DeckCard>();
            if (cards[i].activeInHierarchy &&
                card.cardType == DeckCard.CardType.Conversation) {

                if (conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>().IsInternalinfluence(card.cardId)) {
                    cardRemovedNotify.GetComponent<CardRemovedNotify>().ShowDialog(card.cardId, card.cardType);
                    // Yields one frame per pass and only continues once cardRemovedNotify has
                    // become inactive.
                    while (cardRemovedNotify.activeInHierarchy) {
                        yield return null;
                    }

                    // Yielding the nested coroutine waits for the whole move to finish. Because i
                    // then advances, each slot is examined at most once.
                    yield return (StartCoroutine(MoveCardToDeck(card.cardId, gameControlGO.GetComponent<GameControl>().removedCardsDeck, true, true, true)));
                }
            }
        }
    }

    /// <summary>
    /// Same notify-then-move pattern as RemoveCards(int), but it takes every active card of any
    /// type and sends it to childDeck rather than to the removed-cards deck.
    /// </summary>
    public IEnumerator RemoveCards() {

        for (var i = 0; i < cards.Length; i++) {
            DeckCard card = cards[i].GetComponent<DeckCard>();
            if (cards[i].activeInHierarchy) {
                cardRemovedNotify.GetComponent<CardRemovedNotify>().ShowDialog(card.cardId, card.cardType);
                while (cardRemovedNotify.activeInHierarchy) {
                    yield return null;
                }

                yield return (StartCoroutine(MoveCardToDeck(card.cardId, childDeck, true, true, true)));
            }
        }
    }

    /// <summary>
    /// Only Conversation cards qualify, since the cost comes from the conversation card dictionary.
    /// With cost 2, an active conversation card whose dictionary cost is 2 is removed and one
    /// costing 3 stays.
    /// </summary>
    public IEnumerator RemoveCards(int cost) {
        // Removes cards of the given cost
        var conversationCardDictionaryGO = gameControlGO.GetComponent<GameControl>().conversationCardDictionaryGO;

        for (var i = 0; i < cards.Length; i++) {
            DeckCard card = cards[i].GetComponent<DeckCard>();
            if (cards[i].activeInHierarchy &&
                card.cardType == DeckCard.CardType.Conversation &&
                conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>().GetCost(card.cardId) == cost) {
                
                cardRemovedNotify.GetComponent<CardRemovedNotify>().ShowDialog(card.cardId, card.cardType);
                while (cardRemovedNotify.activeInHierarchy) {
                    yield return null;
                }

                yield return (StartCoroutine(MoveCardToDeck(card.cardId, gameControlGO.GetComponent<GameControl>().removedCardsDeck, true, true, true)));
            }
        }
    }


    /// <summary>
    /// Rebuilds the shared CardSelectionPanel with this deck's active cards in slot order, passing
    /// each card's id, type, face state and movement flag. It then selects selectedCardId, shifts
    /// to it and opens the panel in a mode chosen from this object's name.
    /// </summary>
    public void Zoom(int selectedCardId) {
        // The panel is shared, so it is cleared first to keep cards from an earlier zoom out of
        // it.
        gameControlGO.GetComponent<GameControl>().cardSelectionPanel.GetComponent<CardSelectionPanel>().DeleteAllCards();
        for (var i = 0; i < cards.Length; i++) {
            
            if (cards[i].activeInHierarchy) {
                gameControlGO.GetComponent<GameControl>().cardSelectionPanel.GetComponent<CardSelectionPanel>().AddCard(cards[i].GetComponent<DeckCard>().cardId, cards[i].GetComponent<DeckCard>().cardType, cards[i].GetComponent<DeckCard>().isFaceUp, cards[i].GetComponent<DeckCard>().movementEnabled);
            }
        }
        
        gameControlGO.GetComponent<GameControl>().cardSelectionPanel.GetComponent<CardSelectionPanel>().SetSelectedCardId(selectedCardId);
        gameControlGO.GetComponent<GameControl>().cardSelectionPanel.GetComponent<CardSelectionPanel>().ShiftToSelectedCard();
        CardSelectionPanel.DialogModes dialogMode = CardSelectionPanel.DialogModes.Other;
        // The tests run in order and the first match wins. "PlayerHand" must match exactly, while
        // the others only need to contain the word. A deck named "DemandCost" therefore gets
        // AvailableForPurchase, and any other name stays Other.
        if (gameObject.name == "PlayerHand") {
            dialogMode = CardSelectionPanel.DialogModes.Conversation;
        }
        else if (gameObject.name.Contains("Cost")) {
            dialogMode = CardSelectionPanel.DialogModes.AvailableForPurchase;
        }
        else if (gameObject.name.Contains("Demand")) {
            dialogMode = CardSelectionPanel.DialogModes.DemandsConcede;
        }
        else if (gameObject.name.Contains("Purchased")) {
            dialogMode = CardSelectionPanel.DialogModes.PurchasedCards;
        }
        
        gameControlGO.GetComponent<GameControl>().cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowDialog(dialogMode);
    }

    /// <summary>
    /// Masks every slot whose cardId is above zero, active or not. Slots holding zero or below,
    /// such as the -1 that DealToChildDeck writes, are skipped.
    /// </summary>
    public void MaskCards() {
        for (var i = 0; i < cards.Length; i++) {
            var cardId = cards[i].GetComponent<DeckCard>().cardId;
            if (cardId > 0) {
                cards[i].GetComponent<DeckCard>().Mask();
            }
        }
    }

    /// <summary>
    /// Unlike MaskCards, this has no cardId or activity check and unmasks every slot.
    /// </summary>
    public void UnmaskCards() {
        for (var i = 0; i < cards.Length; i++) {
            cards[i].GetComponent<DeckCard>().Unmask();
        }
    }

    /// <summary>
    /// Returns the index of the first active slot whose name, looked up in that card's own
    /// cardDictionary, equals cardName exactly, or -1 if none does. The found flag stops the loop
    /// at the first hit.
    /// </summary>
    public int GetCardIdxForName(string cardName) {
        int cardIdx = -1;
        bool found = false;

        for (int i = 0; i < cards.Length && !found; i++) {
            DeckCard card = cards[i].GetComponent<DeckCard>();
            if (card.cardDictionary.GetComponent<CardDictionary>().GetCardName(card.cardId) == cardName && 
                cards[i].activeInHierarchy) {
                found = true;
                cardIdx = i;
            }
        }

        return cardIdx;
    }

    /// <summary>
    /// Returns the first active slot holding cardId, or null. Inactive slots that still carry the
    /// id are ignored.
    /// </summary>
    public GameObject GetCardForId(int cardId) {
        GameObject card = null;
        bool found = false;

        for (int i = 0; i < cards.Length && !found; i++) {
            if (cards[i].GetComponent<DeckCard>().cardId == cardId && cards[i].activeInHierarchy) {
                found = true;
                card = cards[i];
            }
        }

        return card;
    }

    /// <summary>
    /// Collects every active slot whose card name matches, in slot order. It returns an empty
    /// array, not null, when nothing matches.
    /// </summary>
    public GameObject[] GetCardsForName(string cardName) {
        List<GameObject> cardsForName = new List<GameObject>();

        for (var i = 0; i < cards.Length; i++) {
            DeckCard card = cards[i].GetComponent<DeckCard>();
            if (card.cardDictionary.GetComponent<CardDictionary>().GetCardName(card.cardId) == cardName &&
                cards[i].activeInHierarchy) {
                cardsForName.Add(cards[i]);
            }
        }

        return cardsForName.ToArray();
    }

    /// <summary>
    /// Index form of GetCardForId, with the same active-only search, returning -1 when the id is
    /// absent.
    /// </summary>
    public int GetCardIdxForId(int cardId) {
        int cardIdx = -1;
        bool found = false;

        for (int i = 0; i < cards.Length && !found; i++) {
            if (cards[i].GetComponent<DeckCard>().cardId == cardId && cards[i].activeInHierarchy) {
                found = true;
                cardIdx = i;
            }
        }

        return cardIdx;
    }

    /// <summary>
    /// Makes each listed card opaque and movable by setting its material alpha to 1 directly rather
    /// than through DeckCard.Unmask. Ids not found among active slots are skipped.
    /// </summary>
    public void UnmaskCards(int[] cardIds) {
        for (int i = 0; i < cardIds.Length; i++) {
            var cardId = cardIds[i];
            GameObject card = GetCardForId(cardId);
            if (card != null) {
                // Reading Renderer.material gives this renderer its own material instance, so the
                // alpha change stays on this card.
                var material = card.GetComponent<Renderer>().material;
                var color = material.color;
                var newColor = new Color(color.r, color.g, color.b, 1.0f);
                material.color = newColor;

                card.GetComponent<DeckCard>().EnableMovement();
            }
        }
    }

    /// <summary>
    /// Scans down from the last slot and returns the highest active index, or -1 for an empty deck.
    /// With 5 slots where only 0, 1 and 3 are active, it returns 3. It goes by activity, not by
    /// cardCount.
    /// </summary>
    public int GetTopCardIdx() {
        int topCardIdx = -1;
        int idx = cards.Length - 1;
        // The loop stops as soon as an active slot is found or idx passes below 0.
        while (idx >= 0 && topCardIdx == -1) {
            if (cards[idx].activeInHierarchy) {
                topCardIdx = idx;
            }
            else {
                idx--;
            }
        }

        return topCardIdx;
    }

    /// <summary>
    /// Returns null for an empty deck rather than indexing cards with -1.
    /// </summary>
    public DeckCard GetTopCard() {
        DeckCard topCard = null;
        int topCardIdx = GetTopCardIdx();
        if (topCardIdx != -1) {
            topCard = cards[topCardIdx].GetComponent<DeckCard>();
        }

        return topCard;
    }

    /// <summary>
    /// Counts active slots whose display is Back. Inactive slots never count, whatever display
    /// value they still hold.
    /// </summary>
    public int FaceDownCount() {
        int count = 0;

        for (var i = 0; i < cards.Length; i++) {
            if (cards[i].activeInHierarchy) {
                if (cards[i].GetComponent<DeckCard>().display == DeckCard.DisplayType.Back) {
                    count ++;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Writes ids 1 to cards.Length face down, one per AddCard call, so it expects every slot free,
    /// as Awake leaves them. cardCount rises by cards.Length on top of its current value. For
    /// example, 52 slots get ids 1 to 52 in slots 0 to 51.
    /// </summary>
    public virtual void Initialize() {
        for (int cardId = 1; cardId <= cards.Length; cardId++) {
            AddCard(cardId, false);
        } 
    }

    /// <summary>
    /// Finds the first slot holding cardId, without checking whether it is active, and does nothing
    /// if none does. animate controls only the flight. adjustDecks controls the transfer, which
    /// adds the card to the destination, hides it here and decrements cardCount. Either step can
    /// therefore run without the other.
    /// </summary>
    public IEnumerator MoveCardToDeck(int cardId, GameObject destinationDeck, bool showFaceUp, bool animate, bool adjustDecks) {

        int cardIdx = -1;

        // find the matching card
        for (int i = 0; i < cards.Length && cardIdx == -1; i++) {
            if (cards[i].GetComponent<DeckCard>().cardId == cardId) {
                cardIdx = i;
            }
        }

        if (cardIdx != -1) {

            if (showFaceUp) {
                cards[cardIdx].GetComponent<DeckCard>().ShowFace();
            }

            int destCardIdx = -1;

            if (animate) {
                // send it to the target deck
                List<Vector3> destPositions = new List<Vector3>();
                // The flight's first point keeps the card's x and y but sets z to -20, and the
                // second point is the destination slot.
                Vector3 position = new Vector3(cards[cardIdx].GetComponent<DeckCard>().gameObject.transform.position.x, cards[cardIdx].GetComponent<DeckCard>().gameObject.transform.position.y, -20);
                destPositions.Add(position);

                destCardIdx = -1;
                // Picks the destination's first slot whose DeckCard is not active and enabled.
                // That is the same rule AddCard uses, so the flight ends on the slot the card will
                // then fill.
                for (int i = 0; i < destinationDeck.GetComponent<Deck>().cards.Length && destCardIdx == -1; i++) {
                    if (!destinationDeck.GetComponent<Deck>().cards[i].GetComponent<DeckCard>().isActiveAndEnabled) {
                        destCardIdx = i;
                    }
                }

                position = destinationDeck.GetComponent<Deck>().cards[destCardIdx].transform.position;
                destPositions.Add(position);

                ObjectAnimator animator = cards[cardIdx].GetComponent<ObjectAnimator>();
                yield return (StartCoroutine(animator.MoveTo(destPositions, null)));

                // play the sound
                soundEffects.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.CardDrop);

                // Pauses for 40% of the drop clip's length before updating the decks. A 0.5 s clip
                // gives a 0.2 s pause.
                yield return new WaitForSeconds(soundEffects.GetComponent<SoundAudio>().GetClip(SoundAudio.Sounds.CardDrop).length * 0.4f);

                // cover it
                cards[cardIdx].gameObject.SetActive(true);
                // The flown slot object goes back to the animator's startPosition and ends
                // inactive, so this deck's slot returns to its laid-out place empty.
                cards[cardIdx].transform.position = cards[cardIdx].GetComponent<ObjectAnimator>().startPosition;
                cards[cardIdx].gameObject.SetActive(false);
            }

            if (adjustDecks) {
                // adjust the decks accordingly
                destinationDeck.GetComponent<Deck>().AddCard(cards[cardIdx].GetComponent<DeckCard>().cardId, showFaceUp);
                cards[cardIdx].GetComponent<DeckCard>().HideCard();
                // Only runs with adjustDecks, so an animation-only move leaves cardCount
                // unchanged.
                cardCount--;
            }
        }
    }

    /// <summary>
    /// Moves numCardsToMove cards from slot cardCount - 1 downward, not from the highest active
    /// slot, and always transfers them. With cardCount 5 and 2 to move, slots 4 then 3 go, leaving
    /// cardCount 3. A count of 0 or less does nothing.
    /// </summary>
    public IEnumerator MoveToDeck(int numCardsToMove, GameObject destinationDeck, bool showFaceUp, bool animate) {

        for (int i = 0; i < numCardsToMove; i++) {

            if (showFaceUp) {
                cards[cardCount - 1].GetComponent<DeckCard>().ShowFace();
            }

            int destCardIdx = -1;

            if (animate) {
                // send it to the target deck
                List<Vector3> destPositions = new List<Vector3>();
                Vector3 position = new Vector3(cards[cardCount - 1].GetComponent<DeckCard>().gameObject.transform.position.x, cards[cardCount - 1].GetComponent<DeckCard>().gameObject.transform.position.y, -20);
                destPositions.Add(position);

                destCardIdx = -1;
                for (int j = 0; j < destinationDeck.GetComponent<Deck>().cards.Length && destCardIdx == -1; j++) {
                    if (!destinationDeck.GetComponent<Deck>().cards[j].GetComponent<DeckCard>().isActiveAndEnabled) {
                        destCardIdx = j;
                    }
                }

                position = destinationDeck.GetComponent<Deck>().cards[destCardIdx].transform.position;
                destPositions.Add(position);

                ObjectAnimator animator = cards[cardCount - 1].GetComponent<ObjectAnimator>();
                yield return (StartCoroutine(animator.MoveTo(destPositions, null)));

                // play the sound
                soundEffects.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.CardDrop);

                yield return new WaitForSeconds(soundEffects.GetComponent<SoundAudio>().GetClip(SoundAudio.Sounds.CardDrop).length * 0.4f);

                // cover it
                cards[cardCount - 1].gameObject.SetActive(true);
                cards[cardCount - 1].transform.position = cards[cardCount - 1].GetComponent<ObjectAnimator>().startPosition;
                cards[cardCount - 1].gameObject.SetActive(false);
            }

            // adjust the decks accordingly
            destinationDeck.GetComponent<Deck>().AddCard(cards[cardCount - 1].GetComponent<DeckCard>().cardId, showFaceUp);
            cards[cardCount - 1].GetComponent<DeckCard>().HideCard();
            // Decrementing last makes the next pass's cardCount - 1 point one slot lower.
            cardCount--;
        }
    }

    /// <summary>
    /// Takes the top card by GetTopCardIdx, the highest active slot, rather than by cardCount. It
    /// always transfers the card to childDeck and decrements cardCount, with or without animation.
    /// </summary>
    public virtual IEnumerator MoveTopToChildDeck(bool showFaceUp, bool animate) {

        int cardIdx = GetTopCardIdx();

        if (showFaceUp) {
            cards[cardIdx].GetComponent<DeckCard>().ShowFace();
        }

        int destCardIdx = -1;

        if (animate) {
            // send it to the target deck
            List<Vector3> destPositions = new List<Vector3>();
            Vector3 position = new Vector3(cards[cardIdx].GetComponent<DeckCard>().gameObject.transform.position.x, cards[cardIdx].GetComponent<DeckCard>().gameObject.transform.position.y, -20);
            destPositions.Add(position);

            destCardIdx = -1;
            for (int i = 0; i < childDeck.GetComponent<Deck>().cards.Length && destCardIdx == -1; i++) {
                if (!childDeck.GetComponent<Deck>().cards[i].GetComponent<DeckCard>().isActiveAndEnabled) {
                    destCardIdx = i;
                }
            }

            position = childDeck.GetComponent<Deck>().cards[destCardIdx].transform.position;
            destPositions.Add(position);

            ObjectAnimator animator = cards[cardIdx].GetComponent<ObjectAnimator>();
            yield return (StartCoroutine(animator.MoveTo(destPositions, null)));

            // play the sound
            soundEffects.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.CardDrop);

            yield return new WaitForSeconds(soundEffects.GetComponent<SoundAudio>().GetClip(SoundAudio.Sounds.CardDrop).length * 0.4f);

            // cover it
            cards[cardIdx].gameObject.SetActive(true);
            cards[cardIdx].transform.position = cards[cardIdx].GetComponent<ObjectAnimator>().startPosition;
            cards[cardIdx].gameObject.SetActive(false);
        }

        // adjust the decks accordingly
        childDeck.GetComponent<Deck>().AddCard(cards[cardIdx].GetComponent<DeckCard>().cardId, showFaceUp);
        cards[cardIdx].GetComponent<DeckCard>().HideCard();
        cardCount--;
    }

    /// <summary>
    /// Copies rather than moves. The destination is emptied and then receives each active card's id
    /// face up in slot order. This deck keeps its cards and cardCount.
    /// </summary>
    public void CopyAllToDeck(GameObject destinationDeck) {
        destinationDeck.GetComponent<Deck>().DeleteAllCards();

        for (int i = 0; i < cards.Length; i++) { 
            if (cards[i].activeInHierarchy) {
                destinationDeck.GetComponent<Deck>().AddCard(cards[i].GetComponent<DeckCard>().cardId, true);
            }
        }
    }

    /// <summary>
    /// Moves every active card to childDeck one at a time, starting from the highest slot, so the
    /// top card takes childDeck's first free slot.
    /// </summary>
    public virtual IEnumerator MoveAllToChildDeck(bool showFaceUp, bool animate) {
        for (int i = cards.Length - 1; i >= 0; i--) {
            if (cards[i].activeInHierarchy) {
                if (showFaceUp) {
                    cards[i].GetComponent<DeckCard>().ShowFace();
                }

                int destCardIdx = -1;

                if (animate) {
                    // send it to the target deck
                    List<Vector3> destPositions = new List<Vector3>();
                    Vector3 position = new Vector3(cards[i].GetComponent<DeckCard>().gameObject.transform.position.x, cards[i].GetComponent<DeckCard>().gameObject.transform.position.y, -20);
                    destPositions.Add(position);

                    destCardIdx = -1;
                    for (int j = 0; j < childDeck.GetComponent<Deck>().cards.Length && destCardIdx == -1; j++) {
                        if (!childDeck.GetComponent<Deck>().cards[j].GetComponent<DeckCard>().isActiveAndEnabled) {
                            destCardIdx = j;
                        }
                    }
                    if (destCardIdx < 0) { // DEBUG
                        Debug.Break();
                    }
                    position = childDeck.GetComponent<Deck>().cards[destCardIdx].transform.position;
                    destPositions.Add(position);

                    ObjectAnimator animator = cards[i].GetComponent<ObjectAnimator>();
                    yield return (StartCoroutine(animator.MoveTo(destPositions, null)));

                    // play the sound
                    soundEffects.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.CardDrop);

                    yield return new WaitForSeconds(soundEffects.GetComponent<SoundAudio>().GetClip(SoundAudio.Sounds.CardDrop).length * 0.4f);

                    // cover it
                    cards[i].gameObject.SetActive(true);
                    cards[i].transform.position = cards[i].GetComponent<ObjectAnimator>().startPosition;
                    cards[i].gameObject.SetActive(false);
                }

                // adjust the decks accordingly
                childDeck.GetComponent<Deck>().AddCard(cards[i].GetComponent<DeckCard>().cardId, showFaceUp);
                cards[i].GetComponent<DeckCard>().HideCard();
                cardCount--;
            }
        }
    }

    /// <summary>
    /// Flies a card, found by id in any slot, to an arbitrary object and returns the slot object to
    /// its start position inactive. No Deck is updated: the slot keeps its cardId and cardCount is
    /// unchanged. Movement is disabled during the flight and enabled again at the end.
    /// </summary>
    public virtual IEnumerator MoveCardToObject(int cardId, GameObject destination, bool showFaceUp) {
        Debug.Log("Executing Deck::MoveCardToObject()");

        int cardIdx = -1;

        // find the matching card
        for (int i = 0; i < cards.Length && cardIdx == -1; i++) {
            if (cards[i].GetComponent<DeckCard>().cardId == cardId) {
                cardIdx = i;
            }
        }

        // DEBUG
        if (cardIdx == -1) {
            print("Unable to find played card in hand");
            Application.Quit();
        }

        Debug.Log("Moving card at position " + cardIdx);

        if (showFaceUp) {
            cards[cardIdx].GetComponent<DeckCard>().ShowFace();
        }
        else {
            cards[cardIdx].GetComponent<DeckCard>().ShowBack();
        }

        cards[cardIdx].GetComponent<DeckCard>().Unmask();
        cards[cardIdx].GetComponent<DeckCard>().DisableMovement();

        // send it to the target deck
        List<Vector3> destPositions = new List<Vector3>();
        // A single point at the destination's position with z lowered by 60, and no raising step
        // first.
        Vector3 position = new Vector3(destination.transform.position.x, destination.transform.position.y, destination.transform.position.z - 60);
        destPositions.Add(position);

        ObjectAnimator animator = cards[cardIdx].GetComponent<ObjectAnimator>();
        yield return (StartCoroutine(animator.MoveTo(destPositions, null)));

        // play the sound
        soundEffects.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.CardDrop);

        yield return new WaitForSeconds(soundEffects.GetComponent<SoundAudio>().GetClip(SoundAudio.Sounds.CardDrop).length * 0.4f);

        // cover it
        cards[cardIdx].gameObject.SetActive(true);
        cards[cardIdx].transform.position = cards[cardIdx].GetComponent<ObjectAnimator>().startPosition;
        cards[cardIdx].gameObject.SetActive(false);

        cards[cardIdx].GetComponent<DeckCard>().EnableMovement();

        Debug.Log("Deck::MoveCardToObject() completed");
    }

    /// <summary>
    /// Works like MoveCardToDeck with childDeck as the destination, except that an id held by no
    /// slot throws a UnityException instead of doing nothing.
    /// </summary>
    public virtual IEnumerator MoveCardToChildDeck(int cardId, bool showFaceUp, bool animate, bool adjustDecks) {
        Debug.Log("Executing Deck::MoveCardToChildDeck()");

        int cardIdx = -1;

        // find the matching card
        for (int i = 0; i < cards.Length && cardIdx == -1; i++) {
            if (cards[i].GetComponent<DeckCard>().cardId == cardId) {
                cardIdx = i;
            }
        }

        if (cardIdx == -1) {
            throw new UnityException("Unable to find played card in hand");
        }

        Debug.Log("Moving card at position " + cardIdx);

        if (showFaceUp) {
            cards[cardIdx].GetComponent<DeckCard>().ShowFace();
        }

        int destCardIdx = -1;

        if (animate) {
            // send it to the target deck
            List<Vector3> destPositions = new List<Vector3>();
            Vector3 position = new Vector3(cards[cardIdx].GetComponent<DeckCard>().gameObject.transform.position.x, cards[cardIdx].GetComponent<DeckCard>().gameObject.transform.position.y, -20);
            destPositions.Add(position);

            destCardIdx = -1;
            for (int i = 0; i < childDeck.GetComponent<Deck>().cards.Length && destCardIdx == -1; i++) {
                if (!childDeck.GetComponent<Deck>().cards[i].GetComponent<DeckCard>().isActiveAndEnabled) {
                    destCardIdx = i;
                }
            }
            Debug.Log("... to player hand position " + destCardIdx);

            if (destCardIdx < 0) { // DEBUG
                Debug.Break();
            }

            position = childDeck.GetComponent<Deck>().cards[destCardIdx].transform.position;
            destPositions.Add(position);

            ObjectAnimator animator = cards[cardIdx].GetComponent<ObjectAnimator>();
            yield return (StartCoroutine(animator.MoveTo(destPositions, null)));

            // play the sound
            soundEffects.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.CardDrop);

            yield return new WaitForSeconds(soundEffects.GetComponent<SoundAudio>().GetClip(SoundAudio.Sounds.CardDrop).length * 0.4f);

            // cover it
            cards[cardIdx].gameObject.SetActive(true);
            cards[cardIdx].transform.position = cards[cardIdx].GetComponent<ObjectAnimator>().startPosition;
            cards[cardIdx].gameObject.SetActive(false);
        }
        if (adjustDecks) {
            // adjust the decks accordingly
            childDeck.GetComponent<Deck>().AddCard(cards[cardIdx].GetComponent<DeckCard>().cardId, showFaceUp);
            cards[cardIdx].GetComponent<DeckCard>().HideCard();
            cardCount--;
        }

        Debug.Log("Deck::MoveCardToChildDeck() completed");
    }

    /// <summary>
    /// Deals numCardsToDeal random cards to childDeck. It first packs cards sitting at or above
    /// cardCount into empty slots below it. Each deal then swaps a random slot's id into the top
    /// slot, cardCount - 1, and moves that slot, so every deal draws evenly from the cards still
    /// left.
    /// </summary>
    public virtual IEnumerator DealToChildDeck(int numCardsToDeal, bool showFaceUp, bool animate) {

        // first shuffle up the hole in the deck
        for (int i = cards.Length - 1; i >= cardCount; i--) {
            if (cards[i].activeInHierarchy) { // it is a hole
                // find the card to swap with
                int swapCardIdx = -1;
                for (int j = 0; j < cardCount && swapCardIdx == -1; j++) {
                    if (!cards[j].activeInHierarchy) {
                        swapCardIdx = j;
                    }
                }

                if (swapCardIdx != -1) {
                    // fill this spot in
                    cards[swapCardIdx].GetComponent<DeckCard>().cardId = cards[i].GetComponent<DeckCard>().cardId;
                    cards[swapCardIdx].GetComponent<DeckCard>().ShowBack();

                    // blank this one out
                    cards[i].GetComponent<DeckCard>().cardId = -1;
                    cards[i].GetComponent<DeckCard>().HideCard();
                }
                else {
                    // Reached when an active slot lies at or above cardCount but no inactive slot
                    // exists below cardCount to take its id.
                    throw new UnityException("Unable to fill hole in deck.");
                }
            }
        }

        for (int i = 0; i < numCardsToDeal; i++) {

            int selectedCard = 0;
            // Random.Range with int arguments excludes the upper bound, so the pick lies in 0 to
            // cardCount - 1. With one card left the pick stays 0, the only slot. With cardCount 10
            // and a pick of 3, slots 3 and 9 swap ids and slot 9 is dealt.
            if (cardCount > 1) {
                Debug.Log("DealToChildDeck - generating random number");
                selectedCard = Random.Range(0, cardCount);
            }

            Debug.Log("selectedCard = " + selectedCard);

            // swap the chosen one with the top one
            var tempCardId = cards[cardCount - 1].GetComponent<DeckCard>().cardId;
            // Only the ids are swapped. The slot objects stay put, and the selected slot is not
            // re-shown after taking the old top id.
            cards[cardCount - 1].GetComponent<DeckCard>().cardId = cards[selectedCard].GetComponent<DeckCard>().cardId;
            cards[selectedCard].GetComponent<DeckCard>().cardId = tempCardId;

            if (showFaceUp) {
                cards[cardCount - 1].GetComponent<DeckCard>().ShowFace();
            }

            int destCardIdx = -1;

            if (animate) {
                // send it to the target deck
                List<Vector3> destPositions = new List<Vector3>();
                Vector3 position = new Vector3(cards[cardCount - 1].GetComponent<DeckCard>().gameObject.transform.position.x, cards[cardCount - 1].GetComponent<DeckCard>().gameObject.transform.position.y, -20);
                destPositions.Add(position);

                destCardIdx = -1;
                for (int j = 0; j < childDeck.GetComponent<Deck>().cards.Length && destCardIdx == -1; j++) {
                    if (!childDeck.GetComponent<Deck>().cards[j].GetComponent<DeckCard>().isActiveAndEnabled) {
                        destCardIdx = j;
                    }
                }

                position = childDeck.GetComponent<Deck>().cards[destCardIdx].transform.position;
                destPositions.Add(position);

                ObjectAnimator animator = cards[cardCount - 1].GetComponent<ObjectAnimator>();
                yield return (StartCoroutine(animator.MoveTo(destPositions, null)));

                // play the sound
                soundEffects.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.CardDrop);

                yield return new WaitForSeconds(soundEffects.GetComponent<SoundAudio>().GetClip(SoundAudio.Sounds.CardDrop).length * 0.4f);

                // cover it
                cards[cardCount - 1].gameObject.SetActive(true);
                cards[cardCount - 1].transform.position = cards[cardCount - 1].GetComponent<ObjectAnimator>().startPosition;
                cards[cardCount - 1].gameObject.SetActive(false);
            }

            // adjust the decks accordingly
            childDeck.GetComponent<Deck>().AddCard(cards[cardCount - 1].GetComponent<DeckCard>().cardId, showFaceUp);
            cards[cardCount - 1].GetComponent<DeckCard>().HideCard();
            // Shrinks the range the next pick draws from, so a dealt card cannot be drawn again.
            cardCount--;
        }
    }

    /// <summary>
    /// Writes cardId into the first slot whose DeckCard is not active and enabled, and throws a
    /// UnityException when there is none. cardCount rises for any id, but ShowFace or ShowBack is
    /// called only when cardId is above zero.
    /// </summary>
    public void AddCard(int cardId, bool showFaceUp) {

        int cardIdx = -1;

        for (int i = 0; i < cards.Length && cardIdx == -1; i++) {
            if (!cards[i].GetComponent<DeckCard>().isActiveAndEnabled) {
                cardIdx = i;
            }
        }

        if (cardIdx == -1) {
            throw new UnityException("Unable to find free slot in deck for card addition");
        }
        cards[cardIdx].GetComponent<DeckCard>().cardId = cardId;
        cardCount++;
        if (cardId > 0) {
            if (showFaceUp) {
                cards[cardIdx].GetComponent<DeckCard>().ShowFace();
            }
            else {
                cards[cardIdx].GetComponent<DeckCard>().ShowBack();
            }
        }
    }

    /// <summary>
    /// Hides every slot and sets cardCount to 0. The cardIds stay in the slots, so only lookups
    /// that check activity ignore them.
    /// </summary>
    public void DeleteAllCards() {
        for (int i = cards.Length - 1; i >= 0; i--) {
            cards[i].GetComponent<DeckCard>().HideCard();
        }
        cardCount = 0;
    }

    /// <summary>
    /// Hides the first slot holding cardId, active or not, and decrements cardCount only if one was
    /// found. If the id appears more than once, only one copy is removed.
    /// </summary>
    public void DeleteCard(int cardId) {
        bool found = false;
        for (int i = 0; i < cards.Length && !found; i++) {
            if (cards[i].GetComponent<DeckCard>().cardId == cardId) {
                found = true;
                cards[i].GetComponent<DeckCard>().HideCard();
            }
        }
        if (found) {
            cardCount--;
        }
    }

    /// <summary>
    /// The count is shown only for more than one card, and at 0 or 1 the roundel is hidden. It does
    /// nothing when useRoundel is false.
    /// </summary>
    public void UpdateRoundel() {
        if (useRoundel) {
            // update roundel
            if (cardCount > 1) {
                roundel.GetComponentInChildren<TextMesh>().text = cardCount.ToString();
                roundel.SetActive(true);
            }
            else {
                roundel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reads keys built from this object's name, so renaming the object loses its save. A missing
    /// count key gives 0. A slot is restored only when its "&lt;name&gt;_Card&lt;i&gt;_cardId" key
    /// exists, and other slots are left as they are.
    /// </summary>
    public void Restore() {
        cardCount = PlayerPrefs.GetInt(gameObject.name + "_CardCount");
        int cardId;
        for (int i = 0; i < cards.Length; i++) {
            cardId = PlayerPrefs.GetInt(gameObject.name + "_Card" + i + "_cardId", -1);
            if (cardId != -1) {
                cards[i].GetComponent<DeckCard>().Restore(gameObject.name + "_Card" + i);
            }
        }
    }

    /// <summary>
    /// Only active slots are written. SaveRestoreGame.Save clears the earlier save's keys first,
    /// so no key is left for a slot that has since been emptied.
    /// </summary>
    public void Save () {
        // These key prefixes must match Restore: "<name>_CardCount" and "<name>_Card<i>" per slot
        // index, for example "PlayerHand_Card3".
        PlayerPrefs.SetInt(gameObject.name + "_CardCount", cardCount);
        for (int i = 0; i < cards.Length; i++) {
            if (cards[i].activeInHierarchy) {
                cards[i].GetComponent<DeckCard>().Save(gameObject.name + "_Card" + i);
            }
        }
    }

    private void Start() {
        
    }


    /// <summary>
    /// Hides each DeckCard and deactivates its object so every slot starts free for AddCard.
    /// cardCount keeps whatever value it was given and is not reset here.
    /// </summary>
    void Awake() {
        for (int i = 0; i < cards.Length; i++) {
            DeckCard card = cards[i].GetComponent<DeckCard>();
            card.HideCard();
            cards[i].SetActive(false);
        }
    }
}
