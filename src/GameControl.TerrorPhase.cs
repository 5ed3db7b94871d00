/*
 * Runs the terror phase between conversation rounds and the card effects it triggers.
 * DoTerrorPhase clears played cards, sets the conversation counter, applies penalties from
 * conceded demands, and draws one or two terror-deck cards. Each draw goes to ProcessTerrorEffect
 * or ProcessPivotalEventEffect, which switch on the card's effect and start the matching Do...
 * coroutine. If the game has not ended, it then resets the per-turn state, increments convCount
 * and saves. Most steps show a dialog and yield once per frame until its GameObject is no longer
 * active in the hierarchy, so each effect finishes before the next starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;


public partial class GameControl : MonoBehaviour
{
	/// <summary>
	/// Resolves the card that moves Gonzalo's bus to the next location and then draws one more
	/// terror card in its place. The drawn card can itself be another move card, because
	/// ProcessTerrorEffect can call back into this method.
	/// </summary>
	public IEnumerator DoOnTheMove(int cardId)
	{
		Debug.Log("Executing DoOnTheMove()");
		showTerrorCardDialog.GetComponent<ShowTerrorCardDialog> ().ShowDialog (cardId, DeckCard.CardType.Terror, true, false);
		while (showTerrorCardDialog.activeInHierarchy)
		{
			yield return null;
		}
		// Set before the notify dialog is shown because the flag is passed to ShowDialog, and
		// later turns use it for the bus-moving penalty and reminders.
		gonzalosBusMoving = true;
		// Blocks closing the location dialog until ChangeLocation below has finished; the button
		// is enabled again once the move completes.
		gonzalosBusNotify.GetComponent<GonzaloBusNotify>().exitButton.GetComponent<Button>().enabled = false;
		// The top location discard read here is the current location, shown before the deal
		// replaces it.
		gonzalosBusNotify.GetComponent<GonzaloBusNotify> ().ShowDialog (locationDiscards.GetComponent<Deck> ().GetTopCard ().cardId, locationDiscards.GetComponent<Deck> ().GetTopCard ().isFaceUp, gonzalosBusMoving);
		bool faceUp = true;
		// With an empty location deck, no new location is dealt; the current top discard is shown
		// face down, and faceUp passes that to the inset and the dialog.
		if (locationDeck.GetComponent<Deck> ().cardCount > 0)
		{
			yield return StartCoroutine (locationDeck.GetComponent<Deck> ().DealToChildDeck (1, true, false));
		}
		else
		{
			locationDiscards.GetComponent<Deck> ().GetTopCard ().ShowBack ();
			faceUp = false;
		}
		threatCounter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		// Reads the top of locationDiscards again after the deal, so both the inset and
		// ChangeLocation get the new location.
		busLocationInset.GetComponent<BusLocationInset>().UpdateInset(locationDiscards.GetComponent<Deck> ().GetTopCard ().cardId, faceUp, true);
		yield return StartCoroutine (gonzalosBusNotify.GetComponent<GonzaloBusNotify>().ChangeLocation(locationDiscards.GetComponent<Deck> ().GetTopCard ().cardId, faceUp));
		gonzalosBusNotify.GetComponent<GonzaloBusNotify>().exitButton.GetComponent<Button>().enabled = true;
		while (gonzalosBusNotify.activeInHierarchy)
		{
			yield return null;
		}
		// The crash happens only when the bus is near the cliffs and the threat counter is exactly
		// 7. It kills every held hostage and ends the game.
		if (IsGonzaloBusMovingNearCliffs () && threatCounter.GetComponent<Counter> ().GetValue () == 7)
		{
			effectsAudio.GetComponent<SoundAudio> ().Play (SoundAudio.Sounds.BusCrash);
			yield return new WaitForSeconds (2);
			yield return StartCoroutine (HostageKill (heldHostageCounter.GetComponent<Counter> ().GetValue (), true, true, false));
			yield return StartCoroutine (GameOver (GameOverDialog.DialogModes.GameLostGonzaloCliff, "Game over.\nGonzalo has driven the bus off the cliff."));
		}
			
		lastTerrorCardId = cardId;
		// The extra draw needs more than one card left in the terror deck, so it never takes the
		// last card. DoTerrorPhase expects that last card to be a pivotal event.
		if (gameState != GameStates.GameOver && terrorDeck.GetComponent<Deck> ().cardCount > 1)
		{
			yield return StartCoroutine (terrorDeck.GetComponent<TerrorDeck> ().DealToChildDeck (1, true, true));
			DeckCard topTerrorDiscard = terrorDiscards.GetComponent<TerrorDiscards>().GetTopCard();
			int topCardId = topTerrorDiscard.cardId;
			yield return StartCoroutine (ProcessTerrorEffect (topCardId));
		}
		Debug.Log("Completed DoOnTheMove()");
	}
	/// <summary>
	/// Handles terror cards that add a demand. The effect is passed in so that a Refuel card can be
	/// discarded instead of added.
	/// </summary>
	public IEnumerator DoAddNewDemand(int cardId, TerrorCard.TerrorCardEffects effect)
	{
		// Once the faster-bus demand has been conceded, a Refuel card only shows the removal
		// notice and goes to the demand deck's child deck, not into terrorDemandsDeck.
		if (effect == TerrorCard.TerrorCardEffects.Refuel && majorDemandFasterBusConceded)
		{
			cardRemovedNotify.GetComponent<CardRemovedNotify>().ShowDialog(cardId, DeckCard.CardType.Terror);
			while (cardRemovedNotify.activeInHierarchy)
			{
				yield return null;
			}
			yield return StartCoroutine (terrorDiscards.GetComponent<TerrorDiscards> ().MoveToDeck (1, terrorDemandsDeck.GetComponent<TerrorDemandDeck> ().childDeck, true, true));
		}
		else
		{
			showTerrorCardDialog.GetComponent<ShowTerrorCardDialog> ().ShowDialog (cardId, DeckCard.CardType.Terror, true, tutorialPlayAdviceEnabled);
			while (showTerrorCardDialog.activeInHierarchy)
			{
				yield return null;
			}
			yield return StartCoroutine (terrorDiscards.GetComponent<TerrorDiscards> ().MoveToDeck (1, terrorDemandsDeck, true, true));
			// If the abductor is already eliminated, the new demand and all other open terror
			// demands are moved straight to the child deck. That way no demand stays active.
			if (IsAbductorEliminated ())
			{
				yield return StartCoroutine (terrorDemandsDeck.GetComponent<TerrorDemandDeck> ().MoveAllToChildDeck (false, true));
			}
		}
		lastTerrorCardId = cardId;
		// Lets later code tell that the last terror card resolved was a demand. DoOnTheMove sets
		// lastTerrorCardId but leaves this flag alone.
		lastTerrorCardWasDemand = true;
	}
	/// <summary>
	/// Runs once after each conversation round. The threat value is recorded first so that the
	/// cliff penalty at the end can compare against it.
	/// </summary>
	private IEnumerator DoTerrorPhase ()
	{
		Debug.Log ("Executing DoTerrorPhase()");
		// Per-phase flags are cleared so notices and rerolls from the previous round don't carry
		// over.
		reroll = false;
		noRedTerrorNotifyShown = false;
		killWithZeroHostageNotifyShown = false;
		gameObject.GetComponent <ButtonPanel> ().ShrinkButtonPanel ();

		int threatAtBeginningOfTerrorPhase = threatCounter.GetComponent <Counter> ().GetValue ();

		if (tutorialRulesExplanationsEnabled && convCardReturnSeen == false && tutorialReviewBasicMaterial)
		{
			convCardReturnSeen = true;
			yield return StartCoroutine (GetComponent <TutorialAdviceScripted> ().ShowDialog (TutorialAdviceScripted.TutorialStates.Section10_1));
		}

		yield return StartCoroutine (playedCardsDeck.GetComponent<PlayedCardsDeck> ().MoveAllToChildDeck (true, true));

		// The conversation counter starts the next round at -1 under extended silence and at 0
		// normally. While the bus is moving in the desert it keeps its current value, and the
		// branch only yields one frame.
		if (majorDemandExtendedSilenceConceded)
		{
			extendedSilenceNotify.GetComponent<NotifyDialog> ().ShowDialog ();
			while (extendedSilenceNotify.activeInHierarchy)
			{
				yield return null;
			}
			yield return StartCoroutine (conversationCounter.GetComponent<Counter> ().SetValue (-1));
		}
		else if (IsGonzaloBusMovingInDesert ())
		{
			yield return null;
		}
		else
		{
			yield return StartCoroutine (conversationCounter.GetComponent<Counter> ().SetValue (0));
		}
		yield return StartCoroutine (terrorPhaseNotify.GetComponent<TerrorPhaseNotify> ().ShowDialog (convCount));

		if (majorDemandWeaponsConceded)
		{
			weaponsPenaltyNotify.GetComponent<NotifyDialog> ().ShowDialog ();
			while (weaponsPenaltyNotify.activeInHierarchy)
			{
				yield return null;
			}
			// The weapons demand adds 2 threat every terror phase, before any card is drawn.
			yield return StartCoroutine (ChangeThreatValue (2, false));
		}

		if (tutorialRulesExplanationsEnabled && terrorDrawSeen == false && tutorialReviewBasicMaterial)
		{
			terrorDrawSeen = true;
			yield return StartCoroutine (GetComponent<TutorialAdviceScripted> ().ShowDialog (TutorialAdviceScripted.TutorialStates.Section11_1));
		}

		int numTerrorCardsToResolve = 1;

		// The golden-parachute and faster-bus demands each discard one extra terror card before
		// the real draw. Their deal passes false as the second argument, where resolved draws pass
		// true. Each needs at least two cards, so the deck never empties here; with fewer cards,
		// only a cancelled notice is shown.
		if (majorDemandGoldenParachuteConceded)
		{
			if (terrorDeck.GetComponent<TerrorDeck> ().cardCount >=2)
			{
				goldenParachuteEffectNotify.GetComponent<NotifyDialog> ().ShowDialog ();
				while (goldenParachuteEffectNotify.activeInHierarchy)
				{
					yield return null;
				}	
				yield return StartCoroutine (terrorDeck.GetComponent<TerrorDeck>().DealToChildDeck(1, false, true)); 
			}
			else if (terrorDeck.GetComponent<TerrorDeck> ().cardCount < 2)
			{
				goldenParachuteEffectCancelledNotify.GetComponent<NotifyDialog> ().ShowDialog ();
				while (goldenParachuteEffectCancelledNotify.activeInHierarchy)
				{
					yield return null;
				}	
			}
		}

		if (majorDemandFasterBusConceded)
		{
			if (terrorDeck.GetComponent<TerrorDeck> ().cardCount >=2)
			{
				fasterBusEffectNotify.GetComponent<NotifyDialog> ().ShowDialog ();
				while (fasterBusEffectNotify.activeInHierarchy)
				{
					yield return null;
				}	
				yield return StartCoroutine (terrorDeck.GetComponent<TerrorDeck>().DealToChildDeck(1, false, true)); 
			}
			else if (terrorDeck.GetComponent<TerrorDeck> ().cardCount < 2)
			{
				fasterBusEffectCancelledNotify.GetComponent<NotifyDialog> ().ShowDialog ();
				while (fasterBusEffectCancelledNotify.activeInHierarchy)
				{
					yield return null;
				}	
			}
		}

		if (IsGonzaloBusMovingInCity())
		{
			yield return StartCoroutine (DoGonzaloBusInCityEffect ());
		}
		// The tenure demand or the name-informant demand adds a second draw, but only when at
		// least three cards remain. Example: with 3 cards and tenure conceded,
		// numTerrorCardsToResolve becomes 2, and the second pass shows the tenure notice before
		// dealing.
		if (majorDemandTenureConceded || terrorDemandNameInformantConceded)
		{
			if (terrorDeck.GetComponent<TerrorDeck> ().cardCount >=3)
			{
				numTerrorCardsToResolve += 1;
			}	
		}
		for (int i=0; i < numTerrorCardsToResolve; i++)
		{
			if (i > 0)
			{
				if (majorDemandTenureConceded)
				{
					tenureDemandExtraCardNotify.GetComponent<NotifyDialog> ().ShowDialog ();
					while (tenureDemandExtraCardNotify.activeInHierarchy)
					{
						yield return null;
					}	
				}
				else if (terrorDemandNameInformantConceded)
				{
					// The name-informant bonus is one-shot and is cleared when it is used. The
					// tenure bonus stays set and applies every phase.
					terrorDemandNameInformantConceded = false;
					informantDemandExtraCardNotify.GetComponent<NotifyDialog> ().ShowDialog ();
					while (informantDemandExtraCardNotify.activeInHierarchy)
					{
						yield return null;
					}	
				}
			}				
			yield return StartCoroutine (terrorDeck.GetComponent<TerrorDeck>().DealToChildDeck(1, true, true));
			// The card just dealt is read back from the top of terrorDiscards, so the type and id
			// checked below are those of the drawn card.
			DeckCard topTerrorDiscard = terrorDiscards.GetComponent<TerrorDiscards>().GetTopCard();
			int cardId = topTerrorDiscard.cardId;
			DeckCard.CardType cardType = topTerrorDiscard.cardType;
			// When this draw empties the terror deck, the drawn card is expected to be a pivotal
			// event; any other type is logged and pauses the editor.
			if ((terrorDeck.GetComponent<TerrorDeck> ().cardCount == 0) && (cardType != DeckCard.CardType.PivotalEvent))
			{
				Debug.Log("Last terror card has wrong type");
				Debug.Break();
			}
			if (cardType == DeckCard.CardType.Terror)
			{
				// A conceded bulletproof-vests demand cancels exactly one terror card. The card is
				// shown but its effect is not processed, and then the flag is cleared.
				if (terrorDemandBulletproofVestsConceded)
				{
					showTerrorCardDialog.GetComponent<ShowTerrorCardDialog> ().ShowDialog (cardId, DeckCard.CardType.Terror, true, false);
					while (showTerrorCardDialog.activeInHierarchy)
					{
						yield return null;
					}
					terrorDemandBulletproofVestsConceded = false;
				}
				else
				{
					Debug.Log ("DoTerrorPhase() - processing terror card:" + terrorDictionary.GetComponent<TerrorCardDictionary> ().GetCardName (cardId));
					yield return StartCoroutine (ProcessTerrorEffect (cardId));
					Debug.Log ("DoTerrorPhase() - completed terror card:" + terrorDictionary.GetComponent<TerrorCardDictionary> ().GetCardName (cardId));
				}
			}
			else if (cardType == DeckCard.CardType.PivotalEvent)
			{
				Debug.Log ("DoTerrorPhase() - processing pivotal event card:" + pivotalEventDictionary.GetComponent<PivotalEventCardDictionary> ().GetCardName (cardId));
				// Before the pivotal event resolves, the end-conversation button is hidden and the
				// buy button is shown.
				GetComponent <LayoutManager> ().GetEndConversationButton ().SetActive (false);
				GetComponent <LayoutManager> ().GetBuyConvresationCardsButton ().SetActive (true);

				yield return StartCoroutine (ProcessPivotalEventEffect (cardId));

				Debug.Log ("DoTerrorPhase() - completed pivotal event card:" + pivotalEventDictionary.GetComponent<PivotalEventCardDictionary> ().GetCardName (cardId));

				if (tutorialRulesExplanationsEnabled)
				{
					if (GetComponent <TutorialAdviceScripted> ().finalConversationLessonTaught == false || tutorialReviewBasicMaterial)
					{
						yield return StartCoroutine (GetComponent<TutorialAdviceScripted> ().ShowDialog (TutorialAdviceScripted.TutorialStates.Section15_1));
					}
				}
			}		
		}
		if (gameState!=GameControl.GameStates.GameOver)
		{
			// Near the cliffs, threat rises by 1 whenever it did not go up during this phase.
			// Example: threat 4 at the start and still 4 now adds 1, making 5; threat 4 rising to
			// 6 adds nothing.
			if (IsGonzaloBusMovingNearCliffs() && threatCounter.GetComponent<Counter> ().GetValue () <= threatAtBeginningOfTerrorPhase)
			{
				gonzaloBusMovingNearCliffsNotify.GetComponent<NotifyDialog> ().ShowDialog ();
				while (gonzaloBusMovingNearCliffsNotify.activeInHierarchy)
				{
					yield return null;
				}
				yield return StartCoroutine (ChangeThreatValue (1, false));
			}	
		}

		if (gameState != GameControl.GameStates.GameOver)
		{
			// Reached only if no effect ended the game. It switches back to conversation and
			// zeroes the counters kept per turn before the new round starts.
			gameState = GameControl.GameStates.Conversation;
			convCount += 1;
			reroll = false;
			rescuesInSingleTurn = 0;
			threatReductionInSingleTurn = 0;
			playedCardCount = 0;
			stockholmRescuesInTurn = 0;
			convCardPlayed = false;
			demandConceded = false;
			Debug.Log ("DoTerrorPhase() - convCount incremented to " + convCount);

			// convCount has already been incremented, so the stats dialog and IsFinalConversation
			// see the upcoming conversation.
			yield return StartCoroutine (playerStatsDialog.GetComponent <SingleGameStatsDialog> ().ShowDialog (convCount, IsFinalConversation ()));
			while (playerStatsDialog.activeInHierarchy)
			{
				yield return null;
			}
				
			MusicAudio.Sounds music = ChooseMusic ();
			musicAudio.GetComponent<MusicAudio> ().Play (music, false);
			if (majorDemandFireLeadersConceded)
			{
				yield return StartCoroutine (ChangeConversationValue (-2));
			}
			if (activeVillain == GameSettings.VillainIds.Rolph && majorDemandDrugsConceded && IsFinalConversation())
			{
				rolphDrugsThreatIncreaseNotify.GetComponentInChildren<Text> ().text = "Return the Drugs\n\nThe penalty for this demand is no longer in effect.";
				rolphDrugsThreatIncreaseNotify.GetComponent<NotifyDialog> ().ShowDialog ();
				while (rolphDrugsThreatIncreaseNotify.activeInHierarchy)
				{
					yield return null;
				}				
			}
			// The bus-moving penalty is skipped once the conversation counter is -4 or lower, or
			// after the choppers demand has been conceded.
			if (activeVillain == GameSettings.VillainIds.Gonzalo && gonzalosBusMoving && !majorDemandGetRidOfChoppersConceded && conversationCounter.GetComponent<Counter> ().GetValue () > -4)
			{
				yield return StartCoroutine (DoGonzaloBusMovingPenalty ());
			}


			// The choppers demand has its own penalty, applied only while the bus is stopped.
			if (activeVillain == GameSettings.VillainIds.Gonzalo && !gonzalosBusMoving && majorDemandGetRidOfChoppersConceded)
			{
				yield return StartCoroutine (DoGetRidOfChoppersPenalty ());
			}	


			// GetCardIdxForId returns -1 for an absent card, so the refuel reminder needs both the
			// refuel and open-the-border cards present, one terror card left and the bus stopped.
			if (activeVillain == GameSettings.VillainIds.Gonzalo && terrorDeck.GetComponent<Deck> ().cardCount == 1 && !gonzalosBusMoving && terrorDemandsDeck.GetComponent<TerrorDemandDeck> ().GetCardIdxForId (TerrorDemandCardDictionary.REFUEL_42_CARD_ID) != -1 && escapeDemandDeck.GetComponent<EscapeDemandDeck> ().GetCardIdxForId (EscapeDemandCardDictionary.OPEN_THE_BORDER_08_CARD_ID) != -1)
			{
				gonzaloRefuelReminderDialog.GetComponent<NotifyDialog> ().ShowDialog ();
				while (gonzaloRefuelReminderDialog.activeInHierarchy)
				{
					yield return null;
				}	
			}
			if (activeVillain == GameSettings.VillainIds.Gonzalo && IsFinalConversation () && gonzalosBusMoving && escapeDemandDeck.GetComponent<EscapeDemandDeck> ().GetCardIdxForId (EscapeDemandCardDictionary.OPEN_THE_BORDER_08_CARD_ID) != -1 && !humanShield)
			{
				gonzaloBorderReminderDialog.GetComponent<NotifyDialog> ().ShowDialog ();
				while (gonzaloBorderReminderDialog.activeInHierarchy)
				{
					yield return null;
				}	
			}
			// A tutorial path skips straight to the final conversation. It needs more than one
			// terror card left, five completed tutorials, the final lesson not yet taught, fewer
			// than 2 held hostages, and more escaped hostages than killed plus held together.
			if (terrorDeck.GetComponent<Deck> ().cardCount > 1 && tutorialRulesExplanationsEnabled && CompletedTutorialCount () == 5 && GetComponent<TutorialAdviceScripted> ().finalConversationLessonTaught == false && heldHostageCounter.GetComponent<Counter> ().GetValue () < 2 && escapedHostageCounter.GetComponent <Counter> ().GetValue () > killedHostageCounter.GetComponent<Counter> ().GetValue () + heldHostageCounter.GetComponent<Counter> ().GetValue ())
			{
				yield return StartCoroutine (GetComponent<TutorialAdviceScripted> ().ShowDialog (TutorialAdviceScripted.TutorialStates.Section29_1));
				// Cards are skipped without effect until only one remains. That last card's id is
				// then overwritten to match the id passed to ProcessPivotalEventEffect, so the
				// dealt card and the resolved event agree.
				while (terrorDeck.GetComponent<Deck> ().cardCount > 1)
				{
					yield return StartCoroutine (DoSkipTerrorCardWithNoEffect ());
				}
				terrorDeck.GetComponent <TerrorDeck> ().GetTopCard().cardId = 3;
				yield return StartCoroutine (terrorDeck.GetComponent <TerrorDeck>().DealToChildDeck(1, true, true)); 
				yield return StartCoroutine (ProcessPivotalEventEffect(3));
				GetComponent <LayoutManager> ().GetEndConversationButton ().SetActive (false);
				GetComponent <LayoutManager> ().GetBuyConvresationCardsButton ().SetActive (true);
				if (tutorialRulesExplanationsEnabled)
				{
					if (GetComponent <TutorialAdviceScripted> ().finalConversationLessonTaught == false || tutorialReviewBasicMaterial)
					{
						yield return StartCoroutine (GetComponent<TutorialAdviceScripted> ().ShowDialog (TutorialAdviceScripted.TutorialStates.Section15_1));
					}
				}
			}

			EnableUserActions ();
			// Checked again because the penalties above run coroutines that may have ended the
			// game. Only a live game is saved and given a card-play recommendation.
			if (gameState != GameControl.GameStates.GameOver)
			{
				GetComponent<SaveRestoreGame> ().Save ();
                Debug.Log("Getting tutorial cardplay recommendation 3");
                yield return StartCoroutine (TutorialGetRecommendationForCardPlay(tutorialThreatRollFailed));
			}
		}	
	}
	/// <summary>
	/// Only sets the changeOfPlans flag after the card is shown; other code reads the flag and acts
	/// on it.
	/// </summary>
	public IEnumerator DoChangeOfPlans(int cardId)
    {
        Debug.Log("Executing DoChangeOfPlans()");
        showTerrorCardDialog.GetComponent<ShowTerrorCardDialog> ().ShowDialog (cardId, DeckCard.CardType.PivotalEvent, true, false);
        while (showTerrorCardDialog.activeInHierarchy)
        {
            yield return null;
        }
        changeOfPlans = true;
        yield return null;
    }
    /// <summary>
    /// Like DoChangeOfPlans, it only sets humanShield. The border reminder in DoTerrorPhase is
    /// suppressed while that flag is set.
    /// </summary>
    public IEnumerator DoHumanShield (int cardId)
    {
        Debug.Log ("Executing DoHumanShield()");
		showTerrorCardDialog.GetComponent<ShowTerrorCardDialog> ().ShowDialog (cardId, DeckCard.CardType.PivotalEvent, true, false);
		while (showTerrorCardDialog.activeInHierarchy)
        {
            yield return null;
        }
        humanShield = true;
		yield return null;
    }
    public IEnumerator DoGetToThePoint(int cardId)
    {
        Debug.Log("Executing DoGetToThePoint()");
		showTerrorCardDialog.GetComponent<ShowTerrorCardDialog> ().ShowDialog (cardId, DeckCard.CardType.PivotalEvent, true, false);
		while (showTerrorCardDialog.activeInHierarchy)
        {
            yield return null;
        }
		// Calls RemoveCards with 0 on the available-for-purchase deck; the deck method decides
		// what 0 means.
		yield return StartCoroutine (availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().RemoveCards (0));
    }
    /// <summary>
    /// The threat value is read before the dialog, so the change is based on the value when the
    /// card came up.
    /// </summary>
    public IEnumerator DoISeeYou(int cardId)
    {
        Debug.Log("Executing DoISeeYou()");
        int currValue = threatCounter.GetComponent<Counter>().GetValue();
		showTerrorCardDialog.GetComponent<ShowTerrorCardDialog> ().ShowDialog (cardId, DeckCard.CardType.PivotalEvent, true, false);
		while (showTerrorCardDialog.activeInHierarchy)
        {
            yield return null;
        }
        // Threat from 4 to 6 is raised to exactly 7, and threat from 1 to 3 drops to 0. Example: 5
        // changes by +2 to reach 7, and 2 changes by -2 to reach 0; 0 and 7 or more are left
        // unchanged.
        if (currValue >= 4 && currValue < 7)
        {
            yield return ChangeThreatValue(7 - currValue, false);
        }
        else if (currValue <= 3 && currValue > 0)
        {
            yield return ChangeThreatValue(-1 * currValue, false);
        }
        
    }
    public IEnumerator DoLastChance(int cardId)
    {
		showTerrorCardDialog.GetComponent<ShowTerrorCardDialog> ().ShowDialog (cardId, DeckCard.CardType.PivotalEvent, true, false);
		while (showTerrorCardDialog.activeInHierarchy)
        {
            yield return null;
        }
        // The discard dialog opens only when the hand holds more than 4 cards. Movement is enabled
        // so cards can be dragged, and the dialog is polled every 0.1 seconds until it closes.
        if (playerHandGO.GetComponent <PlayerHand> ().cardCount > 4)
        {
            lastChanceDialog.SetActive(true);
            playerHandGO.GetComponent<PlayerHand>().EnableMovement();
            while (lastChanceDialog.activeInHierarchy)
            {
                yield return new WaitForSeconds(.1f);
            }
        }
    }
    public IEnumerator DoNotBuyingIt(int cardId)
    {
		showTerrorCardDialog.GetComponent<ShowTerrorCardDialog> ().ShowDialog (cardId, DeckCard.CardType.PivotalEvent, true, false);
		while (showTerrorCardDialog.activeInHierarchy)
        {
            yield return null;
        }
        // With an empty hand the card does nothing after its dialog. Otherwise every hand card is
        // masked except those returned by GetMostExpensiveCardIds, so only those stay selectable
        // while the dialog is open.
        if (playerHandGO.GetComponent<PlayerHand>().cardCount >= 1)
        {
            playerHandGO.GetComponent<PlayerHand>().EnableMovement();
            playerHandGO.GetComponent<PlayerHand>().MaskCards();
            int[] unmaskCardIds = playerHandGO.GetComponent<PlayerHand>().GetMostExpensiveCardIds();
            playerHandGO.GetComponent<PlayerHand>().UnmaskCards(unmaskCardIds);
            notbuyingItDialog.SetActive(true);
            while (notbuyingItDialog.activeInHierarchy)
            {
                yield return new WaitForSeconds(.1f);
            }
            // Played cards are cleared after the dialog, then every card is unmasked. The
            // end-of-conversation check runs last, because the hand may have changed.
            yield return StartCoroutine(playedCardsDeck.GetComponent<PlayedCardsDeck>().MoveAllToChildDeck(true, true));
            playerHandGO.GetComponent<PlayerHand>().UnmaskCards();
            yield return StartCoroutine(CheckForEndOfConversation());
        }
    }
    public IEnumerator DoLittleTricks(int cardId)
    {
		showTerrorCardDialog.GetComponent<ShowTerrorCardDialog> ().ShowDialog (cardId, DeckCard.CardType.PivotalEvent, true, false);
		while (showTerrorCardDialog.activeInHierarchy)
        {
            yield return null;
        }
        // Passes 1 to RemoveCards on the hand, the played-cards deck and the
        // available-for-purchase deck, in that order, waiting for each to finish.
        yield return StartCoroutine(playerHandGO.GetComponent<Deck>().RemoveCards(1));
        yield return StartCoroutine(playedCardsDeck.GetComponent<Deck>().RemoveCards(1));
        yield return StartCoroutine(availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().RemoveCards(1));
    }
    public IEnumerator DoGetOutOfHere(int cardId)
    {
        Debug.Log("Executing DoGetOutOfHere()");
		showTerrorCardDialog.GetComponent<ShowTerrorCardDialog> ().ShowDialog (cardId, DeckCard.CardType.PivotalEvent, true, false);
		while (showTerrorCardDialog.activeInHierarchy)
        {
            yield return null;
        }
        // RemoveCards is called with no argument on both the major and terror demand decks; the
        // deck code sets how many cards it removes.
        yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().RemoveCards());
        yield return StartCoroutine(terrorDemandsDeck.GetComponent<Deck>().RemoveCards());
        Debug.Log("Completed DoGetOutOfHere()");
    }
    /// <summary>
    /// Looks up the pivotal event's effect by card id and waits for the matching handler. An effect
    /// with no case here falls through and only yields one frame.
    /// </summary>
    public IEnumerator ProcessPivotalEventEffect(int cardId)
    {
		Debug.Log ("ProcessPivotalEventEffect");
		PivotalEventCardDictionary cardDictionary = pivotalEventDictionary.GetComponent<PivotalEventCardDictionary>();
		PivotalEventCard.PivotalEventEffects effect = cardDictionary.GetPivotalEventEffect(cardId);
        switch (effect)
        {

            case PivotalEventCard.PivotalEventEffects.ChangePlans:
				yield return StartCoroutine(DoChangeOfPlans(cardId));
                break;
            case PivotalEventCard.PivotalEventEffects.GetToPoint:
                yield return StartCoroutine(DoGetToThePoint(cardId));
                break;
            case PivotalEventCard.PivotalEventEffects.HumanShield:
                yield return StartCoroutine(DoHumanShield(cardId));
                break;
            case PivotalEventCard.PivotalEventEffects.ISeeYou:
                yield return StartCoroutine(DoISeeYou(cardId));
                break;
            case PivotalEventCard.PivotalEventEffects.LastChance:
                yield return StartCoroutine(DoLastChance(cardId));
                break;
            case PivotalEventCard.PivotalEventEffects.NotBuyingIt:
                yield return StartCoroutine(DoNotBuyingIt(cardId));
                break;
            case PivotalEventCard.PivotalEventEffects.LittleTricks:
                yield return StartCoroutine(DoLittleTricks(cardId));
                break;
            case PivotalEventCard.PivotalEventEffects.GetOutOfHere:
                yield return StartCoroutine(DoGetOutOfHere(cardId));
                break;
		}
        yield return null;
    }
    /// <summary>
    /// Dispatches a terror card to its handler, using the effect, number and unrevealed-demand
    /// penalty looked up by card id. Only the hostage-kill and threat-up handlers receive num, and
    /// only threat-up receives the penalty flag.
    /// </summary>
    public IEnumerator ProcessTerrorEffect(int cardId)
    {
		Debug.Log ("ProcessTerrorEffect");
		// Cleared before each card so a cancel set by an earlier card does not suppress this
		// card's hostage kills.
		cancelAllHostageKills = false;
        TerrorCardDictionary cardDictionary = terrorDictionary.GetComponent<TerrorCardDictionary> ();
        TerrorCard.TerrorCardEffects effect = cardDictionary.GetTerrorEffect (cardId);
        int num = cardDictionary.GetNum (cardId);
        bool unrevealedDemandPenalty = cardDictionary.GetUnrevealedDemandPenalty (cardId);
        switch (effect)
        {
            case TerrorCard.TerrorCardEffects.HostageKill:
                yield return StartCoroutine (DoKillHostages (cardId, num));
                break;
            case TerrorCard.TerrorCardEffects.ThreatUp:
                yield return StartCoroutine (DoAdjustThreat (cardId, num, unrevealedDemandPenalty));
                break;
            case TerrorCard.TerrorCardEffects.DiscardHalfTerrorDeck:
                yield return StartCoroutine (DoDiscardTerrorDeck (cardId));
                break;
            case TerrorCard.TerrorCardEffects.HostageEscape:
                yield return StartCoroutine (DoEscapeHostages (cardId, num));
                break;
            case TerrorCard.TerrorCardEffects.HostageEscapeAttempt:
                yield return StartCoroutine (DoEscapeAttempt (cardId));
                break;
            case TerrorCard.TerrorCardEffects.MoreHostages:
                yield return StartCoroutine (DoAddNewHostages (cardId));
                break;
            case TerrorCard.TerrorCardEffects.NextTerrorCard:
                yield return StartCoroutine (DoSkipTerrorCard (cardId));
                break;
            case TerrorCard.TerrorCardEffects.PossibleHostageKill:
                yield return StartCoroutine (DoPossibleHostageKill (cardId));
                break;
            case TerrorCard.TerrorCardEffects.ThreatToOrig:
                yield return StartCoroutine (DoThreatToOrig (cardId));
                break;
            case TerrorCard.TerrorCardEffects.MediaCoverage:
				// Every demand-adding effect goes through DoAddNewDemand with its effect,
				// including Refuel at the end; only Refuel is treated differently there.
				yield return StartCoroutine (DoAddNewDemand (cardId, effect));
                break;
            case TerrorCard.TerrorCardEffects.Food:
				yield return StartCoroutine (DoAddNewDemand (cardId, effect));
                break;
            case TerrorCard.TerrorCardEffects.Water:
				yield return StartCoroutine (DoAddNewDemand (cardId, effect));
                break;
            case TerrorCard.TerrorCardEffects.DumpAvailCard:
                yield return StartCoroutine (DoDumpAvailCard (cardId));
                break;
            case TerrorCard.TerrorCardEffects.DumpConvCard:
                yield return StartCoroutine (DoDumpConvCard (cardId));
                break;
            case TerrorCard.TerrorCardEffects.PossibleCardDraw:
                yield return StartCoroutine (DoPossibleCardDraw (cardId));
                break;
            case TerrorCard.TerrorCardEffects.RemoveInternalInfluenceCard:
                yield return StartCoroutine (DoRemoveInternalInfluenceCard (cardId));
                break;
            case TerrorCard.TerrorCardEffects.NewSuit:
				yield return StartCoroutine (DoAddNewDemand (cardId, effect));
                break;
            case TerrorCard.TerrorCardEffects.PublicizeDocuments:
				yield return StartCoroutine (DoAddNewDemand (cardId, effect));
                break;
            case TerrorCard.TerrorCardEffects.NameInformant:
				yield return StartCoroutine (DoAddNewDemand (cardId, effect));
                break;
            case TerrorCard.TerrorCardEffects.BulletproofVests:
                yield return StartCoroutine (DoAddNewDemand(cardId, effect));
                break;
            case TerrorCard.TerrorCardEffects.DolphAngry:
                yield return StartCoroutine (DoDolphAngry(cardId));
                break;
            case TerrorCard.TerrorCardEffects.StockholmSyndrome:
                yield return StartCoroutine (DoStockholmSyndrome(cardId));
                break;
            case TerrorCard.TerrorCardEffects.HostagesOnMySide:
                yield return StartCoroutine (DoHostagesOnMySide(cardId));
                break;
            case TerrorCard.TerrorCardEffects.ShowOfFaith:
                yield return StartCoroutine (DoShowOfFaith(cardId));
                break;
            case TerrorCard.TerrorCardEffects.DejaVu:
                yield return StartCoroutine (DoDejaVu(cardId));
                break;
            case TerrorCard.TerrorCardEffects.HesOnTheMove:
                yield return StartCoroutine (DoOnTheMove(cardId));
                break;
            case TerrorCard.TerrorCardEffects.Refuel:
                yield return StartCoroutine (DoAddNewDemand(cardId, effect));
                break;
        }
    }
	/// <summary>
	/// Lets the player turn partial-success dice into full ones by discarding pairs of cards. The
	/// loop runs while conversions remain, the hand holds at least two cards, and the player has
	/// not declined.
	/// </summary>
	private IEnumerator ConvertPartialSuccesses (int numPartialSuccesses)
	{
		bool userWishesToExit = false;
		playerHandGO.GetComponent<PlayerHand>().EnableMovement();
		while (numPartialSuccesses > 0 && playerHandGO.GetComponent<PlayerHand>().cardCount >= 2 && !userWishesToExit)
		{
			convertFoursDialog.SetActive (true);
			while (convertFoursDialog.activeInHierarchy)
			{
				yield return new WaitForSeconds (.1f);
			}
			// A conversion counts only when the dialog reports exactly 2 discards; any other count
			// ends the loop. Example: with 2 partial successes, two dialogs that each discard 2
			// cards call ConvertFour twice and bring the count to 0.
			if (convertFoursDialog.GetComponent <ConvertFourDialog> ().cardsDiscarded == 2)
			{
				dice.GetComponent<Dice> ().ConvertFour ();
				numPartialSuccesses -= 1;
			}
			else
			{
				userWishesToExit = true;
			}
		}
		playerHandGO.GetComponent<PlayerHand> ().EnableMovement ();
	}
}
