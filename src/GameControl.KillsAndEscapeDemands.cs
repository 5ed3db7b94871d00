/*
 * Runs the hostage counts and the conceding of escape and major demands as coroutines on the
 * GameControl MonoBehaviour, each of which waits on animations, counter updates and modal dialogs
 * before going on. Hostages move between the held, killed, escaped and Stockholm syndrome
 * counters. HostageKill is the hub: it may turn a kill into threat, a red card, a Stockholm
 * transfer or nothing, and then checks for loss, warning and win in that order. The Concede
 * methods share one shape: check the cost against conversation points plus
 * buyYouMoreTimeDemandBonus, clear the card selection on refusal, and otherwise disable user
 * actions, pay, apply the effect, discard the card and re-enable actions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System;
using DG.Tweening;

public partial class GameControl : MonoBehaviour
{
    /// <summary>
    /// Moves up to amount hostages from the held counter to the Stockholm syndrome counter, one at
    /// a time. Each iteration rereads the held count, so once it reaches zero the remaining
    /// iterations do nothing. For example, amount 3 with 2 held moves 2 hostages and skips the
    /// third.
    /// </summary>
    public IEnumerator AddHostageToStockholmSyndrome(int amount)
    {
        int currValue = 0;
        
        // The panel has to be visible before its counter is animated, so it slides in first and
        // the coroutine waits for that.
        if (GetComponent<StockholmSyndromeCounter>().stockholmSyndromePanel.activeInHierarchy == false)
        {
            yield return StartCoroutine(GetComponent<StockholmSyndromeCounter>().SlideIn());
        }
        
        // The intro animation only plays when at least one hostage can actually be moved.
        if (GetHeldHostageCount(false) > 0)
        {
            yield return StartCoroutine(cardEffectAnims.GetComponent<CardEffectAnimations>().InitStockholmAdd(amount));
        }
        
        for (int i = 0; i < amount; i++)
        {
            currValue = GetHeldHostageCount(false);
            
            if (currValue > 0)
            {
                yield return StartCoroutine(cardEffectAnims.GetComponent<CardEffectAnimations>().StockholmAdd());
                
                Debug.Log("Changing held hostages value from " + currValue + " to " + (currValue - 1));
                
                yield return StartCoroutine (heldHostageCounter.GetComponent<Counter>().SetValue(currValue - 1));
                
                // currValue is reused here to hold the Stockholm count, and only for the log line
                // below.
                currValue = GetComponent<StockholmSyndromeCounter>().GetValue();
                
                Debug.Log("Changing Stockholm hostages value from " + currValue + " to " + (currValue + 1));
                
                yield return StartCoroutine (GetComponent<StockholmSyndromeCounter>().AddHostage());
            }
        }
        
        // The loss check runs after every transfer has finished, so a jump from 3 to 6 still ends
        // the game with this one message.
        if (GetComponent<StockholmSyndromeCounter>().GetValue() >= 5)
        {
            yield return StartCoroutine(
                GameOver(GameOverDialog.DialogModes.GameLost,
                "Five hostages are now allied with the abductor. They have helped Lt. Jackson escape."
            ));
        }
        
        // maxStockholmSyndromeCount keeps the highest value reached. It only ever rises here, even
        // when hostages are later removed.
        if (GetComponent<StockholmSyndromeCounter>().GetValue() > maxStockholmSyndromeCount)
        {
            maxStockholmSyndromeCount = GetComponent<StockholmSyndromeCounter>().GetValue();
        }
        
        AdjustCounterHighlighters();
        
        // Exactly 4 is one short of the loss threshold, so the warning sound, losing music and red
        // flashing start. The GameOver test stops this from firing after a loss at 5 or more.
        if ((GetComponent<StockholmSyndromeCounter>().GetValue() == 4) && (gameState != GameControl.GameStates.GameOver))
        {
            effectsAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.Disaster);
            musicAudio.GetComponent<MusicAudio>().Play(MusicAudio.Sounds.PlayerLosing, false);
            GetComponent<StockholmSyndromeCounter>().stockholmSyndromeCounter.GetComponent<LightweightHighlighter>().FlashingOn(Color.red, 1.0f, 0.5f);
        }
    }

    /// <summary>
    /// Moves up to amount hostages out of the Stockholm counter, one at a time. Each one goes to
    /// the escaped counter when release is true, and back to the held counter otherwise. Iterations
    /// stop doing anything once the Stockholm count reaches zero.
    /// </summary>
    public IEnumerator RemoveHostageFromStockholmSyndrome(int amount, bool release)
    {
        int currValue = 0;
        
        if (GetComponent<StockholmSyndromeCounter>().GetValue() > 0)
        {
            yield return StartCoroutine(cardEffectAnims.GetComponent<CardEffectAnimations>().InitStockholmRemove(amount));
        }
        
        for (int i = 0; i < amount; i++)
        {
            currValue = GetComponent<StockholmSyndromeCounter>().GetValue();
            
            if (currValue > 0)
            {
                yield return StartCoroutine(cardEffectAnims.GetComponent<CardEffectAnimations>().StockholmRemove());
            
                // The count is reread after the animation and is used only for the log line.
                currValue = GetComponent<StockholmSyndromeCounter>().GetValue();
                
                Debug.Log("Changing Stockholm hostages value from " + currValue + " to " + (currValue - 1));
                
                yield return StartCoroutine (GetComponent<StockholmSyndromeCounter>().RemoveHostage());
                
                if (release)
                {
                    int rescuedHostages = escapedHostageCounter.GetComponent<Counter>().GetValue();
                    
                    Debug.Log("Changing rescued hostages value from " + rescuedHostages + " to " + (rescuedHostages + 1));
                
                    yield return StartCoroutine (escapedHostageCounter.GetComponent<Counter>().SetValue(rescuedHostages + 1));
                }
                else
                {
                    int heldHostages = GetHeldHostageCount(false);
                    
                    Debug.Log("Changing held hostages value from " + heldHostages + " to " + (heldHostages + 1));
                
                    yield return StartCoroutine (heldHostageCounter.GetComponent<Counter>().SetValue(heldHostages + 1));
                }
                
                // stockholmRescuesInTurn counts every hostage removed here, whichever counter it
                // goes to. The second removal unlocks the achievement if it isn't already
                // obtained.
                stockholmRescuesInTurn++;
                if ((stockholmRescuesInTurn >= 2) && !GetComponent<AchievementSystem>().jacksonStockholmStrikeObtained)
                {
                    yield return StartCoroutine (GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.JacksonStockholmStrike));
                }
            }
        }
        
        AdjustCounterHighlighters();
        
        // Music is chosen from the held counter after all the moves: drawn-game music while
        // hostages are still held, winning music when none are.
        if (heldHostageCounter.GetComponent<Counter>().GetValue() > 0)
        {
            musicAudio.GetComponent<MusicAudio>().Play(MusicAudio.Sounds.PlayerDrawnGame, false);
        }
        else
        {
            musicAudio.GetComponent<MusicAudio>().Play(MusicAudio.Sounds.PlayerWinning, false);
        }
        
        // The red flashing is switched off whenever this runs, even if the Stockholm count is
        // still 4 or more.
        GetComponent<StockholmSyndromeCounter>().stockholmSyndromeCounter.GetComponent<LightweightHighlighter>().FlashingOff();
    }

    /// <summary>
    /// Convenience overload that applies every check: the Quinn redirect, the loss checks, and the
    /// normal loss message rather than the border one.
    /// </summary>
    public IEnumerator HostageKill(int amount)
    {
        yield return StartCoroutine(HostageKill(amount, false, false, false));
    }

    /// <summary>
    /// Runs up to amount kills, one per iteration, and stops early once the game is over. Each kill
    /// goes down one of three branches. With no hostages, a red card is dealt. When the abductor is
    /// eliminated and one hostage remains, the kill is cancelled. Otherwise the kill can be
    /// cancelled by a card, fall back to a Stockholm transfer, or take a hostage and then run the
    /// loss, warning and win checks.
    /// </summary>
    public IEnumerator HostageKill(int amount, bool bypassQuinnCheck, bool bypassGameLossCheck, bool openTheBorder)
    {
        int currTotalValue = 0;
        
        // With Quinn active and not yet eliminated, the whole kill amount is added to threat
        // instead and no hostage is touched. The notice must be closed before the threat changes.
        if ((activeVillain == GameSettings.VillainIds.Quinn) && !IsAbductorEliminated() && !bypassQuinnCheck)
        {
            quinnKillNotify.GetComponent<NotifyDialog>().ShowDialog();
            // Modal wait: the coroutine yields one frame at a time until the dialog deactivates
            // itself.
            while (quinnKillNotify.activeInHierarchy)
            {
                yield return null;
            }
            
            yield return StartCoroutine(ChangeThreatValue(amount, false));
        }
        else
        {
            // The intro animation and sound play once for the whole amount. HostageAdjust then
            // plays once per kill.
            yield return StartCoroutine(cardEffectAnims.GetComponent<CardEffectAnimations>().InitHostageKill(amount));
            effectsAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.HostageKill);
            
            // The GameOver test in the loop condition stops later kills once an earlier one has
            // ended the game.
            for (int i = 0; (i < amount) && (gameState != GameControl.GameStates.GameOver); i++)
            {
                yield return StartCoroutine(cardEffectAnims.GetComponent<CardEffectAnimations>().HostageAdjust());
                
                currTotalValue = GetHeldHostageCount(true);
                
                // No hostages left to kill, so a red card takes the kill's place.
                if (currTotalValue == 0)
                {
                    // killWithZeroHostageNotifyShown makes this explanation appear only the first
                    // time.
                    if (!killWithZeroHostageNotifyShown)
                    {
                        killWithZeroHostageNotifyShown = true;
                        killWithZeroHostageNotify.GetComponent<NotifyDialog>().ShowDialog();
                        while (killWithZeroHostageNotify.activeInHierarchy)
                        {
                            yield return null;
                        }
                    }
                    
                    // A card is only dealt while the terror deck holds more than one, so its last
                    // card always stays. When none can be dealt, a one-time notice is shown and
                    // the kill is simply lost.
                    if (terrorDeck.GetComponent<TerrorDeck>().cardCount > 1)
                    {
                        yield return StartCoroutine(terrorDeck.GetComponent<TerrorDeck>().DealToChildDeck(1, false, true));
                    }
                    else if (!noRedTerrorNotifyShown)
                    {
                        noRedTerrorNotifyShown = true;
                        noRedTerrorNotify.GetComponent<NotifyDialog>().ShowDialog();
                        while (noRedTerrorNotify.activeInHierarchy)
                        {
                            yield return null;
                        }
                    }
                }
                else if (IsAbductorEliminated() && (currTotalValue == 1))
                {
                    // With the abductor eliminated, the final hostage is spared and this kill does
                    // nothing further.
                    secondInCommandCancelledKillNotify.GetComponent<NotifyDialog>().ShowDialog();
                    while (secondInCommandCancelledKillNotify.activeInHierarchy)
                    {
                        yield return null;
                    }
                    
                    Debug.Log("Final hostage never killed by 2nd in command.");
                }
                else
                {
                    // Cancel all upcoming kills?
                    if (playerHandGO.GetComponent<PlayerHand>().ContainsCancelHostageKillsCard())
                    {
                        // The hand is re-enabled and then partly disabled, so the player can only
                        // reach the cancel card while the dialog is open.
                        playerHandGO.GetComponent<PlayerHand>().EnableMovement();
                        playerHandGO.GetComponent<PlayerHand>().DisableMovement(true, true, false);
                        cancelKillsDialog.SetActive(true);
                        // Waits until the player either closes the dialog or discards at least one
                        // card. Discarding ends the wait without the dialog closing itself, so it
                        // is hidden explicitly on the next line.
                        while (cancelKillsDialog.activeInHierarchy && (cancelKillsDialog.GetComponent<CancelKillsDialog>().cardsDiscarded == 0))
                        {
                            yield return null;
                        }
                        
                        cancelKillsDialog.SetActive(false);
                        
                        playerHandGO.GetComponent<PlayerHand>().EnableMovement();
                        
                        // Movement stays enabled during a conversation. In any other state the
                        // hand is locked again.
                        if (gameState != GameControl.GameStates.Conversation)
                        {
                            playerHandGO.GetComponent<PlayerHand>().DisableMovement(true, true, true);
                        }
                        
                        // cancelAllHostageKills is set here and not cleared in this method, so
                        // every remaining iteration of this call also takes the Stockholm branch
                        // at the bottom.
                        if (cancelKillsDialog.GetComponent<CancelKillsDialog>().cardsDiscarded > 0)
                        {
                            cancelAllHostageKills = true;
                        }
                    }
                    
                    if (!cancelAllHostageKills)
                    {
                        // Reduce the value of hostages present but extra hostages previously allied with the abductor or not out with them
                        // get used first before you can kill one, no matter how big the value of the kill is.
                        if ((heldHostageCounter.GetComponent<Counter>().GetValue() == 0) && (GetComponent<StockholmSyndromeCounter>().GetValue() > 0))
                        {
                            // Brings one Stockholm hostage back to the held counter, so the
                            // decrement below has a hostage to take. This fires only when the held
                            // counter itself is at 0 and the Stockholm counter is above 0.
                            yield return StartCoroutine (RemoveHostageFromStockholmSyndrome(1, false));
                        }
                        
                        // Decrement hostage count.
                        int currValue = GetHeldHostageCount(false);
                
                        Debug.Log("Changing held hostages value from " + currValue + " to " + (currValue - 1));
                    
                        // Held goes down before killed goes up, so the checks below see both
                        // counters already updated.
                        yield return StartCoroutine (heldHostageCounter.GetComponent<Counter>().SetValue(currValue - 1));
                    
                        // Increment kill count.
                        currValue = killedHostageCounter.GetComponent<Counter>().GetValue();
                    
                        Debug.Log("Changing killed hostages value from " + currValue + " to " + (currValue + 1));
                    
                        yield return StartCoroutine (killedHostageCounter.GetComponent<Counter>().SetValue(currValue + 1));
                        
                        // The tutorial advice is tied to the very first kill, when the killed
                        // counter reads 1.
                        if ((killedHostageCounter.GetComponent<Counter>().GetValue() == 1) && tutorialPlayAdviceEnabled)
                        {
                            yield return StartCoroutine (GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section21_1));
                        }
                        
                        // Loss when kills outnumber hostages still alive, counted as
                        // GetHeldHostageCount(true) plus escaped. For example, 4 killed against 2
                        // held and 1 escaped gives 4 > 3, so the game is lost. bypassGameLossCheck
                        // skips this check, the Jackson check and the win check.
                        if (!bypassGameLossCheck && (killedHostageCounter.GetComponent<Counter>().GetValue() > (GetHeldHostageCount(true) + escapedHostageCounter.GetComponent<Counter>().GetValue())))
                        {
                            // openTheBorder only changes which loss dialog and message are shown.
                            // The loss condition is the same.
                            if (!openTheBorder)
                            {
                                string endGameStr = "The abductor has escaped.";
                                // Three cards in the villain deck selects the plural wording of
                                // the loss message.
                                if (villainDeck.GetComponent<Deck>().cardCount == 3)
                                {
                                    endGameStr = "The abductors have escaped.";
                                }
                                
                                yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameLostHostageLoss, 
                                    "You have lost over half of the hostages. " + endGameStr
                                ));
                            }
                            else
                            {
                                string endGameStr = "You have eliminated Gonzalo but lost over half of the hostages.";
                                
                                yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameLostGonzaloBorder, endGameStr));
                            }
                        }
                        
                        // Against Jackson, any kill at all loses the game, unless the check is
                        // bypassed or an earlier check already ended it.
                        if ((gameState != GameControl.GameStates.GameOver) && !bypassGameLossCheck && (activeVillain == GameSettings.VillainIds.Jackson) && killedHostageCounter.GetComponent<Counter>().GetValue() > 0)
                        {
                            string endGameStr = "Lt. Jackson has escaped.";
                            
                            yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameLostHostageLoss,
                                    "You have lost a hostage. " + endGameStr
                                )
                            );
                        }
                        
                        // Turn on flashing warning (check for loss).
                        if ((killedHostageCounter.GetComponent<Counter>().GetValue() + 1 >= escapedHostageCounter.GetComponent<Counter>().GetValue() + heldHostageCounter.GetComponent<Counter>().GetValue()) &&
                            (heldHostageCounter.GetComponent<Counter>().GetValue() > 0) && gameState != GameControl.GameStates.GameOver)
                        {
                            effectsAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.Disaster);
                            musicAudio.GetComponent<MusicAudio>().Play(MusicAudio.Sounds.PlayerLosing, false);
                            killedHostageCounter.GetComponent<LightweightHighlighter>().FlashingOn(Color.red, 1.0f, 0.5f);
                            
                            if (tutorialPlayAdviceEnabled)
                            {
                                yield return StartCoroutine (GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section22_1));
                            }
                        }
                        
                        // Check for win.
                        if (!bypassGameLossCheck && (GetHeldHostageCount(true) == 0) && gameState != GameControl.GameStates.GameOver)
                        {
                            heldHostageCounter.GetComponent<LightweightHighlighter>().ConstantOn(Color.green, 3.0f, 0.7f);
                            killedHostageCounter.GetComponent<LightweightHighlighter>().FlashingOff();
                            yield return StartCoroutine(CheckForSecretPassge());
                            if (gameState != GameControl.GameStates.GameOver)
                            {
                                // An empty board only wins outright if the abductor is already
                                // eliminated. Otherwise the game goes on.
                                if (IsAbductorEliminated())
                                {
                                    yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameWon, 
                                        "There are no hostages left and the 2nd in command has surrendered."
                                    ));
                                }
                            }
                        }
                    }
                    else
                    {
                        // With kills cancelled, each remaining kill instead turns one held hostage
                        // to the abductor's side.
                        yield return StartCoroutine (AddHostageToStockholmSyndrome(1));
                    }
                }
            }
        }
        
        // zeroHostagesLeft makes this tutorial advice appear only once per game, and only when the
        // held counter reads 0 after all the kills.
        if ((gameState != GameControl.GameStates.GameOver) && (heldHostageCounter.GetComponent<Counter>().GetValue() == 0) && tutorialPlayAdviceEnabled && (zeroHostagesLeft == false))
        {
            zeroHostagesLeft = true;
            yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section23_1));
        }
    }
    
    /// <summary>
    /// Lets the player rearrange the top red cards, then puts them back.
    /// </summary>
    public IEnumerator ReorderRedCards(int numCardsToReorder)
    {
        reorderDialog.SetActive(true);
        // Leaves at least one card in the terror deck. Example: asking for 3 with 2 cards in the
        // deck deals only 1. A deck of 1 or 0 gives 0 or a negative count.
        int numCardsToDeal = Math.Min(numCardsToReorder, terrorDeck.GetComponent<Deck>().cardCount - 1);
        
        yield return StartCoroutine(terrorDeck.GetComponent<TerrorDeck>().DealToDeck(numCardsToDeal, reorderDeck, true, true));
        reorderDeck.GetComponent<ReorderCardsDeck>().EnableMovement();
        
        // Polls each frame until the dialog reports that the player chose to exit. Only then are
        // the reordered cards sent on.
        while (!reorderDialog.GetComponent<ReorderRedCardsDialog>().userChoseExit)
        {
            yield return null;
        }
        
        // All cards in the reorder deck are sent to its child deck before the dialog is hidden.
        yield return StartCoroutine(reorderDeck.GetComponent<Deck>().MoveAllToChildDeck(true, true));
        
        reorderDialog.SetActive(false);
    }
    
    /// <summary>
    /// Looks among the face-up demands for the secret passage escape card. Only when it is found
    /// does it make the player roll, and zero successes loses the game.
    /// </summary>
    public IEnumerator CheckForSecretPassge()
    {
        Demand[] demands = GetRevealedDemands();
        bool found = false;
        
        // The loop ends at the first match, so only one roll is made even if several entries
        // match.
        for (int a = 0; (a < demands.Length) && !found; a++)
        {
            if ((demands[a].demandType == GameControl.Demand.DemandTypes.Escape) && (demands[a].cardId == EscapeDemandCardDictionary.SECRET_PASSAGE_04_CARD_ID))
            {
                found = true;
            }
        }
        
        if (found)
        {
            Debug.Log("GameControl.CheckForSecretPassge() = performing secret passage check");
            
            // The dialog text is built from the number of cards left in the terror deck.
            secretPassageDialog.GetComponent<SecretPassageDialog>().SetText(terrorDeck.GetComponent<Deck>().cardCount);
            secretPassageDialog.SetActive(true);
            
            while (secretPassageDialog.activeInHierarchy)
            {
                yield return null;
            }
            
            yield return StartCoroutine(RollDiceForSecretPassageAttempt());
            
            // improveNextRoll is used up by this roll and cleared. improveAllNextRolls is left as
            // it is.
            int numSuccesses = dice.GetComponent<Dice>().GetSuccesses(improveNextRoll || improveAllNextRolls);
            improveNextRoll = false;
            
            if (numSuccesses == 0)
            {
                string endGameStr = "The abductor has escaped through a secret passage.";
                if (villainDeck.GetComponent<Deck>().cardCount == 3)
                {
                    endGameStr = "The abductors have escaped through a secret passage.";
                }
                
                yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameLostSecretPassage, 
                    endGameStr
                ));
            }
            else if ((activeVillain == GameSettings.VillainIds.Donna) && !IsAbductorEliminated())
            {
                yield return StartCoroutine (DonnaScarboroughSpecialEffect());
            }
        }
    }
    
    /// <summary>
    /// Deals amount cards from the master terror deck to its child deck. Nothing happens if the
    /// terror deck is already empty.
    /// </summary>
    public IEnumerator DoAddRedCards(int amount)
    {   
        if (terrorDeck.GetComponent<Deck>().cardCount >= 1)
        {
            yield return StartCoroutine (masterTerrorDeck.GetComponent<MasterTerrorDeck>().DealToChildDeck(amount, false, true));
        }
    }
    
    /// <summary>
    /// Stores a discount that every Concede method below adds to the conversation points it checks
    /// and charges. With a bonus of 1, a player holding 3 points meets a cost of 4 and pays only 3.
    /// It stays in effect until this is called again with another amount.
    /// </summary>
    public IEnumerator DoDemandConcedeBonus(int amount)
    {
        buyYouMoreTimeDemandBonus = amount;
        
        yield return null;
    }
    
    /// <summary>
    /// Removes internal influence cards from the player's hand, the played pile and the
    /// available-for-purchase deck, in that order, each after the previous one finishes.
    /// </summary>
    public IEnumerator DoRemoveInternalInfluence()
    {
        yield return StartCoroutine(playerHandGO.GetComponent<Deck>().RemoveInternalInfluenceCards());
        yield return StartCoroutine(playedCardsDeck.GetComponent<Deck>().RemoveInternalInfluenceCards());
        yield return StartCoroutine(availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().RemoveInternalInfluenceCards());
    }
    
    /// <summary>
    /// Collects face-down demands (active cards showing their back) from the major and escape
    /// decks, skipping a deck whose AllDemandsRevealed reports true. Terror demands are not
    /// included. The result can be empty but is never null.
    /// </summary>
    public Demand[] GetUnrevealedDemands()
    {
        ArrayList l = new ArrayList();
        
        if (!majorDemandDeck.GetComponent<MajorDemandDeck>().AllDemandsRevealed())
        {
            MajorDemandDeck d = majorDemandDeck.GetComponent<MajorDemandDeck>();
            for (int a = 0; a < d.cards.Length; a++)
            {
                if (d.cards[a].activeInHierarchy && (d.cards[a].GetComponent<MajorDemandDeckCard>().display == DeckCard.DisplayType.Back))
                {
                    Demand de = new Demand(Demand.DemandTypes.Major, d.cards[a].GetComponent<MajorDemandDeckCard>().cardId);
                    l.Add(de);
                }
            }
        }
        
        if (!escapeDemandDeck.GetComponent<EscapeDemandDeck>().AllDemandsRevealed())
        {
            EscapeDemandDeck e = escapeDemandDeck.GetComponent<EscapeDemandDeck>();
            for (int a = 0; a < e.cards.Length; a++)
            {
                if (e.cards[a].activeInHierarchy && (e.cards[a].GetComponent<EscapeDemandDeckCard>().display == DeckCard.DisplayType.Back))
                {
                    Demand de = new Demand(Demand.DemandTypes.Escape, e.cards[a].GetComponent<EscapeDemandDeckCard>().cardId);
                    l.Add(de);
                }
            }
        }
        
        // ArrayList.ToArray with the element type returns a typed array, so the cast to Demand[]
        // holds.
        return (Demand[])(l.ToArray(typeof(Demand)));
    }
    
    /// <summary>
    /// Collects face-up demands (active cards showing their face) from the major, escape and terror
    /// decks, in that order. Inactive cards are ignored whichever side they show.
    /// </summary>
    public Demand[] GetRevealedDemands()
    {
        ArrayList l = new ArrayList();

        MajorDemandDeck major = majorDemandDeck.GetComponent<MajorDemandDeck>();
        for (int a = 0; a < major.cards.Length; a++)
        {
            if (major.cards[a].activeInHierarchy && (major.cards[a].GetComponent<MajorDemandDeckCard>().display == DeckCard.DisplayType.Face))
            {
                Demand d = new Demand(Demand.DemandTypes.Major, major.cards[a].GetComponent<MajorDemandDeckCard>().cardId);
                l.Add(d);
            }
        }
        
        EscapeDemandDeck escape = escapeDemandDeck.GetComponent<EscapeDemandDeck>();
        for (int a = 0; a < escape.cards.Length; a++)
        {
            if (escape.cards[a].activeInHierarchy && (escape.cards[a].GetComponent<EscapeDemandDeckCard>().display == DeckCard.DisplayType.Face))
            {
                Demand d = new Demand(Demand.DemandTypes.Escape, escape.cards[a].GetComponent<EscapeDemandDeckCard>().cardId);
                l.Add(d);
            }
        }
        
        TerrorDemandDeck terror = terrorDemandsDeck.GetComponent<TerrorDemandDeck>();
        for (int a = 0; a < terror.cards.Length; a++)
        {
            if (terror.cards[a].activeInHierarchy && (terror.cards[a].GetComponent<TerrorDemandDeckCard>().display == DeckCard.DisplayType.Face))
            {
                Demand d = new Demand(Demand.DemandTypes.Terror, terror.cards[a].GetComponent<TerrorDemandDeckCard>().cardId);
                l.Add(d);
            }
        }
        
        return (Demand[])(l.ToArray(typeof(Demand)));
    }

    /// <summary>
    /// Costs 4 conversation points, less the bonus, and also needs a free slot in the hand, because
    /// it ends by dealing a card into it. It adds one die to the next roll and passes through a
    /// purchase screen bonus dialog.
    /// </summary>
    public IEnumerator ConcedeEscapeDemandArmoredTruck(int cardId)
    {
        // Check if the user has insufficient conversation points.
        if ((conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus) < 4)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have enough conversation points.");
            // Setting selectedCardId to -1 clears the player's selection, so the refused demand is
            // not left chosen.
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else if (playerHandGO.GetComponent<PlayerHand>().cardCount == 10)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have room in your hand.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            
            // -4 + bonus is the actual charge. With a bonus of 1 the player loses 3 points.
            yield return StartCoroutine(ChangeConversationValue(-4 + buyYouMoreTimeDemandBonus));
            yield return StartCoroutine(ChangeDiceForNextRoll(1));
            
            escapeDemandArmoredCarConceded = true;
            demandConceded = true;
            
            // The purchase screen is shown only for the bonus dialog, and the coroutine waits for
            // the dialog to close before returning from it.
            yield return StartCoroutine(TempMoveToPurchaseScreen());
            
            demandArmoredTruckBuyBonusDialog.SetActive(true);
            while (demandArmoredTruckBuyBonusDialog.activeInHierarchy)
            {
                yield return null;
            }
            
            // The card is dealt from the purchased-cards deck after returning from the purchase
            // screen, and the demand is discarded only after that.
            ReturnFromPurchaseScreen();
            
            // Deal one card.
            yield return StartCoroutine(purchasedCardsDeck.GetComponent<Deck>().DealToChildDeck(1, true, true));
            
            // Move demand to discard pile.
            yield return StartCoroutine(escapeDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            
            EnableUserActions();
        }
        yield return null;
    }

    /// <summary>
    /// Costs 4 points, less the bonus. One hostage escapes, and if the game is still going, the
    /// next roll gets one extra die.
    /// </summary>
    public IEnumerator ConcedeEscapeDemandBus(int cardId)
    {
        // Check if the user has insufficient conversation points.
        if ((conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus) < 4)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have enough conversation points.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            
            // The demand is discarded before the hostage escapes.
            yield return StartCoroutine(ChangeConversationValue(-4 + buyYouMoreTimeDemandBonus));
            
            // Move demand to discard pile.
            yield return StartCoroutine(escapeDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            
            // Track that we have conceded this demand.
            escapeDemandBusConceded = true;
            demandConceded = true;
            
            // Hostage is released.
            yield return StartCoroutine(HostageEscape(1, false));
            
            // HostageEscape can end the game, and the dice bonus is only granted if it hasn't.
            if (gameState != GameControl.GameStates.GameOver)
            {
                yield return StartCoroutine(ChangeDiceForNextRoll(1));
            }
            
            EnableUserActions();
        }
        yield return null;
    }

    /// <summary>
    /// Costs 4 points, less the bonus, and adds two dice through ChangeDiceForAllNextRoll instead
    /// of the single-roll bonus the other demands use.
    /// </summary>
    public IEnumerator ConcedeEscapeDemandHelicopter(int cardId)
    {
        // Check if the user has insufficient conversation points.
        if ((conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus) < 4)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have enough conversation points.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            
            yield return StartCoroutine(ChangeConversationValue(-4 + buyYouMoreTimeDemandBonus));
            yield return StartCoroutine(ChangeDiceForAllNextRoll(2));
            
            escapeDemandHelicopterConceded = true;
            demandConceded = true;
            
            // Move demand to discard pile.
            yield return StartCoroutine(escapeDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            
            EnableUserActions();
        }
        yield return null;
    }

    /// <summary>
    /// Costs 4 points, less the bonus, and sets threat to 0.
    /// </summary>
    public IEnumerator ConcedeEscapeDemandJet(int cardId)
    {
        // Check if the user has insufficient conversation points.
        if ((conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus) < 4)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have enough conversation points.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            
            yield return StartCoroutine(ChangeConversationValue(-4 + buyYouMoreTimeDemandBonus));
            
            // Threat is read before it is reset, because the achievement below depends on the
            // value before conceding.
            int origThreat = threatCounter.GetComponent<Counter>().GetValue();
            yield return StartCoroutine(DoSetThreatValue(0, false));
            
            escapeDemandJetConceded = true;
            demandConceded = true;
            
            // Move demand to discard pile.
            yield return StartCoroutine(escapeDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            
            // The achievement needs threat to have been 6 or more at the moment of conceding.
            if ((origThreat >= 6) && !GetComponent<AchievementSystem>().connorConcedeLeerThreat6Obtained)
            {
                yield return StartCoroutine (GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.ConnorConcedeLeerThreat6));
            }
            
            EnableUserActions();
        }
        yield return null;
    }
    
    /// <summary>
    /// Always refuses and clears the selection. This card's effect instead comes through the roll
    /// in CheckForSecretPassge.
    /// </summary>
    public IEnumerator ConcedeEscapeDemandSecretPassage()
    {
        cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("This demand is not conceded in the normal manner.");
        cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        yield return null;
    }

    /// <summary>
    /// Costs 4 points plus one per held hostage, less the bonus, and releases all of those
    /// hostages. Example: 3 held with no bonus needs 7 points, charges 7 and frees 3.
    /// </summary>
    public IEnumerator ConcedeEscapeDemandSpeedboat(int cardId)
    {
        // Check if the user has insufficient conversation points.
        if ((conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus) < (4 + GetHeldHostageCount(false)))
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have enough conversation points.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            
            // The count is captured before paying, so the charge and the number of hostages
            // released always agree.
            int numHostagesReleased = GetHeldHostageCount(false);
            yield return StartCoroutine(ChangeConversationValue(-4 - numHostagesReleased + buyYouMoreTimeDemandBonus));
            
            // Move demand to discard pile.
            yield return StartCoroutine(escapeDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            
            escapeDemandSpeedboatConceded = true;
            demandConceded = true;
            
            // Hostages are released.
            yield return StartCoroutine(HostageEscape(numHostagesReleased, false));
            
            EnableUserActions();
        }
        yield return null;
    }

    /// <summary>
    /// Costs 4 points, less the bonus, and may only be conceded once GetHeldHostageCount(true) is
    /// 0. Conceding it eliminates the abductor.
    /// </summary>
    public IEnumerator ConcedeEscapeDemandSpeedboatWithExplosives(int cardId)
    {
        // Check if the user has insufficient conversation points.
        if ((conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus) < 4)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have enough conversation points.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else if (GetHeldHostageCount(true) != 0)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You may only concede this demand if there are no hostages remaining.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            
            yield return StartCoroutine(ChangeConversationValue(-4 + buyYouMoreTimeDemandBonus));
            
            // Move demand to discard pile.
            yield return StartCoroutine(escapeDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            
            escapeDemandSpeedboatExplosivesConceded = true;
            demandConceded = true;
            
            // This makes the speedboat explode.
            if (villainDeck.GetComponent<Deck>().cardCount == 3)
            {   
                yield return StartCoroutine(RolphAndDolphEliminate());
            }
            else
            {
                yield return StartCoroutine(AbductorEliminate(true));
            }
            
            EnableUserActions();
        }
        yield return null;
    }

    /// <summary>
    /// Costs no conversation points, but needs three conditions checked in this order: the bus is
    /// moving, the terror deck is empty, and it is the start of the last conversation. Conceding
    /// only sets the flags and discards the card.
    /// </summary>
    public IEnumerator ConcedeEscapeDemandOpenTheBorder(int cardId)
    {
        if (!gonzalosBusMoving)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("This demand can only be conceded if the bus is moving.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else if (terrorDeck.GetComponent<Deck>().cardCount > 0)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("This demand can only be conceded if the Pivotal Event has been revealed.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else if (!IsBeginningOfConversation(true))
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("Thus demand can only be conceded at the beginning of the last conversation.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            
            escapeDemandOpenTheBorderConceded = true;
            demandConceded = true;
            
            // Move demand to discard pile.
            yield return StartCoroutine(escapeDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            
            EnableUserActions();
        }
    }

    /// <summary>
    /// Costs 4 points, less the bonus. It sets a buy bonus of 2 and marks the demand as conceded.
    /// </summary>
    public IEnumerator ConcedeMajorDemandReleaseFugitives(int cardId)
    {
        // Check if the user has insufficient conversation points.
        if ((conversationCounter.GetComponent<Counter>().GetValue() + buyYouMoreTimeDemandBonus) < 4)
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().ShowInfoPanel("You do not have enough conversation points.");
            cardSelectionPanel.GetComponent<CardSelectionPanel>().selectedCardId = -1;
        }
        else
        {
            cardSelectionPanel.GetComponent<CardSelectionPanel>().HideDialog();
            DisableUserActions();
            
            yield return StartCoroutine(ChangeConversationValue(-4 + buyYouMoreTimeDemandBonus));
            
            // Add bonus and set flag needed for the end of game logic.
            majorDemandFugitivesBuyBonus = 2;
            demandConceded = true;
            majorDemandFugitivesConceded = true;
            
            // Move demand to discard pile.
            yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
            
            EnableUserActions();
        }
        yield return null;
    }

    // Special effect of the demand.
    public IEnumerator ConcedeMajorDemandRevenge(int cardId)
    {
        // This needs to kill 2 hostages,
        yield return StartCoroutine(HostageKill (2));
        
        // Move demand to discard pile.
        yield return StartCoroutine(majorDemandDeck.GetComponent<Deck>().MoveCardToChildDeck(cardId, true, true, true));
    }
}
