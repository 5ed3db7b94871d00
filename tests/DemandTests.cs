using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Revealing and conceding the villain's demands, played through the console. Which demands a
/// villain is dealt is random, so the tests that need a given demand arrange the demand decks
/// through the game's own public deck methods (Deck.DeleteAllCards / Deck.AddCard) and give the
/// conversation points through the counter's own SetValue; the rest is console commands.
/// </summary>
public class DemandTests {
    const int Major = 0, Escape = 1, Terror = 2;

    static Deck DemandDeck(GameControl gc, int kind) {
        return (kind == Major ? gc.majorDemandDeck : kind == Escape ? gc.escapeDemandDeck : gc.terrorDemandsDeck).GetComponent<Deck>();
    }

    static string CardName(int kind) {
        return kind == Major ? "MajorDemandCard1" : kind == Escape ? "EscapeDemandCard1" : "TerrorDemandsCard1";
    }

    /// <summary>Puts only this demand, face up, on its deck (arranged, see the class comment).</summary>
    static void Arrange(GameControl gc, int kind, int cardId, int points) {
        DemandDeck(gc, kind).DeleteAllCards();
        DemandDeck(gc, kind).AddCard(cardId, true);
        Set(gc, gc.conversationCounter, points);
    }

    static void Set(GameControl gc, GameObject counter, int value) {
        gc.StartCoroutine(counter.GetComponent<Counter>().SetValue(value));
    }

    /// <summary>Taps the demand to open its deck in the panel, picks it and concedes it.</summary>
    static string Concede(GameHarness h, int kind) {
        return h.Run("tap " + CardName(kind), "click SelectionCard1", "click ConcedeDemandButton", "look");
    }

    /// <summary>
    /// Closes the notices that follow, one OK button at a time, until the text until shows;
    /// returns the last look.
    /// </summary>
    static string Dismiss(GameHarness h, string until = null) {
        string look = h.Look();
        for (int i = 0; i < 20 && (until == null || !look.Contains(until)); i++) {
            string ok = GameHarness.Buttons(look).FirstOrDefault(b => b.EndsWith("OkButton") && b != "CardSelectionInfoOkButton");
            if (ok == null) {
                break;
            }
            look = h.Run("click " + ok, "look");
        }
        return look;
    }

    static int Value(GameObject counter) {
        return counter.GetComponent<Counter>().GetValue();
    }

    [Fact]
    public void ConversationCardRevealsTheDemandThePlayerPicks() {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            Assert.Equal(1, gc.majorDemandDeck.GetComponent<Deck>().FaceDownCount());
            // Hand card 3 is "What are your demands?"; the pinned roll gives two successes.
            string look = h.Run("drag PlayerHandCard3 PlayArea", "click ThreatRollOkButton", "look");
            Assert.Contains("CardSelectionTitle: Select Demand To Reveal", look);
            Assert.Contains("SelectionCard1Name: Face-down card (MajorDemand)", look);
            Assert.Contains("SelectionCard2Name: Face-down card (EscapeDemand)", look);
            look = h.Run("click SelectionCard1", "look");
            int revealed = gc.majorDemandDeck.GetComponent<Deck>().cards[0].GetComponent<DeckCard>().cardId;
            Assert.Contains("RevealDemandText: Demand revealed: / " + CardData.MajorDemands.First(m => m.Id == revealed).Name, look);
            look = h.Run("click RevealDemandDialogOkButton", "look");
            Assert.Equal(0, gc.majorDemandDeck.GetComponent<Deck>().FaceDownCount());
            Assert.Equal(1, gc.escapeDemandDeck.GetComponent<Deck>().FaceDownCount());
            Assert.Equal(1, Value(gc.conversationCounter));
            Assert.Single(gc.GetRevealedDemands());
            // The revealed demand now shows its name when its deck is opened.
            look = h.Run("tap MajorDemandCard1", "look");
            Assert.Contains("SelectionCard1Name: " + CardData.MajorDemands.First(m => m.Id == revealed).Name, look);
        }
    }

    // kind, card, points, then the conversation points, threat, held and escaped hostages after.
    [Theory]
    [InlineData(Escape, 2, 4, 0, 4, 6, 1)]     // Bus: one hostage released (and a die more next roll)
    [InlineData(Escape, 3, 5, 1, 4, 7, 0)]     // Helicopter: two dice more on every roll
    [InlineData(Escape, 5, 4, 0, 0, 7, 0)]     // Jet: threat to 0
    [InlineData(Escape, 6, 11, 0, 4, 0, 7)]    // Speedboat: 4 + a point a hostage, all released
    [InlineData(Major, 1, 4, 0, 4, 7, 0)]      // Release fugitives: a buy bonus of 2
    [InlineData(Major, 2, 4, 0, 4, 5, 2)]      // Wire ten million: two hostages released
    [InlineData(Major, 3, 4, 0, 2, 6, 1)]      // Weapons: one hostage, threat down 2
    [InlineData(Major, 4, 12, 0, 4, 0, 7)]     // Medical care: all hostages released
    [InlineData(Major, 5, 4, 8, 4, 7, 0)]      // Fire the leadership: pay 4, gain 8
    [InlineData(Major, 6, 4, 0, 1, 7, 0)]      // Tenure: threat down 3
    [InlineData(Major, 9, 5, 0, 4, 7, 0)]      // Retract termination
    [InlineData(Major, 16, 2, 0, 4, 7, 0)]     // Get rid of the choppers
    [InlineData(Major, 17, 4, 0, 4, 4, 3)]     // Faster bus: three hostages released
    [InlineData(Terror, 20, 0, 0, 4, 7, 0)]    // Water: a die more on every roll
    public void ConcedingARevealedDemandPaysAndAppliesItsEffect(int kind, int cardId, int points, int conv, int threat, int held, int escaped) {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            Arrange(gc, kind, cardId, points);
            Assert.True(gc.CanDemandsBeConceded());
            string look = Concede(h, kind);
            Assert.DoesNotContain("CardSelectionInfoText", look);
            look = Dismiss(h);
            Assert.Equal(0, DemandDeck(gc, kind).cardCount);
            Assert.True(gc.demandConceded);
            Assert.Equal(conv, Value(gc.conversationCounter));
            Assert.Equal(threat, Value(gc.threatCounter));
            Assert.Equal(held, Value(gc.heldHostageCounter));
            Assert.Equal(escaped, Value(gc.escapedHostageCounter));
            int dice = cardId == 2 && kind == Escape ? gc.changeDiceNextRollAmount : gc.changeDiceAllNextRollAmount;
            Assert.Equal(kind == Escape && cardId == 2 ? 1 : kind == Escape && cardId == 3 ? 2 : kind == Terror && cardId == 20 ? 1 : 0, dice);
            Assert.Equal(kind == Major && cardId == 1 ? 2 : 0, gc.majorDemandFugitivesBuyBonus);
        }
    }

    // kind, card, points, the refusal shown in the panel.
    [Theory]
    [InlineData(Escape, 2, 3, "You do not have enough conversation points.")]
    [InlineData(Escape, 6, 10, "You do not have enough conversation points.")]
    [InlineData(Major, 4, 11, "You do not have enough conversation points.")]
    [InlineData(Major, 9, 4, "You do not have enough conversation points.")]
    [InlineData(Major, 16, 1, "You do not have enough conversation points.")]
    [InlineData(Escape, 4, 9, "This demand is not conceded in the normal manner.")]
    [InlineData(Terror, 21, 9, "This demand is not conceded in the normal manner.")]
    [InlineData(Escape, 7, 9, "You may only concede this demand if there are no hostages remaining.")]
    [InlineData(Escape, 8, 9, "This demand can only be conceded if the bus is moving.")]
    [InlineData(Terror, 27, 9, "You have not lost any hostages yet.")]
    [InlineData(Major, 13, 10, "Threat must be at S.")]
    [InlineData(Major, 14, 9, "There are no hostages sympathizing with the abductor.")]
    [InlineData(Major, 12, 9, "You may only concede Extended Silence at the beginning of a conversation.")]
    public void ADemandThatCannotBeConcededYetIsRefusedInThePanel(int kind, int cardId, int points, string message) {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            if (cardId == 12) {
                // Extended Silence: a card played first, so the conversation has begun.
                h.Run("drag PlayerHandCard1 PlayArea", "click ThreatRollOkButton");
            }
            Arrange(gc, kind, cardId, points);
            string look = Concede(h, kind);
            Assert.Contains("CardSelectionInfoText: " + message, look);
            Assert.Equal(1, DemandDeck(gc, kind).cardCount);
            Assert.False(gc.demandConceded);
            Assert.Equal(points, Value(gc.conversationCounter));
            look = h.Run("click CardSelectionInfoOkButton", "click CardSelectionExitButton", "look");
            Assert.DoesNotContain("SelectionCard1Name", look);
        }
    }

    [Fact]
    public void AFaceDownDemandCannotBeConceded() {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            Set(gc, gc.conversationCounter, 9);
            string look = Concede(h, Major);
            Assert.Contains("CardSelectionInfoText: Select a revealed demand to concede.", look);
            Assert.Equal(1, gc.majorDemandDeck.GetComponent<Deck>().FaceDownCount());
            Assert.False(gc.CanDemandsBeConceded());
        }
    }

    static int HandCount(GameControl gc, int cardId) {
        return gc.playerHandGO.GetComponent<Deck>().cards.Count(c => c.activeInHierarchy && c.GetComponent<DeckCard>().cardId == cardId);
    }

    // kind, card, points, the bonus dialog, the threat after.
    [Theory]
    [InlineData(Escape, 1, 4, "ArmoredTruckBuyBonusDialogText", 4)]   // Armored truck: and a die more next roll
    [InlineData(Terror, 19, 0, "MediaCoverageBuyBonusDialogText", 6)] // Media coverage: threat up 2
    public void AFreeMarketCardBonusIsTakenOnThePurchaseScreen(int kind, int cardId, int points, string dialog, int threat) {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            Arrange(gc, kind, cardId, points);
            string look = Concede(h, kind);
            Assert.Contains(dialog, look);
            // "Storm the building" (card 20) is the eight-cost card on the market.
            look = h.Run("drag EightCostCard1 PurchasedCards", "look");
            Assert.DoesNotContain(dialog, look);
            Dismiss(h);
            Assert.Equal(1, HandCount(gc, 20));
            Assert.Equal(7, gc.playerHandGO.GetComponent<Deck>().cardCount);
            Assert.Equal(0, DemandDeck(gc, kind).cardCount);
            Assert.Equal(0, Value(gc.conversationCounter));
            Assert.Equal(threat, Value(gc.threatCounter));
            Assert.Equal(kind == Escape ? 1 : 0, gc.changeDiceNextRollAmount);
        }
    }

    // points, the buttons pressed in the dialog (none: released at once), hostages released, points after.
    [Theory]
    [InlineData(3, "", 1, 0)]
    [InlineData(7, "GoldenParachuteMoreButton", 2, 1)]
    [InlineData(7, "GoldenParachuteCancelButton", 0, 7)]
    public void GoldenParachuteReleasesHostagesAtThreePointsEach(int points, string buttons, int released, int conv) {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            Arrange(gc, Major, 8, points);
            string look = Concede(h, Major);
            if (buttons != "") {
                Assert.Contains("Release 1 hostage(s), from 1 to 2, at 3 conversation points each.", look);
                look = h.Run("click " + buttons, "look");
                if (released > 0) {
                    Assert.Contains("Release 2 hostage(s)", look);
                    h.Run("click GoldenParachuteReleaseButton");
                }
            }
            Dismiss(h);
            Assert.Equal(conv, Value(gc.conversationCounter));
            Assert.Equal(7 - released, Value(gc.heldHostageCounter));
            Assert.Equal(released, Value(gc.escapedHostageCounter));
            Assert.Equal(released > 0 ? 0 : 1, gc.majorDemandDeck.GetComponent<Deck>().cardCount);
            Assert.Equal(released > 0, gc.majorDemandGoldenParachuteConceded);
        }
    }

    // The evidence against the real culprit moves a hostage back from Stockholm syndrome for 3
    // points (the evidence to absolve Jackson, paid with two hand cards, is in VillainTests).
    [Fact]
    public void EvidenceAgainstTheRealCulpritBringsAHostageBackFromStockholmSyndrome() {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            Arrange(gc, Major, 14, 3);
            // A hostage sympathizing with the abductor, as a Stockholm Syndrome card makes one.
            gc.StartCoroutine(gc.AddHostageToStockholmSyndrome(1));
            Dismiss(h);
            Assert.Equal(1, gc.GetComponent<StockholmSyndromeCounter>().GetValue());
            int held = Value(gc.heldHostageCounter);
            Concede(h, Major);
            Dismiss(h);
            Assert.Equal(0, gc.GetComponent<StockholmSyndromeCounter>().GetValue());
            Assert.Equal(held + 1, Value(gc.heldHostageCounter));
            Assert.Equal(0, Value(gc.conversationCounter));
            Assert.True(gc.demandConceded);
        }
    }

    // The bulletproof vests offer two decision cards: remove the sniper card from the game, or
    // pay 2 points and raise threat by 1.
    [Theory]
    [InlineData(1, 2, 4)]
    [InlineData(2, 0, 5)]
    public void BulletproofVestsAreConcededThroughTheirDecisionCards(int choice, int conv, int threat) {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            Arrange(gc, Terror, 30, 2);
            string look = Concede(h, Terror);
            Assert.Contains("CardSelectionTitle: Select Bulletproof Vest Option", look);
            Assert.Contains("SelectionCard1Name: Remove The Sniper", look);
            Assert.Contains("SelectionCard2Name: Pay For The Vests", look);
            h.Run("click SelectionCard" + choice);
            look = Dismiss(h);
            Deck seven = gc.availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().sevenCostCards.GetComponent<Deck>();
            Assert.Equal(choice == 1 ? 0 : 1, seven.cardCount);
            Assert.Equal(choice == 1 ? 1 : 0, gc.removedCardsDeck.GetComponent<Deck>().cardCount);
            Assert.Equal(conv, Value(gc.conversationCounter));
            Assert.Equal(threat, Value(gc.threatCounter));
            Assert.Equal(0, gc.terrorDemandsDeck.GetComponent<Deck>().cardCount);
        }
    }

    // kind, card, points, the effects picked, then points, threat and held hostages after.
    [Theory]
    [InlineData(Terror, 31, 0, "1", 0, 3, 7)]      // Name the informant: threat down 1
    [InlineData(Terror, 31, 0, "2", 0, 4, 6)]      // ... or a hostage released
    [InlineData(Major, 11, 3, "2", 1, 4, 6)]       // Return the drugs: one effect for 2 points
    [InlineData(Major, 11, 5, "1 2", 1, 3, 6)]     // ... both for 4
    public void DemandsWithAChoiceOfEffectsApplyThePickedOnes(int kind, int cardId, int points, string picks, int conv, int threat, int held) {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            Arrange(gc, kind, cardId, points);
            string look = Concede(h, kind);
            Assert.Contains("EffectSelectorText", look);
            foreach (string pick in picks.Split(' ')) {
                h.Run("click EffectOption" + pick + "Button");
            }
            h.Run("click EffectSelectorOkButton");
            Dismiss(h);
            Assert.Equal(conv, Value(gc.conversationCounter));
            Assert.Equal(threat, Value(gc.threatCounter));
            Assert.Equal(held, Value(gc.heldHostageCounter));
            Assert.Equal(0, DemandDeck(gc, kind).cardCount);
        }
    }

    /// <summary>Leaves only this demand, face down, to be revealed (arranged, see the class comment).</summary>
    static void OnlyFaceDown(GameControl gc, int kind, int cardId) {
        gc.majorDemandDeck.GetComponent<Deck>().DeleteAllCards();
        gc.escapeDemandDeck.GetComponent<Deck>().DeleteAllCards();
        DemandDeck(gc, kind).AddCard(cardId, false);
    }

    // With a single face-down demand the conversation card reveals it at once; Revenge! is then
    // conceded by itself (two hostages killed) and Open The Border becomes an escape demand.
    [Theory]
    [InlineData(10, "Revenge!")]
    [InlineData(18, "Open The Border")]
    public void ASingleFaceDownDemandIsRevealedAtOnceAndActsOnItsReveal(int cardId, string name) {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            OnlyFaceDown(gc, Major, cardId);
            string look = h.Run("drag PlayerHandCard3 PlayArea", "click ThreatRollOkButton", "look");
            Assert.Contains("RevealDemandText: Demand revealed: / " + name, look);
            h.Run("click RevealDemandDialogOkButton");
            Dismiss(h);
            Assert.Equal(0, gc.majorDemandDeck.GetComponent<Deck>().cardCount);
            Assert.Equal(cardId == 10 ? 2 : 0, Value(gc.killedHostageCounter));
            Assert.Equal(cardId == 10 ? 0 : 1, gc.escapeDemandDeck.GetComponent<Deck>().cardCount);
            Assert.Equal(cardId == 10 ? 0 : 1, gc.GetRevealedDemands().Count(d => d.demandType == GameControl.Demand.DemandTypes.Escape && d.cardId == 8));
        }
    }

    // A revealed Speedboat offers two decision cards: rig it (it becomes "Speedboat with
    // explosives") or give chase, which plays the Speedboat conversation card with its own roll;
    // the pinned roll has no success, so the abductor escapes.
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void ARevealedSpeedboatIsRiggedOrChased(int choice) {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            OnlyFaceDown(gc, Escape, 6);
            h.Run("drag PlayerHandCard3 PlayArea", "click ThreatRollOkButton");
            string look = h.Run("click RevealDemandDialogOkButton", "look");
            Assert.Contains("CardSelectionTitle: Select Speedboat Option", look);
            Assert.Contains("SelectionCard1Name: Rig The Speedboat", look);
            Assert.Contains("SelectionCard2Name: Give Chase", look);
            look = h.Run("click SelectionCard" + choice, "look");
            if (choice == 1) {
                Dismiss(h);
                Assert.Equal(7, gc.escapeDemandDeck.GetComponent<Deck>().GetTopCard().cardId);
                Assert.True(gc.escapeDemandDeck.GetComponent<Deck>().GetTopCard().isFaceUp);
                Assert.Equal(1, gc.escapeDemandDeck.GetComponent<Deck>().cardCount);
                Assert.NotEqual(GameControl.GameStates.GameOver, gc.gameState);
            } else {
                Assert.Contains("ThreatRollResultText: The abductor escapes", look);
                look = h.Run("click ThreatRollOkButton", "look");
                Assert.Contains("GameOverDialogText: The abductor has escaped.", look);
                Assert.Equal(GameControl.GameStates.GameOver, gc.gameState);
            }
        }
    }

    [Fact]
    public void BuyYouMoreTimeLowersTheCostOfTheDemandConceded() {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            // "Let's make a deal" (card 24) put in the hand in place of a Small talk (arranged).
            gc.playerHandGO.GetComponent<Deck>().DeleteCard(1);
            gc.playerHandGO.GetComponent<Deck>().AddCard(24, true);
            string look = h.Run("drag PlayerHandCard1 PlayArea", "look");
            Assert.Contains("ThreatRollResultText: All demands cost 2 less to concede during this conversation.", look);
            h.Run("click ThreatRollOkButton");
            Assert.Equal(2, gc.buyYouMoreTimeDemandBonus);
            // The bus costs 4: two points and the bonus of 2 pay for it.
            Arrange(gc, Escape, 2, 2);
            Assert.True(gc.CanDemandsBeConceded());
            look = Concede(h, Escape);
            Assert.Contains("BuyYouMoreTimeNotifyText: Buy you more time", look);
            Assert.False(GameHarness.CanPress(look, "ConcedeDemandButton"));
            Dismiss(h);
            Assert.Equal(0, Value(gc.conversationCounter));
            Assert.Equal(1, Value(gc.escapedHostageCounter));
            Assert.Equal(0, gc.escapeDemandDeck.GetComponent<Deck>().cardCount);
        }
    }

    // Once a vehicle escape demand (here the bus) is conceded the abductor escapes at the end of
    // the conversation.
    [Fact]
    public void AConcededEscapeDemandLetsTheAbductorEscapeAtTheEndOfTheConversation() {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            Arrange(gc, Escape, 2, 4);
            Concede(h, Escape);
            Dismiss(h);
            Assert.True(gc.AbductorWillEscape());
            string look = h.EndConversation();
            Assert.Contains("GameOverDialogText: The abductor has escaped.", look);
            Assert.Equal(GameControl.GameStates.GameOver, gc.gameState);
        }
    }

    // A terror card with the unrevealed-demand penalty raises the threat one more while a demand
    // is still face down. "Losing Patience" (terror card 1, threat up 1) is put on top of the
    // terror deck (arranged).
    [Theory]
    [InlineData(false, 6)]
    [InlineData(true, 5)]
    public void UnrevealedDemandsRaiseTheThreatOfAPenaltyTerrorCard(bool allRevealed, int threat) {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            Deck terror = gc.terrorDeck.GetComponent<Deck>();
            terror.DeleteCard(terror.GetTopCard().cardId);
            terror.AddCard(1, false);
            if (allRevealed) {
                foreach (Deck d in new[] { DemandDeck(gc, Major), DemandDeck(gc, Escape) }) {
                    int id = d.GetTopCard().cardId;
                    d.DeleteAllCards();
                    d.AddCard(id, true);
                }
            }
            h.EndConversation();
            string look = h.Run("click PurchaseCardsButton", "look");
            Assert.Contains("ShowTerrorCardDialog", look);
            h.Run("click ShowTerrorCardDialogOkButton");
            Dismiss(h);
            Assert.Equal(threat, Value(gc.threatCounter));
        }
    }

    // All hostages released with the Secret Passage revealed: the abductor tries the passage
    // with a roll; the pinned roll finds it shut and the game goes on.
    [Fact]
    public void ReleasingTheLastHostageWithTheSecretPassageRevealedMakesTheAbductorRollForIt() {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            Arrange(gc, Major, 4, 12);
            DemandDeck(gc, Escape).DeleteAllCards();
            DemandDeck(gc, Escape).AddCard(4, true);
            string look = Concede(h, Major);
            look = h.Run("click TrophyDisplayDialogOkButton", "look");
            Assert.Contains("SecretPassageText: Secret Passage: /  / The abductor is attempting to find a secret way out. /  / 10 Red Terror Cards Remaining. /  / Rolling 5 dice.", look);
            look = h.Run("click SecretPassageOkButton", "look");
            Assert.Contains("ThreatRollResultText: Secret Passage: /  / The abductor is attempting to find a secret way out. /  / The abductor has failed.", look);
            h.Run("click ThreatRollOkButton");
            Assert.Equal(0, Value(gc.heldHostageCounter));
            Assert.NotEqual(GameControl.GameStates.GameOver, gc.gameState);
        }
    }

    // Food is conceded only when a card's result ends the conversation: conceding it keeps the
    // conversation going and takes that card out of the game. "Minor extraction" (card 11) put in
    // the hand (arranged); the roll of seed 2 has no success: a hostage killed, conversation over.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ConcedingFoodKeepsTheConversationGoing(bool concede) {
        using (GameHarness h = new GameHarness(null, 2)) {
            GameControl gc = h.NewGame();
            Arrange(gc, Terror, 21, 0);
            gc.playerHandGO.GetComponent<Deck>().DeleteCard(1);
            gc.playerHandGO.GetComponent<Deck>().AddCard(11, true);
            string look = h.Run("drag PlayerHandCard1 PlayArea", "look");
            Assert.Contains("ThreatRollResultText: A hostage is killed / AND / This conversation ends", look);
            look = h.Run("click ThreatRollOkButton", "look");
            look = Dismiss(h);
            Assert.Contains("ConcedeFoodDialogText", look);
            look = h.Run("click ConcedeFoodDialog" + (concede ? "Yes" : "No") + "Button", "look");
            Dismiss(h);
            Assert.Equal(concede ? 0 : 1, gc.terrorDemandsDeck.GetComponent<Deck>().cardCount);
            Assert.Equal(concede ? 1 : 0, gc.removedCardsDeck.GetComponent<Deck>().cardCount);
            // Not conceded, the conversation ends and the next one begins.
            Assert.Equal(concede ? 1 : 2, gc.convCount);
        }
    }

    // Company documents: five points now, and after the next buy round two hand cards discarded
    // in its dialog leave the game.
    [Fact]
    public void CompanyDocumentsTakeTwoHandCardsOutOfTheGameAfterTheBuyRound() {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            Arrange(gc, Terror, 28, 0);
            Concede(h, Terror);
            Assert.Equal(5, Value(gc.conversationCounter));
            h.EndConversation();
            string look = h.Run("click PurchaseCardsButton", "click ConfirmEndPurchasesDialogYesButton", "look");
            Assert.Contains("CompanyDocumentsDialogText", look);
            h.Run("drag PlayerHandCard1 PlayArea", "drag PlayerHandCard2 PlayArea");
            look = h.Look();
            Assert.Contains("CardRemovedNotify", look);
            Dismiss(h);
            Assert.Equal(2, gc.removedCardsDeck.GetComponent<Deck>().cardCount);
            Assert.Equal(4, gc.playerHandGO.GetComponent<Deck>().cardCount);
        }
    }

    // Extended Silence, at the beginning of a conversation: six points (or a reorder of the
    // terror cards), and the conversation ends.
    [Fact]
    public void ExtendedSilenceEndsTheConversationWithSixPoints() {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            Arrange(gc, Major, 12, 0);
            string look = Concede(h, Major);
            Assert.Contains("EffectOption1Label: +6 Conversation / Points", look);
            Assert.Contains("EffectOption2Label: Reorder Terror Cards", look);
            look = h.Run("click EffectOption1Button", "click EffectSelectorOkButton", "look");
            Assert.Equal(6, Value(gc.conversationCounter));
            Assert.Equal(GameControl.GameStates.EndOfConversation, gc.gameState);
            Assert.True(GameHarness.CanPress(look, "PurchaseCardsButton"));
            Assert.True(gc.majorDemandExtendedSilenceConceded);
            Assert.Equal(0, gc.majorDemandDeck.GetComponent<Deck>().cardCount);
        }
    }

    // We Just Want To Live, at threat S with 10 points: every hostage is released and Rolph and
    // Dolph surrender. Rolph's expansion is marked bought as its purchase code does.
    [Fact]
    public void WeJustWantToLiveWinsTheGame() {
        using (GameHarness h = new GameHarness(() => PlayerPrefs.SetInt(Purchaser.GetProductForVillain(GameSettings.VillainIds.Rolph), 1))) {
            h.Run("click StartButton", "click PlayRolphButton", "click ExpansionsOKButton");
            // The privacy policy, the introductions and the special rules, then the stats.
            Dismiss(h);
            h.Run("tap");
            GameControl gc = GameHarness.Get<GameControl>("GameControl");
            Arrange(gc, Major, 13, 10);
            Set(gc, gc.threatCounter, 0);
            string look = Concede(h, Major);
            look = Dismiss(h, "GameOverDialogText");
            Assert.Contains("GameOverDialogText: All hostages have been saved and Rolph and Dolph have both surrendered.", look);
            Assert.Equal(0, Value(gc.heldHostageCounter));
            Assert.Equal(9, Value(gc.escapedHostageCounter));
            Assert.Equal(GameControl.GameStates.GameOver, gc.gameState);
        }
    }

    // Demands refused above go through once their condition holds (set on the counters through
    // their SetValue): New Suit after a hostage is lost (threat down 1); Speedboat with explosives
    // once no hostage is held, and the boat blows up with the abductor.
    [Theory]
    [InlineData(Terror, 27)]
    [InlineData(Escape, 7)]
    public void ConditionalDemandsAreConcededOnceTheirConditionHolds(int kind, int cardId) {
        using (GameHarness h = new GameHarness()) {
            GameControl gc = h.NewGame();
            Arrange(gc, kind, cardId, 4);
            Set(gc, cardId == 27 ? gc.killedHostageCounter : gc.heldHostageCounter, cardId == 27 ? 1 : 0);
            string look = Concede(h, kind);
            Assert.DoesNotContain("CardSelectionInfoText", look);
            look = Dismiss(h, "GameOverDialogText");
            Assert.Equal(0, DemandDeck(gc, kind).cardCount);
            if (cardId == 27) {
                Assert.Equal(3, Value(gc.threatCounter));
                Assert.Equal(4, Value(gc.conversationCounter));
            } else {
                Assert.Equal(0, Value(gc.conversationCounter));
                Assert.True(gc.escapeDemandSpeedboatExplosivesConceded);
                Assert.Contains("GameOverDialogText: You have rescued at least half of the hostages and have eliminated the abductor.", look);
            }
        }
    }

    // Gonzalo's demands hang on his bus: a new game starts with it moving. Refuel and the faster
    // bus wait for it to stop; Open The Border needs it moving and the pivotal event revealed (its
    // concession is in VillainTests). Gonzalo's expansion is marked bought as its purchase code does.
    [Theory]
    [InlineData(Terror, 42, "You may only concede this demand when the bus is stopped.")]
    [InlineData(Major, 17, "You may only concede this demand when the bus is stopped.")]
    [InlineData(Escape, 8, "This demand can only be conceded if the Pivotal Event has been revealed.")]
    public void GonzalosDemandsDependOnHisBus(int kind, int cardId, string refusal) {
        using (GameHarness h = new GameHarness(() => PlayerPrefs.SetInt(Purchaser.GetProductForVillain(GameSettings.VillainIds.Gonzalo), 1))) {
            h.Run("click StartButton", "click PlayGonzaloButton", "click ExpansionsOKButton");
            Dismiss(h);
            h.Run("tap");
            Dismiss(h);
            GameControl gc = GameHarness.Get<GameControl>("GameControl");
            Assert.True(gc.gonzalosBusMoving);
            Arrange(gc, kind, cardId, Value(gc.conversationCounter));
            string look = Concede(h, kind);
            Assert.Contains("CardSelectionInfoText: " + refusal, look);
            Assert.Equal(1, DemandDeck(gc, kind).cardCount);
        }
    }
}
