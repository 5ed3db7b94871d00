using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The tutorial: its offer, the scripted lessons, the play advice and its re-enabling.</summary>
public class TutorialTests {
    // A new game against the villain from the splash, up to the tutorial offer (or the first stats).
    static string NewGame(GameHarness h, string villain = "Arkayne", params string[] before) {
        h.Run("click StartButton", "click Play" + villain + "Button");
        h.Run(before);
        if (GameObject.Find("PrivacyPolicyDialog") != null) {
            h.Run("click PrivacyPolicyDialogOkButton");
        }
        return h.Run("click VillainIntroductionDialogOkButton", "click VillainSpecialRulesDialogOkButton", "look");
    }

    // Clicks Next while the scripted dialog offers it; returns the steps shown.
    static List<string> NextAll(GameHarness h) {
        TutorialAdviceScripted t = GameHarness.Get<TutorialAdviceScripted>("GameControl");
        List<string> steps = new List<string>();
        while (GameHarness.CanPress(h.Look(), "TutorialNextButton")) {
            Assert.True(steps.Count < 200, "the lesson never ends");
            steps.Add(t.currentStep.ToString());
            h.Run("click TutorialNextButton");
        }
        return steps;
    }

    // Goes on through lessons, notices, rolls and reveals (the first demand) until the game waits
    // for a play; returns the lesson steps shown.
    static List<string> PlayOn(GameHarness h) {
        List<string> steps = new List<string>();
        string[] oks = { "TutorialNextButton", "TutorialAdviceDialogOkButton", "ThreatRollOkButton", "SelectionCard1",
                         "RevealDemandDialogOkButton", "ShowTerrorCardDialogOkButton", "TutorialPurchaseAdviceDialogOkButton" };
        for (int i = 0; ; i++) {
            Assert.True(i < 500, "the game never waits for a play");
            string look = h.Look();
            string ok = System.Array.Find(oks, b => GameHarness.CanPress(look, b));
            if (ok == "TutorialNextButton") {
                steps.Add(GameHarness.Get<TutorialAdviceScripted>("GameControl").currentStep.ToString());
            }
            if (ok != null) {
                h.Run("click " + ok);
            } else if (look.Contains("ConversationStatsHint: Tap to continue.")) {
                h.Run("tap");
            } else {
                return steps;
            }
        }
    }

    [Fact]
    public void RulesTutorialTeachesEachSetupStepWhereTheGameReachesIt() {
        using (GameHarness h = new GameHarness()) {
            string look = NewGame(h);
            foreach (string b in new[] { "TutorialRulesButton", "TutorialGameplayButton", "NoTutorialButton" }) {
                Assert.True(GameHarness.CanPress(look, b), b);
            }
            look = h.Run("click TutorialRulesButton", "look");
            Assert.Contains("TutorialScriptedText: Hi. I'm the Chief.", look);
            Assert.False(GameHarness.CanPress(look, "TutorialPrevButton"));
            look = h.Run("click TutorialNextButton", "look");
            Assert.Contains("TutorialScriptedText: The abductor we're up against is Arkayne Masua.", look);
            look = h.Run("click TutorialPrevButton", "look");
            Assert.Contains("TutorialScriptedText: Hi. I'm the Chief.", look);

            // Each section opens once the setup has dealt what it explains.
            GameControl gc = GameHarness.Get<GameControl>("GameControl");
            TutorialAdviceScripted t = gc.GetComponent<TutorialAdviceScripted>();
            Dictionary<string, string> board = new Dictionary<string, string>();
            List<string> steps = new List<string>();
            while (GameHarness.CanPress(h.Look(), "TutorialNextButton")) {
                string step = t.currentStep.ToString();
                steps.Add(step);
                board[step] = gc.majorDemandDeck.GetComponent<Deck>().cardCount + " " + gc.escapeDemandDeck.GetComponent<Deck>().cardCount + " "
                    + gc.heldHostageCounter.GetComponent<Counter>().GetValue() + " " + gc.threatCounter.GetComponent<Counter>().GetValue() + " "
                    + gc.terrorDeck.GetComponent<Deck>().cardCount + " " + gc.playerHandGO.GetComponent<Deck>().cardCount;
                h.Run("click TutorialNextButton");
            }
            Assert.Equal("0 0 0 0 0 0", board["Section1_1"]);
            Assert.Equal("1 0 0 0 0 0", board["Section2_1"]);
            Assert.Equal("1 1 0 0 0 0", board["Section3_1"]);
            Assert.Equal("1 1 7 0 0 0", board["Section4_1"]);
            Assert.Equal("1 1 7 4 0 0", board["Section5_1"]);
            Assert.Equal("1 1 7 4 1 0", board["Section6_1"]);
            Assert.Equal("1 1 7 4 11 0", board["Section7_1"]);
            Assert.Equal("1 1 7 4 11 6", board["Section8_1"]);
            Assert.Equal("Section8_19", steps[steps.Count - 1]);
            Assert.Equal(53, steps.Count);

            // Then the first conversation starts with the play advice.
            look = h.Run("tap", "look");
            // (Its " again." follows the last advice of any game: the last recommendation is static.)
            Assert.Contains("TutorialAdviceText: ", look);
            Assert.Contains("play 'What Are Your Demands?'", look);
            Assert.DoesNotContain("TutorialScriptedText", look);
        }
    }

    [Fact]
    public void NextPressedTwiceDuringASectionsCleanupMovesOneSection() {
        using (GameHarness h = new GameHarness()) {
            NewGame(h);
            h.Run("click TutorialRulesButton");
            TutorialAdviceScripted t = GameHarness.Get<TutorialAdviceScripted>("GameControl");
            while (t.currentStep != TutorialAdviceScripted.TutorialStates.Section4_3) {
                Assert.True(GameHarness.CanPress(h.Run("click TutorialNextButton", "look"), "TutorialNextButton"));
            }
            // Section4_3 puts the hostage counters back as it is left; a second press comes then.
            UnityEngine.UI.Button next = GameHarness.Get<UnityEngine.UI.Button>("TutorialNextButton");
            next.onClick.Invoke();
            Engine.Frame();
            if (next.interactable) {
                next.onClick.Invoke();
            }
            string look = h.Look();
            Assert.Equal(TutorialAdviceScripted.TutorialStates.Section4_4, t.currentStep);
            Assert.Contains("TutorialScriptedText: The number of hostages can go up", look);
        }
    }

    [Fact]
    public void GameplayTutorialAdvisesEachPlayWithoutLessons() {
        using (GameHarness h = new GameHarness()) {
            NewGame(h);
            string look = h.Run("click TutorialGameplayButton", "look");
            Assert.DoesNotContain("TutorialScriptedText", look);
            // Demands still hidden, two demand cards in hand: reveal them first.
            look = h.Run("tap", "look");
            Assert.Contains("play 'What Are Your Demands?'", look);
            Assert.False(GameHarness.CanPress(look, "EndConversationButton"));
            // The roll (5 and 4) already reveals a demand: converting the 4 would gain nothing.
            look = h.Run("click TutorialAdviceDialogOkButton", "drag PlayerHandCard3 PlayArea", "look");
            Assert.Contains("ThreatRollResultText: You may reveal one of the abductor's demands", look);
            Assert.Contains("TutorialThreatRollAdviceText: We should not Convert a Partial Success here.", look);
            // The revealed demand comes with its advice.
            look = h.Run("click ThreatRollOkButton", "click SelectionCard1", "look");
            Assert.Contains("RevealDemandText: Demand revealed: / Release Fugitives", look);
            Assert.Contains("TutorialDemandAdviceText: This is a difficult demand to deal with.", look);
            // One demand card left and the escape demand still hidden: the same advice, "again".
            look = h.Run("click RevealDemandDialogOkButton", "look");
            Assert.Contains("play 'What Are Your Demands?' again.", look);
            Assert.DoesNotContain("TutorialScriptedText", look);
            Assert.Equal(0, PlayerPrefs.GetInt("tutorialDemandTaught"));
        }
    }

    [Fact]
    public void PurchaseAdviceSpendsThePointsOfTheConversation() {
        using (GameHarness h = new GameHarness()) {
            NewGame(h);
            // Small talk gains one point; ending the conversation opens the purchases.
            string look = h.Run("click TutorialGameplayButton", "tap", "click TutorialAdviceDialogOkButton",
                "drag PlayerHandCard1 PlayArea", "click ThreatRollOkButton", "click TutorialAdviceDialogOkButton", "look");
            Assert.Contains("ConversationCounter: 1", look);
            look = h.EndConversation();
            // One point buys no extraction (3) nor trust (2): a single reroll card.
            Assert.Contains("TutorialPurchaseAdviceText: ", look);
            Assert.Contains("1 copy of 'What I Meant Was'", look);
            Assert.DoesNotContain("Minor Extraction", look);
            Assert.False(GameHarness.CanPress(look, "PurchaseCardsButton"));
            look = h.Run("click TutorialPurchaseAdviceDialogOkButton", "look");
            Assert.True(GameHarness.CanPress(look, "PurchaseCardsButton"));
        }
    }

    // Wire Ten Million and Supply Of Weapons face up, one hostage held, four points: the weapons
    // win needs every hostage out, the money win allows one left, so it is the one advised.
    [Fact]
    public void MoneyWinIsAdvisedWhereTheWeaponsWinFails() {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            Deck major = gc.majorDemandDeck.GetComponent<Deck>();
            major.DeleteAllCards();
            major.AddCard(2, true);
            major.AddCard(3, true);
            gc.StartCoroutine(gc.heldHostageCounter.GetComponent<Counter>().SetValue(1));
            gc.StartCoroutine(gc.conversationCounter.GetComponent<Counter>().SetValue(4));
            h.Look();
            Assert.Equal(TutorialMain.CardPlayRecommendation.ConcedeTenMillionForWin, gc.GetComponent<TutorialMain>().CheckForDemandConcedeEndGamePlay());
        }
    }

    [Fact]
    public void RerollAndFoodDemandAdviceFollowTheHandAndTheDemandsInPlay() {
        using (GameHarness h = new GameHarness(null, 2)) {
            NewGame(h);
            h.Run("click TutorialGameplayButton");
            // Food on the board and a Minor extraction plus a reroll card in hand are out of reach
            // of a first conversation; they are laid out with the decks' own AddCard.
            GameControl gc = GameHarness.Get<GameControl>("GameControl");
            gc.terrorDemandsDeck.GetComponent<Deck>().AddCard(21, true);
            gc.playerHandGO.GetComponent<Deck>().AddCard(11, true);
            gc.playerHandGO.GetComponent<Deck>().AddCard(7, true);
            // The extraction fails (3 and 2); with 7 hostages held a reroll is not worth a card.
            string look = h.Run("tap", "click TutorialAdviceDialogOkButton", "drag PlayerHandCard7 PlayArea", "look");
            Assert.Contains("ThreatRollResultText: A hostage is killed / AND / This conversation ends", look);
            Assert.True(GameHarness.CanPress(look, "ThreatRollRerollButton"));
            Assert.Contains("TutorialThreatRollAdviceText: We should not Reroll here.", look);
            // The first kill has its lesson, then the hang-up may be cancelled by conceding Food:
            // the abductor is not about to escape, so the advice is to keep Food for later.
            look = h.Run("click ThreatRollOkButton", "look");
            Assert.Contains("TutorialScriptedText: Bad news. Arkayne has just eliminated his first hostage.", look);
            NextAll(h);
            look = h.Look();
            Assert.Contains("ConcedeFoodDialogText", look);
            Assert.Contains("TutorialFoodDemandAdviceText: We should not concede the Food demand here.", look);
            look = h.Run("click ConcedeFoodDialogNoButton", "look");
            Assert.DoesNotContain("TutorialFoodDemandAdviceText", look);
            Assert.Equal(1, gc.terrorDemandsDeck.GetComponent<Deck>().cardCount);
        }
    }

    [Fact]
    public void RulesTutorialTeachesEachLessonWhenThePlayFirstNeedsIt() {
        using (GameHarness h = new GameHarness()) {
            NewGame(h);
            h.Run("click TutorialRulesButton");
            PlayOn(h);
            // What are your demands? rolls a 4 and a failure: the convert lesson comes first.
            h.Run("drag PlayerHandCard3 PlayArea");
            Assert.Equal("Section18_1 Section18_2 Section18_3 Section18_4 Section18_5 Section18_6", string.Join(" ", NextAll(h)));
            string look = h.Look();
            Assert.Contains("TutorialThreatRollAdviceText: ", look);
            Assert.Contains("Convert a Partial Success.", look);
            Assert.True(GameHarness.CanPress(look, "ThreatRollConvertFourButton"));
            PlayOn(h);
            // Small talk gains the point lost; ended with no points, the skipped buy phase, the
            // market and the terror phase are explained, then the first rescue (Hostage Escape Attempt).
            h.Run("drag PlayerHandCard1 PlayArea");
            PlayOn(h);
            h.EndConversation();
            Assert.Equal("Section9_1 Section10_1 Section11_1 Section20_1", string.Join(" ", PlayOn(h)));
            // The first demand revealed: the demand lessons, before and after its details.
            h.Run("drag PlayerHandCard4 PlayArea");
            List<string> steps = PlayOn(h);
            Assert.Equal("Section13_1", steps[0]);
            Assert.Equal("Section14_8", steps[steps.Count - 1]);
            Assert.Equal(1, PlayerPrefs.GetInt("tutorialDemandTaught"));
            Assert.Equal(0, PlayerPrefs.GetInt("tutorialPurchaseTaught"));
            // Two Keep cool and a Small talk leave a point: the purchase lesson, then its advice.
            h.Run("drag PlayerHandCard5 PlayArea");
            PlayOn(h);
            h.Run("drag PlayerHandCard2 PlayArea");
            PlayOn(h);
            h.Run("drag PlayerHandCard6 PlayArea", "click ThreatRollOkButton");
            steps = NextAll(h);
            Assert.Equal("Section12_1", steps[0]);
            Assert.Equal("Section12_9", steps[steps.Count - 1]);
            Assert.Equal(1, PlayerPrefs.GetInt("tutorialPurchaseTaught"));
            Assert.Contains("TutorialPurchaseAdviceText: ", h.Look());
        }
    }

    [Fact]
    public void CompletedLessonsAreKeptAndALaterTutorialOffersAReview() {
        using (GameHarness h = new GameHarness()) {
            NewGame(h);
            h.Run("click TutorialRulesButton");
            PlayOn(h);
            // The convert lesson is marked done as it starts.
            string look = h.Run("drag PlayerHandCard3 PlayArea", "look");
            Assert.Contains("TutorialScriptedText: I'm about to ask you to Convert a Partial Success for the first time.", look);
            Assert.Equal(1, PlayerPrefs.GetInt("tutorialConvert4Taught"));

            // Relaunched, a new rules tutorial asks first; new lessons only skips the basics.
            h.Restart();
            NewGame(h);
            look = h.Run("click TutorialRulesButton", "look");
            Assert.Contains("TutorialReviewMaterialDialogText", look);
            look = h.Run("click TutorialNewLessonsButton", "look");
            Assert.DoesNotContain("TutorialScriptedText", look);
            Assert.Contains("ConversationStatsTitle: Conversation 1", look);
            // Asked again, the basics are given once more.
            h.Restart();
            NewGame(h);
            look = h.Run("click TutorialRulesButton", "click TutorialReviewBasicsButton", "look");
            Assert.Contains("TutorialScriptedText: Hi. I'm the Chief.", look);
        }
    }

    [Fact]
    public void NoTutorialStopsTheOfferForGood() {
        using (GameHarness h = new GameHarness()) {
            NewGame(h);
            string look = h.Run("click NoTutorialButton", "look");
            Assert.Contains("ConversationStatsTitle: Conversation 1", look);
            Assert.Equal(0, PlayerPrefs.GetInt("offerTutorial", 1));
            h.Restart();
            look = NewGame(h);
            Assert.DoesNotContain("TutorialModeSelectDialog", look);
            Assert.Contains("ConversationStatsTitle: Conversation 1", look);
        }
    }

    [Fact]
    public void TutorialIsOfferedOnlyForArkayneWithoutExpansions() {
        using (GameHarness h = new GameHarness()) {
            string look = NewGame(h, "Donna");
            Assert.DoesNotContain("TutorialModeSelectDialog", look);
        }
        // An owner of an expansion who plays Arkayne with it gets no offer.
        using (GameHarness h = new GameHarness(() => PlayerPrefs.SetInt(Purchaser.expansion1, 1))) {
            string look = NewGame(h, "Arkayne", "click Expansion1Button", "click ExpansionsOKButton");
            Assert.True(GameHarness.Get<GameSettings>("GameSettings").expansion1Used);
            Assert.DoesNotContain("TutorialModeSelectDialog", look);
            Assert.Equal(1, PlayerPrefs.GetInt("offerTutorial", 1));
        }
    }

    [Fact]
    public void ReenablingTheTutorialInAGameStartsAnArkayneTutorialGame() {
        using (GameHarness h = new GameHarness(() => {
            PlayerPrefs.SetInt("offerTutorial", 0);
            PlayerPrefs.SetInt("tutorialDemandTaught", 1);
        })) {
            NewGame(h, "Donna");
            string look = h.Run("tap", "click SettingsButton", "look");
            Assert.Contains("TutorialButtonLabel: Enable", look);
            look = h.Run("click TutorialButton", "look");
            Assert.Contains("TutorialButtonLabel: Disable", look);
            Assert.Contains("TutorialReenableDialogText", look);
            Assert.Equal(1, PlayerPrefs.GetInt("offerTutorial"));
            Assert.False(PlayerPrefs.HasKey("tutorialDemandTaught"));
            // Declined, the game goes on.
            look = h.Run("click TutorialReenableDialogNoButton", "click CloseSettingsButton", "look");
            Assert.True(GameHarness.CanPress(look, "EndConversationButton"));
            Assert.Equal(GameSettings.VillainIds.Donna, GameHarness.Get<GameControl>("GameControl").activeVillain);
            // Turned off and on again and accepted: a new game against Arkayne, no expansions.
            h.Run("click SettingsButton", "click TutorialButton", "click TutorialButton", "click TutorialReenableDialogYesButton");
            GameSettings gs = GameHarness.Get<GameSettings>("GameSettings");
            Assert.Equal(GameSettings.VillainIds.Arkayne, gs.villain);
            Assert.False(gs.expansion1Used || gs.expansion2Used || gs.expansion3Used || gs.expansion4Used);
            look = h.Run("look");
            Assert.Contains("VillainIntroductionText: Arkayne is angry.", look);
            look = h.Run("click VillainIntroductionDialogOkButton", "click VillainSpecialRulesDialogOkButton", "look");
            Assert.True(GameHarness.CanPress(look, "TutorialRulesButton"));
        }
    }
}
