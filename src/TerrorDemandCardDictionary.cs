/// <summary>
/// Terror cards that become demands. Their ids are terror card ids, and their data is TerrorCard
/// data, so a terror demand deck may use this dictionary or the terror card dictionary.
/// </summary>
public class TerrorDemandCardDictionary : CardDictionary {
    public const int MEDIA_COVERAGE_19_CARD_ID = 19;
    public const int WATER_20_CARD_ID = 20;
    public const int FOOD_21_CARD_ID = 21;
    public const int NEW_SUIT_27_CARD_ID = 27;
    public const int COMPANY_DOCUMENTS_28_CARD_ID = 28;
    public const int REFUEL_42_CARD_ID = 42;
}
