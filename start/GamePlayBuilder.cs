/*
 * Builds the whole game-play scene from code in one pass of Build, creating objects under a few
 * roots (camera, GameControl, card dictionaries, board, master decks, purchase board, the two HUDs
 * and the Dialogs root) and storing each one in the fields of the components that use it. Build
 * depends on its order: the static fields gcGO, sounds, dialogs and removedNotify are set before
 * the helpers that read them, and largestDeck collects the biggest deck built after its reset so
 * that the card selection panel, made near the end, gets that many slots. Deck sizes come from the
 * number of children each CardData method puts under its dictionary. The dialog helpers Notify,
 * Note, Mode and YesNo all build on Dialog and name their buttons from the dialog's name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

/// <summary>
/// Builds the "GamePlay" scene in code: the board (counters, decks with their card slots, dice),
/// the purchase board, the buttons and every dialog and notice that GameControl and the other
/// game-play components reach through their fields, with the components, field values, active
/// states and button handlers the scene had. Names are what a player types in the console:
/// card slots are the deck name without "Deck" or "Cards" plus "Card" and a number
/// (PlayerHandCard1, VillainCard1; the play area's are PlayedCard1...), buttons end in "Button",
/// and a notice's or a question's buttons are its name plus "OkButton", "YesButton", "NoButton".
/// </summary>
public static class GamePlayBuilder {
    /// <summary>
    /// MakeDeck puts every card slot on this layer, and the bus inset is put on it too; no other
    /// object here gets a layer.
    /// </summary>
    const int CardsLayer = 8;           // LayerMask "Cards"
    /// <summary>
    /// Given to the ObjectAnimator of every card slot and of the two tutorial demo cards, so they
    /// all move at one speed.
    /// </summary>
    const float CardSpeed = 1000f;      // ObjectAnimator units per second
    /// <summary>
    /// State shared with the helpers below: MakeDeck hands gcGO, sounds and removedNotify to every
    /// deck, and Dialog parents every dialog under dialogs. Build therefore assigns each one before
    /// the first helper that reads it, and reassigns all four on every call.
    /// </summary>
    static GameObject gcGO, sounds, dialogs, removedNotify;
    /// <summary>
    /// The button handlers built below read this static field when they are pressed, not when they
    /// are built, so they act on whatever GameControl the latest Build stored here.
    /// </summary>
    static GameControl gc;
    /// <summary>
    /// Highest slot count passed to MakeDeck since Build reset it to 0; it sets how many card slots
    /// the card selection panel gets.
    /// </summary>
    static int largestDeck;

    /// <summary>
    /// Takes no input and returns nothing. It wires objects together through locals and component
    /// fields in dependency order: audio and camera, GameControl, dictionaries, the card-removed
    /// notice, board, decks and their links, HUDs, dialogs, card selection panel, and last the save
    /// and restore references. Moving a section earlier than what it reads leaves a field null or,
    /// for the helpers, parents objects wrongly.
    /// </summary>
    public static void Build() {
        // ---- audio, cameras ----
        GameObject music = MusicObject();
        // Set before any deck or dialog exists: MakeDeck hands it to every deck, and the dice,
        // villain animations, stats dialog, phase notice and villain introduction take it as well.
        sounds = SoundObject("SoundEffects");
        // buttonAudio is a static member imported from SceneParts; it is assigned here, before the
        // first button of this method is built.
        buttonAudio = SoundObject("ButtonAudio");

        GameObject cam = Obj("MainCamera", null, false);
        cam.AddComponent<Camera>();
        CameraControl camControl = cam.AddComponent<CameraControl>();
        // The main board sits at the origin and the purchase board at (0, -200), so both camera
        // positions keep z at -100 and differ only in y by the same 200: each board is framed the
        // same way.
        camControl.mainBoardPosition = new Vector3(0, 0, -100);
        camControl.cardPurchasePosition = new Vector3(0, -200, -100);
        // The camera starts on the main board.
        cam.transform.position = camControl.mainBoardPosition;

        // ---- the GameControl object and the components that sit on it ----
        gcGO = Obj("GameControl", null, false);
        gc = gcGO.AddComponent<GameControl>();
        // The layout manager, save and restore, achievements, both tutorial parts, the Stockholm
        // counter, the button panel and the purchase dialog all sit on the GameControl object;
        // Build keeps them in locals and fills their fields further down.
        LayoutManager layout = gcGO.AddComponent<LayoutManager>();
        SaveRestoreGame save = gcGO.AddComponent<SaveRestoreGame>();
        AchievementSystem achievements = gcGO.AddComponent<AchievementSystem>();
        TutorialAdviceScripted scripted = gcGO.AddComponent<TutorialAdviceScripted>();
        TutorialMain tutorialMain = gcGO.AddComponent<TutorialMain>();
        StockholmSyndromeCounter stockholm = gcGO.AddComponent<StockholmSyndromeCounter>();
        ButtonPanel buttonPanel = gcGO.AddComponent<ButtonPanel>();
        PurchaseDialog purchase = gcGO.AddComponent<PurchaseDialog>();
        gc.mainCamera = cam;
        gc.musicAudio = music;
        gc.effectsAudio = sounds;

        // ---- card dictionaries, filled with the card data ----
        GameObject dictionaries = Obj("CardDictionaries", null, false);
        // Each dictionary is an object whose children are its cards; the counts below read its
        // child count after its CardData method has run, so deck sizes follow the card data.
        GameObject convDict = Dict<ConversationCardDictionary>("ConversationCardDictionary", dictionaries, CardData.CreateConversationCards);
        GameObject terrorDict = Dict<TerrorCardDictionary>("TerrorCardDictionary", dictionaries, CardData.CreateTerrorCards);
        GameObject terrorDemandDict = Dict<TerrorDemandCardDictionary>("TerrorDemandCardDictionary", dictionaries, CardData.CreateTerrorDemandCards);
        GameObject pivotalDict = Dict<PivotalEventCardDictionary>("PivotalEventCardDictionary", dictionaries, CardData.CreatePivotalEventCards);
        GameObject villainDict = Dict<VillainCardDictionary>("VillainCardDictionary", dictionaries, CardData.CreateVillainCards);
        GameObject majorDict = Dict<MajorDemandCardDictionary>("MajorDemandCardDictionary", dictionaries, CardData.CreateMajorDemandCards);
        GameObject escapeDict = Dict<EscapeDemandCardDictionary>("EscapeDemandCardDictionary", dictionaries, CardData.CreateEscapeDemandCards);
        GameObject decisionDict = Dict<DecisionCardDictionary>("DecisionCardDictionary", dictionaries, CardData.CreateDecisionCards);
        GameObject locationDict = Dict<LocationCardDictionary>("LocationCardDictionary", dictionaries, CardData.CreateLocationCards);
        // GameControl gets six of the nine dictionaries; the terror demand, decision and location
        // dictionaries reach only the decks, dialogs and selection slots they are handed below.
        gc.conversationCardDictionaryGO = convDict;
        gc.terrorDictionary = terrorDict;
        gc.pivotalEventDictionary = pivotalDict;
        gc.villainDictionary = villainDict;
        gc.majorDemandDictionary = majorDict;
        gc.escapeDemandDictionary = escapeDict;
        // Example: if CreateTerrorCards made 40 children, terrorCount would be 40, and the terror
        // master, Stockholm master, He's On The Move master and removed terror demand pile would
        // each get 40 slots.
        int convCount = Count(convDict), terrorCount = Count(terrorDict), pivotalCount = Count(pivotalDict);
        int villainCount = Count(villainDict), majorCount = Count(majorDict), escapeCount = Count(escapeDict);

        // Must exist before the first Dialog call, which parents every dialog under it.
        dialogs = Obj("Dialogs", null);
        // Decks show it when they remove a card from the game, so it comes before the decks.
        CardRemovedNotify crn = Notify<CardRemovedNotify>("CardRemovedNotify", null);
        // removedNotify is read by MakeDeck, so every deck built after this line, master decks
        // included, is given this notice.
        removedNotify = crn.gameObject;
        // The image and the text start empty; its fields get the five dictionaries it can show a
        // removed card from.
        crn.image = Pic("CardRemovedNotifyImage", removedNotify);
        crn.textField = Label("CardRemovedNotifyText", removedNotify, "");
        crn.conversationCardDictionary = convDict; crn.terrorCardDictionary = terrorDict;
        crn.pivotalEventCardDictionary = pivotalDict; crn.majorDemandCardDictionary = majorDict;
        crn.escapeDemandCardDictionary = escapeDict;
        gc.cardRemovedNotify = removedNotify;

        // ---- main board: counters ----
        GameObject board = Obj("Board", null, false);
        // The five main counters stand in a column at x -40, ten units apart from y 30 down to
        // -10.
        gc.threatCounter = CounterObj("ThreatCounter", board, -40, 30);
        gc.heldHostageCounter = CounterObj("HeldHostagesCounter", board, -40, 20);
        gc.escapedHostageCounter = CounterObj("EscapedHostagesCounter", board, -40, 10);
        gc.killedHostageCounter = CounterObj("KilledHostagesCounter", board, -40, 0);
        // Face-down plays are dropped on the conversation counter.
        gc.conversationCounter = CounterObj("ConversationCounter", board, -40, -10);
        // Of the counters made by CounterObj, only this one gets a collider.
        gc.conversationCounter.AddComponent<BoxCollider>();
        // The Stockholm counter is a child at the panel's origin, so it shows and hides with the
        // panel, which starts inactive.
        GameObject stockholmPanel = At(Obj("StockholmSyndromePanel", board, false), -40, -20);
        stockholm.stockholmSyndromePanel = stockholmPanel;
        stockholm.stockholmSyndromeCounter = CounterObj("StockholmSyndromeCounter", stockholmPanel, 0, 0);
        stockholm.duration = 0.5f;
        stockholmPanel.SetActive(false);

        // ---- main board: decks (master decks off the board hold every card of their kind) ----
        GameObject masters = At(Obj("MasterDecks", null, false), -100, 0);
        Deck masterTerror = MakeDeck<MasterTerrorDeck>("MasterTerrorDeck", masters, 0, 50, terrorCount, typeof(DeckCard), terrorDict, DeckCard.CardType.Terror);
        Deck masterPivotal = MakeDeck<MasterPivotalEventDeck>("MasterPivotalEventDeck", masters, 0, 40, pivotalCount, typeof(DeckCard), pivotalDict, DeckCard.CardType.PivotalEvent);
        Deck masterVillain = MakeDeck<MasterVillainDeck>("MasterVillainDeck", masters, 0, 30, villainCount, typeof(DeckCard), villainDict, DeckCard.CardType.Villain);
        Deck masterMajor = MakeDeck<MasterMajorDemandDeck>("MasterMajorDemandDeck", masters, 0, 20, majorCount, typeof(DeckCard), majorDict, DeckCard.CardType.MajorDemand);
        Deck masterEscape = MakeDeck<MasterEscapeDemandDeck>("MasterEscapeDemandDeck", masters, 0, 10, escapeCount, typeof(DeckCard), escapeDict, DeckCard.CardType.EscapeDemand);
        Deck masterConv = MakeDeck<MasterConversationDeck>("MasterConversationDeck", masters, 0, 0, convCount, typeof(DeckCard), convDict, DeckCard.CardType.Conversation);
        // The Second in Command master draws on the villain dictionary and the Stockholm and He's
        // On The Move masters on the terror dictionary, each sized to all of that dictionary.
        Deck masterSecond = MakeDeck<MasterSecondInCommandDeck>("MasterSecondInCommandDeck", masters, 0, -10, villainCount, typeof(DeckCard), villainDict, DeckCard.CardType.Villain);
        Deck masterStockholm = MakeDeck<MasterStockholmSyndromeDeck>("MasterStockholmSyndromeDeck", masters, 0, -20, terrorCount, typeof(DeckCard), terrorDict, DeckCard.CardType.Terror);
        Deck masterOnTheMove = MakeDeck<MasterHesOnTheMoveDeck>("MasterHesOnTheMoveDeck", masters, 0, -30, terrorCount, typeof(DeckCard), terrorDict, DeckCard.CardType.Terror);
        // Deck.Initialize numbers this one's cards 1..slots, the ids of the location dictionary.
        Deck masterLocation = MakeDeck<MasterLocationDeck>("MasterLocationDeck", masters, 0, -40, Count(locationDict), typeof(DeckCard), locationDict, DeckCard.CardType.Location);
        Deck removedConv = MakeDeck<RemovedCardsDeck>("RemovedConversationCards", masters, 0, -50, convCount, typeof(DeckCard), convDict, DeckCard.CardType.Conversation);
        Deck removedMajor = MakeDeck<RemovedCardsDeck>("RemovedMajorDemandCards", masters, 0, -60, majorCount, typeof(DeckCard), majorDict, DeckCard.CardType.MajorDemand);
        Deck removedEscape = MakeDeck<RemovedCardsDeck>("RemovedEscapeDemandCards", masters, 0, -70, escapeCount, typeof(DeckCard), escapeDict, DeckCard.CardType.EscapeDemand);
        Deck removedTerrorDemand = MakeDeck<RemovedCardsDeck>("RemovedTerrorDemandCards", masters, 0, -80, terrorCount, typeof(DeckCard), terrorDict, DeckCard.CardType.Terror);
        // A plain Deck with three slots, the same count as the villain deck, so each of that
        // deck's cards has a slot here.
        Deck removedVillains = MakeDeck<Deck>("RemovedVillainCards", masters, 0, -90, 3, typeof(DeckCard), villainDict, DeckCard.CardType.Villain);
        // zoomEnabled is cleared on all fifteen master and removed piles; the board decks built
        // after this keep their default.
        foreach (Deck d in new[] { masterTerror, masterPivotal, masterVillain, masterMajor, masterEscape, masterConv, masterSecond,
                                   masterStockholm, masterOnTheMove, masterLocation, removedConv, removedMajor, removedEscape, removedTerrorDemand, removedVillains }) {
            d.zoomEnabled = false;
        }
        // The reset drops the master and removed piles from the maximum, so the selection panel is
        // sized only by the board and purchase decks made after this point. Example: with a
        // 10-slot hand, a PlayArea of convCount slots and a terror deck of terrorCount +
        // pivotalCount slots, the panel gets as many slots as the largest of these and of the
        // other later decks.
        largestDeck = 0;

        // The abductor's cards: the abductor on top, the Second in Command under it. The deck's
        // collider takes Rolph's reasoning drops; Setup switches it on for Rolph only.
        Deck villainDeck = MakeDeck<VillainDeck>("VillainDeck", board, 0, 40, 3, typeof(VillainDeckCard), villainDict, DeckCard.CardType.Villain);
        villainDeck.gameObject.AddComponent<BoxCollider>().enabled = false;
        villainDeck.gameObject.AddComponent<LightweightHighlighter>();
        VillainEffectAnims villainAnims = villainDeck.gameObject.AddComponent<VillainEffectAnims>();
        // villainCards is given the deck's own cards array, not a copy, so both components refer
        // to the same three slot objects.
        villainAnims.villainCards = villainDeck.cards;
        villainAnims.whiteFlags = new GameObject[3];
        villainAnims.crosshairs = new GameObject[3];
        // Each of the three slots gets a white flag and a crosshairs mesh as children named after
        // the slot, such as VillainCard1WhiteFlag and VillainCard1Crosshairs, both inactive; as
        // children they move with their card.
        for (int i = 0; i < 3; i++) {
            villainAnims.whiteFlags[i] = Off(Mesh(villainDeck.cards[i].name + "WhiteFlag", villainDeck.cards[i]));
            villainAnims.crosshairs[i] = Off(Mesh(villainDeck.cards[i].name + "Crosshairs", villainDeck.cards[i]));
        }
        villainAnims.effectsAudio = sounds;
        // The demand decks stand fifteen units apart along y 40, after the villain deck at x 0.
        Deck majorDeck = MakeDeck<MajorDemandDeck>("MajorDemandDeck", board, 15, 40, majorCount, typeof(MajorDemandDeckCard), majorDict, DeckCard.CardType.MajorDemand);
        Deck escapeDeck = MakeDeck<EscapeDemandDeck>("EscapeDemandDeck", board, 30, 40, escapeCount, typeof(EscapeDemandDeckCard), escapeDict, DeckCard.CardType.EscapeDemand);
        Deck terrorDemands = MakeDeck<TerrorDemandDeck>("TerrorDemandsDeck", board, 45, 40, Count(terrorDemandDict), typeof(TerrorDemandDeckCard), terrorDemandDict, DeckCard.CardType.TerrorDemand);
        // The terror deck holds the terror cards dealt to it, the pivotal event and the villain
        // specials; TerrorDeck.DealToDeck looks the discards up by the name "TerrorDiscards".
        Deck terrorDeck = MakeDeck<TerrorDeck>("TerrorDeck", board, 60, 20, terrorCount + pivotalCount, typeof(TerrorDeckCard), terrorDict, DeckCard.CardType.Terror);
        terrorDeck.gameObject.AddComponent<LightweightHighlighter>();
        Deck terrorDiscards = MakeDeck<TerrorDiscards>("TerrorDiscards", board, 75, 20, terrorCount + pivotalCount, typeof(TerrorDiscardsCard), terrorDict, DeckCard.CardType.Terror);
        // A one-slot deck above the discards whose child is the discards as well.
        Deck discardsPlaceholder = MakeDeck<Deck>("TerrorDiscardsPlaceholder", board, 75, 30, 1, typeof(TerrorDiscardsCard), terrorDict, DeckCard.CardType.Terror);
        // Three slots of TerrorDeckCard under the terror deck; its child is the terror deck
        // itself.
        Deck reorderDeck = MakeDeck<ReorderCardsDeck>("ReorderDeck", board, 60, 5, 3, typeof(TerrorDeckCard), terrorDict, DeckCard.CardType.Terror);
        // Cards are played face up by dropping them on the play area.
        Deck played = MakeDeck<PlayedCardsDeck>("PlayArea", board, 20, 0, convCount, typeof(PlayedCard), convDict, DeckCard.CardType.Conversation);
        played.gameObject.AddComponent<BoxCollider>();
        // Deck.Zoom recognises the hand by this exact name; the game lets it hold 10 cards.
        Deck hand = MakeDeck<PlayerHand>("PlayerHand", board, 0, -30, 10, typeof(DeckCard), convDict, DeckCard.CardType.Conversation);
        // Every hand slot gets a highlighter, not just the top one.
        foreach (GameObject c in hand.cards) c.AddComponent<LightweightHighlighter>();
        // The location deck and its discards are each sized to the whole location dictionary.
        Deck locationDeck = MakeDeck<LocationDeck>("LocationDeck", board, 90, 40, Count(locationDict), typeof(DeckCard), locationDict, DeckCard.CardType.Location);
        Deck locationDiscards = MakeDeck<LocationDiscards>("LocationDiscards", board, 100, 40, Count(locationDict), typeof(DeckCard), locationDict, DeckCard.CardType.Location);
        // Only the top slot, cards[0], of these three decks gets a highlighter.
        foreach (Deck d in new[] { majorDeck, escapeDeck, terrorDeck }) d.cards[0].AddComponent<LightweightHighlighter>();
        // The terror and terror demand decks show their card count on a roundel (2 cards or more).
        foreach (Deck d in new[] { terrorDeck, terrorDemands }) {
            d.useRoundel = true;
            d.roundel = Off(Obj(d.name + "Count", d.gameObject, false));
            d.roundel.AddComponent<TextMesh>();
        }
        // These slots keep the terror dictionary as cardDictionary, so the pivotal dictionary is
        // passed to each one separately. Each GetComponent call matches the card type given to
        // MakeDeck for that deck; changing one without the other makes it return null.
        foreach (GameObject c in terrorDeck.cards) c.GetComponent<TerrorDeckCard>().pivotalEventCardDictionary = pivotalDict;
        foreach (GameObject c in reorderDeck.cards) c.GetComponent<TerrorDeckCard>().pivotalEventCardDictionary = pivotalDict;
        foreach (GameObject c in terrorDiscards.cards) c.GetComponent<TerrorDiscardsCard>().pivotalEventCardDictionary = pivotalDict;
        discardsPlaceholder.cards[0].GetComponent<TerrorDiscardsCard>().pivotalEventCardDictionary = pivotalDict;

        // The dice object sits at (40, -15) on the board.
        GameObject diceGO = At(Obj("Dice", board, false), 40, -15);
        Dice dice = diceGO.AddComponent<Dice>();
        dice.soundEffects = sounds;
        dice.dice = new GameObject[5];
        // Five dice stand four units apart at x 0, 4, 8, 12 and 16; Die1 to Die3 start active and
        // Die4 and Die5 inactive.
        for (int i = 0; i < 5; i++) {
            dice.dice[i] = At(Obj("Die" + (i + 1), diceGO, false), i * 4, 0);
            dice.dice[i].AddComponent<Die>();
            dice.dice[i].AddComponent<LightweightHighlighter>();
            // Each die's face shows as the text of its TextMesh, which starts at 1.
            dice.dice[i].AddComponent<TextMesh>().text = "1";
            dice.dice[i].SetActive(i < 3);
        }

        // Placed just under the location deck at (90, 40); like a card slot it gets the card layer
        // and a collider, and it starts inactive.
        GameObject inset = At(Obj("BusLocationInset", board, false), 90, 30);
        inset.layer = CardsLayer;
        inset.AddComponent<BoxCollider>();
        BusLocationInset busInset = inset.AddComponent<BusLocationInset>();
        busInset.locationCardDictionary = locationDict;
        busInset.locationImage = Mesh("BusLocationImage", inset);
        busInset.busStatusImage = Mesh("BusStatusImage", inset);
        busInset.gameControl = gcGO;
        // The two bus state textures and the five location textures are loaded by name here.
        busInset.busStoppedTexture = Tex("BusStopped"); busInset.busMovingTexture = Tex("BusMoving");
        busInset.busDesert = Tex("Desert"); busInset.busForest = Tex("Forest"); busInset.busCity = Tex("City");
        busInset.busCliffs = Tex("Cliffs"); busInset.busNoLocation = Tex("NoLocation");
        inset.SetActive(false);

        GameObject effectAnims = Obj("CardEffectAnimations", board, false);
        CardEffectAnimations cea = effectAnims.AddComponent<CardEffectAnimations>();
        // The label starts inactive inside its panel; the panel itself is left as Obj made it.
        cea.effectLabel = Off(Label("CardEffectLabel", Obj("CardEffectPanel", effectAnims), ""));

        // ---- purchase board (the camera moves down to it) ----
        GameObject buyBoard = At(Obj("BuyBoard", null, false), 0, -200);
        GameObject market = At(Obj("Market", buyBoard, false), 0, 0);
        market.AddComponent<BoxCollider>();   // purchases are taken back by dropping them here
        AvailableForPurchaseDeck afp = market.AddComponent<AvailableForPurchaseDeck>();
        afp.conversationCardDictionary = convDict;
        afp.gameControlGO = gcGO;
        int[] perCost = new int[10];          // slots by cost 0..8, and the Discard Three pile (card 30)
        // Counts conversation cards per cost by walking the dictionary's children: Card30 goes to
        // index 9 whatever its cost, every other card to its cost, which must lie between 0 and 8
        // or the index falls outside the array. Example: three cost-2 cards make perCost[2] = 3.
        for (int i = 0; i < convCount; i++) {
            Transform card = convDict.transform.GetChild(i);
            perCost[card.name == "Card30" ? 9 : card.GetComponent<ConversationCard>().cost]++;
        }
        string[] costNames = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "DiscardThree" };
        GameObject[] costDecks = new GameObject[10];
        // Ten subdecks stand ten units apart along x; only index 9 gets DiscardThreeSubdeck.
        // Math.Max keeps at least one slot, so a cost with no cards still gets a deck: perCost[7]
        // = 0 builds SevenCostCards with the single slot SevenCostCard1.
        for (int i = 0; i < 10; i++) {
            Type deckType = i == 9 ? typeof(DiscardThreeSubdeck) : typeof(CardsAvailableSubdeck);
            Deck sub = MakeDeck(deckType, costNames[i] + "CostCards", market, i * 10, 0, Math.Max(1, perCost[i]), typeof(AvailableForPurchaseCard), convDict, DeckCard.CardType.Conversation);
            foreach (GameObject c in sub.cards) c.AddComponent<LightweightHighlighter>();
            costDecks[i] = sub.gameObject;
        }
        // The cost decks reach the market component in index order, zero to eight, then Discard
        // Three.
        afp.zeroCostCards = costDecks[0]; afp.oneCostCards = costDecks[1]; afp.twoCostCards = costDecks[2];
        afp.threeCostCards = costDecks[3]; afp.fourCostCards = costDecks[4]; afp.fiveCostCards = costDecks[5];
        afp.sixCostCards = costDecks[6]; afp.sevenCostCards = costDecks[7]; afp.eightCostCards = costDecks[8];
        afp.discardThreeCostCards = costDecks[9];
        // Cards are bought by dropping them on the purchased cards.
        Deck purchased = MakeDeck<PurchasedCardsDeck>("PurchasedCards", buyBoard, 0, -30, 10, typeof(PurchasedCard), convDict, DeckCard.CardType.Conversation);
        purchased.gameObject.AddComponent<BoxCollider>();
        // A copy of the hand shown on the purchase board, saved as the previous hand.
        Deck previousHand = MakeDeck<PreviousHandDeck>("PreviousHand", buyBoard, 0, -50, 10, typeof(DeckCard), convDict, DeckCard.CardType.Conversation);
        // The purchase board counters share the main column's x and spacing, but held, killed and
        // escaped stand at 20, 10 and 0, while the main board has held, escaped and killed there.
        gc.buyBoardHeldHostagesCounter = CounterObj("BuyBoardHeldHostagesCounter", buyBoard, -40, 20);
        gc.buyBoardKilledHostagesCounter = CounterObj("BuyBoardKilledHostagesCounter", buyBoard, -40, 10);
        gc.buyBoardEscapedHostagesCounter = CounterObj("BuyBoardEscapedHostagesCounter", buyBoard, -40, 0);
        gc.buyBoardThreatCounter = CounterObj("BuyBoardThreatCounter", buyBoard, -40, 30);
        gc.buyBoardConversationPointCounter = CounterObj("BuyBoardConversationCounter", buyBoard, -40, -10);

        // ---- deck links ----
        masterTerror.childDeck = terrorDeck.gameObject;
        masterPivotal.childDeck = terrorDeck.gameObject;
        masterStockholm.childDeck = terrorDeck.gameObject;
        masterOnTheMove.childDeck = terrorDeck.gameObject;
        masterVillain.childDeck = villainDeck.gameObject;
        masterSecond.childDeck = villainDeck.gameObject;
        masterMajor.childDeck = majorDeck.gameObject;
        masterEscape.childDeck = escapeDeck.gameObject;
        masterConv.childDeck = hand.gameObject;
        masterLocation.childDeck = locationDeck.gameObject;
        locationDeck.childDeck = locationDiscards.gameObject;
        terrorDeck.childDeck = terrorDiscards.gameObject;
        discardsPlaceholder.childDeck = terrorDiscards.gameObject;
        reorderDeck.childDeck = terrorDeck.gameObject;
        // Captured or eliminated abductors and conceded or dropped demands leave the game.
        villainDeck.childDeck = removedVillains.gameObject;
        majorDeck.childDeck = removedMajor.gameObject;
        escapeDeck.childDeck = removedEscape.gameObject;
        terrorDemands.childDeck = removedTerrorDemand.gameObject;
        // PlayArea links to the market object carrying AvailableForPurchaseDeck, not to one of the
        // cost subdecks.
        played.childDeck = market;
        purchased.childDeck = hand.gameObject;

        // The previous-hand deck is stored as both leftoverCardsDeck and buyBoardPlayerHand, and
        // removedCardsDeck gets the conversation pile only.
        gc.masterTerrorDeck = masterTerror.gameObject; gc.masterPivotalEventDeck = masterPivotal.gameObject;
        gc.masterVillainDeck = masterVillain.gameObject; gc.masterMajorDemandDeck = masterMajor.gameObject;
        gc.masterEscapeDemandDeck = masterEscape.gameObject; gc.masterConversationDeck = masterConv.gameObject;
        gc.masterSecondInCommandDeck = masterSecond.gameObject; gc.masterStockholmSyndromeDeck = masterStockholm.gameObject;
        gc.masterHesOnTheMoveDeck = masterOnTheMove.gameObject; gc.masterLocationDeck = masterLocation.gameObject;
        gc.playedCardsDeck = played.gameObject; gc.playerHandGO = hand.gameObject; gc.dice = diceGO;
        gc.majorDemandDeck = majorDeck.gameObject; gc.escapeDemandDeck = escapeDeck.gameObject;
        gc.terrorDemandsDeck = terrorDemands.gameObject; gc.purchasedCardsDeck = purchased.gameObject;
        gc.availableCardsDeck = market; gc.leftoverCardsDeck = previousHand.gameObject;
        gc.buyBoardPlayerHand = previousHand.gameObject; gc.terrorDeck = terrorDeck.gameObject;
        gc.terrorDiscards = terrorDiscards.gameObject; gc.villainDeck = villainDeck.gameObject;
        gc.removedCardsDeck = removedConv.gameObject; gc.terrorDiscardsPlaceholder = discardsPlaceholder.gameObject;
        gc.reorderDeck = reorderDeck.gameObject; gc.locationDeck = locationDeck.gameObject;
        gc.locationDiscards = locationDiscards.gameObject; gc.busLocationInset = inset; gc.cardEffectAnims = effectAnims;

        // ---- buttons of the board (LayoutManager hands them out) and the button panel ----
        GameObject hud = Obj("HUD", null);
        // EndConversation and PurchaseCards are coroutines started on gc, so they run on the
        // GameControl object; the expanded panel wires the same two calls with the same arguments.
        GameObject endConv = Btn("EndConversationButton", hud, () => gc.StartCoroutine(gc.EndConversation(false, false, -1)));
        // The buy button starts inactive.
        GameObject buyCards = Off(Btn("BuyConversationCardsButton", hud, () => gc.StartCoroutine(gc.PurchaseCards(true))));
        // This Btn form adds the component of the given type and hands it to the handler, which is
        // how ViewMarketButton receives the press.
        ViewMarketButton vmb = Btn<ViewMarketButton>("ViewMarketButton", hud, v => v.ButtonPressed());
        vmb.gameControl = gcGO;
        GameObject viewMarket = vmb.gameObject;
        gc.expandButtonPanelButton = Btn("ExpandButtonPanelButton", hud, () => buttonPanel.ExpandButtonPanel());
        Btn("SettingsButton", hud, () => gc.ShowSettingsDialog());
        GameObject expanded = Obj("ExpandedButtonPanel", hud);
        buttonPanel.expandedEndTurnButton = Btn("ExpandedEndConversationButton", expanded, () => gc.StartCoroutine(gc.EndConversation(false, false, -1)));
        buttonPanel.expandedBuyCardsButton = Btn("ExpandedBuyConversationCardsButton", expanded, () => gc.StartCoroutine(gc.PurchaseCards(true)));
        // Unlike the HUD button, which goes through ViewMarketButton, this one shrinks the panel
        // and then calls gc.ViewMarket directly.
        Btn("ExpandedViewMarketButton", expanded, () => { buttonPanel.ShrinkButtonPanel(); gc.ViewMarket(); });
        // The surrender button shrinks the panel before it passes the press on.
        SurrenderButton sb = Btn<SurrenderButton>("SurrenderButton", expanded, s => { buttonPanel.ShrinkButtonPanel(); s.ButtonPressed(); });
        sb.gameControl = gcGO;
        Btn("ExitGameButton", expanded, () => gc.ExitGame());
        Btn("ShrinkButtonPanelButton", expanded, () => buttonPanel.ShrinkButtonPanel());
        // The expanded panel starts hidden, with all its buttons inside it.
        expanded.SetActive(false);
        // ButtonPanel gets both the normal and the expanded buttons so it can switch between them.
        buttonPanel.endTurnButton = endConv; buttonPanel.viewMarketButton = viewMarket;
        buttonPanel.buyCardsButton = buyCards; buttonPanel.expandedButtonPanel = expanded;

        GameObject buyHud = Obj("BuyBoardHUD", null);
        // On the buy board, which ReturnToGame leaves with this button on and ReturnToGameButton off.
        GameObject purchaseCards = Btn("PurchaseCardsButton", buyHud, () => purchase.PurchaseCardsButtonPressed());
        // A child of the purchase button; its highlighter starts disabled.
        GameObject purchaseGlow = Pic("PurchaseCardsHighlighter", purchaseCards);
        purchaseGlow.AddComponent<RawImageHighlighter>().enabled = false;
        // The return button starts inactive.
        GameObject returnToGame = Off(Btn("ReturnToGameButton", buyHud, () => gc.ReturnToGame()));
        // Made with Obj under the buy HUD rather than with Dialog, so it hides and shows with that
        // HUD and not with the Dialogs root.
        GameObject zeroPanel = Obj("PurchaseAllZeroesDialog", buyHud);
        Label("PurchaseAllZeroesDialogText", zeroPanel, "Zero-cost cards are free: buy them all at once, or drag single cards onto the PurchasedCards.");
        BuyZeroCostCards bz = Btn<BuyZeroCostCards>("BuyAllZeroCostCardsButton", zeroPanel, z => z.ButtonPressed());
        bz.gameControl = gcGO;
        GameObject buyZeros = bz.gameObject;
        zeroPanel.SetActive(false);
        gc.purchaseAllZeroesDialog = zeroPanel;
        // LayoutManager gets the three main board buttons and the buy board's two buttons and
        // highlighter.
        layout.endConversationButton = endConv; layout.buyConversationCardsButton = buyCards;
        layout.viewMarketButton = viewMarket; layout.buyBoardPurchaseCardsButton = purchaseCards;
        layout.buyBoardReturnToGameButton = returnToGame; layout.buyBoardPurchaseCardsHighlighter = purchaseGlow;

        // Also under the buy HUD, so it only shows while that HUD is active.
        GameObject tenMax = Off(Obj("TenCardMaxInset", buyHud));
        Label("TenCardMaxInsetText", tenMax, "Your hand is full: 10 cards at most.");
        tenMax.AddComponent<TenCardMaxInset>().duration = 0.5f;
        gc.tenCardMaxInset = tenMax;
        // The purchase board's buttons are off screen while the camera is on the main board.
        camControl.cardPurchaseHud = buyHud;
        buyHud.SetActive(false);

        // ---- phase notices and stats ----
        GameObject stats = Dialog("ConversationStatsDialog", null);
        SingleGameStatsDialog sgs = stats.AddComponent<SingleGameStatsDialog>();
        sgs.conversationNumberTextfield = Label("ConversationStatsTitle", stats, "");
        sgs.rollsTextfield = Label("ConversationStatsRolls", stats, "");
        sgs.successesTextfield = Label("ConversationStatsSuccesses", stats, "");
        sgs.ratingTextfield = Label("ConversationStatsRating", stats, "");
        sgs.effectAudio = sounds;
        Label("ConversationStatsHint", stats, "Tap to continue.");
        gc.playerStatsDialog = stats;
        GameObject terrorPhase = Dialog("TerrorPhaseNotify", null);
        TerrorPhaseNotify tpn = terrorPhase.AddComponent<TerrorPhaseNotify>();
        tpn.textfield = Label("TerrorPhaseNotifyText", terrorPhase, "");
        tpn.effectAudio = sounds;
        gc.terrorPhaseNotify = terrorPhase;
        // An empty text, unlike null, still makes the PurchasePhaseNotifyText label, just with no
        // words in it.
        GameObject purchasePhase = Dialog("PurchasePhaseNotify", "");
        purchasePhase.AddComponent<PurchasePhaseNotify>();
        gc.purchasePhaseNotify = purchasePhase;

        // ---- setup dialogs ----
        GameObject privacy = Dialog("PrivacyPolicyDialog", "Privacy policy\n\nThis game collects no personal data. Settings, statistics, trophies and the saved game stay on this device.");
        Btn("PrivacyPolicyDialogOkButton", privacy, () => privacy.SetActive(false));
        gc.privacyPolicyDialog = privacy;
        // With null text, Dialog adds no label, so the OK button comes first, then the image and
        // the text area.
        VillainIntroductionDialog intro = Notify<VillainIntroductionDialog>("VillainIntroductionDialog", null);
        intro.imageArea = Pic("VillainIntroductionImage", intro.gameObject);
        intro.textArea = Label("VillainIntroductionText", intro.gameObject, "");
        intro.effectsAudio = sounds;
        intro.arkayneTexture = Tex("Arkayne"); intro.donnaTexture = Tex("Donna"); intro.quinnTexture = Tex("Quinn");
        intro.connorTexture = Tex("Connor"); intro.rolphTexture = Tex("Rolph"); intro.dolphTexture = Tex("Dolph");
        intro.ltJacksonTexture = Tex("Jackson"); intro.gonzaloTexture = Tex("Gonzalo");
        gc.villainIntroductionDialog = intro.gameObject;
        // Given a title, so its first child is the Special Rules label, before the OK button,
        // image and text area.
        VillainSpecialRulesDialog rules = Notify<VillainSpecialRulesDialog>("VillainSpecialRulesDialog", "Special Rules");
        rules.imageArea = Pic("VillainSpecialRulesImage", rules.gameObject);
        rules.textArea = Label("VillainSpecialRulesText", rules.gameObject, "");
        // The rules dialog reuses the introduction's eight textures rather than loading them
        // again.
        rules.arkayneTexture = intro.arkayneTexture; rules.donnaTexture = intro.donnaTexture; rules.quinnTexture = intro.quinnTexture;
        rules.connorTexture = intro.connorTexture; rules.rolphTexture = intro.rolphTexture; rules.dolphTexture = intro.dolphTexture;
        rules.ltJacksonTexture = intro.ltJacksonTexture; rules.gonzaloTexture = intro.gonzaloTexture;
        gc.villainSpecialRulesDialog = rules.gameObject;
        // Three buttons, each calling its own handler on the difficulty dialog.
        GameObject jackson = Dialog("LtJacksonDifficultyDialog", "Lt. Jackson: choose the difficulty.\nEasy: 2, Normal: 3, Hard: 4 Stockholm Syndrome cards in the terror deck.");
        LtJacksonDifficultySelectDialog ljd = jackson.AddComponent<LtJacksonDifficultySelectDialog>();
        Btn("LtJacksonEasyButton", jackson, () => ljd.EasyButtonPressed());
        Btn("LtJacksonNormalButton", jackson, () => ljd.NormalButtonPressed());
        Btn("LtJacksonHardButton", jackson, () => ljd.HardButtonPressed());
        gc.ltJacksonDifficultySelectionDialog = jackson;
        // Three choices, each calling its own handler on the mode dialog.
        GameObject mode = Dialog("TutorialModeSelectDialog", "Would you like advice while you play?\nRules: the rules explained step by step, and play advice.\nGameplay: play advice only.");
        TutorialModeSelectDialog tms = mode.AddComponent<TutorialModeSelectDialog>();
        Btn("TutorialRulesButton", mode, () => tms.RulesButtonPressed());
        Btn("TutorialGameplayButton", mode, () => tms.GameplayButtonPressed());
        Btn("NoTutorialButton", mode, () => tms.NoTutorialButtonPressed());
        gc.tutorialModeSelectDialog = mode;
        GameObject review = Dialog("TutorialReviewMaterialDialog", "You have finished lessons before. Review the basics again, or only see new lessons?");
        TutorialReviewMaterialDialog trm = review.AddComponent<TutorialReviewMaterialDialog>();
        Btn("TutorialReviewBasicsButton", review, () => trm.ReviewBasicsButtonPressed());
        Btn("TutorialNewLessonsButton", review, () => trm.NewLessonsButtonPressed());
        gc.tutorialReviewMaterialDialog = review;

        // ---- tutorial ----
        GameObject scriptedDialog = Dialog("TutorialScriptedDialog", null);
        scripted.tutorialDialog = scriptedDialog;
        scripted.tutorialText = Label("TutorialScriptedText", scriptedDialog, "");
        scripted.nextButton = Btn("TutorialNextButton", scriptedDialog, () => scripted.NextButtonPressed());
        scripted.prevButton = Btn("TutorialPrevButton", scriptedDialog, () => scripted.PrevButtonPressed());
        GameObject props = Obj("TutorialProps", board, false);
        // topVillainCard and topTerrorCard are whole decks, while the major and escape demand and
        // the pivotal event are each deck's first slot.
        scripted.topVillainCard = villainDeck.gameObject;
        scripted.topMajorDemandCard = majorDeck.cards[0];
        scripted.topEscapeDemandCard = escapeDeck.cards[0];
        scripted.heldHostagesCounter = gc.heldHostageCounter; scripted.killedHostagesCounter = gc.killedHostageCounter;
        scripted.savedHostagesCounter = gc.escapedHostageCounter; scripted.threatCounter = gc.threatCounter;
        scripted.pivotalEventCard = terrorDeck.cards[0];
        scripted.topTerrorCard = terrorDeck.gameObject;
        scripted.playerHand = hand.gameObject;
        scripted.convPointCounter = gc.conversationCounter;
        scripted.convCardDictionary = convDict;
        scripted.dice = diceGO;
        // The demo cards are meshes under the tutorial props on the board, animated at the same
        // speed as card slots.
        scripted.demoCard = Mesh("TutorialDemoCard", props);
        scripted.demoCard.AddComponent<ObjectAnimator>().positionSpeed = CardSpeed;
        scripted.minorExtractionCard = Mesh("TutorialMinorExtractionCard", props);
        scripted.minorExtractionCard.AddComponent<ObjectAnimator>().positionSpeed = CardSpeed;
        // Made by hand rather than by MakeDeck, this card has no collider and no card layer; its
        // id is looked up by its name in the conversation dictionary and movement is switched off.
        DeckCard minor = scripted.minorExtractionCard.AddComponent<DeckCard>();
        minor.cardDictionary = convDict;
        minor.cardId = convDict.GetComponent<CardDictionary>().GetCardIdForName("Minor extraction");
        minor.movementEnabled = false;
        // Each highlighter is a mesh with its own material and a LightweightHighlighter, under the
        // props object.
        scripted.playAreaHighlighter = Glow("PlayAreaHighlighter", props);
        scripted.playFaceDownAreaHighlighter = Glow("FaceDownAreaHighlighter", props);
        scripted.cardNoSuccess = Glow("CardNoSuccessHighlighter", props);
        scripted.cardOneSuccess = Glow("CardOneSuccessHighlighter", props);
        scripted.cardTwoSuccess = Glow("CardTwoSuccessHighlighter", props);
        scripted.cardCostHighlight = Glow("CardCostHighlighter", props);
        scripted.hostageReleaseHighlighter = Glow("HostageReleaseHighlighter", props);
        scripted.hostageKillHighlighter = Glow("HostageKillHighlighter", props);
        scripted.purchaseAreaHighlighter = Glow("PurchaseAreaHighlighter", props);
        scripted.previousHandHighlighter = Glow("PreviousHandHighlighter", props);
        scripted.buyScreenConvCounterHighlighter = Glow("BuyBoardConversationPointHighlighter", props);
        scripted.buyCardsButtonHighlighter = Glow("BuyCardsButtonHighlighter", props);
        scripted.majorDemandBenefitHighlighter = Glow("MajorDemandBenefitHighlighter", props);
        scripted.majorDemandPenaltyHighlighter = Glow("MajorDemandPenaltyHighlighter", props);
        scripted.escapeDemandBenefitHighlighter = Glow("EscapeDemandBenefitHighlighter", props);
        scripted.escapeDemandPenaltyHighlighter = Glow("EscapeDemandPenaltyHighlighter", props);
        scripted.availableForPurchaseDeck = market;
        scripted.buyZeroCostCardsButton = buyZeros;
        scripted.villainDeck = villainDeck.gameObject;

        // TutorialMain is given the cost decks for 0, 1, 2, 3 and 5 only.
        tutorialMain.convCardDictionary = convDict; tutorialMain.terrorCardDictionary = terrorDict;
        tutorialMain.escapeDemandCardDictionary = escapeDict; tutorialMain.playerHand = hand.gameObject;
        tutorialMain.terrorDeck = terrorDeck.gameObject; tutorialMain.threatCounter = gc.threatCounter;
        tutorialMain.majorDemandDeck = majorDeck.gameObject; tutorialMain.escapeDemandDeck = escapeDeck.gameObject;
        tutorialMain.terrorDemandDeck = terrorDemands.gameObject; tutorialMain.convCounter = gc.conversationCounter;
        tutorialMain.heldHostages = gc.heldHostageCounter; tutorialMain.rescuedHostages = gc.escapedHostageCounter;
        tutorialMain.killedHostages = gc.killedHostageCounter;
        tutorialMain.zeroPointMarketCards = costDecks[0]; tutorialMain.onePointMarketCards = costDecks[1];
        tutorialMain.twoPointMarketCards = costDecks[2]; tutorialMain.threePointMarketCards = costDecks[3];
        tutorialMain.fivePointMarketCards = costDecks[5];

        // Notify with null text: no title label, an OK button, then its own text area and card
        // image.
        TutorialAdviceDialog advice = Notify<TutorialAdviceDialog>("TutorialAdviceDialog", null);
        advice.textArea = Label("TutorialAdviceText", advice.gameObject, "");
        advice.recommendedCardImage = Pic("TutorialAdviceCardImage", advice.gameObject);
        advice.convCardDictionary = convDict; advice.terrorCardDictionary = terrorDict;
        advice.escapeDemandsCardDictionary = escapeDict; advice.majorDemandsCardDictionary = majorDict;
        advice.gameControlGO = gcGO; advice.convCounter = gc.conversationCounter;
        advice.phoneHangUpTexture = Tex("PhoneHangUp"); advice.purchaseCardsTexture = Tex("PurchaseCards");
        gc.tutorialDialog = advice.gameObject;
        TutorialCardPurchaseAdviceNotify purchaseAdvice = Notify<TutorialCardPurchaseAdviceNotify>("TutorialPurchaseAdviceDialog", null);
        purchaseAdvice.textArea = Label("TutorialPurchaseAdviceText", purchaseAdvice.gameObject, "");
        purchaseAdvice.recommendedCardImage = Pic("TutorialPurchaseAdviceCardImage", purchaseAdvice.gameObject);
        purchaseAdvice.convCardDictionary = convDict; purchaseAdvice.gameControlGO = gcGO;
        purchaseAdvice.buyZeroCostCardsButton = buyZeros; purchaseAdvice.availableForPurchase = market;
        // The notice locks and unlocks the purchase button through a PurchaseDialog of its own.
        LayoutManager adviceLayout = purchaseAdvice.gameObject.AddComponent<LayoutManager>();
        adviceLayout.buyBoardPurchaseCardsButton = purchaseCards;
        purchaseAdvice.gameObject.AddComponent<PurchaseDialog>();
        gc.tutorialCardPurchaseDialog = purchaseAdvice.gameObject;
        // Not stored on GameControl; it is reached only through the terror card and reveal demand
        // dialogs.
        GameObject demandAdvice = Dialog("TutorialDemandAdviceDialog", null);
        TutorialDemandAdviceNotify tdn = demandAdvice.AddComponent<TutorialDemandAdviceNotify>();
        tdn.textArea = Label("TutorialDemandAdviceText", demandAdvice, "");
        tdn.majorDemandCardDictionary = majorDict; tdn.escapeDemandCardDictionary = escapeDict; tdn.terrorCardDictionary = terrorDict;
        // The food advice goes only to the concede food question and the threat roll advice only
        // to the threat roll dialog.
        GameObject foodAdvice = Dialog("TutorialFoodDemandAdviceDialog", null);
        foodAdvice.AddComponent<TutorialFoodDemandAdviceDialog>().textArea = Label("TutorialFoodDemandAdviceText", foodAdvice, "");
        GameObject rollAdvice = Dialog("TutorialThreatRollAdviceDialog", null);
        rollAdvice.AddComponent<TutorialThreatResultAdviceDialog>().textArea = Label("TutorialThreatRollAdviceText", rollAdvice, "");

        // ---- card play dialogs ----
        GameObject threatRoll = Dialog("ThreatRollResultDialog", null);
        ThreatRollResultDialog trr = threatRoll.AddComponent<ThreatRollResultDialog>();
        trr.textField = Label("ThreatRollResultText", threatRoll, "");
        trr.image = Pic("ThreatRollResultImage", threatRoll);
        trr.conversationCardDictionary = convDict; trr.terrorCardDictionary = terrorDict; trr.escapeDemandDictionary = escapeDict;
        trr.playerHandGO = hand.gameObject; trr.dice = diceGO; trr.gameController = gcGO;
        // The reroll and convert buttons are kept on the dialog, while the OK button is only
        // wired.
        trr.rerollButton = Btn("ThreatRollRerollButton", threatRoll, () => trr.RerollButtonPressed());
        trr.convertPartialSuccessButton = Btn("ThreatRollConvertFourButton", threatRoll, () => trr.ConvertFourButtonPressed());
        Btn("ThreatRollOkButton", threatRoll, () => trr.OkButtonPressed());
        trr.tutorialThreatRollAdviceDialog = rollAdvice;
        // Six result rows, three for the normal table and three for the speedboat table; each
        // starts with its image and its highlighter disabled.
        trr.twoSuccessHighlighter = RowGlow("TwoSuccessRow", threatRoll);
        trr.oneSuccessHighlighter = RowGlow("OneSuccessRow", threatRoll);
        trr.noSuccessHighlighter = RowGlow("NoSuccessRow", threatRoll);
        trr.speedboatTwoSuccessHighlighter = RowGlow("SpeedboatTwoSuccessRow", threatRoll);
        trr.speedboatOneSuccessHighlighter = RowGlow("SpeedboatOneSuccessRow", threatRoll);
        trr.speedboatNoSuccessHighlighter = RowGlow("SpeedboatNoSuccessRow", threatRoll);
        gc.threatRollResultsDialog = threatRoll;

        GameObject selector = Dialog("EffectSelector", "Choose the effect.");
        EffectSelector es = selector.AddComponent<EffectSelector>();
        es.gameControl = gcGO; es.majorDemandCardDictionary = majorDict; es.escapeDemandCardDictionary = escapeDict;
        es.convUpTexture = Tex("ConvUp"); es.convUp6Texture = Tex("ConvUp6");
        es.hostageReleaseTexture = Tex("HostageRelease"); es.threatDownTexture = Tex("ThreatDown");
        es.buttonPanel = Obj("EffectOptions", selector);
        // EffectSelector.maxButtons sets how many option buttons exist; each starts inactive with
        // a label and an inactive icon as its first two children.
        es.buttons = new GameObject[EffectSelector.maxButtons];
        for (int i = 0; i < es.buttons.Length; i++) {
            // Each option calls ButtonPressed on its own EffectSelectorButton.
            GameObject b = Btn<EffectSelectorButton>("EffectOption" + (i + 1) + "Button", es.buttonPanel, e => e.ButtonPressed()).gameObject;
            Label("EffectOption" + (i + 1) + "Label", b, "");          // child 0: the text
            Off(Pic("EffectOption" + (i + 1) + "Icon", b));            // child 1: the icon
            es.buttons[i] = Off(b);
        }
        // The OK button lives in its own panel, kept on the selector.
        es.okButtonPanel = Obj("EffectSelectorOkPanel", selector);
        Btn("EffectSelectorOkButton", es.okButtonPanel, () => es.OkButtonPressed());
        gc.actionSelectorGO = selector;

        // Notify with null text; its own text and image follow the OK button.
        ShowTerrorCardDialog stc = Notify<ShowTerrorCardDialog>("ShowTerrorCardDialog", null);
        GameObject showTerror = stc.gameObject;
        stc.textField = Label("ShowTerrorCardText", showTerror, "");
        stc.image = Pic("ShowTerrorCardImage", showTerror);
        stc.terrorCardDictionary = terrorDict; stc.pivotalEventCardDictionary = pivotalDict;
        stc.gameController = gcGO; stc.tutorialDemandAdviceDialog = demandAdvice;
        gc.showTerrorCardDialog = showTerror;
        // The reveal dialog's text and image are made but not stored in any of its fields.
        RevealDemandDialog reveal = Notify<RevealDemandDialog>("RevealDemandDialog", null);
        Label("RevealDemandText", reveal.gameObject, "");
        Pic("RevealDemandImage", reveal.gameObject);
        reveal.majorDemandCardDictionary = majorDict; reveal.escapeDemandCardDictionary = escapeDict;
        reveal.tutorialDemandAdviceDialog = demandAdvice;
        gc.revealDemandDialog = reveal.gameObject;

        // Discard modes: the player drags cards from the hand onto the play area until the game
        // closes the dialog; the ones that may be left early have an exit button.
        gc.convertFoursDialog = Mode<ConvertFourDialog>("ConvertFourDialog", "Convert a 4: discard two cards from your hand onto the PlayArea.", d => d.ExitButtonPressed());
        gc.rerollDialog = Mode<RerollDialog>("RerollDialog", "Reroll: drag a reroll card from your hand onto the PlayArea.", d => d.ExitButtonPressed());
        gc.cancelKillsDialog = Mode<CancelKillsDialog>("CancelKillsDialog", "Hostages are about to be killed: drag a card that cancels the kills onto the PlayArea, or go on.", d => d.ExitButtonPressed());
        gc.dolphAngryDialog = Mode<DolphAngryDialog>("DolphAngryDialog", "Dolph is angry: discard three cards onto the PlayArea.", d => d.ExitButtonPressed());
        gc.dolphAngryStandDownDialog = Mode<DolphAngryStandDownDialog>("DolphAngryStandDownDialog", "Dolph stands down if you discard one card onto the PlayArea.", d => d.ExitButtonPressed());
        gc.screwThatDialog = Mode<ScrewThatDialog>("ScrewThatDialog", "Screw that: discard a card from your hand onto the PlayArea.", null);
        gc.notbuyingItDialog = Mode<NotBuyingItDialog>("NotBuyingItDialog", "Not buying it: discard a card from your hand onto the PlayArea.", null);
        gc.lastChanceDialog = Mode<LastChanceDialog>("LastChanceDialog", "Last chance: discard cards onto the PlayArea until 4 are left in your hand.", null);
        gc.companyDocumentsDialog = Mode<CompanyDocumentsDialog>("CompanyDocumentsDialog", "Company documents: discard two cards onto the PlayArea.", null);
        gc.completeDetourCardPurchaseDialog = Mode<FieldTacticsDetourPurchaseDialog>("DetourPurchaseDialog", "Field Tactics - Detour: discard three cards onto the PlayArea to complete the purchase.", null);
        gc.dontThinkAboutItDialog = Mode<DontEvenThinkAboutItDialog>("DontEvenThinkAboutItDialog", "Don't even think about it: drag a market card of cost 5 or more onto the PurchasedCards; it is removed from the game.", null);
        gc.makeYouWealthyDialog = Mode<MakeYouWealthyDialog>("MakeYouWealthyDialog", "I'll make you wealthy: drag one market card onto the PurchasedCards to take it for free.", null);
        // The three buy bonus dialogs share the DemandBuyBonusDialog type and differ only in name
        // and text.
        gc.demandFugitivesBuyBonusDialog = Mode<DemandBuyBonusDialog>("FugitivesBuyBonusDialog", "Release fugitives: buy two cards in this round to get the bonus.", null);
        gc.demandMediaCoverageBuyBonusDialog = Mode<DemandBuyBonusDialog>("MediaCoverageBuyBonusDialog", "Media coverage: drag one market card onto the PurchasedCards to take it for free.", null);
        gc.demandArmoredTruckBuyBonusDialog = Mode<DemandBuyBonusDialog>("ArmoredTruckBuyBonusDialog", "Armored truck: drag one market card onto the PurchasedCards to take it for free.", null);
        GameObject absolve = Mode<AbsolveJacksonDialog>("AbsolveJacksonDialog", "Evidence to absolve Jackson: discard two cards onto the PlayArea.", d => d.ExitButtonPressed());
        // Mode returns the object, so the component is fetched back to fill its two card images
        // and the two decks it reads.
        AbsolveJacksonDialog ajd = absolve.GetComponent<AbsolveJacksonDialog>();
        ajd.card1 = Pic("AbsolveJacksonCard1", absolve); ajd.card2 = Pic("AbsolveJacksonCard2", absolve);
        ajd.playedCardsDeck = played.gameObject; ajd.playerHand = hand.gameObject;
        gc.absolveJacksonDialog = absolve;
        gc.reorderDialog = Mode<ReorderRedCardsDialog>("ReorderRedCardsDialog", "Reorder the terror cards: drag one ReorderCard onto another to swap them, then exit.", d => d.ExitButtonPressed());

        // ---- questions ----
        ConfirmEndConversationDialog cec = YesNo<ConfirmEndConversationDialog>("ConfirmEndConversationDialog", "You still have playable cards. End the conversation?", d => d.YesButtonPressed(), d => d.NoButtonPressed());
        gc.confirmEndConversationDialog = cec.gameObject;
        gc.confirmEndPurchasesDialog = YesNo<ConfirmEndPurchasesDialog>("ConfirmEndPurchasesDialog", "You can still afford cards. Stop buying?", d => d.YesButtonPressed(), d => d.NoButtonPressed()).gameObject;
        // The surrender question goes to the surrender button, not to GameControl.
        sb.surrenderConfirmDialog = YesNo<ConfirmSurrenderDialog>("ConfirmSurrenderDialog", "Surrender? The abductor escapes and the game is lost.", d => d.YesButtonPressed(), d => d.NoButtonPressed()).gameObject;
        gc.forceBusToStopDialog = YesNo<ForceBusToStopDialog>("ForceBusToStopDialog", "Force Gonzalo's bus to stop?", d => d.YesButtonPressed(), d => d.NoButtonPressed()).gameObject;
        // The food question keeps the component to give it the food advice dialog.
        ConcedeFoodDialog food = YesNo<ConcedeFoodDialog>("ConcedeFoodDialog", "Concede the Food demand to keep the conversation going? You lose your last conversation card.", d => d.YesButtonPressed(), d => d.NoButtonPressed());
        food.tutorialFoodDemandAdviceDialog = foodAdvice;
        gc.concedeFoodDialog = food.gameObject;
        gc.rolphDrugsConvDecreaseNotify = YesNo<RolphDrugsConvDecreaseDialog>("RolphDrugsDialog", "Return the drugs: take the card back instead of spending a conversation point?", d => d.YesButtonPressed(), d => d.NoButtonPressed()).gameObject;
        gc.appRatingDialog = YesNo<AppReviewNagDialog>("AppRatingDialog", "Enjoying the game? Would you rate it?", d => d.YesButtonPressed(), d => d.NoButtonPressed()).gameObject;
        // An empty text label plus four buttons, each calling its own handler.
        GameObject parachute = Dialog("GoldenParachuteDialog", "");
        GoldenParachuteDialog gpd = parachute.AddComponent<GoldenParachuteDialog>();
        Btn("GoldenParachuteLessButton", parachute, () => gpd.LessButtonPressed());
        Btn("GoldenParachuteMoreButton", parachute, () => gpd.MoreButtonPressed());
        Btn("GoldenParachuteReleaseButton", parachute, () => gpd.ReleaseButtonPressed());
        Btn("GoldenParachuteCancelButton", parachute, () => gpd.CancelButtonPressed());
        gc.goldenParachuteDialog = parachute;
        // Only the discard button is kept on the dialog, together with the terror deck.
        GameObject timeOut = Dialog("TimeRunningOutDialog", "");
        TimeIsRunningOutDialog tro = timeOut.AddComponent<TimeIsRunningOutDialog>();
        tro.terrorDeck = terrorDeck.gameObject;
        Btn("TimeRunningOutKeepButton", timeOut, () => tro.KeepButtonPressed());
        tro.discardButton = Btn("TimeRunningOutDiscardButton", timeOut, () => tro.DiscardButtonPressed(), "");
        gc.timeRunningOutDialog = timeOut;
        // The secret passage dialog has its own text field and one OK button.
        GameObject secret = Dialog("SecretPassageDialog", null);
        SecretPassageDialog spd = secret.AddComponent<SecretPassageDialog>();
        spd.textField = Label("SecretPassageText", secret, "");
        spd.gameControlGO = gcGO;
        Btn("SecretPassageOkButton", secret, () => spd.ButtonPressed());
        gc.secretPassageDialog = secret;

        // ---- notices with a text of their own ----
        ConnorWarningNotify connor = Notify<ConnorWarningNotify>("ConnorWarningNotify", "");
        gc.connorWarningNotify = connor.gameObject;
        NumDiceChangeNotify numDice = Notify<NumDiceChangeNotify>("NumDiceChangeNotify", "");
        Pic("NumDiceChangeImage", numDice.gameObject);
        numDice.improveToTwoDiceTexture = Tex("TwoDice"); numDice.improveToThreeDiceTexture = Tex("ThreeDice");
        // The worsen-to-two texture reuses the improve-to-two one, so four fields hold three
        // textures.
        numDice.worsenToTwoDiceTexture = numDice.improveToTwoDiceTexture; numDice.worsenToOneDieTexture = Tex("OneDie");
        gc.numDiceChangeNotify = numDice.gameObject;
        gc.openBorderHostageResultsNotify = Notify<OpenBorderHostageResultsNotify>("OpenBorderResultsNotify", "").gameObject;
        gc.buyYouSomeTimeNotify = Notify<BuyYouMoreTimeNotify>("BuyYouMoreTimeNotify", "Buy you more time: demands cost less to concede during this conversation.").gameObject;
        // Built like a notice but by hand: its OK button is stored as exitButton and calls
        // CloseButtonPressed.
        GameObject busGO = Dialog("GonzaloBusNotify", "");
        GonzaloBusNotify bus = busGO.AddComponent<GonzaloBusNotify>();
        Pic("GonzaloBusImage", busGO);
        bus.locationCardDictionary = locationDict;
        bus.exitButton = Btn("GonzaloBusNotifyOkButton", busGO, () => bus.CloseButtonPressed());
        gc.gonzalosBusNotify = busGO;

        // Notices whose text the scene gave; the OK button closes each one.
        gc.threatDecreaseNotify = Note("ThreatAtZeroNotify", "The threat is already at 0, so each further decrease rescues a hostage instead.");
        gc.threatIncreaseNotify = Note("ThreatAtMaxNotify", "The threat is already at its maximum, so each further increase kills a hostage instead.");
        gc.killWithZeroHostageNotify = Note("NoHostagesToKillNotify", "There are no hostages left to kill: a red terror card is discarded instead.");
        gc.donnaKillNotify = Note("DonnaKillNotify", "Donna's special rule: two or more 1s were rolled, so a hostage is killed.");
        gc.donnaReleaseNotify = Note("DonnaReleaseNotify", "Donna's special rule: two or more 6s were rolled, so a hostage is released.");
        gc.quinnHostagesReleasedNotify = Note("QuinnHostagesReleasedNotify", "Every hostage is free: Edward Quinn surrenders.");
        gc.quinnKillNotify = Note("QuinnKillNotify", "Edward Quinn does not kill while his son gets care: the threat rises instead.");
        gc.quinnThreatAtMaxNotify = Note("QuinnThreatAtMaxNotify", "The threat reached its maximum: Edward Quinn loses control.");
        gc.noRedTerrorNotify = Note("NoRedTerrorNotify", "There are no red terror cards left to discard.");
        gc.abductorEliminatedNotify = Note("AbductorEliminatedNotify", "The abductor has been eliminated.");
        gc.secondInCommandKillNotify = Note("SecondInCommandKillNotify", "The Second in Command kills a hostage for each point of threat increase.");
        gc.secondInCommandCancelledKillNotify = Note("SecondInCommandCancelledKillNotify", "The Second in Command will not kill the last hostage.");
        gc.secondInCommandAppearanceNotify = Note("SecondInCommandAppearanceNotify", "The Second in Command takes over. All demands are cleared and every concession is void.");
        gc.goldenParachuteEffectNotify = Note("GoldenParachuteEffectNotify", "Golden Parachute: hostages are released for conversation points.");
        gc.goldenParachuteEffectCancelledNotify = Note("GoldenParachuteCancelledNotify", "Golden Parachute: not enough conversation points, nothing happens.");
        gc.waterEndsConvNotify = Note("WaterEndsConversationNotify", "Water: no successes, so the conversation is over at once.");
        // The three notices made with empty text here still get an empty text label.
        gc.rolphDrugsThreatIncreaseNotify = Note("RolphDrugsThreatNotify", "");
        gc.extendedSilenceNotify = Note("ExtendedSilenceNotify", "Extended silence: the conversation ends.");
        gc.reasonWithRolphNotify = Note("ReasonWithRolphNotify", "You can reason with Rolph: drop a card on his card to lower the threat by one.");
        gc.rejectReasonWithRolphNotify = Note("RejectReasonWithRolphNotify", "Rolph will not listen to reason now.");
        gc.dolphTakeoverNotify = Note("DolphTakeoverNotify", "");
        gc.tenureDemandExtraCardNotify = Note("TenureExtraCardNotify", "Tenure: you draw an extra card.");
        gc.informantDemandExtraCardNotify = Note("InformantExtraCardNotify", "Name the informant: you draw an extra card.");
        gc.fasterBusEffectNotify = Note("FasterBusNotify", "A faster bus: the bus moves on.");
        gc.fasterBusEffectCancelledNotify = Note("FasterBusCancelledNotify", "A faster bus: the effect is cancelled.");
        gc.hostageEscapeCancelledNotify = Note("HostageEscapeCancelledNotify", "Only hostages with Stockholm Syndrome are left: nobody escapes.");
        gc.ltJacksonWastedRescueNotify = Note("JacksonWastedRescueNotify", "The rescued hostage has Stockholm Syndrome and stays with Lt. Jackson.");
        gc.hostageEscapeCancelledToStockholmNotify = Note("HostageEscapeToStockholmNotify", "The escaping hostage turns to Lt. Jackson's side (Stockholm Syndrome).");
        gc.humanShieldNotify = Note("HumanShieldNotify", "Human shield: the abductor cannot be eliminated now.");
        gc.ltJacksonEliminateNotify = Note("JacksonEliminateNotify", "Lt. Jackson must be kept alive: he cannot be eliminated.");
        gc.gonzalosBusMovingNotify = Note("GonzaloBusMovingNotify", "Gonzalo's bus is moving: you lose one conversation point.");
        gc.gonzaloCantSpendConvPointsNotify = Note("GonzaloDesertNoPurchaseNotify", "The bus is crossing the desert: conversation points cannot be spent.");
        gc.gonzaloBusMovingInCityNotify = Note("GonzaloBusInCityNotify", "");
        gc.gonzaloBusMovingNearCliffsNotify = Note("GonzaloBusNearCliffsNotify", "The bus is moving near the cliffs.");
        gc.gonzaloBusMovingInForestNotify = Note("GonzaloBusInForestNotify", "The bus is moving through the forest: no face-down cards.");
        gc.maxConvNotify = Note("MaxConversationNotify", "Conversation points are at their maximum: no face-down cards.");
        gc.badRoadblockAttemptNotify = Note("BadRoadblockNotify", "A roadblock can only be played while the bus is moving.");
        gc.getRidOfChoppersConvDecreaseNotify = Note("GetRidOfChoppersNotify", "Get rid of the choppers: you lose one conversation point.");
        gc.gonzaloBusMovingCaptureCancelledNotify = Note("GonzaloCaptureCancelledNotify", "The bus is moving: Gonzalo cannot be captured now.");
        gc.secondInCommandEliminateNotify = Note("SecondInCommandEliminateNotify", "Eliminating the Second in Command counts for nothing.");
        gc.gonzaloBusMovingEliminateCancelledNotify = Note("GonzaloEliminateCancelledNotify", "The bus is moving: Gonzalo cannot be eliminated now.");
        gc.gonzaloOpenBorderRescuesNotify = Note("OpenBorderRescuesNotify", "The border is open: rescues wait until Gonzalo is eliminated.");
        gc.speedboatCaptureCancelledNotify = Note("SpeedboatCaptureCancelledNotify", "The speedboat is conceded: the abductor cannot be captured.");
        gc.fugitivesPenaltyNotify = Note("FugitivesPenaltyNotify", "Released fugitives: every threat increase is one higher.");
        gc.weaponsPenaltyNotify = Note("WeaponsPenaltyNotify", "Supply of weapons: the penalty applies.");
        gc.connorUnlockNotify = Note("ConnorUnlockNotify", "You have beaten Arkayne, Donna and Quinn: Connor is unlocked!");
        gc.foodUselessNotify = Note("FoodUselessNotify", "Conceding the Food demand would not help now.");
        gc.gonzaloTerrorDeckNotify = Note("GonzaloTerrorDeckNotify", "Gonzalo: two He's On The Move cards are shuffled into the terror deck.");
        gc.purchaseDetourNotify = Note("PurchaseDetourNotify", "Field Tactics - Detour costs no points, but three cards are discarded after the purchases.");
        gc.cancelledPurchaseDetourNotify = Note("CancelledDetourNotify", "Not enough cards to discard: the Detour purchase is taken back.");
        // These two are named dialogs but built as plain notices with one OK button.
        gc.gonzaloRefuelReminderDialog = Note("GonzaloRefuelReminderDialog", "Remember: the Refuel demand stops the bus.");
        gc.gonzaloBorderReminderDialog = Note("GonzaloBorderReminderDialog", "Remember: Gonzalo wins if the bus reaches the border.");
        gc.gonzaloDesertMaxConvNotify = Note("GonzaloDesertMaxConversationNotify", "In the desert the conversation points stop at 12: no face-down cards.");

        // ---- end of game, stats, trophies, settings ----
        GameOverDialog over = Notify<GameOverDialog>("GameOverDialog", "");
        Pic("GameOverImage", over.gameObject);
        over.gameControlGO = gcGO;
        // Won games share one texture for both villain sexes; every escape defeat shares the
        // generic defeat texture.
        over.gameWonMaleVillain = Tex("GameWon"); over.gameWonFemaleVillain = over.gameWonMaleVillain;
        over.gameWonSpeedboatBomb = Tex("SpeedboatBomb"); over.gameLostGeneric = Tex("GameLost");
        over.gameLostBusEscape = over.gameLostArmoredCarEscape = over.gameLostHelicopterEscape = over.gameLostGeneric;
        over.gameLostJetEscape = over.gameLostSecretPassageEscape = over.gameLostSpeedboatEscape = over.gameLostGeneric;
        over.gameLostGonzaloCliff = Tex("BusOverCliff"); over.gameLostGonzaloBorder = Tex("BusAtBorder");
        gc.gameOverDialog = over.gameObject;
        // The end-of-game statistics dialog is built by StatsDialog below.
        gc.endOfGameStatsDialog = StatsDialog();
        // With null text, the trophy display gets no label from Dialog.
        GameObject trophy = Dialog("TrophyDisplayDialog", null);
        AddTrophyDisplay(trophy, "TrophyDisplayDialogOkButton", null);
        GameObject gained = Dialog("TrophyAchievedNotify", "Trophy earned!");
        // 0.5 is the same duration given to the Stockholm counter and the ten-card inset.
        gained.AddComponent<TrophyAchievementNotify>().duration = 0.5f;
        achievements.trophyDialog = trophy;
        achievements.achievementGainedNotify = gained;
        achievements.achieveNotifyPause = 1f;
        // The settings dialog takes the music object kept at the start and the privacy dialog
        // built above.
        gc.settingsDialog = SettingsDialog(music, privacy);

        // ---- card selection panel (zoomed decks and card choices) ----
        GameObject panel = Dialog("CardSelectionPanel", null);
        CardSelectionPanel csp = panel.AddComponent<CardSelectionPanel>();
        csp.gameControl = gcGO;
        csp.titleText = Label("CardSelectionTitle", panel, "");
        // Sized from largestDeck, so every MakeDeck call must come before this line; a deck built
        // later with more slots would have cards without a panel slot.
        csp.cardSlots = new GameObject[largestDeck];
        for (int i = 0; i < largestDeck; i++) {
            // The copy is needed because the handler captures a variable: with i itself every slot
            // would call CardPressed with i's final value, largestDeck, and not its own index.
            int index = i;
            // Each slot is a button with a RawImage, a name label and a controller holding all
            // eight dictionaries that a zoomed deck or a choice can show.
            GameObject slot = Btn("SelectionCard" + (i + 1), panel, () => csp.CardPressed(index));
            slot.AddComponent<RawImage>();
            Label("SelectionCard" + (i + 1) + "Name", slot, "");
            CardSelectionCardController ctl = slot.AddComponent<CardSelectionCardController>();
            ctl.majorDemandsCardDictionary = majorDict; ctl.escapeDemandsCardDictionary = escapeDict;
            ctl.terrorCardDictionary = terrorDict; ctl.conversationCardDictionary = convDict;
            ctl.villainCardDictionary = villainDict; ctl.pivotalEventCardDictionary = pivotalDict;
            ctl.decideCardDictionary = decisionDict; ctl.locationCardDictionary = locationDict;
            // The slots start inactive.
            csp.cardSlots[i] = Off(slot);
        }
        // The exit button sits in its own panel, kept on the selection panel.
        csp.exitButtonPanel = Obj("CardSelectionExitPanel", panel);
        Btn("CardSelectionExitButton", csp.exitButtonPanel, () => csp.ExitButtonPressed());
        csp.concedeDemandButton = Btn("ConcedeDemandButton", panel, () => csp.ConcedeDemandButtonPressed());
        // The info panel starts inactive and holds a text label and an OK button.
        csp.infoPanel = Off(Obj("CardSelectionInfoPanel", panel));
        Label("CardSelectionInfoText", csp.infoPanel, "");
        Btn("CardSelectionInfoOkButton", csp.infoPanel, () => csp.InfoPanelOkPressed());
        gc.cardSelectionPanel = panel;

        // ---- save and restore ----
        save.mainCamera = cam; save.gameControlGO = gcGO; save.dice = diceGO;
        save.conversationCounter = gc.conversationCounter; save.threatCounter = gc.threatCounter;
        save.heldHostagesCounter = gc.heldHostageCounter; save.savedHostagesCounter = gc.escapedHostageCounter;
        save.killedHostagesCounter = gc.killedHostageCounter; save.buyBoardConversationCounter = gc.buyBoardConversationPointCounter;
        save.buyBoardThreatCounter = gc.buyBoardThreatCounter;
        save.masterConversationDeck = masterConv.gameObject; save.masterPivotalEventDeck = masterPivotal.gameObject;
        save.masterVillainDeck = masterVillain.gameObject; save.masterTerrorDeck = masterTerror.gameObject;
        save.masterMajorDemandDeck = masterMajor.gameObject; save.masterEscapeDemandDeck = masterEscape.gameObject;
        save.majorDemandDeck = majorDeck.gameObject; save.escapeDemandDeck = escapeDeck.gameObject;
        save.terrorDemandDeck = terrorDemands.gameObject; save.villainDeck = villainDeck.gameObject;
        save.terrorDeck = terrorDeck.gameObject; save.terrorDiscards = terrorDiscards.gameObject;
        save.playerHand = hand.gameObject; save.playedCards = played.gameObject;
        save.removedConvCards = removedConv.gameObject; save.removedMajorDemandCards = removedMajor.gameObject;
        save.removedEscapeDemandCards = removedEscape.gameObject; save.removedTerrorDemandCards = removedTerrorDemand.gameObject;
        save.cardsAvailableForPurchase = market; save.purchasedCardsDeck = purchased.gameObject;
        save.previousHandDeck = previousHand.gameObject; save.masterSecondInCommandDeck = masterSecond.gameObject;
        save.busLocationInset = inset; save.masterStockholmSyndromeDeck = masterStockholm.gameObject;
        save.masterOnTheMoveDeck = masterOnTheMove.gameObject; save.masterLocationDeck = masterLocation.gameObject;
        save.locationDeck = locationDeck.gameObject; save.locationDiscards = locationDiscards.gameObject;
    }

    // ---- parts ----

    /// <summary>A card dictionary object with its card children made from the card data.</summary>
    static GameObject Dict<T>(string name, GameObject parent, Action<GameObject> fill) where T : CardDictionary {
        // The component T is added before fill runs, so the dictionary component is already on the
        // object when its cards are created; the object itself is returned.
        GameObject go = Obj(name, parent, false);
        go.AddComponent<T>();
        fill(go);
        return go;
    }

    /// <summary>
    /// The card count is the number of children, so it is only right once the dictionary has been
    /// filled.
    /// </summary>
    static int Count(GameObject dictionary) {
        return dictionary.transform.childCount;
    }

    static Deck MakeDeck<T>(string name, GameObject parent, float x, float y, int slots, Type cardType, GameObject dict, DeckCard.CardType type) where T : Deck {
        // Forwards typeof(T); the cost subdecks call the non-generic form directly because their
        // deck type is chosen per index.
        return MakeDeck(typeof(T), name, parent, x, y, slots, cardType, dict, type);
    }

    /// <summary>
    /// A deck at (x, y) with its card slots: each slot is a hidden child with the deck's card
    /// component, an ObjectAnimator, a renderer with its own material and a collider on the
    /// "Cards" layer, so it can be tapped (zoom) and dragged.
    /// </summary>
    static Deck MakeDeck(Type deckType, string name, GameObject parent, float x, float y, int slots, Type cardType, GameObject dict, DeckCard.CardType type) {
        GameObject go = At(Obj(name, parent, false), x, y);
        // deckType must derive from Deck, or the cast fails.
        Deck deck = (Deck)go.AddComponent(deckType);
        deck.gameControlGO = gcGO;
        deck.soundEffects = sounds;
        deck.cardRemovedNotify = removedNotify;
        // The array has exactly slots entries; with slots 0 the deck gets no cards.
        deck.cards = new GameObject[slots];
        // Example: MasterTerrorDeck gives MasterTerrorCard1, RemovedConversationCards gives
        // RemovedConversationCard1, PlayerHand stays PlayerHand and gives PlayerHandCard1. Replace
        // is case-sensitive, so Discards keeps its lowercase cards.
        string prefix = name == "PlayArea" ? "Played" : name.Replace("Deck", "").Replace("Cards", "");
        for (int i = 0; i < slots; i++) {
            GameObject card = Mesh(prefix + "Card" + (i + 1), go);
            // Each slot steps 0.5 to the right and 0.1 toward negative z. Example: the third slot,
            // i = 2, sits at (1, 0, -0.2), nearer the camera at z -100 than the slots before it.
            card.transform.localPosition = new Vector3(i * 0.5f, 0, -0.1f * i);
            card.layer = CardsLayer;
            card.AddComponent<BoxCollider>();
            card.AddComponent<ObjectAnimator>().positionSpeed = CardSpeed;
            // cardType must derive from DeckCard, or the cast fails; the slot takes the deck's
            // dictionary and card type.
            DeckCard dc = (DeckCard)card.AddComponent(cardType);
            dc.cardDictionary = dict;
            dc.cardType = type;
            // Every slot starts hidden.
            deck.cards[i] = Off(card);
        }
        // Every deck counts toward the maximum, but the reset in Build discards what the master
        // and removed piles contributed.
        largestDeck = Math.Max(largestDeck, slots);
        return deck;
    }

    /// <summary>A board counter; its value shows on its TextMesh.</summary>
    static GameObject CounterObj(string name, GameObject parent, float x, float y) {
        // The counter starts with the text 0 and gets a highlighter but no collider.
        GameObject go = At(Obj(name, parent, false), x, y);
        go.AddComponent<TextMesh>().text = "0";
        go.AddComponent<Counter>();
        go.AddComponent<LightweightHighlighter>();
        return go;
    }

    /// <summary>A dialog under the Dialogs root, hidden; text, when given, is its first child.</summary>
    static GameObject Dialog(string name, string text) {
        // A null text adds no label, while an empty string adds one with no words; either way the
        // dialog is hidden last, after its label exists.
        GameObject go = Obj(name, dialogs);
        if (text != null) {
            Label(name + "Text", go, text);
        }
        go.SetActive(false);
        return go;
    }

    /// <summary>A notice: a dialog with a NotifyDialog (or subclass) and an OK button that closes it.</summary>
    static T Notify<T>(string name, string text) where T : NotifyDialog {
        // The handler captures this dialog's own component, so each OK button closes only its own
        // notice.
        GameObject go = Dialog(name, text);
        T notify = go.AddComponent<T>();
        Btn(name + "OkButton", go, () => notify.CloseButtonPressed());
        return notify;
    }

    /// <summary>
    /// A notice with the base NotifyDialog and no component of its own.
    /// </summary>
    static GameObject Note(string name, string text) {
        return Notify<NotifyDialog>(name, text).gameObject;
    }

    /// <summary>A discard-mode dialog; exit, when given, is wired to its exit button.</summary>
    static GameObject Mode<T>(string name, string text, Action<T> exit) where T : MonoBehaviour {
        // The exit handler receives the dialog's own component T.
        GameObject go = Dialog(name, text);
        T mode = go.AddComponent<T>();
        if (exit != null) {
            Btn(name + "ExitButton", go, () => exit(mode));
        }
        return go;
    }

    /// <summary>A yes/no question dialog.</summary>
    static T YesNo<T>(string name, string text, Action<T> yes, Action<T> no) where T : MonoBehaviour {
        // Both buttons call their handler with the dialog's own component, which is also returned.
        GameObject go = Dialog(name, text);
        T dialog = go.AddComponent<T>();
        Btn(name + "YesButton", go, () => yes(dialog));
        Btn(name + "NoButton", go, () => no(dialog));
        return dialog;
    }

    static GameObject StatsDialog() {
        // A statistics dialog with no title label, filled by AddStats.
        GameObject d = Dialog("NegotiatorStatsDialog", null);
        AddStats(d);
        return d;
    }

    /// <summary>The in-game settings; turning the tutorial back on offers a new game.</summary>
    static GameObject SettingsDialog(GameObject music, GameObject privacy) {
        // Built from AddSettings with the music and the shared sounds; the tutorial reenable
        // question is made with YesNo, so it lies under the Dialogs root rather than inside the
        // settings dialog.
        GameObject d = Dialog("SettingsDialog", null);
        Settings s = AddSettings(d, music, sounds);
        s.privacyDialog = privacy;
        s.tutorialReenableDialog = YesNo<TutorialReenableDialog>("TutorialReenableDialog", "The tutorial is on again. Start a new tutorial game now?", d => d.YesButtonPressed(), d => d.NoButtonPressed()).gameObject;
        return d;
    }

    // ---- small object helpers ----

    static GameObject At(GameObject go, float x, float y) {
        // Sets the local position and forces z to 0; the object is returned for chaining.
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Hides the object and returns it, so creation and hiding fit in one expression.
    /// </summary>
    static GameObject Off(GameObject go) {
        go.SetActive(false);
        return go;
    }

    /// <summary>A result row of the threat roll dialog, lit by its RawImageHighlighter.</summary>
    static GameObject RowGlow(string name, GameObject parent) {
        // Both the RawImage and the highlighter start disabled, so the row shows nothing until it
        // is lit.
        GameObject go = Pic(name, parent);
        go.GetComponent<RawImage>().enabled = false;
        go.AddComponent<RawImageHighlighter>().enabled = false;
        return go;
    }

    /// <summary>A board object drawn by a renderer with a material of its own.</summary>
    static GameObject Mesh(string name, GameObject parent) {
        GameObject go = Obj(name, parent, false);
        // A new material is made for every object and assigned as its shared material, so no two
        // objects built here share one, and each carries its object's name.
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = name };
        return go;
    }

    /// <summary>A tutorial highlight on the board.</summary>
    static GameObject Glow(string name, GameObject parent) {
        // A Mesh with a LightweightHighlighter added.
        GameObject go = Mesh(name, parent);
        go.AddComponent<LightweightHighlighter>();
        return go;
    }
}
