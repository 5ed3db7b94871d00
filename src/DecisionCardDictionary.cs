/// <summary>
/// The two-option decide cards shown in the card selection panel. Each decision uses its first
/// id and the next one.
/// </summary>
public class DecisionCardDictionary : CardDictionary {
    public const int BULLETPROOFVEST_CHOICE_FIRST_ID = 1;
    public const int SPEEDBOAT_CHOICE_FIRST_ID = 3;
    public const int DOLPH_ANGRY_CHOICE_FIRST_ID = 5;
}
