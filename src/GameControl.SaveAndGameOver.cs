/*
 * Ends a game and routes the player back to the splash scene, and saves the game's state, toggles
 * player input, and switches the camera between the main board and the buy board. Save writes each
 * field of the game state to PlayerPrefs under its own key. GameOver is a coroutine that runs the
 * ending in a fixed order: it locks input, plays a sound, marks the game over and erases the save,
 * and waits for the game-over dialog to close. It then either shows a tutorial lesson or shows
 * stats, records wins and checks the unlock, and may show the rating prompt before it reloads the
 * splash scene. DisableUserActions and EnableUserActions pair the hand, zoom and button switches,
 * and EnableUserActions does nothing once gameState is GameOver.
 */
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class GameControl : MonoBehaviour
{
	/// <summary>
	/// Pairs a demand category with the id of the card that carries it; the constructor sets both
	/// properties.
	/// </summary>
	public class Demand
	{
		public Demand(DemandTypes demandType, int cardId)
		{
			this.demandType = demandType;
			this.cardId = cardId;
		}

		public DemandTypes demandType { get; set; }

		public int cardId { get; set; }

		/// <summary>
		/// None is the first member and so the zero value, which means a DemandTypes field that was
		/// never assigned reads as None.
		/// </summary>
		public enum DemandTypes
		{
			None,
			Escape,
			Major,
			Terror
		}
	}

    /// <summary>
    /// Upper limit on how many times the rating prompt is shown. Choosing Yes stores this value as
    /// the count at once, so the prompt never appears again.
    /// </summary>
    private static int maxReviewNags = 3;

    /// <summary>
    /// Writes each field under a key of the same name. Enums are stored as their int value and
    /// bools as 1 for true and 0 for false, so a loader has to read each key by that exact name and
    /// treat nonzero as true. A new state field needs a new key here and a matching read wherever
    /// the save is loaded.
    /// </summary>
    public void Save()
    {
        // Enums are stored as their underlying int, so reordering the GameStates or VillainIds
        // members would change what an existing save means.
        PlayerPrefs.SetInt("gameState", (int)gameState);
        PlayerPrefs.SetInt("activeVillain", (int)activeVillain);
        PlayerPrefs.SetInt("changeOfPlans", changeOfPlans ? 1 : 0);
        PlayerPrefs.SetInt("humanShield", humanShield ? 1 : 0);
        PlayerPrefs.SetInt("convCount", convCount);
        PlayerPrefs.SetInt("playedCardCount", playedCardCount);
        PlayerPrefs.SetInt("improveNextRoll", improveNextRoll ? 1 : 0);
        PlayerPrefs.SetInt("improveAllNextRolls", improveAllNextRolls ? 1 : 0);
        PlayerPrefs.SetInt("changeDiceNextRoll", changeDiceNextRoll ? 1 : 0);
        PlayerPrefs.SetInt("changeDiceNextRollAmount", changeDiceNextRollAmount);
        PlayerPrefs.SetInt("changeDiceAllNextRoll", changeDiceAllNextRoll ? 1 : 0);
        PlayerPrefs.SetInt("changeDiceAllNextRollAmount", changeDiceAllNextRollAmount);
        PlayerPrefs.SetInt("majorDemandFugitivesBuyBonus", majorDemandFugitivesBuyBonus);
        PlayerPrefs.SetInt("majorDemandMoneyConceded", majorDemandMoneyConceded ? 1 : 0);
        PlayerPrefs.SetInt("majorDemandWeaponsConceded", majorDemandWeaponsConceded ? 1 : 0);
        PlayerPrefs.SetInt("majorDemandFugitivesConceded", majorDemandFugitivesConceded ? 1 : 0);
        PlayerPrefs.SetInt("escapeDemandBusConceded", escapeDemandBusConceded ? 1 : 0);
        PlayerPrefs.SetInt("escapeDemandJetConceded", escapeDemandJetConceded ? 1 : 0);
        PlayerPrefs.SetInt("terrorDemandWaterConceded", terrorDemandWaterConceded ? 1 : 0);
        PlayerPrefs.SetInt("terrorDemandDocumentsConceded", terrorDemandDocumentsConceded ? 1 : 0);
        PlayerPrefs.SetInt("majorDemandTenureConceded", majorDemandTenureConceded ? 1 : 0);
        PlayerPrefs.SetInt("majorDemandTerminationConceded", majorDemandTerminationConceded ? 1 : 0);
        PlayerPrefs.SetInt("majorDemandFireLeadersConceded", majorDemandFireLeadersConceded ? 1 : 0);
        PlayerPrefs.SetInt("majorDemandGoldenParachuteConceded", majorDemandGoldenParachuteConceded ? 1 : 0);
        PlayerPrefs.SetInt("terrorDemandNameInformantConceded", terrorDemandNameInformantConceded ? 1 : 0);
        PlayerPrefs.SetInt("majorDemandDrugsConceded", majorDemandDrugsConceded ? 1 : 0);
        PlayerPrefs.SetInt("majorDemandExtendedSilenceConceded", majorDemandExtendedSilenceConceded ? 1 : 0);
        PlayerPrefs.SetInt("terrorDemandBulletproofVestsConceded", terrorDemandBulletproofVestsConceded ? 1 : 0);
        PlayerPrefs.SetInt("escapeDemandSpeedboatConceded", escapeDemandSpeedboatConceded ? 1 : 0);
        PlayerPrefs.SetInt("terrorDemandRefuelConceded", terrorDemandRefuelConceded ? 1 : 0);
        PlayerPrefs.SetInt("majorDemandFasterBusConceded", majorDemandFasterBusConceded ? 1 : 0);
        PlayerPrefs.SetInt("majorDemandGetRidOfChoppersConceded", majorDemandGetRidOfChoppersConceded ? 1 : 0);
        PlayerPrefs.SetInt("escapeDemandOpenTheBorderConceded", escapeDemandOpenTheBorderConceded ? 1 : 0);
        PlayerPrefs.SetInt("buyYouMoreTimeDemandBonus", buyYouMoreTimeDemandBonus);
        PlayerPrefs.SetInt("connorFirstWarningShown", connorFirstWarningShown ? 1 : 0);
        PlayerPrefs.SetInt("dolphAngrySniper", dolphAngrySniper ? 1 : 0);
        PlayerPrefs.SetInt("rolphEffectUsed", rolphEffectUsed ? 1 : 0);
        PlayerPrefs.SetInt("lastTerrorCardWasDemand", lastTerrorCardWasDemand ? 1 : 0);
        PlayerPrefs.SetInt("cancelAllHostageKills", cancelAllHostageKills ? 1 : 0);
        PlayerPrefs.SetInt("gonzalosBusMoving", gonzalosBusMoving ? 1 : 0);
        PlayerPrefs.SetInt("fieldTacticsDetourPurchased", fieldTacticsDetourPurchased ? 1 : 0);
        PlayerPrefs.SetInt("convCardPlayed", convCardPlayed ? 1 : 0);
        PlayerPrefs.SetInt("lastTerrorCardId", lastTerrorCardId);
        PlayerPrefs.SetInt("tutorialThreatRollFailed", tutorialThreatRollFailed ? 1 : 0);
        PlayerPrefs.SetInt("buyRoundSkipped", buyRoundSkipped ? 1 : 0);
        PlayerPrefs.SetInt("convCardReturnSeen", convCardReturnSeen ? 1 : 0);
        PlayerPrefs.SetInt("terrorDrawSeen", terrorDrawSeen ? 1 : 0);
        PlayerPrefs.SetInt("buyRoundEntered", buyRoundEntered ? 1 : 0);
        PlayerPrefs.SetInt("tutorialDemandConcedeLessonShown", tutorialDemandConcedeLessonShown ? 1 : 0);
        PlayerPrefs.SetInt("discardTerrorDeckTutorialShown", discardTerrorDeckTutorialShown ? 1 : 0);
        PlayerPrefs.SetInt("tutorialRulesExplanationsEnabled", tutorialRulesExplanationsEnabled ? 1 : 0);
        PlayerPrefs.SetInt("tutorialPlayAdviceEnabled", tutorialPlayAdviceEnabled ? 1 : 0);
        PlayerPrefs.SetInt("tutorialReviewBasicMaterial", tutorialReviewBasicMaterial ? 1 : 0);
        PlayerPrefs.SetInt("halfHostagesRescued", halfHostagesRescued ? 1 : 0);
        PlayerPrefs.SetInt("zeroHostagesLeft", zeroHostagesLeft ? 1 : 0);
        PlayerPrefs.SetInt("cardThreatRolls", cardThreatRolls);
        PlayerPrefs.SetInt("cardThreatRollSuccesses", cardThreatRollSuccesses);
        PlayerPrefs.SetInt("rescuesInSingleTurn", rescuesInSingleTurn);
        PlayerPrefs.SetInt("threatReductionInSingleTurn", threatReductionInSingleTurn);
        PlayerPrefs.SetInt("revealedDemandsCnt", revealedDemandsCnt);
        PlayerPrefs.SetInt("demandConceded", demandConceded ? 1 : 0);
        PlayerPrefs.SetInt("reroll", reroll ? 1 : 0);
        PlayerPrefs.SetInt("majorDemandMedicalCareConceded", majorDemandMedicalCareConceded ? 1 : 0);
        PlayerPrefs.SetInt("quinnEliminatedLastTurn", quinnEliminatedLastTurn ? 1 : 0);
        PlayerPrefs.SetInt("quinnThreatAt6", quinnThreatAt6 ? 1 : 0);
        PlayerPrefs.SetInt("reasonedWithRolph", reasonedWithRolph ? 1 : 0);
        PlayerPrefs.SetInt("dolphEliminatedFirst", dolphEliminatedFirst ? 1 : 0);
        PlayerPrefs.SetInt("dolphCaptured", dolphCaptured ? 1 : 0);
        PlayerPrefs.SetInt("rolphCaptured", rolphCaptured ? 1 : 0);
        PlayerPrefs.SetInt("multiEndOfConversation", multiEndOfConversation ? 1 : 0);
        PlayerPrefs.SetInt("maxStockholmSyndromeCount", maxStockholmSyndromeCount);
        PlayerPrefs.SetInt("majorDemandEvidenceAgainstRealConceded", majorDemandEvidenceAgainstRealConceded ? 1 : 0);
        PlayerPrefs.SetInt("majorDemandEvidenceToAbsolveConceded", majorDemandEvidenceToAbsolveConceded ? 1 : 0);
        PlayerPrefs.SetInt("stockholmRescuesInTurn", stockholmRescuesInTurn);
        PlayerPrefs.SetInt("tacticsDetourPlayed", tacticsDetourPlayed ? 1 : 0);
        PlayerPrefs.SetInt("tacticsRoadblockPlayed", tacticsRoadblockPlayed ? 1 : 0);
        PlayerPrefs.SetInt("hostageTakenInCity", hostageTakenInCity ? 1 : 0);
    }

    /// <summary>
    /// Must be started with StartCoroutine, because it waits on other coroutines and dialogs across
    /// frames and ends by loading a new scene.
    /// </summary>
    public IEnumerator GameOver(GameOverDialog.DialogModes mode, string gameOverText)
    {
        // Animations are reset and input is locked first, so no card play, zoom or button press
        // can change the game state while the ending runs.
        cardEffectAnims.GetComponent<CardEffectAnimations>().Reset();
        DisableUserActions();

        if (mode == GameOverDialog.DialogModes.GameWon)
        {
            // On a plain GameWon the music fades out over half a second and is switched off before
            // the win sound plays. Every other mode, GameWonSpeedboat included, leaves the music
            // playing and plays the Disaster sound.
            yield return StartCoroutine(musicAudio.GetComponent<MusicAudio>().FadeOut(0.5f));
            musicAudio.SetActive(false);
            effectsAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.GameWon);
        }
        else
        {
            effectsAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.Disaster);
        }

        Debug.Log("Executing GameOver()");

        // Setting GameOver before the dialog opens makes EnableUserActions do nothing from here
        // on. Erasing the save means a finished game cannot be resumed.
        gameState = GameStates.GameOver;
        GetComponent<SaveRestoreGame>().EraseSave();
        yield return StartCoroutine(gameOverDialog.GetComponent<GameOverDialog>().ShowDialog(mode, gameOverText));

        // ShowDialog ends once the dialog is shown, so this loop is what actually waits for the
        // player to close the dialog.
        while (gameOverDialog.activeInHierarchy)
        {
            yield return null;
        }

        // When tutorial rule explanations are on, the closing lesson replaces the stats screen,
        // the win tallies and the unlock check.
        if (tutorialRulesExplanationsEnabled)
        {
            if (mode == GameOverDialog.DialogModes.GameWon)
            {
                yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section27_1));
            }
            else
            {
                yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section28_1));
            }
        }
        else
        {
            // Show the game stats
            Debug.Log("Showing end of game stats");
            // Both win modes count as a win for the stats screen. It receives the escaped and
            // killed hostage counts and the threat roll totals gathered during play.
            endOfGameStatsDialog.GetComponent<NegotiatorStatsDialog>().ShowDialog(activeVillain, mode == GameOverDialog.DialogModes.GameWon || mode == GameOverDialog.DialogModes.GameWonSpeedboat,
                escapedHostageCounter.GetComponent<Counter>().GetValue(), killedHostageCounter.GetComponent<Counter>().GetValue(), cardThreatRolls, cardThreatRollSuccesses);

            while (endOfGameStatsDialog.activeInHierarchy)
            {
                Debug.Log("Stalling while end of game stats opened");
                yield return null;
            }


            // Only GameWon updates the tallies, so GameWonSpeedboat adds no win. Wins goes up by
            // one, for example from 4 to 5, and the flags of the beaten villain are set to 1.
            if (mode == GameOverDialog.DialogModes.GameWon)
            {
                int totalWins = PlayerPrefs.GetInt("Wins", 0);
                totalWins++;
                PlayerPrefs.SetInt("Wins", totalWins);

                if (activeVillain == GameSettings.VillainIds.Arkayne)
                {
                    PlayerPrefs.SetInt("ArkayneWin", 1);
                    PlayerPrefs.SetInt("ArkayneConsecWin", 1);
                }
                else if (activeVillain == GameSettings.VillainIds.Donna)
                {
                    PlayerPrefs.SetInt("DonnaWin", 1);
                    PlayerPrefs.SetInt("DonnaConsecWin", 1);
                }
                else if (activeVillain == GameSettings.VillainIds.Quinn)
                {
                    PlayerPrefs.SetInt("QuinnWin", 1);
                    PlayerPrefs.SetInt("QuinnConsecWin", 1);
                }
                else if (activeVillain == GameSettings.VillainIds.Jackson)
                {
                    // A Jackson win is recorded under the difficulty chosen in the selection
                    // dialog. Any choice other than the three listed sets no flag.
                    if (ltJacksonDifficultySelectionDialog.GetComponent<LtJacksonDifficultySelectDialog>().userChoice == LtJacksonDifficultySelectDialog.UserChoices.Easy)
                    {
                        PlayerPrefs.SetInt("JacksonEasyWin", 1);
                    }
                    else if (ltJacksonDifficultySelectionDialog.GetComponent<LtJacksonDifficultySelectDialog>().userChoice == LtJacksonDifficultySelectDialog.UserChoices.Normal)
                    {
                        PlayerPrefs.SetInt("JacksonNormalWin", 1);
                    }
                    else if (ltJacksonDifficultySelectionDialog.GetComponent<LtJacksonDifficultySelectDialog>().userChoice == LtJacksonDifficultySelectDialog.UserChoices.Hard)
                    {
                        PlayerPrefs.SetInt("JacksonHardWin", 1);
                    }
                }

                PlayerPrefs.Save();
            }

            // The unlock notice appears only while the expansion1 key still reads 0 and all three
            // villain win flags are set, so it shows at most once. The check runs after every
            // non-tutorial game over, including losses.
            if (PlayerPrefs.GetInt(Purchaser.expansion1, 0) == 0 &&
                PlayerPrefs.GetInt("ArkayneWin", 0) > 0 &&
                PlayerPrefs.GetInt("DonnaWin", 0) > 0 &&
                PlayerPrefs.GetInt("QuinnWin", 0) > 0)
            {
                connorUnlockNotify.GetComponent<NotifyDialog>().ShowDialog(true);
                while (connorUnlockNotify.activeInHierarchy)
                {
                    yield return null;
                }
                PlayerPrefs.SetInt(Purchaser.expansion1, 1);
            }
        }

        if (mode == GameOverDialog.DialogModes.GameWon)
        {
            // Achievements are checked only for a plain GameWon, and the coroutine waits for that
            // check to finish before it moves on.
            yield return StartCoroutine(GetComponent<AchievementSystem>().CheckForEndOfGameAchievements(activeVillain));
        }

        // The rating prompt needs all of these: a plain win, play advice turned off, an empty
        // terror deck, exactly one more escaped hostage than killed ones (3 escaped and 2 killed
        // passes, 3 and 3 does not), and a stored count below the limit.
        int rateAppNagCount = PlayerPrefs.GetInt("rateAppPromptCount", 0);
        if (mode == GameOverDialog.DialogModes.GameWon &&
            !tutorialPlayAdviceEnabled &&
            terrorDeck.GetComponent<TerrorDeck>().cardCount == 0 &&
            (killedHostageCounter.GetComponent<Counter>().GetValue() + 1) == escapedHostageCounter.GetComponent<Counter>().GetValue() &&
            rateAppNagCount < maxReviewNags)
        {
            appRatingDialog.GetComponent<AppReviewNagDialog>().ShowDialog();

            while (appRatingDialog.activeInHierarchy)
            {
                yield return null;
            }

            // Yes jumps the count to the limit. Any other answer adds one, so after three refusals
            // the prompt never appears again.
            if (appRatingDialog.GetComponent<AppReviewNagDialog>().userChoice == AppReviewNagDialog.UserChoices.Yes)
            {
                PlayerPrefs.SetInt("rateAppPromptCount", maxReviewNags);
                PlayerPrefs.Save();
                Application.OpenURL("market://details?id=com.EvriBex.HostageNegotiator");
            }
            else
            {
                rateAppNagCount++;
                PlayerPrefs.SetInt("rateAppPromptCount", rateAppNagCount);
                PlayerPrefs.Save();
            }
        }

        // Any mode other than GameWon clears the consecutive-win flags for these three villains. A
        // later plain win against a villain sets its flag back to 1.
        if (mode != GameOverDialog.DialogModes.GameWon)
        {
            PlayerPrefs.SetInt("ArkayneConsecWin", 0);
            PlayerPrefs.SetInt("DonnaConsecWin", 0);
            PlayerPrefs.SetInt("QuinnConsecWin", 0);
            PlayerPrefs.Save();
        }

        Debug.Log("Ready to loop back to opening screen");

        // This starts it over
        if (gameSettings != null)
        {
            // The Restart launch type tells the splash scene how to start. With no gameSettings
            // object the coroutine just ends and the current scene stays loaded.
            gameSettings.GetComponent<GameSettings>().introLaunchType = GameSettings.IntroLaunchTypes.Restart;
            SceneManager.LoadScene("Splash");
        }
    }

    /// <summary>
    /// Performs the same return to the splash scene as the end of GameOver, but it does not erase
    /// the save, record stats or show any dialog.
    /// </summary>
    public void ExitGame()
    {
        if (gameSettings != null)
        {
            gameSettings.GetComponent<GameSettings>().introLaunchType = GameSettings.IntroLaunchTypes.Restart;
            SceneManager.LoadScene("Splash");
        }
    }

    /// <summary>
    /// Surrendering is a GameLost ending. The text is plural only when the villain deck holds
    /// exactly 3 cards; any other count gives the singular text.
    /// </summary>
    public IEnumerator SurrenderGame()
    {
        string endGameStr = "The abductor has escaped.";

        if (villainDeck.GetComponent<Deck>().cardCount == 3)
        {
            endGameStr = "The abductors have escaped.";
        }

        yield return StartCoroutine(GameOver(GameOverDialog.DialogModes.GameLost, endGameStr));
    }

    public void ViewMarket()
    {
        // Each buy-board counter copies the matching main-board value through its own coroutine,
        // and none of them is awaited, so the counters can still be animating while the camera
        // moves.
        StartCoroutine(buyBoardHeldHostagesCounter.GetComponent<Counter>().SetValue(GetHeldHostageCount(false)));
        StartCoroutine(buyBoardKilledHostagesCounter.GetComponent<Counter>().SetValue(killedHostageCounter.GetComponent<Counter>().GetValue()));
        StartCoroutine(buyBoardEscapedHostagesCounter.GetComponent<Counter>().SetValue(escapedHostageCounter.GetComponent<Counter>().GetValue()));
        StartCoroutine(buyBoardThreatCounter.GetComponent<Counter>().SetValue(threatCounter.GetComponent<Counter>().GetValue()));
        StartCoroutine(buyBoardConversationPointCounter.GetComponent<Counter>().SetValue(conversationCounter.GetComponent<Counter>().GetValue()));

        // Purchase cards are frozen and fully shown, so on this visit the board can only be viewed
        // and no card can be bought.
        availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().DisableMovement();
        availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().UnmaskAll();

        GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsButton().SetActive(false);
        GetComponent<LayoutManager>().GetBuyBoardReturnToGameButton().SetActive(true);

        mainCamera.GetComponent<CameraControl>().MoveToCardPurchase();
    }

    /// <summary>
    /// Reverses the camera move and the button swap from ViewMarket. It leaves the available deck's
    /// movement and masking as ViewMarket set them.
    /// </summary>
    public void ReturnToGame()
    {
        mainCamera.GetComponent<CameraControl>().MoveToMainBoard();
        GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsButton().SetActive(true);
        GetComponent<LayoutManager>().GetBuyBoardReturnToGameButton().SetActive(false);
    }

    /// <summary>
    /// Covers the same nine zoom flags as EnableZooms, so a deck added to one list also has to be
    /// added to the other.
    /// </summary>
    private void DisableZooms()
    {
        villainDeck.GetComponent<Deck>().zoomEnabled = false;
        majorDemandDeck.GetComponent<Deck>().zoomEnabled = false;
        escapeDemandDeck.GetComponent<Deck>().zoomEnabled = false;
        terrorDemandsDeck.GetComponent<Deck>().zoomEnabled = false;
        playerHandGO.GetComponent<Deck>().zoomEnabled = false;
        playedCardsDeck.GetComponent<Deck>().zoomEnabled = false;
        terrorDeck.GetComponent<Deck>().zoomEnabled = false;
        terrorDiscards.GetComponent<Deck>().zoomEnabled = false;
        busLocationInset.GetComponent<BusLocationInset>().zoomEnabled = false;
    }

    private void EnableZooms()
    {
        villainDeck.GetComponent<Deck>().zoomEnabled = true;
        majorDemandDeck.GetComponent<Deck>().zoomEnabled = true;
        escapeDemandDeck.GetComponent<Deck>().zoomEnabled = true;
        terrorDemandsDeck.GetComponent<Deck>().zoomEnabled = true;
        playerHandGO.GetComponent<Deck>().zoomEnabled = true;
        playedCardsDeck.GetComponent<Deck>().zoomEnabled = true;
        terrorDeck.GetComponent<Deck>().zoomEnabled = true;
        terrorDiscards.GetComponent<Deck>().zoomEnabled = true;
        busLocationInset.GetComponent<BusLocationInset>().zoomEnabled = true;
    }

    public void DisableButtons()
    {
        // The panel is shrunk here, but EnableButtons only makes the buttons interactable again
        // and does not expand the panel.
        GetComponent<ButtonPanel>().ShrinkButtonPanel();
        GetComponent<LayoutManager>().GetEndConversationButton().GetComponent<Button>().interactable = false;
        GetComponent<LayoutManager>().GetBuyConvresationCardsButton().GetComponent<Button>().interactable = false;
        GetComponent<LayoutManager>().GetViewMarketButton().GetComponent<Button>().interactable = false;
        expandButtonPanelButton.GetComponent<Button>().interactable = false;
    }

    public void EnableButtons()
    {
        GetComponent<LayoutManager>().GetEndConversationButton().GetComponent<Button>().interactable = true;
        GetComponent<LayoutManager>().GetBuyConvresationCardsButton().GetComponent<Button>().interactable = true;
        GetComponent<LayoutManager>().GetViewMarketButton().GetComponent<Button>().interactable = true;
        expandButtonPanelButton.GetComponent<Button>().interactable = true;
    }

    public void DisableUserActions()
    {
        // All three options are passed as true, so every kind of hand movement is blocked.
        playerHandGO.GetComponent<PlayerHand>().DisableMovement(true, true, true);
        DisableZooms();
        DisableButtons();
    }

    public void EnableUserActions()
    {
        // Special case until the abductor is eliminated for Connor...
        if (gameState != GameStates.GameOver)
        {
            playerHandGO.GetComponent<PlayerHand>().EnableMovement();
            // For Connor, hand movement is locked again right after it was enabled while the
            // abductor is still active, termination has not been conceded, at least four cards
            // have been played and the hand holds a card. Zooms and buttons still come back.
            if (activeVillain == GameSettings.VillainIds.Connor &&
                !IsAbductorEliminated() &&
                !majorDemandTerminationConceded &&
                playedCardCount >= 4 &&
                playerHandGO.GetComponent<Deck>().cardCount >= 1)
            {
                    playerHandGO.GetComponent<PlayerHand>().DisableMovement(true, true, true);
            }

            EnableZooms();
            EnableButtons();
        }
    }

    public void ShowSettingsDialog()
    {
        // Only activates the settings dialog object; nothing is paused or saved here.
        settingsDialog.SetActive(true);
    }

    void OnGUI()
    {
    }

    void Start()
    {
        // Setup runs as a coroutine, so game setup can spread over several frames after Start
        // returns.
        StartCoroutine(Setup());
    }
}
