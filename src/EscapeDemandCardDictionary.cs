/// <summary>
/// Looks up the EscapeDemandCard data of a card by id. The constants are the ids of the demands
/// the game handles by id.
/// </summary>
public class EscapeDemandCardDictionary : CardDictionary {
    public const int ARMORED_TRUCK_01_CARD_ID = 1;
    public const int BUS_02_CARD_ID = 2;
    public const int HELICOPTER_03_CARD_ID = 3;
    public const int SECRET_PASSAGE_04_CARD_ID = 4;
    public const int JET_05_CARD_ID = 5;
    public const int SPEEDBOAT_06_CARD_ID = 6;
    public const int SPEEDBOAT_WITH_EXPLOSIVES_07_CARD_ID = 7;
    public const int OPEN_THE_BORDER_08_CARD_ID = 8;

    public bool IsConcedable(int cardId) {
        return GetCard<EscapeDemandCard>(cardId).concedable;
    }

    public int GetCost(int cardId) {
        return GetCard<EscapeDemandCard>(cardId).cost;
    }
}
