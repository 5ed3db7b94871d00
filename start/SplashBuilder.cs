/*
 * Builds the Splash scene from code. Build makes each root object, adds its components, and fills
 * their fields with references to objects it has just made, so the menus, dialogs and intro can
 * reach each other without lookups by hand. The private helpers build the repeated parts (villain
 * panels, expansion store panels, the stats, settings and trophy dialogs, intro pieces) and return
 * objects that Build then hands to MainControl and SplashLayoutManager. The order matters:
 * buttonAudio is set before the first button is made, and the store panels and trophy detail
 * dialog exist before the objects that point to them. Menus and dialogs start inactive, to be
 * shown by the scene's own scripts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;
using Lean.Touch;

/// <summary>
/// Builds the "Splash" scene in code: the objects that the main menu, villain selection, settings,
/// stats, trophies, credits and store code reach through fields, GameObject.Find and GetComponent,
/// with their components, field values, active states and button handlers.
/// </summary>
public static class SplashBuilder {

    public static void Build() {
        // Kept across scenes by GameSettings itself, which also removes a second copy.
        GameObject gameSettings = Obj("GameSettings", null, false);
        // The Splash scene plays its intro in the normal way.
        gameSettings.AddComponent<GameSettings>().introLaunchType = GameSettings.IntroLaunchTypes.Normal;

        // MainControl, MainStartButton, BackButton and SplashLayoutManager share this one object,
        // so handlers can reach them through GetComponent on mainControlGO.
        GameObject mainControlGO = Obj("MainControl", null, false);
        MainControl mc = mainControlGO.AddComponent<MainControl>();
        mainControlGO.AddComponent<MainStartButton>();
        mainControlGO.AddComponent<BackButton>();
        SplashLayoutManager layout = mainControlGO.AddComponent<SplashLayoutManager>();

        // Audio: music, effects and the button click source.
        GameObject music = MusicObject();
        GameObject effects = SoundObject("SoundAudio");
        // This must run before any Btn call, because Btn reads the SoundAudio component of
        // buttonAudio when it wires the click sound. The field is static, so buttons made later
        // use whatever object it holds then.
        buttonAudio = SoundObject("ButtonAudio");

        // Store: the billing stand-in answers unpaid, so purchases end in the error dialog.
        GameObject purchaserGO = Obj("Purchaser", null, false);
        Purchaser purchaser = purchaserGO.AddComponent<Purchaser>();
        // A root UI object, so the Purchaser can show it whatever screen is open; its OK button
        // closes it through NotifyDialog.
        GameObject errorDialog = Obj("PurchaseErrorDialog", null);
        Label("PurchaseErrorText", errorDialog, "");
        NotifyDialog errorNotify = errorDialog.AddComponent<NotifyDialog>();
        Btn("PurchaseErrorOKButton", errorDialog, () => errorNotify.CloseButtonPressed(), "OK");
        errorDialog.SetActive(false);
        purchaser.errorDialog = errorDialog;
        // The store panels are made before the villain panels, because the four expansion villains
        // get panels 0 to 3. The Purchaser is given only panels 1 to 3; panel 0 is reached only
        // through Connor's buy button.
        GameObject[] purchasePanels = new GameObject[4];
        string[] products = { Purchaser.expansion1, Purchaser.expansion2, Purchaser.expansion3, Purchaser.expansion4 };
        // Pairs the names with the products by index: for i = 0 the panel is
        // Expansion1PurchasePanel and sells Purchaser.expansion1.
        for (int i = 0; i < 4; i++) {
            purchasePanels[i] = PurchasePanel("Expansion" + (i + 1), products[i], purchaserGO);
        }
        purchaser.expansion2PurchasePanel = purchasePanels[1];
        purchaser.expansion3PurchasePanel = purchasePanels[2];
        purchaser.expansion4PurchasePanel = purchasePanels[3];

        GameObject reporter = Obj("Reporter", null, false);
        reporter.AddComponent<Reporter>();
        reporter.AddComponent<ReporterGUI>();

        // Intro: 3D pieces shown one by one by StartScreen, hidden until their turn.
        GameObject mainScreen = Obj("MainScreen", null, false);
        StartScreen start = mainScreen.AddComponent<StartScreen>();
        // The third argument decides whether a MeshRenderer is added; the title fragments and the
        // banner get none.
        start.abductor = Piece("Abductor", mainScreen, true);
        start.negotiator = Piece("Negotiator", mainScreen, true);
        start.titleFragment1 = Piece("TitleFragment1", mainScreen, false);
        start.titleFragment2 = Piece("TitleFragment2", mainScreen, false);
        start.titleFragment3 = Piece("TitleFragment3", mainScreen, false);
        start.fateBanner = Piece("FateBanner", mainScreen, false);
        start.logo = Piece("Logo", mainScreen, true);
        start.musicAudio = music;

        // Main menu, faded in at the end of the intro.
        GameObject mainUI = Obj("MainUI", null);
        mainUI.AddComponent<CanvasGroup>();
        // MainStartButton is looked up at press time, not captured when the button is made.
        GameObject startButton = Btn("StartButton", mainUI, () => mainControlGO.GetComponent<MainStartButton>().ButtonPressed(), "Start");
        GameObject resumeButton = Btn("ResumeButton", mainUI, () => mc.ResumeGame(), "Resume");
        Btn("SettingsButton", mainUI, () => mc.ShowSettings(), "Settings");
        Btn("TrophiesButton", mainUI, () => mc.ShowTrophyCase(), "Trophies");
        Btn("CreditsButton", mainUI, () => mc.ShowCredits(), "Credits");
        GameObject restoreButton = Btn("RestorePurchasesButton", mainUI, () => purchaser.RestorePurchases(), "Restore Purchases");
        // The menu starts hidden; StartScreen gets it through start.mainUI to show it after the
        // intro.
        mainUI.SetActive(false);
        start.mainUI = mainUI;

        // Villain selection: header with Back, the swipeable carousel of villain panels, footer.
        GameObject header = Obj("VillainSelectionHeader", null);
        header.AddComponent<CanvasGroup>();
        Label("VillainSelectionTitle", header, "Choose Your Opponent");
        GameObject backButton = Btn("BackButton", header, () => mainControlGO.GetComponent<BackButton>().ButtonPressed(), "Back");
        header.SetActive(false);
        GameObject selection = Obj("VillainSelection", null);
        selection.AddComponent<CanvasGroup>();
        // Made without a RectTransform; its panels are placed by localPosition in VillainPanel.
        GameObject carousel = Obj("VillainCarousel", selection, false);
        carousel.AddComponent<Rigidbody>();
        carousel.AddComponent<BoxCollider>();
        carousel.AddComponent<VillainPanelSwipe>();
        // The call order sets each panel's slot: Arkayne sits at x 0, Donna at 600, Quinn at 1200,
        // and so on to Gonzalo at 3600. The three base villains get no store panel.
        VillainPanel(carousel, GameSettings.VillainIds.Arkayne, "Arkayne", "Arkayne", mainControlGO, null);
        VillainPanel(carousel, GameSettings.VillainIds.Donna, "Donna", "Donna", mainControlGO, null);
        VillainPanel(carousel, GameSettings.VillainIds.Quinn, "Quinn", "Quinn", mainControlGO, null);
        VillainPanel(carousel, GameSettings.VillainIds.Connor, "Connor", "Connor", mainControlGO, purchasePanels[0]);
        VillainPanel(carousel, GameSettings.VillainIds.Rolph, "Rolph", "Rolph & Dolph", mainControlGO, purchasePanels[1]);
        VillainPanel(carousel, GameSettings.VillainIds.Jackson, "Jackson", "Lt. Jackson", mainControlGO, purchasePanels[2]);
        VillainPanel(carousel, GameSettings.VillainIds.Gonzalo, "Gonzalo", "Gonzalo", mainControlGO, purchasePanels[3]);
        // A child of the selection screen, so it can show only while that screen is active; OK
        // just deactivates it.
        GameObject advice = Obj("NewPlayerAdvicePanel", selection);
        advice.AddComponent<CanvasGroup>();
        Label("NewPlayerAdviceText", advice, "New negotiator? Start against Arkayne, and keep the tutorial on in Settings.");
        Btn("CloseAdviceButton", advice, () => advice.SetActive(false), "OK");
        advice.SetActive(false);
        selection.SetActive(false);
        GameObject footer = Obj("VillainSelectionFooter", null);
        footer.AddComponent<CanvasGroup>();
        Label("VillainSelectionHint", footer, "Swipe to see every villain");
        footer.SetActive(false);

        // Expansion choice before a new game (only for players who own expansions).
        GameObject expansions = Obj("SelectExpansionDialog", null);
        expansions.AddComponent<CanvasGroup>();
        SelectExpansionDialog sel = expansions.AddComponent<SelectExpansionDialog>();
        sel.selectExpansionsDialog = expansions;
        Label("SelectExpansionHeader", expansions, "Select Expansions");
        // For each expansion, a panel with a label and a button whose ExpansionEnabledButton takes
        // the press; only the button objects are kept for the dialog.
        GameObject[] expPanels = new GameObject[4], expButtons = new GameObject[4];
        for (int i = 0; i < 4; i++) {
            string n = "Expansion" + (i + 1);
            expPanels[i] = Obj(n + "Panel", expansions);
            Label(n + "Text", expPanels[i], "Expansion " + (i + 1));
            expButtons[i] = Btn<ExpansionEnabledButton>(n + "Button", expPanels[i], e => e.ButtonPressed()).gameObject;
        }
        sel.expansion1Panel = expPanels[0]; sel.expansion1Button = expButtons[0];
        sel.expansion2Panel = expPanels[1]; sel.expansion2Button = expButtons[1];
        sel.expansion3Panel = expPanels[2]; sel.expansion3Button = expButtons[2];
        sel.expansion4Panel = expPanels[3]; sel.expansion4Button = expButtons[3];
        // The dialog keeps this button as its start button.
        sel.startButton = Btn("ExpansionsOKButton", expansions, () => sel.OKButtonPressed(), "Start");
        expansions.SetActive(false);

        GameObject wait = Obj("PleaseWaitDialog", null);
        wait.AddComponent<CanvasGroup>();
        PleaseWaitDialog pw = wait.AddComponent<PleaseWaitDialog>();
        pw.arkayneTexture = Tex("Arkayne"); pw.donnaTexture = Tex("Donna"); pw.quinnTexture = Tex("Quinn");
        pw.connorTexture = Tex("Connor"); pw.rolphTexture = Tex("Rolph"); pw.jacksonTexture = Tex("Jackson");
        pw.gonzaloTexture = Tex("Gonzalo");
        pw.villainImage = Pic("PleaseWaitImage", wait);
        pw.textField = Label("PleaseWaitText", wait, "");
        wait.SetActive(false);

        // Each helper returns its root already inactive.
        GameObject stats = StatsDialog();
        GameObject settings = SettingsDialog(music, effects);
        GameObject trophyCase = TrophyCase();

        // Credits: the close button hides them; MainControl then fades the main menu back in.
        GameObject credits = Obj("CreditsScreen", null);
        Label("CreditsText", credits, "Credits\nGame design, art, music and programming by the original development team.\nThank you for playing!");
        Btn("CloseCreditsButton", credits, () => credits.SetActive(false), "Close");
        credits.SetActive(false);

        // All fields are set after every object exists, so MainControl never sees a null from this
        // scene.
        mc.mainScreenUI = mainUI;
        mc.villainSelectionScreen = selection;
        mc.villainSelectionHeader = header;
        mc.villainSelectionFooter = footer;
        mc.selectExpansionDialog = expansions;
        mc.resumeButton = resumeButton;
        mc.startButton = startButton;
        mc.pleaseWaitDialog = wait;
        mc.mainScreen = mainScreen;
        mc.musicAudio = music;
        mc.endOfGameStatsDialog = stats;
        mc.settingsDialog = settings;
        mc.creditsScreen = credits;
        mc.newPlayerAdvicePanel = advice;
        mc.trophyCaseDialog = trophyCase;
        mc.backButton = backButton;
        mc.restorePurchasesButton = restoreButton;
        layout.negotatiatorStatsDialog = stats;
        layout.villainSelectionPanel = carousel;
    }

    /// <summary>One villain's panel; a villain of an expansion starts locked with a buy button.</summary>
    static void VillainPanel(GameObject carousel, GameSettings.VillainIds id, string n, string title, GameObject mainControlGO, GameObject purchasePanel) {
        // Made without a RectTransform, like the carousel it belongs to.
        GameObject panel = Obj(n + "Panel", carousel, false);
        // Side by side along the carousel, which a sideways swipe slides.
        panel.transform.localPosition = new Vector3(600 * (carousel.transform.childCount - 1), 0, 0);
        VillainSelectPanel vsp = panel.AddComponent<VillainSelectPanel>();
        vsp.villainId = id;
        Label(n + "Name", panel, title);
        // Both buttons carry the same villain id and the MainControl object, which their presses
        // use.
        VillainSelectButton vsb = Btn<VillainSelectButton>("Play" + n + "Button", panel, v => v.ButtonPressed(), "Play");
        vsb.mainControlGO = mainControlGO;
        vsb.villainId = id;
        GameObject play = vsb.gameObject;
        play.AddComponent<CanvasGroup>();
        VillainStatsButton vst = Btn<VillainStatsButton>(n + "StatsButton", panel, v => v.ButtonPressed(), "Stats");
        vst.mainControl = mainControlGO;
        vst.villainId = id;
        GameObject stats = vst.gameObject;
        vsp.playButton = play;
        vsp.statsButton = stats;
        // A base villain keeps its play and stats buttons showing and gets no lock or buy button.
        if (purchasePanel == null) {
            return;
        }
        vsp.lockIcon = Pic(n + "Lock", panel);
        vsp.lockIcon.GetComponent<RawImage>().texture = Tex("Lock");
        VillainPurchaseButton vpb = Btn<VillainPurchaseButton>("Buy" + n + "Button", panel, v => v.ButtonPressed(), "Buy Expansion");
        vpb.purchasePanel = purchasePanel;
        vpb.villainSelectPanel = panel;
        vpb.mainControl = mainControlGO;
        vpb.gameObject.AddComponent<CanvasGroup>();
        vsp.buyExpansionButton = vpb.gameObject;
        // An expansion villain starts locked: the lock and buy button show, while play and stats
        // stay hidden but stay on VillainSelectPanel for later.
        play.SetActive(false);
        stats.SetActive(false);
    }

    /// <summary>Store panel of one expansion: buy through the Purchaser, or close.</summary>
    static GameObject PurchasePanel(string n, string product, GameObject purchaser) {
        // A root object, not a child of the carousel, so it stays visible whichever villain panel
        // is in view.
        GameObject panel = Obj(n + "PurchasePanel", null);
        ExpansionPurchasePanel epp = panel.AddComponent<ExpansionPurchasePanel>();
        epp.purchaser = purchaser;
        epp.productId = product;
        Label(n + "PurchaseTitle", panel, "Unlock a new villain with " + n);
        epp.statusText = Label(n + "PurchaseStatus", panel, "");
        // The buy button object is kept on the panel as buyButton.
        epp.buyButton = Btn("Buy" + n + "Button", panel, () => epp.BuyButtonPressed(), "Buy");
        Btn("Close" + n + "Button", panel, () => epp.CloseButtonPressed(), "Close");
        panel.SetActive(false);
        return panel;
    }

    static GameObject StatsDialog() {
        GameObject d = Obj("StatsDialog", null);
        AddStats(d);
        d.SetActive(false);
        return d;
    }

    static GameObject SettingsDialog(GameObject music, GameObject effects) {
        GameObject d = Obj("SettingsDialog", null);
        Settings s = AddSettings(d, music, effects);
        // The privacy dialog is a child of the settings dialog, so closing settings hides it too;
        // it starts inactive.
        s.privacyDialog = Obj("PrivacyDialog", d);
        Label("PrivacyText", s.privacyDialog, "This game collects no personal data. Settings, stats and trophies stay on this device.");
        Btn("ClosePrivacyButton", s.privacyDialog, () => s.privacyDialog.SetActive(false), "Close");
        s.privacyDialog.SetActive(false);
        d.SetActive(false);
        return d;
    }

    /// <summary>Trophy case with one trophy button per achievement, and the trophy detail dialog.</summary>
    static GameObject TrophyCase() {
        // The detail dialog is made first, because every trophy button below gets a reference to
        // it.
        GameObject display = Obj("TrophyDisplayDialog", null);
        AddTrophyDisplay(display, "CloseTrophyButton", "Close");
        display.SetActive(false);

        GameObject d = Obj("TrophyCase", null);
        TrophyCase tc = d.AddComponent<TrophyCase>();
        tc.titleText = Label("TrophyCaseTitle", d, "Achievements");
        // One trophy button per value of the enum, in the order Enum.GetValues returns, and the
        // trophies array has one slot per value.
        Array all = Enum.GetValues(typeof(AchievementSystem.Achievements));
        tc.trophies = new GameObject[all.Length];
        string[] villains = { "Arkayne", "Donna", "Quinn", "Connor", "Rolph", "Jackson", "Gonzalo" };
        for (int i = 0; i < all.Length; i++) {
            AchievementSystem.Achievements a = (AchievementSystem.Achievements) all.GetValue(i);
            Achievement ach = Btn<Achievement>(a + "Trophy", d, x => x.AchievementButtonPressed());
            GameObject t = ach.gameObject;
            ach.achievement = a;
            // A value whose name starts with a villain's name, such as one beginning with Donna,
            // gets villainSpecific true and villain VillainIds.Donna. Enum.Parse throws unless
            // each listed name is a VillainIds member. If several names match, the last match
            // wins; a value with no match keeps the field defaults.
            foreach (string v in villains) {
                if (a.ToString().StartsWith(v)) {
                    ach.villainSpecific = true;
                    ach.villain = (GameSettings.VillainIds) Enum.Parse(typeof(GameSettings.VillainIds), v);
                }
            }
            // The picture and title are children of the trophy's own button object.
            ach.achievementImage = Pic(a + "Image", t);
            ach.achivementTitle = Label(a + "Title", t, "");
            ach.trophyDisplayDialog = display;
            tc.trophies[i] = t;
        }
        Btn("CloseTrophiesButton", d, () => tc.CloseButtonPressed(), "Close");
        d.SetActive(false);
        return d;
    }

    // ---- small object helpers ----

    /// <summary>A 3D intro piece with a renderer; hidden until the intro shows it.</summary>
    static GameObject Piece(string name, GameObject parent, bool rendered) {
        // Made without a RectTransform, as intro pieces are 3D objects.
        GameObject go = Obj(name, parent, false);
        if (rendered) {
            go.AddComponent<MeshRenderer>();
        }
        go.SetActive(false);
        return go;
    }
}
