using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

// provides core engine controls for executing game
public partial class GameControl : MonoBehaviour
{
	// attempts to setup the current game
	public IEnumerator Setup ()
	{
		// Input stays disabled for the whole coroutine, including every dialog wait, and is
		// re-enabled only at the end of Setup, so a new line that exits early must also call
		// EnableUserActions.
		DisableUserActions ();

		// unless the player has previously seen the privacy policy dialog, make sure they do so before proceeding here
		bool showedPrivacyPolicy = PlayerPrefs.GetInt ("showedPrivacyPolicy", 0) == 1;
		// The flag is written only after the dialog has been closed, so quitting while it is still
		// open shows it again on the next launch.
		if (!showedPrivacyPolicy) {
			privacyPolicyDialog.SetActive(true);
			// Polling activeInHierarchy means this waits for the dialog to deactivate itself; if
			// it never closes, Setup never gets any further.
			while (privacyPolicyDialog.activeInHierarchy) {
				yield return null;
			}
			PlayerPrefs.SetInt ("showedPrivacyPolicy", 1);
			PlayerPrefs.Save ();
		}

		// expansion flags, taken from the game settings for a new game
		bool expansion1Used = false;
		bool expansion2Used = false;
		bool expansion3Used = false;
		bool expansion4Used = false;

		// If no GameSettings object is found, the scene was started on its own, and the fallback
		// branch below deals a game with fixed debug values.
		gameSettings = GameObject.Find ("GameSettings");
		if (gameSettings != null) {
			// A launch type that is neither StartNew nor Resume does nothing in this block and also
			// skips the new game sequence below, so only the two final enable calls run.
			if (gameSettings.GetComponent<GameSettings> ().launchType == GameSettings.LaunchTypes.StartNew) {
				activeVillain = gameSettings.GetComponent<GameSettings>().villain;
				expansion1Used = gameSettings.GetComponent<GameSettings>().expansion1Used;
				expansion2Used = gameSettings.GetComponent<GameSettings>().expansion2Used;
				expansion3Used = gameSettings.GetComponent<GameSettings>().expansion3Used;
				expansion4Used = gameSettings.GetComponent<GameSettings>().expansion4Used;
				SetStartDecks(activeVillain, expansion1Used, expansion2Used, expansion3Used, expansion4Used);
			}
			else if (gameSettings.GetComponent<GameSettings> ().launchType == GameSettings.LaunchTypes.Resume) {
				// On resume, state comes from LoadGame, and none of the dealing below runs,
				// because that block needs either a null gameSettings or a StartNew launch type.
				GetComponent<SaveRestoreGame> ().LoadGame ();
			}
		}
		else {
			// for debugging, because for quick testing i'll just start the scene alone and this script will otherwise fail
			activeVillain = GameSettings.VillainIds.Gonzalo;
			expansion1Used = false;
			expansion2Used = false;
			expansion3Used = false;
			expansion4Used = true;
			SetStartDecks (activeVillain, expansion1Used, expansion2Used, expansion3Used, expansion4Used);
		}

		// new game initialization sequence
		if (gameSettings == null || gameSettings.GetComponent<GameSettings>().launchType == GameSettings.LaunchTypes.StartNew) {
			// setup all starting decks, master decks all need initialization, while the combined child decks (pooling decks) do not
			masterPivotalEventDeck.GetComponent<MasterPivotalEventDeck>().Initialize(expansion3Used, expansion4Used);
			// Each master deck is initialized before any deal, since every DealToChildDeck and
			// MoveTopToChildDeck call that follows draws from these decks.
			masterSecondInCommandDeck.GetComponent<MasterSecondInCommandDeck>().Initialize();
			masterEscapeDemandDeck.GetComponent<MasterEscapeDemandDeck>().Initialize(expansion1Used, expansion2Used);
			masterStockholmSyndromeDeck.GetComponent<MasterStockholmSyndromeDeck>().Initialize();
			masterHesOnTheMoveDeck.GetComponent<MasterHesOnTheMoveDeck>().Initialize();
			masterLocationDeck.GetComponent<MasterLocationDeck>().Initialize();
			
			// second in commmand card is obtainable at all times after it's moved out of the master child into any pool deck
			yield return StartCoroutine(masterSecondInCommandDeck.GetComponent<MasterSecondInCommandDeck>().DealToChildDeck(1, true, true));

			// go through master villain deck and move cards to the villain deck
			while (masterVillainDeck.GetComponent<MasterVillainDeck>().cardCount > 0) {
				// move the first card from the master deck to the villains deck with a delay and a chance to play a sounds
				yield return StartCoroutine(masterVillainDeck.GetComponent<MasterVillainDeck>().MoveTopToChildDeck(true, true));
				
				// view the top card and announce who it is
				int villainCardId = villainDeck.GetComponent<VillainDeck>().GetTopCard().cardId;

				// The intro dialog is picked from the card now on top of the villain deck, not
				// from activeVillain, so this loop runs once for every card the master villain
				// deck held.
				villainIntroductionDialog.GetComponent<VillainIntroductionDialog>().ShowDialog(villainDictionary.GetComponent<VillainCardDictionary>().GetVillainId(villainCardId));
				while (villainIntroductionDialog.activeInHierarchy) {
					yield return null;
				}

				// show special rules
				if (activeVillain != GameSettings.VillainIds.Gonzalo) {
					// Gonzalo skips the special rules dialog, which is why his rules are explained
					// later through the terror deck notice instead.
					villainSpecialRulesDialog.GetComponent<VillainSpecialRulesDialog>().ShowDialog(villainDictionary.GetComponent<VillainCardDictionary>().GetVillainId(villainCardId));
					while (villainSpecialRulesDialog.activeInHierarchy) {
						yield return null;
					}
				}

				// The Rolph collider has to be on before the major and escape demand decks are
				// dealt below.
				if (activeVillain == GameSettings.VillainIds.Rolph) {
					// need to enable the villain deck dropping in case of demands to be drawn
					villainDeck.GetComponent<BoxCollider>().enabled = true;
				}

				// The choice made in this dialog is read again much later to decide how many
				// Stockholm syndrome cards are dealt, so the dialog object must keep userChoice
				// after it closes.
				if (activeVillain == GameSettings.VillainIds.Jackson) {
					// jackson difficult selection dialog
					ltJacksonDifficultySelectionDialog.SetActive(true);
					while (ltJacksonDifficultySelectionDialog.activeInHierarchy) {
						yield return null;
					}
				}
			}

			// potentially start the tutorial helper program
			bool offerTutorial = PlayerPrefs.GetInt("offerTutorial", 1) == 0 ? false : true;
			// The tutorial is offered only for the base game with Arkayne and no expansions, and
			// only if the player has not turned it down earlier.
			if (activeVillain == GameSettings.VillainIds.Arkayne && offerTutorial && !expansion1Used && !expansion2Used && !expansion3Used && !expansion4Used) {
				// show dialog asking if the user wants advice for Situation Room or Conversation card plays
				tutorialModeSelectDialog.SetActive(true);
				// wait for user selection
				while (tutorialModeSelectDialog.GetComponent<TutorialModeSelectDialog>().userChoice == TutorialModeSelectDialog.UserChoices.None) {
					// This waits on userChoice, not on the dialog being active, so the dialog has
					// to set a value other than None or Setup never continues.
					yield return null;
				}

				// Picking RulesTutorial enables both flags; GameplayTutorial enables only play
				// advice; any other choice turns the offer off for good in stored preferences.
				if (tutorialModeSelectDialog.GetComponent<TutorialModeSelectDialog>().userChoice == TutorialModeSelectDialog.UserChoices.RulesTutorial) {
					// both play advice and rules explanations are enabled
					tutorialPlayAdviceEnabled = true;
					tutorialRulesExplanationsEnabled = true;
				
				}
				else if (tutorialModeSelectDialog.GetComponent<TutorialModeSelectDialog>().userChoice == TutorialModeSelectDialog.UserChoices.GameplayTutorial) {
					// play advice is enabled and rules explanations are disabled
					tutorialPlayAdviceEnabled = true;
				}
				else {
					// disable showing this dialog unless they wipe their PlayerPrefs
					PlayerPrefs.SetInt("offerTutorial", 0);
					PlayerPrefs.Save();
				}
			}

			// assume normal/default game behavior
			tutorialReviewBasicMaterial = true;
			// tutorialReviewBasicMaterial is set to true before this check, so the Section2 to
			// Section8 dialogs below depend only on tutorialRulesExplanationsEnabled unless the
			// player asks for new material only.
			if (tutorialRulesExplanationsEnabled) {
				// ask if the user wants to hear the basic tutorial rules explanations again, if any lessons were completed before
				if (AnyTutorialLessonsComplete()) {
					// The review question is asked only when a lesson has been finished before; a
					// first time player always gets the basic material.
					tutorialReviewMaterialDialog.SetActive(true);
					// wait for user selection
					while (tutorialReviewMaterialDialog.GetComponent<TutorialReviewMaterialDialog>().userChoice == TutorialReviewMaterialDialog.UserChoices.None) {
						yield return null;				
					}

					// the player only wants the new material
					if (tutorialReviewMaterialDialog.GetComponent<TutorialReviewMaterialDialog>().userChoice == TutorialReviewMaterialDialog.UserChoices.NewMaterial) {
						tutorialReviewBasicMaterial = false;
					}
				}

				// play the basic material by default, or the player wants too on request
				if (tutorialReviewBasicMaterial) {	
					yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section1_1));
				}
			}

			// initialize random seed ONCE and ONLY ONCE here for the duration of the game!
			Random.InitState (System.DateTime.Now.Millisecond);

			// set up default conversation state, draw locations for Gonzalo if he's there
			if (activeVillain == GameSettings.VillainIds.Gonzalo) {
				// Four locations are drawn into the location pool first, and then one of them is
				// moved on into its child deck as Gonzalo's current location.
				yield return StartCoroutine(masterLocationDeck.GetComponent<MasterLocationDeck>().DealToChildDeck(4, false, false));
				yield return StartCoroutine(locationDeck.GetComponent<LocationDeck>().DealToChildDeck(1, true, false));

				// set up special rule indicator for Gonzalo demand decks
				gonzalosBusMoving = true;

				// perform the Gonzalo report
				yield return StartCoroutine(DoGonzaloBusReport());
			}

			// setup up major decks, passing in key identifier in the villain info along to detrmine how many cards end up in the ultimate major demand deck
			Debug.Log ("Selecting Major Abductor Demands");
			// Connor's fixed demand card 9 is moved before the major demand deal, so the
			// numMajorDemands cards dealt after it are added on top of it.
			if (activeVillain == GameSettings.VillainIds.Connor) {
				// connor always starts with the same major demand
				yield return StartCoroutine(masterMajorDemandDeck.GetComponent<MasterMajorDemandDeck>().MoveCardToChildDeck(MajorDemandCardDictionary.TERMINATION_09_CARD_ID, true, true, true));
				
				// reveal the connor demand right away
				revealDemandDialog.GetComponent<RevealDemandDialog>().ShowDialog(MajorDemandCardDictionary.TERMINATION_09_CARD_ID, DeckCard.CardType.MajorDemand, false);
				while (revealDemandDialog.activeInHierarchy) {
					yield return null;
				}
			}

			// top card in child deck
			GameObject villainCard = villainDeck.GetComponent<VillainDeck>().cards [villainDeck.GetComponent<VillainDeck>().cardCount - 1];

			// The counts for majors, escapes, hostages and threat all come from the top villain
			// card, that is the last entry in cards, which is the card picked in the loop above.
			int numMajorDemands = villainDictionary.GetComponent<VillainCardDictionary>().GetNumMajorDemands(villainCard.GetComponent<VillainDeckCard>().cardId);
			yield return StartCoroutine(masterMajorDemandDeck.GetComponent<MasterMajorDemandDeck>().DealToChildDeck(numMajorDemands, false, true));

			if (tutorialRulesExplanationsEnabled && tutorialReviewBasicMaterial) {
				yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section2_1));
			}
			
			// setup escape demand deck, the number of cards depends on the villain
			int numEscapeDemands = villainDictionary.GetComponent<VillainCardDictionary>().GetNumEscapeDemands(villainCard.GetComponent<VillainDeckCard>().cardId);
			yield return StartCoroutine(masterEscapeDemandDeck.GetComponent<MasterEscapeDemandDeck>().DealToChildDeck(numEscapeDemands, false, true));

			if (tutorialRulesExplanationsEnabled && tutorialReviewBasicMaterial) {
				yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section3_1));
			}
			
			// display text regarding villain-specific hostage count
			int numHostages = villainDictionary.GetComponent<VillainCardDictionary>().GetNumHostages(villainCard.GetComponent<VillainDeckCard>().cardId);
			// The held count is set before Jackson's Stockholm hostage is added, so
			// AddHostageToStockholmSyndrome starts from the full starting count.
			yield return StartCoroutine(heldHostageCounter.GetComponent<Counter>().SetValue(numHostages));

			if (activeVillain == GameSettings.VillainIds.Jackson) {
				// add stockholm syndrome hostage by default
				yield return StartCoroutine(AddHostageToStockholmSyndrome(1));
			}

			// display text regarding escaped hostages
			yield return StartCoroutine(escapedHostageCounter.GetComponent<Counter>().SetValue(0));
			
			// display text regarding hostages that are killed
			yield return StartCoroutine(killedHostageCounter.GetComponent<Counter>().SetValue(0));

			if (tutorialRulesExplanationsEnabled && tutorialReviewBasicMaterial) {
				yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section4_1));
			}
			
			// different start offsets on threat
			int startThreat = villainDictionary.GetComponent<VillainCardDictionary>().GetStartingThreat (villainCard.GetComponent<VillainDeckCard>().cardId);
			// Threat is set to the villain's starting value. The second argument is false here.
			yield return StartCoroutine(DoSetThreatValue(startThreat, false));

			if (tutorialRulesExplanationsEnabled && tutorialReviewBasicMaterial) {
				yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section5_1));
			}
			
			// deal the pivotal event card
			yield return StartCoroutine(masterPivotalEventDeck.GetComponent<MasterPivotalEventDeck>().DealToChildDeck(1, false, true));

			if (tutorialRulesExplanationsEnabled && tutorialReviewBasicMaterial) {
				yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section6_1));
			}

			// Gonzalo has a special case with the "Hes On The Move" card being in the Terror Deck, so show a message explaining this
			if (activeVillain == GameSettings.VillainIds.Gonzalo) {
				// This notice comes before the terror cards are dealt.
				gonzaloTerrorDeckNotify.GetComponent<NotifyDialog>().ShowDialog(true);
				while (gonzaloTerrorDeckNotify.activeInHierarchy) {
					yield return null;
				}
			}

			// set up starter 10 terror cards
			yield return StartCoroutine(masterTerrorDeck.GetComponent<MasterTerrorDeck>().DealToChildDeck(10, false, true));

			// Jackson gets stockholm syndrome cards based on difficulty, Gonzalo gets the Hes on The Move cards
			if (activeVillain == GameSettings.VillainIds.Jackson) {
				// Each difficulty deals a different number of Stockholm syndrome cards: Easy deals
				// 2, Normal deals 3 and Hard deals 4. A choice that matches none of these deals
				// nothing.
				if (ltJacksonDifficultySelectionDialog.GetComponent<LtJacksonDifficultySelectDialog> ().userChoice == LtJacksonDifficultySelectDialog.UserChoices.Easy) {
					yield return StartCoroutine(masterStockholmSyndromeDeck.GetComponent<MasterStockholmSyndromeDeck>().DealToChildDeck(2, false, true));
				}
				else if (ltJacksonDifficultySelectionDialog.GetComponent<LtJacksonDifficultySelectDialog> ().userChoice == LtJacksonDifficultySelectDialog.UserChoices.Normal) {
					yield return StartCoroutine(masterStockholmSyndromeDeck.GetComponent<MasterStockholmSyndromeDeck>().DealToChildDeck(3, false, true));
				}
				else if (ltJacksonDifficultySelectionDialog.GetComponent<LtJacksonDifficultySelectDialog> ().userChoice == LtJacksonDifficultySelectDialog.UserChoices.Hard) {
					yield return StartCoroutine(masterStockholmSyndromeDeck.GetComponent<MasterStockholmSyndromeDeck>().DealToChildDeck(4, false, true));
				}
			}
			else if (activeVillain == GameSettings.VillainIds.Gonzalo) {
				// Gonzalo gets two He's On The Move cards, which are dealt after the 10 terror
				// cards.
				yield return StartCoroutine(masterHesOnTheMoveDeck.GetComponent<MasterHesOnTheMoveDeck>().DealToChildDeck(2, false, true));
			}

			if (tutorialRulesExplanationsEnabled && tutorialReviewBasicMaterial) {
				yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section7_1));
			}
			
			// show conversation count
			yield return StartCoroutine(conversationCounter.GetComponent<Counter>().SetValue(0));
			
			// setup the conversation deck
			yield return StartCoroutine(masterConversationDeck.GetComponent<MasterConversationDeck>().DealToChildDeck(true, true));

			// and place it in the buyable conversation cards child deck right away
			masterConversationDeck.GetComponent<MasterConversationDeck>().MoveToAvailableForPurchaseDeck();
			
			// The last rules tutorial section runs after the conversation deck has been moved into
			// the buyable pool, so that pool is already filled when it is shown.
			if (tutorialRulesExplanationsEnabled && tutorialReviewBasicMaterial) {
				yield return StartCoroutine(GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section8_1));
			}
			
			// the game starts out as a conversation
			gameState = GameStates.Conversation;

			// reset threat roll statistics
			cardThreatRolls = 0;
			// The statistics are reset before convCount is increased and the stats dialog is
			// shown, so the first dialog shows zero rolls.
			cardThreatRollSuccesses = 0;

			// we enter a converstaion right away, so track that here
			convCount++;

			// ShowDialog is yielded as a plain object, not started with StartCoroutine, so the
			// loop below is what actually waits for the dialog to close.
			yield return playerStatsDialog.GetComponent<SingleGameStatsDialog>().ShowDialog(convCount, IsFinalConversation());
			while (playerStatsDialog.activeInHierarchy) {
				yield return null;
			}

			if (activeVillain == GameSettings.VillainIds.Gonzalo) {
				// The bus moving penalty is applied only after the first conversation has been
				// counted.
				yield return StartCoroutine(DoGonzaloBusMovingPenalty());
			}

			// offer tutorial play advice
			yield return StartCoroutine(TutorialGetRecommendationForCardPlay(tutorialThreatRollFailed));

			// new game only
			GetComponent<SaveRestoreGame>().Save();

			// start the new game with the drawn game music
			musicAudio.GetComponent<MusicAudio>().Play(MusicAudio.Sounds.PlayerDrawnGame, false);
		}

		// This is also reached on the resume path, after LoadGame.
		EnableUserActions ();
	}

	// shows the tutorial play advice dialog when enabled
	public IEnumerator TutorialGetRecommendationForCardPlay(bool threatRollFailed)
	{
		// Both tutorial helpers return without showing anything when play advice is off, which is
		// the case for every game that is not a tutorial.
		if (tutorialPlayAdviceEnabled) {
			// wait for tutorial dialog to complete all messages
			yield return StartCoroutine(tutorialDialog.GetComponent<TutorialAdviceDialog>().ShowDialog(threatRollFailed));
			// Even after the advice coroutine has finished, this waits until the dialog itself has
			// closed.
			while (tutorialDialog.activeInHierarchy) {
				yield return null;
			}
		}
	}

	// returns tutorial advice on converting fours
	public TutorialMain.Convert4Recommendation TutorialGetRecommendationForConvertFour(DeckCard.CardType cardType, int cardId, int numSuccesses, int numFours) {
		TutorialMain.Convert4Recommendation rec = TutorialMain.Convert4Recommendation.None;

		// When play advice is off, the recommendation is always None and TutorialMain is never
		// asked.
		if (tutorialPlayAdviceEnabled) {
			// check resulting recommendation
			rec = gameObject.GetComponent<TutorialMain>().GetRecommendationForConvertFour(cardType, cardId, numSuccesses, numFours);
		}
		return rec;
	}

	// if rerolling is recommended adivce at this point
	public TutorialMain.RerollRecommendation TutorialGetRecommendationForReroll(DeckCard.CardType cardType, int cardId, int numSuccesses, int numFours, int numDice)
	{
		TutorialMain.RerollRecommendation rec = TutorialMain.RerollRecommendation.None;

		if (tutorialPlayAdviceEnabled) {
			// check resulting recommendation
			rec = gameObject.GetComponent<TutorialMain>().GetRecommendationForReroll(cardType, cardId, numSuccesses, numFours, numDice);
		}
		return rec;
	}

	// shows the tutorial card purchase advice dialog when enabled
	public IEnumerator TutorialGetRecommendationForCardPurchase(int pointsToSpend)
	{
		// The dialog is only shown here and not yielded, so closing is detected by polling whether
		// it is still active.
		if (tutorialPlayAdviceEnabled) {
			// show dialog with points to spend
			tutorialCardPurchaseDialog.GetComponent<TutorialCardPurchaseAdviceNotify>().ShowDialog(pointsToSpend);
			// wait for the dialog to close
			while (tutorialCardPurchaseDialog.activeInHierarchy) {
				yield return null;
			}
		}
	}

	// determines if the food demand should now be offered
	public bool TutorialGetRecommendationForFoodDemand()
	{
		bool feedThePeopleBuyRecom = false;

		// When play advice is off, the result is always false.
		if (tutorialPlayAdviceEnabled) {
			feedThePeopleBuyRecom = gameObject.GetComponent<TutorialMain>().GetRecommendationForFoodDemand();
		}
		return feedThePeopleBuyRecom;
	}

	// determines the most appropriate music to play
	public MusicAudio.Sounds ChooseMusic()
	{
		// assume drawn game music by default
		MusicAudio.Sounds musicType = MusicAudio.Sounds.PlayerDrawnGame;

		// play player losing music if matching and there are hostages left
		if (((killedHostageCounter.GetComponent<Counter>().GetValue() + 1 >= escapedHostageCounter.GetComponent<Counter>().GetValue()  + heldHostageCounter.GetComponent<Counter>().GetValue()) && heldHostageCounter.GetComponent<Counter>().GetValue() > 0) || IsFinalConversation()) {
			// would need two kills during the next conversation to fail the mission, so time to play a warning sound so the player CAN prevent this
			// also play a warning if in the final conversation, so they'll know not to fail it
			musicType = MusicAudio.Sounds.PlayerLosing;
		}
		// play player winning songif matching
		else if (escapedHostageCounter.GetComponent<Counter>().GetValue() >= (killedHostageCounter.GetComponent<Counter>().GetValue() + heldHostageCounter.GetComponent<Counter>().GetValue())) {
			// player has already completed the mission, but is still going through as many rounds as possible to maximize their score, just encourage them here
			musicType = MusicAudio.Sounds.PlayerWinning;
		}

		// The losing music wins over the winning music, and the final conversation always plays
		// losing music. For example, with 3 killed, 2 escaped and 2 held, 3+1 >= 2+2, so losing
		// music plays; with 1 killed, 5 escaped and 2 held, 5 >= 1+2, so winning music plays.
		return musicType;
	}

	// restore previous game state
	public void Restore()
	{
		DisableUserActions ();

		// restore value-based game state
		gameState = (GameStates)PlayerPrefs.GetInt("gameState");
		// The int is cast straight to the enum, so the stored value has to match the VillainIds
		// order used when it was saved.
		activeVillain = (GameSettings.VillainIds)PlayerPrefs.GetInt("activeVillain");
		changeOfPlans = PlayerPrefs.GetInt ("changeOfPlans") == 0 ? false : true;
		humanShield = PlayerPrefs.GetInt ("humanShield") == 0 ? false : true;
		convCount = PlayerPrefs.GetInt ("convCount");
		playedCardCount = PlayerPrefs.GetInt("playedCardCount");
		improveNextRoll = PlayerPrefs.GetInt ("improveNextRoll") == 0 ? false : true;
		improveAllNextRolls = PlayerPrefs.GetInt ("improveAllNextRolls") == 0 ? false : true;
		changeDiceNextRoll = PlayerPrefs.GetInt ("changeDiceNextRoll") == 0 ? false : true;
		changeDiceNextRollAmount = PlayerPrefs.GetInt ("changeDiceNextRollAmount");
		changeDiceAllNextRoll = PlayerPrefs.GetInt ("changeDiceAllNextRoll") == 0 ? false : true;
		changeDiceAllNextRollAmount = PlayerPrefs.GetInt ("changeDiceAllNextRollAmount");
		majorDemandFugitivesBuyBonus = PlayerPrefs.GetInt ("majorDemandFugitivesBuyBonus");

		majorDemandMoneyConceded = PlayerPrefs.GetInt ("majorDemandMoneyConceded") == 0 ? false : true;
		majorDemandWeaponsConceded = PlayerPrefs.GetInt ("majorDemandWeaponsConceded") == 0 ? false : true;
		majorDemandFugitivesConceded = PlayerPrefs.GetInt ("majorDemandFugitivesConceded") == 0 ? false : true;
		escapeDemandBusConceded = PlayerPrefs.GetInt ("escapeDemandBusConceded") == 0 ? false : true;
		escapeDemandJetConceded = PlayerPrefs.GetInt ("escapeDemandJetConceded") == 0 ? false : true;
		terrorDemandWaterConceded = PlayerPrefs.GetInt ("terrorDemandWaterConceded") == 0 ? false : true;
		terrorDemandDocumentsConceded = PlayerPrefs.GetInt ("terrorDemandDocumentsConceded") == 0 ? false : true;

		majorDemandTenureConceded = PlayerPrefs.GetInt ("majorDemandTenureConceded") == 0 ? false : true;
		majorDemandTerminationConceded = PlayerPrefs.GetInt ("majorDemandTerminationConceded") == 0 ? false : true;
		majorDemandFireLeadersConceded = PlayerPrefs.GetInt ("majorDemandFireLeadersConceded") == 0 ? false : true;
		majorDemandGoldenParachuteConceded = PlayerPrefs.GetInt ("majorDemandGoldenParachuteConceded") == 0 ? false : true;
		terrorDemandNameInformantConceded = PlayerPrefs.GetInt ("terrorDemandNameInformantConceded") == 0 ? false : true;
		majorDemandDrugsConceded = PlayerPrefs.GetInt ("majorDemandDrugsConceded") == 0 ? false : true;
		majorDemandExtendedSilenceConceded = PlayerPrefs.GetInt ("majorDemandExtendedSilenceConceded") == 0 ? false : true;
		terrorDemandBulletproofVestsConceded = PlayerPrefs.GetInt ("terrorDemandBulletproofVestsConceded") == 0 ? false : true;
		escapeDemandSpeedboatConceded = PlayerPrefs.GetInt ("escapeDemandSpeedboatConceded") == 0 ? false : true;
		terrorDemandRefuelConceded = PlayerPrefs.GetInt ("terrorDemandRefuelConceded") == 0 ? false : true;
		majorDemandFasterBusConceded = PlayerPrefs.GetInt ("majorDemandFasterBusConceded") == 0 ? false : true;
		majorDemandGetRidOfChoppersConceded = PlayerPrefs.GetInt ("majorDemandGetRidOfChoppersConceded") == 0 ? false : true;
		escapeDemandOpenTheBorderConceded = PlayerPrefs.GetInt ("escapeDemandOpenTheBorderConceded") == 0 ? false : true;

		buyYouMoreTimeDemandBonus = PlayerPrefs.GetInt ("buyYouMoreTimeDemandBonus");
		connorFirstWarningShown = PlayerPrefs.GetInt ("connorFirstWarningShown") == 0 ? false : true;
		dolphAngrySniper = PlayerPrefs.GetInt ("dolphAngrySniper") == 0 ? false : true;
		rolphEffectUsed = PlayerPrefs.GetInt ("rolphEffectUsed") == 0 ? false : true;

		lastTerrorCardWasDemand = PlayerPrefs.GetInt ("lastTerrorCardWasDemand") == 0 ? false : true;
		cancelAllHostageKills = PlayerPrefs.GetInt ("cancelAllHostageKills") == 0 ? false : true;

		gonzalosBusMoving = PlayerPrefs.GetInt ("gonzalosBusMoving") == 0 ? false : true;

		fieldTacticsDetourPurchased = PlayerPrefs.GetInt ("fieldTacticsDetourPurchased") == 0 ? false : true;

		convCardPlayed = PlayerPrefs.GetInt ("convCardPlayed") == 0 ? false : true;

		lastTerrorCardId = PlayerPrefs.GetInt ("lastTerrorCardId");

		tutorialThreatRollFailed = PlayerPrefs.GetInt("tutorialThreatRollFailed") == 0 ? false : true;
		buyRoundSkipped = PlayerPrefs.GetInt("buyRoundSkipped") == 0 ? false : true;
		convCardReturnSeen = PlayerPrefs.GetInt("convCardReturnSeen") == 0 ? false : true;
		terrorDrawSeen = PlayerPrefs.GetInt("terrorDrawSeen") == 0 ? false : true;
		buyRoundEntered = PlayerPrefs.GetInt("buyRoundEntered") == 0 ? false : true;
		tutorialDemandConcedeLessonShown = PlayerPrefs.GetInt("tutorialDemandConcedeLessonShown") == 0 ? false : true;
		discardTerrorDeckTutorialShown = PlayerPrefs.GetInt("discardTerrorDeckTutorialShown") == 0 ? false : true;
		tutorialRulesExplanationsEnabled = PlayerPrefs.GetInt("tutorialRulesExplanationsEnabled") == 0 ? false : true;
		tutorialPlayAdviceEnabled = PlayerPrefs.GetInt("tutorialPlayAdviceEnabled") == 0 ? false : true;
		tutorialReviewBasicMaterial = PlayerPrefs.GetInt("tutorialReviewBasicMaterial") == 0 ? false : true;
		
		halfHostagesRescued = PlayerPrefs.GetInt("halfHostagesRescued") == 0 ? false : true;
		zeroHostagesLeft = PlayerPrefs.GetInt("zeroHostagesLeft") == 0 ? false : true;
		cardThreatRolls = PlayerPrefs.GetInt("cardThreatRolls");
		cardThreatRollSuccesses = PlayerPrefs.GetInt("cardThreatRollSuccesses");

		rescuesInSingleTurn = PlayerPrefs.GetInt("rescuesInSingleTurn");
		threatReductionInSingleTurn = PlayerPrefs.GetInt("threatReductionInSingleTurn");
		revealedDemandsCnt = PlayerPrefs.GetInt("revealedDemandsCnt");

		demandConceded = PlayerPrefs.GetInt("demandConceded") == 0 ? false : true;
		reroll = PlayerPrefs.GetInt("reroll") == 0 ? false : true;

		// new 
		majorDemandMedicalCareConceded = PlayerPrefs.GetInt("majorDemandMedicalCareConceded") == 0 ? false : true;
		quinnEliminatedLastTurn = PlayerPrefs.GetInt("quinnEliminatedLastTurn") == 0 ? false : true;
		quinnThreatAt6 = PlayerPrefs.GetInt("quinnThreatAt6") == 0 ? false : true;
		reasonedWithRolph = PlayerPrefs.GetInt("reasonedWithRolph") == 0 ? false : true;
		dolphEliminatedFirst = PlayerPrefs.GetInt("dolphEliminatedFirst") == 0 ? false : true;
		dolphCaptured = PlayerPrefs.GetInt("dolphCaptured") == 0 ? false : true;
		rolphCaptured = PlayerPrefs.GetInt("rolphCaptured") == 0 ? false : true;
		multiEndOfConversation = PlayerPrefs.GetInt("multiEndOfConversation") == 0 ? false : true;
		maxStockholmSyndromeCount = PlayerPrefs.GetInt("maxStockholmSyndromeCount");
		majorDemandEvidenceAgainstRealConceded = PlayerPrefs.GetInt("majorDemandEvidenceAgainstRealConceded") == 0 ? false : true;
		majorDemandEvidenceToAbsolveConceded = PlayerPrefs.GetInt("majorDemandEvidenceToAbsolveConceded") == 0 ? false : true;
		stockholmRescuesInTurn = PlayerPrefs.GetInt("stockholmRescuesInTurn");

		tacticsDetourPlayed = PlayerPrefs.GetInt("tacticsDetourPlayed") == 0 ? false : true;
		tacticsRoadblockPlayed = PlayerPrefs.GetInt("tacticsRoadblockPlayed") == 0 ? false : true;
		hostageTakenInCity = PlayerPrefs.GetInt("hostageTakenInCity") == 0 ? false : true;

		// for restoring/resuming the game
		playerStatsDialog.GetComponent<SingleGameStatsDialog>().UpdateStats (cardThreatRolls, cardThreatRollSuccesses);

		// other restorey things
		if (terrorDeck.GetComponent<TerrorDeck>().cardCount > 0) {
			// set up default buttons/screen
			GetComponent<LayoutManager>().GetEndConversationButton().SetActive(true);
			GetComponent<LayoutManager>().GetBuyConvresationCardsButton().SetActive(false);
		}
		else {
			// set up default buttons/screen
			GetComponent<LayoutManager>().GetEndConversationButton().SetActive(false);
			GetComponent<LayoutManager>().GetBuyConvresationCardsButton().SetActive(true);			
		}

		EnableUserActions ();
	}
}
