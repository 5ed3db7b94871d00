/*
 * Runs the GameControl coroutines that concede and reveal the hostage-taker's demands, along with
 * a few small card effects. ConcedeDemand is the entry point for a concession. It may first show
 * the buy-more-time notice, then refuses while Gonzalo's bus is moving in the desert with points
 * in play, then routes on card type and id to a per-card coroutine, and finally asks the tutorial
 * for advice. RevealDemand flips one unrevealed demand, letting the player choose when several
 * remain, and chains follow-up effects such as the speedboat choice or an automatic Revenge
 * concession. The coroutines share state through CardSelectionPanel.selectedCardId, which the wait
 * loops poll until it leaves -1, and through flags such as gonzalosBusMoving and
 * terrorDemandRefuelConceded.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using System;

using DG.Tweening;

public partial class GameControl : MonoBehaviour
{
    /// <summary>
    /// Phases of play held in gameState. This file reads only EndOfConversation and GameOver, so it
    /// can skip follow-up steps once the conversation or the game has ended.
    /// </summary>
    public enum GameStates
    {
        BootingUp,
        BootHalfway,
        BootingUpMasterEscape,
        BootingUpMasterConversation,
        BootingDice,
        BootIntroCutScene,
        BootIntroCutScene2,
        BootIntroCutScene3,
        BootIntroCutScene4,
        BootIntroCutScene5,
        BootingUpTerrorDemandSetup,
        BootingUpTerrorDemandSetup2,
        WaitingForConversationCardPlay,
        NextRoundPause,
        PerformAllDemands,
        PerformDemandRoutine1,
        PerformDemandRoutine2,
        PerformDemandLocationBusWait,
        PerformDemandRestraintsOfTrust,
        PerformDemandLastRequest,
        PerformDemandTerrorDemands,
        WaitingForANY,
        RevealAFaceDownDemand,
        ConcedeAMajorDemand,
        ConcedeADemand,
        CardPlayRoll,
        EndOfConversation,
        GameOver,
        ConversationOver,
        Credits,
        IntroCut,
        EscapeAftermath,
        TwentyCardChoice,
        RevealAFaceDownDemandAfterDonna,
        RemoveConvCard,
        AskIfConvCardCanBeRemoved,
        ShuffleIntoConvDeck,
        StartingPurchases,
        Purchasing,
        Conversation
    }

    /// <summary>
    /// Concedes the bulletproof-vest terror demand. The player picks one of two decision cards. The
    /// first removes the "Sniper, take the shot!" conversation card from wherever it sits; the
    /// second costs 2 conversation points and adds 1 threat. Either way, the demand card then
    /// leaves the terror demand deck.
    /// </summary>
    public IEnumerator ConcedeTerrorDemandBulletproofVests(int cardId)
    {
        cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
        // Both flags are set before the player has chosen, so they are already true while the
        // choice dialog is open.
        terrorDemandBulletproofVestsConceded = true;
        demandConceded = true;
        cardSelectionPanel.GetComponent<CardSelectionPanel>().DeleteAllCards();
        // The two options use consecutive ids, FIRST_ID and FIRST_ID + 1. The test further down
        // compares only against FIRST_ID, so any other selected id takes the conversation/threat
        // branch.
        cardSelectionPanel.GetComponent<CardSelectionPanel>().AddCard(DecisionCardDictionary.BULLETPROOFVEST_CHOICE_FIRST_ID, DeckCard.CardType.Decision, true, false);
        cardSelectionPanel.GetComponent<CardSelectionPanel>().AddCard(DecisionCardDictionary.BULLETPROOFVEST_CHOICE_FIRST_ID + 1, DeckCard.CardType.Decision, true, false);
        cardSelectionPanel.GetComponent<CardSelectionPanel>().SetTitle("Select Bulletproof Vest Option");
        cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowDialog(CardSelectionPanel.DialogModes.Decision);

        // Polls once per frame. The loop relies on selectedCardId reading -1 until the player
        // picks a card.
        while (cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId == -1)
        {
            yield return null;
        }
        cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
        // Input stays disabled through the card moves and counter changes below, and is re-enabled
        // only at the end of this coroutine.
        DisableUserActions();
        if (cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId == DecisionCardDictionary.BULLETPROOFVEST_CHOICE_FIRST_ID)
        {
            // The sniper card is found by its display name. A -1 result means the name is not in
            // the dictionary, which is treated as fatal rather than skipped.
            int sniperCardId = conversationCardDictionaryGO.GetComponent<CardDictionary>().GetCardIdForName("Sniper, take the shot!");
            if (sniperCardId == -1)
            {
                throw new Exception("Cannot find sniper card in dictionary.");
            }
            // Only three places are searched: the hand, the played pile and the seven-cost
            // purchase row. If the card is in none of them, nothing is removed and no notice is
            // shown.
            if (playerHandGO.GetComponent<Deck>().GetCardForId(sniperCardId) != null ||
                playedCardsDeck.GetComponent<Deck>().GetCardForId(sniperCardId) != null ||
                availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().sevenCostCards.GetComponent<Deck>().GetCardForId(sniperCardId) != null)
            {
                cardRemovedNotify.GetComponent<CardRemovedNotify>().ShowDialog(sniperCardId, DeckCard.CardType.Conversation);
                while (cardRemovedNotify.activeInHierarchy)
                {
                    yield return null;
                }

                // The same search order is repeated to find where the card actually is, so the
                // card is moved from the first place that holds it.
                if (playerHandGO.GetComponent<Deck>().GetCardForId(sniperCardId) != null)
                {
                    yield return StartCoroutine(playerHandGO.GetComponent<Deck>().MoveCardToDeck(sniperCardId, removedCardsDeck, true, true, true));
                }
                else if (playedCardsDeck.GetComponent<Deck>().GetCardForId(sniperCardId) != null)
                {
                    yield return StartCoroutine(playedCardsDeck.GetComponent<Deck>().MoveCardToDeck(sniperCardId, removedCardsDeck, true, true, true));
                }
                else
                {
                    // The purchase row's MoveCardToDeck takes one flag fewer than the Deck version
                    // used for the hand and the played pile.
                    yield return StartCoroutine(availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().MoveCardToDeck(sniperCardId, removedCardsDeck, true, true));
                }
            }
            
        }
        else
        {
            // Example: with 5 conversation points and threat 3, this branch leaves 3 points and
            // threat 4. The point change finishes before the threat change starts.
            yield return StartCoroutine(ChangeConversationValue(-2));
            yield return StartCoroutine(ChangeThreatValue(1, false));
        }
        // Runs after either choice, so the terror demand card is always moved out once a choice is
        // made.
        yield return StartCoroutine(terrorDemandsDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
        EnableUserActions();
    }

    /// <summary>
    /// Concedes the refuel terror demand. This is only allowed while Gonzalo's bus is stopped.
    /// Conceding releases one hostage, sets the bus moving, deals a location, and either removes a
    /// face-up "I Need A Faster Bus" demand or records that it must be removed when it is revealed
    /// later.
    /// </summary>
    public IEnumerator ConcedeTerrorDemandRefuel(int cardId)
    {
        // While the bus is moving, the coroutine shows a message and ends without yielding or
        // changing state.
        if (gonzalosBusMoving)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You may only concede this demand when the bus is stopped.");
            // Resetting the selection to -1 lets the open selection panel keep waiting for a new
            // choice, instead of treating this card as picked.
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;

        }
        else
        {
            demandConceded = true;
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            // The demand card leaves before the hostage escape, so it is already gone if that
            // escape ends the game.
            yield return StartCoroutine(terrorDemandsDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            yield return StartCoroutine(HostageEscape(1,false));
            // HostageEscape can move the game to GameOver. In that case the bus, location and
            // Faster Bus steps are all skipped.
            if (gameState != GameStates.GameOver)
            {
                // The bus is set moving before the location is dealt, and it stays moving after
                // this coroutine. The flag later blocks another refuel concession and feeds the
                // desert check in ConcedeDemand.
                gonzalosBusMoving = true;
                yield return StartCoroutine(locationDeck.GetComponent<LocationDeck>().DealToChildDeck(1, true, false));


                // Found by name. A -1 result means the dictionary has no such card and is treated
                // as fatal.
                int needFasterBusDemandCardId = majorDemandDictionary.GetComponent<MajorDemandCardDictionary>().GetCardIdForName("I Need A Faster Bus");
                if (needFasterBusDemandCardId == -1)
                {
                    throw new Exception("Cannot find I Need a Faster Bus card in dictionary.");
                }

                // The Faster Bus demand is removed now only if it is in the major demand deck and
                // already face up. If it is face down or absent, the else branch leaves a flag
                // instead.
                if (majorDemandDeck.GetComponent<Deck>().GetCardForId(needFasterBusDemandCardId) != null && majorDemandDeck.GetComponent<Deck>().GetCardForId(needFasterBusDemandCardId).GetComponent<DeckCard>().isFaceUp)
                {
                    cardRemovedNotify.GetComponent<CardRemovedNotify>().ShowDialog(needFasterBusDemandCardId, DeckCard.CardType.MajorDemand);
                    while (cardRemovedNotify.activeInHierarchy)
                    {
                        yield return null;
                    }
                    yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(needFasterBusDemandCardId, true, true, true));
                }
                else
                {
                    // RevealDemand checks this flag and removes "I Need A Faster Bus" at the
                    // moment it is turned face up.
                    terrorDemandRefuelConceded = true;
                }
                yield return StartCoroutine(DoGonzaloBusReport());



                // This line is reached only when the game did not end during the hostage escape
                // above.
                EnableUserActions();
            }

        }
    }

    /// <summary>
    /// Set to true by concession handlers such as the vest and refuel ones. It is never cleared in
    /// this file.
    /// </summary>
    public bool demandConceded = false;

    /// <summary>
    /// Entry point for conceding a demand the player picked in the selection panel. It blocks
    /// concessions that would spend conversation points while the bus is in the desert, runs the
    /// matching per-card coroutine, and then fetches a tutorial card-play recommendation if play
    /// continues.
    /// </summary>
    public IEnumerator ConcedeDemand(int selectedCardId, DeckCard.CardType cardType)
    {
        UnityEngine.Debug.Log("GameControl.ConcedeDemand() - disabling user actions");

        // When a buy-more-time bonus is pending, its notice is shown first. The panel's exit and
        // concede buttons are locked while it is open so the player cannot leave or concede twice,
        // and they are unlocked once it closes.
        if (buyYouMoreTimeDemandBonus > 0)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().exitButtonPanel.GetComponentInChildren<Button>().interactable = false;
            cardSelectionPanel.GetComponent<CardSelectionPanel>().concedeDemandButton.GetComponent<Button>().interactable = false;
            buyYouSomeTimeNotify.GetComponent<BuyYouMoreTimeNotify>().ShowDialog();
            while (buyYouSomeTimeNotify.activeInHierarchy)
            {
                yield return null;
            }
            cardSelectionPanel.GetComponent<CardSelectionPanel>().exitButtonPanel.GetComponentInChildren<Button>().interactable = true;
            cardSelectionPanel.GetComponent<CardSelectionPanel>().concedeDemandButton.GetComponent<Button>().interactable = true;
        }

        // Points available are the counter value plus the bonus. Example: counter 0 and bonus 0
        // gives 0, so the concession proceeds even in the desert. Counter 2 and bonus 0 gives 2,
        // so it is refused while the bus moves in the desert.
        if (conversationCounter.GetComponent<Counter>().GetValue()+ buyYouMoreTimeDemandBonus > 0 && IsGonzaloBusMovingInDesert())
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You may not spend conversation points if Gonzalo's bus is moving in the desert.");
            // Clearing the selection keeps the selection panel waiting for a different choice.
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;

        }
        else
        {
            // The card type picks the dictionary whose id constants are matched. Ids with no case
            // in a switch fall through and nothing happens.
            if (cardType == DeckCard.CardType.EscapeDemand)
            {
                switch (selectedCardId)
                {
                    case EscapeDemandCardDictionary.ARMORED_TRUCK_01_CARD_ID:
                        yield return StartCoroutine(ConcedeEscapeDemandArmoredTruck(selectedCardId));
                        break;
                    case EscapeDemandCardDictionary.BUS_02_CARD_ID:
                        yield return StartCoroutine(ConcedeEscapeDemandBus(selectedCardId));
                        break;
                    case EscapeDemandCardDictionary.HELICOPTER_03_CARD_ID:
                        yield return StartCoroutine(ConcedeEscapeDemandHelicopter(selectedCardId));
                        break;
                    case EscapeDemandCardDictionary.SECRET_PASSAGE_04_CARD_ID:
                        yield return StartCoroutine(ConcedeEscapeDemandSecretPassage());
                        break;
                    case EscapeDemandCardDictionary.JET_05_CARD_ID:
                        yield return StartCoroutine(ConcedeEscapeDemandJet(selectedCardId));
                        break;
                    case EscapeDemandCardDictionary.SPEEDBOAT_06_CARD_ID:
                        yield return StartCoroutine(ConcedeEscapeDemandSpeedboat(selectedCardId));
                        break;
                    case EscapeDemandCardDictionary.SPEEDBOAT_WITH_EXPLOSIVES_07_CARD_ID:
                        yield return StartCoroutine(ConcedeEscapeDemandSpeedboatWithExplosives(selectedCardId));
                        break;
                    case EscapeDemandCardDictionary.OPEN_THE_BORDER_08_CARD_ID:
                        yield return StartCoroutine(ConcedeEscapeDemandOpenTheBorder(selectedCardId));
                        break;

                }
            }


            else if (cardType == DeckCard.CardType.MajorDemand)
            {

                switch (selectedCardId)
                {
                    case MajorDemandCardDictionary.RELEASE_FUGITIVES_01_CARD_ID:
                        yield return StartCoroutine(ConcedeMajorDemandReleaseFugitives(selectedCardId));
                        break;
                    case MajorDemandCardDictionary.MONEY_02_CARD_ID:
                    // Both money demand ids share one handler, which receives the specific id.
                    case MajorDemandCardDictionary.MONEY_07_CARD_ID:
                        yield return StartCoroutine(ConcedeMajorDemandMoney(selectedCardId));
                        break;
                    case MajorDemandCardDictionary.WEAPONS_03_CARD_ID:
                        yield return StartCoroutine(ConcedeMajorDemandWeapons(selectedCardId));
                        break;
                    case MajorDemandCardDictionary.MEDICAL_CARE_04_CARD_ID:
                        yield return StartCoroutine(ConcedeMajorDemandMedicalCare(selectedCardId));
                        break;
                    case MajorDemandCardDictionary.FIRE_LEADERSHIP_05_CARD_ID:
                        yield return StartCoroutine(ConcedeMajorDemandFireLeadership(selectedCardId));
                        break;
                    case MajorDemandCardDictionary.TENURE_06_CARD_ID:
                        yield return StartCoroutine(ConcedeMajorDemandTenure(selectedCardId));
                        break;
                    case MajorDemandCardDictionary.GOLDEN_PARACHUTE_08_CARD_ID:
                        yield return StartCoroutine(ConcedeMajorDemandGoldenParachute(selectedCardId));
                        break;
                    case MajorDemandCardDictionary.TERMINATION_09_CARD_ID:
                        yield return StartCoroutine(ConcedeMajorDemandTermination(selectedCardId));
                        break;
                    case MajorDemandCardDictionary.RETURN_DRUGS_11_CARD_ID:
                        yield return StartCoroutine(ConcedeMajorDemandReturnDrugs(selectedCardId));
                        break;
                    case MajorDemandCardDictionary.EXTENDED_SILENCE_12_CARD_ID:
                        yield return StartCoroutine(ConcedeMajorDemandExtendedSilence(selectedCardId));
                        break;
                    case MajorDemandCardDictionary.WANT_TO_LIVE_13_CARD_ID:
                        yield return StartCoroutine(ConcedeMajorDemandWantToLive(selectedCardId));
                        break;
                    case MajorDemandCardDictionary.EVIDENCE_AGAINST_REAL_14_CARD_ID:
                        yield return StartCoroutine(ConcedeMajorDemandEvidenceAgainstReal(selectedCardId));
                        break;
                    case MajorDemandCardDictionary.EVIDENCE_TO_ABSOLVE_15_CARD_ID:
                        yield return StartCoroutine(ConcedeMajorDemandEvidenceToAbsolve(selectedCardId));
                        break;
                    case MajorDemandCardDictionary.GET_RID_OF_CHOPPERS_16_CARD_ID:
                        yield return StartCoroutine(ConcedeMajorDemandGetRidOfChoppers(selectedCardId));
                        break;
                    case MajorDemandCardDictionary.I_NEED_A_FASTER_BUS_17_CARD_ID:
                        yield return StartCoroutine(ConcedeMajorDemandFasterBus(selectedCardId));
                        break;
                }
            }
            else if (cardType == DeckCard.CardType.TerrorDemand)
            {
                switch (selectedCardId)
                {
                    case TerrorDemandCardDictionary.NEW_SUIT_27_CARD_ID:
                        yield return StartCoroutine(ConcedeTerrorDemandNewSuit(selectedCardId));
                        break;
                    case TerrorDemandCardDictionary.COMPANY_DOCUMENTS_28_CARD_ID:
                        yield return StartCoroutine(ConcedeTerrorDemandCompanyDocs(selectedCardId));
                        break;
                    // These two terror demand ids are written as literal numbers instead of
                    // dictionary constants. They lead to the vest and informant handlers.
                    case 30:
                        yield return StartCoroutine(ConcedeTerrorDemandBulletproofVests(selectedCardId));
                        break;
                    case 31:
                        yield return StartCoroutine(ConcedeTerrorDemandNameInformant(selectedCardId));
                        break;
                    case TerrorDemandCardDictionary.MEDIA_COVERAGE_19_CARD_ID:
                        yield return StartCoroutine(ConcedeTerrorDemandMediaCovereage(selectedCardId));
                        break;
                    case TerrorDemandCardDictionary.WATER_20_CARD_ID:
                        yield return StartCoroutine(ConcedeTerrorDemandWater(selectedCardId));
                        break;
                    case TerrorDemandCardDictionary.FOOD_21_CARD_ID:
                        // The food handler takes no card id, just like the secret passage escape
                        // handler above.
                        yield return StartCoroutine(ConcedeTerrorDemandFood());
                        break;
                    case TerrorDemandCardDictionary.REFUEL_42_CARD_ID:
                        yield return StartCoroutine(ConcedeTerrorDemandRefuel(selectedCardId));
                        break;
                    
                }

            }
        }
        // The recommendation is skipped once the conversation or the game has ended, and while the
        // selection panel is still open, for example after a refused concession.
        if (gameState != GameStates.EndOfConversation && gameState != GameStates.GameOver && !cardSelectionPanel.activeInHierarchy)
        {
            UnityEngine.Debug.Log("Getting tutorial cardplay recommendation 1");
            yield return StartCoroutine(TutorialGetRecommendationForCardPlay(tutorialThreatRollFailed));
        }
    }

    /// <summary>
    /// Resolves the choice shown when the Speedboat escape demand is revealed. The first option
    /// swaps the demand for the "Speedboat with explosives" escape demand. The second plays a
    /// "Speedboat" conversation card once and then removes it from the game.
    /// </summary>
    public IEnumerator RevealSpeedboatDemand(int demandCardId)
    {
        cardSelectionPanel.GetComponent<CardSelectionPanel>().DeleteAllCards();
        cardSelectionPanel.GetComponent<CardSelectionPanel>().AddCard(DecisionCardDictionary.SPEEDBOAT_CHOICE_FIRST_ID, DeckCard.CardType.Decision, true, false);
        cardSelectionPanel.GetComponent<CardSelectionPanel>().AddCard(DecisionCardDictionary.SPEEDBOAT_CHOICE_FIRST_ID + 1, DeckCard.CardType.Decision, true, false);
        cardSelectionPanel.GetComponent<CardSelectionPanel>().SetTitle("Select Speedboat Option");
        cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowDialog(CardSelectionPanel.DialogModes.Decision);

        // Polls each frame until the player picks one of the two decision cards.
        while (cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId == -1)
        {
            yield return null;
        }
        cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();

        // Only the first decision id selects the swap. Any other selection takes the
        // conversation-card branch.
        if (cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId == DecisionCardDictionary.SPEEDBOAT_CHOICE_FIRST_ID)
        {
            // The plain Speedboat demand is moved out of the escape demand deck before its
            // replacement arrives.
            yield return StartCoroutine(escapeDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(demandCardId, true, true, true));
            int newSpeedboatCardId = escapeDemandDictionary.GetComponent<EscapeDemandCardDictionary>().GetCardIdForName("Speedboat with explosives");
            // -1 means the rigged speedboat name is not in the escape dictionary, and it is
            // treated as fatal.
            if (newSpeedboatCardId == -1)
            {
                throw new Exception("Unable to find rigged speedboat escape demand card");
            }
            // The new demand is added to the master escape deck, and that deck's top card is then
            // moved into its child deck.
            masterEscapeDemandDeck.GetComponent<MasterEscapeDemandDeck>().AddCard(newSpeedboatCardId, true);
            yield return StartCoroutine(masterEscapeDemandDeck.GetComponent<MasterEscapeDemandDeck>().MoveTopToChildDeck(true, true));
        
        }
        else
        {
            int newSpeedboatCardId = conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>().GetCardIdForName("Speedboat");
            masterConversationDeck.GetComponent<MasterConversationDeck>().AddCard(newSpeedboatCardId, true);
            
            // The card goes to the played pile before it is played, and straight after resolving
            // it is moved to the removed pile. It never reaches the player's hand.
            yield return StartCoroutine(masterConversationDeck.GetComponent<MasterConversationDeck>().MoveCardToDeck(newSpeedboatCardId, playedCardsDeck, true, true, false));
            yield return StartCoroutine(PlayConversationCard(newSpeedboatCardId, true, false));
            yield return StartCoroutine(playedCardsDeck.GetComponent<PlayedCardsDeck>().MoveCardToDeck(newSpeedboatCardId, removedCardsDeck, true, true, true));
            

        }
    }

    /// <summary>
    /// Counts calls to RevealDemand. It is increased even when there is no unrevealed demand to
    /// flip.
    /// </summary>
    public int revealedDemandsCnt = 0;
    /// <summary>
    /// Reveals one face-down demand. If more than one is hidden, the player chooses in the
    /// selection panel; if exactly one is hidden, it is flipped at once; if none are, nothing is
    /// flipped. Card-specific follow-ups come next, then the Donna achievement check and tutorial
    /// lessons. Buttons are disabled for the whole sequence.
    /// </summary>
    public IEnumerator RevealDemand()
    {
        DisableButtons();
        revealedDemandsCnt++;

        GameControl.Demand[] demands = GetUnrevealedDemands();
        DeckCard.CardType cardType = DeckCard.CardType.Other;
        // The three cases are: more than one demand (the player chooses), exactly one (flipped
        // automatically), and zero (falls through to the achievement and tutorial checks only).
        if (demands.Length >1)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().DeleteAllCards();
            for (int a = 0; a < demands.Length; a++)
            {
                // The card type is reset for each demand. Anything that is neither Major nor
                // Escape is listed as Other.
                cardType = DeckCard.CardType.Other;
                if (demands[a].demandType == GameControl.Demand.DemandTypes.Major)
                {
                    cardType = DeckCard.CardType.MajorDemand;
                }
                else if (demands[a].demandType == GameControl.Demand.DemandTypes.Escape)
                {
                    cardType = DeckCard.CardType.EscapeDemand;
                }
                cardSelectionPanel.GetComponent<CardSelectionPanel>().AddCard(demands[a].cardId, cardType, false, false);
            }
            cardSelectionPanel.GetComponent<CardSelectionPanel>().SetTitle("Select Demand To Reveal");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowDialog(CardSelectionPanel.DialogModes.DemandsReveal);

            while (cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId == -1)
            {
                yield return null;
            }
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();

            int selectedCardId = cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId;
            // The type comes from the panel's record of the clicked card, not from the loop above.
            cardType = cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardType;


            if (tutorialRulesExplanationsEnabled)
            {
                if (!GetComponent<TutorialAdviceScripted>().demandLessonTaught || tutorialReviewBasicMaterial)
                {
                    // This runs before the flip below, so an empty revealed list means this is the
                    // first demand revealed in this conversation.
                    if (GetRevealedDemands().Length == 0)
                    {
                        yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section13_1));
                    }
                }
            }

            if (cardType == DeckCard.CardType.EscapeDemand)
            {
                escapeDemandDeck.GetComponent<EscapeDemandDeck>().Reveal(selectedCardId);
                // Waiting for the flip sound's length lets the flip finish before the next dialog
                // appears.
                yield return new WaitForSeconds(effectsAudio.GetComponent<SoundAudio>().GetClip(SoundAudio.Sounds.CardFlip).length);
            }
            else if (cardType == DeckCard.CardType.MajorDemand)
            {
                majorDemandDeck.GetComponent<MajorDemandDeck>().Reveal(selectedCardId);
                yield return new WaitForSeconds(effectsAudio.GetComponent<SoundAudio>().GetClip(SoundAudio.Sounds.CardFlip).length);
                // If refuel was conceded earlier, the Faster Bus demand is removed as soon as it
                // is revealed.
                if (majorDemandDictionary.GetComponent<MajorDemandCardDictionary>().GetCardName(selectedCardId) == "I Need A Faster Bus" && terrorDemandRefuelConceded)
                {
                    cardRemovedNotify.GetComponent<CardRemovedNotify>().ShowDialog(selectedCardId, DeckCard.CardType.MajorDemand);
                    while (cardRemovedNotify.activeInHierarchy)
                    {
                        yield return null;
                    }
                    yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(selectedCardId, true, true, true));
                }
                else if (majorDemandDictionary.GetComponent<MajorDemandCardDictionary>().GetCardName(selectedCardId) == "Open The Border")
                {
                    // Open The Border is matched by name on the major demand card and then handed
                    // to a coroutine that moves it among the escape demands.
                    yield return StartCoroutine(MoveOpenTheBorderToEscapeDeamnds());
                }
            }

            // The reveal dialog is shown after the removal or move steps above, and the code waits
            // for it to close before any chained effect starts.
            revealDemandDialog.GetComponent<RevealDemandDialog>().ShowDialog(selectedCardId, cardType, tutorialPlayAdviceEnabled);
            while (revealDemandDialog.activeInHierarchy)
            {
                yield return null;
            }

            // The speedboat choice comes only after the reveal dialog closes.
            if (cardType == DeckCard.CardType.EscapeDemand && escapeDemandDictionary.GetComponent<EscapeDemandCardDictionary>().GetCardName(selectedCardId) == "Speedboat")
            {
                yield return StartCoroutine(RevealSpeedboatDemand(selectedCardId));
            }
            // Revenge is conceded automatically after a fixed 2-second pause. Here it is matched
            // by id; in the single-demand branch it is matched by name.
            if (cardType == DeckCard.CardType.MajorDemand && selectedCardId == MajorDemandCardDictionary.REVENGE_10_CARD_ID)
            {
                yield return new WaitForSeconds(2f);
                yield return StartCoroutine(ConcedeMajorDemandRevenge(MajorDemandCardDictionary.REVENGE_10_CARD_ID));
                
            }
        }
        else if(demands.Length == 1)
        {
            if (demands[0].demandType == GameControl.Demand.DemandTypes.Escape)
            {

                // With a single candidate, Reveal takes no id and returns the id of the card it
                // flipped.
                int demandCardId = escapeDemandDeck.GetComponent<EscapeDemandDeck>().Reveal();
                yield return new WaitForSeconds(effectsAudio.GetComponent<SoundAudio>().GetClip(SoundAudio.Sounds.CardFlip).length);
                revealDemandDialog.GetComponent<RevealDemandDialog>().ShowDialog(demandCardId, DeckCard.CardType.EscapeDemand, tutorialPlayAdviceEnabled);
                while (revealDemandDialog.activeInHierarchy)
                {
                    yield return null;
                }

                if (escapeDemandDictionary.GetComponent<EscapeDemandCardDictionary>().GetCardName(demandCardId) == "Speedboat")
                {
                    yield return StartCoroutine(RevealSpeedboatDemand(demandCardId));
                }
            }
            else if (demands[0].demandType == GameControl.Demand.DemandTypes.Major)
            {
                
                int demandCardId = majorDemandDeck.GetComponent<MajorDemandDeck>().Reveal();
                yield return new WaitForSeconds(effectsAudio.GetComponent<SoundAudio>().GetClip(SoundAudio.Sounds.CardFlip).length);
                revealDemandDialog.GetComponent<RevealDemandDialog>().ShowDialog(demandCardId, DeckCard.CardType.MajorDemand, tutorialPlayAdviceEnabled);
                while (revealDemandDialog.activeInHierarchy)
                {
                    yield return null;
                }

                // The checks below form an else-if chain on the revealed card. The Open The Border
                // check after it is a separate if.
                if (majorDemandDictionary.GetComponent<MajorDemandCardDictionary>().GetCardName(demandCardId) == "Revenge!")
                {
                    yield return new WaitForSeconds(2f);
                    yield return StartCoroutine(ConcedeMajorDemandRevenge(demandCardId));

                }
                else if (demandCardId == MajorDemandCardDictionary.GENDER_AND_FAIRNESS_PLEDGE_14_CARD_ID)
                {

                    // Demands 14 and 15 cancel each other. Revealing one removes the other, but
                    // only if the other is already showing its face. If the other is face down or
                    // absent, it stays.
                    GameObject card15 = majorDemandDeck.GetComponent<Deck>().GetCardForId(MajorDemandCardDictionary.GET_TO_THE_BOTTOM_OF_THIS_15_CARD_ID);
                    if (card15 != null)
                    {
                        if (card15.GetComponent<MajorDemandDeckCard>().display == DeckCard.DisplayType.Face)
                        {
                            yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(MajorDemandCardDictionary.GET_TO_THE_BOTTOM_OF_THIS_15_CARD_ID, true, true, true));

                        }

                    }

                }
                else if (demandCardId == MajorDemandCardDictionary.GET_TO_THE_BOTTOM_OF_THIS_15_CARD_ID)
                {
                    GameObject card14 = majorDemandDeck.GetComponent<Deck>().GetCardForId(MajorDemandCardDictionary.GENDER_AND_FAIRNESS_PLEDGE_14_CARD_ID);
                    if (card14 != null)
                    {
                        if (card14.GetComponent<MajorDemandDeckCard>().display == DeckCard.DisplayType.Face)
                        {
                            yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(MajorDemandCardDictionary.GENDER_AND_FAIRNESS_PLEDGE_14_CARD_ID, true, true, true));

                        }

                    }

                }
                else if (majorDemandDictionary.GetComponent<MajorDemandCardDictionary>().GetCardName(demandCardId) == "I Need A Faster Bus" && terrorDemandRefuelConceded)
                {
                    cardRemovedNotify.GetComponent<CardRemovedNotify>().ShowDialog(demandCardId, DeckCard.CardType.MajorDemand);
                    while (cardRemovedNotify.activeInHierarchy)
                    {
                        yield return null;
                    }
                    yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(demandCardId, true, true, true));
                }

                if (majorDemandDictionary.GetComponent<MajorDemandCardDictionary>().GetCardName(demandCardId) == "Open The Border")
                {
                    yield return StartCoroutine(MoveOpenTheBorderToEscapeDeamnds());
                }
            }
        }


        // The Donna achievement needs every demand revealed during the first conversation
        // (convCount 1) and is awarded at most once, because the obtained flag is checked.
        if (activeVillain == GameSettings.VillainIds.Donna && GetUnrevealedDemands().Length == 0 && convCount==1 && !GetComponent<AchievementSystem>().donnaBothDemandsRevealedObtained)
        {
            yield return StartCoroutine(GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.DonnaBothDemandsRevealed));
        }

        // The list is read after the reveal, so its length counts the demand just flipped.
        GameControl.Demand[] revealedDemands = GetRevealedDemands();
        if (tutorialRulesExplanationsEnabled && tutorialReviewBasicMaterial)
        {
            
            if (revealedDemands.Length == 1)
            {
                // When the only revealed demand is Secret Passage, its own lesson is shown instead
                // of the concede lesson, and the shown flag stays false.
                if (revealedDemands[0].demandType == GameControl.Demand.DemandTypes.Escape && escapeDemandDictionary.GetComponent<EscapeDemandCardDictionary>().GetCardName(revealedDemands[0].cardId) == "Secret Passage")
                {
                    //Special message for Secret passage if this is the one a player has revealed
                    yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section17_1));
                }
                else
                {
                    yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section14_1));
                    tutorialDemandConcedeLessonShown = true;
                }
            }
            else if (revealedDemands.Length == 2 && !tutorialDemandConcedeLessonShown)
            {
                yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section14_1));
                tutorialDemandConcedeLessonShown = true;
            }
        }

        // Restores the buttons disabled at the start.
        EnableButtons();
    }


    /// <summary>
    /// Only sets a flag that roll code elsewhere reads. The single yield just makes this usable as
    /// a coroutine.
    /// </summary>
    public IEnumerator ImproveNextRoll()
    {
        improveNextRoll = true;
        yield return null;
    }
 
    
 
    /// <summary>
    /// Same as ImproveNextRoll, but it sets the flag for all next rolls.
    /// </summary>
    public IEnumerator ImproveAllNextRoll()
    {
        improveAllNextRolls = true;
        yield return null;
    }

    /// <summary>
    /// Adjustments add up until consumed. Example: calls with +1 and then -2 leave
    /// changeDiceNextRoll true and an amount of -1.
    /// </summary>
    public IEnumerator ChangeDiceForNextRoll(int amount)
    {
        UnityEngine.Debug.Log("Executing ChangeDiceForNextRoll() - amount = " + amount);
        changeDiceNextRoll = true;
        changeDiceNextRollAmount += amount;
        yield return null;
    }

    /// <summary>
    /// Accumulates into the all-rolls amount the same way. Example: two calls with +1 give an
    /// amount of 2.
    /// </summary>
    public IEnumerator ChangeDiceForAllNextRoll(int amount)
    {
        UnityEngine.Debug.Log("Executing ChangeDiceForAllNextRoll() - amount = "+amount);
        changeDiceAllNextRoll = true;
        changeDiceAllNextRollAmount += amount;
        
        yield return null;
    }

    /// <summary>
    /// Shows the removal notice, waits for it to close, and then moves the card from the played
    /// pile to the removed pile. The card is expected to be in the played pile.
    /// </summary>
    public IEnumerator DeleteCard(int cardId, DeckCard.CardType cardType)
    {
        UnityEngine.Debug.Log("Executing DeleteCard()");
        cardRemovedNotify.GetComponent<CardRemovedNotify>().ShowDialog(cardId, cardType);
        while (cardRemovedNotify.activeInHierarchy)
        {
            yield return null;
        }
        yield return StartCoroutine(playedCardsDeck.GetComponent<PlayedCardsDeck>().MoveCardToDeck(cardId, removedCardsDeck, true, true, true));
    }

    /// <summary>
    /// Lets the player pick a purchasable card to remove from the game. The buy-board counters are
    /// first copied from the main board, and the camera moves to the purchase area and back when
    /// done.
    /// </summary>
    public IEnumerator RemoveAvailableCardFromGame()
    {
        DisableUserActions();
        // Each buy-board counter is set in turn from the matching main-board value, so the
        // purchase view shows the current numbers.
        yield return StartCoroutine(buyBoardHeldHostagesCounter.GetComponent<Counter>().SetValue(GetHeldHostageCount(false)));
        yield return StartCoroutine(buyBoardKilledHostagesCounter.GetComponent<Counter>().SetValue(killedHostageCounter.GetComponent<Counter>().GetValue()));
        yield return StartCoroutine(buyBoardEscapedHostagesCounter.GetComponent<Counter>().SetValue(escapedHostageCounter.GetComponent<Counter>().GetValue()));
        yield return StartCoroutine(buyBoardThreatCounter.GetComponent<Counter>().SetValue(threatCounter.GetComponent<Counter>().GetValue()));
        yield return StartCoroutine(buyBoardConversationPointCounter.GetComponent<Counter>().SetValue(conversationCounter.GetComponent<Counter>().GetValue()));

        mainCamera.GetComponent<CameraControl>().MoveToCardPurchase();
        // Masks the purchase cards that fall below a threshold of 5.
        availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().MaskCardsBelowThreshold(5);

        dontThinkAboutItDialog.SetActive(true);
        while (dontThinkAboutItDialog.activeInHierarchy)
        {
            yield return null;
        }

        // The top of the purchased-cards deck is taken as the card to remove, so the dialog's
        // selection has to end up there.
        int cardId = purchasedCardsDeck.GetComponent<Deck>().GetTopCard().cardId;

        cardRemovedNotify.GetComponent<CardRemovedNotify>().ShowDialog(cardId, DeckCard.CardType.Conversation);
        while (cardRemovedNotify.activeInHierarchy)
        {
            yield return null;
        }
        // Moves that single top card to the removed pile after the notice closes.
        yield return StartCoroutine(purchasedCardsDeck.GetComponent<Deck>().MoveToDeck(1, removedCardsDeck, true, true));



        mainCamera.GetComponent<CameraControl>().MoveToMainBoard();
    }

    /// <summary>
    /// Applies the company-documents effect. The player discards cards through the dialog, and then
    /// the same number of cards is taken from the top of the played pile and removed from the game,
    /// each with its own notice.
    /// </summary>
    public IEnumerator DoCompanyDocumentDemandEffect()
    {
        DisableUserActions();
        // The pending flag is cleared first, so this effect runs only once per concession.
        terrorDemandDocumentsConceded = false;
        playerHandGO.GetComponent<PlayerHand>().EnableMovement();
        companyDocumentsDialog.SetActive(true);
        while (companyDocumentsDialog.activeInHierarchy)
        {
            yield return null;
        }
        // Example: if the dialog reports 2 discards, the top played card is removed, and then the
        // next one, which is the new top, is removed as well.
        for (int a = 0; a < companyDocumentsDialog.GetComponent<CompanyDocumentsDialog>().cardsDiscarded; a++)
        {
            int cardId = playedCardsDeck.GetComponent<Deck>().GetTopCard().cardId;

            cardRemovedNotify.GetComponent<CardRemovedNotify>().ShowDialog(cardId, DeckCard.CardType.Conversation);
            while (cardRemovedNotify.activeInHierarchy)
            {
                yield return null;
            }
            yield return StartCoroutine(playedCardsDeck.GetComponent<Deck>().MoveToDeck(1, removedCardsDeck, true, true));
        }
    }

    /// <summary>
    /// Lets the player drag a conversation card out of hand while the dialog is open, then sends
    /// every card in the played pile to its child deck.
    /// </summary>
    public IEnumerator RemoveConvCardFromHand()
    {
        playerHandGO.GetComponent<PlayerHand>().EnableMovement();
        screwThatDialog.SetActive(true);
        while (screwThatDialog.activeInHierarchy)
        {
            yield return null;
        }
        yield return StartCoroutine(playedCardsDeck.GetComponent<PlayedCardsDeck>().MoveAllToChildDeck(true, true));
    }

    /// <summary>
    /// True from a refuel concession onward. While true, refuel cannot be conceded again.
    /// </summary>
    public bool gonzalosBusMoving = false;
}
