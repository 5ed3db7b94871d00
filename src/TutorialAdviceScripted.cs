/*
 * Runs a paged, scripted tutorial dialog. ShowDialog takes a starting TutorialStates value,
 * freezes normal play and opens the dialog. ShowStep then maps currentStep to one DoSection
 * coroutine, which sets text and highlights, enables Next and Prev, and polls each frame until a
 * button handler steps currentStep by one. The page then undoes its own setup and starts ShowStep
 * again, so the pages nest one inside another until an End value runs DoEnd, which hands play back
 * and closes the dialog. lastMoveWasRetreat tells a page it was reached by Prev, so it can rebuild
 * what the following page changed. Six lesson flags are mirrored into PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using System;

/// <summary>
/// LayoutManager, PurchaseDialog and ButtonPanel are fetched with GetComponent on this same
/// GameObject, so they must live beside this component. Every other board object it reads or
/// animates comes in through the public GameObject fields below. Those fields are dereferenced
/// without null checks whenever their page runs.
/// </summary>
public class TutorialAdviceScripted:MonoBehaviour
{
	//	The different steps in our tutorial.
	public enum TutorialStates {
		/// <summary>
		/// Declaration order is the navigation order. Advance and Retreat add or subtract one from
		/// the integer value, so each lesson is a run of SectionN_k pages followed by its EndN. A
		/// page added with an _A, _B or _C suffix is reached purely by where it is declared. Every
		/// value also needs a matching case in ShowStep. IsLessonStart looks for a "_1" suffix, so
		/// only the first page of a lesson may end that way.
		/// </summary>
		Section1_1,
		Section1_2,
		Section1_3,
		Section1_4,
		Section1_5,
		Section1_6,
		Section1_7,
		Section1_8,
		/// <summary>
		/// Stepping Next from a lesson's last page lands on its End value, which ShowStep turns
		/// into DoEnd. So the dialog closes as soon as that final Next is pressed, and no extra
		/// page is shown.
		/// </summary>
		End1,
		Section2_1,
		End2,
		Section3_1,
		Section3_2,
		Section3_3,
		Section3_4,
		End3,
		Section4_1,
		Section4_2,
		Section4_3,
		Section4_4,
		Section4_5,
		Section4_6,
		End4,
		Section5_1,
		Section5_2,
		Section5_3,
		Section5_4,
		Section5_5,
		Section5_6,
		Section5_7,
		Section5_8,
		End5,
		Section6_1,
		End6,
		Section7_1,
		Section7_2,
		Section7_3,
		Section7_4,
		Section7_5,
		Section7_6,
		End7,
		Section8_1,
		Section8_2,
		Section8_3,
		Section8_4,
		Section8_5,
		Section8_6,
		Section8_7,
		Section8_8,
		Section8_9,
		Section8_10,
		Section8_11,
		Section8_12,
		Section8_13,
		Section8_14,
		Section8_15,
		Section8_16,
		Section8_17,
		Section8_18,
		Section8_19,
		End8,
		Section9_1,
		End9,
		Section10_1,
		End10,
		Section11_1,
		End11,
		Section12_1,
		Section12_2,
		Section12_3,
		/// <summary>
		/// The lettered pages, such as this one and Section12_5_A, sit between their numbered
		/// neighbours only by position. Their suffix keeps IsLessonStart from treating them as the
		/// start of a lesson, so Prev stays available on them.
		/// </summary>
		Section12_3_A,
		Section12_4,
		Section12_5,
		Section12_5_A,
		Section12_6,
		Section12_7,
		Section12_7_A,
		Section12_8,
		Section12_9,
		End12,
		Section13_1,
		Section13_2,
		Section13_3,
		Section13_4,
		End13,
		Section14_1,
		Section14_2,
		Section14_3,
		Section14_4,
		Section14_5,
		Section14_6,
		Section14_7,
		Section14_8,
		End14,
		Section15_1,
		Section15_2,
		Section15_3,
		End15,
		Section16_1,
		Section16_2,
		Section16_3,
		Section16_4,
		Section16_5,
		End16,
		Section17_1,
		Section17_2,
		End17,
		Section18_1,
		Section18_2,
		Section18_3,
		Section18_4,
		Section18_5,
		Section18_6,
		End18,
		Section19_1,
		Section19_2,
		Section19_3,
		Section19_4,
		Section19_5,
		Section19_6,
		End19,
		Section20_1,
		End20,
		Section21_1,
		Section21_2,
		End21,
		Section22_1,
		Section22_2,
		End22,
		Section23_1,
		End23,
		Section24_1,
		End24,
		Section25_1,
		Section25_2,
		Section25_3,
		End25,
		Section26_1,
		Section26_2,
		Section26_3,
		Section26_4,
		Section26_5,
		Section26_6,
		End26,
		Section27_1,
		Section27_2,
		Section27_2_A,
		Section27_3,
		Section27_3_A,
		Section27_3_B,
		Section27_3_C,
		Section27_4,
		End27,
		Section28_1,
		Section28_2,
		Section28_3,
		Section28_4,
		Section28_5,
		End28,
		Section29_1,
		/// <summary>
		/// This is the highest value. ShowStep disables both buttons before DoEnd runs, and DoEnd
		/// never enables them, so the buttons cannot move currentStep past End29.
		/// </summary>
		End29
	}

	/// <summary>
	/// As a public enum field, Unity serializes this by its integer value. Inserting new values
	/// into TutorialStates therefore shifts what any stored integer means. ShowDialog sets it,
	/// Advance and Retreat step it, and DoSection27_2_A jumps it directly. Each page's wait loop
	/// compares it with the value captured when the page began.
	/// </summary>
	public TutorialStates currentStep;
	//	Showing the dialog - for the DoEnd that we call after the last section.
	public GameObject tutorialText;
	/// <summary>
	/// ShowDialog activates this root and scales it in; DoEnd scales it out and deactivates it.
	/// Many pages also move its RectTransform by assigning a new localPosition. They set fixed x
	/// and y values but copy z from the current position, so depth is never changed.
	/// </summary>
	public GameObject tutorialDialog;

	//	Who needs to be highlighted from turn to turn?
	public GameObject topVillainCard;
	/// <summary>
	/// Sections 2 and 3 flash these two demand stacks. DoSection14_3 and DoSection14_4 read their
	/// DeckCard.isFaceUp to decide which demand was revealed and which highlighter pair to use.
	/// </summary>
	public GameObject topMajorDemandCard;
	public GameObject topEscapeDemandCard;

	/// <summary>
	/// Each of these carries a Counter, whose SetValue is a coroutine that is awaited, and a
	/// LightweightHighlighter. The section 4 and 5 pages write demonstration values into them. They
	/// restore the starting picture of 7 held, 0 killed and 0 saved, with threat at 4, before the
	/// lesson's End.
	/// </summary>
	public GameObject heldHostagesCounter;
	public GameObject killedHostagesCounter;
	public GameObject savedHostagesCounter;
	/// <summary>
	/// The threat Counter is set to 1, 7, 0 and 4 across section 5 to show the dice bands and the
	/// two ends of the scale. DoSection5_8 puts it back to 4 when it is left.
	/// </summary>
	public GameObject threatCounter;

	public GameObject pivotalEventCard;
	public GameObject topTerrorCard;

	//	The current player's hand, whose cards we highlight
	public GameObject playerHand;
	//	These highlight the play areas of the board when it's time to play a card.
	public GameObject playAreaHighlighter;
	public GameObject playFaceDownAreaHighlighter;

	//	The counter object holding our current conversation points
	public GameObject convPointCounter;

	//	Used to check names of conversation cards, for highlighting
	public GameObject convCardDictionary;

	//	Used to roll the dice when we want for demo purposes
	public GameObject dice;

	//	A demo card to explain the cost of conversation cards
	public GameObject demoCard;
	//	Highlight parts of the demo card as needed
	public GameObject cardNoSuccess;
	/// <summary>
	/// The three result-row highlighters mark parts of demoCard. DoSection8_12 flashes the top row,
	/// DoSection8_13 the middle and DoSection8_14 the bottom, while cardCostHighlight flashes the
	/// cost corner in DoSection8_2 and DoSection8_3.
	/// </summary>
	public GameObject cardOneSuccess;
	public GameObject cardTwoSuccess;
	public GameObject cardCostHighlight;
	/// <summary>
	/// Raised and unmasked by DoSection12_3, DoSection12_3_A and DoSection12_4 through its
	/// ObjectAnimator, then lowered with Revert. Its material colour is saved into
	/// origExtractionCardTransparency before Unmask, so it can be written back whenever the card is
	/// lowered.
	/// </summary>
	public GameObject minorExtractionCard;

	//	Highlighters for buying new cards
	public GameObject hostageReleaseHighlighter;
	/// <summary>
	/// hostageReleaseHighlighter belongs to DoSection12_3 and hostageKillHighlighter to
	/// DoSection12_3_A, both marking rows on the raised Minor Extraction card. Each of the other
	/// buy-screen highlighters below is flashed by a single page of section 12 or 15 and cleared
	/// when that page is left.
	/// </summary>
	public GameObject hostageKillHighlighter;
	public GameObject purchaseAreaHighlighter;
	public GameObject previousHandHighlighter;
	public GameObject buyScreenConvCounterHighlighter;
	public GameObject buyCardsButtonHighlighter;

	//	Highlighters for working with Demands
	public GameObject majorDemandBenefitHighlighter;
	/// <summary>
	/// DoSection14_3 and DoSection14_4 choose between the major and escape pairs according to which
	/// demand card is face up. They copy the chosen pair into the two private fields below.
	/// </summary>
	public GameObject majorDemandPenaltyHighlighter;
	public GameObject escapeDemandBenefitHighlighter;
	public GameObject escapeDemandPenaltyHighlighter;
	//	These are the ones that actually get used
	private GameObject demandBenefitHighlighter;
	/// <summary>
	/// Set together with revealedDemandCard whenever a section 14 page picks the face-up demand.
	/// The pages that use them depend on that pick having happened, either in DoSection14_3 on the
	/// way forward or in DoSection14_4 when it is reached by Prev.
	/// </summary>
	private GameObject demandPenaltyHighlighter;
	//	The currently revealed demand card is stored here.
	private GameObject revealedDemandCard;

	//	Used for changing the recommendation to the conversation cards to buy
	public GameObject availableForPurchaseDeck;
	/// <summary>
	/// Its BuyZeroCostCards component is disabled and enabled together with the rest of normal play
	/// in DisableNormalPlay and EnableNormalPlay.
	/// </summary>
	public GameObject buyZeroCostCardsButton;

	//	Navigation buttons of the tutorial dialog.
	public GameObject nextButton, prevButton;

	//	Whether the last move was backwards, so a step can restore what the following step changed.
	private bool lastMoveWasRetreat;

	//	Information that we use to drive our advice about what move to make, how we should take some actions when we
	//	need to skip tutorial sections, etc.
	public TutorialMain.RerollRecommendation rerollAdvice;
	/// <summary>
	/// DoSection18_6 reads convert4Advice, and DoSection19_6 reads rerollAdvice, to decide whether
	/// to append the practice note. Nothing in this class assigns either field, so they hold
	/// whatever was set on them before those pages show.
	/// </summary>
	public TutorialMain.Convert4Recommendation convert4Advice;

	/// <summary>
	/// In-session lesson flags. The first page of each lesson sets its flag and at once writes the
	/// matching PlayerPrefs key to 1. Restore reloads all six from PlayerPrefs. DoSection27_2_A and
	/// DoSection28_4 list the lessons whose flag is still false.
	/// </summary>
	public bool rerollLessonTaught, convert4LessonTaught, demandLessonTaught, finalConversationLessonTaught;
	public bool cardPurchaseLessonTaught, cardsFaceDownLessonTaught;

	//	The villain deck, whose zoom we enable
	public GameObject villainDeck;
	//	We get the transparency back off the minor extraction card sometimes, and we need to save that.
	private Color origExtractionCardTransparency = new Color ();





	//	Is this state the beginning of a lesson? Doing a big jump ahead to a state which is the end of a lesson is OK
	//	but starting a new lesson part way through is bad, because we won't have all the views, plays, forcibly rolled
	//	dice, etc. So, use this when we are about to jump.
	private bool IsLessonStart(TutorialStates state)
	{
		// Works on the enum's name, not its number. "Section12_1" ends with "_1" and counts as a
		// start, while "Section8_11", "Section12_3_A" and "End1" do not. EnableNavigation uses
		// this to keep Prev off on a lesson's first page. Stepping back from there would land on
		// the previous lesson's End value and close the dialog.
		return state.ToString ().EndsWith ("_1");
	}

	/// <summary>
	/// ShowStep calls this before every page, and both button handlers call it on a press. Neither
	/// button can fire again until the next page has finished its setup, card moves or dice rolls
	/// and calls EnableNavigation.
	/// </summary>
	private void DisableNavigation()
	{
		nextButton.GetComponent<Button> ().interactable = false;
		prevButton.GetComponent<Button> ().interactable = false;
	}

	private void EnableNavigation()
	{
		nextButton.GetComponent<Button> ().interactable = true;
		// Next is always re-enabled. Prev is switched on only off a lesson's first page; on a _1
		// page it stays as DisableNavigation left it.
		if (!IsLessonStart (currentStep))
		{
			prevButton.GetComponent<Button> ().interactable = true;
		}
	}

	/// <summary>
	/// Freezes what a player could act on while the dialog is up: hand card movement, the purchase
	/// deck, the End Conversation and Buy Conversation Cards buttons, the purchase dialog and the
	/// zero-cost purchase button. ShowDialog calls this, and DoEnd calls EnableNormalPlay as its
	/// counterpart.
	/// </summary>
	private void DisableNormalPlay()
	{
		playerHand.GetComponent<PlayerHand> ().DisableMovement (true, true, true, false);
		availableForPurchaseDeck.GetComponent<AvailableForPurchaseDeck> ().DisableMovement ();
		GetComponent<LayoutManager> ().GetEndConversationButton ().GetComponent<Button> ().interactable = false;
		GetComponent<LayoutManager> ().GetBuyConvresationCardsButton ().GetComponent<Button> ().interactable = false;
		GetComponent<PurchaseDialog> ().Disable ();
		buyZeroCostCardsButton.GetComponent<BuyZeroCostCards> ().Disable ();
	}

	private void EnableNormalPlay()
	{
		playerHand.GetComponent<PlayerHand> ().EnableMovement ();
		// The purchase deck is not simply switched back on. Its cards are re-masked against the
		// current conversation point total, so the Counter value at the moment DoEnd runs decides
		// which cards appear affordable.
		availableForPurchaseDeck.GetComponent<AvailableForPurchaseDeck> ().MaskUnaffordableCards (convPointCounter.GetComponent<Counter> ().GetValue ());
		GetComponent<LayoutManager> ().GetEndConversationButton ().GetComponent<Button> ().interactable = true;
		GetComponent<LayoutManager> ().GetBuyConvresationCardsButton ().GetComponent<Button> ().interactable = true;
		GetComponent<PurchaseDialog> ().Enable ();
		buyZeroCostCardsButton.GetComponent<BuyZeroCostCards> ().Enable ();
	}

	//	Bring up the dialog, disable any distracting stuff, start the dialog, display page 1
	public IEnumerator ShowDialog(TutorialStates startState)
	{
		// startState should be a lesson's first page (see IsLessonStart). Later pages often rely
		// on highlights, counter values or card moves made by the pages before them.
		currentStep = startState;
		// Cleared so the first page takes its forward path, not the branch meant for returning to
		// it from the page after it.
		lastMoveWasRetreat = false;

		DisableNormalPlay ();

		tutorialDialog.SetActive (true);

		// With DOTween's From(), the dialog grows from scale 0 back to its current scale over half
		// a second. DoEnd resets the scale to one afterwards, so the next call has a full-size
		// target to grow to. The tween runs alongside the page setup below and is not awaited.
		tutorialDialog.transform.DOScale (0.0f, 0.5f).SetEase (DG.Tweening.Ease.OutQuad).From ();

		// Because this yields on the whole page chain, a caller that yields on ShowDialog resumes
		// only once the chain reaches an End value and DoEnd has closed the dialog.
		yield return StartCoroutine (ShowStep ());
	}

	//	Make the dialog go away and re-enable play stuff.
	public IEnumerator DoEnd()
	{
		//	Give it a chance to move - Unity is silly or there is a bug in DOTween.
		yield return null;
		// Play is handed back before the close animation starts, so the board is already live
		// during the half-second shrink.
		EnableNormalPlay ();
		// WaitForCompletion holds this coroutine until the shrink reaches scale 0, so the dialog
		// is deactivated only after it has visibly disappeared.
		Tweener t = tutorialDialog.transform.DOScale (0.0f, 0.5f).SetEase (DG.Tweening.Ease.OutQuad);
		yield return t.WaitForCompletion ();

		// DoEnd does not start ShowStep again. This is where the nested chain of page coroutines
		// built since ShowDialog stops and unwinds.
		tutorialDialog.SetActive (false);

		//	Set the scale back so that next time we can see the animation
		tutorialDialog.transform.localScale = Vector3.one;
	}

	//	Navigation is turned off at once, so a second press during the section's cleanup cannot move
	//	currentStep again before ShowStep runs the next section.
	public void NextButtonPressed()
	{
		DisableNavigation ();
		// Advance only changes currentStep. On its next frame, the waiting page's loop sees the
		// change, runs that page's leaving cleanup and starts ShowStep for the new value.
		Advance ();
	}

	public void PrevButtonPressed()
	{
		DisableNavigation ();
		// Retreat also sets lastMoveWasRetreat. The page shown next checks it to rebuild state
		// that its successor set up and left behind.
		Retreat ();
	}

	//	Villain Card section
	public IEnumerator DoSection1_1()
	{
		// Every DoSection page has this shape. It remembers currentStep, sets up text and
		// highlights, enables navigation, then yields one frame at a time until a button handler
		// changes currentStep. Code after the loop is cleanup that runs whichever way the page is
		// left, and the final ShowStep call starts the next page inside this coroutine.
		TutorialStates startState = currentStep;

		//	We want to remove the highlighter from the moves we will be displaying, because they were highlighted before we
		//	started moving.
		if (lastMoveWasRetreat)
		{
			// Reached by Prev from Section1_2, which switched this card's flash on and keeps it on
			// through later pages. Turning it off here shows this page without it.
			topVillainCard.GetComponent<LightweightHighlighter> ().FlashingOff ();
		}
		tutorialText.GetComponentInChildren<Text>().text = "Hi. I'm the Chief. Since you're a new hostage negotiator, I'm going to try to help out a bit.";

		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}

		yield return StartCoroutine (ShowStep ()); 
	}

	public IEnumerator DoSection1_2()
	{
		TutorialStates startState = currentStep;

		// Switched on here and left flashing through Section1_7. DoSection1_8 turns it off
		// whenever it is left, and DoSection1_1 does so when it is reached by Prev.
		topVillainCard.GetComponent<LightweightHighlighter> ().FlashingOn (Color.red, 1.0f, 0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "The abductor we're up against is Arkayne Masua.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}

		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection1_3()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Even though he's the first villain, he's no pushover!";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}

		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection1_4()
	{
		TutorialStates startState = currentStep;

		// Zoom on the villain deck is switched on here and never switched off again by the
		// tutorial.
		villainDeck.GetComponent<Deck> ().zoomEnabled = true;
		tutorialText.GetComponentInChildren<Text> ().text = "To get a closer look at his card, you can zoom in on it, by tapping it. Try that now.\n\nIf the card is still too small to read, you can tap it again when inside the dialog to zoom in even further.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection1_5()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "You can zoom in on all cards in the game this way.\n Wait until the game is fully set-up before trying it though.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}

		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection1_6()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "There is a 2nd In Command card underneath Arkayne.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}

		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection1_7()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "It may come into play if we ever do something to eliminate Arkayne.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}

		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection1_8()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "The strategy I'm going to show you will let us capture Arkayne instead of eliminating him, so don't worry about the 2nd In Command card too much for now. ";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		// This runs whichever way the page is left, before the next page is started.
		topVillainCard.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	//	End1 just uses a standard DoEnd.

	//	Demand cards section
	public IEnumerator DoSection2_1()
	{
		TutorialStates startState = currentStep;

		// This is the only page of lesson 2, so Prev stays disabled and Next goes straight to
		// End2. The flash is removed after the wait, before DoEnd closes the dialog.
		topMajorDemandCard.GetComponent<LightweightHighlighter> ().FlashingOn (Color.gray, 1.0f, 0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "Arkayne's card indicates that he gets one Major Demand. There are 3 possibilities for Arkayne's major demand, so not all games will play out the same.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		topMajorDemandCard.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	//	End2 just uses a standard DoEnd.

	//	Demand cards section
	public IEnumerator DoSection3_1()
	{
		TutorialStates startState = currentStep;

		// Switched on here and kept through Section3_4, which turns it off when left.
		topEscapeDemandCard.GetComponent<LightweightHighlighter> ().FlashingOn (Color.gray, 1.0f, 0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "Arkayne's card indicates that he also gets one Escape Demand. There are 4 possibilities for Escape demands.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection3_2()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "The Escape Demand cards are the same for all villains, but the Major Demands are different for each villain.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection3_3()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "The Demand cards are played face down to show that we don't know what his demands are yet.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection3_4()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "In the early part of the game, we will be trying to get Arkayne to reveal his demands as quickly as possible.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		topEscapeDemandCard.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	//	End3 just uses a standard DoEnd.

	//	The hostages section
	public IEnumerator DoSection4_1()
	{
		TutorialStates startState = currentStep;

		// Flashes the held counter red. It stays that way through Section4_4 until DoSection4_5
		// recolours it green, and DoSection4_6 clears it when left.
		heldHostagesCounter.GetComponent<LightweightHighlighter> ().FlashingOn (Color.red, 1.0f, 0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "Arkayne starts the game by taking 7 hostages. This information is on his card.\n\nThere are 3 hostage counters at the top of the screen.\n\nThe Hostage Pool is set to 7 and we haven't saved anyone yet, but Arkayne hasn't hurt anyone yet either.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection4_2()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "If we lose over half of those hostages, we lose the game immediately.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection4_3()
	{
		TutorialStates startState = currentStep;

		killedHostagesCounter.GetComponent<LightweightHighlighter> ().FlashingOn (Color.red, 1.0f, 0.5f);
		// Each SetValue is awaited, so the counters animate to the losing picture one after the
		// other, and the text appears only once both have settled. 4 killed out of 7 is the
		// smallest count above half (7 / 2 = 3.5).
		yield return StartCoroutine (killedHostagesCounter.GetComponent<Counter> ().SetValue (4));
		yield return StartCoroutine (heldHostagesCounter.GetComponent<Counter> ().SetValue (3));

		tutorialText.GetComponentInChildren<Text> ().text = "So the magic number is 4. If Arkayne harms 4 hostages, as shown above, we would lose the game.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		// Reset before ShowStep in either direction. Both neighbouring pages therefore start from
		// 0 killed and 7 held, and the killed counter no longer flashes.
		killedHostagesCounter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (killedHostagesCounter.GetComponent<Counter> ().SetValue (0));
		yield return StartCoroutine (heldHostagesCounter.GetComponent<Counter> ().SetValue (7));
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection4_4()
	{
		TutorialStates startState = currentStep;
		// Reached by Prev from Section4_5, which flashed the saved counter, set it to 4 and
		// recoloured the held counter, none of which it undoes when left. Those changes are
		// reversed here before this page sets its own values.
		if (lastMoveWasRetreat)
		{
			savedHostagesCounter.GetComponent<LightweightHighlighter> ().FlashingOff ();
			heldHostagesCounter.GetComponent<LightweightHighlighter> ().FlashingOn (Color.red, 1.0f, 0.5f);
			yield return StartCoroutine (savedHostagesCounter.GetComponent<Counter> ().SetValue (0));
		}
		// 9 held with nothing killed or saved means more than half is now 5 (9 / 2 = 4.5),
		// matching the text.
		yield return StartCoroutine (heldHostagesCounter.GetComponent<Counter> ().SetValue (9));

		tutorialText.GetComponentInChildren<Text> ().text = "The number of hostages can go up as the game goes on, so that magic number may change.\n\nHere the hostage count has gone up from 7 to 9 and we would now have to save 5 hostages to prevent Arkayne from winning.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		//	Restore value
		yield return StartCoroutine (heldHostagesCounter.GetComponent<Counter> ().SetValue (7));
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection4_5()
	{
		TutorialStates startState = currentStep;
		savedHostagesCounter.GetComponent<LightweightHighlighter> ().FlashingOn (Color.green, 1.0f, 0.5f);
		// Switching the flash off and then on again is how the held counter's colour is changed
		// from red to green here, and for the threat counter in section 5.
		heldHostagesCounter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		heldHostagesCounter.GetComponent<LightweightHighlighter> ().FlashingOn (Color.green, 1.0f, 0.5f);
		// 4 saved is more than half of 7, so the held pool drops to the remaining 3. This page has
		// no cleanup after its wait; DoSection4_4 and DoSection4_6 each deal with these values
		// when they run.
		yield return StartCoroutine (savedHostagesCounter.GetComponent<Counter> ().SetValue (4));
		yield return StartCoroutine (heldHostagesCounter.GetComponent<Counter> ().SetValue (3));

		tutorialText.GetComponentInChildren<Text> ().text = "The hostage count is back to the normal 7 again.\n\nIf we rescue 4 hostages, as shown above, we stop Arkayne from winning quickly, but we don't win the game ourselves by only doing that.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection4_6()
	{
		//	This is just a demo of how to win, it won't be an exact replica of a played game. That would be much harder to do
		//	without hard-coding this tutorial to the 1or2successfulDemands game and would capture less information content.
		TutorialStates startState = currentStep;

		// The invented end state 5 saved, 2 killed, 0 held keeps the total at 7 while showing more
		// than half saved and an empty pool.
		yield return StartCoroutine (savedHostagesCounter.GetComponent<Counter> ().SetValue (5));
		yield return StartCoroutine (killedHostagesCounter.GetComponent<Counter> ().SetValue (2));
		yield return StartCoroutine (heldHostagesCounter.GetComponent<Counter> ().SetValue (0));

		tutorialText.GetComponentInChildren<Text> ().text = "To win the game, we need to:\n\n  • rescue at least half of the hostages\n\n  • get the Hostage Pool down to zero\n\n  • succeed at one more rescue to finally convince him to surrender";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		//	Restore initial counter values
		yield return StartCoroutine (savedHostagesCounter.GetComponent<Counter> ().SetValue (0));
		yield return StartCoroutine (killedHostagesCounter.GetComponent<Counter> ().SetValue (0));
		yield return StartCoroutine (heldHostagesCounter.GetComponent<Counter> ().SetValue (7));
		// All three counter flashes are cleared here, so End4 closes the dialog with none left
		// running. Going back to 4_5 instead makes that page switch on its two again.
		heldHostagesCounter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		savedHostagesCounter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		killedHostagesCounter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	//	End4 just uses a standard DoEnd.

	//	The threat indicator section
	public IEnumerator DoSection5_1()
	{
		TutorialStates startState = currentStep;

		// Only x changes; y and z are kept from where the dialog currently sits. DoSection5_8 sets
		// x back to 0 when it is left by Next.
		Vector3 newPosition = new Vector3 (155.0f, tutorialDialog.transform.localPosition.y, tutorialDialog.transform.localPosition.z);
		//	Move the tutorial dialog so that we won't hide the threat meters.
		tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;

		threatCounter.GetComponent<LightweightHighlighter> ().FlashingOn (Color.red, 1.0f, 0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "Arkayne's threat level starts at 4.\n\nThe Threat level represents how calm or agitated the Abductor is. We want to try to keep the threat low.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection5_2()
	{
		TutorialStates startState = currentStep;

		// Reached by Prev from Section5_3, which turned the threat flash green and the value to 1.
		// The flash is recoloured red and the value put back to 4.
		if (lastMoveWasRetreat)
		{
			threatCounter.GetComponent<LightweightHighlighter> ().FlashingOff ();
			threatCounter.GetComponent<LightweightHighlighter> ().FlashingOn (Color.red, 1.0f, 0.5f);
			yield return StartCoroutine (threatCounter.GetComponent<Counter> ().SetValue (4));
		}

		tutorialText.GetComponentInChildren<Text> ().text = "The threat level is used for a few things, but most importantly it tells us how many dice we will use when we play conversation cards.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}

		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection5_3()
	{
		TutorialStates startState = currentStep;

		// The flash is switched off and on to change its colour. It is never cleared after this
		// page's wait, so Section5_4 inherits a flashing counter and recolours it in the same way.
		threatCounter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		threatCounter.GetComponent<LightweightHighlighter> ().FlashingOn (Color.green, 1.0f, 0.5f);
		// 1 is the top of the three-dice band described in the text.
		yield return StartCoroutine (threatCounter.GetComponent<Counter> ().SetValue (1));
		tutorialText.GetComponentInChildren<Text> ().text = "If the threat level is 1 or less, we will roll 3 dice whenever we negotiate with Arkayne.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}

		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection5_4()
	{
		TutorialStates startState = currentStep;

		threatCounter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		threatCounter.GetComponent<LightweightHighlighter> ().FlashingOn (Color.red, 1.0f, 0.5f);
		// This page uses 7 for the top of the scale, the value the text calls K. Section5_8 uses
		// the same value again.
		yield return StartCoroutine (threatCounter.GetComponent<Counter> ().SetValue (7));
		tutorialText.GetComponentInChildren<Text> ().text = "If the threat level is at the maximum value - K - we will roll only one die when we negotiate.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}

		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection5_5()
	{
		TutorialStates startState = currentStep;

		// 4 lies inside the 2-to-6 band. No highlighter change is needed because Section5_4 left
		// the threat flashing red.
		yield return StartCoroutine (threatCounter.GetComponent<Counter> ().SetValue (4));
		tutorialText.GetComponentInChildren<Text> ().text = "And if it's between 2 and 6, we will roll 2 dice.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}

		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection5_6()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "This information is shown in the table beside the Threat indicator.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection5_7()
	{
		TutorialStates startState = currentStep;

		// On return from Section5_8, the killed counter flash that page used is switched off here
		// as well as in Section5_8's own cleanup.
		if (lastMoveWasRetreat)
		{
			killedHostagesCounter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		}
		savedHostagesCounter.GetComponent<LightweightHighlighter> ().FlashingOn (Color.green, 1.0f, 0.5f);
		threatCounter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		threatCounter.GetComponent<LightweightHighlighter> ().FlashingOn (Color.green, 1.0f, 0.5f);
		// 0 is the bottom of the scale, the value the text calls S.
		yield return StartCoroutine (threatCounter.GetComponent<Counter> ().SetValue (0));
		tutorialText.GetComponentInChildren<Text> ().text = "If the threat goes down as far as it can go - to S - then whenever something happens to make the threat go down again a hostage will be released instead.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}

		// Only the saved counter's flash is removed when leaving. The threat flash stays on, and
		// DoSection5_8 recolours it.
		savedHostagesCounter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection5_8()
	{
		TutorialStates startState = currentStep;

		threatCounter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		threatCounter.GetComponent<LightweightHighlighter> ().FlashingOn (Color.red, 1.0f, 0.5f);
		killedHostagesCounter.GetComponent<LightweightHighlighter> ().FlashingOn (Color.red, 1.0f, 0.5f);
		yield return StartCoroutine (threatCounter.GetComponent<Counter> ().SetValue (7));

		tutorialText.GetComponentInChildren<Text> ().text = "If the threat goes up as far as it can go - to K - then whenever something happens to make the threat go up, a hostage will be killed instead.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		//	Position again, unless going back to Section5_7. Preventative.
		if (!lastMoveWasRetreat)
		{
			Vector3 newPosition = new Vector3 (0.0f, tutorialDialog.transform.localPosition.y, tutorialDialog.transform.localPosition.z);
			tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;
		}

		//	Restore initial agitation level
		yield return StartCoroutine (threatCounter.GetComponent<Counter> ().SetValue (4));
		// Both flashes are cleared after the reset to 4. Section5_7, if reached by Prev, therefore
		// starts from a plain counter and flashes it green itself.
		killedHostagesCounter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		threatCounter.GetComponent<LightweightHighlighter> ().FlashingOff ();

		yield return StartCoroutine (ShowStep ());
	}

	//	End5 just uses a standard DoEnd.

	//	The Pivotal Event section
	public IEnumerator DoSection6_1()
	{
		TutorialStates startState = currentStep;

		// This is a single-page lesson. The yellow flash on the pivotal event card is removed
		// before End6 closes the dialog.
		pivotalEventCard.GetComponent<LightweightHighlighter> ().FlashingOn (Color.yellow, 1.0f, 0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "The Terror Deck for our game is now being dealt.\n\nThe Terror deck always has a golden Pivotal Event card at the bottom. There are 6 possible Pivotal Events and you will see them all soon enough in your plays.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		pivotalEventCard.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	//	End6 just uses a standard DoEnd.

	//	The rest of the Terror deck section
	public IEnumerator DoSection7_1()
	{
		TutorialStates startState = currentStep;

		// Switched on here and kept through Section7_2. DoSection7_4 turns it off whenever it is
		// left.
		topTerrorCard.GetComponent<LightweightHighlighter> ().FlashingOn (Color.red, 1.0f, 0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "On top of the pivotal event, there are 10 Red Terror cards. There are 21 Red Terror cards to choose from, so the terror deck will always be a little different in each game. ";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}

		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection7_2()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "The Terror deck serves as a sort of timer.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection7_3()
	{
		TutorialStates startState = currentStep;

		// Reached by Prev from Section7_4, whose cleanup had turned the terror card flash off.
		// Switching it back on makes this page and Section7_4 show it again.
		if (lastMoveWasRetreat)
		{
			topTerrorCard.GetComponent<LightweightHighlighter> ().FlashingOn (Color.red, 1.0f, 0.5f);
		}
		tutorialText.GetComponentInChildren<Text> ().text = "We will be negotiating with Arkayne via phone conversations.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection7_4()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Whenever a conversation ends - either because we hang up or because Arkayne hangs up on us - a Terror card will be drawn from the deck and its effect implemented.\n\nYou can probably guess that most of the effects from the Terror deck are bad for us.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		topTerrorCard.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection7_5()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "When we draw the last card from the Terror deck, the Pivotal Event, it signals the beginning of the final conversation with Arkayne and our last chance to win the game. ";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection7_6()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "If we can't win before the final conversation ends, then Arkayne is victorious, even if he did not hurt any of the hostages.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	//	End7 just uses a standard DoEnd.

	//	The initial conversation cards section
	public IEnumerator DoSection8_1()
	{
		TutorialStates startState = currentStep;

		// Reached by Prev from Section8_2, which raised the demo card and flashed its cost corner
		// without undoing either when left. The card is put back and the flash stopped.
		if (lastMoveWasRetreat)
		{
			cardCostHighlight.GetComponent<LightweightHighlighter> ().FlashingOff ();
			demoCard.GetComponent<ObjectAnimator> ().Revert ();
		}
		Vector3 newPosition = new Vector3 (-227.17f, 136.0f, tutorialDialog.transform.localPosition.z);
		tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;

		//	Highlight every card in the hand that has a highlighter.
		for (int i = 0; i < playerHand.GetComponent<Deck> ().cardCount; ++i)
		{
			// Cards without a LightweightHighlighter are skipped. The matching loop after the wait
			// switches off the same cards, as long as the hand's contents and order have not
			// changed in between.
			GameObject thisCard = playerHand.GetComponent<Deck> ().cards [i];
			if (thisCard.GetComponent<LightweightHighlighter> () != null)
			{
				thisCard.GetComponent<LightweightHighlighter> ().FlashingOn (0.5f);
			}
		}
		tutorialText.GetComponentInChildren<Text> ().text = "We always start with 6 basic conversation cards that we will use repeatedly throughout the game.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		for (int i = 0; i < playerHand.GetComponent<Deck> ().cardCount; ++i)
		{
			GameObject thisCard = playerHand.GetComponent<Deck> ().cards [i];
			if (thisCard.GetComponent<LightweightHighlighter> () != null)
			{
				thisCard.GetComponent<LightweightHighlighter> ().FlashingOff ();
			}
		}

		yield return StartCoroutine (ShowStep ());
	}

	//	Closely examine a few cards at full zoom.
	public IEnumerator DoSection8_2()
	{
		TutorialStates startState = currentStep;

		//	Start this conversation card near the hand...
		Vector3 newPosition =  new Vector3 (-201.0f, 76.0f, tutorialDialog.transform.localPosition.z);
		tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;

		// A fixed local point under demoCard's parent is turned into a world point for
		// ObjectAnimator.MoveTo. Section8_3, Section8_11 and Section8_14 reuse the same point and
		// scale, so the card lands in one spot whichever page raises it.
		newPosition = new Vector3 (5.75f, -10.1f, demoCard.transform.localPosition.z - 0.3f);
		newPosition = demoCard.transform.parent.TransformPoint (newPosition);
		Vector3 newScale = new Vector3 (-0.93f, 1f, -1.26f);
		// Awaited, so the cost flash and text appear only after the card has arrived.
		yield return StartCoroutine (demoCard.GetComponent<ObjectAnimator> ().MoveTo (newPosition, newScale, null));

		//	Turn on the highlighter
		cardCostHighlight.GetComponent<LightweightHighlighter> ().FlashingOn (0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "These cards cost 0 conversation points to buy.\n\nThe cost of all cards is indicated in the bottom right corner.";
		EnableNavigation ();

		// Nothing is undone after this wait. The raised card and the cost flash carry over into
		// Section8_3, and DoSection8_1 removes them if the user goes back.
		while (currentStep == startState)
		{
			yield return null;
		}
		//	call ShowStep again
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection8_3()
	{
		TutorialStates startState = currentStep;

		// Reached by Prev from Section8_4, after this page's own cleanup had lowered the card. It
		// is raised and the cost corner re-flashed, so the page looks as it did going forward.
		if (lastMoveWasRetreat)
		{
			//	Start this conversation card near the hand...
			Vector3 newPosition = new Vector3 (-96.8f, 17.5f, tutorialDialog.transform.localPosition.z);
			tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;

			newPosition = new Vector3 (5.75f, -10.1f, demoCard.transform.localPosition.z - 0.3f);
			newPosition = demoCard.transform.parent.TransformPoint (newPosition);
			Vector3 newScale = new Vector3 (-0.93f, 1f, -1.26f);
			yield return StartCoroutine (demoCard.GetComponent<ObjectAnimator> ().MoveTo (newPosition, newScale, null));

			//	Turn on the highlighter
			cardCostHighlight.GetComponent<LightweightHighlighter> ().FlashingOn (0.5f);
		}
		tutorialText.GetComponentInChildren<Text> ().text = "There are other more expensive and more powerful cards that we will see soon.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		// Lowered and unflashed whichever way the page is left. Section8_4 starts with the card
		// back in place, and Section8_2, if reached by Prev, raises it again itself.
		demoCard.GetComponent<ObjectAnimator> ().Revert ();
		//	Turn off the highlighter
		cardCostHighlight.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	//	Highlight the conversation points counter
	public IEnumerator DoSection8_4()
	{
		TutorialStates startState = currentStep;
		convPointCounter.GetComponent<LightweightHighlighter> ().FlashingOn (0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "We buy new cards by accumulating Conversation Points during our conversations with Arkayne. The Conversation Point counter is on the right side of the screen.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		convPointCounter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection8_5()
	{
		TutorialStates startState = currentStep;
		//	Find cards and highlight conv cards that can reveal demands
		for (int i = 0; i < playerHand.GetComponent<Deck> ().cardCount; ++i)
		{
			GameObject thisCard = playerHand.GetComponent<Deck> ().cards [i];
			// Cards are picked by the display name that ConversationCardDictionary returns for
			// their cardId. The string literal must match that name exactly for a card to flash,
			// and the same comparison is repeated after the wait to switch it off.
			int id = thisCard.GetComponent<DeckCard> ().cardId;
			if (thisCard.GetComponent<LightweightHighlighter> () != null && convCardDictionary.GetComponent<ConversationCardDictionary> ().GetCardName (id) == "What are your demands?")
			{
				thisCard.GetComponent<LightweightHighlighter> ().FlashingOn (0.5f);
			}
		}
		tutorialText.GetComponentInChildren<Text> ().text = "In the set of basic cards that we start with, there are two cards which are useful for revealing Arkayne's demands.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		//	Restore
		for (int i = 0; i < playerHand.GetComponent<Deck> ().cardCount; ++i)
		{
			GameObject thisCard = playerHand.GetComponent<Deck> ().cards [i];
			int id = thisCard.GetComponent<DeckCard> ().cardId;
			if (thisCard.GetComponent<LightweightHighlighter> () != null && convCardDictionary.GetComponent<ConversationCardDictionary> ().GetCardName (id) == "What are your demands?")
			{
				thisCard.GetComponent<LightweightHighlighter> ().FlashingOff ();
			}
		}

		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection8_6()
	{
		TutorialStates startState = currentStep;

		// Reached by Prev from Section8_7, which placed the dialog at its own spot. The dialog
		// goes back to nearly the point DoSection8_3 uses on its Prev path.
		if (lastMoveWasRetreat)
		{
			//	Start this conversation card near the hand...
			Vector3 newPosition = new Vector3 (-96.79f, 17.5f, tutorialDialog.transform.localPosition.z);
			tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;
		}

		//	Find cards and highlight conv cards that can bring down the threat level
		for (int i = 0; i < playerHand.GetComponent<Deck> ().cardCount; ++i)
		{
			GameObject thisCard = playerHand.GetComponent<Deck> ().cards [i];
			int id = thisCard.GetComponent<DeckCard> ().cardId;
			if (thisCard.GetComponent<LightweightHighlighter> () != null && convCardDictionary.GetComponent<ConversationCardDictionary> ().GetCardName (id) == "Keep cool")
			{
				thisCard.GetComponent<LightweightHighlighter> ().FlashingOn (0.5f);
			}
		}
		tutorialText.GetComponentInChildren<Text> ().text = "There are two cards which are useful for bringing the threat level down.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		//	Restore
		for (int i = 0; i < playerHand.GetComponent<Deck> ().cardCount; ++i)
		{
			GameObject thisCard = playerHand.GetComponent<Deck> ().cards [i];
			int id = thisCard.GetComponent<DeckCard> ().cardId;
			if (thisCard.GetComponent<LightweightHighlighter> () != null && convCardDictionary.GetComponent<ConversationCardDictionary> ().GetCardName (id) == "Keep cool")
			{
				thisCard.GetComponent<LightweightHighlighter> ().FlashingOff ();
			}
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection8_7()
	{
		TutorialStates startState = currentStep;

		//	Position this below Keep Cool
		Vector3 newPosition = new Vector3 (-260.72f, 148.0f, tutorialDialog.transform.localPosition.z);
		tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;

		//	Find cards and highlight conv cards that can bring up the conv point count
		for (int i = 0; i < playerHand.GetComponent<Deck> ().cardCount; ++i)
		{
			GameObject thisCard = playerHand.GetComponent<Deck> ().cards [i];
			int id = thisCard.GetComponent<DeckCard> ().cardId;
			if (thisCard.GetComponent<LightweightHighlighter> () != null && convCardDictionary.GetComponent<ConversationCardDictionary> ().GetCardName (id) == "Small talk")
			{
				thisCard.GetComponent<LightweightHighlighter> ().FlashingOn (0.5f);
			}
		}
		tutorialText.GetComponentInChildren<Text> ().text = "And there are two cards which are useful for gaining conversation points.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		//	Restore
		for (int i = 0; i < playerHand.GetComponent<Deck> ().cardCount; ++i)
		{
			GameObject thisCard = playerHand.GetComponent<Deck> ().cards [i];
			int id = thisCard.GetComponent<DeckCard> ().cardId;
			if (thisCard.GetComponent<LightweightHighlighter> () != null && convCardDictionary.GetComponent<ConversationCardDictionary> ().GetCardName (id) == "Small talk")
			{
				thisCard.GetComponent<LightweightHighlighter> ().FlashingOff ();
			}
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection8_8()
	{
		TutorialStates startState = currentStep;

		// The flash and dialog position are set before the text. The flash is removed when
		// leaving, but the dialog stays where it is for Section8_9 and Section8_10.
		playAreaHighlighter.GetComponent<LightweightHighlighter> ().FlashingOn (0.5f);
		Vector3 newPosition = new Vector3 (33.6f, -132.0f, tutorialDialog.transform.localPosition.z);
		tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;
		tutorialText.GetComponentInChildren<Text> ().text = "To play a card, just drag it from your hand to the Play Area directly above your hand.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		playAreaHighlighter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection8_9()
	{
		TutorialStates startState = currentStep;

		// The 2 dice in the text is fixed, like the Roll(2) in Section8_10; neither reads the
		// threat counter.
		tutorialText.GetComponentInChildren<Text> ().text = "After playing most cards, we will roll between 1 and 3 dice, according to the current threat level. Let's do that now.\n\nThe threat level is 4 so we would roll 2 dice.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection8_10()
	{
		TutorialStates startState = currentStep;

		// Reached by Prev from Section8_11, which raised the demo card on its forward path, so the
		// card is lowered and the dialog centred. Every visit to this page, forward or back, rolls
		// two dice again with the dialog hidden. Section8_15 to Section8_17 read whatever this
		// latest roll produced.
		if (lastMoveWasRetreat)
		{
			demoCard.GetComponent<ObjectAnimator> ().Revert ();
			Vector3 newPosition = new Vector3 (0.0f, 0.0f, tutorialDialog.transform.localPosition.z);
			tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;

		}
		//	Hide the dialog while the dice roll
		tutorialDialog.SetActive(false);
		//	Actually roll
		yield return StartCoroutine (dice.GetComponent<Dice> ().Roll (2));
		//	Restore this UI element
		tutorialDialog.SetActive(true);
		tutorialText.GetComponentInChildren<Text> ().text = "After the dice are rolled, we will count how many successes we obtained and check the card to see what happens.";
		EnableNavigation ();

		while (currentStep == startState)
		{
			yield return null;
		}

		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection8_11()
	{
		TutorialStates startState = currentStep;

		// Reached by Prev from Section8_12, the card is still raised from the forward visit and is
		// not moved again; only the top-row flash is cleared. On the forward path the card is
		// raised here and stays raised through Section8_13, until Section8_14 lowers it when left.
		if (lastMoveWasRetreat)
		{
			cardTwoSuccess.GetComponent<LightweightHighlighter> ().FlashingOff ();
		}
		else
		{
			//	Start this conversation card near the hand...
			Vector3 newPosition = new Vector3 (-207.0f, 17.5f, tutorialDialog.transform.localPosition.z);
			tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;

			newPosition = new Vector3 (5.75f, -10.1f, demoCard.transform.localPosition.z - 0.3f);
			newPosition = demoCard.transform.parent.TransformPoint (newPosition);
			Vector3 newScale = new Vector3 (-0.93f, 1f, -1.26f);
			yield return StartCoroutine (demoCard.GetComponent<ObjectAnimator> ().MoveTo (newPosition, newScale, null));
		}
		tutorialText.GetComponentInChildren<Text> ().text = "Most cards have 3 sets of results printed on them.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection8_12()
	{
		TutorialStates startState = currentStep;

		cardTwoSuccess.GetComponent<LightweightHighlighter> ().FlashingOn (Color.green, 1.0f, 0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "The top shows what happens if you roll 2 or more successes.\n\nIn this case, the threat would be lowered by 1 and we would get 1 conversation point.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		// Cleared whichever way the page is left, so Section8_11 and Section8_13 both start
		// without the top-row flash.
		cardTwoSuccess.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	//	Send the animating card to the middle (one success) "slot" of demo card
	public IEnumerator DoSection8_13()
	{
		TutorialStates startState = currentStep;

		if (lastMoveWasRetreat)
		{
			// Runs on return from Section8_14, whose cleanup lowered the card. This target is an
			// offset of +10, +8 from demoCard's current local position, not the fixed point the
			// other pages use.
			Vector3 newPosition = new Vector3 (demoCard.transform.localPosition.x + 10.0f, demoCard.transform.localPosition.y + 8.0f, demoCard.transform.localPosition.z - 0.3f);
			newPosition = demoCard.transform.parent.TransformPoint (newPosition);
			Vector3 newScale = new Vector3 (-0.93f, 1f, -1.26f);
			yield return StartCoroutine (demoCard.GetComponent<ObjectAnimator> ().MoveTo (newPosition, newScale, null));
		}
		cardOneSuccess.GetComponent<LightweightHighlighter> ().FlashingOn (0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "The middle shows what happens if you roll 1 success.\n\nIn this case, the threat would be lowered by 1.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		cardOneSuccess.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection8_14()
	{
		TutorialStates startState = currentStep;

		// Reached by Prev from Section8_15. This page lowered the card when it was left, so the
		// card is raised to the shared point again and the dialog moved to this page's spot. Going
		// forward, the card is still raised from Section8_11.
		if (lastMoveWasRetreat)
		{
			//	Start this conversation card near the hand...
			Vector3 newPosition = new Vector3 (-207.0f, -21.6f, tutorialDialog.transform.localPosition.z);
			tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;

			newPosition = new Vector3 (5.75f, -10.1f, demoCard.transform.localPosition.z - 0.3f);
			newPosition = demoCard.transform.parent.TransformPoint (newPosition);
			Vector3 newScale = new Vector3 (-0.93f, 1f, -1.26f);
			yield return StartCoroutine (demoCard.GetComponent<ObjectAnimator> ().MoveTo (newPosition, newScale, null));
		}
		cardNoSuccess.GetComponent<LightweightHighlighter> ().FlashingOn (Color.red, 1.0f, 0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "The bottom shows what happens if you roll no successes.\n\nIn this case, we would lose 1 conversation point.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		cardNoSuccess.GetComponent<LightweightHighlighter> ().FlashingOff ();
		demoCard.GetComponent<ObjectAnimator> ().Revert ();

		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection8_15()
	{
		TutorialStates startState = currentStep;

		//	show first success, if any
		int dieIdx = dice.GetComponent<Dice> ().GetFirstSuccess ();
		if (dieIdx != -1)
		{
			dice.GetComponent<Dice> ().dice [dieIdx].GetComponent<Die> ().GetComponent<LightweightHighlighter> ().FlashingOn (Color.green, 1.0f, 0.5f);
		}
		tutorialText.GetComponentInChildren<Text> ().text = "When a die is rolled, if a 5 or 6 is obtained, it is considered a success and the die has a badge icon on it to show that.";
		if (dieIdx == -1)
		{
			tutorialText.GetComponentInChildren<Text> ().text += "\n\nUnfortunately our roll did not get any successes so I can't show you one right now.";
		}
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		if (dieIdx != -1)
		{
			dice.GetComponent<Dice> ().dice [dieIdx].GetComponent<Die> ().GetComponent<LightweightHighlighter> ().FlashingOff ();
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection8_16()
	{
		TutorialStates startState = currentStep;

		//	show first failure, if any
		int dieIdx = dice.GetComponent<Dice> ().GetFirstFailure ();
		if (dieIdx != -1)
		{
			dice.GetComponent<Dice> ().dice [dieIdx].GetComponent<Die> ().GetComponent<LightweightHighlighter> ().FlashingOn (Color.red, 1.0f, 0.5f);
		}
		tutorialText.GetComponentInChildren<Text> ().text = "If you roll a 1, 2 or 3 it is considered a failure.";
		if (dieIdx == -1)
		{
			tutorialText.GetComponentInChildren<Text> ().text += "\n\nUnfortunately our roll did not get any failures so I can't show you one right now.";
		}
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		if (dieIdx != -1)
		{
			dice.GetComponent<Dice> ().dice [dieIdx].GetComponent<Die> ().GetComponent<LightweightHighlighter> ().FlashingOff ();
		}

		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection8_17()
	{
		TutorialStates startState = currentStep;

		//	Now check for partials
		int dieIdx = dice.GetComponent<Dice> ().GetFirstPartialSuccess ();
		if (dieIdx != -1)
		{
			dice.GetComponent<Dice> ().dice [dieIdx].GetComponent<Die> ().GetComponent<LightweightHighlighter> ().FlashingOn (0.5f);
		}
		tutorialText.GetComponentInChildren<Text> ().text = "If you roll a 4, it is considered a partial success. You may play two cards from your hand face down to convert the 4 into a success. The die has the outline of two cards printed on it as a reminder.";
		if (dieIdx == -1)
		{
			tutorialText.GetComponentInChildren<Text> ().text += "\n\nUnfortunately our roll did not get any partial successes so I can't show you one right now.";
		}
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		if (dieIdx != -1)
		{
			dice.GetComponent<Dice> ().dice [dieIdx].GetComponent<Die> ().GetComponent<LightweightHighlighter> ().FlashingOff ();
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection8_18()
	{
		//	Restore TDE
		Vector3 newPosition = new Vector3 (0.0f, -21.6f, tutorialDialog.transform.localPosition.z);
		tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;

		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Let's try to play a little and get our first conversation with Arkayne started.\n\nI'll be giving you advice on what cards to play, but if you ever want to try something different, you can.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	//	No iPad buttons...
	public IEnumerator DoSection8_19()
	{
		// On iPad, Advance is called at once without waiting. The ShowStep call below then runs
		// End8 and closes the dialog, so this page is never shown there.
		if (!CameraControl.IsIPad ())
		{
			TutorialStates startState = currentStep;

			//	TDE position
			Vector3 newPosition = new Vector3 (-112.65f, -21.6f, tutorialDialog.transform.localPosition.z);
			tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;

			//	Panel out
			GetComponent<ButtonPanel> ().ExpandButtonPanel ();
			tutorialText.GetComponentInChildren<Text> ().text = "Before we start, I should mention that if you ever want to quit the game or change some of the configuration settings you can get access to those commands by expanding the button panel in the top right corner of the screen.";
			EnableNavigation ();
			while (currentStep == startState)
			{
				yield return null;
			}
			// Shrunk whichever way the page is left, so Section8_18, if reached by Prev, sees the
			// panel closed.
			GetComponent<ButtonPanel> ().ShrinkButtonPanel ();
		}
		else
		{
			//	Skip this if iPad version
			Advance ();
		}

		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection9_1()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Normally, after a conversation ends, we would get a chance to buy new cards.\n\nBecause we don't have enough Conversation points to afford any cards at the moment, the Buy Phase will be skipped.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection10_1()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Next, the cards that we used in this conversation will be returned to the market and will be available for purchase after the next conversation.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection11_1()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "After the Buy Phase ends, the Terror Phase occurs and a card will be drawn from the Terror deck.\n\nLet's do that now.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection12_1()
	{
		// The lesson counts as taught, and is saved to PlayerPrefs, as soon as its first page
		// shows, before any later page of it has been seen. The first pages of sections 13, 15,
		// 16, 18 and 19 follow the same pattern.
		cardPurchaseLessonTaught = true;
		PlayerPrefs.SetInt ("tutorialPurchaseTaught", 1);

		TutorialStates startState = currentStep;
		//	This is a new lesson, so move the tutorial dialog for the buy screen.
		Vector3 newPosition = new Vector3 (-12.73f, 80.0f, tutorialDialog.transform.localPosition.z);
		tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;

		tutorialText.GetComponentInChildren<Text> ().text = "This is the card purchase screen.\n\nAt the bottom of the screen we can see all of the cards that are available for purchase, grouped by their cost.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection12_2()
	{
		TutorialStates startState = currentStep;

		//	Undo saved minor extraction work from last segment.
		if (lastMoveWasRetreat)
		{
			minorExtractionCard.GetComponent<ObjectAnimator> ().Revert ();
			minorExtractionCard.GetComponent<Renderer> ().material.color = origExtractionCardTransparency;
		}
		tutorialText.GetComponentInChildren<Text> ().text = "The strategy I am going to show you will only use cards that cost between 1 and 3 conversation points.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection12_3()
	{
		TutorialStates startState = currentStep;

		Vector3 newPosition = Vector3.zero;

		//	Don't undo this on retreat, otherwise the card non-moves
		if (!lastMoveWasRetreat)
		{
			//	Position tutorial dialog left to avoid the minor extraction card
			newPosition = new Vector3 (-106.48f, 0.0f, tutorialDialog.transform.localPosition.z);
			tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;

			//	bring up minor extraction card
			newPosition = new Vector3 (minorExtractionCard.transform.localPosition.x + 22.0f, minorExtractionCard.transform.localPosition.y + 14.6f, minorExtractionCard.transform.localPosition.z - 7.3f);
			newPosition = minorExtractionCard.transform.parent.TransformPoint (newPosition);
			Vector3 newScale = new Vector3 (-1.6f, 1.7f, -2.186f);
			// The target is an offset from the card's current local position, so the move is made
			// only from the resting place. When this page is reached by Prev from Section12_3_A,
			// the card is already raised. The colour is read after the move but before Unmask, and
			// DoSection12_2 and DoSection12_4 write this value back.
			yield return StartCoroutine (minorExtractionCard.GetComponent<ObjectAnimator> ().MoveTo (newPosition, newScale, null));
			//	Save this so we can restore it later
			origExtractionCardTransparency = minorExtractionCard.GetComponent<Renderer> ().material.color;
			minorExtractionCard.GetComponent<DeckCard> ().Unmask ();
		}
		// This second placement replaces the one made before the card moved, so the dialog ends at
		// x -224 whichever path was taken.
		newPosition = new Vector3 (-224.0f, 0.0f, tutorialDialog.transform.localPosition.z);
		tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;
		//	Highlight the top row of the card
		hostageReleaseHighlighter.GetComponent<LightweightHighlighter> ().FlashingOn (Color.green, 1.0f, 0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "The least expensive card that can rescue hostages is Minor Extraction.\n\nIt costs 3 conversation points\n\nIf we get 1 or 2 successes, we will release hostages.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		hostageReleaseHighlighter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection12_3_A()
	{
		TutorialStates startState = currentStep;

		// Reached by Prev from Section12_4, whose cleanup lowered the card and restored its
		// colour. The card is raised and unmasked again, and the colour is saved afresh. Going
		// forward, the card is still raised from Section12_3.
		if (lastMoveWasRetreat)
		{
			//	bring up minor extraction card
			Vector3 newPosition = new Vector3 (minorExtractionCard.transform.localPosition.x + 22.0f, minorExtractionCard.transform.localPosition.y + 14.6f, minorExtractionCard.transform.localPosition.z - 7.3f);
			newPosition = minorExtractionCard.transform.parent.TransformPoint (newPosition);
			Vector3 newScale = new Vector3 (-1.6f, 1.7f, -2.186f);
			yield return StartCoroutine (minorExtractionCard.GetComponent<ObjectAnimator> ().MoveTo (newPosition, newScale, null));
			//	Save this so we can restore it later
			origExtractionCardTransparency = minorExtractionCard.GetComponent<Renderer> ().material.color;
			minorExtractionCard.GetComponent<DeckCard> ().Unmask ();
		}

		hostageKillHighlighter.GetComponent<LightweightHighlighter> ().FlashingOn (Color.red, 1.0f, 0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "Unfortunately if we get no successes, we will lose a hostage. Additionally, Arkayne will hang up on us and the current conversation will end.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		hostageKillHighlighter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection12_4()
	{
		TutorialStates startState = currentStep;

		// Reached by Prev from Section12_5. This page's own cleanup had lowered the card, so it is
		// raised again with the dialog moved left.
		if (lastMoveWasRetreat)
		{
			Vector3 newPosition = new Vector3 (-222.0f, 0.0f, tutorialDialog.transform.localPosition.z);
			tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;
			//	bring up minor extraction card
			newPosition = new Vector3 (minorExtractionCard.transform.localPosition.x + 22.0f, minorExtractionCard.transform.localPosition.y + 14.6f, minorExtractionCard.transform.localPosition.z - 7.3f);
			newPosition = minorExtractionCard.transform.parent.TransformPoint (newPosition);
			Vector3 newScale = new Vector3 (-1.6f, 1.7f, -2.186f);
			yield return StartCoroutine (minorExtractionCard.GetComponent<ObjectAnimator> ().MoveTo (newPosition, newScale, null));
			//	Save this so we can restore it later
			origExtractionCardTransparency = minorExtractionCard.GetComponent<Renderer> ().material.color;
			minorExtractionCard.GetComponent<DeckCard> ().Unmask ();
		}
		tutorialText.GetComponentInChildren<Text> ().text = "My strategy consists of obtaining and playing this card as often and as quickly as possible.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		// Lowered and recoloured whichever way the page is left. Section12_3_A, if reached by
		// Prev, and Section12_5 going forward both start from a resting card.
		minorExtractionCard.GetComponent<ObjectAnimator> ().Revert ();
		minorExtractionCard.GetComponent<Renderer>().material.color = origExtractionCardTransparency;
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection12_5()
	{
		TutorialStates startState = currentStep;

		//	Reposition the tutorial dialog.
		Vector3 newPosition = new Vector3 (-255.0f, -139.0f, tutorialDialog.transform.localPosition.z);
		tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;
		// The dialog is moved down and left first, then the purchase area flashes. The flash is
		// cleared when this page is left and again by Section12_5_A.
		purchaseAreaHighlighter.GetComponent<LightweightHighlighter> ().FlashingOn (0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "To purchase cards, just drag them to the area on the top right of the screen.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		purchaseAreaHighlighter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection12_5_A()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "If you buy a card and then change your mind, you can move it out of the purchase area to cancel the purchase.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		purchaseAreaHighlighter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection12_6()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "You can never have more than 10 cards in your hand at a given moment, so that might sometimes limit the number of cards you can buy.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection12_7()
	{
		TutorialStates startState = currentStep;

		//	Reposition dialog for left side
		Vector3 newPosition = new Vector3 (-257.0f, -139.0f, tutorialDialog.transform.localPosition.z);
		tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;

		previousHandHighlighter.GetComponent<LightweightHighlighter> ().FlashingOn (0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "You can see the cards, if any, that are still left in your hand from the last conversation at the top left of the screen.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		previousHandHighlighter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection12_7_A()
	{
		TutorialStates startState = currentStep;

		// This highlighter is a RawImageHighlighter reached through LayoutManager. It is enabled
		// only for the length of this page, and after FlashOff it is disabled again.
		this.GetComponent<LayoutManager> ().GetBuyBoardPurchaseCardsHighlighter ().GetComponent<RawImageHighlighter> ().enabled = true;
		this.GetComponent<LayoutManager> ().GetBuyBoardPurchaseCardsHighlighter ().GetComponent<RawImageHighlighter> ().FlashOn();
		tutorialText.GetComponentInChildren<Text> ().text = "Once there are no more cards you can purchase, either because you have run out of conversation points or because you have 10 cards in your hand, the End Purchases button will begin to glow.\nPush the button to buy your cards and finish the turn.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		this.GetComponent<LayoutManager> ().GetBuyBoardPurchaseCardsHighlighter ().GetComponent<RawImageHighlighter> ().FlashOff ();
		this.GetComponent<LayoutManager> ().GetBuyBoardPurchaseCardsHighlighter ().GetComponent<RawImageHighlighter> ().enabled = false;


		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection12_8()
	{
		TutorialStates startState = currentStep;

		//	highlight cp meter
		buyScreenConvCounterHighlighter.GetComponent<LightweightHighlighter> ().FlashingOn (0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "Any points that you don't spend during a Buy Phase will be lost.\n\nThe conversation Point counter goes back to 0 at the start of every new conversation.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		buyScreenConvCounterHighlighter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection12_9()
	{
		TutorialStates startState = currentStep;

		//	Restore to default position (middle)
		Vector3 newPosition = new Vector3 (0.0f, 0.0f, tutorialDialog.transform.localPosition.z);
		tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;

		tutorialText.GetComponentInChildren<Text> ().text = "Let's buy some cards now.\n\nI'm going to give you a recommendation, but as before, if you want to try something else, you can.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	//	End12 just uses a standard DoEnd.

	//	Revealing the first demand:
	public IEnumerator DoSection13_1()
	{
		demandLessonTaught = true;
		PlayerPrefs.SetInt ("tutorialDemandTaught", 1);

		TutorialStates startState = currentStep;
		tutorialText.GetComponentInChildren<Text> ().text = "You've just revealed the first of Arkayne's two demands.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection13_2()
	{
		TutorialStates startState = currentStep;
		tutorialText.GetComponentInChildren<Text> ().text = "Revealing the demands quickly is very important because many of the cards in the Terror deck will penalize us if there are any unrevealed demands.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection13_3()
	{
		TutorialStates startState = currentStep;
		tutorialText.GetComponentInChildren<Text> ().text = "If you can manage to reveal both of Arkayne's demands in the first conversation, you improve your chances of winning quite a bit.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection13_4()
	{
		TutorialStates startState = currentStep;
		tutorialText.GetComponentInChildren<Text> ().text = "Let's take a look at the details of Arkayne's demand and then I'll come back again afterwards and I'll explain how we can use demands. ";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	//	No End13, it uses a normal DoEnd.

	//	Concessions
	public IEnumerator DoSection14_1()
	{
		TutorialStates startState = currentStep;
		tutorialText.GetComponentInChildren<Text> ().text = "When a demand is revealed, it stays on the board face-up until we decide to concede it.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection14_2()
	{
		TutorialStates startState = currentStep;
		//	Opportunity for retreat here
		if (lastMoveWasRetreat)
		{
			// Reached by Prev from Section14_3, which raises the revealed demand card and leaves
			// it raised for Section14_4. It is put back, which depends on revealedDemandCard
			// having been set by that earlier visit.
			revealedDemandCard.GetComponent<ObjectAnimator> ().Revert ();
		}
		tutorialText.GetComponentInChildren<Text> ().text = "To concede a demand, tap the stack having the demand you want.\n\nThen, once you are zoomed in, press the Concede button in the top right corner. ";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	//	Show the benefit of the revealed demand.
	public IEnumerator DoSection14_3()
	{
		TutorialStates startState = currentStep;

		//	Position this on the left of the palette so that it doesn't obscure our action
		Vector3 newPosition = new Vector3 (-207.0f, 17.5f, tutorialDialog.transform.localPosition.z);
		tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;

		//	Pick the revealed demand card and its highlighters.
		if (topMajorDemandCard.GetComponent<DeckCard> ().isFaceUp)
		{
			revealedDemandCard = topMajorDemandCard;
			demandBenefitHighlighter = majorDemandBenefitHighlighter;
			demandPenaltyHighlighter = majorDemandPenaltyHighlighter;
			newPosition = new Vector3 (27.81f, -3.57f, -1.3f);
		}
		else if (topEscapeDemandCard.GetComponent<DeckCard> ().isFaceUp)
		{
			revealedDemandCard = topEscapeDemandCard;
			demandBenefitHighlighter = escapeDemandBenefitHighlighter;
			demandPenaltyHighlighter = escapeDemandPenaltyHighlighter;
			newPosition = new Vector3 (39.11f, -6.4f, -1.3f);
		}
		// The major demand is checked first, so it wins if both cards are face up. If neither is
		// face up, revealedDemandCard and both highlighters keep whatever they held before. Each
		// card type has its own local target point under the parent. The card is not lowered when
		// this page is left, so Section14_4 can keep it raised.
		newPosition = revealedDemandCard.transform.parent.TransformPoint (newPosition);
		Vector3 newScale = new Vector3 (-1.24f, 1.33f, -1.685f);
		yield return StartCoroutine (revealedDemandCard.GetComponent<ObjectAnimator> ().MoveTo (newPosition, newScale, null));

		demandBenefitHighlighter.GetComponent<LightweightHighlighter> ().FlashingOn (Color.green, 1.0f, 0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "Most demands have a reward that is good for us at the top of the card. ";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		demandBenefitHighlighter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection14_4()
	{
		TutorialStates startState = currentStep;

		// Reached by Prev from Section14_5, after this page's cleanup lowered the card.
		// Section14_3's selection is repeated and the card raised again. The local x targets here
		// are 2.24 smaller than in Section14_3, so the card lands a little differently than on the
		// forward path.
		if (lastMoveWasRetreat)
		{
			//	Position this on the left of the palette so that it doesn't obscure our action
			Vector3 newPosition = new Vector3 (-207.0f, 17.5f, tutorialDialog.transform.localPosition.z);
			tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;

			//	Pick the revealed demand card and its highlighters.
			if (topMajorDemandCard.GetComponent<DeckCard> ().isFaceUp)
			{
				revealedDemandCard = topMajorDemandCard;
				demandBenefitHighlighter = majorDemandBenefitHighlighter;
				demandPenaltyHighlighter = majorDemandPenaltyHighlighter;
				newPosition = new Vector3 (25.57f, -3.57f, -1.3f);
			}
			else if (topEscapeDemandCard.GetComponent<DeckCard> ().isFaceUp)
			{
				revealedDemandCard = topEscapeDemandCard;
				demandBenefitHighlighter = escapeDemandBenefitHighlighter;
				demandPenaltyHighlighter = escapeDemandPenaltyHighlighter;
				newPosition = new Vector3 (36.87f, -6.4f, -1.3f);
			}
			newPosition = revealedDemandCard.transform.parent.TransformPoint (newPosition);
			Vector3 newScale = new Vector3 (-1.24f, 1.33f, -1.685f);
			yield return StartCoroutine (revealedDemandCard.GetComponent<ObjectAnimator> ().MoveTo (newPosition, newScale, null));
		}
		demandPenaltyHighlighter.GetComponent<LightweightHighlighter> ().FlashingOn (Color.red, 1.0f, 0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "The bottom of the card has a penalty that is bad for us. On many demands the penalty will recur during every conversation.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		demandPenaltyHighlighter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		// Lowered whichever way the page is left. Going forward, this page reuses the raise done
		// by Section14_3.
		revealedDemandCard.GetComponent<ObjectAnimator> ().Revert ();
		yield return StartCoroutine (ShowStep ());
	}

	//	The master strategy about avoiding penalties.
	public IEnumerator DoSection14_5()
	{
		// The dialog goes back to x 0 at the same height of 17.5 that the two previous pages used.
		Vector3 newPosition = new Vector3 (0.0f, 17.5f, tutorialDialog.transform.localPosition.z);
		tutorialDialog.GetComponent<RectTransform>().localPosition = newPosition;

		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "If you decide to concede a demand, always make sure that you try to minimize the effects of the penalty.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection14_6()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "As an example, most of the Escape demands will let the villain escape at the end of the current conversation. You need to try to win quickly if you concede one of those.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	//	Simple "conceding demands is optional" disclaimers
	public IEnumerator DoSection14_7()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Conceding demands is completely optional and it is very possible to win without conceding any of the demands Arkayne is making.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection14_8()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Sometimes though, conceding a demand will be just what is needed to get the Abductor’s guard down!";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}
		
	public IEnumerator DoSection15_1()
	{
		finalConversationLessonTaught = true;
		PlayerPrefs.SetInt ("tutorialFinalConvTaught", 1);

		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "We've made it to the final conversation. This is our last chance to win the game before Arkayne escapes.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection15_2()
	{
		TutorialStates startState = currentStep;
		// The flash on the buy-cards button is cleared when this page is left, so Section15_3
		// shows without it.
		buyCardsButtonHighlighter.GetComponent<LightweightHighlighter> ().FlashingOn (0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "There is only one special rule for the final conversation that differs from the rest of the game. We can now buy cards whenever we want. The End Conversation button in the top right corner is now a Buy Conversation Cards button.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		buyCardsButtonHighlighter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection15_3()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "During the final conversation, be extra careful about playing cards that have an end of conversation effect on them. If Arkayne hangs up on you during the final conversation, you will lose.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection16_1()
	{
		cardsFaceDownLessonTaught = true;
		PlayerPrefs.SetInt ("tutorialFaceDownTaught", 1);

		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "I'm about to ask you to play cards face-down for the first time.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());

	}

	public IEnumerator DoSection16_2()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "As we've seen, when you play cards normally, you roll dice and then look up the results.\n\nThere's another way to play cards. ";

		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection16_3()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "If you play a card face-down, you can get 1 conversation point for it and do not have to roll any dice.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection16_4()
	{
		TutorialStates startState = currentStep;

		// This page and Section16_5 each flash the face-down play area on their own and clear it
		// when left. Moving between them switches it off and straight on again.
		playFaceDownAreaHighlighter.GetComponent<LightweightHighlighter> ().FlashingOn (0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "To play a card face-down, simply move it to the area near the conversation point counter.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		playFaceDownAreaHighlighter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	//	Give strategy advice about playing generic cards face-down as opposed to high-value ones.
	public IEnumerator DoSection16_5()
	{
		TutorialStates startState = currentStep;

		playFaceDownAreaHighlighter.GetComponent<LightweightHighlighter> ().FlashingOn (0.5f);
		tutorialText.GetComponentInChildren<Text> ().text = "Try to play the least useful cards in your hand face-down.\n\nFor the most part, try to only use the basic cards that cost 0 points for this.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		playFaceDownAreaHighlighter.GetComponent<LightweightHighlighter> ().FlashingOff ();
		yield return StartCoroutine (ShowStep ());
	}

	//  Show the Secret Passage demand, which is quite different from the others.
	public IEnumerator DoSection17_1()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "The Secret Passage demand is unusual in that it is the only demand that cannot be conceded.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection17_2()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "I'll come back when you reveal the Major Demand to show you what I originally wanted to.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	//	The lesson about converting partial successes.
	public IEnumerator DoSection18_1()
	{
		convert4LessonTaught = true;
		PlayerPrefs.SetInt ("tutorialConvert4Taught", 1);

		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "I'm about to ask you to Convert a Partial Success for the first time.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection18_2()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "You can use this technique any time you roll a 4, to convert it to a success.\n\nYou need to sacrifice two of the cards in your hand to do it, though.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection18_3()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Just press the Convert Partial Success button and place the two cards you want to give up into the normal Play Area.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection18_4()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Choose the two cards from your hand which you feel are the least useful and try not to sacrifice any cards that cost more than 0 conversation points. ";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection18_5()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "If you change your mind after starting the process, you will be able to cancel the decision.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection18_6()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "I tend to only Convert Partial Successes for crucial rolls, but you can experiment with using it more often if you like.";
		// The practice note is appended for any recommendation other than None,
		// Convert4Recommended and ConvertTwo4sRecommended.
		if (convert4Advice != TutorialMain.Convert4Recommendation.None && 
				convert4Advice != TutorialMain.Convert4Recommendation.Convert4Recommended &&
				convert4Advice != TutorialMain.Convert4Recommendation.ConvertTwo4sRecommended)
		{
			tutorialText.GetComponentInChildren<Text> ().text += "\n\nI would not normally Convert a Partial Success here. We are doing it just to get some practice.";
		}
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	//	We are about to play our first Reroll card.
	public IEnumerator DoSection19_1()
	{
		rerollLessonTaught = true;
		PlayerPrefs.SetInt ("tutorialRerollTaught", 1);

		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "I'm about to ask you to use a Reroll card for the first time.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection19_2()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "You have at least one 'What I Meant Was' card in your hand.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection19_3()
	{
		TutorialStates startState = currentStep;
		tutorialText.GetComponentInChildren<Text> ().text = "These will let you reroll the worst die from your last set of die rolls.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection19_4()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Just press the Reroll button and then play a 'What I Meant Was' card to the normal Play Area and a die will be automatically rerolled.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection19_5()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "If you change your mind after pushing the Reroll button you will be able to cancel the decision.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection19_6()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "I usually only use Rerolls for the crucial plays and try to keep the cards handy as insurance. However, they are cheap to buy, so you can try to be more aggressive with them if you prefer.";
		// The practice note is added only when the reroll advice is neither None nor
		// RerollRecommended.
		if (rerollAdvice != TutorialMain.RerollRecommendation.None &&
				rerollAdvice != TutorialMain.RerollRecommendation.RerollRecommended)
		{
			tutorialText.GetComponentInChildren<Text> ().text += "\n\nI would not normally Reroll here. We are doing it just to get some practice.";
		}
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	//	The first hostage has been saved.
	public IEnumerator DoSection20_1()
	{
		TutorialStates startState = currentStep;
		// The total counts every hostage taken: held + killed + saved. Example: 6 held, 0 killed,
		// 1 saved gives 7; Ceiling(7 / 2.0) = 4, minus 1 saved leaves 3 more to rescue. Dividing
		// by 2.0 keeps the half, so an odd total rounds up.
		int totalHostages = heldHostagesCounter.GetComponent<Counter> ().GetValue () + killedHostagesCounter.GetComponent<Counter> ().GetValue () + savedHostagesCounter.GetComponent<Counter> ().GetValue ();
		int hostageRescueNum = (int)Math.Ceiling (totalHostages / 2.0) - savedHostagesCounter.GetComponent<Counter> ().GetValue ();
		tutorialText.GetComponentInChildren<Text> ().text = "Congratulations! We have just saved our first hostage. Now, we need to keep up the good work and try to rescue " + hostageRescueNum + " more to prevent Arkayne from winning. ";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection21_1()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Bad news. Arkayne has just eliminated his first hostage.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection21_2()
	{
		TutorialStates startState = currentStep;

		int totalHostages = heldHostagesCounter.GetComponent<Counter> ().GetValue () + killedHostagesCounter.GetComponent<Counter> ().GetValue () + savedHostagesCounter.GetComponent<Counter> ().GetValue ();
		// Integer division rounds down, so a total of 7 gives 3. Example: held 5, killed 1, saved
		// 1 gives 3, which is not above 5 held, so the text asks to stop him hurting 3 more. With
		// held 1, killed 1, saved 5 the total is still 7, but 3 exceeds the 1 held, so the second
		// message is chosen instead.
		int hostageHarmNum = totalHostages / 2;
		bool lossImportant = true;
		if (hostageHarmNum > heldHostagesCounter.GetComponent<Counter> ().GetValue ())
		{
			lossImportant = false;
		}

		if (lossImportant)
		{
			tutorialText.GetComponentInChildren<Text> ().text = "We can still win this game, but we need to be careful and stop him from hurting " + hostageHarmNum + " more of them.";
		}
		else
		{
			tutorialText.GetComponentInChildren<Text> ().text = "It's very unfortunate but, at this point, is not likely to have an impact on the big picture. Arkayne is in serious trouble.";
		}
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection22_1()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "The situation is getting critical. We will lose the game if Arkayne hurts one more hostage.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection22_2()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Be careful!\n\nWe need to use Rerolls and Partial Successes to avoid any result which results in another hostage loss and we should try to keep the threat below 6 at all times.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	// Arkayne down to 0.
	public IEnumerator DoSection23_1()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Arkayne has no hostages left and now he's vulnerable.\n\nIf we can get just one more Hostage Release result from a card play or by conceding a Demand, we will win the game.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection24_1()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Well Done! We've now rescued half of the hostages and Arkayne can no longer win the game automatically.\n\nThe next job will be to get the hostage count down to 0.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection25_1()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Bad news. Arkayne has taken more hostages.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection25_2()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Remember that we have to save at least half of the total number of hostages to prevent an instant loss, so this may have changed our situation a little.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection25_3()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "The good news is that there is only one copy of this card in the master Terror deck, so we know that it won't happen again.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}
	//	End_25 just uses a standard DoEnd.

	//	This part has to teach the player that they can win occasionally by drawing a horrible card and shuffling it back
	//	in, because the game doesn't end until the Pivotal Event.
	public IEnumerator DoSection26_1()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Your Time Is Running Out is one of the worst things that can happen to us when it comes out of the Terror Deck early on like it did here.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection26_2()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "You will have a choice to make.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection26_3()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "You can choose to accept the full penalty now and not see the card again, or you can choose to accept a reduced penalty while shuffling the card back into the Terror deck.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection26_4()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "If you choose the reduced penalty, you are hoping that the card only reappears towards the end of the game.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection26_5()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "If the card comes out early again, it will be devastating and will seriously impact our chances of winning.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection26_6()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Good luck with whichever path you choose!";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	//	End26 just uses a standard DoEnd.

	public IEnumerator DoSection27_1()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Congratulations, you've won! ";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection27_2()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "You may be ready now to try the same negotiation on your own without my help.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}

		yield return StartCoroutine (ShowStep ());
	}

	//	List the lessons not taught yet, if any.
	public IEnumerator DoSection27_2_A()
	{
		TutorialStates startState = currentStep;

		// This page only waits when at least one of the six flags is still false. Each missing
		// lesson adds its own bullet line, and the closing sentence is appended after them.
		if (!rerollLessonTaught
				|| !convert4LessonTaught
				|| !demandLessonTaught
				|| !finalConversationLessonTaught
				|| !cardPurchaseLessonTaught
				|| !cardsFaceDownLessonTaught)
		{
			tutorialText.GetComponentInChildren<Text> ().text = "I still haven't had a chance to teach you some important things:\n\n";
			if (!rerollLessonTaught)
			{
				tutorialText.GetComponentInChildren<Text> ().text += "\t• How to use Reroll cards\n";
			}
			if (!convert4LessonTaught)
			{
				tutorialText.GetComponentInChildren<Text> ().text += "\t• How to Convert 4's\n";
			}
			if (!demandLessonTaught)
			{
				tutorialText.GetComponentInChildren<Text> ().text += "\t• Conceding demands\n";
			}
			if (!finalConversationLessonTaught)
			{
				tutorialText.GetComponentInChildren<Text> ().text += "\t• The final conversation\n";
			}
			if (!cardPurchaseLessonTaught)
			{
				tutorialText.GetComponentInChildren<Text> ().text += "\t• Purchasing Cards\n";
			}
			if (!cardsFaceDownLessonTaught)
			{
				tutorialText.GetComponentInChildren<Text> ().text += "\t• Playing cards face-down\n";
			}
			tutorialText.GetComponentInChildren<Text> ().text += "\nso you may wish to play a few more games against Arkayne with rules help untill we cover those items.";

			EnableNavigation ();
			while (currentStep == startState)
			{
				yield return null;
			}
			// Once the user moves on, every flag that is true is written to PlayerPrefs again.
			// These are the same keys that the lessons' first pages write and that Restore reads.
			if (rerollLessonTaught)
			{
				PlayerPrefs.SetInt ("tutorialRerollTaught", 1);
			}
			if (convert4LessonTaught)
			{
				PlayerPrefs.SetInt ("tutorialConvert4Taught", 1);
			}
			if (demandLessonTaught)
			{
				PlayerPrefs.SetInt ("tutorialDemandTaught", 1);
			}
			if (finalConversationLessonTaught)
			{
				PlayerPrefs.SetInt ("tutorialFinalConvTaught", 1);
			}
			if (cardPurchaseLessonTaught)
			{
				PlayerPrefs.SetInt ("tutorialPurchaseTaught", 1);
			}
			if (cardsFaceDownLessonTaught)
			{
				PlayerPrefs.SetInt ("tutorialFaceDownTaught", 1);
			}
		}
		else
		{
			//	We've taught it all during this negotiation, so we skip past the advice about more play,
			//	back to Section27_2 when the user came here with Prev.
			currentStep = lastMoveWasRetreat ? TutorialStates.Section27_2 : TutorialStates.Section27_3;
		}
		// When the else branch changed currentStep directly, this call shows Section27_3 going
		// forward, or Section27_2 when Prev from Section27_3 led here. So the page is passed over
		// in both directions without waiting.
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection27_3()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "No two negotiations will ever be the same, but after a while you'll start to get a feel for the sort of things that can happen.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection27_3_A()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "I've shown you one strategy, but you can try different ways to win.\n\nIn particular, you may want to try eliminating Arkayne instead of trying to capture him.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection27_3_B()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "There are two expensive cards that will remove Arkayne from the game and if you succeed at doing that while the Hostage Pool is at 0 you will win.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection27_3_C()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "In certain cases, it may make more sense to try for that type of victory. Experiment with it.";

		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());

	}
	public IEnumerator DoSection27_4()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "if you turn the tutorials off in your next game and change your mind later on you can re-enable them by going to the settings screen and turning them on again.\n\nBest of luck in your future negotiations!";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}
	//	End27 just uses a standard DoEnd.

	public IEnumerator DoSection28_1()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Too bad. We've lost this negotiation.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection28_2()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "But, you know, as they say, practice makes perfect.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection28_3()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "A lot of new negotiators think they lose because they were unlucky, but with a bit of work you should be able to start beating Arkayne about 70% of the time.";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection28_4()
	{
		TutorialStates startState = currentStep;

		// GetInt returns the default 0 when a key is absent. A lesson therefore counts as taught
		// before only if a non-zero value is stored, whether by an earlier game or by this one's
		// first-page writes.
		bool rerollLessonPrevTaught = !(PlayerPrefs.GetInt ("tutorialRerollTaught", 0) == 0);
		bool convert4LessonPrevTaught = !(PlayerPrefs.GetInt ("tutorialConvert4Taught", 0) == 0);
		bool demandLessonPrevTaught = !(PlayerPrefs.GetInt ("tutorialDemandTaught", 0) == 0);
		bool finalConversationLessonPrevTaught = !(PlayerPrefs.GetInt ("tutorialFinalConvTaught", 0) == 0);
		bool cardPurchaseLessonPrevTaught = !(PlayerPrefs.GetInt ("tutorialPurchaseTaught", 0) == 0);
		bool cardsFaceDownLessonPrevTaught = !(PlayerPrefs.GetInt ("tutorialFaceDownTaught", 0) == 0);

		// && binds tighter than ||, so each line tests one lesson that is neither flagged in this
		// game nor saved as taught. Any such lesson selects the list text.
		if (    !rerollLessonTaught               && !rerollLessonPrevTaught
		     || !convert4LessonTaught             && !convert4LessonPrevTaught
		     || !demandLessonTaught               && !demandLessonPrevTaught
		     || !finalConversationLessonTaught    && !finalConversationLessonPrevTaught
		     || !cardPurchaseLessonTaught         && !cardPurchaseLessonPrevTaught
		     || !cardsFaceDownLessonTaught      && !cardsFaceDownLessonPrevTaught)
		{
			tutorialText.GetComponentInChildren<Text> ().text = "I still haven't had a chance to teach you some important things:\n\n";
			if (!rerollLessonTaught && !rerollLessonPrevTaught)
			{
				tutorialText.GetComponentInChildren<Text> ().text += "\t• How to use Reroll cards\n";
			}
			if (!convert4LessonTaught && !convert4LessonPrevTaught)
			{
				tutorialText.GetComponentInChildren<Text> ().text += "\t• How to Convert 4's\n";
			}
			if (!demandLessonTaught && !demandLessonPrevTaught)
			{
				tutorialText.GetComponentInChildren<Text> ().text += "\t• Conceding demands\n";
			}
			if (!finalConversationLessonTaught && !finalConversationLessonPrevTaught)
			{
				tutorialText.GetComponentInChildren<Text> ().text += "\t• The final conversation\n";
			}
			if (!cardPurchaseLessonTaught && !cardPurchaseLessonPrevTaught)
			{
				tutorialText.GetComponentInChildren<Text> ().text += "\t• Purchasing Cards\n";
			}
			if (!cardsFaceDownLessonTaught && !cardsFaceDownLessonPrevTaught)
			{
				tutorialText.GetComponentInChildren<Text> ().text += "\t• Playing cards face-down\n";
			}
			tutorialText.GetComponentInChildren<Text> ().text += "\nso you may wish to play a few more games against Arkayne with rules help untill we cover those items.";
			
			EnableNavigation ();
			while (currentStep == startState)
			{
				yield return null;
			}
		}
		else
		{
			tutorialText.GetComponentInChildren<Text> ().text = "Unless you want a refresher, I won't need to explain the rules to you again on your next game.\n\nHowever, You may want to keep the play tips portion of the tutorials on until we win our first game. I know more tricks than I can possibly show in only a game or two. ";
		}
		// Both branches reach this shared wait. In the list branch, currentStep has already
		// changed by now, so the loop ends at once and ShowStep disables the buttons again
		// straight away.
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection28_5()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "Hope to see you in the next negotiation!";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

	public IEnumerator DoSection29_1()
	{
		TutorialStates startState = currentStep;

		tutorialText.GetComponentInChildren<Text> ().text = "This negotiation looks like it is going really well!\nWe're going to skip forward a little bit to make it easier to get to the Final Conversation and my last lesson.\nI apologize in advance if this makes you lose the game!";
		EnableNavigation ();
		while (currentStep == startState)
		{
			yield return null;
		}
		yield return StartCoroutine (ShowStep ());
	}

//  Code for showing the appropriate step based on currentStep
	public IEnumerator ShowStep()
	{
		// Disabling here keeps both buttons off through each page's setup, card moves and dice
		// rolls, until that page calls EnableNavigation.
		DisableNavigation ();

		// There is no default case. A value without a case shows nothing and ends the chain with
		// navigation still off, and so would any integer beyond End29.
		switch (currentStep)
		{
		case TutorialStates.Section1_1:
			yield return StartCoroutine (DoSection1_1 ());
			break;

		case TutorialStates.Section1_2:
			yield return StartCoroutine (DoSection1_2 ());
			break;

		case TutorialStates.Section1_3:
			yield return StartCoroutine (DoSection1_3 ());
			break;

		case TutorialStates.Section1_4:
			yield return StartCoroutine (DoSection1_4 ());
			break;

		case TutorialStates.Section1_5:
			yield return StartCoroutine (DoSection1_5 ());
			break;

		case TutorialStates.Section1_6:
			yield return StartCoroutine (DoSection1_6 ());
			break;
		case TutorialStates.Section1_7:
			yield return StartCoroutine (DoSection1_7 ());
			break;

		case TutorialStates.Section1_8:
			yield return StartCoroutine (DoSection1_8 ());
			break;

		case TutorialStates.End1:
			// Every End value maps to the shared DoEnd, which closes the dialog and ends the
			// chain.
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section2_1:
			yield return StartCoroutine (DoSection2_1 ());
			break;

		case TutorialStates.End2:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section3_1:
			yield return StartCoroutine (DoSection3_1 ());
			break;

		case TutorialStates.Section3_2:
			yield return StartCoroutine (DoSection3_2 ());
			break;

		case TutorialStates.Section3_3:
			yield return StartCoroutine (DoSection3_3 ());
			break;

		case TutorialStates.Section3_4:
			yield return StartCoroutine (DoSection3_4 ());
			break;

		case TutorialStates.End3:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section4_1:
			yield return StartCoroutine (DoSection4_1 ());
			break;

		case TutorialStates.Section4_2:
			yield return StartCoroutine (DoSection4_2 ());
			break;

		case TutorialStates.Section4_3:
			yield return StartCoroutine (DoSection4_3 ());
			break;

		case TutorialStates.Section4_4:
			yield return StartCoroutine (DoSection4_4 ());
			break;

		case TutorialStates.Section4_5:
			yield return StartCoroutine (DoSection4_5 ());
			break;

		case TutorialStates.Section4_6:
			yield return StartCoroutine (DoSection4_6 ());
			break;

		case TutorialStates.End4:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section5_1:
			yield return StartCoroutine (DoSection5_1 ());
			break;

		case TutorialStates.Section5_2:
			yield return StartCoroutine (DoSection5_2 ());
			break;

		case TutorialStates.Section5_3:
			yield return StartCoroutine (DoSection5_3 ());
			break;

		case TutorialStates.Section5_4:
			yield return StartCoroutine (DoSection5_4 ());
			break;

		case TutorialStates.Section5_5:
			yield return StartCoroutine (DoSection5_5 ());
			break;

		case TutorialStates.Section5_6:
			yield return StartCoroutine (DoSection5_6 ());
			break;

		case TutorialStates.Section5_7:
			yield return StartCoroutine (DoSection5_7 ());
			break;

		case TutorialStates.Section5_8:
			yield return StartCoroutine (DoSection5_8 ());
			break;

		case TutorialStates.End5:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section6_1:
			yield return StartCoroutine (DoSection6_1 ());
			break;

		case TutorialStates.End6:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section7_1:
			yield return StartCoroutine (DoSection7_1 ());
			break;

		case TutorialStates.Section7_2:
			yield return StartCoroutine (DoSection7_2 ());
			break;

		case TutorialStates.Section7_3:
			yield return StartCoroutine (DoSection7_3 ());
			break;

		case TutorialStates.Section7_4:
			yield return StartCoroutine (DoSection7_4 ());
			break;

		case TutorialStates.Section7_5:
			yield return StartCoroutine (DoSection7_5 ());
			break;

		case TutorialStates.Section7_6:
			yield return StartCoroutine (DoSection7_6 ());
			break;

		case TutorialStates.End7:
			yield return StartCoroutine (DoEnd ());
			break;


		case TutorialStates.Section8_1:
			yield return StartCoroutine (DoSection8_1 ());
			break;

		case TutorialStates.Section8_2:
			yield return StartCoroutine (DoSection8_2 ());
			break;

		case TutorialStates.Section8_3:
			yield return StartCoroutine (DoSection8_3 ());
			break;

		case TutorialStates.Section8_4:
			yield return StartCoroutine (DoSection8_4 ());
			break;

		case TutorialStates.Section8_5:
			yield return StartCoroutine (DoSection8_5 ());
			break;

		case TutorialStates.Section8_6:
			yield return StartCoroutine (DoSection8_6 ());
			break;

		case TutorialStates.Section8_7:
			yield return StartCoroutine (DoSection8_7 ());
			break;

		case TutorialStates.Section8_8:
			yield return StartCoroutine (DoSection8_8 ());
			break;

		case TutorialStates.Section8_9:
			yield return StartCoroutine (DoSection8_9 ());
			break;

		case TutorialStates.Section8_10:
			yield return StartCoroutine (DoSection8_10 ());
			break;

		case TutorialStates.Section8_11:
			yield return StartCoroutine (DoSection8_11 ());
			break;

		case TutorialStates.Section8_12:
			yield return StartCoroutine (DoSection8_12 ());
			break;

		case TutorialStates.Section8_13:
			yield return StartCoroutine (DoSection8_13 ());
			break;

		case TutorialStates.Section8_14:
			yield return StartCoroutine (DoSection8_14 ());
			break;

		case TutorialStates.Section8_15:
			yield return StartCoroutine (DoSection8_15 ());
			break;

		case TutorialStates.Section8_16:
			yield return StartCoroutine (DoSection8_16 ());
			break;

		case TutorialStates.Section8_17:
			yield return StartCoroutine (DoSection8_17 ());
			break;

		case TutorialStates.Section8_18:
			yield return StartCoroutine (DoSection8_18 ());
			break;

		case TutorialStates.Section8_19:
			yield return StartCoroutine (DoSection8_19 ());
			break;

		case TutorialStates.End8:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section9_1:
			yield return StartCoroutine (DoSection9_1 ());
			break;

		case TutorialStates.End9:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section10_1:
			yield return StartCoroutine (DoSection10_1 ());
			break;

		case TutorialStates.End10:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section11_1:
			yield return StartCoroutine (DoSection11_1 ());
			break;

		case TutorialStates.End11:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section12_1:
			yield return StartCoroutine (DoSection12_1 ());
			break;

		case TutorialStates.Section12_2:
			yield return StartCoroutine (DoSection12_2 ());
			break;

		case TutorialStates.Section12_3:
			yield return StartCoroutine (DoSection12_3 ());
			break;

		case TutorialStates.Section12_3_A:
			yield return StartCoroutine (DoSection12_3_A ());
			break;

		case TutorialStates.Section12_4:
			yield return StartCoroutine (DoSection12_4 ());
			break;

		case TutorialStates.Section12_5:
			yield return StartCoroutine (DoSection12_5 ());
			break;

		case TutorialStates.Section12_5_A:
			yield return StartCoroutine (DoSection12_5_A ());
			break;

		case TutorialStates.Section12_6:
			yield return StartCoroutine (DoSection12_6 ());
			break;

		case TutorialStates.Section12_7:
			yield return StartCoroutine (DoSection12_7 ());
			break;

		case TutorialStates.Section12_7_A:
			yield return StartCoroutine (DoSection12_7_A ());
			break;

		case TutorialStates.Section12_8:
			yield return StartCoroutine (DoSection12_8 ());
			break;

		case TutorialStates.Section12_9:
			yield return StartCoroutine (DoSection12_9 ());
			break;

		case TutorialStates.End12:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section13_1:
			yield return StartCoroutine (DoSection13_1 ());
			break;

		case TutorialStates.Section13_2:
			yield return StartCoroutine (DoSection13_2 ());
			break;

		case TutorialStates.Section13_3:
			yield return StartCoroutine (DoSection13_3 ());
			break;

		case TutorialStates.Section13_4:
			yield return StartCoroutine (DoSection13_4 ());
			break;

		case TutorialStates.End13:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section14_1:
			yield return StartCoroutine (DoSection14_1 ());
			break;

		case TutorialStates.Section14_2:
			yield return StartCoroutine (DoSection14_2 ());
			break;

		case TutorialStates.Section14_3:
			yield return StartCoroutine (DoSection14_3 ());
			break;

		case TutorialStates.Section14_4:
			yield return StartCoroutine (DoSection14_4 ());
			break;

		case TutorialStates.Section14_5:
			yield return StartCoroutine (DoSection14_5 ());
			break;

		case TutorialStates.Section14_6:
			yield return StartCoroutine (DoSection14_6 ());
			break;

		case TutorialStates.Section14_7:
			yield return StartCoroutine (DoSection14_7 ());
			break;

		case TutorialStates.Section14_8:
			yield return StartCoroutine (DoSection14_8 ());
			break;

		case TutorialStates.End14:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section15_1:
			yield return StartCoroutine (DoSection15_1 ());
			break;

		case TutorialStates.Section15_2:
			yield return StartCoroutine (DoSection15_2 ());
			break;

		case TutorialStates.Section15_3:
			yield return StartCoroutine (DoSection15_3 ());
			break;

		case TutorialStates.End15:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section16_1:
			yield return StartCoroutine (DoSection16_1 ());
			break;

		case TutorialStates.Section16_2:
			yield return StartCoroutine (DoSection16_2 ());
			break;

		case TutorialStates.Section16_3:
			yield return StartCoroutine (DoSection16_3 ());
			break;

		case TutorialStates.Section16_4:
			yield return StartCoroutine (DoSection16_4 ());
			break;

		case TutorialStates.Section16_5:
			yield return StartCoroutine (DoSection16_5 ());
			break;

		case TutorialStates.End16:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section17_1:
			yield return StartCoroutine (DoSection17_1 ());
			break;

		case TutorialStates.Section17_2:
			yield return StartCoroutine (DoSection17_2 ());
			break;

		case TutorialStates.End17:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section18_1:
			yield return StartCoroutine (DoSection18_1 ());
			break;

		case TutorialStates.Section18_2:
			yield return StartCoroutine (DoSection18_2 ());
			break;

		case TutorialStates.Section18_3:
			yield return StartCoroutine (DoSection18_3 ());
			break;

		case TutorialStates.Section18_4:
			yield return StartCoroutine (DoSection18_4 ());
			break;

		case TutorialStates.Section18_5:
			yield return StartCoroutine (DoSection18_5 ());
			break;

		case TutorialStates.Section18_6:
			yield return StartCoroutine (DoSection18_6 ());
			break;

		case TutorialStates.End18:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section19_1:
			yield return StartCoroutine (DoSection19_1 ());
			break;

		case TutorialStates.Section19_2:
			yield return StartCoroutine (DoSection19_2 ());
			break;

		case TutorialStates.Section19_3:
			yield return StartCoroutine (DoSection19_3 ());
			break;

		case TutorialStates.Section19_4:
			yield return StartCoroutine (DoSection19_4 ());
			break;

		case TutorialStates.Section19_5:
			yield return StartCoroutine (DoSection19_5 ());
			break;

		case TutorialStates.Section19_6:
			yield return StartCoroutine (DoSection19_6 ());
			break;

		case TutorialStates.End19:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section20_1:
			yield return StartCoroutine (DoSection20_1 ());
			break;

		case TutorialStates.End20:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section21_1:
			yield return StartCoroutine (DoSection21_1 ());
			break;

		case TutorialStates.Section21_2:
			yield return StartCoroutine (DoSection21_2 ());
			break;

		case TutorialStates.End21:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section22_1:
			yield return StartCoroutine (DoSection22_1 ());
			break;

		case TutorialStates.Section22_2:
			yield return StartCoroutine (DoSection22_2 ());
			break;

		case TutorialStates.End22:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section23_1:
			yield return StartCoroutine (DoSection23_1 ());
			break;

		case TutorialStates.End23:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section24_1:
			yield return StartCoroutine (DoSection24_1 ());
			break;

		case TutorialStates.End24:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section25_1:
			yield return StartCoroutine (DoSection25_1 ());
			break;

		case TutorialStates.Section25_2:
			yield return StartCoroutine (DoSection25_2 ());
			break;

		case TutorialStates.Section25_3:
			yield return StartCoroutine (DoSection25_3 ());
			break;

		case TutorialStates.End25:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section26_1:
			yield return StartCoroutine (DoSection26_1 ());
			break;

		case TutorialStates.Section26_2:
			yield return StartCoroutine (DoSection26_2 ());
			break;

		case TutorialStates.Section26_3:
			yield return StartCoroutine (DoSection26_3 ());
			break;

		case TutorialStates.Section26_4:
			yield return StartCoroutine (DoSection26_4 ());
			break;

		case TutorialStates.Section26_5:
			yield return StartCoroutine (DoSection26_5 ());
			break;

		case TutorialStates.Section26_6:
			yield return StartCoroutine (DoSection26_6 ());
			break;

		case TutorialStates.End26:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section27_1:
			yield return StartCoroutine (DoSection27_1 ());
			break;

		case TutorialStates.Section27_2:
			yield return StartCoroutine (DoSection27_2 ());
			break;

		case TutorialStates.Section27_2_A:
			yield return StartCoroutine (DoSection27_2_A ());
			break;

		case TutorialStates.Section27_3:
			yield return StartCoroutine (DoSection27_3 ());
			break;

		case TutorialStates.Section27_3_A:
			yield return StartCoroutine (DoSection27_3_A ());
			break;

		case TutorialStates.Section27_3_B:
			yield return StartCoroutine (DoSection27_3_B ());
			break;

		case TutorialStates.Section27_3_C:
			yield return StartCoroutine (DoSection27_3_C ());
			break;

		case TutorialStates.Section27_4:
			yield return StartCoroutine (DoSection27_4 ());
			break;

		case TutorialStates.End27:
			yield return StartCoroutine (DoEnd ());
			break;

		case TutorialStates.Section28_1:
			yield return StartCoroutine (DoSection28_1 ());
			break;

		case TutorialStates.Section28_2:
			yield return StartCoroutine (DoSection28_2 ());
			break;

		case TutorialStates.Section28_3:
			yield return StartCoroutine (DoSection28_3 ());
			break;

		case TutorialStates.Section28_4:
			yield return StartCoroutine (DoSection28_4 ());
			break;

		case TutorialStates.Section28_5:
			yield return StartCoroutine (DoSection28_5 ());
			break;

		case TutorialStates.End28:
			yield return StartCoroutine (DoEnd ());
			break;

		// Section29_1 and End29 form a one-page lesson, like sections 2, 6, 9, 10 and 11.
		case TutorialStates.Section29_1:
			yield return StartCoroutine (DoSection29_1 ());
			break;

		case TutorialStates.End29:
			yield return StartCoroutine (DoEnd ());
			break;

		}
	}
//  The code for moving through sections. OK to skip TutorialStates with no UI elements.
	public void Advance()
	{
		// Plain integer +1 with no bounds check, so the declaration order of TutorialStates is the
		// page order. DoSection8_19 also calls this directly to skip its page.
		lastMoveWasRetreat = false;
		currentStep = (TutorialStates)((int)currentStep + 1);
	}

	public void Retreat()
	{
		// Integer -1 with no bounds check. Because IsLessonStart keeps Prev disabled on every _1
		// page, the buttons never retreat into an End value or below Section1_1.
		lastMoveWasRetreat = true;
		currentStep = (TutorialStates)((int)currentStep - 1);
	}

	//	Reload which lessons have been taught from the saved preferences.
	public void Restore()
	{
		// A key counts as taught when its stored int is non-zero. A missing key reads as 0, so
		// with nothing saved all six flags come back false.
		rerollLessonTaught = !(PlayerPrefs.GetInt ("tutorialRerollTaught", 0) == 0);
		convert4LessonTaught = !(PlayerPrefs.GetInt ("tutorialConvert4Taught", 0) == 0);
		demandLessonTaught = !(PlayerPrefs.GetInt ("tutorialDemandTaught", 0) == 0);
		finalConversationLessonTaught = !(PlayerPrefs.GetInt ("tutorialFinalConvTaught", 0) == 0);
		cardPurchaseLessonTaught = !(PlayerPrefs.GetInt ("tutorialPurchaseTaught", 0) == 0);
		cardsFaceDownLessonTaught = !(PlayerPrefs.GetInt ("tutorialFaceDownTaught", 0) == 0);
	}
}
