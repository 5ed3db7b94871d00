/*
 * Holds the game controller's scene references and rule-state flags, and runs the dice rolls and
 * several villain special effects. Each threat roll has an entry point for a conversation card, a
 * secret passage or a hostage escape. Each one calls RollDice, which sizes the roll through
 * GetNumDiceForThreatRoll. Then DisplayThreatRollResultDialog loops, reopening itself after each
 * conversion or reroll until the player picks another exit. The coroutines wait for the player by
 * polling a dialog GameObject's activeInHierarchy every frame. Flags such as changeDiceNextRoll,
 * reroll and the conceded-demand booleans are shared state that these methods read and reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class GameControl : MonoBehaviour
{
	private ConversationCardEffects convCardEffects;
	private int currConvCardEffectIdx;

	/// <summary>
	/// Compared against GameStates.EndOfConversation by ConnorOgdenSpecialEffect to decide whether
	/// the conversation must be ended after the final warning.
	/// </summary>
	public GameStates gameState;

	// Decks
	public GameObject masterTerrorDeck;
	public GameObject masterPivotalEventDeck;
	public GameObject masterVillainDeck;
	public GameObject masterMajorDemandDeck;
	public GameObject masterEscapeDemandDeck;
	public GameObject masterConversationDeck;
	public GameObject masterSecondInCommandDeck;
	public GameObject masterStockholmSyndromeDeck;
	public GameObject masterHesOnTheMoveDeck;

	/// <summary>
	/// Read by GetNumDiceForThreatRoll; its value selects the base dice count before modifiers.
	/// </summary>
	public GameObject threatCounter;
	/// <summary>
	/// Summed by GetHeldHostageCount, with the Stockholm Syndrome counter added only for the
	/// Jackson villain.
	/// </summary>
	public GameObject heldHostageCounter;
	public GameObject escapedHostageCounter;
	public GameObject killedHostageCounter;
	public GameObject conversationCounter;

	/// <summary>
	/// RolphSpecialEffect adds the reasoned card here through PlayedCardsDeck.AddCard.
	/// </summary>
	public GameObject playedCardsDeck;
	public GameObject playerHandGO;
	public GameObject dice;
	public GameObject conversationCardDictionaryGO;
	public GameObject majorDemandDeck;
	public GameObject escapeDemandDeck;
	public GameObject terrorDemandsDeck;
	public GameObject convertFoursDialog;
	public GameObject actionSelectorGO;
	public GameObject mainCamera;
	public GameObject purchasedCardsDeck;
	public GameObject availableCardsDeck;
	public GameObject leftoverCardsDeck;
	public GameObject terrorDeck;
	public GameObject terrorDiscards;
	public GameObject terrorDictionary;
	public GameObject pivotalEventDictionary;
	public GameObject villainDictionary;
	public GameObject villainDeck;
	public bool changeOfPlans;
	public bool humanShield;
	public GameObject lastChanceDialog;
	public GameObject notbuyingItDialog;
	public int convCount;
	/// <summary>
	/// Drives which Connor warning appears. The effect branches on exactly 2, exactly 3, or 4 or
	/// more; the logged playedCardsDeck count is not used for the decision.
	/// </summary>
	public int playedCardCount;
	public GameObject purchaseAllZeroesDialog;
	/// <summary>
	/// Passed to Dice.GetSuccesses by the Water demand check, together with improveAllNextRolls, so
	/// either flag counts as improvement there.
	/// </summary>
	public bool improveNextRoll;
	public bool improveAllNextRolls;
	/// <summary>
	/// One-shot modifier: GetNumDiceForThreatRoll adds changeDiceNextRollAmount while this is set,
	/// and RollDice clears both after every roll.
	/// </summary>
	public bool changeDiceNextRoll;
	public int changeDiceNextRollAmount;
	/// <summary>
	/// Unlike the next-roll pair, RollDice does not reset this pair, so the amount keeps applying
	/// to later threat rolls until other code clears it.
	/// </summary>
	public bool changeDiceAllNextRoll;
	public int changeDiceAllNextRollAmount;
	public GameObject removedCardsDeck;
	public GameObject rerollDialog;
	public GameObject timeRunningOutDialog;
	public GameObject terrorDiscardsPlaceholder;
	public GameObject cardSelectionPanel;

	/* Current Buy Bonus for Major Demand - FBI Fugitive. */
	public int majorDemandFugitivesBuyBonus;
	/* Condition Flags */
	public bool majorDemandMoneyConceded;
	public bool majorDemandWeaponsConceded;
	public bool majorDemandFugitivesConceded;
	public bool escapeDemandBusConceded;
	public bool escapeDemandArmoredCarConceded;
	public bool escapeDemandHelicopterConceded;
	public bool escapeDemandJetConceded;
	public bool terrorDemandWaterConceded;
	public bool terrorDemandDocumentsConceded;
	public bool majorDemandTenureConceded;
	public bool majorDemandTerminationConceded;
	public bool majorDemandFireLeadersConceded;
	public bool majorDemandGoldenParachuteConceded;
	public bool terrorDemandNameInformantConceded;
	public bool majorDemandDrugsConceded;
	public bool majorDemandExtendedSilenceConceded;
	public bool terrorDemandBulletproofVestsConceded;
	public bool escapeDemandSpeedboatConceded;
	public bool escapeDemandSpeedboatExplosivesConceded;
	public bool terrorDemandRefuelConceded;
	public bool majorDemandFasterBusConceded;
	public bool majorDemandGetRidOfChoppersConceded;
	public bool escapeDemandOpenTheBorderConceded;
	public bool majorDemandWantToLiveConceded;
	public GameObject concedeFoodDialog;
	public GameObject secretPassageDialog;
	public GameObject showTerrorCardDialog;
	public GameObject threatRollResultsDialog;
	public GameObject escapeDemandDictionary;
	public GameObject majorDemandDictionary;

	/* Cached game setup data */
	public GameSettings.VillainIds activeVillain;

	/* Replay mode counter objects */
	public GameObject buyBoardHeldHostagesCounter;
	public GameObject buyBoardKilledHostagesCounter;
	public GameObject buyBoardEscapedHostagesCounter;
	public GameObject buyBoardThreatCounter;
	public GameObject buyBoardConversationPointCounter;
	public GameObject buyBoardPlayerHand;

	/* Dialogs/Notifications */
	public GameObject threatDecreaseNotify;
	public GameObject threatIncreaseNotify;
	public GameObject killWithZeroHostageNotify;
	public GameObject donnaKillNotify;
	public GameObject donnaReleaseNotify;
	public GameObject quinnHostagesReleasedNotify;
	public GameObject quinnKillNotify;
	public GameObject quinnThreatAtMaxNotify;
	public GameObject noRedTerrorNotify;
	public GameObject numDiceChangeNotify;
	public GameObject abductorEliminatedNotify;
	public GameObject secondInCommandKillNotify;
	public GameObject secondInCommandCancelledKillNotify;
	public GameObject secondInCommandAppearanceNotify;
	public GameObject cardRemovedNotify;
	public GameObject connorWarningNotify;
	public GameObject goldenParachuteEffectNotify;
	public GameObject goldenParachuteEffectCancelledNotify;
	public GameObject waterEndsConvNotify;
	public GameObject rolphDrugsConvDecreaseNotify;
	public GameObject rolphDrugsThreatIncreaseNotify;
	public GameObject extendedSilenceNotify;
	public GameObject reasonWithRolphNotify;
	public GameObject rejectReasonWithRolphNotify;
	public GameObject dolphTakeoverNotify;
	public GameObject tenureDemandExtraCardNotify;
	public GameObject informantDemandExtraCardNotify;
	public GameObject fasterBusEffectNotify;
	public GameObject fasterBusEffectCancelledNotify;
	public GameObject hostageEscapeCancelledNotify;
	public GameObject ltJacksonWastedRescueNotify;
	public GameObject hostageEscapeCancelledToStockholmNotify;
	public GameObject gameOverDialog;
	public GameObject dontThinkAboutItDialog;
	public GameObject screwThatDialog;
	public GameObject makeYouWealthyDialog;
	public GameObject companyDocumentsDialog;
	public GameObject goldenParachuteDialog;

	/* Rolph concession bonus */
	public int buyYouMoreTimeDemandBonus;
	public GameObject demandFugitivesBuyBonusDialog;
	public GameObject demandMediaCoverageBuyBonusDialog;
	public GameObject demandArmoredTruckBuyBonusDialog;

	/* Connor special effect */
	public bool connorFirstWarningShown;

	/* Donna special effect */
	public GameObject reorderDeck;
	public GameObject reorderDialog;

	/* Ebby Dol special effect */
	public GameObject dolphAngryDialog;
	public GameObject dolphAngryStandDownDialog;
	public bool dolphAngrySniper;

	/// <summary>
	/// Set by RolphSpecialEffect once a card has been accepted on Rolph and the threat has been
	/// lowered.
	/// </summary>
	public bool rolphEffectUsed;

	/* Rolph Dolph special effect */
	public bool lastTerrorCardWasDemand;

	/* Lt. Jackson secondary decision */
	public GameObject absolveJacksonDialog;
	public bool cancelAllHostageKills;

	/* Cancel Hostage Kills */
	public GameObject cancelKillsDialog;

	/* Human Shield Effect */
	public GameObject humanShieldNotify;

	/* General Jackson No Escape Effect */
	public GameObject ltJacksonEliminateNotify;

	/* Locations, Gonzalo */
	public GameObject masterLocationDeck;
	public GameObject locationDeck;
	public GameObject gonzalosBusNotify;
	public GameObject locationDiscards;
	public GameObject gonzalosBusMovingNotify;
	public GameObject gonzaloCantSpendConvPointsNotify;
	public GameObject gonzaloBusMovingInCityNotify;
	public GameObject gonzaloBusMovingNearCliffsNotify;
	public GameObject gonzaloBusMovingInForestNotify;
	public GameObject maxConvNotify;
	public GameObject badRoadblockAttemptNotify;
	public bool fieldTacticsDetourPurchased;
	public GameObject completeDetourCardPurchaseDialog;
	public GameObject forceBusToStopDialog;
	public GameObject getRidOfChoppersConvDecreaseNotify;
	public GameObject openBorderHostageResultsNotify;
	public GameObject gonzaloBusMovingCaptureCancelledNotify;
	public GameObject secondInCommandEliminateNotify;
	public GameObject gonzaloBusMovingEliminateCancelledNotify;
	public GameObject gonzaloOpenBorderRescuesNotify;
	public GameObject speedboatCaptureCancelledNotify;
	public bool convCardPlayed;

	/* Game End Reveal Demand Dialog */
	public GameObject busLocationInset;
	public GameObject revealDemandDialog;

	/* Game Over Penalties */
	public GameObject fugitivesPenaltyNotify;
	public GameObject weaponsPenaltyNotify;

	/* Terrorist Cheat card success */
	public GameObject buyYouSomeTimeNotify;

	/* Tutorial Dialogs */
	public bool tutorialThreatRollFailed;
	public GameObject tutorialDialog;
	public GameObject tutorialCardPurchaseDialog;
	public GameObject tutorialScriptedAdviceDialog;
	bool buyRoundSkipped;
	bool convCardReturnSeen;
	bool terrorDrawSeen;
	bool buyRoundEntered;
	bool tutorialDemandConcedeLessonShown;
	bool discardTerrorDeckTutorialShown;
	public bool tutorialRulesExplanationsEnabled;
	public bool tutorialPlayAdviceEnabled;
	public bool tutorialReviewBasicMaterial;
	bool halfHostagesRescued;
	bool zeroHostagesLeft;
	public GameObject tutorialModeSelectDialog;
	public GameObject tutorialReviewMaterialDialog;
	public GameObject tenCardMaxInset;

	/* Game Over Stats */
	public int cardThreatRolls;
	public int cardThreatRollSuccesses;

	public GameObject playerStatsDialog;

	/* Card effect animations */
	public GameObject cardEffectAnims;

	/* Audio */
	public GameObject musicAudio;
	public GameObject effectsAudio;

	/* Villain Introduction Dialogs */
	public GameObject villainIntroductionDialog;
	public GameObject villainSpecialRulesDialog;

	/* Tutorial Reveal Info */
	public GameObject purchasePhaseNotify;
	public GameObject terrorPhaseNotify;

	GameObject gameSettings;

	public GameObject appRatingDialog;
	public GameObject endOfGameStatsDialog;

	public GameObject expandButtonPanelButton;
	public GameObject settingsDialog;

	public GameObject confirmEndConversationDialog;
	public GameObject confirmEndPurchasesDialog;
	bool noRedTerrorNotifyShown; /* For tutorial */
	bool killWithZeroHostageNotifyShown;

	public GameObject connorUnlockNotify;
	
	public int rescuesInSingleTurn;
	public int threatReductionInSingleTurn;
	/// <summary>
	/// Set when the player discards a card to reroll in DisplayThreatRollResultDialog.
	/// DonnaScarboroughSpecialEffect reads it for the reroll achievement. Inside RollDice the
	/// parameter of the same name hides this field.
	/// </summary>
	public bool reroll;

	public bool majorDemandMedicalCareConceded;

	public bool quinnEliminatedLastTurn;
	public bool quinnThreatAt6;
	public bool multiEndOfConversation;
	public int lastTerrorCardId = -1;
	public GameObject foodUselessNotify;

	/// <summary>
	/// Set together with rolphEffectUsed when a card is accepted on Rolph; the special-play cancel
	/// path leaves both untouched.
	/// </summary>
	public bool reasonedWithRolph;
	public bool dolphEliminatedFirst;
	public bool dolphCaptured;
	public bool rolphCaptured;
	public GameObject ltJacksonDifficultySelectionDialog;
	public int maxStockholmSyndromeCount;
	public bool majorDemandEvidenceAgainstRealConceded;
	public bool majorDemandEvidenceToAbsolveConceded;
	public int stockholmRescuesInTurn;
	public GameObject gonzaloTerrorDeckNotify;
	public GameObject purchaseDetourNotify;
	public GameObject cancelledPurchaseDetourNotify;
	public bool tacticsRoadblockPlayed;
	public bool tacticsDetourPlayed;
	public bool hostageTakenInCity;
	public GameObject gonzaloRefuelReminderDialog;
	public GameObject gonzaloBorderReminderDialog;
	public GameObject gonzaloDesertMaxConvNotify;

	public GameObject privacyPolicyDialog;

	/// <summary>
	/// Sums the held-hostage counter and, only when the villain is Jackson and the caller asks for
	/// it, the Stockholm Syndrome counter. Example: held 4, Stockholm 2 gives 6 for Jackson with
	/// true, and 4 with false or for any other villain.
	/// </summary>
	public int GetHeldHostageCount(bool includeStockholmSyndrome)
	{
		int totalHeldHostages = 0;
		totalHeldHostages += heldHostageCounter.GetComponent<Counter>().GetValue();
		if (activeVillain == GameSettings.VillainIds.Jackson && includeStockholmSyndrome)
		{
			totalHeldHostages += GetComponent<StockholmSyndromeCounter>().GetValue();
		}
		return totalHeldHostages;
	}

	/// <summary>
	/// Swaps only the cardId values of the two cards, leaving their GameObjects in place. ShowFace
	/// is then called on both so the visuals match the swapped ids. Example: ids 7 and 12 become 12
	/// and 7.
	/// </summary>
	public void ReorderRedCards(DeckCard card1, DeckCard card2)
	{
		int card1Id = card1.cardId;
		card1.cardId = card2.cardId;
		card2.cardId = card1Id;

		card1.ShowFace();
		card2.ShowFace();
	}

	/// <summary>
	/// Fewer than two cards left in the villain deck counts as eliminated, so both 1 and 0 return
	/// true.
	/// </summary>
	public bool IsAbductorEliminated()
	{
		bool eliminated = false;

		if (villainDeck.GetComponent<Deck>().cardCount < 2)
		{
			eliminated = true;
		}

		return eliminated;
	}

	/// <summary>
	/// Total of face-down cards across the major and escape demand decks, i.e. demands still
	/// hidden.
	/// </summary>
	public int UnrevealedDemandCount()
	{
		return majorDemandDeck.GetComponent<Deck>().FaceDownCount() + escapeDemandDeck.GetComponent<Deck>().FaceDownCount();
	}

	/// <summary>
	/// Base dice come from the threat value: below 2 gives 3 dice, 2 through 6 gives 2, and 7 or
	/// more gives 1. Card and demand modifiers are then added, and the result is clamped to 1..5.
	/// Example: threat 4 with Change of Plans and the money demand conceded goes 2 → 1 → 0 and is
	/// raised to 1.
	/// </summary>
	public int GetNumDiceForThreatRoll(bool secretPassage)
	{
		int currThreatValue = threatCounter.GetComponent<Counter>().GetValue();

		int numDice = 1;
		if (currThreatValue < 2)
		{
			numDice = 3;
		}
		else if (currThreatValue < 7)
		{
			numDice = 2;
		}

		// Each modifier is applied in turn without intermediate clamping, so a temporary negative
		// total is fine as long as the final clamp runs.
		if (changeOfPlans) numDice--;

		if (changeDiceNextRoll) numDice += changeDiceNextRollAmount;

		if (changeDiceAllNextRoll) numDice += changeDiceAllNextRollAmount;

		if (majorDemandMoneyConceded) numDice--;

		if (secretPassage)
		{
			// Adds one die per terror card beyond the first; Math.Max keeps an empty deck from
			// subtracting. Example: 4 terror cards add 3 dice, and threat 0 would then total 6
			// before the clamp cuts it to 5.
			int numRedDieSP = Math.Max(terrorDeck.GetComponent<Deck>().cardCount - 1, 0);
			numDice += numRedDieSP;
		}

		// The final clamp also bounds the Arkayne 5-dice achievement check in
		// RollDiceForConversationCard, since 5 is the most any roll can have.
		if (numDice < 1) numDice = 1;
		else if (numDice > 5) numDice = 5;

		return numDice;
	}

	/// <summary>
	/// Runs only while Connor is the active, uneliminated villain and the Termination demand has
	/// not been conceded. Two played cards with 3 or more in hand show the NoConvert warning and
	/// mark it as seen. Three played cards with at least one playable card show NoReroll if a
	/// reroll card is held, otherwise NoConvert only if not yet seen. Four or more played cards
	/// with any card in hand show NoConversation and lock the hand.
	/// </summary>
	public IEnumerator ConnorOgdenSpecialEffect()
	{

		Debug.Log("Performing Connor Ogden check.");

		if ((activeVillain == GameSettings.VillainIds.Connor) && (!IsAbductorEliminated()) && (!majorDemandTerminationConceded))
		{
			Debug.Log("Played cards = " + playedCardsDeck.GetComponent<Deck>().cardCount);
			Debug.Log("Contains Reroll card = " + playerHandGO.GetComponent<PlayerHand>().ContainsRerollCard());
			Debug.Log("Playable Card Count = "+playerHandGO.GetComponent<PlayerHand>().GetPlayableCardCount());
			if ((playedCardCount == 2) && (playerHandGO.GetComponent<Deck>().cardCount >= 3))
			{
				connorWarningNotify.GetComponent<ConnorWarningNotify>().ShowDialog(ConnorWarningNotify.DialogModes.NoConvert);
				connorFirstWarningShown = true;
				// Polls each frame until the player dismisses the warning, so the effect does not
				// continue underneath it.
				while (connorWarningNotify.activeInHierarchy)
				{
					yield return null;
				}
			}
			else if ((playedCardCount == 3) && (playerHandGO.GetComponent<PlayerHand>().GetPlayableCardCount() >= 1))
			{
				if (playerHandGO.GetComponent<PlayerHand>().ContainsRerollCard())
				{
					connorWarningNotify.GetComponent<ConnorWarningNotify>().ShowDialog(ConnorWarningNotify.DialogModes.NoReroll);
				}
				else if (!connorFirstWarningShown)
				{
					connorWarningNotify.GetComponent<ConnorWarningNotify>().ShowDialog(ConnorWarningNotify.DialogModes.NoConvert);
				}
				// If this branch showed no dialog, the wait ends on its first check as long as the
				// warning object is inactive.
				while (connorWarningNotify.activeInHierarchy)
				{
					yield return null;
				}
			}
			else if ((playedCardCount >= 4) && (playerHandGO.GetComponent<Deck>().cardCount >= 1))
			{
				connorWarningNotify.GetComponent<ConnorWarningNotify>().ShowDialog(ConnorWarningNotify.DialogModes.NoConversation);
				while (connorWarningNotify.activeInHierarchy)
				{
					yield return null;
				}

				// After the final warning the hand is locked with all three DisableMovement flags
				// set.
				playerHandGO.GetComponent<PlayerHand>().DisableMovement(true, true, true);

				// Ends the conversation only when already in the end-of-conversation state and no
				// demand can be conceded, leaving nothing more the player could do.
				if ((gameState == GameStates.EndOfConversation) && (!CanDemandsBeConceded()))
				{
					// Cannot continue purchasing
					yield return StartCoroutine(EndConversation(true, false, -1));
				}
			}
		}
	}

	/// <summary>
	/// The six and one checks are independent, so a single roll can trigger both. Two or more sixes
	/// release one hostage, and two or more ones kill one. Example: 6, 6, 1, 1 shows both notices,
	/// runs HostageEscape(1, false) then HostageKill(1), and grants the double-special achievement
	/// if not yet obtained.
	/// </summary>
	public IEnumerator DonnaScarboroughSpecialEffect()
	{
		Debug.Log("Executing DonnaScarboroughSpecialEffect()");
		Debug.Log("NumSixes = " + dice.GetComponent<Dice>().NumSixes());
		Debug.Log("NumOnes = " + dice.GetComponent<Dice>().NumOnes());
		// Donna Scarboroughs special effect
		if (dice.GetComponent<Dice>().NumSixes() >= 2)
		{
			// Effect - automatically release 1 hostage
			Debug.Log("Donna Scarbrough Special Effect - hostage released.");
			donnaReleaseNotify.GetComponent<NotifyDialog>().ShowDialog();
			while (donnaReleaseNotify.activeInHierarchy)
			{
				yield return null;
			}

			// The notice is dismissed before the escape runs, so the player sees the reason before
			// the counters change.
			yield return StartCoroutine(HostageEscape(1, false));
		}

		if (dice.GetComponent<Dice>().NumOnes() >= 2)
		{
			// Effect - automatically kill hostage in red card
			Debug.Log("Donna Scarbrough Special Effect - hostage killed.");
			donnaKillNotify.GetComponent<NotifyDialog>().ShowDialog();
			while (donnaKillNotify.activeInHierarchy)
			{
				yield return null;
			}

			yield return StartCoroutine(HostageKill(1));
		}

		if ((dice.GetComponent<Dice>().NumSixes() >= 2) && (dice.GetComponent<Dice>().NumOnes() >= 2) &&
		    (!GetComponent<AchievementSystem>().donnaDoubleSpecialObtained))
		{
			yield return StartCoroutine(GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.DonnaDoubleSpecial));
		}

		// Uses the shared reroll field, which DisplayThreatRollResultDialog sets when the dice
		// were rerolled.
		if ((reroll) && (dice.GetComponent<Dice>().NumSixes() >= 2) && (!GetComponent<AchievementSystem>().donnaSpecialRerollObtained))
		{
			yield return StartCoroutine(GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.DonnaSpecialReroll));
		}
	}

	/// <summary>
	/// True while any of twelve listed card-play dialogs is open. RolphSpecialEffect uses it to
	/// refuse a Rolph play that would overlap another card's special play.
	/// </summary>
	public bool SpecialPlaysInEffect()
	{
		bool ans = false;
		if ((lastChanceDialog.activeInHierarchy) || (notbuyingItDialog.activeInHierarchy) ||
			(convertFoursDialog.activeInHierarchy) || (screwThatDialog.activeInHierarchy) ||
			(dontThinkAboutItDialog.activeInHierarchy) || (companyDocumentsDialog.activeInHierarchy) ||
			(rerollDialog.activeInHierarchy) || (dolphAngryDialog.activeInHierarchy) ||
			(dolphAngryStandDownDialog.activeInHierarchy) || (absolveJacksonDialog.activeInHierarchy) ||
			(cancelKillsDialog.activeInHierarchy) || (completeDetourCardPurchaseDialog.activeInHierarchy))
		{
			ans = true;
		}

		return ans;
	}

	/// <summary>
	/// When Rolph's effect is active, user actions are disabled for the whole sequence and
	/// re-enabled at the end on both the accept and refuse paths. If the play is accepted, the card
	/// is recorded as played, then removed from hand, and the threat drops by 1. Only then does
	/// CheckForEndOfConversation run, so it sees the updated state. When the effect is not active,
	/// only the rejection notice is shown.
	/// </summary>
	public IEnumerator RolphSpecialEffect(int cardId, bool animate)
	{
		if (IsRolphSpecialEffectActive())
		{
			DisableUserActions();

			if (animate)
			{
				// The short delay and card move are purely visual and happen before the
				// special-play check, so they run even when the play is then refused.
				yield return new WaitForSeconds(0.5f);

				// Rolph's Reason special effect - need to move card to top of Abductor deck
				yield return StartCoroutine(playerHandGO.GetComponent<PlayerHand>().MoveCardToObject(cardId, villainDeck.GetComponent<Deck>().GetTopCard().gameObject, false));
			}

			if (SpecialPlaysInEffect())
			{
				Debug.Log("Cancelling attempted play of card on Rolph if special play in effect");
				// The refused play changes no hand, deck or threat state; only the animation has
				// happened.
				yield return null;
			}
			else
			{
				reasonedWithRolph = true;

				Debug.Log("Adding card to played cards list");
				playedCardsDeck.GetComponent<PlayedCardsDeck>().AddCard(cardId, false);

				Debug.Log("Deleting card from hand");
				PlayerHand playerHand = playerHandGO.GetComponent<PlayerHand>();
				playerHand.DeleteCard(cardId);

				yield return StartCoroutine(ChangeThreatValue(-1, false));

				rolphEffectUsed = true;

				yield return StartCoroutine(CheckForEndOfConversation());
			}

			EnableUserActions();
		}
		else
		{
			rejectReasonWithRolphNotify.GetComponent<NotifyDialog>().ShowDialog();
			while (rejectReasonWithRolphNotify.activeInHierarchy)
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// Initialises and shows the results dialog, then waits until it closes and acts on its exit
	/// code. ConvertFour converts one partial success and reopens the dialog by recursion. Reroll
	/// lets the player discard cards and, if at least one was discarded, rerolls before reopening.
	/// Any other exit code ends the chain, so each conversion or reroll adds one nested coroutine
	/// that returns when the player finally closes the dialog some other way.
	/// </summary>
	public IEnumerator DisplayThreatRollResultDialog(int cardId, DeckCard.CardType cardType, int successesForReroll, bool secretPassage)
	{
		threatRollResultsDialog.GetComponent<ThreatRollResultDialog>().Initialize(cardId, cardType, successesForReroll);

		Debug.Log("RollDiceForConversationCard - showing convsersation results dialog");

		yield return StartCoroutine(threatRollResultsDialog.GetComponent<ThreatRollResultDialog>().ShowDialog());


		Debug.Log("RollDiceForConversationCard - stalling while conversation results dialog opened");
		while (threatRollResultsDialog.activeInHierarchy)
		{
			yield return null;
		}

		Debug.Log("RollDiceForConversationCard - stalling while conversation results dialog has been closed");

		Debug.Log("ShowConversationResultDialog.dialogExitCode = " + threatRollResultsDialog.GetComponent<ThreatRollResultDialog>().dialogExitCode);

		if (threatRollResultsDialog.GetComponent<ThreatRollResultDialog>().dialogExitCode == ThreatRollResultDialog.DialogExitType.ConvertFour)
		{
			Debug.Log("Calling ConvertPartialSuccesses()");
			yield return StartCoroutine(ConvertPartialSuccesses(1));

			yield return StartCoroutine(DisplayThreatRollResultDialog(cardId, cardType, successesForReroll, secretPassage));
		} 
		else if (threatRollResultsDialog.GetComponent<ThreatRollResultDialog>().dialogExitCode == ThreatRollResultDialog.DialogExitType.Reroll)
		{
			playerHandGO.GetComponent<PlayerHand>().EnableMovement();
			// Movement is first fully enabled and then partly disabled, leaving only the kind
			// needed to discard into the reroll dialog.
			playerHandGO.GetComponent<PlayerHand>().DisableMovement(false, true, true);
			rerollDialog.SetActive(true);
			// The wait ends either when the first card is discarded or when the dialog is closed
			// with none. In the latter case no reroll happens and the same results are shown
			// again.
			while ((rerollDialog.activeInHierarchy) && (rerollDialog.GetComponent<RerollDialog>().cardsDiscarded == 0))
			{
				yield return null;
			}

			if (rerollDialog.GetComponent<RerollDialog>().cardsDiscarded > 0)
			{
				rerollDialog.SetActive(false);
				reroll = true;
				// Passes true so Dice.Reroll is used instead of a fresh roll sized by
				// GetNumDiceForThreatRoll.
				yield return StartCoroutine(RollDice(true, successesForReroll, secretPassage));
			}

			yield return StartCoroutine(DisplayThreatRollResultDialog(cardId, cardType, successesForReroll, secretPassage));
		}
	}

	/// <summary>
	/// Rolls the threat dice with 2 as the success count passed on for rerolls, then checks the
	/// Arkayne 5-dice achievement and the Water demand before showing the results dialog.
	/// </summary>
	public IEnumerator RollDiceForConversationCard(int cardId)
	{
		yield return StartCoroutine(RollDice(false, 2, false));

		if ((activeVillain == GameSettings.VillainIds.Arkayne) &&
			(dice.GetComponent<Dice>().GetDiceRolled() == 5) &&
			(!GetComponent<AchievementSystem>().arkayne5DiceObtained))
		{
			yield return StartCoroutine(GetComponent<AchievementSystem>().AchieveTrophy(AchievementSystem.Achievements.Arkayne5Dice));
		}

		if (terrorDemandWaterConceded)
		{
			// With the Water demand conceded, a roll with zero successes shows the Water notice
			// first. The results dialog still opens afterwards.
			if (dice.GetComponent<Dice>().GetSuccesses(improveNextRoll || improveAllNextRolls) == 0)
			{
				// Part 1 effect
				// If we get no successes then the conversation is immediately over and we can't use improvement cards
				waterEndsConvNotify.GetComponent<NotifyDialog>().ShowDialog();
				while (waterEndsConvNotify.activeInHierarchy)
				{
					yield return null;
				}
			}
		}

		yield return StartCoroutine(DisplayThreatRollResultDialog(cardId, DeckCard.CardType.Conversation, 2, false));
	}

	/// <summary>
	/// Passing true for secretPassage adds the extra terror-deck dice, and the result dialog is
	/// tied to the Secret Passage escape card with 1 as the reroll success count.
	/// </summary>
	public IEnumerator RollDiceForSecretPassageAttempt()
	{
		yield return StartCoroutine(RollDice(false, 1, true));
		yield return StartCoroutine(DisplayThreatRollResultDialog(EscapeDemandCardDictionary.SECRET_PASSAGE_04_CARD_ID, DeckCard.CardType.EscapeDemand, 1, true));
	}

	/// <summary>
	/// Escape attempts roll with 1 as the reroll success count and present results as a Terror
	/// card.
	/// </summary>
	public IEnumerator RollDiceForHostageEscapeAttempt(int cardId)
	{
		yield return StartCoroutine(RollDice(false, 1, false));
		yield return StartCoroutine(DisplayThreatRollResultDialog(cardId, DeckCard.CardType.Terror, 1, false));
	}

	/// <summary>
	/// A reroll asks the Dice component to reroll its current dice, so the dice count and modifiers
	/// are not recomputed. A fresh roll sizes itself from GetNumDiceForThreatRoll. The one-shot
	/// next-roll modifier is cleared on both paths, so it never carries into a second roll.
	/// </summary>
	public IEnumerator RollDice(bool reroll, int successesForReroll, bool secretPassage)
	{
		if (reroll)
		{
			yield return StartCoroutine(dice.GetComponent<Dice>().Reroll());
		}
		else
		{
			int numDice = GetNumDiceForThreatRoll(secretPassage);
			yield return StartCoroutine(dice.GetComponent<Dice>().Roll(numDice));
		}

		changeDiceNextRoll = false;
		changeDiceNextRollAmount = 0;
	}
}
