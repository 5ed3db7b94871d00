/*
 * Groups the purchasable cards into nine subdecks by cost, 0 through 8, plus a separate
 * discard-three subdeck, and passes each request on to the right ones. Per-card operations such as
 * moving, adding and deleting look up the card's cost in the conversation card dictionary and pick
 * the matching subdeck, with card id 30 sent to the discard-three subdeck. Group operations such
 * as highlighting, movement locking, masking, Save and Restore call the same method on each
 * subdeck in cost order. Zoom copies the visible six-to-eight-cost cards into the game's card
 * selection panel and picks its dialog mode from the game state. The coroutine methods wait for
 * each subdeck's coroutine to finish before they return.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class AvailableForPurchaseDeck : MonoBehaviour
{
    /// <summary>
    /// Each cost field from here to eightCostCards holds one subdeck. Both a CardsAvailableSubdeck
    /// and a Deck component are fetched from it, so each object must carry both.
    /// </summary>
    public GameObject zeroCostCards;
    public GameObject oneCostCards;
    public GameObject twoCostCards;
    public GameObject threeCostCards;
    public GameObject fourCostCards;
    public GameObject fiveCostCards;
    public GameObject sixCostCards;
    public GameObject sevenCostCards;
    public GameObject eightCostCards;
    /// <summary>
    /// The group calls reach this subdeck through its DiscardThreeSubdeck component, and the moves
    /// of card id 30 reach it through its Deck component. AddCard and DeleteCard ask it for a
    /// CardsAvailableSubdeck component.
    /// </summary>
    public GameObject discardThreeCostCards;
    /// <summary>
    /// Supplies GetCost, the value that every per-card method switches on to choose a subdeck.
    /// </summary>
    public GameObject conversationCardDictionary;
    /// <summary>
    /// Gives access to GameControl, whose card selection panel, game state and three dialog objects
    /// Zoom reads.
    /// </summary>
    public GameObject gameControlGO;

    /// <summary>
    /// Rebuilds the card selection panel from the active cards of only the six, seven and eight
    /// cost subdecks, then points it at selectedCardId. For example, with 2 active six-cost cards
    /// and 1 active eight-cost card, the panel receives those 3 cards, six-cost first.
    /// </summary>
    public void Zoom(int selectedCardId)
    {
        // Clear the CardSelectionPanel of any existing cards
        gameControlGO.GetComponent<GameControl>().cardSelectionPanel.GetComponent<CardSelectionPanel>().DeleteAllCards();
    
        // Add the six, seven and eight cost cards to the selection panel
		for(int i=0;i<sixCostCards.GetComponent<CardsAvailableSubdeck>().cards.Length;i++)
		{
			// activeInHierarchy is false when the card or any of its parents is inactive, so cards
			// hidden that way stay out of the panel.
			if(sixCostCards.GetComponent<CardsAvailableSubdeck>().cards[i].activeInHierarchy)
			{
				// Each card's id, type, face-up flag and movement flag are passed to the panel as
				// read from its DeckCard component.
				gameControlGO.GetComponent<GameControl>().cardSelectionPanel.GetComponent<CardSelectionPanel>().AddCard(sixCostCards.GetComponent<CardsAvailableSubdeck>().cards[i].GetComponent<DeckCard>().cardId,
				                                                                                                        sixCostCards.GetComponent<CardsAvailableSubdeck>().cards[i].GetComponent<DeckCard>().cardType,
				                                                                                                        sixCostCards.GetComponent<CardsAvailableSubdeck>().cards[i].GetComponent<DeckCard>().isFaceUp,
				                                                                                                        sixCostCards.GetComponent<CardsAvailableSubdeck>().cards[i].GetComponent<DeckCard>().movementEnabled);
			}
		}
		// Same copy as above for the seven-cost subdeck, appended after the six-cost cards.
		for(int i=0;i<sevenCostCards.GetComponent<CardsAvailableSubdeck>().cards.Length;i++)
		{
			if(sevenCostCards.GetComponent<CardsAvailableSubdeck>().cards[i].activeInHierarchy)
			{
				gameControlGO.GetComponent<GameControl>().cardSelectionPanel.GetComponent<CardSelectionPanel>().AddCard(sevenCostCards.GetComponent<CardsAvailableSubdeck>().cards[i].GetComponent<DeckCard>().cardId,
				                                                                                                        sevenCostCards.GetComponent<CardsAvailableSubdeck>().cards[i].GetComponent<DeckCard>().cardType,
				                                                                                                        sevenCostCards.GetComponent<CardsAvailableSubdeck>().cards[i].GetComponent<DeckCard>().isFaceUp,
				                                                                                                        sevenCostCards.GetComponent<CardsAvailableSubdeck>().cards[i].GetComponent<DeckCard>().movementEnabled);
			}
		}
		// Same copy for the eight-cost subdeck, which comes last in the panel.
		for(int i=0;i<eightCostCards.GetComponent<CardsAvailableSubdeck>().cards.Length;i++)
		{
			if(eightCostCards.GetComponent<CardsAvailableSubdeck>().cards[i].activeInHierarchy)
			{
				gameControlGO.GetComponent<GameControl>().cardSelectionPanel.GetComponent<CardSelectionPanel>().AddCard(eightCostCards.GetComponent<CardsAvailableSubdeck>().cards[i].GetComponent<DeckCard>().cardId,
				                                                                                                        eightCostCards.GetComponent<CardsAvailableSubdeck>().cards[i].GetComponent<DeckCard>().cardType,
				                                                                                                        eightCostCards.GetComponent<CardsAvailableSubdeck>().cards[i].GetComponent<DeckCard>().isFaceUp,
				                                                                                                        eightCostCards.GetComponent<CardsAvailableSubdeck>().cards[i].GetComponent<DeckCard>().movementEnabled);
			}
		}
        
        // The clicked card should show first in the panel
        gameControlGO.GetComponent<GameControl>().cardSelectionPanel.GetComponent<CardSelectionPanel>().SetSelectedCardId(selectedCardId);
        // The selected id is set only after every card has been added, and the shift to it comes
        // after that.
        gameControlGO.GetComponent<GameControl>().cardSelectionPanel.GetComponent<CardSelectionPanel>().ShiftToSelectedCard();
    
        // Set up dialog based on the state
        if(gameControlGO.GetComponent<GameControl>().gameState == GameControl.GameStates.EndOfConversation ||
           gameControlGO.GetComponent<GameControl>().demandMediaCoverageBuyBonusDialog.activeInHierarchy ||
           gameControlGO.GetComponent<GameControl>().demandArmoredTruckBuyBonusDialog.activeInHierarchy ||
           gameControlGO.GetComponent<GameControl>().dontThinkAboutItDialog.activeInHierarchy)
        {
            // The purchase dialog mode is chosen when the game state is EndOfConversation or any
            // of the three named dialogs is active. Every other state gets the Other mode.
            gameControlGO.GetComponent<GameControl>().cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowDialog(CardSelectionPanel.DialogModes.AvailableForPurchase);
        }
        else
        {
            gameControlGO.GetComponent<GameControl>().cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowDialog(CardSelectionPanel.DialogModes.Other);
        }
    }
    
    /// <summary>
    /// Clears highlighting on all ten subdecks: the nine cost subdecks and the discard-three one.
    /// </summary>
    public void TurnHighlightingOff()
	{
		zeroCostCards.GetComponent<CardsAvailableSubdeck>().TurnHighlightingOff();
		oneCostCards.GetComponent<CardsAvailableSubdeck>().TurnHighlightingOff();
		twoCostCards.GetComponent<CardsAvailableSubdeck>().TurnHighlightingOff();
		threeCostCards.GetComponent<CardsAvailableSubdeck>().TurnHighlightingOff();
		fourCostCards.GetComponent<CardsAvailableSubdeck>().TurnHighlightingOff();
		fiveCostCards.GetComponent<CardsAvailableSubdeck>().TurnHighlightingOff();
		sixCostCards.GetComponent<CardsAvailableSubdeck>().TurnHighlightingOff();
		sevenCostCards.GetComponent<CardsAvailableSubdeck>().TurnHighlightingOff();
		eightCostCards.GetComponent<CardsAvailableSubdeck>().TurnHighlightingOff();
        discardThreeCostCards.GetComponent<DiscardThreeSubdeck>().TurnHighlightingOff();
	}
    
    /// <summary>
    /// Sends the same false argument to DisableMovement on all ten subdecks.
    /// </summary>
    public void DisableMovement()
    {
        zeroCostCards.GetComponent<CardsAvailableSubdeck>().DisableMovement(false);
        oneCostCards.GetComponent<CardsAvailableSubdeck>().DisableMovement(false);
        twoCostCards.GetComponent<CardsAvailableSubdeck>().DisableMovement(false);
        threeCostCards.GetComponent<CardsAvailableSubdeck>().DisableMovement(false);
        fourCostCards.GetComponent<CardsAvailableSubdeck>().DisableMovement(false);
        fiveCostCards.GetComponent<CardsAvailableSubdeck>().DisableMovement(false);
        sixCostCards.GetComponent<CardsAvailableSubdeck>().DisableMovement(false);
        sevenCostCards.GetComponent<CardsAvailableSubdeck>().DisableMovement(false);
        eightCostCards.GetComponent<CardsAvailableSubdeck>().DisableMovement(false);
        discardThreeCostCards.GetComponent<DiscardThreeSubdeck>().DisableMovement(false);
    }

    /// <summary>
    /// Collects internal influence cards only from the one, two and three cost subdecks, joined in
    /// that cost order. When none of them has any, an empty list comes back, not null.
    /// </summary>
    public List<DeckCard> GetInternalInfluenceCards()
    {
        List<DeckCard> internalInfluenceCards = new List<DeckCard>();
        
        internalInfluenceCards.AddRange(oneCostCards.GetComponent<CardsAvailableSubdeck>().GetInternalInfluenceCards());
        internalInfluenceCards.AddRange(twoCostCards.GetComponent<CardsAvailableSubdeck>().GetInternalInfluenceCards());
        internalInfluenceCards.AddRange(threeCostCards.GetComponent<CardsAvailableSubdeck>().GetInternalInfluenceCards());
    
        return internalInfluenceCards;
    }

    /// <summary>
    /// Works on the same three subdecks that GetInternalInfluenceCards reads. Each yield return
    /// StartCoroutine waits for that subdeck's coroutine to finish, so the one-cost removal ends
    /// before the two-cost one starts, and a caller that yields on this resumes only after all
    /// three are done.
    /// </summary>
    public IEnumerator RemoveInternalInfluenceCards()
    {
        yield return StartCoroutine(oneCostCards.GetComponent<CardsAvailableSubdeck>().RemoveInternalInfluenceCards());
        yield return StartCoroutine(twoCostCards.GetComponent<CardsAvailableSubdeck>().RemoveInternalInfluenceCards());
        yield return StartCoroutine(threeCostCards.GetComponent<CardsAvailableSubdeck>().RemoveInternalInfluenceCards());
    }
    
    /// <summary>
    /// Picks the Deck for the given cost and runs its RemoveCards, passing the same cost on. cost
    /// must be 0 to 8: any other value matches no case, sourceDeck stays null and the call on it
    /// throws. The discard-three subdeck cannot be reached here.
    /// </summary>
    public IEnumerator RemoveCards(int cost)
    {
        Deck sourceDeck = null;
        
        switch(cost)
			{
			case 0:
				sourceDeck = zeroCostCards.GetComponent<Deck>();
				break;
			case 1:
				sourceDeck = oneCostCards.GetComponent<Deck>();
				break;
			case 2:
				sourceDeck = twoCostCards.GetComponent<Deck>();
				break;
			case 3:
				sourceDeck = threeCostCards.GetComponent<Deck>();
				break;
			case 4:
				sourceDeck = fourCostCards.GetComponent<Deck>();
				break;
			case 5:
				sourceDeck = fiveCostCards.GetComponent<Deck>();
				break;
			case 6:
				sourceDeck = sixCostCards.GetComponent<Deck>();
				break;
			case 7:
				sourceDeck = sevenCostCards.GetComponent<Deck>();
				break;
			case 8:
				sourceDeck = eightCostCards.GetComponent<Deck>();
				break;
			} // End switch(cost)
			
			yield return StartCoroutine(sourceDeck.RemoveCards(cost));
    } // End of RemoveCards()

     // Moves a single card from this object to an ending object (GameObject or Transform)
    public IEnumerator MoveCardToObject(int cardId, GameObject destination)
    {
        Debug.Log("Executing AvailableForPurchaseDeck::MoveCardToObject()");

        Deck sourceDeck = null;
		// The card's cost decides which subdeck it leaves; for example, a card whose dictionary
		// cost is 5 is taken from fiveCostCards.
		int cardCost = conversationCardDictionary.GetComponent<ConversationCardDictionary>().GetCost(cardId);

		switch(cardCost)
		{
		case 0:
			if(cardId != 30) // "Destroy Your Business" is in the Discard Three deck, not the Zero deck
			{
				sourceDeck = zeroCostCards.GetComponent<Deck>();
			}
			else // Card is Destroy Your Business?
			{
				sourceDeck = discardThreeCostCards.GetComponent<Deck>();
			}
			break;
		case 1:
			sourceDeck = oneCostCards.GetComponent<Deck>();
			break;
		case 2:
			sourceDeck = twoCostCards.GetComponent<Deck>();
			break;
		case 3:
			sourceDeck = threeCostCards.GetComponent<Deck>();
			break;
		case 4:
			sourceDeck = fourCostCards.GetComponent<Deck>();
			break;
		case 5:
			sourceDeck = fiveCostCards.GetComponent<Deck>();
			break;
		case 6:
			sourceDeck = sixCostCards.GetComponent<Deck>();
			break;
		case 7:
			sourceDeck = sevenCostCards.GetComponent<Deck>();
			break;
		case 8:
			sourceDeck = eightCostCards.GetComponent<Deck>();
			break;
		} // End switch(conversationCardDictionary.GetComponent<ConversationCardDictionary>().GetCost(cardId))

        // Waits for the source Deck to finish the move before logging completion. A cost outside 0
        // to 8 leaves sourceDeck null at this point.
        yield return StartCoroutine(sourceDeck.MoveCardToObject(cardId, destination, true));
        
        Debug.Log("Completed AvailableForPurchaseDeck::MoveCardToObject()");
    } // End of MoveCardToObject()

	/// <summary>
	/// Uses the same cost-based routing as MoveCardToObject, with card id 30 again taken from the
	/// discard-three deck. showFaceUp and animate are passed on unchanged, with a final true added.
	/// </summary>
	public IEnumerator MoveCardToDeck(int cardId, GameObject destinationDeck, bool showFaceUp, bool animate)
	{
		Debug.Log("Executing AvailableForPurchaseDeck::MoveCardToDeck()");
		
		Deck sourceDeck = null;
		int cardCost = conversationCardDictionary.GetComponent<ConversationCardDictionary>().GetCost(cardId);
		
		switch(cardCost)
		{
		case 0:
			if(cardId != 30) // "Destroy Your Business" is in the Discard Three deck, not the Zero deck
			{
				sourceDeck = zeroCostCards.GetComponent<Deck>();
			}
			else
			{
				sourceDeck = discardThreeCostCards.GetComponent<Deck>();
			}

			break;
		case 1:
			sourceDeck = oneCostCards.GetComponent<Deck>();
			break;
		case 2:
			sourceDeck = twoCostCards.GetComponent<Deck>();
			break;
		case 3:
			sourceDeck = threeCostCards.GetComponent<Deck>();
			break;
		case 4:
			sourceDeck = fourCostCards.GetComponent<Deck>();
			break;
		case 5:
			sourceDeck = fiveCostCards.GetComponent<Deck>();
			break;
		case 6:
			sourceDeck = sixCostCards.GetComponent<Deck>();
			break;
		case 7:
			sourceDeck = sevenCostCards.GetComponent<Deck>();
			break;
		case 8:
			sourceDeck = eightCostCards.GetComponent<Deck>();
			break;
		} // End switch(conversationCardDictionary.GetComponent<ConversationCardDictionary>().GetCost(cardId))
		
		yield return StartCoroutine(sourceDeck.MoveCardToDeck(cardId, destinationDeck, showFaceUp, animate, true));

		Debug.Log("Completed AvailableForPurchaseDeck::MoveCardToDeck()");
	}
    
    /// <summary>
    /// Returns the lowest cost whose subdeck holds at least one card, checking zero first and eight
    /// last. With excludeZero true the zero-cost subdeck is passed over even when it has cards: if
    /// it holds 2, one-cost is empty and two-cost holds 1, the result is 2. The discard-three
    /// subdeck is never checked.
    /// </summary>
    public int GetCheapestCard(bool excludeZero)
    {
        // 10 is above the highest cost checked, 8, and is what comes back when every checked
        // subdeck is empty.
        int cheapestCard = 10;
        
        if(zeroCostCards.GetComponent<CardsAvailableSubdeck>().cardCount > 0 && !excludeZero)
        {
            cheapestCard = 0;
        }
        else if(oneCostCards.GetComponent<CardsAvailableSubdeck>().cardCount > 0)
        {
            cheapestCard = 1;
        }
        else if(twoCostCards.GetComponent<CardsAvailableSubdeck>().cardCount > 0)
        {
            cheapestCard = 2;
        }
        else if(threeCostCards.GetComponent<CardsAvailableSubdeck>().cardCount > 0)
        {
            cheapestCard = 3;
        }
        else if(fourCostCards.GetComponent<CardsAvailableSubdeck>().cardCount > 0)
        {
            cheapestCard = 4;
        }
        else if(fiveCostCards.GetComponent<CardsAvailableSubdeck>().cardCount > 0)
        {
            cheapestCard = 5;
        }
        else if(sixCostCards.GetComponent<CardsAvailableSubdeck>().cardCount > 0)
        {
            cheapestCard = 6;
        }
        else if(sevenCostCards.GetComponent<CardsAvailableSubdeck>().cardCount > 0)
        {
            cheapestCard = 7;
        }
        else if(eightCostCards.GetComponent<CardsAvailableSubdeck>().cardCount > 0)
        {
            cheapestCard = 8;
        }
        
        return cheapestCard;
    }

    /// <summary>
    /// Passes the same buyPoints to all ten subdecks, and each one applies its own masking.
    /// </summary>
    public void MaskUnaffordableCards(int buyPoints)
    {
        zeroCostCards.GetComponent<CardsAvailableSubdeck>().MaskUnaffordableCards(buyPoints);
        oneCostCards.GetComponent<CardsAvailableSubdeck>().MaskUnaffordableCards(buyPoints);
        twoCostCards.GetComponent<CardsAvailableSubdeck>().MaskUnaffordableCards(buyPoints);
        threeCostCards.GetComponent<CardsAvailableSubdeck>().MaskUnaffordableCards(buyPoints);
        fourCostCards.GetComponent<CardsAvailableSubdeck>().MaskUnaffordableCards(buyPoints);
        fiveCostCards.GetComponent<CardsAvailableSubdeck>().MaskUnaffordableCards(buyPoints);
        sixCostCards.GetComponent<CardsAvailableSubdeck>().MaskUnaffordableCards(buyPoints);
        sevenCostCards.GetComponent<CardsAvailableSubdeck>().MaskUnaffordableCards(buyPoints);
        eightCostCards.GetComponent<CardsAvailableSubdeck>().MaskUnaffordableCards(buyPoints);
        discardThreeCostCards.GetComponent<DiscardThreeSubdeck>().MaskUnaffordableCards(buyPoints);
    }
    
    /// <summary>
    /// Unlike MaskUnaffordableCards, this method and MaskCardsAboveThreshold reach only the nine
    /// cost subdecks and leave the discard-three subdeck untouched.
    /// </summary>
    public void MaskCardsBelowThreshold(int threshold)
    {
        zeroCostCards.GetComponent<CardsAvailableSubdeck>().MaskCardsBelowThreshold(threshold);
        oneCostCards.GetComponent<CardsAvailableSubdeck>().MaskCardsBelowThreshold(threshold);
        twoCostCards.GetComponent<CardsAvailableSubdeck>().MaskCardsBelowThreshold(threshold);
        threeCostCards.GetComponent<CardsAvailableSubdeck>().MaskCardsBelowThreshold(threshold);
        fourCostCards.GetComponent<CardsAvailableSubdeck>().MaskCardsBelowThreshold(threshold);
        fiveCostCards.GetComponent<CardsAvailableSubdeck>().MaskCardsBelowThreshold(threshold);
        sixCostCards.GetComponent<CardsAvailableSubdeck>().MaskCardsBelowThreshold(threshold);
        sevenCostCards.GetComponent<CardsAvailableSubdeck>().MaskCardsBelowThreshold(threshold);
        eightCostCards.GetComponent<CardsAvailableSubdeck>().MaskCardsBelowThreshold(threshold);
    }
    
    public void MaskCardsAboveThreshold(int threshold)
    {
        zeroCostCards.GetComponent<CardsAvailableSubdeck>().MaskCardsAboveThreshold(threshold);
        oneCostCards.GetComponent<CardsAvailableSubdeck>().MaskCardsAboveThreshold(threshold);
        twoCostCards.GetComponent<CardsAvailableSubdeck>().MaskCardsAboveThreshold(threshold);
        threeCostCards.GetComponent<CardsAvailableSubdeck>().MaskCardsAboveThreshold(threshold);
        fourCostCards.GetComponent<CardsAvailableSubdeck>().MaskCardsAboveThreshold(threshold);
        fiveCostCards.GetComponent<CardsAvailableSubdeck>().MaskCardsAboveThreshold(threshold);
        sixCostCards.GetComponent<CardsAvailableSubdeck>().MaskCardsAboveThreshold(threshold);
        sevenCostCards.GetComponent<CardsAvailableSubdeck>().MaskCardsAboveThreshold(threshold);
        eightCostCards.GetComponent<CardsAvailableSubdeck>().MaskCardsAboveThreshold(threshold);
    }

    /// <summary>
    /// Masks only the zero-cost subdeck, with the same MaskCards call that MaskAll sends to every
    /// subdeck.
    /// </summary>
    public void MaskZeroCostCards()
    {
        zeroCostCards.GetComponent<CardsAvailableSubdeck>().MaskCards();
    }
    
    /// <summary>
    /// Chooses the subdeck by cost, as the move methods do, but calls DeleteCard at once without
    /// waiting. A cost outside 0 to 8 matches no case, and nothing is deleted.
    /// </summary>
    public void DeleteCard(int cardId)
    {
        switch(conversationCardDictionary.GetComponent<ConversationCardDictionary>().GetCost(cardId))
		{
		case 0:
			if(cardId != 30) // "Destroy Your Business" is in the Discard Three deck, not the Zero deck
			{
				zeroCostCards.GetComponent<CardsAvailableSubdeck>().DeleteCard(cardId);
			}
			else // Card is Destroy Your Business?
			{
				discardThreeCostCards.GetComponent<CardsAvailableSubdeck>().DeleteCard(cardId);
			}

			break;
		case 1:
			oneCostCards.GetComponent<CardsAvailableSubdeck>().DeleteCard(cardId);
			break;
		case 2:
			twoCostCards.GetComponent<CardsAvailableSubdeck>().DeleteCard(cardId);
			break;
		case 3:
			threeCostCards.GetComponent<CardsAvailableSubdeck>().DeleteCard(cardId);
			break;
		case 4:
			fourCostCards.GetComponent<CardsAvailableSubdeck>().DeleteCard(cardId);
			break;
		case 5:
			fiveCostCards.GetComponent<CardsAvailableSubdeck>().DeleteCard(cardId);
			break;
		case 6:
			sixCostCards.GetComponent<CardsAvailableSubdeck>().DeleteCard(cardId);
			break;
		case 7:
			sevenCostCards.GetComponent<CardsAvailableSubdeck>().DeleteCard(cardId);
			break;
		case 8:
			eightCostCards.GetComponent<CardsAvailableSubdeck>().DeleteCard(cardId);
			break;
		} // End switch(conversationCardDictionary.GetComponent<ConversationCardDictionary>().GetCost(cardId))
    } // End of DeleteCard()

    /// <summary>
    /// Calls UnmaskCards on all ten subdecks, including the discard-three one that the threshold
    /// masks skip.
    /// </summary>
    public void UnmaskAll()
    {
        zeroCostCards.GetComponent<CardsAvailableSubdeck>().UnmaskCards();
        oneCostCards.GetComponent<CardsAvailableSubdeck>().UnmaskCards();
        twoCostCards.GetComponent<CardsAvailableSubdeck>().UnmaskCards();
        threeCostCards.GetComponent<CardsAvailableSubdeck>().UnmaskCards();
        fourCostCards.GetComponent<CardsAvailableSubdeck>().UnmaskCards();
        fiveCostCards.GetComponent<CardsAvailableSubdeck>().UnmaskCards();
        sixCostCards.GetComponent<CardsAvailableSubdeck>().UnmaskCards();
        sevenCostCards.GetComponent<CardsAvailableSubdeck>().UnmaskCards();
        eightCostCards.GetComponent<CardsAvailableSubdeck>().UnmaskCards();
        discardThreeCostCards.GetComponent<DiscardThreeSubdeck>().UnmaskCards();
    }
    
    public void MaskAll()
    {
        zeroCostCards.GetComponent<CardsAvailableSubdeck>().MaskCards();
        oneCostCards.GetComponent<CardsAvailableSubdeck>().MaskCards();
        twoCostCards.GetComponent<CardsAvailableSubdeck>().MaskCards();
        threeCostCards.GetComponent<CardsAvailableSubdeck>().MaskCards();
        fourCostCards.GetComponent<CardsAvailableSubdeck>().MaskCards();
        fiveCostCards.GetComponent<CardsAvailableSubdeck>().MaskCards();
        sixCostCards.GetComponent<CardsAvailableSubdeck>().MaskCards();
        sevenCostCards.GetComponent<CardsAvailableSubdeck>().MaskCards();
        eightCostCards.GetComponent<CardsAvailableSubdeck>().MaskCards();
        discardThreeCostCards.GetComponent<DiscardThreeSubdeck>().MaskCards();
    }
    
    /// <summary>
    /// Adds the card to the subdeck chosen by its cost, always passing true as the second argument.
    /// A cost outside 0 to 8 matches no case, so the card is added nowhere.
    /// </summary>
    public void AddCard(int cardId)
    {
        switch(conversationCardDictionary.GetComponent<ConversationCardDictionary>().GetCost(cardId))
		{
		case 0:
			if(cardId != 30) // "Destroy Your Business" is in the Discard Three deck, not the Zero deck
			{
				zeroCostCards.GetComponent<CardsAvailableSubdeck>().AddCard(cardId, true);
			}
			else // Card is Destroy Your Business?
			{
				discardThreeCostCards.GetComponent<CardsAvailableSubdeck>().AddCard(cardId, true);
			}

			break;
		case 1:
			oneCostCards.GetComponent<CardsAvailableSubdeck>().AddCard(cardId, true);
			break;
		case 2:
			twoCostCards.GetComponent<CardsAvailableSubdeck>().AddCard(cardId, true);
			break;
		case 3:
			threeCostCards.GetComponent<CardsAvailableSubdeck>().AddCard(cardId, true);
			break;
		case 4:
			fourCostCards.GetComponent<CardsAvailableSubdeck>().AddCard(cardId, true);
			break;
		case 5:
			fiveCostCards.GetComponent<CardsAvailableSubdeck>().AddCard(cardId, true);
			break;
		case 6:
			sixCostCards.GetComponent<CardsAvailableSubdeck>().AddCard(cardId, true);
			break;
		case 7:
			sevenCostCards.GetComponent<CardsAvailableSubdeck>().AddCard(cardId, true);
			break;
		case 8:
			eightCostCards.GetComponent<CardsAvailableSubdeck>().AddCard(cardId, true);
			break;
		} // End switch(conversationCardDictionary.GetComponent<ConversationCardDictionary>().GetCost(cardId))
    } // End of AddCard()

    /// <summary>
    /// Saves all ten subdecks in a fixed order, zero-cost first and discard-three last.
    /// </summary>
    public void Save()
    {
        zeroCostCards.GetComponent<CardsAvailableSubdeck>().Save();
        oneCostCards.GetComponent<CardsAvailableSubdeck>().Save();
        twoCostCards.GetComponent<CardsAvailableSubdeck>().Save();
        threeCostCards.GetComponent<CardsAvailableSubdeck>().Save();
        fourCostCards.GetComponent<CardsAvailableSubdeck>().Save();
        fiveCostCards.GetComponent<CardsAvailableSubdeck>().Save();
        sixCostCards.GetComponent<CardsAvailableSubdeck>().Save();
        sevenCostCards.GetComponent<CardsAvailableSubdeck>().Save();
        eightCostCards.GetComponent<CardsAvailableSubdeck>().Save();
        discardThreeCostCards.GetComponent<DiscardThreeSubdeck>().Save();
    }
    
    /// <summary>
    /// Covers exactly the ten subdecks that Save covers, in the same order.
    /// </summary>
    public void Restore()
    {
        zeroCostCards.GetComponent<CardsAvailableSubdeck>().Restore();
        oneCostCards.GetComponent<CardsAvailableSubdeck>().Restore();
        twoCostCards.GetComponent<CardsAvailableSubdeck>().Restore();
        threeCostCards.GetComponent<CardsAvailableSubdeck>().Restore();
        fourCostCards.GetComponent<CardsAvailableSubdeck>().Restore();
        fiveCostCards.GetComponent<CardsAvailableSubdeck>().Restore();
        sixCostCards.GetComponent<CardsAvailableSubdeck>().Restore();
        sevenCostCards.GetComponent<CardsAvailableSubdeck>().Restore();
        eightCostCards.GetComponent<CardsAvailableSubdeck>().Restore();
        discardThreeCostCards.GetComponent<DiscardThreeSubdeck>().Restore();
    }
}
