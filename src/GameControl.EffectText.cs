/*
 * Builds the text that tells the player what a conversation, escape demand, terror or pivotal
 * event card will do, or did after the dice were rolled. It also decides whether the conversation
 * phase is over. The builders read live state to choose their wording: dice, counters, the terror
 * deck, the player's hand, the demand decks and the concession flags. GetTerrorResultsAsText and
 * GetConversationResultsAsText are the entry points; they choose a builder by card type or by
 * success count, and GetConversationEffectAsString renders every single conversation effect.
 * Builders that take beforeRolls describe what may happen while it is set, and read the successes
 * or the first die's face once it is cleared, so the dice must already hold the current roll.
 * CheckForEndOfConversation uses CanDemandsBeConceded to decide whether to end the conversation or
 * run the tutorial steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Demand = GameControl.Demand;

public partial class GameControl : MonoBehaviour {

    /// <summary>
    /// Returns true once any revealed demand is both marked concedable in its own card dictionary
    /// and affordable with the current conversation points plus buyYouMoreTimeDemandBonus. Escape
    /// and major demands use IsConcedable and terror demands use IsConcedableDemand. With no
    /// revealed demands the loop never runs and the result is false. Example: 3 points, a bonus of
    /// 1 and a cost of 4 give 3 + 1 &gt;= 4, so that demand qualifies.
    /// </summary>
    public bool CanDemandsBeConceded()
    {
        bool bRetVal = false;
        // Read once before the loop, so every demand is compared against the same point total.
        int iConversationPoints = conversationCounter.GetComponent<Counter>().GetValue();

        Demand[] demands = GetRevealedDemands();
        // The !bRetVal test stops the scan at the first demand that qualifies; later demands are
        // not checked.
        for (int i = 0; i < demands.Length && !bRetVal; i++)
        {
            int demandId = demands[i].cardId;

            if (demands[i].demandType == Demand.DemandTypes.Escape)
            {
                if (escapeDemandDictionary.GetComponent<EscapeDemandCardDictionary>().IsConcedable(demandId) &&
                    (iConversationPoints + buyYouMoreTimeDemandBonus) >= escapeDemandDictionary.GetComponent<EscapeDemandCardDictionary>().GetCost(demandId))
                {
                    bRetVal = true;
                }
            }
            else if (demands[i].demandType == Demand.DemandTypes.Major)
            {
                if (majorDemandDictionary.GetComponent<MajorDemandCardDictionary>().IsConcedable(demandId) &&
                    (iConversationPoints + buyYouMoreTimeDemandBonus) >= majorDemandDictionary.GetComponent<MajorDemandCardDictionary>().GetCost(demandId))
                {
                    bRetVal = true;
                }
            }
            else if (demands[i].demandType == Demand.DemandTypes.Terror &&
                    terrorDictionary.GetComponent<TerrorCardDictionary>().IsConcedableDemand(demandId) &&
                    (iConversationPoints + buyYouMoreTimeDemandBonus) >= terrorDictionary.GetComponent<TerrorCardDictionary>().GetCost(demandId))
            {
                bRetVal = true;
            }
        }

        return bRetVal;
    }
    
    /// <summary>
    /// This only acts in the Conversation state. The conversation ends when the hand is empty and
    /// nothing can be conceded, unless the terror deck is empty and cards can still be bought.
    /// Otherwise the tutorial steps run.
    /// </summary>
    IEnumerator CheckForEndOfConversation()
    {
        // Outside the Conversation state the coroutine finishes at once, without starting any
        // other coroutine.
        if (gameState == GameStates.Conversation)
        {
            if (playerHandGO.GetComponent<PlayerHand>().cardCount == 0 && !CanDemandsBeConceded())
            {
                // If this test fails, control falls through to the tutorial steps below, the same
                // path taken when the hand still holds cards or a demand can be conceded.
                if ((terrorDeck.GetComponent<Deck>().cardCount > 0 || !CanPurchaseCards()))
                {
                    // The yield break that follows makes sure the tutorial steps do not run after
                    // the conversation has been ended.
                    yield return StartCoroutine(EndConversation(false, false, -1));
                    yield break;
                }
            }
           
          
            Debug.Log("Getting tutorial cardplay recommendation 4");
            // The special-effect coroutine is awaited to completion before the tutorial
            // recommendation starts, so the two never overlap; tutorialThreatRollFailed is passed
            // through unchanged.
            yield return StartCoroutine(ConnorOgdenSpecialEffect());
              yield return StartCoroutine(TutorialGetRecommendationForCardPlay(tutorialThreatRollFailed));

            
          }
    }
    
    /// <summary>
    /// Turns one conversation card effect into a sentence, using effect.num as the amount and
    /// singular wording when num is 1. Some texts depend on live state: AddRedCards checks the
    /// terror deck, SkipRedCard and StopBus can add a cancellation note, and AbductorEliminated
    /// reads dolphAngrySniper. An effect with no case here yields an empty string. Example: ConvUp
    /// with num 3 gives "You gain 3 conversation points".
    /// </summary>
    public string GetConversationEffectAsString(ConversationCardEffect effect)
    {
        string retVal = string.Empty;

        // Each case appends to the still-empty retVal, so the result is one sentence, or two where
        // a note follows.
        switch (effect.effect)
        {
            case ConversationCardEffect.ConversationEffects.ThreatUp:
                retVal += "Threat will increase by " + effect.num;
                break;
            case ConversationCardEffect.ConversationEffects.ThreatDown:
                retVal += "Threat will decrease by " + effect.num;
                break;
            case ConversationCardEffect.ConversationEffects.ConvUp:
                if (effect.num == 1)
                {
                    retVal += "You gain 1 conversation point";
                }
                else
                {
                    retVal += "You gain " + effect.num + " conversation points";
                }
                break;
            case ConversationCardEffect.ConversationEffects.ConvDown:
                if (effect.num == 1)
                {
                    retVal += "You lose 1 conversation point";
                }
                else
                {
                    retVal += "You lose " + effect.num + " conversation points";
                }
                break;
            case ConversationCardEffect.ConversationEffects.RevealDemand:
                retVal += "You may reveal one of the abductor's demands";
                break;
            case ConversationCardEffect.ConversationEffects.EndConv:
                retVal += "This conversation ends";
                break;
            case ConversationCardEffect.ConversationEffects.ImproveNextRoll:
                retVal += "The odds of success on the next roll increases";
                break;
            case ConversationCardEffect.ConversationEffects.ImproveAllNext:
                retVal += "The odds of success on all rolls in this conversation increases";
                break;
            case ConversationCardEffect.ConversationEffects.HostageEscape:
                if (effect.num == 1)
                {
                    retVal += "A hostage is rescued";
                }
                else
                {
                    retVal += effect.num + " hostages are rescued";
                }
                break;
            case ConversationCardEffect.ConversationEffects.HostageKill:
                if (effect.num == 1)
                {
                    retVal += "A hostage is killed";
                }
                else
                {
                    retVal += effect.num + " hostages are killed";
                }
                break;
            case ConversationCardEffect.ConversationEffects.AddDiceToNext:
                if (effect.num == 1)
                {
                    retVal += "An extra die on the next roll";
                }
                else
                {
                    retVal += effect.num + " extra dice on the next roll";
                }
                break;
            case ConversationCardEffect.ConversationEffects.RemoveDiceFromNext:
                if (effect.num == 1)
                {
                    retVal += "One less die on the next roll";
                }
                else
                {
                    retVal += effect.num + " less dice on the next roll";
                }
                break;
            case ConversationCardEffect.ConversationEffects.AddDiceToAllNext:
                if (effect.num == 1)
                {
                    retVal += "An extra die for all rolls in this conversation";
                }
                else
                {
                    retVal += effect.num + " extra dice for all rolls in this conversation";
                }
                break;
            case ConversationCardEffect.ConversationEffects.DeleteCard:
                retVal += "This conversation card will be removed from the game";
                break;
            case ConversationCardEffect.ConversationEffects.AbductorEliminated:
                // This flag only changes which target the sentence names.
                if (!dolphAngrySniper)
                {
                    retVal += "The abductor is eliminated";
                }
                else
                {
                    retVal += "Dolph is eliminated";
                }
                break;
            case ConversationCardEffect.ConversationEffects.AbductorEscapes:
                retVal += "The abductor escapes";
                break;
            case ConversationCardEffect.ConversationEffects.AddRedCards:
                // With an empty terror deck the text reports the event as cancelled and num is not
                // read.
                if (terrorDeck.GetComponent<Deck>().cardCount >= 1)
                {
                    // Only num 1 gets the single-card text; every other value is shown with the
                    // two-card wording.
                    if (effect.num == 1)
                    {
                        retVal += "One Red Terror card will be added to the Terror deck.";
                    }
                    else
                    {
                        retVal += "Two Red Terror cards will be added to the Terror deck.";
                    }
                }
                else
                {
                    retVal += "The Pivotal Event has already been played. Event is cancelled.";
                }
                break;
            case ConversationCardEffect.ConversationEffects.DemandConcedeBonus:
                retVal += "All demands cost " + effect.num + " less to concede during this conversation.";
                break;
            case ConversationCardEffect.ConversationEffects.RemoveInternalInfluence:
                retVal += "All Internal Influence cards are removed from the game.";
                break;
            case ConversationCardEffect.ConversationEffects.SkipRedCard:
                retVal += "One red terror card will be played face down.\n";
                // The first sentence is kept in every case. With fewer than 2 cards in the terror
                // deck the cancellation note is added after it, so these texts report a count of 1
                // as no red cards left.
                if (terrorDeck.GetComponent<Deck>().cardCount < 2)
                {
                    retVal += "There are no Red Terror cards left. Event is cancelled.";
                }
                break;
            case ConversationCardEffect.ConversationEffects.DiscardLocation:
                retVal += "The current bus location will no longer have any effect.";
                break;
            case ConversationCardEffect.ConversationEffects.StopBus:
                retVal += "You have the option of forcing the bus to stop.\n";

                // When the bus-moving flag is false, the not-applicable note is added after the
                // option text rather than replacing it.
                if (!gonzalosBusMoving)
                {
                    retVal += "The bus is already stopped. Effect is not applicable.";
                }
                break;
        }

        return retVal;
    }

    /// <summary>
    /// Describes the outcome of an escape demand roll. Only the card id equal to
    /// SECRET_PASSAGE_04_CARD_ID produces text; every other id returns an empty string. Successes
    /// are counted from the current dice, with the improvement applied if either improve flag is
    /// set.
    /// </summary>
    public string GetEscapeDemandResultsAsText(int cardId)
    {
        string retVal = string.Empty;

        int successes = 0;

        if (cardId == EscapeDemandCardDictionary.SECRET_PASSAGE_04_CARD_ID)
        {
            successes = dice.GetComponent<Dice>().GetSuccesses(improveNextRoll || improveAllNextRolls);

            retVal = "Secret Passage:\n\nThe abductor is attempting to find a secret way out.\n\n";

            // One success is enough to stop the abductor; only 0 successes gives the succeed text.
            if (successes >= 1)
            {
                retVal += "The abductor has failed.";
            }
            else
            {
                retVal += "The abductor will succeed.";
            }
        }

        return retVal;
    }

    /// <summary>
    /// Describes a terror card by id, either as a preview (beforeRolls true) or as the outcome
    /// after the roll (beforeRolls false). The effect, amount and penalty flag come from the terror
    /// card dictionary. Each case then checks the deck, the hostage counters, the threat, the hand
    /// or the first die to choose the wording. Several cases add a second line about the
    /// unrevealed-demand threat penalty or an extra Red Terror card. Effects with no case give an
    /// empty string.
    /// </summary>
    public string GetTerrorEffectAsString(int cardId, bool beforeRolls)
    {
        string retVal = string.Empty;

        int successes = 0;

        // Before the roll successes stay 0; after it, either improve flag makes GetSuccesses count
        // with the improvement.
        if (!beforeRolls)
        {
            successes = dice.GetComponent<Dice>().GetSuccesses(improveNextRoll || improveAllNextRolls);
        }

        TerrorCardDictionary terrorDict = terrorDictionary.GetComponent<TerrorCardDictionary>();
        // num is read here, but the HostagesOnMySide case overwrites it.
        TerrorCard.TerrorCardEffects terrorEffect = terrorDict.GetTerrorEffect(cardId);
        int num = terrorDict.GetNum(cardId);
        // Only the ThreatUp case reads this flag. HostageKill, PossibleHostageKill and
        // RemoveInternalInfluenceCard add the unrevealed-demand line without checking it.
        bool unrevealedDemandPenalty = terrorDict.GetUnrevealedDemandPenalty(cardId);

        switch (terrorEffect)
        {
            case TerrorCard.TerrorCardEffects.HostageKill:
                if (num > 1)
                {
                    retVal += "The abductor kills " + num + " hostages.\n";
                }
                else
                {
                    retVal += "The abductor kills 1 hostage.\n";
                }

                // The extra threat line applies when either the major or the escape demand deck
                // still has an unrevealed demand; the penalty is reported as avoided only when
                // both report all revealed.
                if (!majorDemandDeck.GetComponent<MajorDemandDeck>().AllDemandsRevealed() || !escapeDemandDeck.GetComponent<EscapeDemandDeck>().AllDemandsRevealed())
                {
                    retVal += "Threat will increase by 1 due to unrevealed demands.";
                }
                else
                {
                    retVal += "All demands have been revealed. Additional penalty avoided.";
                }
                break;
            case TerrorCard.TerrorCardEffects.ThreatUp:
                retVal += "Threat will increase by " + num + ".\n";

                if(unrevealedDemandPenalty)
                {
                    if (!majorDemandDeck.GetComponent<MajorDemandDeck>().AllDemandsRevealed() || !escapeDemandDeck.GetComponent<EscapeDemandDeck>().AllDemandsRevealed())
                    {
                        retVal += "Threat will increase by 1 due to unrevealed demands.";
                    }
                    else
                    {
                        retVal += "All demands have been revealed. Additional penalty avoided.";
                    }
                }
                break;
            case TerrorCard.TerrorCardEffects.DiscardHalfTerrorDeck:
                // The deck count is reduced by one and floored at 0 before the comparison.
                // Example: 3 cards give 2 and the two-choice text, 2 cards give 1 and the too-few
                // text, and 1 or 0 cards give 0 and the none-left text.
                int numOfCardsLeft = Mathf.Max(terrorDeck.GetComponent<TerrorDeck>().cardCount - 1, 0);

                if (numOfCardsLeft >= 2)
                {
                    retVal = "Discarding Red Terror cards.\n";
                    retVal += "You will be given two choices in resolving this event.\n";
                }
                else if (numOfCardsLeft == 1)
                {
                    retVal = "There are less than 2 Red Terror cards remaining. Event has no no effect.\n";
                }
                else
                {
                    retVal = "There are no Red Terror cards left. Event has no effect.\n";
                }
                break;
            case TerrorCard.TerrorCardEffects.HostageEscape:
                if (num > 1)
                {
                    retVal += "The abductor releases " + num + " hostages.\n";
                }
                else
                {
                    retVal += "The abductor releases 1 hostage.\n";
                }

                // The true count is checked first. By the messages, a true count of 0 means no
                // hostages at all, while a false count of 0 next to a nonzero true count means
                // every remaining hostage is sympathetic.
                if (GetHeldHostageCount(true) == 0)
                {
                    retVal += "There are no hostages left. Event has no effect.";
                }
                else if (GetHeldHostageCount(false) == 0)
                {
                    retVal += "All of the remaining hostages are sympathtic to Lt. Jackson. Event has no effect.";
                }
                    
                break;
            case TerrorCard.TerrorCardEffects.ShowOfFaith:
                if (num > 1)
                {
                    retVal += "The abductor releases " + num + " hostages.\n";
                }
                else
                {
                    retVal += "The abductor releases 1 hostage.\n";
                }

                // Unlike HostageEscape, only the count with the true argument is checked, so
                // sympathetic hostages do not cancel this release in the text.
                if (GetHeldHostageCount(true) == 0)
                {
                    retVal += "There are no hostages left. Event has no effect.";
                }
                break;
            case TerrorCard.TerrorCardEffects.HostageEscapeAttempt:
                // Before the roll, the warning lines are added only when heldHostageCounter is 0;
                // while hostages are held, only the opening sentence is shown.
                if (beforeRolls)
                {
                    retVal += "A hostage is attempting to escape!\n";

                    if (heldHostageCounter.GetComponent<Counter>().GetValue() == 0)
                    {
                        // With no held hostages, a StockholmSyndromeCounter of 0 leads to the
                        // deck-size check, and any other value gives the sympathetic-hostage
                        // warning.
                        if (GetComponent<StockholmSyndromeCounter>().GetValue() == 0)
                        {
                            // By the texts in this method, at least 2 cards are needed for a Red
                            // Terror card to remain to be drawn.
                            if (terrorDeck.GetComponent<Deck>().cardCount >= 2)
                            {
                                retVal += "There are no hostages left. You cannot capture the abductor and win the game on a Terror card. However, if you fail this roll an extra Red terror card will be drawn face-down.";
                            }
                            else
                            {
                                retVal += "There are no hostages and red Terror cards left. Event has no effect.";
                            }
                        }
                        else
                        {
                            retVal += "All of the remaining hostages are sympathetic to Lt. Jackson and will not escape. However, if you fail this roll, a hostage will be killed and you will lose the game.";
                        }
                    }
                }
                else
                {
                    // After the roll the outcome text replaces everything built so far; one
                    // success is enough.
                    if (successes >= 1)
                    {
                        retVal = "The escape attempt is successful!";
                    }
                    else
                    {
                        retVal = "The escape attempt is not successful.";
                    }
                }
                break;
            case TerrorCard.TerrorCardEffects.MoreHostages:
                if (beforeRolls)
                {
                    retVal += "The abductor takes more hostages.";
                }
                else
                {
                    // Only the first die is read. Faces 4 to 6 give 1 hostage, 2 or 3 give 2, and
                    // 1 gives 3; any other value adds no text. Example: a roll of 2 reports 2 more
                    // hostages.
                    switch (dice.GetComponent<Dice>().dice[0].GetComponent<Die>().currentValue)
                    {
                        case 6:
                        case 5:
                        case 4:
                            retVal += "The abductor has taken 1 more hostage.";
                            break;
                        case 3:
                        case 2:
                            retVal += "The abductor has taken 2 more hostages.";
                            break;
                        case 1:
                            retVal += "The abductor has taken 3 more hostages.";
                            break;
                    }
                }
                break;
            case TerrorCard.TerrorCardEffects.NextTerrorCard:
                // More than one card is needed; a count of 1 is reported as no red cards left, in
                // line with the other deck checks here.
                if (terrorDeck.GetComponent<Deck>().cardCount > 1)
                {
                    retVal += "An additional Terror card will be revealed.";
                }
                else
                {
                    retVal += "No Red Terror cards left. The effect is cancelled.";
                }
                break;
            case TerrorCard.TerrorCardEffects.PossibleHostageKill:
                // The preview is shown only before the roll while threat is below 6. At threat 6
                // or more the outcome branch runs even before the roll and reads the first die's
                // current face.
                if (beforeRolls && threatCounter.GetComponent<Counter>().GetValue() < 6)
                {
                    retVal += "The abductor considers killing a hostage.\n";

                    // A threat value of 0 is shown as S in this message, and the event is reported
                    // as cancelled.
                    if (threatCounter.GetComponent<Counter>().GetValue() == 0)
                    {
                        retVal += "Current threat is S - event cancelled.\n";
                    }
                }
                else
                {
                    int iThreatValue = threatCounter.GetComponent<Counter>().GetValue();
                    int iDiceRoll = dice.GetComponent<Dice>().dice[0].GetComponent<Die>().currentValue;

                    // A die at or below the threat value means a kill. Example: at threat 4 a roll
                    // of 3 kills and a roll of 5 does nothing; at threat 6 any face from 1 to 6
                    // kills.
                    if (iDiceRoll <= iThreatValue)
                    {
                        retVal += "The abductor kills one hostage.\n";
                    }
                    else
                    {
                        retVal += "The abductor does nothing.\n";
                    }

                    // The unrevealed-demand line is added whatever the die showed.
                    if (!majorDemandDeck.GetComponent<MajorDemandDeck>().AllDemandsRevealed() || !escapeDemandDeck.GetComponent<EscapeDemandDeck>().AllDemandsRevealed())
                    {
                        retVal += "Threat will increase by 1 due to unrevealed demands.";
                    }
                    else
                    {
                        retVal += "All demands have been revealed. Additional penalty avoided.";
                    }
                }
                break;
            case TerrorCard.TerrorCardEffects.ThreatToOrig:
                // While IsAbductorEliminated returns true, the 2nd In Command text replaces the
                // reset.
                if (!IsAbductorEliminated())
                {
                    retVal += "The threat returns to its original value.";
                }
                else
                {
                    retVal += "The 2nd In Command is active. Event has no effect.";
                }
                break;
            // All eight demand effects share one text; this method does not choose which demand is
            // revealed.
            case TerrorCard.TerrorCardEffects.MediaCoverage:
            case TerrorCard.TerrorCardEffects.Water:                
            case TerrorCard.TerrorCardEffects.Food:
            case TerrorCard.TerrorCardEffects.NewSuit:
            case TerrorCard.TerrorCardEffects.PublicizeDocuments:
            case TerrorCard.TerrorCardEffects.BulletproofVests:
            case TerrorCard.TerrorCardEffects.NameInformant:                
            case TerrorCard.TerrorCardEffects.Refuel:
                if (!IsAbductorEliminated())
                {
                    retVal += "The abductor reveals a new demand.";
                }
                else
                {
                    retVal += "The 2nd In Command is active and never makes demands.\nThe card will be removed.";
                }
                break;
            case TerrorCard.TerrorCardEffects.DumpAvailCard:
                retVal += "You must choose a card from the purchase screen to remove from the game.";
                break;
            case TerrorCard.TerrorCardEffects.DumpConvCard:
                // With an empty hand, the no-effect message is assigned instead of the return
                // instruction.
                if (playerHandGO.GetComponent<Deck>().cardCount > 0)
                {
                    retVal += "You must return one card from your hand to the purchase area.";
                }
                else
                {
                    retVal = "You have no cards in your hand. Event has no effect.";
                }
                break;
            case TerrorCard.TerrorCardEffects.PossibleCardDraw:
                if (beforeRolls)
                {                 
                    retVal += "The abductor considers giving you a bribe.\n";

                    // More than 5 cards cancels the event, 0 cards makes it succeed automatically,
                    // and 1 to 5 cards set the value the die must beat. Example: with 3 cards the
                    // text says a roll above 3 earns a free card.
                    if (playerHandGO.GetComponent<Deck>().cardCount > 5)
                    {
                        retVal += "You have 6 or more cards in your hand - event cancelled.\n";
                    }
                    else if (playerHandGO.GetComponent<Deck>().cardCount == 0)
                    {
                        retVal += "You have no cards in your hand - event will automatically succeed.\n";
                    }
                    else
                    {
                        retVal += "if the die roll is more than " + playerHandGO.GetComponent<Deck>().cardCount + " you will get a free card.";
                    }
                }
                else
                {
                    int iDiceRoll = dice.GetComponent<Dice>().dice[0].GetComponent<Die>().currentValue;

                    // The roll must be strictly greater than the hand size, and it also caps the
                    // cost: with 3 cards in hand, a roll of 5 allows a free card costing up to 5
                    // points.
                    if (iDiceRoll > playerHandGO.GetComponent<Deck>().cardCount)
                    {
                        retVal += "You may choose a free card costing up to " + iDiceRoll + " points.\n";
                    }
                    else
                    {
                        retVal += "The abductor does nothing.\n";
                    }
                }
                break;
            case TerrorCard.TerrorCardEffects.RemoveInternalInfluenceCard:
                // Internal influence cards from the hand, the played pile and the purchase area
                // are merged into one list; only its count is used here.
                var internalInfluenceCards = playerHandGO.GetComponent<Deck>().GetInternalInfluenceCards();
                internalInfluenceCards.AddRange(playedCardsDeck.GetComponent<Deck>().GetInternalInfluenceCards());
                internalInfluenceCards.AddRange(availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().GetInternalInfluenceCards());

                // If none exist anywhere, a hostage kill is described instead. The
                // unrevealed-demand line below is added in both cases.
                if (internalInfluenceCards.Count > 0)
                {
                    retVal += "You must remove an internal influence card from the game.\n";
                }
                else
                {
                    retVal += "The abductor kills one hostage.\n";
                }

                if (!majorDemandDeck.GetComponent<MajorDemandDeck>().AllDemandsRevealed() || !escapeDemandDeck.GetComponent<EscapeDemandDeck>().AllDemandsRevealed())
                {
                    retVal += "Threat will increase by 1 due to unrevealed demands.";
                }
                else
                {
                    retVal += "All demands have been revealed. Additional penalty avoided.";
                }
                break;
            case TerrorCard.TerrorCardEffects.DolphAngry:
                retVal += "Begin by choosing a Dolph is ANGRY Decide card.\n";

                // After the roll, the prompt is replaced by the failure text, and the discard hint
                // is added only while the hand holds at least one card. Before the roll, only the
                // prompt is shown.
                if (!beforeRolls)
                {
                    retVal = "You are not able to discard a conversation card costing 2 or more. Dolph is still angry";

                    if (playerHandGO.GetComponent<Deck>().cardCount > 0)
                    {
                        retVal += "\n\nYou may still discard up to 3 cards from your hand to lessen the effect.";
                    }
                }
                break;
            case TerrorCard.TerrorCardEffects.StockholmSyndrome:
                // Before the roll, with non-sympathetic hostages held, the threat value picks the
                // text: 6 or more cancels, 2 to 5 gives the preview, and 0 or 1 makes the alliance
                // automatic. The cancelled and automatic outcomes add the extra-card line when the
                // terror deck holds more than one card; the preview does not.
                if (beforeRolls)
                {
                    if (GetHeldHostageCount(false) > 0)
                    {
                        if (threatCounter.GetComponent<Counter>().GetValue() >= 6)
                        {
                            retVal += "Current threat is 6+. The effect is cancelled.\n";
                            if (terrorDeck.GetComponent<Deck>().cardCount > 1)
                            {
                                retVal += "An additional Red Terror card will be resolved.";
                            }
                        }
                        else if (threatCounter.GetComponent<Counter>().GetValue() > 1)
                        {
                            retVal = "A hostage considers allying himself with the abductor.\n";
                        }
                        else
                        {
                            retVal = "A hostage allies himself with the abductor.\n";
                            if (terrorDeck.GetComponent<Deck>().cardCount > 1)
                            {
                                retVal += "An additional Red Terror card will be resolved.";
                            }
                        }
                    }
                    else
                    {
                        retVal = "There are no hostages left. The effect is cancelled.\n";
                        if (terrorDeck.GetComponent<Deck>().cardCount > 1)
                        {
                            retVal += "An additional Red Terror card will be resolved.";
                        }
                    }
                }
                else
                {
                    if (GetHeldHostageCount(false) > 0)
                    {
                        int iThreatValue = threatCounter.GetComponent<Counter>().GetValue();
                        int iDiceRoll = dice.GetComponent<Dice>().dice[0].GetComponent<Die>().currentValue;

                        // A die at or above the threat value means the hostage allies. Example: at
                        // threat 3 a roll of 3 or 4 allies and a roll of 2 does nothing.
                        if (iDiceRoll >= iThreatValue)
                        {
                            retVal = "A hostage allies himself with the abductor.\n";
                        }
                        else
                        {
                            retVal = "The hostage does nothing.\n";
                        }
                    }
                    else
                    {
                        retVal = "There are no hostages left. Effect is cancelled.\n";
                    }

                    // After the roll, the extra Red Terror line is added for every outcome,
                    // including the no-hostage case.
                    if (terrorDeck.GetComponent<Deck>().cardCount > 1)
                    {
                        retVal += "An additional Red Terror card will be resolved.";
                    }
                }
                break;
            case TerrorCard.TerrorCardEffects.HostagesOnMySide:
                // The dictionary value of num is replaced by the StockholmSyndromeCounter value,
                // so the threat rise equals that counter. Example: a counter of 2 reads "Threat
                // will increase by 2".
                if (GetComponent<StockholmSyndromeCounter>().GetValue() > 0)
                {
                    num = GetComponent<StockholmSyndromeCounter>().GetValue();
                    retVal = "Threat will increase by " + num + ".\n";
                }
                else
                {
                    retVal = "No threat increase.";
                }
                break;
            case TerrorCard.TerrorCardEffects.DejaVu:
                // The demand check wins over the first-card check. A discard count of exactly 1 is
                // treated as this card being the first Terror card. A Deja Vu after a Deja Vu is not
                // replayed (see DoDejaVu).
                if (lastTerrorCardWasDemand)
                {
                    retVal = "The last Terror card was a demand. Threat will increase by 1.\n";
                }
                else if (terrorDiscards.GetComponent<Deck>().cardCount == 1)
                {
                    retVal = "This is the first Terror card. Threat will increase by 1.\n";
                }
                else if (lastTerrorCardId != -1 && terrorDictionary.GetComponent<TerrorCardDictionary>().GetTerrorEffect(lastTerrorCardId) == TerrorCard.TerrorCardEffects.DejaVu)
                {
                    retVal = "The last Terror card was a Deja Vu. Threat will increase by 1.\n";
                }
                else
                {
                    retVal = "The previous Terror card will be repeated.\n";
                }
                break;
            case TerrorCard.TerrorCardEffects.HesOnTheMove:
                // The restart sentence appears only while the bus-moving flag is false; the
                // movement lines and the extra-card check follow in every case.
                if (!gonzalosBusMoving)
                {
                    retVal += "The bus begins moving again.\n";
                }

                retVal += "The bus moves to a new location.\n\n";
                retVal += "Gonzalo cannot be eliminated or forced to surrender while the bus is moving.\n\n";
                if (terrorDeck.GetComponent<Deck>().cardCount > 1)
                {
                    retVal += "An additional Red Terror card will be resolved.";
                }
                break;
        }

        return retVal;
    }

    /// <summary>
    /// Describes a pivotal event card by id, using the effect stored in the pivotal event
    /// dictionary. Most effects are fixed text; HumanShield adds a no-hostage note and ISeeYou
    /// depends on the threat value. An effect with no case gives an empty string.
    /// </summary>
    public string GetPivotalEventEffectAsString(int cardId)
    {
        string retVal = string.Empty;

        PivotalEventCardDictionary pivotalDict = pivotalEventDictionary.GetComponent<PivotalEventCardDictionary>();
        PivotalEventCard.PivotalEventEffects pivotalEffect = pivotalDict.GetPivotalEventEffect(cardId);

        switch(pivotalEffect)
        {
            case PivotalEventCard.PivotalEventEffects.ChangePlans:
                retVal += "One less die (minimum of 1) for the remainder of game.";
                break;
            case PivotalEventCard.PivotalEventEffects.GetToPoint:
                retVal += "You may not purchase 0 cost cards for the rest of the game.";
                break;
            case PivotalEventCard.PivotalEventEffects.HumanShield:
                retVal += "The abductor cannot be eliminated if there is at least one hostage remaining.\n\n";

                // The rule sentence stays, and this note is added after it when heldHostageCounter
                // is 0.
                if (heldHostageCounter.GetComponent<Counter>().GetValue() == 0)
                {
                    retVal += "There are no hostages left. Event has no effect."; 
                }                 
                break;
            case PivotalEventCard.PivotalEventEffects.ISeeYou:
                int iThreatValue = threatCounter.GetComponent<Counter>().GetValue();
                // Threat 4 to 6 gives the K text and 1 to 3 the S text; at 0, or at 7 and above,
                // nothing is added and the result is empty.
                if (iThreatValue >= 4 && iThreatValue < 7)
                {
                    retVal += "Threat will be moved to K.";
                }
                else if (iThreatValue <= 3 && iThreatValue > 0)
                {
                    retVal += "Threat will be moved to S.";
                }
                break;
            case PivotalEventCard.PivotalEventEffects.LastChance:
                retVal += "You must discard conversation cards until you have only 4 left.";
                break;
            case PivotalEventCard.PivotalEventEffects.NotBuyingIt:
                retVal += "You must discard the most expensive conversation card you have in your hand.";
                break;
            case PivotalEventCard.PivotalEventEffects.LittleTricks:
                retVal += "All 1 cost cards are removed from the game.";
                break;
            case PivotalEventCard.PivotalEventEffects.GetOutOfHere:
                retVal += "Major and Minor Demands will be removed from the game.";
                break;
        }

        return retVal;
    }

    /// <summary>
    /// Chooses the text builder for a card from the terror deck by card type. Terror cards go to
    /// GetTerrorEffectAsString unless the Bulletproof Vests demand was conceded, in which case one
    /// fixed line replaces their whole text. PivotalEvent cards are described whatever the
    /// concession state. Any other card type returns an empty string.
    /// </summary>
    public string GetTerrorResultsAsText(int cardId, DeckCard.CardType cardType, bool beforeRolls)
    {
        string retVal = string.Empty;

        if (cardType == DeckCard.CardType.Terror)
        {
            if (!terrorDemandBulletproofVestsConceded)
            {
                retVal += GetTerrorEffectAsString(cardId, beforeRolls);
            }
            else
            {
				retVal += "Effects cancelled by conceding Bulletproof Vests.";
            }
        }
        else if (cardType == DeckCard.CardType.PivotalEvent)
        {
            retVal += GetPivotalEventEffectAsString(cardId);
        }

        return retVal;
    }

    /// <summary>
    /// Describes a conversation card roll. The success count picks one of the card's effect sets,
    /// and each effect is rendered with GetConversationEffectAsString on its own line. Example: 0
    /// successes use the no-success set, 1 the one-success set, and 2 to 5 all share the
    /// two-success set.
    /// </summary>
    public string GetConversationResultsAsText(int cardId)
    {
        string retVal = string.Empty;

        // The dice must already hold the roll; either improve flag makes GetSuccesses count with
        // the improvement.
        int successes = dice.GetComponent<Dice>().GetSuccesses(improveNextRoll || improveAllNextRolls);

        ConversationCardEffects cardEffects = null;
        switch (successes)
        {
            case 0:
                    cardEffects = conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>().GetNoSuccessEffects(cardId);
                    // Once the Water demand has been conceded, a failed roll also ends the
                    // conversation: an EndConv effect with num 0 is added to the set unless
                    // Contains already finds one.
                    if (terrorDemandWaterConceded && !cardEffects.Contains(new ConversationCardEffect(ConversationCardEffect.ConversationEffects.EndConv, 0)))
                    {
                        cardEffects.AddEffect(new ConversationCardEffect(ConversationCardEffect.ConversationEffects.EndConv, 0));
                    }
                break;
            case 1:
                cardEffects = conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>().GetOneSuccessEffects(cardId);
                break;
            case 2:
            case 3:
            case 4:
            case 5:
                cardEffects = conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>().GetTwoSuccessEffects(cardId);
                break;
        }

        // A set with no effects gets the fixed no-effect text instead of an empty string.
        if (cardEffects.effects.Length == 0)
        {
            retVal = "No effect.";
        }
        else
        {
            for (int i = 0; i < cardEffects.effects.Length; i++)
            {
                retVal += GetConversationEffectAsString(cardEffects.effects[i]);
                retVal += "\n";

                // Separators go only between effects, never after the last one: OR when the set is
                // a choice, AND otherwise. Example: two effects in a choice set give
                // "first\nOR\nsecond\n".
                if (cardEffects.effects.Length > 1 && cardEffects.choice && i < cardEffects.effects.Length - 1)
                {
                    retVal += "OR\n";
                }
                else if (cardEffects.effects.Length > 1 && i < cardEffects.effects.Length - 1)
                {
                    retVal += "AND\n";
                }
            }
        }
             
        return retVal;
    }
}
