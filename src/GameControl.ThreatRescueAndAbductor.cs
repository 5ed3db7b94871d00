/*
 * Coroutines that move the threat and conversation counters and the hostage tallies one step at a
 * time, and settle what happens at each limit: hostage kills at threat 7, rescues at threat 0,
 * capture or elimination of the abductor, and Dolph taking over from Rolph. Each step plays a
 * card-effect animation and updates a Counter. Where a notice is needed, the code shows a
 * NotifyDialog and yields null each frame until the dialog's GameObject goes inactive, so callers
 * must start these through StartCoroutine and wait on them. Most step loops test gameState and
 * stop once GameOver is reached. The methods share GameControl fields such as the active villain,
 * the conceded-demand flags and the per-turn tallies, and call one another in chains, for example
 * threat decrease, then rescue, then capture.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public partial class GameControl : MonoBehaviour
{
    /// <summary>
    /// Changes threat by amount, one step at a time. Positive amounts raise the counter until it
    /// reads 7, and each step after that kills one hostage. Zero or negative amounts lower it until
    /// 0, and each step after that rescues one hostage through HostageEscape, passing dueToConv
    /// along. Nothing runs once gameState is GameOver. Example: threat 6 and amount 3 gives 6→7,
    /// then two single-hostage kills.
    /// </summary>
    public IEnumerator ChangeThreatValue(int amount, bool dueToConv)
    {
        if (gameState != GameStates.GameOver)
        {
            // A conceded fugitives demand adds one step to every increase, after its notice is
            // dismissed, so amount 2 becomes 3. Decreases are unaffected.
            if (amount > 0 && majorDemandFugitivesConceded)
            {
                fugitivesPenaltyNotify.GetComponent<NotifyDialog>().ShowDialog();
                // Waits one frame at a time while the dialog object stays active. Closing the
                // dialog is what lets the coroutine continue, and the same wait follows every
                // dialog below.
                while (fugitivesPenaltyNotify.activeInHierarchy)
                {
                    yield return null;
                }
                amount++;
            }

            // This local copy decides between changing the value and killing or rescuing. It is
            // re-read from the counter after each DoSetThreatValue, so it follows whatever the
            // counter actually holds.
            var currValue = threatCounter.GetComponent<Counter>().GetValue();

            if (amount > 0) // Increase threat.
            {
                // One InitThreatUp for the whole amount, then one ThreatAdjust animation per step
                // inside the loop.
                yield return StartCoroutine(cardEffectAnims.GetComponent<CardEffectAnimations>().InitThreatUp(amount));
                var threatIncreaseNotifyShown = false;
                // Do the rest of the adjustments.
                for (int i = 1; i <= amount && gameState != GameStates.GameOver; i++)
                {
                    yield return StartCoroutine(cardEffectAnims.GetComponent<CardEffectAnimations>().ThreatAdjust());

                    if (currValue == 7) // We're already at the max value, so we can't increment it anymore. Instead kill a hostage.
                    {
                        Debug.Log("Hostage killed!");
                        // The threat-at-max notice appears at most once per call, even when
                        // several steps in a row each kill a hostage.
                        if (!threatIncreaseNotifyShown)
                        {
                            threatIncreaseNotifyShown = true;
                            threatIncreaseNotify.GetComponent<NotifyDialog>().ShowDialog();
                            while (threatIncreaseNotify.activeInHierarchy)
                            {
                                yield return null;
                            }
                        }
                        yield return StartCoroutine(HostageKill(1));
                    }
                    else
                    {
                        Debug.Log("Changing threat value from " + currValue + " to " + (currValue + 1));
                        yield return StartCoroutine(DoSetThreatValue(currValue + 1, true));
                        currValue = threatCounter.GetComponent<Counter>().GetValue();
                        // Increases count against the per-turn reduction tally. Example: +1 and
                        // then -5 in the same turn moves the tally to -1 and then up to 4, so the
                        // trophy check below passes only on the fifth decrease step.
                        threatReductionInSingleTurn--;
                        // The dice-count dialogs fire when the value crosses from 1 to 2 and from
                        // 6 to 7. The decrease branch mirrors this at 1 and at 6.
                        if (currValue == 2)
                        {
                            numDiceChangeNotify.GetComponent<NumDiceChangeNotify>().ShowDialog(NumDiceChangeNotify.DialogModes.WorsenTo2Dice);
                            while (numDiceChangeNotify.activeInHierarchy)
                            {
                                yield return null;
                            }
                        }
                        else if (currValue == 7)
                        {
                            effectsAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.Disaster);
                            
                            // With Rolph active and not eliminated, and rolphEffectUsed still
                            // false, the Rolph notice is shown in place of the WorsenTo1Die
                            // dialog.
                            if (activeVillain == GameSettings.VillainIds.Rolph && !IsAbductorEliminated() && threatCounter.GetComponent<Counter>().GetValue() == 7 && !rolphEffectUsed)
                            {
                                reasonWithRolphNotify.GetComponent<NotifyDialog>().ShowDialog();
                                while (reasonWithRolphNotify.activeInHierarchy)
                                {
                                    yield return null;
                                }
                            }
                            else
                            {
                                numDiceChangeNotify.GetComponent<NumDiceChangeNotify>().ShowDialog(NumDiceChangeNotify.DialogModes.WorsenTo1Die);
                                while (numDiceChangeNotify.activeInHierarchy)
                                {
                                    yield return null;
                                }
                            }
                        }
                        // Quinn reaching 7 while still in play ends the game. The animations are
                        // reset, every held hostage is killed using the counter's current value,
                        // and the game is lost. This check runs after the dialog above, so both
                        // are shown.
                        if (activeVillain == GameSettings.VillainIds.Quinn && !IsAbductorEliminated() && currValue == 7)
                        {
                            quinnThreatAtMaxNotify.GetComponent<NotifyDialog>().ShowDialog();
                            while (quinnThreatAtMaxNotify.activeInHierarchy)
                            {
                                yield return null;
                            }
                            cardEffectAnims.GetComponent<CardEffectAnimations>().Reset();
                            yield return StartCoroutine(HostageKill(heldHostageCounter.GetComponent<Counter>().GetValue(), true, true, false));
                            yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameLost, "Quinn has escaped."));
                        }
                        else if (activeVillain == GameSettings.VillainIds.Quinn && currValue == 6)
                        {
                            // Quinn landing on 6 only sets quinnThreatAt6. Nothing in these
                            // methods clears it.
                            quinnThreatAt6 = true;
                        }
                        else if (this.IsGonzaloBusMovingNearCliffs() && currValue == 7)
                        {
                            effectsAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.BusCrash);
                            yield return new UnityEngine.WaitForSeconds(2);
                            yield return StartCoroutine(HostageKill(heldHostageCounter.GetComponent<Counter>().GetValue(), true, true, false));
                            yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameLostGonzaloCliff, "Game over.\nGonzalo has driven the bus off the cliff."));
                        }
                    }
                    // This is reached on every step, but currValue is 6 only right after a step
                    // lands there. The kill path needs 7, so it never triggers the flash. The
                    // decrease branch turns the flashing off again.
                    if (currValue == 6)
                    {
                        if (activeVillain == GameSettings.VillainIds.Quinn || 
                            (activeVillain == GameSettings.VillainIds.Gonzalo && this.IsGonzaloBusMovingNearCliffs()))
                        {
                            effectsAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.Disaster);
                            threatCounter.GetComponent<LightweightHighlighter>().FlashingOn(Color.red, 1.0f, 0.5f);
                        }
                    }
                }

                // After the loop, if the abductor is already eliminated and more than one hostage
                // is held, a notice is shown and then amount hostages are killed. This count
                // includes the extra fugitives step.
                if (IsAbductorEliminated() && heldHostageCounter.GetComponent<Counter>().GetValue() > 1)
                {
                    secondInCommandKillNotify.GetComponent<NotifyDialog>().ShowDialog();
                    while (secondInCommandKillNotify.activeInHierarchy)
                    {
                        yield return null;
                    }
                    yield return StartCoroutine(HostageKill(amount));
                }
            }
            else // Otherwise, decrease threat.
            {
                // Zero also takes this branch. InitThreatDown(0) runs and the loop below makes no
                // steps, so the only visible effect is that the flashing stops.
                threatCounter.GetComponent<LightweightHighlighter>().FlashingOff();
                yield return StartCoroutine(cardEffectAnims.GetComponent<CardEffectAnimations>().InitThreatDown(Math.Abs(amount)));
                var threatDecreaseNotifyShown = false;
                // i counts down from -1 to amount, so amount -3 gives three steps. Example: threat
                // 1 and amount -3 sets the counter to 0, then rescues two hostages.
                for (int i = -1; i >= amount && gameState != GameStates.GameOver; i--)
                {
                    yield return StartCoroutine(cardEffectAnims.GetComponent<CardEffectAnimations>().ThreatAdjust());

                    if (currValue - 1 < 0) // If the threat counter is zero, rescue a hostage instead of decreasing the threat.
                    {
                        Debug.Log("Hostage rescued!");
                        // The rescue-at-zero notice appears at most once per call.
                        if (!threatDecreaseNotifyShown)
                        {
                            threatDecreaseNotifyShown = true;
                            threatDecreaseNotify.GetComponent<NotifyDialog>().ShowDialog();
                            while (threatDecreaseNotify.activeInHierarchy)
                            {
                                yield return null;
                            }
                        }
                        // Rolph's capture state is snapshotted before the rescue. AbductorCapture
                        // sets rolphCaptured before starting the Dolph takeover, so a change here
                        // means the remaining steps must be dropped.
                        var oldRolphCaptured = rolphCaptured;
                        yield return StartCoroutine(HostageEscape(1, dueToConv));
                        if (!oldRolphCaptured && rolphCaptured) // If this just happened during the last hostage rescue, break the loop.
                        {
                            cardEffectAnims.GetComponent<CardEffectAnimations>().Reset();
                            break;
                        }
                    }
                    else
                    {
                        Debug.Log("Changing threat value from " + currValue + " to " + (currValue - 1));
                        yield return StartCoroutine(DoSetThreatValue(currValue - 1, true));
                        currValue = threatCounter.GetComponent<Counter>().GetValue();
                        // Only real decreases raise the per-turn tally. Rescues made at zero do
                        // not count toward the trophy below.
                        threatReductionInSingleTurn++;
                        if (currValue == 1)
                        {
                            numDiceChangeNotify.GetComponent<NumDiceChangeNotify>().ShowDialog(NumDiceChangeNotify.DialogModes.ImproveTo3Dice);
                            while (numDiceChangeNotify.activeInHierarchy)
                            {
                                yield return null;
                            }
                        }
                        else if (currValue == 6)
                        {
                            numDiceChangeNotify.GetComponent<NumDiceChangeNotify>().ShowDialog(NumDiceChangeNotify.DialogModes.ImproveTo2Dice);
                            while (numDiceChangeNotify.activeInHierarchy)
                            {
                                yield return null;
                            }
                        }
                        // Example: with the tally at 0, lowering threat from 5 to 0 in one call
                        // earns the trophy on the fourth step, at value 1, and the earlier dice
                        // dialog still appears first.
                        if (this.threatReductionInSingleTurn >= 4 &&
                             !GetComponent<AchievementSystem>().threatReduce4PlusObtained)
                        {
                            yield return StartCoroutine(GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.ThreatReduce4Plus));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves the conversation counter toward currValue + amount, one step at a time. The target is
    /// clamped to the range -4 to 20, and capped at 12 while Gonzalo's bus is moving in the desert.
    /// Example: 10 + 5 in the desert gives target 15, then 12, so two steps that set 11 and 12.
    /// </summary>
    public IEnumerator ChangeConversationValue(int amount)
    {
        var currValue = conversationCounter.GetComponent<Counter>().GetValue();
        var target = currValue + amount;
        // The above-20 notice comes before the desert cap, so +25 in the desert shows both
        // notices. If the counter already sits above 12 in the desert, the cap gives a negative
        // delta and an increase lowers it.
        if (target > 20)
        {
            target = 20;
            maxConvNotify.GetComponent<NotifyDialog>().ShowDialog();
            while (maxConvNotify.activeInHierarchy)
            {
                yield return null;
            }
        }
        // A target below -4 is clamped without any notice.
        if (target < -4)
        {
            target = -4;
        }
        if (IsGonzaloBusMovingInDesert() && target > 12)
        {
            target = 12;
            gonzaloDesertMaxConvNotify.GetComponent<NotifyDialog>().ShowDialog();
            while (gonzaloDesertMaxConvNotify.activeInHierarchy)
            {
                yield return null;
            }
        }


        // A delta of 0 means neither branch runs: no animation and no counter change.
        var delta = target - currValue;

        if (delta < 0)
        {
            yield return StartCoroutine(cardEffectAnims.GetComponent<CardEffectAnimations>().InitConvDown(Math.Abs(delta)));
            // Each step sets currValue - i outright, so the counter passes through every
            // intermediate value. Example: going from 3 down to 0 sets 2, then 1, then 0.
            for (int i = 1; i <= Math.Abs(delta); i++)
            {
                yield return StartCoroutine(cardEffectAnims.GetComponent<CardEffectAnimations>().ConvAdjust());
                Debug.Log("Setting conv counter to " + (currValue - i));
                yield return StartCoroutine(conversationCounter.GetComponent<Counter>().SetValue(currValue - i));
            }
        }
        else if (delta > 0)
        {
            yield return StartCoroutine(cardEffectAnims.GetComponent<CardEffectAnimations>().InitConvUp(Math.Abs(delta)));
            for (int i = 1; i <= delta; i++)
            {
                yield return StartCoroutine(cardEffectAnims.GetComponent<CardEffectAnimations>().ConvAdjust());
                Debug.Log("Setting conv counter to " + (currValue + i));
                yield return StartCoroutine(conversationCounter.GetComponent<Counter>().SetValue(currValue + i));
            }
        }
    }

    /// <summary>
    /// Calls the main overload with openBorder false, so a conceded open-border demand blocks any
    /// rescue made through this entry.
    /// </summary>
    public IEnumerator HostageEscape(int amount, bool dueToConv)
    {
        yield return StartCoroutine(HostageEscape(amount, false, dueToConv));
    }

    /// <summary>
    /// Clears the held and escaped highlights and then applies them again. The two checks are
    /// independent, so both green highlights can be on at the same time.
    /// </summary>
    public void AdjustCounterHighlighters()
    {
        heldHostageCounter.GetComponent<LightweightHighlighter>().ConstantOff(0.5f);
        escapedHostageCounter.GetComponent<LightweightHighlighter>().Off();
        if (GetComponent<StockholmSyndromeCounter>().GetValue() == 0 &&
                heldHostageCounter.GetComponent<Counter>().GetValue() == 0)
        {
            heldHostageCounter.GetComponent<LightweightHighlighter>().ConstantOn(Color.green, 3, 0.7f);
            killedHostageCounter.GetComponent<LightweightHighlighter>().FlashingOff();
        }
        // Example: 4 escaped against 2 killed, 1 held and 1 Stockholm gives 4 ≥ 4, so the winning
        // music plays and the escaped counter turns green.
        if (escapedHostageCounter.GetComponent<Counter>().GetValue() >= killedHostageCounter.GetComponent<Counter>().GetValue() + heldHostageCounter.GetComponent<Counter>().GetValue() + GetComponent<StockholmSyndromeCounter>().GetValue())
        {
            musicAudio.GetComponent<MusicAudio>().Play(MusicAudio.Sounds.PlayerWinning, false);
            escapedHostageCounter.GetComponent<LightweightHighlighter>().ConstantOn(Color.green, 3, 0.7f);
            killedHostageCounter.GetComponent<LightweightHighlighter>().FlashingOff();
        }
    }

    /// <summary>
    /// Rescues up to amount hostages, one per step. When none are held at all, a step attempts to
    /// capture the abductor instead. After the loop, unless the game has ended, it may show one
    /// tutorial advice step.
    /// </summary>
    public IEnumerator HostageEscape(int amount, bool openBorder, bool dueToConv)
    {
        // Captured before any change, so the tutorial check at the end can spot the first hostage
        // ever rescued.
        var origEscapedHostages = escapedHostageCounter.GetComponent<Counter>().GetValue();
        // With the open-border demand conceded, a normal rescue only shows this notice. No hostage
        // moves and the loop is skipped, but the tutorial checks below still run.
        if (escapeDemandOpenTheBorderConceded && !openBorder)
        {
            gonzaloOpenBorderRescuesNotify.GetComponent<NotifyDialog>().ShowDialog();
            while (gonzaloOpenBorderRescuesNotify.activeInHierarchy)
            {
                yield return null;
            }
        }
        else
        {
            yield return StartCoroutine(cardEffectAnims.GetComponent<CardEffectAnimations>().InitHostageRescue(amount));
            for (int i = 0; i < amount && gameState != GameStates.GameOver; i++)
            {
                yield return StartCoroutine(cardEffectAnims.GetComponent<CardEffectAnimations>().HostageAdjust());

                // The two counts pick the branch. A zero total leads to capture, a positive held
                // count leads to a rescue, and otherwise the total is non-zero while the held
                // count is zero, which leads to the Stockholm branch.
                int totalHeldHostages = GetHeldHostageCount(true);
                int heldHostages = GetHeldHostageCount(false);
                if (totalHeldHostages == 0) // We're already at the minimum value. Capture the abductor instead of decreasing the hostages.
                {
                    // A capture blocked by Gonzalo's moving bus or a conceded speedboat uses up
                    // the step. The loop goes on, so each remaining step shows the notice again.
                    if (activeVillain == GameSettings.VillainIds.Gonzalo && !IsAbductorEliminated() && gonzalosBusMoving)
                    {
                        gonzaloBusMovingCaptureCancelledNotify.GetComponent<NotifyDialog>().ShowDialog();
                        while (gonzaloBusMovingCaptureCancelledNotify.activeInHierarchy)
                        {
                            yield return null;
                        }
                    }
                    else if (escapeDemandSpeedboatConceded)
                    {
                        speedboatCaptureCancelledNotify.GetComponent<NotifyDialog>().ShowDialog();
                        while (speedboatCaptureCancelledNotify.activeInHierarchy)
                        {
                            yield return null;
                        }
                    }
                    else
                    {
                        // If the game continues after the capture, as in the Rolph-to-Dolph
                        // takeover, the animations are reset and the remaining steps are dropped.
                        // If it ends, the loop condition stops the loop.
                        yield return StartCoroutine(AbductorCapture(dueToConv));
                        if (gameState != GameStates.GameOver)
                        {
                            cardEffectAnims.GetComponent<CardEffectAnimations>().Reset();
                            break;
                        }
                    }
                }
                else if (heldHostages > 0)
                {
                    // The per-turn rescue tally is only incremented here. It carries over between
                    // calls and feeds the five-rescue trophy below.
                    this.rescuesInSingleTurn++;
                    Debug.Log("Changing held hostages value from " + heldHostages + " to " + (heldHostages - 1));
                    
                    // The held counter drops before the escaped counter is read and raised, each
                    // by exactly one.
                    yield return StartCoroutine(heldHostageCounter.GetComponent<Counter>().SetValue(heldHostages - 1));
                    var savedHostages = escapedHostageCounter.GetComponent<Counter>().GetValue();
                    
                    Debug.Log("Changing saved hostages value from " + savedHostages + " to " + (savedHostages + 1));
                    yield return StartCoroutine(escapedHostageCounter.GetComponent<Counter>().SetValue(savedHostages + 1));
                    
                    // Runs after both counters have changed, so the win-level highlight sees the
                    // new totals.
                    AdjustCounterHighlighters();

                    // When the last held hostage leaves, CheckForSecretPassge runs first. Both win
                    // checks afterwards depend on gameState and IsAbductorEliminated as they stand
                    // once it has finished.
                    if (heldHostageCounter.GetComponent<Counter>().GetValue() == 0 && gameState != GameStates.GameOver)
                    {
                        yield return StartCoroutine(this.CheckForSecretPassge());
                        if (gameState != GameStates.GameOver && IsAbductorEliminated())
                        {
                            yield return StartCoroutine(villainDeck.GetComponent<VillainEffectAnims>().DoVillainSurrender(true));
                            yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameWon, "There are no hostages left and the 2nd in command has surrendered."));
                        }
                        if (activeVillain == GameSettings.VillainIds.Quinn && !IsAbductorEliminated())
                        {
                            quinnHostagesReleasedNotify.GetComponent<NotifyDialog>().ShowDialog();
                            while (quinnHostagesReleasedNotify.activeInHierarchy)
                            {
                                yield return null;
                            }
                            yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameWon, "All hostages have been saved and Edward Quinn has surrendered."));
                        }
                    }

                    // The achievements are only awarded while the game is not over, so a rescue
                    // that just ended the game earns none.
                    if (gameState != GameStates.GameOver &&
                        threatCounter.GetComponent<Counter>().GetValue() >= 7 &&
                        !GetComponent<AchievementSystem>().rescueWhileKObtained)
                    {
                        // Trophy for a rescue made while threat is at 7 or more.
                        yield return StartCoroutine(GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.RescueWhileK));
                    }

                    if (gameState != GameStates.GameOver &&
                        rescuesInSingleTurn >= 5 &&
                        !GetComponent<AchievementSystem>().rescue5PlusObtained)
                    {
                        yield return StartCoroutine(GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.Rescue5Plus));
                    }
                }
                else if (GetComponent<StockholmSyndromeCounter>().GetValue() > 0)
                {
                    ltJacksonWastedRescueNotify.GetComponent<NotifyDialog>().ShowDialog();
                    while (ltJacksonWastedRescueNotify.activeInHierarchy)
                    {
                        yield return null;
                    }
                }
            }
        }

        // The else-if chain gives at most one advice step per call. The first two are one-time,
        // through their flags. Section20_1 has no flag, but origEscapedHostages being 0 limits it
        // to calls that start with no escaped hostages. Example for the half check: 3 escaped
        // against 1 killed and 2 held passes.
        if (gameState != GameStates.GameOver)
        {
            if (heldHostageCounter.GetComponent<Counter>().GetValue() == 0 && tutorialPlayAdviceEnabled && !zeroHostagesLeft)
            {
                zeroHostagesLeft = true;
                yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section23_1));
            }
            else if (escapedHostageCounter.GetComponent<Counter>().GetValue() >= killedHostageCounter.GetComponent<Counter>().GetValue() + heldHostageCounter.GetComponent<Counter>().GetValue() &&
                tutorialPlayAdviceEnabled && !halfHostagesRescued)
            {
                halfHostagesRescued = true;
                yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section24_1));
            }
            else if (origEscapedHostages == 0 && escapedHostageCounter.GetComponent<Counter>().GetValue() >= 1 && tutorialPlayAdviceEnabled)
            {
                yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section20_1));
            }
        }
    }

    /// <summary>
    /// Ends the game as lost. The plural message is chosen when the villain deck holds 3 cards.
    /// </summary>
    public IEnumerator AbductorEscape()
    {
        Debug.Log("Executing AbductorEscape()");
        var endGameStr = "The abductor has escaped.";
        if (villainDeck.GetComponent<Deck>().cardCount == 3)
        {
            endGameStr = "The abductors have escaped.";
        }
        yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameLost, endGameStr));
    }

    /// <summary>
    /// Dolph replaces Rolph. The villain deck's collider is switched off, Dolph becomes active
    /// before his card moves, and then a series of notices reuses one dialog by rewriting its text
    /// before each show. If any hostages are held, all of them are killed. If the game is still on,
    /// threat is set to 5, terror cards are discarded, demands are cleared, a new escape demand is
    /// dealt and the conversation is ended.
    /// </summary>
    private IEnumerator RolphToDolphTransfer(bool dueToConv)
    {
        // Nothing in this method turns the collider back on.
        villainDeck.GetComponent<BoxCollider>().enabled = false;
        activeVillain = GameSettings.VillainIds.Dolph;
        yield return StartCoroutine(villainDeck.GetComponent<VillainDeck>().MoveTopToChildDeck(
            false, false));
        
        effectsAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.Disaster);
        
        if (heldHostageCounter.GetComponent<Counter>().GetValue() > 0)
        {
            dolphTakeoverNotify.GetComponentInChildren<UnityEngine.UI.Text>().text = "Dolph Is Taking Over\n\nAll remaining hostages are killed.";
            dolphTakeoverNotify.GetComponent<NotifyDialog>().ShowDialog();
            while (dolphTakeoverNotify.activeInHierarchy)
            {
                yield return null;
            }
            yield return StartCoroutine(HostageKill(heldHostageCounter.GetComponent<Counter>().GetValue(), true, false, false));
        }
        if (gameState != GameStates.GameOver)
        {
            dolphTakeoverNotify.GetComponentInChildren<UnityEngine.UI.Text>().text = "Dolph Is Taking Over\n\nThreat set to 5.";
            dolphTakeoverNotify.GetComponent<NotifyDialog>().ShowDialog();
            while (dolphTakeoverNotify.activeInHierarchy)
            {
                yield return null;
            }
            // The threat is set straight to 5 with false as the second argument, where the
            // step-by-step changes in ChangeThreatValue pass true.
            yield return StartCoroutine(DoSetThreatValue(5, false));
            // All terror cards but one are dealt away. Example: 4 cards gives 3 dealt, while 1
            // card or an empty deck gives 0, and the notice is skipped.
            var numCardsToSkip = terrorDeck.GetComponent<Deck>().cardCount - 1;
            if (numCardsToSkip >= 1)
            {
                dolphTakeoverNotify.GetComponentInChildren<UnityEngine.UI.Text>().text = "Dolph Is Taking Over\n\nAll Red Terror cards are discarded.";
                dolphTakeoverNotify.GetComponent<NotifyDialog>().ShowDialog();
                while (dolphTakeoverNotify.activeInHierarchy)
                {
                    yield return null;
                }
                yield return StartCoroutine(terrorDeck.GetComponent<TerrorDeck>().DealToChildDeck(numCardsToSkip, false, false));
            }
            // Runs if any major or minor demand card is out or either flag is set. Only the drugs
            // and extended-silence flags are reset here, unlike the full reset in
            // AbductorEliminate.
            if (majorDemandDeck.GetComponent<MajorDemandDeck>().cardCount > 0 || terrorDemandsDeck.GetComponent<TerrorDemandDeck>().cardCount > 0 || majorDemandDrugsConceded || majorDemandExtendedSilenceConceded)
            {
                dolphTakeoverNotify.GetComponentInChildren<UnityEngine.UI.Text>().text = "Dolph Is Taking Over\n\nAll Major and Minor Demands are taken off the table.\nAny deals made with Rolph are cancelled.";
                dolphTakeoverNotify.GetComponent<NotifyDialog>().ShowDialog();
                while (dolphTakeoverNotify.activeInHierarchy)
                {
                    yield return null;
                }
                yield return StartCoroutine(majorDemandDeck.GetComponent<MajorDemandDeck>().MoveAllToChildDeck(false, false));
                yield return StartCoroutine(terrorDemandsDeck.GetComponent<TerrorDemandDeck>().MoveAllToChildDeck(false, false));
                majorDemandDrugsConceded = false;
                majorDemandExtendedSilenceConceded = false;
            }
            dolphTakeoverNotify.GetComponentInChildren<UnityEngine.UI.Text>().text = "Dolph Is Taking Over\n\nDolph has a new face-down Escape demand.";
            dolphTakeoverNotify.GetComponent<NotifyDialog>().ShowDialog();
            while (dolphTakeoverNotify.activeInHierarchy)
            {
                yield return null;
            }
            yield return StartCoroutine(masterEscapeDemandDeck.GetComponent<MasterEscapeDemandDeck>().DealToChildDeck(1, false, false));
            if (gameState != GameStates.GameOver) // In case the hostage rolls ended the game
            {
                dolphTakeoverNotify.GetComponentInChildren<UnityEngine.UI.Text>().text = "Dolph Is Taking Over\nThe current conversation ends immediately. Leftover effects from last card play are lost.";
                dolphTakeoverNotify.GetComponent<NotifyDialog>().ShowDialog();
                while (dolphTakeoverNotify.activeInHierarchy)
                {
                    yield return null;
                }
                // During a conversation, every effect after currConvCardEffectIdx is deleted, from
                // the last index down. Example: 5 effects with the index at 1 deletes indices 4, 3
                // and 2, and then an EndConv effect is queued.
                if (dueToConv)
                {
                    if (convCardEffects.effects.Length > (currConvCardEffectIdx + 1))
                    {
                        for (var a = convCardEffects.effects.Length - 1; a > currConvCardEffectIdx; a--)
                        {
                            convCardEffects.DeleteEffect(a);
                        }
                    }
                    // The Contains check means only one EndConv effect is ever added.
                    if (!convCardEffects.Contains(new ConversationCardEffect(ConversationCardEffect.ConversationEffects.EndConv, 0)))
                    {
                        convCardEffects.AddEffect(new ConversationCardEffect(
                            ConversationCardEffect.ConversationEffects.EndConv, 0));
                    }
                } 
                else
                {
                    // Outside a conversation, the conversation is ended directly instead of
                    // queuing an effect.
                    yield return StartCoroutine(EndConversation(true, false, -1));
                }
            }

        }
    }

    /// <summary>
    /// Eliminates Dolph while Rolph stays. It looks up Dolph's card ID, plays the elimination
    /// animation, moves his card out of the villain deck and makes Rolph active again. It then
    /// moves the sniper conversation card from the played pile into removedCardsDeck and sets
    /// dolphEliminatedFirst. A failed name lookup returns -1 and throws, stopping the coroutine.
    /// </summary>
    private IEnumerator DolphKilled()
    {
        var dolphId = villainDictionary.GetComponent<VillainCardDictionary>().GetCardIdForName("DOLPH PEDERSEN");
        if (dolphId == -1)
        {
            throw new Exception("Can't obtain ID for Dolph.");
        }
        yield return StartCoroutine(villainDeck.GetComponent<VillainEffectAnims>().DoVillainEliminate(false, true));
        yield return StartCoroutine(villainDeck.GetComponent<VillainDeck>().MoveCardToChildDeck(dolphId, 
            false, false, true));
        activeVillain = GameSettings.VillainIds.Rolph;

        // The sniper card's ID comes from the dictionary's name lookup. -1 means the lookup
        // failed.
        var sniperCardId = conversationCardDictionaryGO.GetComponent<CardDictionary>().GetCardIdForName("Sniper, take the shot!");
        if (sniperCardId == -1)
        {
            throw new Exception("Cannot find sniper card in dictionary.");
        }
        yield return StartCoroutine(playedCardsDeck.GetComponent<PlayedCardsDeck>().MoveCardToDeck(
            sniperCardId, removedCardsDeck, true, true, true));
        this.dolphEliminatedFirst = true;
    }

    /// <summary>
    /// With Rolph active and 3 cards in the villain deck, capture marks rolphCaptured and hands
    /// over to Dolph instead of ending the game. Otherwise the game is won, and dolphCaptured is
    /// recorded if Dolph was the one caught.
    /// </summary>
    public IEnumerator AbductorCapture(bool dueToConv)
    {
        if (activeVillain == GameSettings.VillainIds.Rolph && villainDeck.GetComponent<Deck>().cardCount == 3)
        {
            rolphCaptured = true;
            yield return StartCoroutine(villainDeck.GetComponent<VillainEffectAnims>().DoVillainSurrender(false));
            yield return StartCoroutine(RolphToDolphTransfer(dueToConv)); 
        }
        else
        {
            yield return StartCoroutine(villainDeck.GetComponent<VillainEffectAnims>().DoVillainSurrender(true));
            if (activeVillain == GameSettings.VillainIds.Dolph)
            {
                dolphCaptured = true;
            }
            yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameWon, "You have rescued at least  half of the hostages and have captured the abductor."));
        }
    }

    /// <summary>
    /// Plays the double elimination animation, then ends the game as won in the speedboat dialog
    /// mode.
    /// </summary>
    public IEnumerator RolphAndDolphEliminate()
    {
        yield return StartCoroutine(villainDeck.GetComponent<VillainEffectAnims>().DoDoubleVillainEliminate());
        yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameWonSpeedboat, "You have rescued at least half of the hostages and have eliminated the abductors."));
    }

    /// <summary>
    /// Tries to eliminate the abductor. An already eliminated abductor, Jackson, or Gonzalo on a
    /// moving bus without the open border only get a notice. If no hostages are held, outside
    /// Rolph's 3-card case, the game is won, with speedboat choosing the dialog mode. Otherwise a
    /// human shield blocks the attempt, Rolph's case kills Dolph or starts the takeover, and any
    /// other villain is replaced by the next villain card with all demands cleared.
    /// </summary>
    public IEnumerator AbductorEliminate(bool speedboat)
    {
        Debug.Log("Executing AbductorEliminate()");
        if (IsAbductorEliminated())
        {
            // Eliminating the 2nd in command doesn't count for anything.
            secondInCommandEliminateNotify.GetComponent<NotifyDialog>().ShowDialog();
            while (secondInCommandEliminateNotify.activeInHierarchy)
            {
                yield return null;
            }
        }
        else if (activeVillain == GameSettings.VillainIds.Jackson)
        {
            ltJacksonEliminateNotify.GetComponent<NotifyDialog>().ShowDialog();
            while (ltJacksonEliminateNotify.activeInHierarchy)
            {
                yield return null;
            }
        }
        else if (activeVillain == GameSettings.VillainIds.Gonzalo && !IsAbductorEliminated() && gonzalosBusMoving && !escapeDemandOpenTheBorderConceded)
        {
            gonzaloBusMovingEliminateCancelledNotify.GetComponent<NotifyDialog>().ShowDialog();
            while (gonzaloBusMovingEliminateCancelledNotify.activeInHierarchy)
            {
                yield return null;
            }
        }
        else
        {
            // The win needs a held total of zero, and it excludes the case where Rolph leads with
            // 3 villain cards, which is handled below.
            if (GetHeldHostageCount(true) == 0 && (activeVillain != GameSettings.VillainIds.Rolph || villainDeck.GetComponent<Deck>().cardCount != 3))
            {
                yield return StartCoroutine(villainDeck.GetComponent<VillainEffectAnims>().DoVillainEliminate(true, false));
                // Trophy for eliminating within the first three conversations, checked before the
                // game-over dialog.
                if (convCount <= 3 && !GetComponent<AchievementSystem>().eliminateTurn3Obtained)
                {
                    yield return StartCoroutine(GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.EliminateTurn3));
                }
                if (!speedboat)
                {
                    yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameWon, "You have rescued at least half of the hostages and have eliminated the abductor."));
                }
                else
                {
                    yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameWonSpeedboat, "You have rescued at least half of the hostages and have eliminated the abductor."));
                }
            }
            else
            {
                // While humanShield is set, the attempt only shows its notice.
                if (humanShield)
                {
                    humanShieldNotify.GetComponent<NotifyDialog>().ShowDialog();
                    while (humanShieldNotify.activeInHierarchy)
                    {
                        yield return null;
                    }
                } 
                else if (activeVillain == GameSettings.VillainIds.Rolph && villainDeck.GetComponent<Deck>().cardCount == 3) // 2 villains and Rolph is still the head.
                {
                    // With dolphAngrySniper set, this elimination removes Dolph and Rolph stays.
                    // Otherwise Rolph is eliminated and Dolph takes over, with dueToConv forced
                    // true so the conversation end is queued as an effect.
                    if (dolphAngrySniper)
                    {
                        // Rolph has now been eliminated. Dolph is fully killed.
                        yield return StartCoroutine(DolphKilled());
                    }
                    else
                    {
                        yield return StartCoroutine(villainDeck.GetComponent<VillainEffectAnims>().DoVillainEliminate(false, false));
                        yield return StartCoroutine(RolphToDolphTransfer(dueToConv: true));
                    }
                }
                else
                {
                    yield return StartCoroutine(villainDeck.GetComponent<VillainEffectAnims>().DoVillainEliminate(false, false));
                    abductorEliminatedNotify.GetComponent<NotifyDialog>().ShowDialog();
                    while (abductorEliminatedNotify.activeInHierarchy)
                    {
                        yield return null;
                    }

                    // When the open-border demand is conceded, its hostage rolls follow the
                    // elimination notice.
                    if (this.escapeDemandOpenTheBorderConceded)
                    {
                        yield return StartCoroutine(this.DoOpenTheBorderHostageRolls());
                    }
                    // The two trophy checks do not test gameState, so they run even if the
                    // open-border rolls ended the game.
                    if (convCount <= 3 && !GetComponent<AchievementSystem>().eliminateTurn3Obtained)
                    {
                        yield return StartCoroutine(GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.EliminateTurn3));
                    }
                    if (activeVillain == GameSettings.VillainIds.Arkayne &&
                        this.heldHostageCounter.GetComponent<Counter>().GetValue() >= 2 &&
                        !GetComponent<AchievementSystem>().arkayneElimObtained)
                    {
                        yield return StartCoroutine(GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.ArkayneElim));
                    }


                    // Eliminating Quinn with an empty terror deck sets quinnEliminatedLastTurn.
                    if (this.activeVillain == GameSettings.VillainIds.Quinn && this.terrorDeck.GetComponent<Deck>().cardCount == 0)
                    {
                        this.quinnEliminatedLastTurn = true;
                    }
                    if (gameState != GameStates.GameOver)
                    {

                        // If the game continues, the next villain card becomes active, every
                        // demand deck is emptied, and every conceded-demand flag listed below is
                        // cleared, so no deal carries over to the second in command.
                        yield return StartCoroutine(villainDeck.GetComponent<VillainDeck>().MoveTopToChildDeck(false, false));
                        secondInCommandAppearanceNotify.GetComponent<NotifyDialog>().ShowDialog();
                        while (secondInCommandAppearanceNotify.activeInHierarchy)
                        {
                            yield return null;
                        }

                        yield return StartCoroutine(majorDemandDeck.GetComponent<MajorDemandDeck>().MoveAllToChildDeck(false, false));
                        yield return StartCoroutine(escapeDemandDeck.GetComponent<EscapeDemandDeck>().MoveAllToChildDeck(false, false));
                        yield return StartCoroutine(terrorDemandsDeck.GetComponent<TerrorDemandDeck>().MoveAllToChildDeck(false, false));
                        majorDemandMoneyConceded = false;
                        majorDemandWeaponsConceded = false;
                        majorDemandFugitivesConceded = false;
                        escapeDemandBusConceded = false;
                        escapeDemandArmoredCarConceded = false;
                        escapeDemandHelicopterConceded = false;
                        escapeDemandJetConceded = false;
                        terrorDemandWaterConceded = false;
                        terrorDemandDocumentsConceded = false;
                        majorDemandTenureConceded = false;
                        majorDemandFireLeadersConceded = false;
                        majorDemandGoldenParachuteConceded = false;
                        terrorDemandNameInformantConceded = false;
                        majorDemandDrugsConceded = false;
                        majorDemandExtendedSilenceConceded = false;
                        terrorDemandBulletproofVestsConceded = false;
                        escapeDemandSpeedboatConceded = false;
                        terrorDemandRefuelConceded = false;
                        majorDemandFasterBusConceded = false;
                        majorDemandGetRidOfChoppersConceded = false;
                        escapeDemandOpenTheBorderConceded = false;
                    }
                }
            }
        }
    }
}
