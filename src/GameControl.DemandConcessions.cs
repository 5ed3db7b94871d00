/*
 * Coroutines that concede major demand and terror demand cards, as part of the partial
 * GameControl. Most first check a precondition, usually conversation points plus
 * buyYouMoreTimeDemandBonus against a fixed cost. A failed check shows a message in the card
 * selection panel and clears its selectedCardId, leaving game state unchanged. On success most of
 * them hide the panel, disable user actions, pay by yielding on ChangeConversationValue, move the
 * demand card into its deck's child deck, set a demand-specific flag and the shared demandConceded
 * flag, apply effects such as hostage escapes or threat changes, and re-enable actions. Callers
 * must run them with StartCoroutine or yield on them, because each animated step is awaited in
 * order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using DG.Tweening;


public partial class GameControl : MonoBehaviour
{
    /// <summary>
    /// Costs 4 conversation points less buyYouMoreTimeDemandBonus and frees 2 hostages. The bonus
    /// is added to the counter in the check and to the payment delta, so it lowers the price. With
    /// a counter of 2 and a bonus of 2, the check sees 4 and the counter drops by 2 to 0.
    /// </summary>
    public IEnumerator ConcedeMajorDemandMoney(int cardId)
    {
        if (conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus < 4)
        {
            // Rejection path: no game state changes, and selectedCardId is reset to -1 so no card
            // stays chosen. The other methods repeat this pattern.
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have enough conversation points.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {
            // Pay for it        
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            // Input stays blocked until EnableUserActions, so every awaited animation below
            // finishes before the player can act again.
            DisableUserActions();
            yield return StartCoroutine(ChangeConversationValue(-4 + buyYouMoreTimeDemandBonus));
            yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            majorDemandMoneyConceded = true;
            demandConceded = true;
            // The escape runs only after the payment and the card move have both finished
            // animating.
            yield return StartCoroutine(HostageEscape(2, false));
            EnableUserActions();
        }
        yield return null;
    }

    /// <summary>
    /// Same 4-point cost as the money demand, but it frees 1 hostage and then lowers threat by 2.
    /// </summary>
    public IEnumerator ConcedeMajorDemandWeapons(int cardId)
    {
        if (conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus < 4)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have enough conversation points.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {
            // Pay for it        
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            yield return StartCoroutine(ChangeConversationValue(-4 + buyYouMoreTimeDemandBonus));
            yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            majorDemandWeaponsConceded = true;
            demandConceded = true;
            yield return StartCoroutine(HostageEscape(1, false));
            // The escape can end the game, so the threat drop is skipped once gameState is
            // GameOver.
            if (gameState != GameStates.GameOver)
            {
                yield return StartCoroutine(ChangeThreatValue(-2, false));
            }
            EnableUserActions();
        }
        yield return null;
    }

    /// <summary>
    /// Needs 12 points less the bonus and frees every hostage still held. Unlike the 4-point
    /// demands, the conceded flags are set before the payment animates.
    /// </summary>
    public IEnumerator ConcedeMajorDemandMedicalCare(int cardId)
    {
        if (conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus < 12)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have enough conversation points.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {            
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            majorDemandMedicalCareConceded = true;
            demandConceded = true;

            // Pay for it.        
            yield return StartCoroutine(ChangeConversationValue(-12 + buyYouMoreTimeDemandBonus));
            yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));

            // Hostages get away, highlight it, ding
            yield return StartCoroutine(HostageEscape(GetHeldHostageCount(false), false));
            EnableUserActions();

        }
        yield return null;

    }

    /// <summary>
    /// A net gain: it pays 4 minus the bonus, then adds 8 as a separate awaited step. With a
    /// counter of 5 and no bonus, the counter goes 5 to 1 to 9.
    /// </summary>
    public IEnumerator ConcedeMajorDemandFireLeadership(int cardId)
    {
        if (conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus < 4)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have enough conversation points.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {     
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            yield return StartCoroutine(ChangeConversationValue(-4 + buyYouMoreTimeDemandBonus));
            yield return StartCoroutine(ChangeConversationValue(8));
            majorDemandFireLeadersConceded = true;
            demandConceded = true;
            yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            EnableUserActions();
        }
        yield return null;
    }

    /// <summary>
    /// Costs 4 points less the bonus and lowers threat by 3 before the card leaves the demand deck.
    /// </summary>
    public IEnumerator ConcedeMajorDemandTenure(int cardId)
    {
        if (conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus < 4)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have enough conversation points.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {
            
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            yield return StartCoroutine(ChangeConversationValue(-4 + buyYouMoreTimeDemandBonus));
            majorDemandTenureConceded = true;
            demandConceded = true;
            yield return StartCoroutine(ChangeThreatValue(-3, false));
            yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));

            EnableUserActions();
        }
        yield return null;
    }

    /// <summary>
    /// Costs 5 points less the bonus. After paying, it re-enables movement in the player's hand and
    /// may award an achievement.
    /// </summary>
    public IEnumerator ConcedeMajorDemandTermination(int cardId)
    {
        if (conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus < 5)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have enough conversation points.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {

            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            // Pay for it        
            majorDemandTerminationConceded = true;
            demandConceded = true;
            yield return StartCoroutine(ChangeConversationValue(-5 + buyYouMoreTimeDemandBonus));
            yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));

            playerHandGO.GetComponent<PlayerHand>().EnableMovement();
            // The trophy is requested only when convCount is 1 and the achievement system has not
            // yet recorded it, so this path cannot award it twice.
            if ((convCount == 1) && !GetComponent<AchievementSystem>().connorConcedeRetractFistTurnObtained)
            {
                yield return StartCoroutine(GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.ConnorConcedeRetractFistTurn));
            }
            EnableUserActions();
        }
        yield break;
    }

    /// <summary>
    /// Two gates are checked in order: at least 10 points with the bonus, then a threat counter at
    /// 0 or below. Each gate shows its own message. Success frees all held hostages and ends the
    /// game as won.
    /// </summary>
    public IEnumerator ConcedeMajorDemandWantToLive(int cardId)
    {
        if (conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus < 10)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have enough conversation points.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else if (threatCounter.GetComponent<Counter>().GetValue() > 0)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("Threat must be at S.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {


            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            // Pay for it        
            yield return StartCoroutine(ChangeConversationValue(-10 + buyYouMoreTimeDemandBonus));
            yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            majorDemandWantToLiveConceded = true;
            demandConceded = true;
            yield return StartCoroutine(HostageEscape(GetHeldHostageCount(false), false));

            // Surrender, game won.
            if ((villainDeck.GetComponent<Deck>().GetCardIdxForName("ROLPH PEDERSEN") != -1) &&
                (villainDeck.GetComponent<Deck>().GetCardIdxForName("DOLPH PEDERSEN") != -1))
            {
                yield return StartCoroutine(villainDeck.GetComponent<VillainEffectAnims>().DoDoubleVillainSurrender());
                yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameWon, "All hostages have been saved and Rolph and Dolph have both surrendered."));
            }
            else if (villainDeck.GetComponent<Deck>().GetCardIdxForName("ROLPH PEDERSEN") != -1)
            {
                yield return StartCoroutine(villainDeck.GetComponent<VillainEffectAnims>().DoVillainSurrender(true));
                yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameWon, "All hostages have been saved and Rolph has surrendered."));
            }
            else
            {
                yield return StartCoroutine(villainDeck.GetComponent<VillainEffectAnims>().DoVillainSurrender(true));
                yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameWon, "All hostages have been saved and Dolph has surrendered."));
            }
        }

        yield break;
    }

    /// <summary>
    /// Lets the player buy hostage releases at 3 points each, bounded by both points and hostages
    /// held. All outcomes reach the shared block below, which runs only when hostagesReleased ends
    /// above zero. Both rejections, and a zero result from the dialog, therefore leave the game
    /// unchanged.
    /// </summary>
    public IEnumerator ConcedeMajorDemandGoldenParachute(int cardId)
    {



        int minHostages = 0;
        int maxHostages = 0;
        int hostagesReleased = 0;
        int cost = 0;
        if (GetHeldHostageCount(false) == 0)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("There are no hostages left.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else if (conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus < 3)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have enough conversation points.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {
            // The upper bound is the number of whole purchases affordable, capped by hostages
            // held. A counter of 7 with a bonus of 1 gives 8 / 3 = 2, so with 5 hostages held the
            // maximum is 2. Integer division drops the leftover 2 points.
            maxHostages = Math.Min((conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus) / 3, GetHeldHostageCount(false));
            // This branch is reached only when the sum is already at least 3, so minHostages is
            // always 1 here.
            if (conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus >= 3)
            {
                minHostages = 1;
            }
            Debug.Log("ConcedeMajorDemandGoldenParachute() - min number of hostages = " + minHostages);
            Debug.Log("ConcedeMajorDemandGoldenParachute() - max number of hostages = " + maxHostages);
            // When exactly one release is possible, no dialog is shown and 1 hostage is released
            // automatically.
            if (maxHostages == 1 && minHostages == 1)
            {
                Debug.Log("ConcedeMajorDemandGoldenParachute() - automatic 1 hostages release");
                hostagesReleased = 1;
                cost = Math.Max(0, 3 - buyYouMoreTimeDemandBonus);
            }
            else
            {
                cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
                yield return StartCoroutine(goldenParachuteDialog.GetComponent<GoldenParachuteDialog>().ShowDialog(minHostages, maxHostages));
                hostagesReleased = goldenParachuteDialog.GetComponent<GoldenParachuteDialog>().hostagesReleased;
                // The bonus is subtracted once from the whole price, and the result is floored at
                // zero. For example, 2 releases with a bonus of 1 cost 2 * 3 - 1 = 5 points.
                cost = Math.Max(0, hostagesReleased * 3 - buyYouMoreTimeDemandBonus);
            }
        }
        if (hostagesReleased > 0)
        {
            demandConceded = true;
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            // cost is kept as a positive amount, so it is negated to spend it.
            yield return StartCoroutine(ChangeConversationValue(-1 * cost));
            yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            majorDemandGoldenParachuteConceded = true;

            yield return StartCoroutine(HostageEscape(hostagesReleased, false));

            // Awards the achievement for freeing two or more hostages in one concession, and only
            // if it has not already been obtained.
            if (hostagesReleased >= 2 && !GetComponent<AchievementSystem>().connorParachuteSaves2Obtained)
            {
                yield return StartCoroutine(GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.ConnorParachuteSaves2));
            }
            EnableUserActions();
        }
        yield break;
    }

    /// <summary>
    /// Needs 2 points. It offers threat down 1 and a single hostage escape at 2 points each, and
    /// allows picking both only when the player can afford 4.
    /// </summary>
    public IEnumerator ConcedeMajorDemandReturnDrugs(int cardId)
    {
        if (conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus < 2)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have enough conversation points.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            majorDemandDrugsConceded = true;
            demandConceded = true;
            ConversationCardEffect[] effects = new ConversationCardEffect[2];
            effects[0] = new ConversationCardEffect(ConversationCardEffect.ConversationEffects.ThreatDown, 1);
            effects[1] = new ConversationCardEffect(ConversationCardEffect.ConversationEffects.HostageEscape, 1);

            // With points plus bonus of 2 or 3, only one of the two effects can be chosen.
            bool multiSelect = conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus >= 4;
            actionSelectorGO.GetComponent<EffectSelector>().Initialize(effects, multiSelect);
            actionSelectorGO.SetActive(true);
            Debug.Log("Stalling for user selection");
            // Polls once per frame until the selector deactivates its own GameObject, which marks
            // the choice as made.
            while (actionSelectorGO.activeInHierarchy)
            {
                yield return null;
            }
            Debug.Log("User Selection complete");
            // Selected ids are indices into the effects array: 0 is threat down and 1 is hostage
            // escape.
            bool threatDownSelected = actionSelectorGO.GetComponent<EffectSelector>().selectedOptionIds.Contains(0);
            bool hostageEscapeSelected = actionSelectorGO.GetComponent<EffectSelector>().selectedOptionIds.Contains(1);
            int cost = 0;
            if (threatDownSelected)
            {
                cost += 2;
            }
            if (hostageEscapeSelected)
            {
                cost += 2;
            }

            // Here the bonus is added once after the chosen costs are summed. Picking both with a
            // bonus of 1 gives 2 + 2 = 4 and a delta of -3. If nothing is picked, the delta is
            // just the bonus.
            yield return StartCoroutine(ChangeConversationValue(-1 * cost + buyYouMoreTimeDemandBonus));

            yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            if (threatDownSelected)
            {
                yield return StartCoroutine(ChangeThreatValue(-1, false));
            }
            if (hostageEscapeSelected)
            {
                yield return StartCoroutine(HostageEscape(1, false));
            }
            EnableUserActions();
        }
        yield return null;

    }

    /// <summary>
    /// Has no point cost, but may only be conceded when IsBeginningOfConversation(false) is true.
    /// Every success path ends the current conversation, and the card is moved and the flags are
    /// set only after that finishes.
    /// </summary>
    public IEnumerator ConcedeMajorDemandExtendedSilence(int cardId)
    {

        if (!IsBeginningOfConversation(false))
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You may only concede Extended Silence at the beginning of a conversation.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {

            DisableUserActions();
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            // With at most one card in the terror deck, the reorder option is not offered and the
            // 6-point gain is applied directly.
            if (terrorDeck.GetComponent<Deck>().cardCount <= 1)
            {
                yield return StartCoroutine(ChangeConversationValue(6));
                yield return StartCoroutine(EndConversation(true, false, -1));
            }
            else
            {
                // Pop selector.
                //  Conversation Up 6 or reorder 3 red cards.
                ConversationCardEffect[] effects = new ConversationCardEffect[2];
                effects[0] = new ConversationCardEffect(ConversationCardEffect.ConversationEffects.ConvUp, 6);
                effects[1] = new ConversationCardEffect(ConversationCardEffect.ConversationEffects.ReorderRedCards, 3);
                // multiSelect is false, so only one of the two effects is taken.
                actionSelectorGO.GetComponent<EffectSelector>().Initialize(effects, false);
                actionSelectorGO.SetActive(true);
                Debug.Log("Stalling for user selection");
                while (actionSelectorGO.activeInHierarchy)
                {
                    yield return null;
                }
                Debug.Log("User Selection complete");
                bool convUpSelected = actionSelectorGO.GetComponent<EffectSelector>().selectedOptionIds.Contains(0);
                bool reorderRedSelected = actionSelectorGO.GetComponent<EffectSelector>().selectedOptionIds.Contains(1);
                if (convUpSelected)
                {
                    yield return StartCoroutine(ChangeConversationValue(6));
                }
                if (reorderRedSelected)
                {
                    yield return StartCoroutine(ReorderRedCards(3));
                }
                // Both branches close the conversation with the same EndConversation arguments.
                yield return StartCoroutine(EndConversation(true, false, -1));

            }
            majorDemandExtendedSilenceConceded = true;
            demandConceded = true;
            yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            EnableUserActions();


        }
    }

    /// <summary>
    /// Costs 3 points less the bonus and needs at least one hostage on the
    /// StockholmSyndromeCounter. One of those hostages is turned back into a held hostage.
    /// </summary>
    public IEnumerator ConcedeMajorDemandEvidenceAgainstReal(int cardId)
    {

        if (conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus < 3)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have enough conversation points.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else if (GetComponent<StockholmSyndromeCounter>().GetValue() == 0)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("There are no hostages sympathizing with the abductor.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {
            // 3 cost
            // 1 stockholm to hostage
            majorDemandEvidenceAgainstRealConceded = true;
            demandConceded = true;

            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            yield return StartCoroutine(ChangeConversationValue(-3 + buyYouMoreTimeDemandBonus));


            // Move Stockholm to Hostage
            int currValue = GetComponent<StockholmSyndromeCounter>().GetValue();
            Debug.Log("Changing Stockholm hostages value from " + currValue + " to " + (currValue - 1));
            // Removes one hostage from the sympathizer count; the log line above reports the
            // expected result, current minus 1.
            yield return StartCoroutine(RemoveHostageFromStockholmSyndrome(1, false));
            EnableUserActions();
            // The shared double-demand trophy needs both evidence demands conceded. The same check
            // follows the other evidence demand, so whichever is conceded second can award it.
            // This check runs after EnableUserActions.
            if (!GetComponent<AchievementSystem>().jacksonDoubleDemandsObtained && majorDemandEvidenceAgainstRealConceded && majorDemandEvidenceToAbsolveConceded)
            {
                yield return StartCoroutine(GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.JacksonDoubleDemands));
            }

        }
        yield break;
    }

    /// <summary>
    /// Pays with two cards discarded from the hand instead of points. It requires at least 2 cards
    /// in the hand and at least one sympathizing hostage.
    /// </summary>
    public IEnumerator ConcedeMajorDemandEvidenceToAbsolve(int cardId) {
        if (playerHandGO.GetComponent<Deck>().cardCount < 2) {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You need at least 2 conversation cards in your hand.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        } else if (GetComponent<StockholmSyndromeCounter>().GetValue() == 0) {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("There are no hostages sympathizing with the abductor.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        } else {
            // 2 cards from hand
            // 1 stockholm to hostage
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            // Hand movement is enabled before the dialog opens, while other user actions stay
            // disabled.
            playerHandGO.GetComponent<PlayerHand>().EnableMovement();
            absolveJacksonDialog.SetActive(true);
            while (absolveJacksonDialog.activeInHierarchy) {
                yield return null;
            }
            // The effect and the conceded flags apply only when the dialog reports at least 2
            // discards. With fewer, nothing is conceded, but actions are re-enabled either way.
            if (absolveJacksonDialog.GetComponent<AbsolveJacksonDialog>().cardsDiscarded >= 2) {
                int currValue = GetComponent<StockholmSyndromeCounter>().GetValue();
                Debug.Log("Changing Stockholm hostages value from " + currValue + " to " + (currValue - 1));
                yield return StartCoroutine(RemoveHostageFromStockholmSyndrome(1, false));
                majorDemandEvidenceToAbsolveConceded = true;
                demandConceded = true;
                if (!GetComponent<AchievementSystem>().jacksonDoubleDemandsObtained && majorDemandEvidenceAgainstRealConceded && majorDemandEvidenceToAbsolveConceded) {
                    yield return StartCoroutine(GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.JacksonDoubleDemands));
                }

            }
            EnableUserActions();
        }
        yield break;
    }

    /// <summary>
    /// Allowed only while the bus flag says the bus is stopped. It costs 4 points less the bonus
    /// and frees 3 hostages.
    /// </summary>
    public IEnumerator ConcedeMajorDemandFasterBus(int cardId)
    {
        if (gonzalosBusMoving)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You may only concede this demand when the bus is stopped.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else if (conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus < 4)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have enough conversation points.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {
            // demandConceded is set before payment, so it stays true even when the later refuel
            // branch skips the demand-specific flag.
            demandConceded = true;
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            // Hostages released
            yield return StartCoroutine(ChangeConversationValue(-4 + buyYouMoreTimeDemandBonus));
            yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            yield return StartCoroutine(HostageEscape(3, false));
            // If the escape ended the game, the refuel handling is skipped entirely.
            if (gameState != GameStates.GameOver)
            {
                // Looks up the refuel demand by name in the terror card dictionary. An id of -1
                // means the card is missing and aborts the coroutine with an exception.
                int refuelDemandCardId = terrorDictionary.GetComponent<TerrorCardDictionary>().GetCardIdForName("I need to refuel");
                if (refuelDemandCardId == -1)
                {
                    throw new Exception("Cannot find I Need to Refuel card in dictionary.");
                }
                // If the refuel demand sits face up among the terror demands, the player is
                // notified and that card is removed. Otherwise, when the card is absent or face
                // down, majorDemandFasterBusConceded is set instead.
                if ((terrorDemandsDeck.GetComponent<Deck>().GetCardForId(refuelDemandCardId) != null) && terrorDemandsDeck.GetComponent<Deck>().GetCardForId(refuelDemandCardId).GetComponent<DeckCard>().isFaceUp)
                {
                    cardRemovedNotify.GetComponent<CardRemovedNotify>().ShowDialog(refuelDemandCardId, DeckCard.CardType.Terror);
                    while (cardRemovedNotify.activeInHierarchy)
                    {
                        yield return null;
                    }

                    yield return StartCoroutine(terrorDemandsDeck.GetComponent<Deck>().MoveCardToChildDeck(refuelDemandCardId, true, true, true));
                }
                else
                {
                    majorDemandFasterBusConceded = true;
                }
            }

            EnableUserActions();
        }

        yield break;
    }

    public IEnumerator ConcedeMajorDemandGetRidOfChoppers(int cardId)
    {

        if (conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus < 2)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have enough conversation points.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            yield return StartCoroutine(ChangeConversationValue(-2 + buyYouMoreTimeDemandBonus));
            majorDemandGetRidOfChoppersConceded = true;
            demandConceded = true;
            yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            EnableUserActions();

        }
        yield break;
    }

    /// <summary>
    /// Blocked when the hand holds 10 cards. Otherwise it switches to the purchase screen for a
    /// bonus card choice, then adds one card, raises threat by 2 and discards the demand.
    /// </summary>
    public IEnumerator ConcedeTerrorDemandMediaCovereage(int cardId)
    {
        if (playerHandGO.GetComponent<PlayerHand>().cardCount == 10)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have room in your hand.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            // The purchase screen switch is awaited before the dialog opens. User actions are
            // disabled only after ReturnFromPurchaseScreen, so the player can still use the
            // dialog.
            yield return StartCoroutine(TempMoveToPurchaseScreen());
            // Select a card, move to purchased card.
            demandMediaCoverageBuyBonusDialog.SetActive(true);
            while (demandMediaCoverageBuyBonusDialog.activeInHierarchy)
            {
                yield return null;
            }
            ReturnFromPurchaseScreen();
            DisableUserActions();
            // Deals one card from the purchased cards deck into its child deck.
            yield return StartCoroutine(purchasedCardsDeck.GetComponent<Deck>().DealToChildDeck(1, true, true));


            // Threat up
            yield return StartCoroutine(ChangeThreatValue(2, false));

            // Demand card to used pile.
            yield return StartCoroutine(terrorDemandsDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            demandConceded = true;
            EnableUserActions();
        }
        yield break;
    }

    /// <summary>
    /// No precondition or cost: adds 1 to the next roll through ChangeDiceForAllNextRoll and
    /// discards the demand.
    /// </summary>
    public IEnumerator ConcedeTerrorDemandWater(int cardId)
    {
        Debug.Log("Executing ConcedeTerrorDemandWater");
        cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
        DisableUserActions();
        // next dice roll +1
        yield return StartCoroutine(ChangeDiceForAllNextRoll(1));
        terrorDemandWaterConceded = true;
        demandConceded = true;
        yield return StartCoroutine(terrorDemandsDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
        EnableUserActions();
        Debug.Log("ConcedeTerrorDemandWater completed");
    }

    /// <summary>
    /// Always refuses: shows a message and clears the selection, takes no card id and changes no
    /// state.
    /// </summary>
    public IEnumerator ConcedeTerrorDemandFood()
    {
        cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("This demand is not conceded in the normal manner.");
        cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        yield return null;
    }

    /// <summary>
    /// Allowed only after at least one hostage has been killed, and lowers threat by 1. It sets
    /// demandConceded but no demand-specific flag.
    /// </summary>
    public IEnumerator ConcedeTerrorDemandNewSuit(int cardId)
    {
        if (killedHostageCounter.GetComponent<Counter>().GetValue() == 0)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You have not lost any hostages yet.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            demandConceded = true;
            yield return StartCoroutine(ChangeThreatValue(-1, false));
            yield return StartCoroutine(terrorDemandsDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            EnableUserActions();
        }

    }

    /// <summary>
    /// No precondition: adds 5 conversation points and sets the documents flag.
    /// </summary>
    public IEnumerator ConcedeTerrorDemandCompanyDocs(int cardId)
    {
        cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
        DisableUserActions();
        yield return StartCoroutine(ChangeConversationValue(5));
        terrorDemandDocumentsConceded = true;
        demandConceded = true;
        yield return StartCoroutine(terrorDemandsDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
        EnableUserActions();
    }

    /// <summary>
    /// A free concession with a single choice between threat down 1 and one hostage escape. Both
    /// flags are set before the choice is made.
    /// </summary>
    public IEnumerator ConcedeTerrorDemandNameInformant(int cardId)
    {
        cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
        DisableUserActions();
        terrorDemandNameInformantConceded = true;
        demandConceded = true;
        // User chooses effect. Threat down 1 or escape 1.
        ConversationCardEffect[] effects = new ConversationCardEffect[2];
        effects[0] = new ConversationCardEffect(ConversationCardEffect.ConversationEffects.ThreatDown, 1);
        effects[1] = new ConversationCardEffect(ConversationCardEffect.ConversationEffects.HostageEscape, 1);
        actionSelectorGO.GetComponent<EffectSelector>().Initialize(effects, false);
        actionSelectorGO.SetActive(true);
        Debug.Log("Stalling for user selection");
        while (actionSelectorGO.activeInHierarchy)
        {
            yield return null;
        }
        Debug.Log("User Selection complete");
        // Reads the first selected id and uses it as an index into effects, so the selector must
        // leave at least one id.
        int selectedOptionId = (int) actionSelectorGO.GetComponent<EffectSelector>().selectedOptionIds[0];

        // Any choice other than threat down is treated as the hostage escape.
        if (effects[selectedOptionId].effect == ConversationCardEffect.ConversationEffects.ThreatDown)
        {
            yield return StartCoroutine(ChangeThreatValue(-1, false));
        }
        else
        {
            yield return StartCoroutine(HostageEscape(1, false));
        }
        yield return StartCoroutine(terrorDemandsDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
        EnableUserActions();
    }
}
