/*
 * Runs the buy round that follows a conversation and the end-of-conversation sequence that leads
 * into it. EndConversation clears the per-conversation flags and checks whether the abductor
 * escapes. If CanPurchaseCards allows it, it opens the buy round through PurchaseCards; otherwise
 * it goes straight to the terror phase. During the round, PurchaseCard and UnpurchaseCard move one
 * card at a time between the available and purchased decks, keeping PurchaseDialog.pointsToSpend,
 * both point counters and the affordability mask in step. EndCardPurchases moves the bought cards
 * into the hand and starts the terror phase unless this is the final conversation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class GameControl : MonoBehaviour
{
	// Buy round
	public IEnumerator PurchaseCards(bool enteredViaBuyButton)
	{
		// The whole buy round runs in the EndOfConversation state. EndCardPurchases sets the state
		// back to Conversation only in the final conversation; otherwise DoTerrorPhase takes over
		// from here.
		gameState = GameStates.EndOfConversation;
		
		DisableUserActions();
		
		// While the bus is moving in the desert the budget is forced to zero, so only free
		// purchases remain possible. For example, a counter of 3 gives a budget of 0 here, but the
		// conversation counter itself still shows 3.
		int pointsToSpend = conversationCounter.GetComponent<Counter>().GetValue();
		if (IsGonzaloBusMovingInDesert())
		{
			pointsToSpend = 0;
		}

		// Copy cards from player's hand to buy board
		yield return StartCoroutine(buyBoardHeldHostagesCounter.GetComponent<Counter>().SetValue(GetHeldHostageCount(false)));
		yield return StartCoroutine(buyBoardKilledHostagesCounter.GetComponent<Counter>().SetValue(killedHostageCounter.GetComponent<Counter>().GetValue()));
		yield return StartCoroutine(buyBoardEscapedHostagesCounter.GetComponent<Counter>().SetValue(escapedHostageCounter.GetComponent<Counter>().GetValue()));
		yield return StartCoroutine(buyBoardThreatCounter.GetComponent<Counter>().SetValue(threatCounter.GetComponent<Counter>().GetValue()));
		// The buy board's point counter shows the budget rather than the raw conversation counter,
		// so it reads 0 under the bus condition.
		yield return StartCoroutine(buyBoardConversationPointCounter.GetComponent<Counter>().SetValue(pointsToSpend));

		// The player's hand deck keeps its own count. The purchase limits below add playerHandGO's
		// count to the purchased deck's count.
		playerHandGO.GetComponent<PlayerHand>().CopyAllToDeck(buyBoardPlayerHand);
		availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().DisableMovement();
		
		mainCamera.GetComponent<CameraControl>().MoveToCardPurchase();

		// PurchaseDialog.pointsToSpend is the running budget for the round. PurchaseCard subtracts
		// from it, UnpurchaseCard adds back to it, and EndCardPurchases compares the cheapest card
		// against it.
		GetComponent<PurchaseDialog>().pointsToSpend = pointsToSpend;
		
		// Turn on button that allows card purchases
		GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsButton().SetActive(true);
		// The button stays visible but unusable until the dialogs and masking below finish; it is
		// enabled again at the end of this method.
		GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsButton().GetComponent<Button>().interactable = false;
		
		// Special buy round only dialog, unless UI element is tapped again
		if (!enteredViaBuyButton)
		{
			// EndConversation passes false, so this notice appears only when the round opens
			// automatically at the end of a conversation.
			yield return StartCoroutine(purchasePhaseNotify.GetComponent<PurchasePhaseNotify>().ShowDialog(convCount));
		}
		
		if (tutorialRulesExplanationsEnabled)
		{
			// Tutorial
			if (!GetComponent<TutorialAdviceScripted>().cardPurchaseLessonTaught || tutorialReviewBasicMaterial)
			{
				if (!buyRoundEntered)
				{
					// The flag is set before the lesson is shown, so the scripted lesson appears
					// once even if the buy round is entered again.
					buyRoundEntered = true;
					yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section12_1));
				}
			}
		}

		// Tutorial recommendation
		yield return StartCoroutine(TutorialGetRecommendationForCardPurchase(pointsToSpend));
		
		// Point out multi-card buy bonus Fugitives demand
		if (majorDemandFugitivesBuyBonus > 0)
		{
			// While this dialog is active, PurchaseCard charges nothing for cards and closes it
			// after the second card.
			demandFugitivesBuyBonusDialog.SetActive(true);
		}

		// Point out that zero-cost cards can be purchased
		if (majorDemandFugitivesBuyBonus == 0 && availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().zeroCostCards.GetComponent<Deck>().cardCount > 0)
		{
			// The free-card hint is suppressed while a Fugitives bonus is pending, because those
			// purchases are already free.
			purchaseAllZeroesDialog.SetActive(true);
		}
		
		// Cards that cost more than the budget are masked. This runs after the bonus dialogs are
		// shown, but the free purchases they grant are handled by PurchaseCard.
		availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().MaskUnaffordableCards(pointsToSpend);

		GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsButton().GetComponent<Button>().interactable = true;
	}

	public IEnumerator BuyAllZeroCostCards()
	{
		Debug.Log("Executing BuyAllZeroCostCards()");

		// The button is disabled while the batch runs. Each PurchaseCard call sets it back to
		// interactable at its end, and the final line here does so again.
		GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsButton().GetComponent<Button>().interactable = false;
		Deck zeroCostCardsDeck = availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().zeroCostCards.GetComponent<Deck>();
		
		// The ten-card check is evaluated again on every pass. For example, with 7 in hand and 2
		// already bought, one more card is bought and the rest are skipped.
		for (int i = (zeroCostCardsDeck.cards.Length - 1); i >= 0; i--)
		{
			// Inactive slots are empty places in the subdeck array and are skipped, and buying stops
			// once the hand and the cards bought this round reach the ten-card maximum.
			if (zeroCostCardsDeck.cards[i].activeInHierarchy && purchasedCardsDeck.GetComponent<Deck>().cardCount + playerHandGO.GetComponent<Deck>().cardCount < 10)
			{
				Debug.Log("BuyAllZeroCostCards() - purchasing card # " + (i + 1));
				// Each card is bought without animation, so there is no half-second wait between
				// cards. The last PurchaseCard call can close purchaseAllZeroesDialog once the
				// zero-cost deck is empty.
				yield return StartCoroutine(PurchaseCard(zeroCostCardsDeck.cards[i].GetComponent<DeckCard>().cardId, false));
			}
		}
		GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsButton().GetComponent<Button>().interactable = true;
	}
	
	public IEnumerator EndCardPurchases()
	{
		Debug.Log("Executing EndCardPurchases()");

		// Cards in hand plus cards bought this round; this is the same total that PurchaseCard
		// compares against the ten-card limit.
		int cardCount = purchasedCardsDeck.GetComponent<Deck>().cardCount + playerHandGO.GetComponent<Deck>().cardCount;
		
		// We shouldn't end purchasing with a lot of cards unless there are no affordable ones left or we have 10 in our hand
		if (availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().GetCheapestCard(false) <= GetComponent<PurchaseDialog>().pointsToSpend && cardCount < 10)
		{
			confirmEndPurchasesDialog.SetActive(true);
			// The dialog hides itself when the player answers; until then this coroutine waits one
			// frame at a time.
			while (confirmEndPurchasesDialog.activeInHierarchy)
			{
				yield return null;
			}
			if (confirmEndPurchasesDialog.GetComponent<ConfirmEndPurchasesDialog>().userChoice == ConfirmEndPurchasesDialog.UserChoices.No)
			{
				// Answering No leaves the buy round exactly as it was, so purchasing can continue.
				yield break;
			}
		}
		
		GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsButton().SetActive(false);

		purchaseAllZeroesDialog.SetActive(false);
		
		availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().TurnHighlightingOff();
		// Purchased cards must be movable again before they are moved into the hand below.
		purchasedCardsDeck.GetComponent<PurchasedCardsDeck>().EnableMovement();
		
		tenCardMaxInset.SetActive(false);
		
		// No user actions while the purchased cards are returning to the player's hand and subsequent actions take place
		DisableUserActions();
		
		mainCamera.GetComponent<CameraControl>().MoveToMainBoard();
		Debug.Log("Moving purchased cards to plyer hand.");
		
		// Waits until every purchased card has reached the hand, so the checks that follow see the
		// final hand size.
		yield return StartCoroutine(purchasedCardsDeck.GetComponent<PurchasedCardsDeck>().MoveAllToChildDeck(true, true));

		// With the Drugs demand conceded, a conversation counter below 1 at this point raises
		// threat by one. This uses the "did not spend" wording.
		yield return StartCoroutine(RolphDrugsThreatIncrease(false));

		// If user entered card purchases by initially deciding not to complete a terror or threat card, ask if they want to reveal a demand
		if (terrorDemandDocumentsConceded && !IsFinalConversation())
		{
			// The flag is cleared before the effect runs, so the Documents demand effect happens
			// at most once per conceded demand.
			terrorDemandDocumentsConceded = false;
			// The demand effect is skipped when the hand is empty after purchases.
			if (playerHandGO.GetComponent<Deck>().cardCount > 0)
			{
				yield return StartCoroutine(DoCompanyDocumentDemandEffect());
			}
		}

		if (fieldTacticsDetourPurchased)
		{
			// The flag is set by PurchaseCard when the Detour card is bought. The purchase is
			// finished only now, after the cards have reached the hand.
			yield return StartCoroutine(CompleteDetourCardPurchase());
		}

		// Since we no longer query this at beginning of terror phase, we need to do it here (if not final conversation)
		// Tutorial did not do terror phase and the user can continue if they want
		
		bool terrorPhasePerformed = false;
		
		// In the final conversation there is no terror phase; control goes straight back to the
		// player in the Conversation state.
		if (!IsFinalConversation())
		{
			yield return StartCoroutine(DoTerrorPhase());
			terrorPhasePerformed = true;
		}
		else
		{
			EnableUserActions();
			gameState = GameStates.Conversation;
		}
				
		// While terror cards remain, the player is offered End Conversation; when the terror deck
		// is empty, the buy button is offered instead.
		if (terrorDeck.GetComponent<TerrorDeck>().cardCount > 0)
		{
			GetComponent<LayoutManager>().GetEndConversationButton().SetActive(true);
			GetComponent<LayoutManager>().GetBuyConvresationCardsButton().SetActive(false);
		}
		else
		{
			GetComponent<LayoutManager>().GetEndConversationButton().SetActive(false);
			GetComponent<LayoutManager>().GetBuyConvresationCardsButton().SetActive(true);
		}

		// Tutorial recommendation (if terror phase was not performed, because those recommendations override this)
		if (!terrorPhasePerformed)
		{
			Debug.Log("Getting tutorial cardplay recommendation 2");
			// Runs only in the final-conversation path, because recommendations from the terror
			// phase take precedence over this one.
			yield return StartCoroutine(TutorialGetRecommendationForCardPlay(tutorialThreatRollFailed));
		}
		
		Debug.Log("Completed EndCardPurchases()");
	}

	/// <summary>
	/// Reverses a purchase. The card returns to the available deck, its cost is refunded to the
	/// budget, and the counters and masking are refreshed.
	/// </summary>
	public IEnumerator UnpurchaseCard(int cardId, bool animate)
	{
		Debug.Log("Executing UnpurchaseCard()");
		
		GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsButton().GetComponent<Button>().interactable = false;

		// Card movement animation
		if (animate)
		{
			yield return new WaitForSeconds(0.5f);
			// The animation's destination is the first slot of the two-cost subdeck, whatever the
			// card's actual cost.
			yield return StartCoroutine(purchasedCardsDeck.GetComponent<PurchasedCardsDeck>().MoveCardToObject(cardId, availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().twoCostCards.GetComponent<CardsAvailableSubdeck>().cards[0], true));	
		}
		
		// The card is added to the available deck before it is deleted from the purchased deck, so
		// both decks' counts reflect the return once this step is done.
		availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().AddCard(cardId);
		purchasedCardsDeck.GetComponent<PurchasedCardsDeck>().DeleteCard(cardId);

		// Turn off highlighting that may have been to purchase additional cards
		if (GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsHighlighter().GetComponent<RawImageHighlighter>().enabled)
		{
			// PurchaseCard turns this flashing highlight on when the ten-card limit is hit or
			// nothing is affordable. Returning a card can change either of those conditions, so
			// the highlight is cleared.
			GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsHighlighter().GetComponent<RawImageHighlighter>().enabled = false;
		}

		// The ten-card notice is withdrawn because the total has just dropped below ten.
		tenCardMaxInset.GetComponent<TenCardMaxInset>().SlideOff();
		
		// Conversation points
		int costOfCard = conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>().GetCost(cardId);

		// For example, a budget of 1 and a returned card costing 2 give a budget of 3.
		GetComponent<PurchaseDialog>().pointsToSpend += costOfCard;
		// Under the bus condition the conversation counter is left unchanged; only the buy board's
		// counter shows the refund.
		if (!IsGonzaloBusMovingInDesert())
		{
			yield return StartCoroutine(conversationCounter.GetComponent<Counter>().SetValue(GetComponent<PurchaseDialog>().pointsToSpend));
		}
		yield return StartCoroutine(buyBoardConversationPointCounter.GetComponent<Counter>().SetValue(GetComponent<PurchaseDialog>().pointsToSpend));
		
		availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().MaskUnaffordableCards(GetComponent<PurchaseDialog>().pointsToSpend);
		
		// If we unpurchase Detour, the user has seen the dialog to play Field Tactics - Detour card and has chosen not to,
		// So if user previously purchased Detour as part of the same buy round, we need to unpurchase it
		if (purchasedCardsDeck.GetComponent<PurchasedCardsDeck>().GetCardForId(30) != null && ((purchasedCardsDeck.GetComponent<Deck>().cardCount + leftoverCardsDeck.GetComponent<Deck>().cardCount) < 4))
		{
			cancelledPurchaseDetourNotify.GetComponent<NotifyDialog>().ShowDialog();
			while (cancelledPurchaseDetourNotify.activeInHierarchy)
			{
				yield return null;
			}
			// The recursive call runs this same check again. Once card 30 has been deleted,
			// GetCardForId(30) is null, so the recursion stops.
			yield return StartCoroutine(UnpurchaseCard(30, true));
		}
		
		GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsButton().GetComponent<Button>().interactable = true;
	}

	/// <summary>
	/// Buys one card. The card always moves to the purchased deck first; then an active bonus
	/// dialog, the Fugitives rule, the Drugs check or the Detour name decide what, if anything, is
	/// charged.
	/// </summary>
	public IEnumerator PurchaseCard(int cardId, bool animate)
	{
		Debug.Log("Executing PurchaseCard()");
		
		GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsButton().GetComponent<Button>().interactable = false;
		// Set only when the Drugs dialog below is answered Yes; in that case the charge, counter
		// updates and save are skipped.
		bool purchaseCancelled = false;

		// Card movement animation
		if (animate)
		{
			yield return new WaitForSeconds(0.5f);
			yield return StartCoroutine(availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().MoveCardToObject(cardId, purchasedCardsDeck));
		}
		
		effectsAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.CardDrop);
		
		// The card is moved before any cost rule is applied, so a cancellation further down has to
		// move it back explicitly.
		purchasedCardsDeck.GetComponent<PurchasedCardsDeck>().AddCard(cardId, true);

		availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().DeleteCard(cardId);
		
		// While one of these four dialogs is active, the card only counts toward that dialog; it
		// is not charged and the game is not saved. With a threshold of 1, each dialog closes
		// after its first card.
		if (demandMediaCoverageBuyBonusDialog.activeInHierarchy)
		{
			demandMediaCoverageBuyBonusDialog.GetComponent<DemandBuyBonusDialog>().cardsDiscarded++;
			if (demandMediaCoverageBuyBonusDialog.GetComponent<DemandBuyBonusDialog>().cardsDiscarded >= 1)
			{
				demandMediaCoverageBuyBonusDialog.SetActive(false);
			}
		}
		else if (demandArmoredTruckBuyBonusDialog.activeInHierarchy)
		{
			demandArmoredTruckBuyBonusDialog.GetComponent<DemandBuyBonusDialog>().cardsDiscarded++;
			if (demandArmoredTruckBuyBonusDialog.GetComponent<DemandBuyBonusDialog>().cardsDiscarded >= 1)
			{
				demandArmoredTruckBuyBonusDialog.SetActive(false);
			}
		}
		else if (dontThinkAboutItDialog.activeInHierarchy)
		{
			dontThinkAboutItDialog.GetComponent<DontEvenThinkAboutItDialog>().cardsDiscarded++;
			if (dontThinkAboutItDialog.GetComponent<DontEvenThinkAboutItDialog>().cardsDiscarded >= 1)
			{
				dontThinkAboutItDialog.SetActive(false);
			}
		}
		else if (makeYouWealthyDialog.activeInHierarchy)
		{
			makeYouWealthyDialog.GetComponent<MakeYouWealthyDialog>().cardsDiscarded++;
			if (makeYouWealthyDialog.GetComponent<MakeYouWealthyDialog>().cardsDiscarded >= 1)
			{
				makeYouWealthyDialog.SetActive(false);
			}
		}
		else
		{
			int costOfCard = conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>().GetCost(cardId);
			
			// A Fugitives bonus makes the card free. After the second card the dialog closes and
			// the bonus is cleared, which also makes CanPurchaseCards stop counting it.
			if (demandFugitivesBuyBonusDialog.activeInHierarchy)
			{
				demandFugitivesBuyBonusDialog.GetComponent<DemandBuyBonusDialog>().cardsDiscarded++;
				
				// Multi-card purchases are free
				costOfCard = 0;

				if (demandFugitivesBuyBonusDialog.GetComponent<DemandBuyBonusDialog>().cardsDiscarded >= 2)
				{
					demandFugitivesBuyBonusDialog.SetActive(false);
					majorDemandFugitivesBuyBonus = 0;
				}
				
				// A bonus card is locked in the purchased deck, so it cannot be dragged back out.
				GameObject convCardGO = purchasedCardsDeck.GetComponent<PurchasedCardsDeck>().GetCardForId(cardId);
				if (convCardGO != null)
					convCardGO.GetComponent<PurchasedCard>().DisableMovement();
			}

			// Buying a card whose cost equals the whole remaining budget, for example a cost of 2
			// with 2 points left, would leave the counter at 0. RolphDrugsThreatIncrease would
			// then raise threat in EndCardPurchases, so the player is offered a chance to cancel.
			if (majorDemandDrugsConceded && !IsFinalConversation() && costOfCard >= 1 && costOfCard == GetComponent<PurchaseDialog>().pointsToSpend)
			{
				rolphDrugsConvDecreaseNotify.GetComponent<RolphDrugsConvDecreaseDialog>().ShowDialog();
				while (rolphDrugsConvDecreaseNotify.activeInHierarchy)
				{
					yield return null;
				}
				rolphDrugsConvDecreaseNotify.SetActive(false);
				if (rolphDrugsConvDecreaseNotify.GetComponent<RolphDrugsConvDecreaseDialog>().selectedOption == RolphDrugsConvDecreaseDialog.Options.Yes)
				{
					// Cancelling returns the purchased deck's top card to the available deck, and
					// no points are charged for it.
					DeckCard deckCard = purchasedCardsDeck.GetComponent<PurchasedCardsDeck>().GetTopCard();
					purchasedCardsDeck.GetComponent<PurchasedCardsDeck>().DeleteCard(deckCard.cardId);
					availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().AddCard(deckCard.cardId);
					purchaseCancelled = true;
				}
			}

			if (!purchaseCancelled)
			{
				// The Detour card is recognised by its name. It is not charged; instead, the flag
				// makes EndCardPurchases call CompleteDetourCardPurchase.
				if (conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>().GetCardName(cardId) != "Field Tactics - Detour")
				{
					GetComponent<PurchaseDialog>().pointsToSpend -= costOfCard;    // Detour has no point cost
				}
				else
				{
					fieldTacticsDetourPurchased = true;
					purchaseDetourNotify.GetComponent<NotifyDialog>().ShowDialog();
					while (purchaseDetourNotify.activeInHierarchy)
					{
						yield return null;
					}
				}
				
				// Under the bus condition only the buy board's counter follows the budget; the
				// conversation counter is left unchanged.
				if (!IsGonzaloBusMovingInDesert())
				{
					yield return StartCoroutine(conversationCounter.GetComponent<Counter>().SetValue(GetComponent<PurchaseDialog>().pointsToSpend));
				}

				yield return StartCoroutine(buyBoardConversationPointCounter.GetComponent<Counter>().SetValue(GetComponent<PurchaseDialog>().pointsToSpend));

				availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().MaskUnaffordableCards(GetComponent<PurchaseDialog>().pointsToSpend);

				if (purchaseAllZeroesDialog.activeInHierarchy && availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().zeroCostCards.GetComponent<Deck>().cardCount == 0)
				{
					purchaseAllZeroesDialog.SetActive(false);
				}

				// For example, 7 in hand plus 3 bought reaches the limit. The check is for exactly
				// 10 because BuyAllZeroCostCards stops below ten and a full hand locks the
				// available deck here.
				int cardCount = purchasedCardsDeck.GetComponent<Deck>().cardCount + playerHandGO.GetComponent<Deck>().cardCount;
				if (cardCount == 10)
				{
					// Just in case it's active before we hit the 10-card maximum
					demandFugitivesBuyBonusDialog.SetActive(false);
					majorDemandFugitivesBuyBonus = 0;

					Debug.Log("PurchaseCard() - ending card purchases due to 10 cards in hand.");
					GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsHighlighter().GetComponent<RawImageHighlighter>().enabled = true;
					GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsHighlighter().GetComponent<RawImageHighlighter>().FlashOn();
					tenCardMaxInset.GetComponent<TenCardMaxInset>().SlideIn();
					
					availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().DisableMovement();
					availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().MaskAll();
					
					purchaseAllZeroesDialog.SetActive(false);
				}
				else if (!demandFugitivesBuyBonusDialog.activeInHierarchy && availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().GetCheapestCard(false) > GetComponent<PurchaseDialog>().pointsToSpend)
				{
					Debug.Log("PurchaseCard() - ending card purchases due to no affordable cards left.");
					GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsHighlighter().GetComponent<RawImageHighlighter>().enabled = true;
					GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsHighlighter().GetComponent<RawImageHighlighter>().FlashOn();
				}
			
				// Only charged or Detour purchases reach this save; bonus-dialog purchases and
				// cancelled purchases do not.
				GetComponent<SaveRestoreGame>().Save();
			}
		}
		
		GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsButton().GetComponent<Button>().interactable = true;
		Debug.Log("Completed PurchaseCard()");
	}

	// Runs after card is played
	public IEnumerator ProcessConversationEffect(ConversationCardEffect effect, int convCardId)
	{
		// Down effects reuse the Up routines with a negated amount. An effect with no case here
		// does nothing beyond the final one-frame wait.
		switch (effect.effect)
		{
			case ConversationCardEffect.ConversationEffects.ThreatUp:
				yield return StartCoroutine(ChangeThreatValue(effect.num, true));
				break;
			case ConversationCardEffect.ConversationEffects.ThreatDown:
				yield return StartCoroutine(ChangeThreatValue(-1 * effect.num, true));
				break;
			case ConversationCardEffect.ConversationEffects.ConvUp:
				yield return StartCoroutine(ChangeConversationValue(effect.num));
				break;
			case ConversationCardEffect.ConversationEffects.ConvDown:
				yield return StartCoroutine(ChangeConversationValue(-1 * effect.num));
				break;
			case ConversationCardEffect.ConversationEffects.RevealDemand:
				yield return StartCoroutine(RevealDemand());
				break;
			case ConversationCardEffect.ConversationEffects.EndConv:
				// Passing automatic and canBeCancelled as true means no confirmation dialog is
				// shown, while the Food demand check in EndConversation still applies.
				yield return StartCoroutine(EndConversation(true, true, convCardId)); // End it
				break;
			case ConversationCardEffect.ConversationEffects.ImproveNextRoll:
				yield return StartCoroutine(ImproveNextRoll());
				break;
			case ConversationCardEffect.ConversationEffects.ImproveAllNext:
				yield return StartCoroutine(ImproveAllNextRoll());
				break;
			case ConversationCardEffect.ConversationEffects.HostageEscape:
				yield return StartCoroutine(HostageEscape(effect.num, true));
				break;
			case ConversationCardEffect.ConversationEffects.HostageKill:
				yield return StartCoroutine(HostageKill(effect.num));
				break;
			case ConversationCardEffect.ConversationEffects.AddDiceToNext:
				yield return StartCoroutine(ChangeDiceForNextRoll(effect.num));
				break;
			case ConversationCardEffect.ConversationEffects.RemoveDiceFromNext:
				yield return StartCoroutine(ChangeDiceForNextRoll(-1 * effect.num));
				break;
			case ConversationCardEffect.ConversationEffects.AddDiceToAllNext:
				yield return StartCoroutine(ChangeDiceForAllNextRoll(effect.num));
				break;
			case ConversationCardEffect.ConversationEffects.DeleteCard:
				yield return StartCoroutine(DeleteCard(convCardId, DeckCard.CardType.Conversation));
				break;
			
			// Abductor-specific 
			case ConversationCardEffect.ConversationEffects.AbductorEliminated:
				yield return StartCoroutine(AbductorEliminate(false));
				break;
			case ConversationCardEffect.ConversationEffects.AbductorEscapes:
				yield return StartCoroutine(AbductorEscape());
				break;
			case ConversationCardEffect.ConversationEffects.AddRedCards:
				yield return StartCoroutine(DoAddRedCards(effect.num));
				break;
			
            case ConversationCardEffect.ConversationEffects.DemandConcedeBonus:
                yield return StartCoroutine(DoDemandConcedeBonus(effect.num));
                break;
            case ConversationCardEffect.ConversationEffects.RemoveInternalInfluence:
                yield return StartCoroutine(DoRemoveInternalInfluence());
                break;
            case ConversationCardEffect.ConversationEffects.SkipRedCard:
                yield return StartCoroutine(DoSkipTerrorCardWithNoEffect());
                break;
            case ConversationCardEffect.ConversationEffects.DiscardLocation:
                yield return StartCoroutine(DoDiscardLocation());
                break;
            case ConversationCardEffect.ConversationEffects.StopBus:
                yield return StartCoroutine(DoStopBus(true));
                break;
		}
		yield return null;
	}

	public bool CanPurchaseCards()
	{
		bool canPurchase = false;

		// The budget is computed the same way as in PurchaseCards, so this check and the actual
		// buy round agree on the bus condition.
		int pointsToSpend = conversationCounter.GetComponent<Counter>().GetValue();
		if (IsGonzaloBusMovingInDesert())
		{
			pointsToSpend = 0;
		}

		// A full hand of 10 rules out purchasing, even when free cards or bonuses are available.
		if (playerHandGO.GetComponent<PlayerHand>().cardCount < 10)
		{
			// Any one of four conditions is enough: an affordable card with a positive budget, any
			// zero-cost card, a pending Fugitives bonus, or discard-three cards with at least 3
			// cards in hand to discard. Under the bus condition only the last three can apply.
			if ((pointsToSpend > 0 && availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().GetCheapestCard(true) <= conversationCounter.GetComponent<Counter>().GetValue()) ||
				(availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().zeroCostCards.GetComponent<CardsAvailableSubdeck>().cardCount > 0) ||
				(majorDemandFugitivesBuyBonus > 0) ||
				(availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().discardThreeCostCards.GetComponent<CardsAvailableSubdeck>().cardCount > 0 && playerHandGO.GetComponent<Deck>().cardCount >= 3))
			{
				canPurchase = true;   
			}
		}
		
		return canPurchase;
	}

	public bool AbductorWillEscape()
	{
		bool escape = false;
		// The abductor escapes once the terror deck is empty, or as soon as any one of the five
		// escape demands has been conceded.
		if (terrorDeck.GetComponent<TerrorDeck>().cardCount == 0 || escapeDemandBusConceded || escapeDemandArmoredCarConceded ||
			escapeDemandHelicopterConceded || escapeDemandJetConceded || escapeDemandSpeedboatConceded)
		{
			escape = true;
		}
		return escape;
	}

	public IEnumerator RolphDrugsThreatIncrease(bool purchaseSkipped)
	{
		// Check Rolph Demand
		if (majorDemandDrugsConceded && conversationCounter.GetComponent<Counter>().GetValue() < 1 && !IsFinalConversation())
		{
			// The flag only selects the wording: EndConversation passes true when the buy round is
			// skipped, and EndCardPurchases passes false.
			if (purchaseSkipped)
			{
				rolphDrugsThreatIncreaseNotify.GetComponentInChildren<Text>().text = "Return the drugs\n\nYou are unable to spend a conversation point, so threat is increased by one.";
			}
			else
			{
				rolphDrugsThreatIncreaseNotify.GetComponentInChildren<Text>().text = "Return the drugs\n\nYou did not spend a conversation point, so threat is increased by one.";
			}
			rolphDrugsThreatIncreaseNotify.GetComponent<NotifyDialog>().ShowDialog();
			while (rolphDrugsThreatIncreaseNotify.activeInHierarchy)
			{
				yield return null;
			}
			yield return StartCoroutine(ChangeThreatValue(1, false));
		}
	}

	public IEnumerator EndConversation(bool automatic, bool canBeCancelled, int convCardId)
	{
		DisableUserActions();

		// Only a player-requested end with playable cards still in hand asks for confirmation.
		// Answering No restores user actions and ends the coroutine without changing anything.
		if (!automatic && playerHandGO.GetComponent<PlayerHand>().GetPlayableCardCount() > 0)
		{
			confirmEndConversationDialog.SetActive(true);
			while (confirmEndConversationDialog.activeInHierarchy)
			{
				yield return null;
			}
			if (confirmEndConversationDialog.GetComponent<ConfirmEndConversationDialog>().userChoice == ConfirmEndConversationDialog.UserChoices.No)
			{
				EnableUserActions();
				yield break;
			}
		}
		
		bool conversationEnd = true;
		
		Debug.Log("Executing EndConversation()");
		Debug.Log("Conversation points = " + conversationCounter.GetComponent<Counter>().GetValue());

		// The Food demand check applies only to automatic, cancellable ends, which is the case
		// when an EndConv card effect ends the conversation.
		if (automatic && canBeCancelled)
		{
			Demand[] demands = GetRevealedDemands();
			bool found = false;
			// The search stops at the first revealed terror demand that matches the Food card.
			for (int i = 0; i < demands.Length && !found; i++)
			{
				if (demands[i].demandType == Demand.DemandTypes.Terror && demands[i].cardId == TerrorDemandCardDictionary.FOOD_21_CARD_ID)
				{
					found = true;
				}
			}
			
			// Check for Food terror demand
			if (found)
			{
                // On a repeated end within one conversation, the Food demand cannot be used; the
                // player only sees a notice.
                if (!multiEndOfConversation)
				{
					bool advice = TutorialGetRecommendationForFoodDemand();
					Debug.Log("Tutorial FOOD DEMAND advice = " + advice);
					concedeFoodDialog.GetComponent<ConcedeFoodDialog>().ShowDialog(tutorialPlayAdviceEnabled, advice);
					while (concedeFoodDialog.activeInHierarchy)
					{
						yield return null;
					}
					// Conceding keeps the conversation going. The played card goes to the removed
					// deck, and the Food demand card moves to its child deck.
					if (concedeFoodDialog.GetComponent<ConcedeFoodDialog>().userChoice == ConcedeFoodDialog.UserChoices.Yes)
					{
						conversationEnd = false;

						cardRemovedNotify.GetComponent<CardRemovedNotify>().ShowDialog(convCardId, DeckCard.CardType.Conversation);
						while (cardRemovedNotify.activeInHierarchy)
						{
							yield return null;
						}
						
						yield return StartCoroutine(playedCardsDeck.GetComponent<Deck>().MoveCardToDeck(convCardId, removedCardsDeck, true, true, true));
						yield return StartCoroutine(terrorDemandsDeck.GetComponent<Deck>().MoveCardToChildDeck(TerrorDemandCardDictionary.FOOD_21_CARD_ID, true, true, true));
					}
				}
				else
				{
					foodUselessNotify.GetComponent<NotifyDialog>().ShowDialog();
					while (foodUselessNotify.activeInHierarchy)
					{
						yield return null;
					}
				}
			}
		}

		if (conversationEnd)
		{
			// These per-conversation bonuses and flags are reset before the buy round or terror
			// phase begins, so none of them carries into the next conversation.
			gameState = GameStates.EndOfConversation;
			improveAllNextRolls = false;
			changeDiceAllNextRoll = false;
			changeDiceAllNextRollAmount = 0;
            terrorDemandWaterConceded = false;
            buyYouMoreTimeDemandBonus = 0;
            connorFirstWarningShown = false;
			rolphEffectUsed = false;
			tutorialThreatRollFailed = false;
			TutorialAdviceDialog.lastCardPlayRecommendation = TutorialMain.CardPlayRecommendation.None;
			multiEndOfConversation = false;

			if (AbductorWillEscape())
			{
				string endGameStr  = "The abductor has escaped.";
				// With three villain cards, the plural wording is used.
				if (villainDeck.GetComponent<Deck>().cardCount == 3)
				{
					endGameStr = "The abductors have escaped.";
				}
				yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameLost, endGameStr));
			}
			else
			{
				// The player is told that the remaining points cannot be spent, because
				// PurchaseCards will treat the budget as zero.
				if (IsGonzaloBusMovingInDesert() && conversationCounter.GetComponent<Counter>().GetValue() > 0)
				{
					gonzaloCantSpendConvPointsNotify.GetComponent<NotifyDialog>().ShowDialog();
					while (gonzaloCantSpendConvPointsNotify.activeInHierarchy)
					{
						yield return null;
					}
				}

				// End of conversation round
                if (CanPurchaseCards())
                {
                    Debug.Log("Calling  PurchaseCards()");
                    yield return StartCoroutine(PurchaseCards(false));
                }
                else
                {
					// Tutorial
					if (tutorialRulesExplanationsEnabled && !buyRoundSkipped && tutorialReviewBasicMaterial)
					{
						// Set before the lesson is shown, so this explanation of a skipped buy
						// round appears once.
						buyRoundSkipped = true;
						yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section9_1));
					}

                    yield return StartCoroutine(RolphDrugsThreatIncrease(true));

                    Debug.Log("Calling  DoTerrorPhase()");
                    yield return StartCoroutine(DoTerrorPhase());
                }
			}
		}
	}

	/// <summary>
	/// Shows the terror card, kills the given number of hostages, and then raises threat by one
	/// only while a major or escape demand is still hidden. The card is recorded as the last terror
	/// card, and that card is marked as not a demand.
	/// </summary>
	public IEnumerator DoKillHostages(int cardId, int num)
	{
		Debug.Log("Executing DoKillHostages()");

		Debug.Log("Held Hostages = " + GetHeldHostageCount(false));
		Debug.Log("Escaped Hostages = " + escapedHostageCounter.GetComponent<Counter>().GetValue());
		Debug.Log("Killed Hostages = " + killedHostageCounter.GetComponent<Counter>().GetValue());

		showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, true, false);
		while (showTerrorCardDialog.activeInHierarchy)
		{
			yield return null;
		}
		
		yield return StartCoroutine(HostageKill(num));

		Debug.Log("Held Hostages = " + GetHeldHostageCount(false));
		Debug.Log("Escaped Hostages = " + escapedHostageCounter.GetComponent<Counter>().GetValue());
		Debug.Log("Killed Hostages = " + killedHostageCounter.GetComponent<Counter>().GetValue());

		if (!majorDemandDeck.GetComponent<MajorDemandDeck>().AllDemandsRevealed() || !escapeDemandDeck.GetComponent<EscapeDemandDeck>().AllDemandsRevealed())
		{
			yield return StartCoroutine(ChangeThreatValue(1, false));
		}

		lastTerrorCardId = cardId;
		lastTerrorCardWasDemand = false;
	}
	
	/// <summary>
	/// True only for Rolph as the active villain, not eliminated, with threat at exactly 7, and
	/// with the effect not yet used this conversation. EndConversation clears rolphEffectUsed.
	/// </summary>
	public bool IsRolphSpecialEffectActive()
	{
		bool isActive = false;
		if (activeVillain == GameSettings.VillainIds.Rolph && !IsAbductorEliminated() && threatCounter.GetComponent<Counter>().GetValue() == 7 && !rolphEffectUsed)
		{
			isActive = true;
		}
		return isActive;
	}

}
