using UnityEngine;

/// <summary>
/// Looks up the MajorDemandCard data of a card by id. The constants are the ids of the demands
/// the game handles by id.
/// </summary>
public class MajorDemandCardDictionary : CardDictionary {
    public const int RELEASE_FUGITIVES_01_CARD_ID = 1;
    public const int MONEY_02_CARD_ID = 2;
    public const int WEAPONS_03_CARD_ID = 3;
    public const int MEDICAL_CARE_04_CARD_ID = 4;
    public const int FIRE_LEADERSHIP_05_CARD_ID = 5;
    public const int TENURE_06_CARD_ID = 6;
    public const int MONEY_07_CARD_ID = 7;
    public const int GOLDEN_PARACHUTE_08_CARD_ID = 8;
    public const int TERMINATION_09_CARD_ID = 9;
    public const int REVENGE_10_CARD_ID = 10;
    public const int RETURN_DRUGS_11_CARD_ID = 11;
    public const int EXTENDED_SILENCE_12_CARD_ID = 12;
    public const int WANT_TO_LIVE_13_CARD_ID = 13;
    public const int EVIDENCE_AGAINST_REAL_14_CARD_ID = 14;
    public const int EVIDENCE_TO_ABSOLVE_15_CARD_ID = 15;
    public const int GET_RID_OF_CHOPPERS_16_CARD_ID = 16;
    public const int I_NEED_A_FASTER_BUS_17_CARD_ID = 17;
    // The same demands 14 and 15 under the names used where the game keeps the two of them from
    // being face up together.
    public const int GENDER_AND_FAIRNESS_PLEDGE_14_CARD_ID = 14;
    public const int GET_TO_THE_BOTTOM_OF_THIS_15_CARD_ID = 15;

    public bool IsConcedable(int cardId) {
        return GetCard<MajorDemandCard>(cardId).concedable;
    }

    public int GetCost(int cardId) {
        return GetCard<MajorDemandCard>(cardId).cost;
    }

    public Texture GetBack(int cardId) {
        return GetCard<MajorDemandCard>(cardId).back;
    }

    public GameSettings.VillainIds GetVillain(int cardId) {
        return GetCard<MajorDemandCard>(cardId).villain;
    }

    public bool UseForAllVillains(int cardId) {
        return GetCard<MajorDemandCard>(cardId).useForAllVillains;
    }
}
