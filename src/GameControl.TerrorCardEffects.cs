/*
 * Runs the effects of terror cards as coroutines on the shared GameControl. Most Do* methods first
 * show the drawn card in the terror-card dialog and poll each frame until that dialog goes
 * inactive. They then change the threat or hostage counters, roll a die, move cards between decks
 * or ask the player to choose. Most finish by writing lastTerrorCardId and clearing
 * lastTerrorCardWasDemand, and DoDejaVu reads those two fields to replay the previous effect. The
 * skip and Stockholm effects deal the next terror card to the discards and pass it back into
 * ProcessTerrorEffect, so terror cards can chain.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class GameControl : MonoBehaviour {

    /// <summary>
    /// Sets the threat to an absolute value, unlike ChangeThreatValue, which adds to it. Passing
    /// threatAdjustment true suppresses the Rolph prompt. That prompt appears only when the new
    /// threat is exactly 7, the active villain is Rolph, the abductor is not eliminated and
    /// rolphEffectUsed is false. This method reads rolphEffectUsed but does not set it.
    /// </summary>
    public IEnumerator DoSetThreatValue(int newTarget, bool threatAdjustment) {
        yield return StartCoroutine(threatCounter.GetComponent<Counter>().SetValue(newTarget));
        if (activeVillain == GameSettings.VillainIds.Rolph && !IsAbductorEliminated() 
            && threatCounter.GetComponent<Counter>().GetValue() == 7 
            && !rolphEffectUsed && !threatAdjustment) {
            reasonWithRolphNotify.GetComponent<NotifyDialog>().ShowDialog();
            while (reasonWithRolphNotify.activeInHierarchy) { yield return null; }
        }
        // A threat of 6 or more flashes the counter red for Quinn, and for Gonzalo only while the
        // bus is moving near the cliffs. yield break skips the FlashingOff call below, so in every
        // other case the highlight is switched off. For example, threat 5 with Quinn turns it off,
        // and threat 6 with Quinn keeps it flashing.
        if (threatCounter.GetComponent<Counter>().GetValue() >= 6) {
            if (activeVillain == GameSettings.VillainIds.Quinn || (
                activeVillain == GameSettings.VillainIds.Gonzalo && IsGonzaloBusMovingNearCliffs())) {
                threatCounter.GetComponent<LightweightHighlighter>().FlashingOn(Color.red, 1, 0.5f);
                yield break;
            }
        }
        threatCounter.GetComponent<LightweightHighlighter>().FlashingOff();
    }

    /// <summary>
    /// Adds num to the threat as a relative change. With unrevealedDemandPenalty set, it adds one
    /// more point in a second step while either the major or the escape demand deck still has an
    /// unrevealed demand. For example, num 2 with one escape demand still hidden raises the threat
    /// by 3 in total.
    /// </summary>
    public IEnumerator DoAdjustThreat(int cardId, int num, bool unrevealedDemandPenalty) {
        showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, true, false);
        while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
        yield return StartCoroutine(ChangeThreatValue(num, false));
        if (unrevealedDemandPenalty) {
            if (!majorDemandDeck.GetComponent<MajorDemandDeck>().AllDemandsRevealed() || 
                !escapeDemandDeck.GetComponent<EscapeDemandDeck>().AllDemandsRevealed()) {
                yield return StartCoroutine(ChangeThreatValue(1, false));
            }
        }
        lastTerrorCardId = cardId;
        lastTerrorCardWasDemand = false;
    }

    /// <summary>
    /// Resets the threat to the starting threat of the villain card on top of the villain deck. It
    /// does nothing once the abductor is eliminated. threatAdjustment is false here, so landing on
    /// 7 can still raise the Rolph prompt.
    /// </summary>
    public IEnumerator DoThreatToOrig(int cardId) {
        showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, true, false);
        while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
        if (!IsAbductorEliminated()) {
            int topCardId = villainDeck.GetComponent<Deck>().GetTopCard().cardId;
            VillainCardDictionary cardDictionary = villainDictionary.GetComponent<VillainCardDictionary>();
            int villainThreat = cardDictionary.GetStartingThreat(topCardId);
            yield return StartCoroutine(DoSetThreatValue(villainThreat, false));
        }
        lastTerrorCardId = cardId;
        lastTerrorCardWasDemand = false;
    }

    /// <summary>
    /// The deck count less one, floored at 0, gives numRedTerrorCards, and half of that, rounded
    /// down, gives the number of cards to skip. For example, 7 cards give 6 and 3 skips, and also
    /// trigger the one-time tutorial. 2 cards give 1 and 0 skips, so no dialog appears and zero
    /// cards are dealt.
    /// </summary>
    public IEnumerator DoDiscardTerrorDeck(int cardId) {
        bool keepTerrorCard = false;
        int numRedTerrorCards = Math.Max(terrorDeck.GetComponent<TerrorDeck>().cardCount - 1, 0);
        int numCardsToSkip = numRedTerrorCards/2;
        showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, true, false);
        while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
        // The choice dialog appears only when at least one card could be skipped, and maxDiscards
        // caps the player at numCardsToSkip. A Keep answer sets keepTerrorCard and switches to the
        // branch below.
        if (numRedTerrorCards >= 2) {
            if(tutorialPlayAdviceEnabled && numRedTerrorCards >= 6 && !discardTerrorDeckTutorialShown) {
                yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section26_1));
                discardTerrorDeckTutorialShown = true;
            }
            timeRunningOutDialog.GetComponent<TimeIsRunningOutDialog>().maxDiscards = numCardsToSkip;
            timeRunningOutDialog.SetActive(true);
            while (timeRunningOutDialog.activeInHierarchy) { yield return null; }
            if(timeRunningOutDialog.GetComponent<TimeIsRunningOutDialog>().userChoice == TimeIsRunningOutDialog.UserChoice.Keep) { 
                keepTerrorCard = true;
            }
        }
        // Without Keep, numCardsToSkip cards are dealt from the terror deck to its child deck.
        // With Keep, one card from the discards is held in the placeholder while exactly two
        // terror cards are dealt. All placeholder cards then move to its own child deck, and the
        // shuffle sound plays last.
        if (!keepTerrorCard) {
            yield return StartCoroutine(terrorDeck.GetComponent<TerrorDeck>().DealToChildDeck(numCardsToSkip, false, true));
        } else {
            yield return StartCoroutine(terrorDiscards.GetComponent<TerrorDiscards>().MoveToDeck(1, terrorDiscardsPlaceholder, true, true));
            yield return StartCoroutine(terrorDeck.GetComponent<TerrorDeck>().DealToChildDeck(2, false, true));
            yield return StartCoroutine(terrorDiscardsPlaceholder.GetComponent<Deck>().MoveAllToChildDeck(false, true));
            effectsAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.CardsShuffle);
        }
        lastTerrorCardId = cardId;
        lastTerrorCardWasDemand = false;
    }

    /// <summary>
    /// Deals one terror card only when at least two remain, so the last card is never dealt here.
    /// It shows no dialog and leaves lastTerrorCardId untouched, so a later Deja Vu still sees the
    /// card before it.
    /// </summary>
    public IEnumerator DoSkipTerrorCardWithNoEffect()
    {
        if (terrorDeck.GetComponent<TerrorDeck>().cardCount >= 2)
        {
            yield return StartCoroutine(terrorDeck.GetComponent<TerrorDeck>().DealToChildDeck(1, false, true));
        }
    }

    public IEnumerator DoSkipTerrorCard(int cardId) {
        Debug.Log("Executing DoSkipTerrorCard()");
        showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, true, false);
        while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
        // This card is recorded before the next one is processed. ProcessTerrorEffect may then
        // overwrite these fields with the chained card's own values.
        lastTerrorCardId = cardId;
        lastTerrorCardWasDemand = false;
        // Needs more than one card left. The dealt card is read back as the top of terrorDiscards
        // and its effect runs at once. If that card is Deja Vu, it finds this skip card as the
        // last one and replays the skip.
        if (terrorDeck.GetComponent<Deck>().cardCount > 1) {
            yield return StartCoroutine(terrorDeck.GetComponent<TerrorDeck>().DealToChildDeck(1, true, true));
            DeckCard topTerrorDiscard = terrorDiscards.GetComponent<TerrorDiscards>().GetTopCard();
            int topCardId = topTerrorDiscard.cardId;
            yield return StartCoroutine(ProcessTerrorEffect(topCardId));
        }
        Debug.Log("Completed DoSkipTerrorCard()");
    }

    public IEnumerator DoEscapeHostages(int cardId, int num) {
        showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, true, false);
        while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
        // The raw held-hostage counter is checked here, not GetHeldHostageCount. With no hostages
        // held, HostageEscape is not called at all.
        if (heldHostageCounter.GetComponent<Counter>().GetValue() > 0) {
            yield return StartCoroutine(HostageEscape(num, false));
        }
        lastTerrorCardId = cardId;
        lastTerrorCardWasDemand = false;
    }

    public IEnumerator DoAddNewHostages(int cardId) {
        Debug.Log("Executing DoAddNewHostages");
        Debug.Log("Held Hostages = " + GetHeldHostageCount(false));
        showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, true, false);
        while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
        // One die decides how many hostages are added: a 1 adds 3, a 2 or 3 adds 2, and a 4 to 6
        // adds 1. The card dialog is shown again after the roll, before the result is applied.
        yield return StartCoroutine(dice.GetComponent<Dice>().Roll(1));
        effectsAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.Disaster);
        showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, false, false);
        while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
        // The new value is built from GetHeldHostageCount(false) but written to
        // heldHostageCounter. Any die value outside 1 to 6 falls through the switch and leaves the
        // count unchanged.
        int currValue = GetHeldHostageCount(false);
        switch (dice.GetComponent<Dice>().dice[0].GetComponent<Die>().currentValue) {
            case 4:
            case 5:
            case 6:
                yield return StartCoroutine(heldHostageCounter.GetComponent<Counter>().SetValue(currValue + 1));
                break;
            case 2:
            case 3:
                yield return StartCoroutine(heldHostageCounter.GetComponent<Counter>().SetValue(currValue + 2));
                break;
            case 1:
                yield return StartCoroutine(heldHostageCounter.GetComponent<Counter>().SetValue(currValue + 3));
                break;
        }
        // All three counter highlights are cleared and halfHostagesRescued is reset before the
        // state is checked again. Without this, a green or red mark from the previous check would
        // remain.
        heldHostageCounter.GetComponent<LightweightHighlighter>().ConstantOff(0.5f);
        escapedHostageCounter.GetComponent<LightweightHighlighter>().Off();
        killedHostageCounter.GetComponent<LightweightHighlighter>().Off();
        halfHostagesRescued = false;
        // Green needs no hostages in Stockholm and escaped at least held plus killed. For example,
        // 4 escaped, 2 held and 2 killed sets halfHostagesRescued. Otherwise the counter flashes
        // red when killed plus one reaches held plus escaped, as with 2 killed, 1 held and 2
        // escaped, where 3 reaches 3.
        if (GetComponent<StockholmSyndromeCounter>().GetValue() == 0 
            && (escapedHostageCounter.GetComponent<Counter>().GetValue() >= 
            heldHostageCounter.GetComponent<Counter>().GetValue() + killedHostageCounter.GetComponent<Counter>().GetValue())) {
            halfHostagesRescued = true;
            escapedHostageCounter.GetComponent<LightweightHighlighter>().ConstantOn(Color.green, 3, 0.7f);
        } else if (killedHostageCounter.GetComponent<Counter>().GetValue() + 1 >= 
                    heldHostageCounter.GetComponent<Counter>().GetValue() + escapedHostageCounter.GetComponent<Counter>().GetValue()) {
            killedHostageCounter.GetComponent<LightweightHighlighter>().FlashingOn(Color.red, 1, 0.5f);
        }
        if(tutorialPlayAdviceEnabled) {
            yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section25_1));
        }

        lastTerrorCardId = cardId;
        lastTerrorCardWasDemand = false;
        Debug.Log("Held Hostages = " + GetHeldHostageCount(false));
    }

    public IEnumerator DoPossibleHostageKill(int cardId) {
        Debug.Log("Executing DoPossibleHostageKill()");
        Debug.Log("Held Hostages = " + GetHeldHostageCount(false));
        Debug.Log("Escaped Hostages = " + escapedHostageCounter.GetComponent<Counter>().GetValue());
        Debug.Log("Killed Hostages = " + killedHostageCounter.GetComponent<Counter>().GetValue());
        Debug.Log("Threat = " + threatCounter.GetComponent<Counter>().GetValue());
        showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, true, false);
        while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
        // At threat 0 no hostage can die. From threat 6 up, the die is fixed at 6 without a roll,
        // so a hostage always dies. Below 6, one die is rolled and a hostage dies when it shows no
        // more than the threat: at threat 3, a roll of 2 kills and a roll of 4 does not. The
        // demand penalty below applies whether or not this block ran.
        if (threatCounter.GetComponent<Counter>().GetValue() > 0) {
            int threatValue = threatCounter.GetComponent<Counter>().GetValue();
            int dieValue = 6;
            if (threatCounter.GetComponent<Counter>().GetValue() < 6) {
                yield return StartCoroutine(dice.GetComponent<Dice>().Roll(1));
                showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, false, false);
                while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
                dieValue = dice.GetComponent<Dice>().dice[0].GetComponent<Die>().currentValue;
                Debug.Log("dieValue = " + dieValue);
                Debug.Log("threatValue = " + threatValue);
            }
            if (dieValue <= threatValue) {
                Debug.Log("Killing Hostage");
                yield return StartCoroutine(HostageKill(1));
            }
            lastTerrorCardId = cardId;
            lastTerrorCardWasDemand = false;
        }
        //Demands should still be taken into consideration for these cards
        if (!majorDemandDeck.GetComponent<MajorDemandDeck>().AllDemandsRevealed() ||
            !escapeDemandDeck.GetComponent<EscapeDemandDeck>().AllDemandsRevealed()) {
            yield return StartCoroutine(ChangeThreatValue(1, false));
        }
        Debug.Log("Held Hostages = " + GetHeldHostageCount(false));
        Debug.Log("Escaped Hostages = " + escapedHostageCounter.GetComponent<Counter>().GetValue());
        Debug.Log("Killed Hostages = " + killedHostageCounter.GetComponent<Counter>().GetValue());
        Debug.Log("Threat = " + threatCounter.GetComponent<Counter>().GetValue());
        lastTerrorCardId = cardId;
        lastTerrorCardWasDemand = false;
    }

    public IEnumerator DoEscapeAttempt(int cardId) {
        Debug.Log("Executing DoEscapeAttempt()");
        Debug.Log("Held Hostages = " + GetHeldHostageCount(false));
        Debug.Log("Escaped Hostages = " + escapedHostageCounter.GetComponent<Counter>().GetValue());
        Debug.Log("Killed Hostages = " + killedHostageCounter.GetComponent<Counter>().GetValue());
        showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, true, false);
        while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
        // The attempt runs when GetHeldHostageCount(true) is positive or the terror deck still has
        // cards. Otherwise it does nothing apart from the bookkeeping.
        if (GetHeldHostageCount(true) > 0 || terrorDeck.GetComponent<Deck>().cardCount > 0) {
            yield return StartCoroutine(RollDiceForHostageEscapeAttempt(cardId));
            // The roll is improved when either improveNextRoll or improveAllNextRolls is set. Only
            // improveNextRoll is cleared, so a one-time bonus is used up while the lasting one
            // stays.
            int numSuccesses = dice.GetComponent<Dice>().GetSuccesses(improveNextRoll || improveAllNextRolls);
            improveNextRoll = false;
            // With a success, a held hostage from GetHeldHostageCount(false) escapes. If none is
            // held and the true-count is 0, the cancelled notice shows. In the remaining case,
            // where only the true-count is positive, the Stockholm notice shows. Zero successes
            // kill one hostage.
            if (numSuccesses >= 1) {
                if (GetHeldHostageCount(false) > 0) {
                    yield return StartCoroutine(HostageEscape(1, false));
                } else if(GetHeldHostageCount(true) == 0) {
                    hostageEscapeCancelledNotify.GetComponent<NotifyDialog>().ShowDialog();
                    while (hostageEscapeCancelledNotify.activeInHierarchy) { yield return null; }
                } else {
                    hostageEscapeCancelledToStockholmNotify.GetComponent<NotifyDialog>().ShowDialog();
                    while (hostageEscapeCancelledToStockholmNotify.activeInHierarchy) { yield return null; }
                }
            } else {
                yield return StartCoroutine(HostageKill(1));
            }
            // Donna's extra effect follows every attempt, success or failure, as long as the
            // abductor is not eliminated.
            if(activeVillain == GameSettings.VillainIds.Donna && !IsAbductorEliminated()) {
                yield return StartCoroutine(DonnaScarboroughSpecialEffect());
            }
        }
        Debug.Log("Held Hostages = " + GetHeldHostageCount(false));
        Debug.Log("Escaped Hostages = " + escapedHostageCounter.GetComponent<Counter>().GetValue());
        Debug.Log("Killed Hostages = " + killedHostageCounter.GetComponent<Counter>().GetValue());
        lastTerrorCardId = cardId;
        lastTerrorCardWasDemand = false;
    }

    public IEnumerator DoDumpAvailCard(int cardId) {
        Debug.Log("Executing DoDumpAvailCard()");
        showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, true, false);
        while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
        // RemoveAvailableCardFromGame is called with no check here, unlike the conversation
        // version below, which first checks that the hand has a card.
        yield return StartCoroutine(RemoveAvailableCardFromGame());
        lastTerrorCardId = cardId;
        lastTerrorCardWasDemand = false;
    }

    public IEnumerator DoDumpConvCard(int cardId) {
        Debug.Log("Executing DoDumpConvCard()");
        showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, true, false);
        while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
        if (playerHandGO.GetComponent<Deck>().cardCount > 0) {
            yield return StartCoroutine(RemoveConvCardFromHand());
        }
        lastTerrorCardId = cardId;
        lastTerrorCardWasDemand = false;
    }

    /// <summary>
    /// Blocks user actions and masks the purchase row at threshold 20. It copies held, killed,
    /// escaped, threat and conversation values onto the buy-board counters before moving the camera
    /// there. It must be paired with ReturnFromPurchaseScreen, which turns user actions back on.
    /// </summary>
    public IEnumerator TempMoveToPurchaseScreen() {
        DisableUserActions();
        availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().MaskCardsAboveThreshold(20);
        yield return StartCoroutine(buyBoardHeldHostagesCounter.GetComponent<Counter>().SetValue(GetHeldHostageCount(false)));
        yield return StartCoroutine(buyBoardKilledHostagesCounter.GetComponent<Counter>().SetValue(killedHostageCounter.GetComponent<Counter>().GetValue()));
        yield return StartCoroutine(buyBoardEscapedHostagesCounter.GetComponent<Counter>().SetValue(escapedHostageCounter.GetComponent<Counter>().GetValue()));
        yield return StartCoroutine(buyBoardThreatCounter.GetComponent<Counter>().SetValue(threatCounter.GetComponent<Counter>().GetValue()));
        yield return StartCoroutine(buyBoardConversationPointCounter.GetComponent<Counter>().SetValue(conversationCounter.GetComponent<Counter>().GetValue()));
        mainCamera.GetComponent<CameraControl>().MoveToCardPurchase();
    }

    public void ReturnFromPurchaseScreen() {
        EnableUserActions();
        mainCamera.GetComponent<CameraControl>().MoveToMainBoard();
    }


    /// <summary>
    /// Applies only while the hand holds 5 cards or fewer. The die must beat the hand size
    /// strictly: with 3 cards, a roll of 5 earns a card and a roll of 3 does not. A hand of 6 skips
    /// the roll.
    /// </summary>
    public IEnumerator DoPossibleCardDraw(int cardId) {
        Debug.Log("Executing DoPossibleCardDraw()");
        showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, true, false);
        while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
        if (playerHandGO.GetComponent<Deck>().cardCount <= 5) {
            yield return StartCoroutine(dice.GetComponent<Dice>().Roll(1));
            showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, false, false);
            while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
            int dieValue = dice.GetComponent<Dice>().dice[0].GetComponent<Die>().currentValue;
            if (dieValue > playerHandGO.GetComponent<Deck>().cardCount) {
                Debug.Log("Player gets a card.");
                yield return StartCoroutine(TempMoveToPurchaseScreen());
                // This masking must come after TempMoveToPurchaseScreen, which masks at 20.
                // Otherwise that broader mask would replace this one, which limits the choice to
                // the die value, such as 5.
                availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().MaskCardsAboveThreshold(dieValue);
                makeYouWealthyDialog.SetActive(true);
                while (makeYouWealthyDialog.activeInHierarchy) { yield return null; }
                ReturnFromPurchaseScreen();
                // After the dialog closes and the board view returns, one card is dealt from
                // purchasedCardsDeck to its child deck.
                yield return StartCoroutine(purchasedCardsDeck.GetComponent<Deck>().DealToChildDeck(1, true, true));
            }
        }
        lastTerrorCardId = cardId;
        lastTerrorCardWasDemand = false;
    }

    public IEnumerator DoRemoveInternalInfluenceCard(int cardId) {
        Debug.Log("Executing DoRemoveInternalInfluenceCard()");
        showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, true, false);
        while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
        // The panel is emptied first so cards from an earlier selection do not appear. It is then
        // filled with internal-influence cards from the hand, the played cards and the purchase
        // row, in that order.
        cardSelectionPanel.GetComponent<CardSelectionPanel>().DeleteAllCards();
        List<DeckCard> internalInfluenceCards = playerHandGO.GetComponent<Deck>().GetInternalInfluenceCards();
        internalInfluenceCards.AddRange(playedCardsDeck.GetComponent<Deck>().GetInternalInfluenceCards());
        internalInfluenceCards.AddRange(availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().GetInternalInfluenceCards());
        if (internalInfluenceCards.Count > 0) {
            for (int a = 0; a < internalInfluenceCards.Count; a++) {
                cardSelectionPanel.GetComponent<CardSelectionPanel>().AddCard(internalInfluenceCards[a].cardId, internalInfluenceCards[a].cardType, true, false);
            }
            cardSelectionPanel.GetComponent<CardSelectionPanel>().SetTitle("Select Card To Remove");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowDialog(CardSelectionPanel.DialogModes.ChooseCardToRemove);
            // The outer loop holds while the panel is open. The inner loop waits until
            // selectedCardId is no longer -1, then the choice is taken and the panel is hidden.
            int selectedCardId = -1;
            while (cardSelectionPanel.activeInHierarchy) {
                while (cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId == -1) { yield return null; }
                selectedCardId = cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId;
                cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            }
            cardRemovedNotify.GetComponent<CardRemovedNotify>().ShowDialog(selectedCardId, DeckCard.CardType.Conversation);
            while (cardRemovedNotify.activeInHierarchy) { yield return null; }
            // The chosen card is looked for in the hand first, then in the played cards. Any other
            // choice is assumed to come from the purchase row, and the card moves to
            // removedCardsDeck.
            if (playerHandGO.GetComponent<Deck>().GetCardForId(selectedCardId) != null) {
                yield return StartCoroutine(playerHandGO.GetComponent<Deck>().MoveCardToDeck(selectedCardId, removedCardsDeck, true, true, true));
            } else if (playedCardsDeck.GetComponent<Deck>().GetCardForId(selectedCardId) != null) { 
                yield return StartCoroutine(playedCardsDeck.GetComponent<Deck>().MoveCardToDeck(selectedCardId, removedCardsDeck, true, true, true));
            } else {
                yield return StartCoroutine(availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().MoveCardToDeck(selectedCardId, removedCardsDeck, true, true));
            }
        } else {
            yield return StartCoroutine(HostageKill(1));
        }
        if (!majorDemandDeck.GetComponent<MajorDemandDeck>().AllDemandsRevealed() ||
            !escapeDemandDeck.GetComponent<EscapeDemandDeck>().AllDemandsRevealed()) {
            yield return StartCoroutine(ChangeThreatValue(1, false));
        }
        lastTerrorCardId = cardId;
        lastTerrorCardWasDemand = false;
    }

    public IEnumerator DoDolphAngry(int cardId) {
        Debug.Log("Executing DoDolphAngry()");
        bool dolphAngryEffectCancelled = false;
        showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, true, false);
        while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
        cardSelectionPanel.GetComponent<CardSelectionPanel>().DeleteAllCards();
        // The two options are consecutive decision ids, DOLPH_ANGRY_CHOICE_FIRST_ID and the id
        // after it. Picking the first plays the sniper, and anything else leads to the stand-down
        // checks.
        cardSelectionPanel.GetComponent<CardSelectionPanel>().AddCard(DecisionCardDictionary.DOLPH_ANGRY_CHOICE_FIRST_ID, DeckCard.CardType.Decision, true, false);
        cardSelectionPanel.GetComponent<CardSelectionPanel>().AddCard(DecisionCardDictionary.DOLPH_ANGRY_CHOICE_FIRST_ID + 1, DeckCard.CardType.Decision, true, false);
        cardSelectionPanel.GetComponent<CardSelectionPanel>().SetTitle("Select Dolph is ANGRY Option");
        cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowDialog(CardSelectionPanel.DialogModes.Decision);
        while (cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId == -1) { yield return null; } ;
        cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
        if (cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId == DecisionCardDictionary.DOLPH_ANGRY_CHOICE_FIRST_ID) {
            //Play the card dolph sniper and then remove it from the game
            int sniperCardId = conversationCardDictionaryGO.GetComponent<CardDictionary>().GetCardIdForName("Dolph sniper");
            if(sniperCardId == -1) {
                throw new Exception("Cannot find sniper card in dictionary.");
            }
            masterConversationDeck.GetComponent<MasterConversationDeck>().AddCard(sniperCardId, true);
            yield return StartCoroutine(masterConversationDeck.GetComponent<MasterConversationDeck>().MoveCardToDeck(sniperCardId, playedCardsDeck, true, true, false));
            dolphAngrySniper = true;
            yield return StartCoroutine(PlayConversationCard(sniperCardId, true, false));
            DisableUserActions();
            yield return StartCoroutine(playedCardsDeck.GetComponent<PlayedCardsDeck>().MoveCardToDeck(sniperCardId, removedCardsDeck, true, true, true));
            dolphAngrySniper = false;
        } else if(playerHandGO.GetComponent<PlayerHand>().GetMostExpensiveCardCost() >= 2) {
            playerHandGO.GetComponent<PlayerHand>().EnableMovement();
            playerHandGO.GetComponent<PlayerHand>().MaskCards();
            int[] unmaskCardIds = playerHandGO.GetComponent<PlayerHand>().GetCardIdsForCost(2);
            playerHandGO.GetComponent<PlayerHand>().UnmaskCards(unmaskCardIds);
            dolphAngryStandDownDialog.SetActive(true);
            while (dolphAngryStandDownDialog.activeInHierarchy) { yield return null; }
            if (dolphAngryStandDownDialog.GetComponent<DolphAngryStandDownDialog>().cardsDiscarded >= 1) {
                dolphAngryEffectCancelled = true;
            }
        } else {
            showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, false, false);
            while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
        }
        // Unless the effect was cancelled or the game is over, the player may discard cards, but
        // only if the hand holds any. The threat then rises by 3 minus the number of cards
        // discarded, so discarding 2 gives +1.
        if (!dolphAngryEffectCancelled && gameState != GameStates.GameOver) {
            if (playerHandGO.GetComponent<Deck>().cardCount > 0) {
                dolphAngryDialog.SetActive(true);
                playerHandGO.GetComponent<PlayerHand>().EnableMovement();
                while (dolphAngryDialog.activeInHierarchy) { yield return null; }
            }
            yield return StartCoroutine(ChangeThreatValue(3 - dolphAngryDialog.GetComponent<DolphAngryDialog>().cardsDiscarded, false));
        }
        lastTerrorCardId = cardId;
        lastTerrorCardWasDemand = false;
    }
    public IEnumerator DoStockholmSyndrome(int cardId) {
        Debug.Log("Executing DoStockholmSyndrome()");
        showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, true, false);
        while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
        // Applies only while the threat is below 6 and at least one hostage is held. At threat 0
        // or 1 the die is fixed at 6 and a hostage always goes over. From 2 to 5 a roll of at
        // least the threat sends one: at threat 4, a 4 does and a 3 does not.
        if (threatCounter.GetComponent<Counter>().GetValue() < 6 && heldHostageCounter.GetComponent<Counter>().GetValue() > 0) {
            int threatValue = threatCounter.GetComponent<Counter>().GetValue();
            int dieValue = 6;
            if (threatCounter.GetComponent<Counter>().GetValue() > 1) {
                yield return StartCoroutine(dice.GetComponent<Dice>().Roll(1));
                showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, false, false);
                while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
                dieValue = dice.GetComponent<Dice>().dice[0].GetComponent<Die>().currentValue;
            }
            if (dieValue >= threatValue) {
                Debug.Log("Sending hostage to Stockholm Syndrome");
                yield return StartCoroutine(AddHostageToStockholmSyndrome(1));
            }
        }
        lastTerrorCardId = cardId;
        lastTerrorCardWasDemand = false;
        // Like DoSkipTerrorCard, this records itself and then chains the next terror card's effect
        // whenever more than one card remains.
        if (terrorDeck.GetComponent<Deck>().cardCount > 1) {
            yield return StartCoroutine(terrorDeck.GetComponent<TerrorDeck>().DealToChildDeck(1, true, true));
            DeckCard topTerrorDiscard = terrorDiscards.GetComponent<TerrorDiscards>().GetTopCard();
            int topCardId = topTerrorDiscard.cardId;
            yield return StartCoroutine(ProcessTerrorEffect(topCardId));
        }
    }
    public IEnumerator DoHostagesOnMySide(int cardId) {
        Debug.Log("Executing DoHostagesOnMySide()");
        showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, true, false);
        while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
        // The threat rises by the number of hostages in Stockholm. With none, ChangeThreatValue is
        // called with 0.
        yield return StartCoroutine(ChangeThreatValue(GetComponent<StockholmSyndromeCounter>().GetValue(), false));
        lastTerrorCardId = cardId;
        lastTerrorCardWasDemand = false;
    }
    public IEnumerator DoShowOfFaith(int cardId) {
        Debug.Log("Executing DoShowOfFaith()");
        showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, true, false);
        while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
        // Checked with the true-count. A hostage in Stockholm is returned first, and only when
        // there is none does one held hostage escape.
        if (GetHeldHostageCount(true) > 0) {
            int numStockholmHostages = GetComponent<StockholmSyndromeCounter>().GetValue();
            if(numStockholmHostages > 0) {
                yield return StartCoroutine(RemoveHostageFromStockholmSyndrome(1, true));
            } else {
                yield return StartCoroutine(HostageEscape(1, false));
            }
        }
        lastTerrorCardId = cardId;
        lastTerrorCardWasDemand = false;
    }
    public IEnumerator DoDejaVu(int cardId) {
        showTerrorCardDialog.GetComponent<ShowTerrorCardDialog>().ShowDialog(cardId, DeckCard.CardType.Terror, true, false);
        while (showTerrorCardDialog.activeInHierarchy) { yield return null; }
        // With no earlier card, when the last one was a demand, or when it was a Deja Vu (which
        // would replay itself without end), this card just adds 1 threat. Otherwise it replays the
        // last terror card's effect.
        if (lastTerrorCardWasDemand || lastTerrorCardId == -1 || terrorDictionary.GetComponent<TerrorCardDictionary>().GetTerrorEffect(lastTerrorCardId) == TerrorCard.TerrorCardEffects.DejaVu) {
            yield return StartCoroutine(ChangeThreatValue(1, false));
        } else {
            // The replayed effect usually writes its own card into lastTerrorCardId.
            yield return StartCoroutine(ProcessTerrorEffect(lastTerrorCardId));
        }
        // Overwriting it with this card means a second Deja Vu finds a Deja Vu and only adds 1
        // threat. The demand flag is not touched here, so it keeps whatever value was last set
        // before.
        lastTerrorCardId = cardId;
    }
}
