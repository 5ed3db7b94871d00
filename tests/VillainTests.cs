using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Each villain's own rules, played from a new game against that villain.</summary>
public class VillainTests {
    /// <summary>A new game against the villain, played to the first card; a paid villain is marked bought first.</summary>
    static GameHarness NewGame(string villain, int seed = 1, string jackson = "LtJacksonNormalButton") {
        // The flag the purchase flow writes for the villain's expansion (none for the free villains).
        string product = Purchaser.GetProductForVillain((GameSettings.VillainIds)Enum.Parse(typeof(GameSettings.VillainIds), villain));
        GameHarness h = new GameHarness(() => { if (product != "") PlayerPrefs.SetInt(product, 1); }, seed);
        string look = h.Run("click StartButton", "click Play" + villain + "Button", "look");
        if (GameHarness.CanPress(look, "ExpansionsOKButton")) h.Run("click ExpansionsOKButton");
        for (int i = 0; i < 20; i++) {
            look = h.Look();
            string[] b = GameHarness.Buttons(look);
            if (b.Contains("EndConversationButton")) return h;
            if (b.Contains("LtJacksonNormalButton")) { h.Run("click " + jackson); continue; }
            string ok = b.FirstOrDefault(x => x.EndsWith("OkButton") || x == "NoTutorialButton");
            h.Run(ok == null ? "tap" : "click " + ok);
        }
        throw new Exception("game did not start: " + look);
    }

    static string FirstHandCard() {
        Deck hand = GameHarness.Get<Deck>("PlayerHand");
        return hand.cards.First(c => c.activeSelf).name;
    }

    /// <summary>Closes notices (OK), picks the first card offered and taps on until the player may act again; returns all it saw.</summary>
    static string Settle(GameHarness h, string stopAt = null) {
        string seen = "";
        for (int i = 0; i < 40; i++) {
            string look = h.Look();
            seen += look;
            string[] b = GameHarness.Buttons(look);
            if (stopAt != null && b.Contains(stopAt)) return seen;
            string ok = b.FirstOrDefault(x => x.EndsWith("OkButton"));
            if (ok != null) { h.Run("click " + ok); continue; }
            // The end of game stats wait (CloseStatsButton) so the game's counters can still be read.
            if (b.Contains("CloseStatsButton") || b.Contains("EndConversationButton") || b.Contains("PurchaseCardsButton") || b.Any(x => x.EndsWith("YesButton") || x.EndsWith("ExitButton"))) return seen;
            if (b.Contains("SelectionCard1")) { h.Run("click SelectionCard1"); continue; }
            h.Run("tap");
        }
        return seen;
    }

    /// <summary>
    /// Puts the terror card face up on top of the terror deck, with the deck's own methods: the
    /// terror draw swaps a face-down top card with a random one, a face-up one is drawn as it is.
    /// </summary>
    static void TopTerror(int cardId) {
        Deck terror = GameHarness.Get<GameControl>("GameControl").terrorDeck.GetComponent<Deck>();
        terror.DeleteCard(terror.GetTopCard().cardId);
        terror.AddCard(cardId, true);
    }

    static GameControl GC() { return GameHarness.Get<GameControl>("GameControl"); }

    static int Value(string counter) { return GameHarness.Get<Counter>(counter).GetValue(); }

    /// <summary>Ends the conversation (confirming) and plays on to the next conversation.</summary>
    static string EndConversation(GameHarness h) {
        string seen = h.Run("click EndConversationButton", "look");
        if (GameHarness.CanPress(seen, "ConfirmEndConversationDialogYesButton")) h.Run("click ConfirmEndConversationDialogYesButton");
        seen += Settle(h);
        // The buy round: nothing is bought.
        for (int i = 0; i < 3 && GameHarness.CanPress(h.Look(), "PurchaseCardsButton"); i++) {
            seen += h.Run("click PurchaseCardsButton", "look");
            if (GameHarness.CanPress(seen, "ConfirmEndPurchasesDialogYesButton")) h.Run("click ConfirmEndPurchasesDialogYesButton");
            seen += Settle(h);
        }
        return seen;
    }

    static string Play(GameHarness h) {
        return h.Run("drag " + FirstHandCard() + " PlayArea") + Settle(h);
    }

    /// <summary>
    /// Takes the conversation card from the market into the hand in place of a hand card, with the
    /// decks' own methods (what the market offers is dealt at random); returns the hand slot.
    /// </summary>
    static string GiveCard(int cardId) {
        Transform market = GC().availableCardsDeck.transform;
        for (int i = 0; i < market.childCount; i++) {
            Deck sub = market.GetChild(i).GetComponent<Deck>();
            if (sub != null && sub.GetCardIdxForId(cardId) != -1) sub.DeleteCard(cardId);
        }
        Deck hand = GC().playerHandGO.GetComponent<Deck>();
        hand.DeleteCard(hand.GetTopCard().cardId);
        hand.AddCard(cardId, true);
        return hand.cards.First(c => c.activeSelf && c.GetComponent<DeckCard>().cardId == cardId).name;
    }

    [Fact]
    public void ArkayneIsDealtWithTheSecondInCommandUnderHim() {
        using (GameHarness h = NewGame("Arkayne")) {
            GameControl gc = GC();
            Deck villains = gc.villainDeck.GetComponent<Deck>();
            VillainCardDictionary dict = gc.villainDictionary.GetComponent<VillainCardDictionary>();
            Assert.Equal(2, villains.cardCount);
            Assert.Equal(GameSettings.VillainIds.SecondInCommand, dict.GetVillainId(villains.cards[0].GetComponent<DeckCard>().cardId));
            Assert.Equal(GameSettings.VillainIds.Arkayne, dict.GetVillainId(villains.GetTopCard().cardId));
            Assert.Equal(0, gc.masterSecondInCommandDeck.GetComponent<Deck>().cardCount);
            // A kill against Arkayne kills: no special rule stands in the way.
            TopTerror(5);
            EndConversation(h);
            Assert.Equal(1, Value("KilledHostagesCounter"));
            Assert.Equal(6, Value("HeldHostagesCounter"));
        }
    }

    [Fact]
    public void ConnorWarnsAndStopsListeningAfterFourCards() {
        using (GameHarness h = NewGame("Connor")) {
            string seen = Play(h) + Play(h);
            Assert.Contains("ConnorWarningNotifyText: Connor is losing patience. /  / You may play at most 4 conversation cards", seen);
            seen = Play(h) + Play(h);
            Assert.Contains("Connor will not listen to any more this conversation.", seen);
            // The hand is locked: a fifth card stays in the hand.
            int inHand = GC().playerHandGO.GetComponent<Deck>().cardCount;
            Assert.True(inHand >= 1);
            h.Run("drag " + FirstHandCard() + " PlayArea");
            Settle(h);
            Assert.Equal(inHand, GC().playerHandGO.GetComponent<Deck>().cardCount);
        }
    }

    [Fact]
    public void DonnaKillsOnTwoOnesAndReleasesOnTwoSixes() {
        // Seeds whose first rolls hold two 1s (3) and two 6s (8).
        using (GameHarness h = NewGame("Donna", 3)) {
            string seen = Play(h) + Play(h) + Play(h);
            Assert.Contains("DonnaKillNotifyText", seen);
            Assert.Equal(1, Value("KilledHostagesCounter"));
        }
        using (GameHarness h = NewGame("Donna", 8)) {
            string seen = Play(h) + Play(h) + Play(h);
            Assert.Contains("DonnaReleaseNotifyText", seen);
            Assert.True(Value("EscapedHostagesCounter") >= 1);
        }
    }

    [Fact]
    public void QuinnRaisesTheThreatInsteadOfKillingAndEscapesAtSeven() {
        using (GameHarness h = NewGame("Quinn")) {
            // A kill card: the threat rises by the kill and by the hidden demands' penalty.
            TopTerror(5);
            string seen = EndConversation(h);
            Assert.Contains("QuinnKillNotifyText", seen);
            Assert.Equal(5, Value("ThreatCounter"));
            Assert.Equal(6, Value("HeldHostagesCounter"));
            Assert.Equal(0, Value("KilledHostagesCounter"));
            TopTerror(5);
            seen = EndConversation(h);
            Assert.Contains("QuinnThreatAtMaxNotifyText", seen);
            Assert.Contains("Quinn has escaped.", seen);
            Assert.Equal(6, Value("KilledHostagesCounter"));
        }
    }

    [Fact]
    public void JacksonDifficultySetsTheStockholmCardsAndTheCardTurnsAHostage() {
        // Seed 3: the Stockholm Syndrome roll meets the threat.
        using (GameHarness h = NewGame("Jackson", 3, "LtJacksonHardButton")) {
            GameControl gc = GC();
            Assert.Equal(LtJacksonDifficultySelectDialog.UserChoices.Hard, gc.ltJacksonDifficultySelectionDialog.GetComponent<LtJacksonDifficultySelectDialog>().userChoice);
            Assert.Equal(0, gc.masterStockholmSyndromeDeck.GetComponent<Deck>().cardCount);
            Assert.Equal(15, gc.terrorDeck.GetComponent<Deck>().cardCount);
            // One hostage starts on Jackson's side.
            Assert.Equal(1, Value("StockholmSyndromeCounter"));
            Assert.Equal(5, Value("HeldHostagesCounter"));
            TopTerror(35);
            EndConversation(h);
            Assert.Equal(2, Value("StockholmSyndromeCounter"));
        }
    }

    [Fact]
    public void GonzalosBusMovesAndReportsWhereItIs() {
        using (GameHarness h = NewGame("Gonzalo")) {
            GameControl gc = GC();
            Assert.Equal(0, gc.masterLocationDeck.GetComponent<Deck>().cardCount);
            Assert.Equal(3, gc.locationDeck.GetComponent<Deck>().cardCount);
            Assert.Equal(1, gc.locationDiscards.GetComponent<Deck>().cardCount);
            // Two He's On The Move cards join the ten terror cards and the pivotal event.
            Assert.Equal(13, gc.terrorDeck.GetComponent<Deck>().cardCount);
            // The moving bus costs a conversation point at the start of the conversation.
            Assert.Equal(-1, Value("ConversationCounter"));
            string look = h.Run("tap BusLocationInset", "look");
            Assert.Contains("GonzaloBusNotifyText: Gonzalo's bus is moving. / Location: ", look);
            h.Run("click GonzaloBusNotifyOkButton");
            TopTerror(43);
            string seen = EndConversation(h);
            Assert.Contains("The bus moves on.", seen);
            Deck discards = gc.locationDiscards.GetComponent<Deck>();
            Assert.True(discards.cardCount >= 2, "location discards: " + discards.cardCount);
            Assert.Equal(4, gc.locationDeck.GetComponent<Deck>().cardCount + discards.cardCount);
            Assert.Equal(discards.GetTopCard().cardId, gc.busLocationInset.GetComponent<BusLocationInset>().locationCardId);
        }
    }

    [Fact]
    public void RolphCanBeReasonedWithAtSeven() {
        using (GameHarness h = NewGame("Rolph")) {
            // Shots Fired twice: 4 + 2 + 2, held at 7.
            TopTerror(3);
            EndConversation(h);
            TopTerror(3);
            string seen = EndConversation(h);
            Assert.Contains("ReasonWithRolphNotifyText", seen);
            Assert.Equal(7, Value("ThreatCounter"));
            int inHand = GC().playerHandGO.GetComponent<Deck>().cardCount;
            h.Run("drag " + FirstHandCard() + " VillainDeck");
            Settle(h);
            Assert.Equal(6, Value("ThreatCounter"));
            Assert.Equal(inHand - 1, GC().playerHandGO.GetComponent<Deck>().cardCount);
        }
    }

    [Fact]
    public void EliminatingArkayneBringsOnTheSecondInCommand() {
        // Seed 1: Storm the building rolls one success, a hostage is killed and the abductor eliminated.
        using (GameHarness h = NewGame("Arkayne")) {
            GameControl gc = GC();
            Deck villains = gc.villainDeck.GetComponent<Deck>();
            int arkayne = villains.GetTopCard().cardId;
            string seen = h.Run("drag " + GiveCard(20) + " PlayArea") + Settle(h);
            Assert.Contains("AbductorEliminatedNotifyText: The abductor has been eliminated.", seen);
            Assert.Contains("SecondInCommandAppearanceNotifyText", seen);
            Assert.True(gc.IsAbductorEliminated());
            // Arkayne's card, under the crosshairs, leaves the game; the Second in Command is left.
            Assert.True(villains.GetComponent<VillainEffectAnims>().crosshairs[1].activeSelf);
            Assert.Equal(1, villains.cardCount);
            Assert.Equal(GameSettings.VillainIds.SecondInCommand, gc.villainDictionary.GetComponent<VillainCardDictionary>().GetVillainId(villains.GetTopCard().cardId));
            Assert.Equal(arkayne, GameHarness.Get<Deck>("RemovedVillainCards").GetTopCard().cardId);
            // Arkayne's own trophy: eliminated with two or more hostages still held.
            Assert.True(gc.GetComponent<AchievementSystem>().arkayneElimObtained);
        }
    }

    [Fact]
    public void EliminatingRolphHandsOverToDolph() {
        // Seed 1: Storm the building rolls one success, a hostage is killed and Rolph eliminated.
        using (GameHarness h = NewGame("Rolph")) {
            GameControl gc = GC();
            Deck villains = gc.villainDeck.GetComponent<Deck>();
            Assert.Equal(3, villains.cardCount);
            int rolph = villains.GetTopCard().cardId;
            string seen = h.Run("drag " + GiveCard(20) + " PlayArea") + Settle(h);
            Assert.Contains("DolphTakeoverNotifyText: Dolph Is Taking Over /  / All remaining hostages are killed.", seen);
            Assert.Equal(GameSettings.VillainIds.Dolph, gc.activeVillain);
            Assert.True(villains.GetComponent<VillainEffectAnims>().crosshairs[2].activeSelf);
            Assert.Equal(rolph, GameHarness.Get<Deck>("RemovedVillainCards").GetTopCard().cardId);
            Assert.Equal(2, villains.cardCount);
            // Dolph kills the hostages: more than half are lost, and so is the game.
            Assert.Contains("GameOverDialogText: You have lost over half of the hostages.", seen);
        }
    }

    /// <summary>Moves the bus to the location (1 City, 2 Cliffs, 3 Desert, 4 Forest): the location draw is random.</summary>
    static void BusAt(int locationId) {
        Deck discards = GC().locationDiscards.GetComponent<Deck>();
        discards.DeleteCard(discards.GetTopCard().cardId);
        discards.AddCard(locationId, true);
    }

    [Fact]
    public void GonzalosBusPenalisesEachLocation() {
        using (GameHarness h = NewGame("Gonzalo")) {
            // Forest: no face-down cards.
            BusAt(4);
            int inHand = GC().playerHandGO.GetComponent<Deck>().cardCount;
            string seen = h.Run("drag " + FirstHandCard() + " ConversationCounter") + Settle(h);
            Assert.Contains("GonzaloBusInForestNotifyText", seen);
            Assert.Equal(inHand, GC().playerHandGO.GetComponent<Deck>().cardCount);
            Assert.Equal(-1, Value("ConversationCounter"));
            // Near the cliffs: a terror phase that leaves the threat as it was raises it by one.
            BusAt(2);
            TopTerror(8);
            seen = EndConversation(h);
            Assert.Contains("GonzaloBusNearCliffsNotifyText", seen);
            Assert.Equal(5, Value("ThreatCounter"));
            // City: Gonzalo may take another hostage on a roll of 1 or 2.
            BusAt(1);
            TopTerror(8);
            int held = Value("HeldHostagesCounter");
            seen = EndConversation(h);
            Assert.Contains("GonzaloBusInCityNotifyText: Gonzalo may take another hostage", seen);
            Assert.Equal(held - 1 + (seen.Contains("Gonzalo takes one more hostage") ? 1 : 0), Value("HeldHostagesCounter"));
            // Desert: the conversation points cannot be spent. A free card of the hand goes back to
            // the market, as played cards do after a conversation.
            BusAt(3);
            AvailableForPurchaseDeck market = GC().availableCardsDeck.GetComponent<AvailableForPurchaseDeck>();
            int free = GC().playerHandGO.GetComponent<Deck>().GetTopCard().cardId;
            GC().playerHandGO.GetComponent<Deck>().DeleteCard(free);
            market.AddCard(free);
            while (Value("ConversationCounter") < 1) h.Run("drag " + FirstHandCard() + " ConversationCounter");
            int points = Value("ConversationCounter");
            seen = h.Run("click EndConversationButton", "click ConfirmEndConversationDialogYesButton") + Settle(h);
            Assert.Contains("GonzaloDesertNoPurchaseNotifyText", seen);
            // The buy round opens with nothing to spend: only free cards can be taken.
            Assert.True(GameHarness.CanPress(h.Look(), "PurchaseCardsButton"));
            Assert.Equal(0, Value("BuyBoardConversationCounter"));
            Assert.Equal(points, Value("ConversationCounter"));
            // The free card bought and handed back leaves the conversation points as they were.
            h.Run("drag " + market.zeroCostCards.GetComponent<Deck>().cards.First(c => c.activeSelf).name + " PurchasedCards");
            Assert.Equal(1, GC().purchasedCardsDeck.GetComponent<Deck>().cardCount);
            h.Run("drag PurchasedCard1 Market");
            Assert.Equal(0, GC().purchasedCardsDeck.GetComponent<Deck>().cardCount);
            Assert.Equal(points, Value("ConversationCounter"));
        }
    }

    [Fact]
    public void PullingOverStopsGonzalosBus() {
        using (GameHarness h = NewGame("Gonzalo")) {
            string seen = h.Run("drag " + GiveCard(32) + " PlayArea") + Settle(h);
            Assert.True(GameHarness.CanPress(seen, "ForceBusToStopDialogYesButton"), seen);
            seen = h.Run("click ForceBusToStopDialogYesButton", "look");
            Assert.Contains("GonzaloBusNotifyText: Gonzalo's bus is stopped.", seen);
            Settle(h);
            Assert.False(GC().gonzalosBusMoving);
            Assert.False(GC().busLocationInset.GetComponent<BusLocationInset>().busMoving);
        }
    }

    [Fact]
    public void AngryDolphStandsDownForACostlyCardOrRaisesTheThreat() {
        using (GameHarness h = NewGame("Rolph")) {
            // A card of cost 2 in hand lets Dolph stand down.
            string costly = GiveCard(9);
            int inHand = GC().playerHandGO.GetComponent<Deck>().cardCount;
            TopTerror(29);
            h.Run("click EndConversationButton", "click ConfirmEndConversationDialogYesButton");
            string seen = Settle(h, "SelectionCard2");
            Assert.Contains("CardSelectionTitle: Select Dolph is ANGRY Option", seen);
            seen = h.Run("click SelectionCard2", "look");
            Assert.Contains("DolphAngryStandDownDialogText", seen);
            h.Run("drag " + costly + " PlayArea");
            Settle(h);
            Assert.Equal(4, Value("ThreatCounter"));
            Assert.Equal(inHand - 1, GC().playerHandGO.GetComponent<Deck>().cardCount);
            Assert.False(GC().dolphAngryStandDownDialog.activeSelf);

            // With no such card, Dolph's anger costs three threat less one per card discarded.
            TopTerror(29);
            h.Run("click EndConversationButton", "click ConfirmEndConversationDialogYesButton");
            Settle(h, "SelectionCard2");
            seen = h.Run("click SelectionCard2") + Settle(h, "DolphAngryDialogExitButton");
            Assert.Contains("DolphAngryDialogText", seen);
            h.Run("drag " + FirstHandCard() + " PlayArea", "click DolphAngryDialogExitButton");
            Settle(h);
            Assert.Equal(6, Value("ThreatCounter"));
        }
    }

    /// <summary>
    /// Reveals the villain's major demand in place of a dealt one (the demands are dealt at random)
    /// and concedes it from the demands panel, as a player taps it; returns what the game showed.
    /// </summary>
    static string ConcedeMajor(GameHarness h, int demandId, string name) {
        Deck majors = GC().majorDemandDeck.GetComponent<Deck>();
        majors.DeleteCard(majors.GetCardIdxForId(demandId) != -1 ? demandId : majors.GetTopCard().cardId);
        majors.AddCard(demandId, true);
        string slot = majors.cards.First(c => c.activeSelf && c.GetComponent<DeckCard>().cardId == demandId).name;
        string look = h.Run("tap " + slot, "look");
        string choice = look.Split('\n').Select(l => l.Trim()).First(l => l.EndsWith("Name: " + name));
        return h.Run("click " + choice.Substring(0, choice.IndexOf("Name:")), "click ConcedeDemandButton", "look");
    }

    [Fact]
    public void ConcedingTheEvidenceToAbsolveJacksonBringsAHostageBack() {
        using (GameHarness h = NewGame("Jackson")) {
            string look = ConcedeMajor(h, 15, "Evidence To Absolve Me");
            Assert.Contains("AbsolveJacksonDialogText", look);
            int inHand = GC().playerHandGO.GetComponent<Deck>().cardCount;
            h.Run("drag " + FirstHandCard() + " PlayArea");
            h.Run("drag " + FirstHandCard() + " PlayArea");
            Settle(h);
            Assert.False(GC().absolveJacksonDialog.activeSelf);
            Assert.Equal(inHand - 2, GC().playerHandGO.GetComponent<Deck>().cardCount);
            // The last sympathiser is back with the hostages and the Stockholm panel slides away.
            Assert.Equal(0, GC().GetComponent<StockholmSyndromeCounter>().GetValue());
            Assert.Null(GameObject.Find("StockholmSyndromePanel"));
            Assert.Equal(6, Value("HeldHostagesCounter"));
            Assert.True(GC().majorDemandEvidenceToAbsolveConceded);
        }
    }

    [Fact]
    public void RolphsDrugsCostAThreatOrOfferTheLastPointBack() {
        using (GameHarness h = NewGame("Rolph")) {
            // Two face-down cards give the two points the demand costs.
            h.Run("drag " + FirstHandCard() + " ConversationCounter");
            h.Run("drag " + FirstHandCard() + " ConversationCounter");
            Assert.Equal(2, Value("ConversationCounter"));
            string look = ConcedeMajor(h, 11, "Return The Drugs");
            Assert.True(GameHarness.CanPress(look, "EffectOption1Button"), look);
            Assert.Contains("EffectOption1Label: -1 Threat", look);
            h.Run("click EffectOption1Button", "click EffectSelectorOkButton");
            Settle(h);
            Assert.True(GC().majorDemandDrugsConceded);
            Assert.Equal(3, Value("ThreatCounter"));
            Assert.Equal(0, Value("ConversationCounter"));
            // No point left to spend at the end of the conversation: the threat rises.
            TopTerror(8);
            string seen = EndConversation(h);
            Assert.Contains("RolphDrugsThreatNotifyText: Return the drugs /  / You", seen);
            Assert.Equal(4, Value("ThreatCounter"));

            // A purchase that would spend the last point is offered back.
            h.Run("drag " + FirstHandCard() + " ConversationCounter");
            TopTerror(8);
            h.Run("click EndConversationButton", "click ConfirmEndConversationDialogYesButton");
            Settle(h, "PurchaseCardsButton");
            Assert.Equal(1, Value("BuyBoardConversationCounter"));
            Deck oneCost = GameHarness.Get<Deck>("OneCostCards");
            string card = oneCost.cards.First(c => c.activeSelf).name;
            look = h.Run("drag " + card + " PurchasedCards", "look");
            Assert.True(GameHarness.CanPress(look, "RolphDrugsDialogYesButton"), look);
            h.Run("click RolphDrugsDialogYesButton");
            Settle(h, "PurchaseCardsButton");
            Assert.Equal(0, GC().purchasedCardsDeck.GetComponent<Deck>().cardCount);
            Assert.Equal(1, Value("BuyBoardConversationCounter"));
        }
    }

    [Fact]
    public void TheDetourIsPaidForWithThreeDiscards() {
        using (GameHarness h = NewGame("Gonzalo")) {
            // The moving bus leaves the points below zero; the Detour costs none.
            TopTerror(8);
            h.Run("click EndConversationButton", "click ConfirmEndConversationDialogYesButton");
            Settle(h, "PurchaseCardsButton");
            Assert.Equal(-1, Value("BuyBoardConversationCounter"));
            Deck pile = GameHarness.Get<Deck>("DiscardThreeCostCards");
            string detour = pile.cards.First(c => c.activeSelf && c.GetComponent<DeckCard>().cardId == 30).name;
            string seen = h.Run("drag " + detour + " PurchasedCards") + Settle(h, "DetourPurchaseDialogText");
            Assert.Contains("PurchaseDetourNotifyText", seen);
            if (GameHarness.CanPress(h.Look(), "PurchaseCardsButton")) h.Run("click PurchaseCardsButton");
            Assert.Contains("DetourPurchaseDialogText", h.Look());
            Deck hand = GC().playerHandGO.GetComponent<Deck>();
            Assert.Equal(7, hand.cardCount);
            for (int i = 0; i < 3; i++) {
                h.Run("drag " + hand.cards.First(c => c.activeSelf && c.GetComponent<DeckCard>().cardId != 30).name + " PlayArea");
            }
            Settle(h);
            Assert.False(GC().completeDetourCardPurchaseDialog.activeSelf);
            Assert.False(GC().fieldTacticsDetourPurchased);
            Assert.Equal(4, hand.cardCount);
            Assert.NotEqual(-1, hand.GetCardIdxForId(30));
        }
    }

    [Fact]
    public void OpeningTheBorderLetsTheHostagesRunForItWhenGonzaloFalls() {
        // Seed 1: Storm the building eliminates Gonzalo; the hostages' rolls then lose the game.
        using (GameHarness h = NewGame("Gonzalo")) {
            // The last conversation: the terror deck is used up (emptied here with the deck's own
            // method), and the escape demand is Open The Border, revealed.
            GameControl gc = GC();
            gc.terrorDeck.GetComponent<Deck>().DeleteAllCards();
            Deck escapes = gc.escapeDemandDeck.GetComponent<Deck>();
            escapes.DeleteCard(escapes.GetTopCard().cardId);
            escapes.AddCard(8, true);
            string slot = escapes.cards.First(c => c.activeSelf && c.GetComponent<DeckCard>().cardId == 8).name;
            string look = h.Run("tap " + slot, "look");
            string choice = look.Split('\n').Select(l => l.Trim()).First(l => l.EndsWith("Name: Open The Border"));
            h.Run("click " + choice.Substring(0, choice.IndexOf("Name:")), "click ConcedeDemandButton");
            Settle(h);
            Assert.True(gc.escapeDemandOpenTheBorderConceded);
            string seen = h.Run("drag " + GiveCard(20) + " PlayArea") + Settle(h);
            // The moving bus does not save him once the border is open.
            Assert.Contains("AbductorEliminatedNotifyText: The abductor has been eliminated.", seen);
            Assert.Contains("OpenBorderResultsNotifyText: Open The Border Conceded and Gonzalo has been eliminated. Hostages are trying to escape the bus. /  / There are 7 escapes to resolve. /  / You will win if 4 succeed.", seen);
            Assert.Contains("GameOverDialogText: You have eliminated Gonzalo but lost over half of the hostages.", seen);
            Assert.True(Value("KilledHostagesCounter") >= 4);
            Assert.Equal(7, Value("KilledHostagesCounter") + Value("EscapedHostagesCounter") + Value("HeldHostagesCounter"));
        }
    }

    [Fact]
    public void QuinnSurrendersWhenTheLastHostageIsFree() {
        using (GameHarness h = NewGame("Quinn")) {
            // Five of the six hostages already rescued, set on the counters as the game sets them.
            GameControl gc = GC();
            gc.StartCoroutine(gc.heldHostageCounter.GetComponent<Counter>().SetValue(1));
            gc.StartCoroutine(gc.escapedHostageCounter.GetComponent<Counter>().SetValue(5));
            Settle(h);
            // Show Of Goodwill frees the last one.
            TopTerror(8);
            string seen = EndConversation(h);
            Assert.Contains("QuinnHostagesReleasedNotifyText: Every hostage is free: Edward Quinn surrenders.", seen);
            Assert.Contains("GameOverDialogText: All hostages have been saved and Edward Quinn has surrendered.", seen);
            Assert.Equal(6, Value("EscapedHostagesCounter"));
            h.Run("click CloseStatsButton");
            Assert.Equal(1, PlayerPrefs.GetInt("QuinnWin"));
        }
    }
}
