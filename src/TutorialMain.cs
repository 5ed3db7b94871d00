/*
 * Turns the current game state into tutorial advice: which card to play, whether to reroll or
 * convert fours after a roll, which market cards to buy and whether to concede the food demand.
 * Every input is read from the inspector-assigned decks, counters and dictionaries and from the
 * GameControl component on the same object, and none of the methods change that state; they only
 * read it and log. Small counting helpers scan the player hand or one market deck and match active
 * cards by name, and the Check methods combine those counts with counter values.
 * GetRecommendationForCardPlay runs the Check methods in a fixed priority order, where None means
 * "no advice here, try the next check". The reroll advice is built on top of the convert-four
 * advice for the same roll.
 */
using UnityEngine;

//---------------------------------------------------------------------------------------------------------------------

public class TutorialMain : MonoBehaviour {
    /// <summary>
    /// Result of GetVictoryProbability; CheckForLastTurnPlay switches on it to pick the likely or
    /// moderate card-play check, or to return VictoryUnlikely directly.
    /// </summary>
    public enum VictoryProbability {
        VictoryLikely,
        VictoryModerate,
        VictoryUnlikely
    }
    /// <summary>
    /// Returned by GetRecommendationForReroll; None survives when no branch there matches, for
    /// example an escape demand card other than Secret Passage, or a terrorist card not named
    /// Hostage Escape Attempt.
    /// </summary>
    public enum RerollRecommendation {
        RerollMandatory,
        RerollRecommended,
        DontReroll,
        RerollPractice,
        None
    }
    /// <summary>
    /// Returned by GetRecommendationForConvertFour and consumed inside GetRecommendationForReroll,
    /// where only Convert4Mandatory and Convert4Recommended change the reroll outcome.
    /// </summary>
    public enum Convert4Recommendation {
        Convert4Mandatory,
        Convert4Recommended,
        ConvertTwo4sRecommended,
        DontConvert4,
        Convert4Practice,
        None
    }
    /// <summary>
    /// None is the shared "no opinion" value: every Check method starts from it and
    /// GetRecommendationForCardPlay moves on to the next check while it is still None.
    /// IsMultistepPlay splits these values into single-step and multistep plays, so a new compound
    /// value must be added to its list too.
    /// </summary>
    public enum CardPlayRecommendation {
        ThreatPlay,
        DemandPlay,
        RollImprovementPlay,
        HostageReleasePlay,
        Conv6PlayWithConv,
        Conv6PlayNoConv,
        Conv3PlayWithConv,
        Conv3PlayNoConv,
        ConvSmallPlayWithConv,
        ConvSmallPlayNoConv,
        EndConv,
        ConcedeSupplyOfWeaponsForWin,
        ConcedeBusForWin,
        ConcedeTenMillionForWin,
        Conv4Play,
        Conv4PlayAndSupplyOfWeaponsForWin,
        Conv4PlayAndBusForWin,
        Conv4PlayAndTenMillionForWin,
        PurchaseCards,
        ConcedeWaterStrong,
        ConcedeWaterWeak,
        VictoryUnlikely,
        ConcedeMediaCoverageBuyComingToTalk,
        Conv4PlayNoConvConcedeBus,
        Conv4PlayNoConvConcedeHelicopter,
        Conv4PlayNoConvConcedeArmoredCarBuyComingToTalk,
        DiceImprovementPlay,
        Conv4PlayNoConvConcedeWeapons,
        ConcedeMediaCoverageBuyExtraction,
        Conv4PlayNoConvConcedeArmoredCarBuyExtraction,
        BuyExtraction,
        None
    }

    /// <summary>
    /// Card identity is resolved by looking up a card's id in one of these dictionaries and
    /// comparing the returned name with a string literal, so the names held by the dictionaries
    /// must match the literals used below exactly.
    /// </summary>
    public GameObject convCardDictionary;
    public GameObject terrorCardDictionary;
    public GameObject escapeDemandCardDictionary;

    /// <summary>
    /// The hand's cards array can hold inactive slots; the counting helpers count only
    /// activeInHierarchy cards, while cardCount is used wherever the whole hand size matters.
    /// </summary>
    public GameObject playerHand;
    /// <summary>
    /// Accessed both as a TerrorDeck (card-play advice) and as a Deck (reroll and convert-four
    /// advice), so the object needs both components for every path to work.
    /// </summary>
    public GameObject terrorDeck;
    /// <summary>
    /// Read through Counter.GetValue; the thresholds compared against it below (1, 2, 4, 5, 6 and
    /// 7) are the only interpretation applied to it here.
    /// </summary>
    public GameObject threatCounter;
    public GameObject majorDemandDeck;
    public GameObject escapeDemandDeck;
    public GameObject terrorDemandDeck;
    /// <summary>
    /// The market decks are grouped by point cost; each GetNum...AvailForPurchase method scans
    /// exactly one of them for one card name, apart from the zero-point market, which is counted
    /// whole.
    /// </summary>
    public GameObject threePointMarketCards;
    public GameObject convCounter;
    /// <summary>
    /// The held, rescued and killed counters are compared together in the Hostage Escape Attempt
    /// and Minor extraction rules: killed + 1 &gt;= held + rescued triggers the mandatory reroll or
    /// conversion.
    /// </summary>
    public GameObject heldHostages;
    public GameObject rescuedHostages;
    public GameObject killedHostages;
    public GameObject fivePointMarketCards;
    public GameObject twoPointMarketCards;
    public GameObject onePointMarketCards;
    public GameObject zeroPointMarketCards;

    //-----------------------------------------------------------------------------------------------------------------

    public static bool IsMultistepPlay(CardPlayRecommendation recommendation) {
        // Returns true for exactly seventeen values, the conversation-building and
        // concede-then-buy combinations plus VictoryUnlikely and ConvSmallPlayNoConv;
        // ConvSmallPlayWithConv, EndConv and the single plays fall through to false. Static, so
        // callers can test a recommendation without holding an instance.
        bool retVal = false;

        if (recommendation == CardPlayRecommendation.Conv6PlayWithConv ||
            recommendation == CardPlayRecommendation.Conv6PlayNoConv ||
            recommendation == CardPlayRecommendation.Conv3PlayWithConv ||
            recommendation == CardPlayRecommendation.Conv3PlayNoConv ||
            recommendation == CardPlayRecommendation.Conv4Play ||
            recommendation == CardPlayRecommendation.Conv4PlayAndSupplyOfWeaponsForWin ||
            recommendation == CardPlayRecommendation.Conv4PlayAndBusForWin ||
            recommendation == CardPlayRecommendation.Conv4PlayAndTenMillionForWin ||
            recommendation == CardPlayRecommendation.ConcedeMediaCoverageBuyComingToTalk ||
            recommendation == CardPlayRecommendation.Conv4PlayNoConvConcedeBus ||
            recommendation == CardPlayRecommendation.Conv4PlayNoConvConcedeHelicopter ||
            recommendation == CardPlayRecommendation.Conv4PlayNoConvConcedeArmoredCarBuyComingToTalk ||
            recommendation == CardPlayRecommendation.Conv4PlayNoConvConcedeWeapons ||
            recommendation == CardPlayRecommendation.ConcedeMediaCoverageBuyExtraction ||
            recommendation == CardPlayRecommendation.Conv4PlayNoConvConcedeArmoredCarBuyExtraction ||
            recommendation == CardPlayRecommendation.VictoryUnlikely ||
            recommendation == CardPlayRecommendation.ConvSmallPlayNoConv)
        {
            retVal = true;
        }

        return retVal;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public bool AllDemandsRevealed() {
        bool retVal = false;

        // Both the major and the escape demand decks must report all demands revealed; the terror
        // demand deck is not consulted, so it has no effect on this result.
        if (majorDemandDeck.GetComponent<MajorDemandDeck>().AllDemandsRevealed() && 
            escapeDemandDeck.GetComponent<EscapeDemandDeck>().AllDemandsRevealed()) {
            retVal = true;
        }

        return retVal;
    }

    //-----------------------------------------------------------------------------------------------------------------

    public int RollImprovementCardCount() {
        // Counts active hand cards whose conversation name is "You need to trust me". The cardId
        // is read before the active check, so every slot in the cards array, active or not, must
        // carry a DeckCard component. The count is recomputed on every call, and several Check
        // methods call it repeatedly within a single recommendation.
        int count = 0;
        for (int i=0; i<playerHand.GetComponent<Deck>().cards.Length; i++) {
            GameObject card = playerHand.GetComponent<Deck>().cards[i];
            int cardId = card.GetComponent<DeckCard>().cardId;
            if (card.activeInHierarchy &&
                convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "You need to trust me") {
                count++;
            }
        }
        return count;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public int DiceImprovementCardCount() {
        int count = 0;
        for (int i=0; i<playerHand.GetComponent<Deck>().cards.Length; i++) {
            GameObject card = playerHand.GetComponent<Deck>().cards[i];
            int cardId = card.GetComponent<DeckCard>().cardId;
            if (card.activeInHierarchy &&
                convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "I'm coming in to talk") {
                count++;
            }
        }
        return count;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public int RerollCardCount() {
        int count = 0;
        for (int i=0; i<playerHand.GetComponent<Deck>().cards.Length; i++) {
            GameObject card = playerHand.GetComponent<Deck>().cards[i];
            int cardId = card.GetComponent<DeckCard>().cardId;
            if (card.activeInHierarchy &&
                convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "What I meant was...") {
                count++;
            }
        }
        return count;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public int ThreatCardCount() {
        // Counts active "Keep cool" cards. This count drives every ThreatPlay decision and is one
        // of the three card kinds added into the non-purchase conversation potential.
        int count = 0;
        for (int i=0; i<playerHand.GetComponent<Deck>().cards.Length; i++) {
            GameObject card = playerHand.GetComponent<Deck>().cards[i];
            int cardId = card.GetComponent<DeckCard>().cardId;
            if (card.activeInHierarchy &&
                convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "Keep cool") {
                count++;
            }
        }
        return count;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public int DemandCardCount() {
        // Counts active "What are your demands?" cards; it feeds CheckForDemandPlay and is also
        // added into the conversation potential.
        int count = 0;
        for (int i=0; i<playerHand.GetComponent<Deck>().cards.Length; i++) {
            GameObject card = playerHand.GetComponent<Deck>().cards[i];
            int cardId = card.GetComponent<DeckCard>().cardId;
            if (card.activeInHierarchy &&
                convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "What are your demands?") {
                count++;
            }
        }
        return count;
    }

    //-----------------------------------------------------------------------------------------------------------------

    public int ConvCardCount() {
        // Counts active "Small talk" cards. Beyond the potential sums, a non-zero count decides
        // between the WithConv and NoConv variants of several recommendations.
        int count = 0;
        for (int i=0; i<playerHand.GetComponent<Deck>().cards.Length; i++) {
            GameObject card = playerHand.GetComponent<Deck>().cards[i];
            int cardId = card.GetComponent<DeckCard>().cardId;
            if (card.activeInHierarchy &&
                convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "Small talk") {
                count++;
            }
        }
        return count;
    }

    //-----------------------------------------------------------------------------------------------------------------

    public int NewConvPointPotential(bool includePurchasedCards) {
        // With includePurchasedCards every card in the hand counts as one point, via cardCount;
        // without it only Small talk, demand and Keep cool cards count. Example: a hand of two
        // Small talk, one Keep cool and one Minor extraction gives 3 when false and 4 when true.
        int potential;
        if (includePurchasedCards) {
            potential = playerHand.GetComponent<Deck>().cardCount;
        }
        else {
            potential = ConvCardCount() + DemandCardCount() + ThreatCardCount();
        }

        return potential;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public int ConvPointPotential(bool includePurchasedCards) {
        int potential = 0;

        // Adds the points already on the conversation counter to those the hand could still add;
        // for example a counter of 2 plus a hand potential of 3 gives 5. The counter may be
        // negative (CheckForNormalPlay tests for -1), which lowers the total.
        potential = convCounter.GetComponent<Counter>().GetValue();
        potential += NewConvPointPotential(includePurchasedCards);

        return potential;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public CardPlayRecommendation CheckForThreatPlay() {
        CardPlayRecommendation recommendation = CardPlayRecommendation.None;

        // Advises a threat play when the threat counter is exactly 7, or when playing every Keep
        // cool could bring it to 1 or below. Example: counter 3 with two Keep cool gives 3 - 2 =
        // 1, so ThreatPlay; counter 4 with two gives 2, so None.
        if (ThreatCardCount() > 0) {
            if (threatCounter.GetComponent<Counter>().GetValue() == 7) {
                recommendation = CardPlayRecommendation.ThreatPlay;
            }
            else if ((threatCounter.GetComponent<Counter>().GetValue() - ThreatCardCount()) <= 1) {
                recommendation = CardPlayRecommendation.ThreatPlay;
            }
        }

        return recommendation;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public CardPlayRecommendation CheckForDemandPlay() {
        CardPlayRecommendation recommendation = CardPlayRecommendation.None;

        // A demand play is only worth advising while at least one major or escape demand is still
        // hidden.
        if (DemandCardCount() > 0 && !AllDemandsRevealed()) {
            recommendation = CardPlayRecommendation.DemandPlay;
        }

        return recommendation;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public CardPlayRecommendation CheckForHostageReleasePlay() {
        CardPlayRecommendation recommendation = CardPlayRecommendation.None;

        // The outer gate needs at least one Minor extraction in hand and a threat counter below 7.
        // The inner gate then needs one supporting reason: a threat of 1 or less, two reroll
        // cards, an improve-roll flag already set on GameControl, or at least two other playable
        // conversation cards.
        if (HostageReleaseCardCount() > 0 && threatCounter.GetComponent<Counter>().GetValue() < 7) {
            if (threatCounter.GetComponent<Counter>().GetValue() <= 1 || RerollCardCount() == 2 || GetComponent<GameControl>().improveNextRoll || GetComponent<GameControl>().improveAllNextRolls || (DemandCardCount() + ConvCardCount() + ThreatCardCount()) >= 2) {
                // Order matters here: a trust card is played first when no improvement is active
                // yet and the threat is below 6. At a threat of 6, or 6 after the first test
                // fails, more than one Keep cool switches the advice to ThreatPlay, unless
                // improveNextRoll is set. Otherwise the extraction itself is advised. Example:
                // threat 1, one Minor extraction and no trust card ends with HostageReleasePlay.
                if (RollImprovementCardCount() >= 1 && !GetComponent<GameControl>().improveNextRoll && !GetComponent<GameControl>().improveAllNextRolls && threatCounter.GetComponent<Counter>().GetValue() < 6 && !GetComponent<GameControl>().improveAllNextRolls) {
                    recommendation = CardPlayRecommendation.RollImprovementPlay;
                }
                else if (threatCounter.GetComponent<Counter>().GetValue() >= 6 && ThreatCardCount() > 1 && !GetComponent<GameControl>().improveNextRoll) {
                    recommendation = CardPlayRecommendation.ThreatPlay;
                }
                else {
                    recommendation = CardPlayRecommendation.HostageReleasePlay;
                }
            }
        }

        return recommendation;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public int HostageReleaseCardCount() {
        int count = 0;
        for (int i=0; i<playerHand.GetComponent<Deck>().cards.Length; i++) {
            GameObject card = playerHand.GetComponent<Deck>().cards[i];
            int cardId = card.GetComponent<DeckCard>().cardId;
            if (card.activeInHierarchy &&
                convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "Minor extraction") {
                count++;
            }
        }
        return count;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public CardPlayRecommendation CheckForNormalPlay(bool prevThreatRollFailed) {
        CardPlayRecommendation recommendation = CardPlayRecommendation.None;

        // Rules are tried top to bottom and the first match wins. While any demand is hidden, any
        // Keep cool is played first.
        if (!AllDemandsRevealed() && ThreatCardCount() > 0) {
            recommendation = CardPlayRecommendation.ThreatPlay;
        }
        else if (AllDemandsRevealed() && ThreatCardCount() > 0 && threatCounter.GetComponent<Counter>().GetValue() < 5 && !prevThreatRollFailed) {
            recommendation = CardPlayRecommendation.ThreatPlay;
        }
        else if (NewConvPointPotential(false) + convCounter.GetComponent<Counter>().GetValue() >= 6 && convCounter.GetComponent<Counter>().GetValue() < 6 && GetNumHostageReleaseCardsAvailForPurchase() == 2) {
            if (ConvCardCount() > 0) {
                recommendation = CardPlayRecommendation.Conv6PlayWithConv;
            }
            else {
                recommendation = CardPlayRecommendation.Conv6PlayNoConv;
            }
        }
        else if (NewConvPointPotential(false) + convCounter.GetComponent<Counter>().GetValue() >= 3 && convCounter.GetComponent<Counter>().GetValue() < 3 && GetNumHostageReleaseCardsAvailForPurchase() >= 1) {
            if (ConvCardCount() > 0) {
                recommendation = CardPlayRecommendation.Conv3PlayWithConv;
            }
            else {
                recommendation = CardPlayRecommendation.Conv3PlayNoConv;
            }
        }
        else if (ConvCardCount() > 0) {
            if (convCounter.GetComponent<Counter>().GetValue() >= -1) {
                recommendation = CardPlayRecommendation.ConvSmallPlayWithConv;
            }
            else {
                recommendation = CardPlayRecommendation.EndConv;
            }
        }
        else if (DemandCardCount() > 0 || ThreatCardCount() > 0) {
            // Without Small talk, demand and Keep cool cards are played only if their count plus
            // the counter stays positive. Example: counter -2 and one demand card gives -1, so
            // EndConv. Every branch of this method assigns a value, so it never returns None.
            if (DemandCardCount() + ThreatCardCount() + convCounter.GetComponent<Counter>().GetValue() > 0) {
                recommendation = CardPlayRecommendation.ConvSmallPlayNoConv;
            }
            else {
                recommendation = CardPlayRecommendation.EndConv;
            }
        }
        else {
            recommendation = CardPlayRecommendation.EndConv;
        }

        return recommendation;
    }

    //-----------------------------------------------------------------------------------------------------------------

    public bool IsMediaCoverageAvailable() {
        bool retVal = false;

        // GetCardIdxForName returns -1 when the card is absent from the deck. "Available" here
        // means present and face up, the same test the other Is...Available methods apply. Media
        // Coverage and Food are looked up in the terror demand deck, Armored Truck, Helicopter,
        // Bus and Secret Passage in the escape demand deck, and the money and weapons demands in
        // the major demand deck.
        int mcIdx = terrorDemandDeck.GetComponent<Deck>().GetCardIdxForName("Media Coverage");
        if (mcIdx != -1 && terrorDemandDeck.GetComponent<Deck>().cards[mcIdx].GetComponent<DeckCard>().isFaceUp) {
            retVal = true;
        }

        return retVal;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public bool IsArmoredTruckDemandAvailable() {
        bool retVal = false;

        // Consulted only by the last-turn checks, which pair it with a conversation potential of
        // at least 4.
        int truckIdx = escapeDemandDeck.GetComponent<Deck>().GetCardIdxForName("Armored Truck");
        if (truckIdx != -1 && escapeDemandDeck.GetComponent<Deck>().cards[truckIdx].GetComponent<DeckCard>().isFaceUp) {
            retVal = true;
        }

        return retVal;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public bool IsHelicopterDemandAvailable() {
        bool retVal = false;

        int helicopterIdx = escapeDemandDeck.GetComponent<Deck>().GetCardIdxForName("Helicopter");
        if (helicopterIdx != -1 && escapeDemandDeck.GetComponent<Deck>().cards[helicopterIdx].GetComponent<DeckCard>().isFaceUp) {
            retVal = true;
        }

        return retVal;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public bool IsFoodDemandAvailable() {
        bool retVal = false;

        // Used by the reroll and convert-four rules, where a conceded water demand without a
        // face-up Food card forces a reroll or conversion after a zero-success conversation roll.
        int foodIdx = terrorDemandDeck.GetComponent<Deck>().GetCardIdxForName("Food");
        if (foodIdx != -1 && terrorDemandDeck.GetComponent<Deck>().cards[foodIdx].GetComponent<DeckCard>().isFaceUp) {
            retVal = true;
        }

        return retVal;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public bool IsBusDemandAvailable() {
        bool retVal = false;

        // Appears both in the end-game concede check and in the victory-probability estimate, in
        // each case combined with a reachable conversation total of 4.
        int busIdx = escapeDemandDeck.GetComponent<Deck>().GetCardIdxForName("Bus");
        if (busIdx != -1 && escapeDemandDeck.GetComponent<Deck>().cards[busIdx].GetComponent<DeckCard>().isFaceUp) {
            retVal = true;
        }

        return retVal;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public bool IsSecretPassageAvailable() {
        bool retVal = false;

        // Has no caller in this class; the reroll and convert-four rules identify Secret Passage
        // through the escape dictionary name of the rolled card instead.
        int passageIdx = escapeDemandDeck.GetComponent<Deck>().GetCardIdxForName("Secret Passage");
        if (passageIdx != -1 && escapeDemandDeck.GetComponent<Deck>().cards[passageIdx].GetComponent<DeckCard>().isFaceUp) {
            retVal = true;
        }

        return retVal;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public bool isMoneyDemandAvailable() {
        bool retVal = false;

        // Read by the end-game concede check, which allows one more held hostage for this demand
        // than for bus or weapons, and by the victory estimate, which subtracts two hostages for
        // it.
        int moneyIdx = majorDemandDeck.GetComponent<Deck>().GetCardIdxForName("Wire Ten Million");
        if (moneyIdx != -1 && majorDemandDeck.GetComponent<Deck>().cards[moneyIdx].GetComponent<DeckCard>().isFaceUp) {
            retVal = true;
        }

        return retVal;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public bool isWeaponDemandAvailable() {
        bool retVal = false;

        int weaponsIdx = majorDemandDeck.GetComponent<Deck>().GetCardIdxForName("Supply Of Weapons");
        if (weaponsIdx != -1 && majorDemandDeck.GetComponent<Deck>().cards[weaponsIdx].GetComponent<DeckCard>().isFaceUp) {
            retVal = true;
        }

        return retVal;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public CardPlayRecommendation CheckForDemandConcedeEndGamePlay() {
        Debug.Log("Executing TutorialMain.CheckForDemandConcedeEndGamePlay");
        CardPlayRecommendation recommendation = CardPlayRecommendation.None;

        // Nothing is recommended unless at least one of the bus, money or weapons demands is face
        // up. All three tiers below use 4 conversation points as the target.
        if (IsBusDemandAvailable() || isMoneyDemandAvailable() || isWeaponDemandAvailable()) {
            Debug.Log("TutorialMain.CheckForDemandConcedeEndGamePlay - at lest one demand card present");
            int heldHostageCount = heldHostages.GetComponent<Counter>().GetValue();
            // A held hostage is discounted when the abductor is eliminated and the game is not
            // over. This changes only the local count: with one held hostage and an eliminated
            // abductor the count becomes 0 and passes the bus and weapons test.
            if (heldHostageCount > 0 && GetComponent<GameControl>().gameState != GameControl.GameStates.GameOver && GetComponent<GameControl>().IsAbductorEliminated()) {
                heldHostageCount--;
            }
            Debug.Log("TutorialMain.CheckForDemandConcedeEndGamePlay - held hostage count = " + heldHostageCount);

            if (IsBusDemandAvailable()) {
                Debug.Log("TutorialMain.CheckForDemandConcedeEndGamePlay - checking for bus win");

                // Tiers: a counter of 4 or more concedes at once; the counter plus the whole hand
                // reaching 4 plays for 4 and then concedes; otherwise adding the Small talk count
                // once more can still reach Conv4Play. Example: counter 1, a hand of 2 with one
                // Small talk gives 3, then 3 + 1 = 4, so Conv4Play.
                if (heldHostageCount < 1) {
                    Debug.Log("TutorialMain.CheckForDemandConcedeEndGamePlay - held hostage check good");
                    if (convCounter.GetComponent<Counter>().GetValue() >= 4) {
                        recommendation = CardPlayRecommendation.ConcedeBusForWin;
                    }
                    else if (NewConvPointPotential(true) + convCounter.GetComponent<Counter>().GetValue() >= 4) {
                        recommendation = CardPlayRecommendation.Conv4PlayAndBusForWin;
                    }
                    else if (NewConvPointPotential(true) + convCounter.GetComponent<Counter>().GetValue() + ConvCardCount() >= 4) {
                        recommendation = CardPlayRecommendation.Conv4Play;
                    }
                }
            }

            // Weapons is checked only if the bus check produced nothing, and money only if neither
            // produced anything.
            if (isWeaponDemandAvailable() && recommendation == CardPlayRecommendation.None) {
                Debug.Log("TutorialMain.CheckForDemandConcedeEndGamePlay - checking for weapon supply win");

                // Weapons uses the same zero-hostage test and the same three tiers as the bus
                // check, and only runs when the bus check left None.
                if (heldHostageCount < 1) {
                    Debug.Log("TutorialMain.CheckForDemandConcedeEndGamePlay - held hostage check good");
                    if (convCounter.GetComponent<Counter>().GetValue() >= 4) {
                        recommendation = CardPlayRecommendation.ConcedeSupplyOfWeaponsForWin;
                    }
                    else if (NewConvPointPotential(true) + convCounter.GetComponent<Counter>().GetValue() >= 4) {
                        recommendation = CardPlayRecommendation.Conv4PlayAndSupplyOfWeaponsForWin;
                    }
                    else if (NewConvPointPotential(true) + convCounter.GetComponent<Counter>().GetValue() + ConvCardCount() >= 4) {
                        recommendation = CardPlayRecommendation.Conv4Play;
                    }
                }
            }
            if (isMoneyDemandAvailable() && recommendation == CardPlayRecommendation.None) {
                Debug.Log("TutorialMain.CheckForDemandConcedeEndGamePlay - checking for money win");

                // Money tolerates one held hostage (count below 2), unlike bus and weapons, which
                // need none.
                if (heldHostageCount < 2) {
                    Debug.Log("TutorialMain.CheckForDemandConcedeEndGamePlay - held hostage check good");
                    if (convCounter.GetComponent<Counter>().GetValue() >= 4) {
                        recommendation = CardPlayRecommendation.ConcedeTenMillionForWin;
                    }
                    else if (NewConvPointPotential(true) + convCounter.GetComponent<Counter>().GetValue() >= 4) {
                        recommendation = CardPlayRecommendation.Conv4PlayAndTenMillionForWin;
                    }
                    else if (NewConvPointPotential(true) + convCounter.GetComponent<Counter>().GetValue() + ConvCardCount() >= 4) {
                        recommendation = CardPlayRecommendation.Conv4Play;
                    }
                }
            }
        }

        Debug.Log("TutorialMain.CheckForDemandConcedeEndGamePlay returns: " + recommendation);
        return recommendation;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public CardPlayRecommendation CheckForWaterDemandConcede() {
        CardPlayRecommendation recommendation = CardPlayRecommendation.None;

        // Unlike the Is...Available helpers, the mere presence of Water in the terror demand deck
        // is enough; its face-up state is not checked, and the same holds for the Food lookup
        // below.
        int waterIdx = terrorDemandDeck.GetComponent<Deck>().GetCardIdxForName("Water");
        if (waterIdx != -1) {
            // Skipped only when GameControl.changeOfPlans is set and the threat counter is 7 or
            // more; otherwise Food still in the deck makes the advice strong, and its absence
            // makes it weak.
            if (!GetComponent<GameControl>().changeOfPlans || threatCounter.GetComponent<Counter>().GetValue() < 7) {
                int foodIdx = terrorDemandDeck.GetComponent<Deck>().GetCardIdxForName("Food");
                if (foodIdx != -1) {
                    recommendation = CardPlayRecommendation.ConcedeWaterStrong;
                }
                else {
                    recommendation = CardPlayRecommendation.ConcedeWaterWeak;
                }
            }
        }

        return recommendation;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public VictoryProbability GetVictoryProbability() {
        // Starts from VictoryUnlikely and estimates how many hostages would remain after the
        // concede options. A remaining count of 1 or less lifts the result to likely or moderate.
        VictoryProbability probability = VictoryProbability.VictoryUnlikely;

        int heldHostageCount = heldHostages.GetComponent<Counter>().GetValue();
        // Same adjustment as in CheckForDemandConcedeEndGamePlay: an eliminated abductor in a
        // running game discounts one held hostage.
        if (heldHostageCount > 0 && GetComponent<GameControl>().gameState != GameControl.GameStates.GameOver && GetComponent<GameControl>().IsAbductorEliminated()) {
            heldHostageCount--;
        }

        // Bus or weapons together with a non-purchase potential of 4 subtracts one hostage, and
        // money with the same potential subtracts two more; both can apply, and the count may go
        // negative. Example: 3 held, abductor active, money only, potential 5 gives 3 - 2 = 1.
        if (IsBusDemandAvailable() || isWeaponDemandAvailable()) {
            if (ConvPointPotential(false) >= 4) {
                heldHostageCount--;
            }
        }
        if (isMoneyDemandAvailable() && ConvPointPotential(false) >= 4) {
            heldHostageCount -= 2;
        }

        if (heldHostageCount <= 1) {
            // With the count at 1 or less, a threat below 7 and a Minor extraction in hand make
            // victory likely; otherwise it is moderate.
            if (threatCounter.GetComponent<Counter>().GetValue() < 7 && HostageReleaseCardCount() >= 1) {
                probability = VictoryProbability.VictoryLikely;
            }
            else {
                probability = VictoryProbability.VictoryModerate;
            }
        }

        return probability;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public CardPlayRecommendation CheckForLikelyVictoryCardPlay() {
        CardPlayRecommendation recommendation = CardPlayRecommendation.None;

        // Each rule returns immediately, so the order is the priority. This first rule repeats the
        // Keep cool test of CheckForThreatPlay without its exact-7 case.
        if (ThreatCardCount() > 0) {
            if ((threatCounter.GetComponent<Counter>().GetValue() - ThreatCardCount()) <= 1) {
                return CardPlayRecommendation.ThreatPlay;
            }
        }
        // Media Coverage is conceded only while the threat counter is between 2 and 4 inclusive.
        if (IsMediaCoverageAvailable() && threatCounter.GetComponent<Counter>().GetValue() <= 4 && threatCounter.GetComponent<Counter>().GetValue() >= 2) {
            return CardPlayRecommendation.ConcedeMediaCoverageBuyComingToTalk;
        }
        // Bus, then helicopter, then armored truck are tried, each needing a non-purchase
        // potential of at least 4.
        if (IsBusDemandAvailable() && ConvPointPotential(false) >= 4) {
            return CardPlayRecommendation.Conv4PlayNoConvConcedeBus;
        }
        if (IsHelicopterDemandAvailable() && ConvPointPotential(false) >= 4) {
            return CardPlayRecommendation.Conv4PlayNoConvConcedeHelicopter;
        }
        if (IsArmoredTruckDemandAvailable() && ConvPointPotential(false) >= 4) {
            return CardPlayRecommendation.Conv4PlayNoConvConcedeArmoredCarBuyComingToTalk;
        }
        // A trust card is suggested unless improveAllNextRolls is already set; the dice card and
        // the extraction card follow in that order, and None is returned when nothing matches.
        if (RollImprovementCardCount() >= 1 && !GetComponent<GameControl>().improveAllNextRolls) {
            return CardPlayRecommendation.RollImprovementPlay;
        }
        if (DiceImprovementCardCount() >= 1) {
            return CardPlayRecommendation.DiceImprovementPlay;
        }
        if (HostageReleaseCardCount() >= 1) {
            return CardPlayRecommendation.HostageReleasePlay;
        }

        return recommendation;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public CardPlayRecommendation CheckForModerateVictoryCardPlay() {
        CardPlayRecommendation recommendation = CardPlayRecommendation.None;

        // At a threat of 7, conceding weapons with a reachable 4 comes first, then any Keep cool.
        // If neither applies, the method falls through to the extraction-buying rules below.
        if (threatCounter.GetComponent<Counter>().GetValue() == 7) {
            if (isWeaponDemandAvailable() && ConvPointPotential(false) >= 4) {
                return CardPlayRecommendation.Conv4PlayNoConvConcedeWeapons;
            }
            else if (ThreatCardCount() >= 1) {
                return CardPlayRecommendation.ThreatPlay;
            }
        }
        // The buying rules run only with no Minor extraction in hand; when one is held the method
        // returns None, and GetRecommendationForCardPlay then falls back to its normal checks.
        if (HostageReleaseCardCount() == 0) {
            if (IsMediaCoverageAvailable() && threatCounter.GetComponent<Counter>().GetValue() <= 4 && threatCounter.GetComponent<Counter>().GetValue() >= 2) {
                return CardPlayRecommendation.ConcedeMediaCoverageBuyExtraction;
            }
            else if (IsArmoredTruckDemandAvailable() && ConvPointPotential(false) >= 4) {
                return CardPlayRecommendation.Conv4PlayNoConvConcedeArmoredCarBuyExtraction;
            }
            else if (convCounter.GetComponent<Counter>().GetValue() >= 3) {
                return CardPlayRecommendation.BuyExtraction;
            }
            else if (ConvPointPotential(true) >= 3) {
                if (ConvCardCount() >= 1) {
                    return CardPlayRecommendation.Conv3PlayWithConv;
                }
                else {
                    return CardPlayRecommendation.Conv3PlayNoConv;
                }
            }
            else if (ConvCardCount() >= 1) {
                return CardPlayRecommendation.ConvSmallPlayWithConv;
            }
        }

        return recommendation;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public CardPlayRecommendation CheckForLastTurnPlay() {
        Debug.Log("Executing TutorialMain.CheckForLastTurnPlay()");
        CardPlayRecommendation recommendation = CardPlayRecommendation.None;
        // The estimate decides which branch runs; an unlikely victory is reported as
        // VictoryUnlikely, without inspecting the hand.
        VictoryProbability probability = GetVictoryProbability();
        Debug.Log("TutorialMain.CheckForLastTurnPlay() - probability of win = " + probability);

        switch (probability) {
            case VictoryProbability.VictoryLikely:
                recommendation = CheckForLikelyVictoryCardPlay();
                break;
            case VictoryProbability.VictoryModerate:
                recommendation = CheckForModerateVictoryCardPlay();
                break;
            case VictoryProbability.VictoryUnlikely:
                recommendation = CardPlayRecommendation.VictoryUnlikely;
                break;
            default:
                break;
        }

        Debug.Log("TutorialMain.CheckForLastTurnPlay() returns " + recommendation);
        return recommendation;
    }

    //-----------------------------------------------------------------------------------------------------------------

    public CardPlayRecommendation GetRecommendationForCardPlay(bool prevThreatRollFailed) {
        // These logs recompute each count, so every scan runs again before the decision itself.
        Debug.Log("Threat card count = " + ThreatCardCount());
        Debug.Log("Demand card count = " + DemandCardCount());
        Debug.Log("Conv card count = " + ConvCardCount());
        Debug.Log("Hostage save card count = " + HostageReleaseCardCount());
        Debug.Log("Conv potential = " + NewConvPointPotential(false));
        Debug.Log("Hostage cards available = " + GetNumHostageReleaseCardsAvailForPurchase());

        CardPlayRecommendation recommendation = CardPlayRecommendation.None;

        // Buying is the first advice when the terror deck is empty, the zero-point market has
        // cards and the hand holds fewer than 10; the same 10-card limit shapes
        // GetRecommendationForCardPurchase.
        if (terrorDeck.GetComponent<TerrorDeck>().cardCount == 0 && GetNumZeroCostCardsAvailForPurchase() > 0 && playerHand.GetComponent<Deck>().cardCount < 10) {
            recommendation = CardPlayRecommendation.PurchaseCards;
        }

        if (recommendation == CardPlayRecommendation.None) {
            // The end-game concede check always runs first. The water concede and the last-turn
            // logic are consulted only when GameControl.AbductorWillEscape reports true and
            // nothing has been chosen yet.
            recommendation = CheckForDemandConcedeEndGamePlay();
            if (recommendation == CardPlayRecommendation.None && GetComponent<GameControl>().AbductorWillEscape()) {
                recommendation = CheckForWaterDemandConcede();
                if (recommendation == CardPlayRecommendation.None) {
                    recommendation = CheckForLastTurnPlay();
                }
            }
            if (recommendation == CardPlayRecommendation.None) {
                // EndConv is the default and stays in place with an empty hand. Otherwise the
                // threat, demand, hostage-release and normal checks run in that order, and the
                // normal check always produces a value.
                recommendation = CardPlayRecommendation.EndConv;
                if (playerHand.GetComponent<Deck>().cardCount > 0) {
                    recommendation = CheckForThreatPlay();
                    if (recommendation == CardPlayRecommendation.None) {
                        recommendation = CheckForDemandPlay();
                    }
                    if (recommendation == CardPlayRecommendation.None) {
                        recommendation = CheckForHostageReleasePlay();
                    }
                    if (recommendation == CardPlayRecommendation.None) {
                        recommendation = CheckForNormalPlay(prevThreatRollFailed);
                    }
                }
            }
        }
        // With the terror deck empty, plain EndConv is replaced by VictoryUnlikely, which
        // IsMultistepPlay treats as multistep.
        if (terrorDeck.GetComponent<TerrorDeck>().cardCount == 0 && recommendation == CardPlayRecommendation.EndConv) {
            recommendation = CardPlayRecommendation.VictoryUnlikely;
        }

        Debug.Log("Tutorial CARD PLAY advice = " + recommendation);
        return recommendation;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public bool Convert4Possible(int numFours) {
        bool retVal = false;

        // Converting a four needs at least one four on the dice and at least two cards in the
        // hand; with fewer, no convert-four advice is computed and the reroll rules alone decide.
        if (numFours > 0 && playerHand.GetComponent<Deck>().cardCount >= 2) {
            retVal = true;
        }

        return retVal;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public RerollRecommendation GetRecommendationForReroll(DeckCard.CardType cardType, int cardId, int numSuccesses, int numFours, int numDice) {
        RerollRecommendation recommendation = RerollRecommendation.None;
        Convert4Recommendation convert4Recommendation = Convert4Recommendation.None;

        // The convert-four advice for the same roll is computed first, because the decisions below
        // are built on it.
        if (Convert4Possible(numFours)) {
            convert4Recommendation = GetRecommendationForConvertFour(cardType, cardId, numSuccesses, numFours);
        }
        // With two dice and a mandatory or recommended conversion, there is no reroll when exactly
        // one die succeeded or both dice show fours.
        if (convert4Recommendation == Convert4Recommendation.Convert4Mandatory || convert4Recommendation == Convert4Recommendation.Convert4Recommended) {
            if (numDice == 2) {
                if (numSuccesses == 1 || numFours == 2) {
                    recommendation = RerollRecommendation.DontReroll;
                }
            }
        }
        if (convert4Recommendation == Convert4Recommendation.Convert4Mandatory || convert4Recommendation == Convert4Recommendation.Convert4Recommended) {
            // A hand of exactly two cards also blocks a reroll whenever a conversion is mandatory
            // or recommended.
            if (playerHand.GetComponent<Deck>().cardCount == 2) {
                recommendation = RerollRecommendation.DontReroll;
            }
        }
        if (recommendation == RerollRecommendation.None) {
            // Reached only while the advice is still None. A recommended conversion always blocks
            // the reroll, but a mandatory one does so only with a single die. Example: two dice,
            // zero successes, one four and a hand of 3 with a mandatory conversion fall through to
            // the card-specific rules.
            if ((numDice == 1 && convert4Recommendation == Convert4Recommendation.Convert4Mandatory) || convert4Recommendation == Convert4Recommendation.Convert4Recommended) {
                recommendation = RerollRecommendation.DontReroll;
            }
            else if (cardType == DeckCard.CardType.Terrorist) {
                if (terrorCardDictionary.GetComponent<TerrorCardDictionary>().GetCardName(cardId) == "Hostage Escape Attempt") {
                    recommendation = RerollRecommendation.DontReroll;
                    // A failed Hostage Escape Attempt forces a reroll when killed + 1 >= held +
                    // rescued, or when the terror deck is empty. Example: killed 2, held 2,
                    // rescued 1 gives 3 >= 3, so RerollMandatory.
                    if (numSuccesses == 0 && killedHostages.GetComponent<Counter>().GetValue() + 1 >= heldHostages.GetComponent<Counter>().GetValue() + rescuedHostages.GetComponent<Counter>().GetValue()) {
                        recommendation = RerollRecommendation.RerollMandatory;
                    }
                    else if (numSuccesses == 0 && terrorDeck.GetComponent<Deck>().cardCount == 0) {
                        recommendation = RerollRecommendation.RerollMandatory;
                    }
                }
            }
            else if (cardType == DeckCard.CardType.EscapeDemand) {
                // Only a zero-success Secret Passage roll gets advice among escape cards; any
                // other escape card leaves None.
                if (numSuccesses == 0 && escapeDemandCardDictionary.GetComponent<EscapeDemandCardDictionary>().GetCardName(cardId) == "Secret Passage") {
                    recommendation = RerollRecommendation.RerollMandatory;
                }
            }
            else if (cardType == DeckCard.CardType.Conversation) {
                // This water rule applies to every conversation card, before its name is checked:
                // the water demand was conceded, Food is not face up and the roll had no success.
                if (GetComponent<GameControl>().terrorDemandWaterConceded && !IsFoodDemandAvailable() && numSuccesses == 0) {
                    recommendation = RerollRecommendation.RerollMandatory;
                }
                else if (convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "What are your demands?") {
                    recommendation = RerollRecommendation.DontReroll;
                    // A failed demand roll is worth rerolling only while demands remain hidden and
                    // no other demand card is in the hand.
                    if (!AllDemandsRevealed() && numSuccesses == 0 && DemandCardCount() == 0) {
                        recommendation = RerollRecommendation.RerollRecommended;
                    }
                }
                else if (convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "Keep cool") {
                    recommendation = RerollRecommendation.DontReroll;
                    // For Keep cool, a failed roll is a recommended reroll at a threat of 2 and a
                    // mandatory one at 7, in both cases only with no Keep cool left in the hand.
                    if (threatCounter.GetComponent<Counter>().GetValue() == 2 && numSuccesses == 0 && ThreatCardCount() == 0) {
                        recommendation = RerollRecommendation.RerollRecommended;
                    }
                    else if (threatCounter.GetComponent<Counter>().GetValue() == 7 && numSuccesses == 0 && ThreatCardCount() == 0) {
                        recommendation = RerollRecommendation.RerollMandatory;
                    }
                }
                else if (convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "Small talk") {
                    recommendation = RerollRecommendation.DontReroll;
                }
                else if (convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "Minor extraction") {
                    recommendation = RerollRecommendation.DontReroll;
                    // One success on Minor extraction is worth rerolling for more while any
                    // hostage is still held.
                    if (numSuccesses == 1) {
                        if (heldHostages.GetComponent<Counter>().GetValue() > 0) {
                            recommendation = RerollRecommendation.RerollRecommended;
                        }
                    }
                    else if (numSuccesses == 0) {
                        recommendation = RerollRecommendation.DontReroll;
                        // With zero successes the same killed + 1 >= held + rescued test as for
                        // Hostage Escape Attempt makes the reroll mandatory. Otherwise a single
                        // four plus at least two Small talk, Keep cool or demand cards makes it
                        // recommended.
                        if (killedHostages.GetComponent<Counter>().GetValue() + 1 >= heldHostages.GetComponent<Counter>().GetValue() + rescuedHostages.GetComponent<Counter>().GetValue()) {
                            recommendation = RerollRecommendation.RerollMandatory;
                        }
                        else if (numFours == 1 & (ConvCardCount() + ThreatCardCount() + DemandCardCount()) >= 2) {
                            recommendation = RerollRecommendation.RerollRecommended;
                        }
                    }
                }
                else if (convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "You need to trust me") {
                    recommendation = RerollRecommendation.DontReroll;
                }
            }
        }

        Debug.Log("Tutorial REROLL advice = " + recommendation);
        return recommendation;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public Convert4Recommendation GetRecommendationForConvertFour(DeckCard.CardType cardType, int cardId, int numSuccesses, int numFours) {
        Convert4Recommendation recommendation = Convert4Recommendation.None;

        // The rules follow the reroll rules card by card, with some differences: Secret Passage is
        // mandatory whatever the successes, and the demand and Keep cool rules ignore how many of
        // those cards remain in the hand.
        if (cardType == DeckCard.CardType.Terrorist) {
            if (terrorCardDictionary.GetComponent<TerrorCardDictionary>().GetCardName(cardId) == "Hostage Escape Attempt") {
                recommendation = Convert4Recommendation.DontConvert4;
                // Same hostage test as the reroll rule: killed + 1 >= held + rescued, or an empty
                // terror deck, after zero successes makes conversion mandatory.
                if (numSuccesses == 0 && killedHostages.GetComponent<Counter>().GetValue() + 1 >= heldHostages.GetComponent<Counter>().GetValue() + rescuedHostages.GetComponent<Counter>().GetValue()) {
                    recommendation = Convert4Recommendation.Convert4Mandatory;
                }
                else if (numSuccesses == 0 && terrorDeck.GetComponent<Deck>().cardCount == 0) {
                    recommendation = Convert4Recommendation.Convert4Mandatory;
                }
            }
        }
        else if (cardType == DeckCard.CardType.EscapeDemand) {
            if (escapeDemandCardDictionary.GetComponent<EscapeDemandCardDictionary>().GetCardName(cardId) == "Secret Passage") {
                recommendation = Convert4Recommendation.Convert4Mandatory;
            }
        }
        else if (cardType == DeckCard.CardType.Conversation) {
            if (GetComponent<GameControl>().terrorDemandWaterConceded && !IsFoodDemandAvailable() && numSuccesses == 0) {
                recommendation = Convert4Recommendation.Convert4Mandatory;
            }
            else if (convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "What are your demands?") {
                recommendation = Convert4Recommendation.DontConvert4;
                if (!AllDemandsRevealed() && numSuccesses == 0) {
                    recommendation = Convert4Recommendation.Convert4Recommended;
                }
            }
            else if (convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "Keep cool") {
                recommendation = Convert4Recommendation.DontConvert4;
                // Keep cool conversion is recommended at a threat of 2 and mandatory at 7, each
                // only after zero successes.
                if (threatCounter.GetComponent<Counter>().GetValue() == 2 && numSuccesses == 0) {
                    recommendation = Convert4Recommendation.Convert4Recommended;
                }
                else if (threatCounter.GetComponent<Counter>().GetValue() == 7 && numSuccesses == 0) {
                    recommendation = Convert4Recommendation.Convert4Mandatory;
                }
            }
            else if (convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "Small talk") {
                recommendation = Convert4Recommendation.DontConvert4;
            }
            else if (convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "Minor extraction") {
                recommendation = Convert4Recommendation.DontConvert4;
                if (numSuccesses == 1) {
                    // One success with hostages still held recommends converting a four.
                    if (heldHostages.GetComponent<Counter>().GetValue() > 0) {
                        recommendation = Convert4Recommendation.Convert4Recommended;
                    }
                }
                else if (numSuccesses == 0) {
                    recommendation = Convert4Recommendation.DontConvert4;
                    // With zero successes, the hostage test makes conversion mandatory; otherwise
                    // two fours and at least four cards in the hand recommend converting both.
                    if (killedHostages.GetComponent<Counter>().GetValue() + 1 >= heldHostages.GetComponent<Counter>().GetValue() + rescuedHostages.GetComponent<Counter>().GetValue()) {
                        recommendation = Convert4Recommendation.Convert4Mandatory;
                    }
                    else if (numFours == 2 & playerHand.GetComponent<Deck>().cardCount >= 4) {
                        recommendation = Convert4Recommendation.ConvertTwo4sRecommended;
                    }
                }
            }
            else if (convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "You need to trust me") {
                recommendation = Convert4Recommendation.DontConvert4;
            }
        }
        Debug.Log("Tutorial CONVERT 4 advice = " + recommendation);
        return recommendation;
    }

    //-----------------------------------------------------------------------------------------------------------------

    public int GetNumZeroCostCardsAvailForPurchase() {
        // Counts the whole zero-point market with no name filter, so every card there counts as
        // free.
        return zeroPointMarketCards.GetComponent<Deck>().cardCount;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public int GetNumImproveRollCardsAvailForPurchase() {
        int count = 0;
        // Counts active "You need to trust me" cards in the two-point market.
        for (int i=0; i<twoPointMarketCards.GetComponent<Deck>().cards.Length; i++) {
            GameObject card = twoPointMarketCards.GetComponent<Deck>().cards[i];
            int cardId = card.GetComponent<DeckCard>().cardId;
            if (card.activeInHierarchy &&
                convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "You need to trust me") {
                count++;
            }
        }
        return count;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public int GetNumRerollCardsAvailForPurchase() {
        int count = 0;
        for (int i=0; i<onePointMarketCards.GetComponent<Deck>().cards.Length; i++) {
            GameObject card = onePointMarketCards.GetComponent<Deck>().cards[i];
            int cardId = card.GetComponent<DeckCard>().cardId;
            if (card.activeInHierarchy &&
                convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "What I meant was...") {
                count++;
            }
        }
        return count;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public int GetNumHostageReleaseCardsAvailForPurchase() {
        int count = 0;
        // Counts active "Minor extraction" cards in the three-point market; CheckForNormalPlay
        // compares the result with 2 and with 1 to choose its conversation target.
        for (int i=0; i<threePointMarketCards.GetComponent<Deck>().cards.Length; i++) {
            GameObject card = threePointMarketCards.GetComponent<Deck>().cards[i];
            int cardId = card.GetComponent<DeckCard>().cardId;
            if (card.activeInHierarchy &&
                convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "Minor extraction") {
                count++;
            }
        }
        return count;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public int GetImproveDiceCardsAvailForPurchase() {
        int count = 0;
        for (int i=0; i<fivePointMarketCards.GetComponent<Deck>().cardCount; i++) {
            GameObject card = fivePointMarketCards.GetComponent<Deck>().cards[i];
            int cardId = card.GetComponent<DeckCard>().cardId;
            if (card.activeInHierarchy &&
                convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardName(cardId) == "I'm coming in to talk") {
                count++;
            }
        }
        return count;
    }
    //-----------------------------------------------------------------------------------------------------------------

    public PurchaseRecommendation GetRecommendationForCardPurchase(int pointsToSpend) {
        Debug.Log("Executing GetRecommendationForCardPurchase() - pointsToSpend = " + pointsToSpend + "\n");
        // Spends points greedily: hostage-release cards first, then repeated passes over dice,
        // roll and reroll cards, then decides how many free cards fit within the 10-card hand
        // limit.
        PurchaseRecommendation recommendation = new PurchaseRecommendation();

        int numZeroCostCardsAvail = GetNumZeroCostCardsAvailForPurchase();
        int numImproveRollCardsAvail = GetNumImproveRollCardsAvailForPurchase();
        int numRerollsAvail = GetNumRerollCardsAvailForPurchase();
        int numHostageReleaseCardsAvail = GetNumHostageReleaseCardsAvailForPurchase();
        int numImproveDiceCardsAvail = GetImproveDiceCardsAvailForPurchase();

        Debug.Log("GetRecommendationForCardPurchase() - cardInventory complete\n");
        Debug.Log("numZeroCostCardsAvail = " + numZeroCostCardsAvail + "\n");
        Debug.Log("numImproveRollCardsAvail = " + numImproveRollCardsAvail + "\n");
        Debug.Log("numRerollsAvail = " + numRerollsAvail + "\n");
        Debug.Log("numHostageReleaseCardsAvail = " + numHostageReleaseCardsAvail + "\n");
        Debug.Log("numImproveDiceCardsAvail = " + numImproveDiceCardsAvail + "\n");

        // Two extraction cards for 6 points are bought only when exactly two are on sale;
        // otherwise one is bought for 3. Example: 7 points with two on sale buys both and leaves 1
        // point.
        if (pointsToSpend >= 6 && numHostageReleaseCardsAvail == 2) {
            Debug.Log("Recommending purchase of 2x Hostage Release cards.");
            recommendation.hostageReleaseCards = 2;
            pointsToSpend = pointsToSpend - 6;
            numHostageReleaseCardsAvail = numHostageReleaseCardsAvail - 2;
        }
        else if (pointsToSpend >= 3 && numHostageReleaseCardsAvail >= 1) {
            Debug.Log("Recommending purchase of 1x Hostage Release card.");
            recommendation.hostageReleaseCards = 1;
            pointsToSpend = pointsToSpend - 3;
            numHostageReleaseCardsAvail--;
        }

        Debug.Log("GetRecommendationForCardPurchase() - entering while loop with " + pointsToSpend + " points\n");
        // The loop stops when the points run out or a pass buys nothing, which leaves
        // pointsLastPass equal to pointsToSpend; starting it at 999 guarantees that the first pass
        // runs.
        int pointsLastPass = 999;
        while (pointsToSpend > 0 && pointsLastPass != pointsToSpend) {
            pointsLastPass = pointsToSpend;
            // Each Improve Dice purchase costs 5 points.
            if (pointsToSpend >= 5 && numImproveDiceCardsAvail > 0) {
                Debug.Log("Recommending purchase of 1x Improve Dice card.");
                recommendation.improveDiceCards++;
                numImproveDiceCardsAvail--;
                pointsToSpend = pointsToSpend - 5;
            }
            // The 2-point step prefers the reroll pair when exactly two are on sale, and otherwise
            // buys one trust card. Example: 4 points, one trust card and two rerolls buys the pair
            // on the first pass and the trust card on the second.
            if (pointsToSpend >= 2 && (numImproveRollCardsAvail >= 1 || numRerollsAvail == 2)) {
                if (pointsToSpend >= 2 && numRerollsAvail == 2) {
                    Debug.Log("Recommending purchase of 2x Reroll cards.");
                    recommendation.rerollCards = recommendation.rerollCards + 2;
                    pointsToSpend = pointsToSpend - 2;
                    numRerollsAvail = numRerollsAvail - 2;
                }
                else if (numImproveRollCardsAvail > 0) {
                    Debug.Log("Recommending purchase of 1x Improve Roll cards.");
                    recommendation.improveRollCards++;
                    numImproveRollCardsAvail--;
                    pointsToSpend = pointsToSpend - 2;
                }
            }
            else if (pointsToSpend >= 1 && numRerollsAvail >= 1) {
                Debug.Log("Recommending purchase of 1x Reroll cards.");
                recommendation.rerollCards++;
                // A single reroll costs 1 point.
                pointsToSpend = pointsToSpend - 1;
                numRerollsAvail--;
            }
        }

        if (numZeroCostCardsAvail > 0) {
            recommendation.allZeroCards = true;
            recommendation.partialZeroCards = false;
            // Every free card is recommended when the hand plus all planned purchases plus the
            // free cards stays at 10 or fewer; otherwise only some. Example: a hand of 6, two
            // bought cards and three free cards total 11, so partialZeroCards is set.
            if ((playerHand.GetComponent<Deck>().cardCount + recommendation.hostageReleaseCards + recommendation.improveDiceCards + recommendation.improveRollCards + recommendation.rerollCards + numZeroCostCardsAvail) > 10) {
                recommendation.allZeroCards = false;
                recommendation.partialZeroCards = true;
            }
        }

        Debug.Log("Tutorial PURCHASE advice = \n" + recommendation.ToString());
        return recommendation;
    }
    //-----------------------------------------------------------------------------------------------------------------


    public bool GetRecommendationForFoodDemand() {
        bool mustConcede = false;

        // Conceding food is advised only when the abductor will escape and the player still has
        // cards in hand or can buy some; otherwise the method returns false.
        if (GetComponent<GameControl>().AbductorWillEscape()) {
            if (playerHand.GetComponent<Deck>().cardCount > 0 || GetComponent<GameControl>().CanPurchaseCards()) {
                mustConcede = true;
            }
        }

        return mustConcede;
    }
}
