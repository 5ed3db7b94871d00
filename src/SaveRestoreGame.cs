/*
 * Saves and restores a game in progress through Unity's PlayerPrefs. Save first calls DeleteAll,
 * which clears every stored key but puts back settings, tutorial flags, expansion ownership, win
 * flags, statistics and achievements. It then asks each linked scene component to write its own
 * keys, and finally flushes the store to disk. LoadGame calls each component's Restore in a fixed
 * order and leaves GameControl for last, then opens the card purchase view if the restored state
 * is EndOfConversation. EraseSave clears the in-progress game from disk the same way Save clears
 * it before writing.
 */
using UnityEngine;

public class SaveRestoreGame : MonoBehaviour
{
    #region MEMBERS
    /// <summary>
    /// Used only by LoadGame, to move the view to card purchase when the game is restored at the
    /// end of a conversation.
    /// </summary>
    public GameObject mainCamera;
    public GameObject gameControlGO;
    public GameObject dice;
    /// <summary>
    /// Each of these objects must carry a Counter component, because both Save and LoadGame fetch
    /// one from it with GetComponent.
    /// </summary>
    public GameObject conversationCounter, threatCounter, heldHostagesCounter, savedHostagesCounter, killedHostagesCounter, buyBoardConversationCounter, buyBoardThreatCounter;
    /// <summary>
    /// Each object must carry the exact component type that Save and LoadGame request for it; the
    /// four removed-card objects all use RemovedCardsDeck.
    /// </summary>
    public GameObject masterConversationDeck, masterPivotalEventDeck, masterVillainDeck, masterTerrorDeck, masterMajorDemandDeck, masterEscapeDemandDeck, majorDemandDeck, 
                        escapeDemandDeck, terrorDemandDeck, villainDeck, terrorDeck, terrorDiscards, playerHand, playedCards,
                        removedConvCards, removedMajorDemandCards, removedEscapeDemandCards, removedTerrorDemandCards, cardsAvailableForPurchase, purchasedCardsDeck,
                       previousHandDeck, masterSecondInCommandDeck, busLocationInset, masterStockholmSyndromeDeck, masterOnTheMoveDeck;
    public GameObject masterLocationDeck, locationDeck, locationDiscards;
    #endregion


    #region PUBLIC_METHODS

    /// <summary>
    /// Any stored "gameState" integer other than -1 counts as a save. A missing key reads as the
    /// default -1, so it reports no save, and a stored value of -1 would also read as no save.
    /// </summary>
    public static bool SaveExists() {
        bool result = false;
        if( PlayerPrefs.GetInt( "gameState", -1 ) != -1 ) {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Writes a complete snapshot. Each component adds its own keys, and PlayerPrefs.Save flushes
    /// them all to disk in one write at the end.
    /// </summary>
    public void Save() {
        Debug.Log( "Saving game" );

        // The store is wiped first so that keys a component only writes sometimes do not linger
        // from an older save. StockholmSyndromeCounter, for example, skips its key while its panel
        // is hidden and treats a missing key as "no panel" when it restores.
        DeleteAll();

        gameControlGO.GetComponent<GameControl>().Save();
        dice.GetComponent<Dice>().Save();
        conversationCounter.GetComponent<Counter>().Save();
        threatCounter.GetComponent<Counter>().Save();
        heldHostagesCounter.GetComponent<Counter>().Save();
        savedHostagesCounter.GetComponent<Counter>().Save();
        killedHostagesCounter.GetComponent<Counter>().Save();
        buyBoardConversationCounter.GetComponent<Counter>().Save();
        buyBoardThreatCounter.GetComponent<Counter>().Save();

        masterConversationDeck.GetComponent<MasterConversationDeck>().Save();
        masterPivotalEventDeck.GetComponent<MasterPivotalEventDeck>().Save();
        masterVillainDeck.GetComponent<MasterVillainDeck>().Save();

        masterMajorDemandDeck.GetComponent<MasterMajorDemandDeck>().Save();
        masterTerrorDeck.GetComponent<MasterTerrorDeck>().Save();

        masterEscapeDemandDeck.GetComponent<MasterEscapeDemandDeck>().Save();
        majorDemandDeck.GetComponent<MajorDemandDeck>().Save();
        escapeDemandDeck.GetComponent<EscapeDemandDeck>().Save();
        terrorDemandDeck.GetComponent<TerrorDemandDeck>().Save();
        villainDeck.GetComponent<VillainDeck>().Save();
        terrorDeck.GetComponent<TerrorDeck>().Save();
        terrorDiscards.GetComponent<TerrorDiscards>().Save();

        playerHand.GetComponent<PlayerHand>().Save();
        playedCards.GetComponent<PlayedCardsDeck>().Save();
        removedConvCards.GetComponent<RemovedCardsDeck>().Save();
        removedMajorDemandCards.GetComponent<RemovedCardsDeck>().Save();
        removedEscapeDemandCards.GetComponent<RemovedCardsDeck>().Save();
        removedTerrorDemandCards.GetComponent<RemovedCardsDeck>().Save();
        cardsAvailableForPurchase.GetComponent<AvailableForPurchaseDeck>().Save();
        purchasedCardsDeck.GetComponent<PurchasedCardsDeck>().Save();
        previousHandDeck.GetComponent<PreviousHandDeck>().Save();

        masterSecondInCommandDeck.GetComponent<MasterSecondInCommandDeck>().Save();
        masterStockholmSyndromeDeck.GetComponent<MasterStockholmSyndromeDeck>().Save();
        masterOnTheMoveDeck.GetComponent<MasterHesOnTheMoveDeck>().Save();
        masterLocationDeck.GetComponent<MasterLocationDeck>().Save();
        locationDeck.GetComponent<LocationDeck>().Save();
        locationDiscards.GetComponent<LocationDiscards>().Save();

        // StockholmSyndromeCounter is looked up on the same GameObject as GameControl.
        gameControlGO.GetComponent<GameControl>().GetComponent<StockholmSyndromeCounter>().Save();
        busLocationInset.GetComponent<BusLocationInset>().Save();

        Debug.Log( "Writing to disk." );
        float saveStart = Time.realtimeSinceStartup;
        // Nothing reaches disk until this call. The two timestamps put the duration of the flush
        // in the log.
        PlayerPrefs.Save();
        float saveEnd = Time.realtimeSinceStartup;
        Debug.Log( "Finished writing to disk. Time = " + ( saveEnd - saveStart ) );

    }

    /// <summary>
    /// Reads the keys without wiping anything first. GameControl is restored after every counter
    /// and deck, and the camera check below reads the state that restore sets.
    /// </summary>
    public void LoadGame() {
        Debug.Log( "Loading game" );

        dice.GetComponent<Dice>().Restore();
        conversationCounter.GetComponent<Counter>().Restore();
        threatCounter.GetComponent<Counter>().Restore();
        heldHostagesCounter.GetComponent<Counter>().Restore();
        savedHostagesCounter.GetComponent<Counter>().Restore();
        killedHostagesCounter.GetComponent<Counter>().Restore();
        buyBoardConversationCounter.GetComponent<Counter>().Restore();
        buyBoardThreatCounter.GetComponent<Counter>().Restore();
        // The purchase points are read straight from the stored buy-board conversation value, and
        // default to 0 if that key is missing. The key string must match the name that counter's
        // value is saved under.
        gameControlGO.GetComponent<PurchaseDialog>().pointsToSpend = PlayerPrefs.GetInt( "BuyBoardConversationCounter_currentValue", 0 );

        masterConversationDeck.GetComponent<MasterConversationDeck>().Restore();
        masterPivotalEventDeck.GetComponent<MasterPivotalEventDeck>().Restore();
        masterVillainDeck.GetComponent<MasterVillainDeck>().Restore();
        masterMajorDemandDeck.GetComponent<MasterMajorDemandDeck>().Restore();
        masterTerrorDeck.GetComponent<MasterTerrorDeck>().Restore();
        masterEscapeDemandDeck.GetComponent<MasterEscapeDemandDeck>().Restore();
        majorDemandDeck.GetComponent<MajorDemandDeck>().Restore();
        escapeDemandDeck.GetComponent<EscapeDemandDeck>().Restore();
        terrorDemandDeck.GetComponent<TerrorDemandDeck>().Restore();
        villainDeck.GetComponent<VillainDeck>().Restore();
        terrorDeck.GetComponent<TerrorDeck>().Restore();
        terrorDiscards.GetComponent<TerrorDiscards>().Restore();

        playerHand.GetComponent<PlayerHand>().Restore();
        playedCards.GetComponent<PlayedCardsDeck>().Restore();
        removedConvCards.GetComponent<RemovedCardsDeck>().Restore();
        removedMajorDemandCards.GetComponent<RemovedCardsDeck>().Restore();
        removedEscapeDemandCards.GetComponent<RemovedCardsDeck>().Restore();
        removedTerrorDemandCards.GetComponent<RemovedCardsDeck>().Restore();
        cardsAvailableForPurchase.GetComponent<AvailableForPurchaseDeck>().Restore();
        purchasedCardsDeck.GetComponent<PurchasedCardsDeck>().Restore();
        previousHandDeck.GetComponent<PreviousHandDeck>().Restore();
        masterSecondInCommandDeck.GetComponent<MasterSecondInCommandDeck>().Restore();
        masterStockholmSyndromeDeck.GetComponent<MasterStockholmSyndromeDeck>().Restore();
        masterOnTheMoveDeck.GetComponent<MasterHesOnTheMoveDeck>().Restore();
        masterLocationDeck.GetComponent<MasterLocationDeck>().Restore();
        locationDeck.GetComponent<LocationDeck>().Restore();
        locationDiscards.GetComponent<LocationDiscards>().Restore();

        gameControlGO.GetComponent<GameControl>().GetComponent<StockholmSyndromeCounter>().Restore();

        busLocationInset.GetComponent<BusLocationInset>().Restore();

        
        // GameControl is restored here, after all other components, so the gameState it sets is in
        // place when the next line reads it.
        gameControlGO.GetComponent<GameControl>().Restore();
        if( gameControlGO.GetComponent<GameControl>().gameState == GameControl.GameStates.EndOfConversation ) {
            mainCamera.GetComponent<CameraControl>().MoveToCardPurchase();
        }

        // Tutorial advice state is restored last, after the game state and camera.
        gameControlGO.GetComponent<TutorialAdviceScripted>().Restore();
        
    }

    /// <summary>
    /// Snapshots every value that must outlive a reset, calls PlayerPrefs.DeleteAll, then writes
    /// the kept values back. It never calls PlayerPrefs.Save, so the change stays in memory until
    /// Save or EraseSave flushes it.
    /// </summary>
    public void DeleteAll() {

        float currentMusicVolume = PlayerPrefs.GetFloat( "musicVolume", 1.0f );
        float currentEffectsVolume = PlayerPrefs.GetFloat( "effectsVolume", 1.0f );

        int currentAppRatePromptCount = PlayerPrefs.GetInt( "rateAppPromptCount", 0 );

        // These two flags default to 1, so a key that was missing is written back as 1 and exists
        // from then on.
        bool privacyPolicyShown = ( PlayerPrefs.GetInt( "showedPrivacyPolicy", 1 ) != 0 );

        bool tutOffered = ( PlayerPrefs.GetInt( "offerTutorial", 1 ) != 0 );

        bool tutRerollsDone = ( PlayerPrefs.GetInt( "tutorialRerollTaught", 0 ) != 0 );

        bool tutConvert4Done = ( PlayerPrefs.GetInt( "tutorialConvert4Taught", 0 ) != 0 );

        bool tutDemandDone = ( PlayerPrefs.GetInt( "tutorialDemandTaught", 0 ) != 0 );

        bool tutFinalConvDone = ( PlayerPrefs.GetInt( "tutorialFinalConvTaught", 0 ) != 0 );

        bool tutPurchaseDone = ( PlayerPrefs.GetInt( "tutorialPurchaseTaught", 0 ) != 0 );

        bool tutFaceDownDone = ( PlayerPrefs.GetInt( "tutorialFaceDownTaught", 0 ) != 0 );

        // The expansion keys come from Purchaser's constants. Any positive value is written back
        // as 1, and 0 stays absent.
        int currentExpansion1State = PlayerPrefs.GetInt( Purchaser.expansion1, 0 );
        int currentExpansion2State = PlayerPrefs.GetInt( Purchaser.expansion2, 0 );
        int currentExpansion3State = PlayerPrefs.GetInt( Purchaser.expansion3, 0 );

        int currentExpansion4State = PlayerPrefs.GetInt( Purchaser.expansion4, 0 );

        bool expansionOffered = ( PlayerPrefs.GetInt( "ExpansionsOffer", 0 ) != 0 );

        int currentWins = PlayerPrefs.GetInt( "Wins", 0 );

        int currentArkayneWin = PlayerPrefs.GetInt( "ArkayneWin", 0 );
        int currentDonnaWin = PlayerPrefs.GetInt( "DonnaWin", 0 );
        int currentQuinnWin = PlayerPrefs.GetInt( "QuinnWin", 0 );

        int currentArkayneConsecWin = PlayerPrefs.GetInt( "ArkayneConsecWin", 0 );
        int currentDonnaConsecWin = PlayerPrefs.GetInt( "DonnaConsecWin", 0 );
        int currentQuinnConsecWin = PlayerPrefs.GetInt( "QuinnConsecWin", 0 );

        int currentJacksonEasyWin = PlayerPrefs.GetInt( "JacksonEasyWin", 0 );
        int currentJacksonNormalWin = PlayerPrefs.GetInt( "JacksonNormalWin", 0 );
        int currentJacksonHardWin = PlayerPrefs.GetInt( "JacksonHardWin", 0 );

        int currentStatsGamesWon = PlayerPrefs.GetInt( "StatsGamesWon", 0 );
        int currentStatsGamesLost = PlayerPrefs.GetInt( "StatsGamesLost", 0 );

        int currentStatsHostagesSaved = PlayerPrefs.GetInt( "StatsHostagesSaved", 0 );
        int currentStatsHostagesKilled = PlayerPrefs.GetInt( "StatsHostagesKilled", 0 );

        int currentStatsRolls = PlayerPrefs.GetInt( "StatsRolls", 0 );
        int currentStatsSuccesses = PlayerPrefs.GetInt( "StatsSuccesses", 0 );

        bool currentStatsInWinStreak = PlayerPrefs.GetInt( "StatsWinStreak", 0 ) != 0;
        int currentStatsStreakCount = PlayerPrefs.GetInt( "StatsStreakCount", 0 );

        // Per-villain statistics cover slots 0 to 7. Each key is built from the slot number, so
        // slot 3's roll count lives under "StatsVillain3Rolls".
        int[] currentStatsVillainsGamesWon = new int[8];
        int[] currentStatsVillainsGamesLost = new int[8];
        int[] currentStatsVillainsHostagesSaved = new int[8];
        int[] currentStatsVillainsHostagesKilled = new int[8];
        int[] currentStatsVillainsRolls = new int[8];
        int[] currentStatsVillainsSuccesses = new int[8];
        bool[] currentStatsVillainsInWinStreak = new bool[8];
        int[] currentStatsVillainsStreakCount = new int[8];
        for( int i = 0; i < 8; i++ ) {
            currentStatsVillainsGamesWon[i] = PlayerPrefs.GetInt( string.Format( "StatsVillain{0}GamesWon", i ), 0 );
            currentStatsVillainsGamesLost[i] = PlayerPrefs.GetInt( string.Format( "StatsVillain{0}GamesLost", i ), 0 );
            currentStatsVillainsHostagesSaved[i] = PlayerPrefs.GetInt( string.Format( "StatsVillain{0}HostagesSaved", i ), 0 );
            currentStatsVillainsHostagesKilled[i] = PlayerPrefs.GetInt( string.Format( "StatsVillain{0}HostagesKilled", i ), 0 );
            currentStatsVillainsRolls[i] = PlayerPrefs.GetInt( string.Format( "StatsVillain{0}Rolls", i ), 0 );
            currentStatsVillainsSuccesses[i] = PlayerPrefs.GetInt( string.Format( "StatsVillain{0}Successes", i ), 0 );
            currentStatsVillainsInWinStreak[i] = PlayerPrefs.GetInt( string.Format( "StatsVillain{0}WinStreak", i ), 0 ) != 0;
            currentStatsVillainsStreakCount[i] = PlayerPrefs.GetInt( string.Format( "StatsVillain{0}StreakCount", i ), 0 );
        }

        PlayerPrefs.DeleteAll();

        PlayerPrefs.SetFloat( "musicVolume", currentMusicVolume );
        PlayerPrefs.SetFloat( "effectsVolume", currentEffectsVolume );
        PlayerPrefs.SetInt( "rateAppPromptCount", currentAppRatePromptCount );

        PlayerPrefs.SetInt( "showedPrivacyPolicy", privacyPolicyShown ? 1 : 0 );

        PlayerPrefs.SetInt( "offerTutorial", tutOffered ? 1 : 0 );
        PlayerPrefs.SetInt( "tutorialRerollTaught", tutRerollsDone ? 1 : 0 );
        PlayerPrefs.SetInt( "tutorialConvert4Taught", tutConvert4Done ? 1 : 0 );
        PlayerPrefs.SetInt( "tutorialDemandTaught", tutDemandDone ? 1 : 0 );
        PlayerPrefs.SetInt( "tutorialFinalConvTaught", tutFinalConvDone ? 1 : 0 );
        PlayerPrefs.SetInt( "tutorialPurchaseTaught", tutPurchaseDone ? 1 : 0 );
        PlayerPrefs.SetInt( "tutorialFaceDownTaught", tutFaceDownDone ? 1 : 0 );

        // Flags are written back only when positive and always as 1, so a stored 4 comes back as 1
        // and a stored 0 stays absent.
        if( currentExpansion1State > 0 ) {
            PlayerPrefs.SetInt( Purchaser.expansion1, 1 );
        }
        if( currentExpansion2State > 0 ) {
            PlayerPrefs.SetInt( Purchaser.expansion2, 1 );
        }
        if( currentExpansion3State > 0 ) {
            PlayerPrefs.SetInt( Purchaser.expansion3, 1 );
        }
        if( currentExpansion4State > 0 ) {
            PlayerPrefs.SetInt( Purchaser.expansion4, 1 );
        }
        PlayerPrefs.SetInt( "ExpansionsOffer", expansionOffered ? 1 : 0 );

        if( currentArkayneWin > 0 ) {
            PlayerPrefs.SetInt( "ArkayneWin", 1 );
        }
        if( currentDonnaWin > 0 ) {
            PlayerPrefs.SetInt( "DonnaWin", 1 );
        }
        if( currentQuinnWin > 0 ) {
            PlayerPrefs.SetInt( "QuinnWin", 1 );
        }

        // Unlike the flags around it, Wins keeps its actual count, so 7 stays 7. A count of 0 is
        // not written back.
        if( currentWins > 0 ) {
            PlayerPrefs.SetInt( "Wins", currentWins );
        }


        if( currentArkayneConsecWin > 0 ) {
            PlayerPrefs.SetInt( "ArkayneConsecWin", 1 );
        }
        if( currentDonnaConsecWin > 0 ) {
            PlayerPrefs.SetInt( "DonnaConsecWin", 1 );
        }
        if( currentQuinnConsecWin > 0 ) {
            PlayerPrefs.SetInt( "QuinnConsecWin", 1 );
        }

        if( currentJacksonEasyWin > 0 ) {
            PlayerPrefs.SetInt( "JacksonEasyWin", 1 );
        }
        if( currentJacksonNormalWin > 0 ) {
            PlayerPrefs.SetInt( "JacksonNormalWin", 1 );
        }
        if( currentJacksonHardWin > 0 ) {
            PlayerPrefs.SetInt( "JacksonHardWin", 1 );
        }

        // Overall statistics are written back on every call, zeros included.
        PlayerPrefs.SetInt( "StatsGamesWon", currentStatsGamesWon );
        PlayerPrefs.SetInt( "StatsGamesLost", currentStatsGamesLost );
        PlayerPrefs.SetInt( "StatsHostagesSaved", currentStatsHostagesSaved );
        PlayerPrefs.SetInt( "StatsHostagesKilled", currentStatsHostagesKilled );
        PlayerPrefs.SetInt( "StatsRolls", currentStatsRolls );
        PlayerPrefs.SetInt( "StatsSuccesses", currentStatsSuccesses );
        PlayerPrefs.SetInt( "StatsWinStreak", currentStatsInWinStreak ? 1 : 0 );
        PlayerPrefs.SetInt( "StatsStreakCount", currentStatsStreakCount );

        for( int i = 0; i < 8; i++ ) {
            // A villain's eight values are written back only when its roll count is nonzero. With
            // zero rolls, none of that villain's keys is restored after the wipe.
            if( currentStatsVillainsRolls[i] != 0 ) {
                PlayerPrefs.SetInt( string.Format( "StatsVillain{0}GamesWon", i ), currentStatsVillainsGamesWon[i] );
                PlayerPrefs.SetInt( string.Format( "StatsVillain{0}GamesLost", i ), currentStatsVillainsGamesLost[i] );
                PlayerPrefs.SetInt( string.Format( "StatsVillain{0}HostagesSaved", i ), currentStatsVillainsHostagesSaved[i] );
                PlayerPrefs.SetInt( string.Format( "StatsVillain{0}HostagesKilled", i ), currentStatsVillainsHostagesKilled[i] );
                PlayerPrefs.SetInt( string.Format( "StatsVillain{0}Rolls", i ), currentStatsVillainsRolls[i] );
                PlayerPrefs.SetInt( string.Format( "StatsVillain{0}Successes", i ), currentStatsVillainsSuccesses[i] );
                PlayerPrefs.SetInt( string.Format( "StatsVillain{0}WinStreak", i ), currentStatsVillainsInWinStreak[i] ? 1 : 0 );
                PlayerPrefs.SetInt( string.Format( "StatsVillain{0}StreakCount", i ), currentStatsVillainsStreakCount[i] );
            }
        }

        // The AchievementSystem on this same GameObject rewrites its keys, which the wipe above
        // removed.
        GetComponent<AchievementSystem>().Save();
    }

    /// <summary>
    /// Clears the game keys and flushes at once, so the saved game is gone from disk while settings
    /// and statistics remain.
    /// </summary>
    public void EraseSave() {
        DeleteAll();
        PlayerPrefs.Save();
    }

    #endregion

    #region UNITY_MESSAGES

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }

    #endregion

}
