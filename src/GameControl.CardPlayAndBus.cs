using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

// This is the central code for GameControl. This class controls the game state.
public partial class GameControl : MonoBehaviour
{
    // This method plays the supplied conversation card if faceUp is true. If faceUp
    // is false then one conversation threat counter value is gained. 
    public IEnumerator PlayConversationCard(int cardId, bool faceUp, bool animate)
    {
        // Reset on every play so the no-red-terror and zero-hostage-kill notices can be shown once
        // again for this card.
        noRedTerrorNotifyShown = false;
        killWithZeroHostageNotifyShown = false;

        // Input stays disabled for the whole play. Every branch below that returns control to the
        // player re-enables it, and the GameOver path leaves it off.
        DisableUserActions();

        gameObject.GetComponent<ButtonPanel>().ShrinkButtonPanel();

        if (animate)
        {
            // Wait half a second
            yield return new WaitForSeconds(0.5f);

            if (faceUp)
            {
                // Move card A to discard deck.
                yield return StartCoroutine(playerHandGO.GetComponent<PlayerHand>().MoveCardToObject(cardId, playedCardsDeck, faceUp));
            }
            else
            {
                // This is a face down card. No effects will be played. Add to conversation counter as discard deck.
                yield return StartCoroutine(playerHandGO.GetComponent<PlayerHand>().MoveCardToObject(cardId, conversationCounter, faceUp));
            }
        }

        // An issue was reported that a it was possible to exploit the mechanic to cancel all hostage kills by playing reroll inside the Gonazalo Bus on the last conversation turn.
        // The root cause was that while the cancelkill dialog is open, you are able to draw cards. This suggests a fix is to not allow reroll or cancelkills to go through as anything unusual.
        if (faceUp)
        {
            // A reroll or cancel-all-kills card is only accepted face up while a special play is
            // in effect. Otherwise the play is refused before it reaches the played deck, so the
            // card stays in hand and has no effect.
            if (conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>().IsReroll(cardId) ||
                conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>().IsCancelAllHostageKills(cardId))
            {
                // The card was already animated toward the played deck above. On this path it is
                // never added to the played deck or removed from the hand.
                if (!SpecialPlaysInEffect())
                {
                    Debug.Log("Cancelling attempted play of reroll or You Don't Want To Do This card as normal conversation card");
                    EnableUserActions();
                    yield return null;
                    yield break;
                }
            }
        }

        // If face up is false, then don't play effects. Just gain 1 conversation value. 
        if (!faceUp && SpecialPlaysInEffect())
        {
            // Face-down plays are refused while a special play is in effect. Input is re-enabled,
            // but unlike the refusal above the coroutine does not break. It falls through to the
            // end, where the all-blues trophy check still runs.
            Debug.Log("Cancelling attempted play of face down card");
            EnableUserActions();
            yield return null;
        }
        else if (!faceUp && IsGonzaloBusMovingInForest())
        {
            // Can't play face down cards if bus is moving through forest.
            gonzaloBusMovingInForestNotify.GetComponent<NotifyDialog>().ShowDialog();

            // Each refusal dialog is modal by polling. The coroutine yields a frame at a time
            // until the player closes it, and only then hands control back.
            while (gonzaloBusMovingInForestNotify.activeInHierarchy)
            {
                yield return null;
            }

            EnableUserActions();
        }
        else if (!faceUp && conversationCounter.GetComponent<Counter>().GetValue() == 20)
        {
            // Can't play faceDown card if conv count == 20
            maxConvNotify.GetComponent<NotifyDialog>().ShowDialog();

            while (maxConvNotify.activeInHierarchy)
            {
                yield return null;
            }

            // A face-down card adds one to the conversation value, so at 20 it is refused. Every
            // value stays at or below 20.
            EnableUserActions();
        }
        else if (faceUp && conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>().IsRoadblock(cardId) && !SpecialPlaysInEffect() && !gonzalosBusMoving)
        {
            // Can only play roadblock card when the bus is moving
            badRoadblockAttemptNotify.GetComponent<NotifyDialog>().ShowDialog();

            while (badRoadblockAttemptNotify.activeInHierarchy)
            {
                yield return null;
            }

            // A roadblock played face up outside a special play is only legal while Gonzalo's bus
            // is moving. When the bus is moving it goes on to the roadblock branch further down.
            EnableUserActions();
        }
        else if (!faceUp && IsGonzaloBusMovingInDesert() && conversationCounter.GetComponent<Counter>().GetValue()==12)
        {
            // If they got on the bus in the desert, they could play a facedown card 13 and eliminate Gonzalo when the bus stops, skipping the last 4-5 conversations.
            gonzaloDesertMaxConvNotify.GetComponent<NotifyDialog>().ShowDialog();

            while (gonzaloDesertMaxConvNotify.activeInHierarchy)
            {
                yield return null;
            }

            // In the desert a face-down card is refused at exactly 12. The comment above says a
            // 13th conversation would let the player eliminate Gonzalo as soon as the bus stops.
            EnableUserActions();
        }
        else
        {
            effectsAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.CardDrop);

            // Cleared before this card resolves, so a cancel-all-kills set earlier only covers the
            // single conversation card effect that follows it.
            cancelAllHostageKills = false;  // Will only last for the following conversation card effect because its attached to the conversation card, not the card played

            // Add card to played card list
            Debug.Log("Adding card to played cards list");
            // The card is recorded in the played deck before it leaves the hand. The played-deck
            // lookups at the end, such as the all-blues trophy, depend on this.
            playedCardsDeck.GetComponent<PlayedCardsDeck>().AddCard(cardId, faceUp);

            // Remove card from hand
            Debug.Log("Deleting card from hand");
            PlayerHand playerHand = playerHandGO.GetComponent<PlayerHand>();
            playerHand.DeleteCard(cardId);

            // Wait for a half of a second for the card to settle into place before proceeding to execute the card
            if (animate)
            {
                yield return new WaitForSeconds(0.5f);
            }

            if (faceUp)
            {
                // When a discard-mode dialog is open, the face-up card counts as a discard for
                // that dialog and no dice are rolled. Only the first open dialog in this chain is
                // credited.
                if (convertFoursDialog.activeInHierarchy)
                {
                    Debug.Log("Convert 4 card played.");

                    playedCardCount++;

                    convertFoursDialog.GetComponent<ConvertFourDialog>().cardsDiscarded++;

                    // Convert-fours closes after exactly two discards. Until then movement is
                    // re-enabled so the next card can be dragged.
                    if (convertFoursDialog.GetComponent<ConvertFourDialog>().cardsDiscarded == 2)
                    {
                        convertFoursDialog.SetActive(false);
                    }
                    else
                    {
                        playerHandGO.GetComponent<PlayerHand>().EnableMovement();
                    }
                }
                else if (lastChanceDialog.activeInHierarchy)
                {
                    lastChanceDialog.GetComponent<LastChanceDialog>().cardsDiscarded++;

                    // Last-chance mode ends once the hand is down to four cards or fewer, however
                    // many discards that took.
                    if (playerHandGO.GetComponent<PlayerHand>().cardCount <= 4)
                    {
                        // Doesn't matter if this is their discard of a 5th card out of 6. We can close down the discard mode
                        // as they are all done.
                        lastChanceDialog.SetActive(false);
                    }
                    else
                    {
                        playerHandGO.GetComponent<PlayerHand>().EnableMovement();
                    }
                }
                else if (notbuyingItDialog.activeInHierarchy)
                {
                    notbuyingItDialog.SetActive(false);
                }
                else if (rerollDialog.activeInHierarchy)
                {
                    // Normally count of played cards is done at the start.                    
                    playedCardCount++;

                    // The reroll and cancel-kills dialogs only count the discard here. Closing
                    // them is left to the dialog itself.
                    rerollDialog.GetComponent<RerollDialog>().cardsDiscarded++;
                }
                else if (cancelKillsDialog.activeInHierarchy)
                {
                    cancelKillsDialog.GetComponent<CancelKillsDialog>().cardsDiscarded++;
                }
                else if (screwThatDialog.activeInHierarchy)
                {
                    screwThatDialog.GetComponent<ScrewThatDialog>().cardsDiscarded++;

                    if (screwThatDialog.GetComponent<ScrewThatDialog>().cardsDiscarded >= 1)
                    {
                        screwThatDialog.SetActive(false);
                    }
                }
                else if (companyDocumentsDialog.activeInHierarchy)
                {
                    companyDocumentsDialog.GetComponent<CompanyDocumentsDialog>().cardsDiscarded++;

                    // Closes after two discards or when the hand's deck is empty, so the player
                    // never waits for a discard they cannot make.
                    if (companyDocumentsDialog.GetComponent<CompanyDocumentsDialog>().cardsDiscarded >= 2 ||
                        playerHandGO.GetComponent<Deck>().cardCount == 0)
                    {
                        companyDocumentsDialog.SetActive(false);
                    }
                    else
                    {
                        playerHandGO.GetComponent<PlayerHand>().EnableMovement();
                    }
                }
                else if (dolphAngryDialog.activeInHierarchy)
                {
                    dolphAngryDialog.GetComponent<DolphAngryDialog>().cardsDiscarded++;

                    // The same rule with three discards: three, or an empty hand, ends the mode.
                    if (dolphAngryDialog.GetComponent<DolphAngryDialog>().cardsDiscarded >= 3 ||
                        playerHandGO.GetComponent<Deck>().cardCount == 0)
                    {
                        dolphAngryDialog.SetActive(false);
                    }
                    else
                    {
                        playerHandGO.GetComponent<PlayerHand>().EnableMovement();
                    }
                }
                else if (dolphAngryStandDownDialog.activeInHierarchy)
                {
                    dolphAngryStandDownDialog.GetComponent<DolphAngryStandDownDialog>().cardsDiscarded++;

                    if (dolphAngryStandDownDialog.GetComponent<DolphAngryStandDownDialog>().cardsDiscarded >= 1)
                    {
                        dolphAngryStandDownDialog.SetActive(false);
                    }
                }
                else if (absolveJacksonDialog.activeInHierarchy)
                {
                    absolveJacksonDialog.GetComponent<AbsolveJacksonDialog>().cardsDiscarded++;

                    if (absolveJacksonDialog.GetComponent<AbsolveJacksonDialog>().cardsDiscarded >= 2)
                    {
                        absolveJacksonDialog.SetActive(false);
                    }
                    else
                    {
                        playerHandGO.GetComponent<PlayerHand>().EnableMovement();
                    }
                }
                else if (completeDetourCardPurchaseDialog.activeInHierarchy)
                {
                    completeDetourCardPurchaseDialog.GetComponent<FieldTacticsDetourPurchaseDialog>().cardsDiscarded++;

                    // The detour purchase needs three discards. While more are still owed, the
                    // Field Tactics - Detour card stays masked so it cannot be picked as one of
                    // them.
                    if (completeDetourCardPurchaseDialog.GetComponent<FieldTacticsDetourPurchaseDialog>().cardsDiscarded >= 3)
                    {
                        completeDetourCardPurchaseDialog.SetActive(false);
                    }
                    else
                    {
                        playerHandGO.GetComponent<PlayerHand>().EnableMovement();

                        // Remove field tactics detour card once its discarded
                        int fieldTacticsIdx = playerHandGO.GetComponent<Deck>().GetCardIdxForName("Field Tactics - Detour");

                        if (fieldTacticsIdx != -1)
                        {
                            playerHandGO.GetComponent<Deck>().cards[fieldTacticsIdx].GetComponent<DeckCard>().Mask();
                        }
                    }
                }
                else if (conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>().IsRoadblock(cardId) && !SpecialPlaysInEffect() && gonzalosBusMoving)
                {
                    // This is a legal roadblock. It stops the bus without asking, and together
                    // with the detour flag it counts toward the GonzaloTactics trophy.
                    yield return StartCoroutine(DoStopBus(false));

                    tacticsRoadblockPlayed = true;

                    EnableUserActions();
                }
                else
                {
                    // If the conversation card is played face up, 
                    playedCardCount++;
                    cardThreatRolls++;

                    // Play face up card conversation thread effect

                    yield return StartCoroutine(RollDiceForConversationCard(cardId));

                    // Successes are counted with the improve bonus if either the one-shot or the
                    // all-rolls flag is set. Only the one-shot flag is cleared after this roll.
                    int numSuccesses = dice.GetComponent<Dice>().GetSuccesses(improveNextRoll || improveAllNextRolls);

                    // A failed "Keep cool" roll is recorded for the tutorial.
                    if (numSuccesses == 0 && conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "Keep cool")
                    {
                        tutorialThreatRollFailed = true;
                    }

                    if (tutorialPlayAdviceEnabled)
                    {
                        // Each branch clears the recommendation when the card played does not
                        // match the one the tutorial advised.
                        if (TutorialAdviceDialog.lastCardPlayRecommendation == TutorialMain.CardPlayRecommendation.ThreatPlay &&
                            conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>().GetCardName(cardId) != "Keep cool")
                        {
                            TutorialAdviceDialog.lastCardPlayRecommendation = TutorialMain.CardPlayRecommendation.None;
                        }
                        else if (TutorialAdviceDialog.lastCardPlayRecommendation == TutorialMain.CardPlayRecommendation.DemandPlay &&
                            conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>().GetCardName(cardId) != "What are your demands?")
                        {
                            TutorialAdviceDialog.lastCardPlayRecommendation = TutorialMain.CardPlayRecommendation.None;
                        }
                        else if (TutorialAdviceDialog.lastCardPlayRecommendation == TutorialMain.CardPlayRecommendation.HostageReleasePlay &&
                            conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>().GetCardName(cardId) != "Minor extraction")
                        {
                            TutorialAdviceDialog.lastCardPlayRecommendation= TutorialMain.CardPlayRecommendation.None;
                        }
                    }

                    improveNextRoll = false;

                    convCardEffects = null;

                    ConversationCardDictionary cardDictionary = conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>();

                    cardThreatRollSuccesses += numSuccesses;

                    // Anything from 2 to 5 successes uses the two-success effects. A count outside
                    // 0 to 5 leaves convCardEffects null, and the effect loop below would then
                    // fail.
                    switch (numSuccesses)
                    {
                        case 0:

                            convCardEffects = cardDictionary.GetNoSuccessEffects(cardId);

                            // Once water is conceded, a zero-success result must still end the
                            // conversation. EndConv is added if it is missing. If it is already
                            // there, multiEndOfConversation is set so the doubled ending can be
                            // resolved later.
                            if (terrorDemandWaterConceded)
                            {
                                // Once terror demand for water is conceded, the conversation must end after the next conversation.
                                // So if we some how ended up with a no success that didn't already have the end conversation 
                                // effect, then add it.
                                
                                if (!convCardEffects.Contains(new ConversationCardEffect(ConversationCardEffect.ConversationEffects.EndConv, 0)))
                                {
                                    // This relies on Contains matching by effect type and value,
                                    // because the effect is a fresh instance.
                                    convCardEffects.AddEffect(new ConversationCardEffect(ConversationCardEffect.ConversationEffects.EndConv, 0));
                                }
                                else // OK, so there was already an end of conversation effect. This means we are going to have
                                     // multiple end of conversations. Since that doesn't really make sense, we set a flag
                                     // that can be used to determine when the dust settles.
                                {
                                    multiEndOfConversation = true;
                                }
                            }

                            break;

                        case 1:

                            convCardEffects = cardDictionary.GetOneSuccessEffects(cardId);

                            break;

                        case 2:
                        case 3:
                        case 4:
                        case 5:

                            convCardEffects = cardDictionary.GetTwoSuccessEffects(cardId);

                            break;
                    }

                    // If the current card has multiple effects and only one of the effects is to be applied, or 
                    // if there are multiple effects and user is allowed to select one of them, then proceed
                    // with the selection process.
                    if (convCardEffects.effects.Length > 1 && convCardEffects.choice)
                    {
                        // Initialize the effect selector with the card effect settings
                        actionSelectorGO.GetComponent<EffectSelector>().Initialize(convCardEffects.effects, false);

                        // If there are more then one controls to choose between, display the dialog and
                        // wait for user input.
                        //
                        // Some edge cases could result in only one selector being shown, in which case we
                        // automatically select the one displayed to the user, but do not display the dialog.
                        // This happens for example, when the threat demanded early release of captors but there
                        // are no captors on the play
                        if (actionSelectorGO.GetComponent<EffectSelector>().activeButtonCnt > 1)
                        {
                            // The selector dialog closes itself when the player picks an option.
                            // Polling its active state is what pauses this coroutine.
                            actionSelectorGO.SetActive(true);

                            Debug.Log("Stalling for user selection");

                            // The player is expected to interact with the selector to indicate which condition
                            // has been selected. When this happens, the conversation deactivates the selector, and
                            // the thread can resume execution.
                            while (actionSelectorGO.activeInHierarchy)
                            {
                                yield return null;
                            }

                            Debug.Log("User Selection complete");
                        }
                        else if (actionSelectorGO.GetComponent<EffectSelector>().activeButtonCnt == 1)
                        {
                            // The assumption here is that there is only one button and its active
                            // so then add its id to the selected option list
                            actionSelectorGO.GetComponent<EffectSelector>().selectedOptionIds.Add(actionSelectorGO.GetComponent<EffectSelector>().buttons[0].GetComponent<EffectSelectorButton>().optionId);
                        }

                        // once selection is complete, make sure that we still have
                        // an effect to apply and that user has selected it
                        if (actionSelectorGO.GetComponent<EffectSelector>().selectedOptionIds.Count >= 1)
                        {
                            // Based on the supplied list of id's, locate the effect in the list of effects and remove all other effects
                            int idToKeep = (int)actionSelectorGO.GetComponent<EffectSelector>().selectedOptionIds[0];

                            // The option id is used as an index into the original effects array,
                            // so ids must match positions in that array.
                            ConversationCardEffect effectToKeep = convCardEffects.effects[idToKeep];

                            convCardEffects.effects = new ConversationCardEffect[1];
                            convCardEffects.effects[0] = effectToKeep;

                        }
                        else
                        {
                            convCardEffects.effects = new ConversationCardEffect[0];
                        }
                    }

                    if (activeVillain == GameSettings.VillainIds.Donna && !IsAbductorEliminated())
                    {
                        // Donna's special effect runs after an effect is chosen and before any
                        // effect is applied, but only while the abductor is still in play.
                        yield return StartCoroutine(DonnaScarboroughSpecialEffect());
                    }

                    // Now iterate over the effects and apply them one-by-one to the converstation
                    int origConvCount = convCount;

                    currConvCardEffectIdx = 0;

                    // The effects run in order and stop as soon as one of them ends the game.
                    while (currConvCardEffectIdx < convCardEffects.effects.Length && gameState != GameStates.GameOver)
                    {
                        yield return StartCoroutine(ProcessConversationEffect(convCardEffects.effects[currConvCardEffectIdx], cardId));

                        currConvCardEffectIdx++;
                    }

                    playerStatsDialog.GetComponent<SingleGameStatsDialog>().UpdateStats(cardThreatRolls, cardThreatRollSuccesses);

					// Check if game has ended or if a villain's special conversation effect has occured
					// the conversation has to end, finalize the state of the conversation
					if (gameState != GameStates.GameOver && convCount == origConvCount)
					{
						// Before checking for conditions where the conversation will end 
						// as a result of the last played card, save the game first.
						GetComponent<SaveRestoreGame>().Save();

                        // part of fix for allowing dolp angry sniper - don't enable users actions if villain effect dialog is open
                        if (!dolphAngrySniper)
                        {
                            // While the dolphAngrySniper villain dialog is open, input stays
                            // disabled.
                            EnableUserActions();
                        }


                        convCardPlayed = true;

                        Debug.Log("Checking for end of conversation");
						yield return StartCoroutine(CheckForEndOfConversation());
					}

                    // The immediate values of these variables corresponding to how dice were rolled are not
                    // needed any more, so lets clear them so they don't impact future tests for this card.
                    cardEffectAnims.GetComponent<CardEffectAnimations>().Reset();

                    // The detour tactics card is tracked by id 30. Together with the roadblock
                    // flag it unlocks the trophy below.
                    if (cardId == 30)
                    {
                        tacticsDetourPlayed = true;
                    }
                }

                if (tacticsDetourPlayed && tacticsRoadblockPlayed && !GetComponent<AchievementSystem>().gonzaloTacticsObtained)
                {
                    yield return StartCoroutine(GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.GonzaloTactics));
                }
            }
            else
            {
                // If the conversation card is played face down, add one to the conversation threat.

                playedCardCount++;

                // Increment the conversation counter
                yield return StartCoroutine(ChangeConversationValue(1));

                // Check whether the six face down cards achievement has been met
                if (playedCardsDeck.GetComponent<PlayedCardsDeck>().FaceDownCount() >= 6 && activeVillain == GameSettings.VillainIds.Quinn && !GetComponent<AchievementSystem>().quinn6ConvObtained)
                {
                    // Quinn's trophy needs six or more face-down cards in the played deck, which
                    // counts all face-down plays in it.
                    yield return StartCoroutine(GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.Quinn6Conv));
                }

                EnableUserActions();

                convCardPlayed = true;
                // A face-down card also counts as the conversation card for this turn before the
                // end-of-conversation check.
                yield return StartCoroutine(CheckForEndOfConversation());
            }

            // Check to see if the player as played all four blues
            if (!GetComponent<AchievementSystem>().jacksonAllBluesObtained &&
                playedCardsDeck.GetComponent<PlayedCardsDeck>().GetCardIdxForId(7) != -1 &&
                playedCardsDeck.GetComponent<PlayedCardsDeck>().GetCardIdxForId(8) != -1 &&
                playedCardsDeck.GetComponent<PlayedCardsDeck>().GetCardIdxForId(28) != -1 &&
                playedCardsDeck.GetComponent<PlayedCardsDeck>().GetCardIdxForId(29) != -1)
            {
                yield return StartCoroutine(GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.JacksonAllBlues));
            }
        }
    }

    public IEnumerator DoGonzaloBusInCityEffect()
    {
        gonzaloBusMovingInCityNotify.GetComponentInChildren<Text>().text = "Gonzalo may take another hostage while the bus is moving through the city.";
        gonzaloBusMovingInCityNotify.GetComponent<NotifyDialog>().ShowDialog();

        while (gonzaloBusMovingInCityNotify.activeInHierarchy)
        {
            yield return null;
        }

        // One die is rolled. A 1 or 2 means Gonzalo takes a hostage, a one-in-three chance on a
        // six-sided die.
        yield return StartCoroutine(dice.GetComponent<Dice>().Roll(1));

        if (dice.GetComponent<Dice>().dice[0].GetComponent<Die>().currentValue <= 2)
        {
            effectsAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.Disaster);
            gonzaloBusMovingInCityNotify.GetComponentInChildren<Text>().text = "Gonzalo takes one more hostage while moving through the city.";
        }
        else
        {
            gonzaloBusMovingInCityNotify.GetComponentInChildren<Text>().text = "Nothing happens.";
        }

        gonzaloBusMovingInCityNotify.GetComponent<NotifyDialog>().ShowDialog();

        while (gonzaloBusMovingInCityNotify.activeInHierarchy)
        {
            yield return null;
        }

        // The same die is read again after the dialog closes. The held-hostage count is only
        // raised after the player has seen the result.
        if (dice.GetComponent<Dice>().dice[0].GetComponent<Die>().currentValue <= 2)
        {
            int currValue = GetHeldHostageCount(false);
            yield return StartCoroutine(heldHostageCounter.GetComponent<Counter>().SetValue(currValue + 1));
            hostageTakenInCity = true;
        }
    }

    public bool IsGonzaloBusMovingInDesert()
    {
        bool rv = false;

        // Each bus-location test needs Gonzalo, a moving bus and the matching location card face
        // up on top of the location discards. The ids are 1 for city, 2 for cliffs, 3 for desert
        // and 4 for forest.
        if (activeVillain == GameSettings.VillainIds.Gonzalo
            && gonzalosBusMoving
            && locationDiscards.GetComponent<Deck>().GetTopCard().cardId == 3
            && locationDiscards.GetComponent<Deck>().GetTopCard().isFaceUp == true)
        {
            rv = true;
        }

        return rv;
    }

    public bool IsGonzaloBusMovingInCity()
    {
        bool rv = false;

        if (activeVillain == GameSettings.VillainIds.Gonzalo
            && gonzalosBusMoving
            && locationDiscards.GetComponent<Deck>().GetTopCard().cardId == 1
            && locationDiscards.GetComponent<Deck>().GetTopCard().isFaceUp == true)
        {
            rv = true;
        }

        return rv;
    }

    public bool IsGonzaloBusMovingInForest()
    {
        bool rv = false;

        if (activeVillain == GameSettings.VillainIds.Gonzalo
            && gonzalosBusMoving
            && locationDiscards.GetComponent<Deck>().GetTopCard().cardId == 4
            && locationDiscards.GetComponent<Deck>().GetTopCard().isFaceUp == true)
        {
            rv = true;
        }

        return rv;
    }

    public bool IsGonzaloBusMovingNearCliffs()
    {
        bool rv = false;

        if (activeVillain == GameSettings.VillainIds.Gonzalo
            && gonzalosBusMoving
            && locationDiscards.GetComponent<Deck>().GetTopCard().cardId == 2
            && locationDiscards.GetComponent<Deck>().GetTopCard().isFaceUp == true)
        {
            rv = true;
        }

        return rv;
    }

    public IEnumerator DoGonzaloBusReport()
    {
        // Update the bus locatin inset display
        busLocationInset.GetComponent<BusLocationInset>().UpdateInset(locationDiscards.GetComponent<Deck>().GetTopCard().cardId,
            locationDiscards.GetComponent<Deck>().GetTopCard().isFaceUp,
            gonzalosBusMoving);


        // Show location revealled
        gonzalosBusNotify.GetComponent<GonzaloBusNotify>().ShowDialog(locationDiscards.GetComponent<Deck>().GetTopCard().cardId,
                            locationDiscards.GetComponent<Deck>().GetTopCard().isFaceUp,
                            gonzalosBusMoving);

        while (gonzalosBusNotify.activeInHierarchy)
        {
            yield return null;
        }
    }

    public IEnumerator DoGonzaloBusMovingPenalty()
    {
        gonzalosBusMovingNotify.GetComponent<NotifyDialog>().ShowDialog();

        while (gonzalosBusMovingNotify.activeInHierarchy)
        {
            yield return null;
        }

        // Conversation value is decreasted by 1
        yield return StartCoroutine(ChangeConversationValue(-1));
    }

    public IEnumerator DoGetRidOfChoppersPenalty()
    {
        getRidOfChoppersConvDecreaseNotify.GetComponent<NotifyDialog>().ShowDialog();

        while (getRidOfChoppersConvDecreaseNotify.activeInHierarchy)
        {
            yield return null;
        }

        // Conversation value is decreasted by 1
        yield return StartCoroutine(ChangeConversationValue(-1));
    }

    /// <summary>
    /// When optional is true, the player is asked first. Only a Yes stops the bus. When optional is
    /// false, the bus always stops.
    /// </summary>
    public IEnumerator DoStopBus(bool optional)
    {
        bool busWillBeStopped = false;

        if (optional)
        {

            forceBusToStopDialog.SetActive(true);

            while (forceBusToStopDialog.activeInHierarchy)
            {
                yield return null;
            }

            if (forceBusToStopDialog.GetComponent<ForceBusToStopDialog>().userChoice == ForceBusToStopDialog.UserChoices.Yes)
            {
                busWillBeStopped = true;
            }
        }
        else
        {
            busWillBeStopped = true;
        }

        if (busWillBeStopped)
        {
            effectsAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.BusStop);

            gonzalosBusMoving = false;

            yield return StartCoroutine(DoGonzaloBusReport());

            // Stopping the bus before the third conversation earns GonzaloFastStop.
            if (convCount<3 &&! GetComponent<AchievementSystem>().gonzaloFastStopObtained)
            {
                yield return StartCoroutine(GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.GonzaloFastStop));
            }  
        }
    }

    public IEnumerator CompleteDetourCardPurchase()
    {
        // This is called when a player purchases a card and doesn't want to complete one
        // of the three card discards for any used field tactics purchases
        DisableUserActions();
        // Movement is enabled so the player can drag discards. The detour card is masked so it
        // cannot be one of them. It is unmasked after the dialog closes.
        playerHandGO.GetComponent<PlayerHand>().EnableMovement();

        // Remove field tactics detour card once its discarded
        int cardIdx = playerHandGO.GetComponent<Deck>().GetCardIdxForName("Field Tactics - Detour");

        if (cardIdx != -1)
        {
            playerHandGO.GetComponent<Deck>().cards[cardIdx].GetComponent<DeckCard>().Mask();

            completeDetourCardPurchaseDialog.SetActive(true);

            while (completeDetourCardPurchaseDialog.activeInHierarchy)
            {
                yield return null;
            }

            playerHandGO.GetComponent<Deck>().cards[cardIdx].GetComponent<DeckCard>().Unmask();
            // Input is disabled again after the discard dialog, because the dialog's own discards
            // may have enabled it.
            DisableUserActions();
        }

        fieldTacticsDetourPurchased = false; // If we get this messages, it means they want to discard the purcahsed cards, so regardless, reset it back to false
    }

    // Used for Villain Ending - Gonzalo - where the current location is only discarded when
    // all of the required conditions are met.
    public IEnumerator DoDiscardLocation()
    {
        threatCounter.GetComponent<LightweightHighlighter>().FlashingOff();

        // The top location card is turned face down instead of being removed. From then on the
        // IsGonzaloBusMoving checks that need a face-up card are false.
        locationDiscards.GetComponent<Deck>().GetTopCard().ShowBack();
        yield return StartCoroutine(DoGonzaloBusReport());
    }

    // When the hostages are rescued and Gonzalo is defeated, the Open The Border cards
    // have to be removed from the Major Demands and Escape Demands decks
    public IEnumerator MoveOpenTheBorderToEscapeDeamnds()
    {
        Debug.Log("Executing MoveOpenTheBorderToEscapeDeamnds()");

        int majorDemandsOpenBorderCardId = majorDemandDictionary.GetComponent<MajorDemandCardDictionary>().GetCardIdForName("Open The Border");
        int escapeDemandsOpenBorderCardId = escapeDemandDictionary.GetComponent<EscapeDemandCardDictionary>().GetCardIdForName("Open The Border");

        // Both dictionaries must hold "Open The Border". Without the card it throws instead of
        // leaving the decks half-moved.
        if (majorDemandsOpenBorderCardId == -1 || escapeDemandsOpenBorderCardId == -1)
        {
            throw new UnityException("Unable to locate Open The Border card in dictionary");
        }

        // The card is animated first, then the bookkeeping is done: it is added to the escape deck
        // and deleted from the major deck.
        yield return StartCoroutine(majorDemandDeck.GetComponent<MajorDemandDeck>().MoveCardToDeck(majorDemandsOpenBorderCardId, escapeDemandDeck, true, true, false));

        escapeDemandDeck.GetComponent<EscapeDemandDeck>().AddCard(escapeDemandsOpenBorderCardId, true);
        majorDemandDeck.GetComponent<MajorDemandDeck>().DeleteCard(majorDemandsOpenBorderCardId);

        Debug.Log("Completed MoveOpenTheBorderToEscapeDeamnds()");
    }

    // When Gonzalo's bus gets too close to the border and Gonzalo doesn't discard his blue card, or conversation matches - 
    // Game Over doesn't apply to the triumphant Gonzalo ending. In this situation, Gonzalo is essentially moving across the
    // border and leaving thhe hostages in Galindo. This event triggers the 1/2 hostage death rule.
    public IEnumerator DoOpenTheBorderHostageRolls()
    {
        musicAudio.GetComponent<MusicAudio>().Play(MusicAudio.Sounds.PlayerLosing, false);

        // For each remaining hostage, roll a die. Odds it lives, are are neutral in this situatino.

        while (heldHostageCounter.GetComponent<Counter>().GetValue() > 0 && gameState!=GameStates.GameOver)
        {
            // Discplay the current state of the rolling
            openBorderHostageResultsNotify.GetComponent<OpenBorderHostageResultsNotify>().ShowDialog(escapedHostageCounter.GetComponent<Counter>().GetValue(),
                killedHostageCounter.GetComponent<Counter>().GetValue(),
                heldHostageCounter.GetComponent<Counter>().GetValue());

            // Do not proceed until user dismisses dialog
            while (openBorderHostageResultsNotify.activeInHierarchy)
            {
                yield return null;
            }

            // Roll a maximum of five dice, or as many dice as remaining hostages
            int numDice = System.Math.Min(5, heldHostageCounter.GetComponent<Counter>().GetValue());

            // Roll the dice
            yield return StartCoroutine(dice.GetComponent<Dice>().Roll(numDice));

            // A roll greater or equal to five wins. Odds are neutral.
            int hostagesEscaped = 0;
            int hostagesKilled = 0;

            for (int ctr = 0; ctr < numDice; ctr++)
            {
                if (dice.GetComponent<Dice>().dice[ctr].GetComponent<Die>().currentValue >= 5)
                {
                    hostagesEscaped++;
                }
                else
                {
                    hostagesKilled++;
                }
            }

            // Escapes are applied before the victory check, so they count toward the rescue total.
            // Kills are applied after it.
            yield return StartCoroutine(HostageEscape(hostagesEscaped, true, false));

            int totalHostages = killedHostageCounter.GetComponent<Counter>().GetValue() +
                escapedHostageCounter.GetComponent<Counter>().GetValue() +
                heldHostageCounter.GetComponent<Counter>().GetValue();

            // Half the total is rounded up. With 7 hostages, 4 rescues win, and with 6 hostages, 3
            // win. The total includes killed, escaped and held hostages.
            int rescuesForVictory = (int)System.Math.Ceiling(totalHostages / 2f);

            if ((rescuesForVictory - escapedHostageCounter.GetComponent<Counter>().GetValue()) <= 0)
            {
                // OK, they rescued more then half of the hostages before they crossed the border and 
                // so should have won the game by technicallity
                yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameWon, "You have rescued at least half of the hostages and have eliminated Gonzalo."));
            }
            
            if(gameState != GameStates.GameOver)
            {
                // Kills are skipped once the game is won. If a round kills the last hostage, the
                // loop ends with no further win check.
                yield return StartCoroutine(HostageKill(hostagesKilled, false, false, true));
            }
        }
    }

    // Is Abrams Terror Deck empty, and this is the end of the Final Conversation
    public bool IsFinalConversation()
    {
        // The final conversation is when the terror deck has no cards left.
        return (terrorDeck.GetComponent<TerrorDeck>().cardCount == 0);
    }

    // If the player hasn't played a card face-up yet.
    public bool IsBeginningOfConversation(bool allowDemandConcession)
    {
        // This is still true after a demand concession when allowDemandConcession is set. Any
        // face-up card played ends the beginning of the conversation.
        return ((demandConceded == false || allowDemandConcession) && convCardPlayed == false);
    }

    // Prepares the decks for a new game using the supplied villain and expansion settings.
    private void SetStartDecks(GameSettings.VillainIds villain, bool expansion1Used, bool expansion2Used, bool expansion3Used, bool expansion4Used)
    {
        Debug.Log("Executing SetStartDecks() - villain = " + villain);

        Debug.Log("SetStartDecks() - initializing villain deck.");
        // The villain deck is set up first, followed by major demands, terror and conversation
        // decks. Only terror and conversation decks depend on which expansions are enabled.
        masterVillainDeck.GetComponent<MasterVillainDeck>().Initialize(villain);

        masterMajorDemandDeck.GetComponent<MasterMajorDemandDeck>().Initialize(villain);
        masterTerrorDeck.GetComponent<MasterTerrorDeck>().Initialize(villain, expansion1Used, expansion2Used, expansion3Used, expansion4Used);
        masterConversationDeck.GetComponent<MasterConversationDeck>().Initialize(villain, expansion1Used, expansion2Used, expansion3Used, expansion4Used);
    }

    public bool AnyTutorialLessonsComplete()
    {
        // Used by the main menu to determine if the reset to tutorial buttons should be shown.
        bool complete = false;

        // The saved tutorial progress is restored before the flags are read.
        // CompletedTutorialCount does not restore and uses whatever flags are currently loaded.
        GetComponent<TutorialAdviceScripted>().Restore();

        bool rerollLessonComplete = GetComponent<TutorialAdviceScripted>().rerollLessonTaught;
        bool convert4LessonComplete = GetComponent<TutorialAdviceScripted>().convert4LessonTaught;
        bool demandLessonComplete = GetComponent<TutorialAdviceScripted>().demandLessonTaught;
        bool finalConversationLessonComplete = GetComponent<TutorialAdviceScripted>().finalConversationLessonTaught;
        bool cardPurchaseLessonComplete = GetComponent<TutorialAdviceScripted>().cardPurchaseLessonTaught;
        bool facedownCardsLessonComplete = GetComponent<TutorialAdviceScripted>().cardsFaceDownLessonTaught;

        if (rerollLessonComplete || convert4LessonComplete || demandLessonComplete || finalConversationLessonComplete || cardPurchaseLessonComplete || facedownCardsLessonComplete)
        {
            complete = true;
        }

        return complete;
    }

    public int CompletedTutorialCount()
    {
        int completedCount = 0;

        if (GetComponent<TutorialAdviceScripted>().rerollLessonTaught)
        {
            completedCount++;
        }

        if (GetComponent<TutorialAdviceScripted>().convert4LessonTaught)
        {
            completedCount++;
        }

        if (GetComponent<TutorialAdviceScripted>().demandLessonTaught)
        {
            completedCount++;
        }

        if (GetComponent<TutorialAdviceScripted>().finalConversationLessonTaught)
        {
            completedCount++;
        }

        if (GetComponent<TutorialAdviceScripted>().cardPurchaseLessonTaught)
        {
            completedCount++;
        }

        if (GetComponent<TutorialAdviceScripted>().cardsFaceDownLessonTaught)
        {
            completedCount++;
        }

        return completedCount;
    }
}
