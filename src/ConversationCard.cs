/// <summary>
/// Data for one conversation card, as read through ConversationCardDictionary.
/// </summary>
public class ConversationCard : Card {
    public int cost;
    public bool reroll;
    public bool roadblock;
    public bool internalInfluence;
    public bool cancelAllHostageKills;
    /// <summary>
    /// With useForAllVillains the card is used in every game with its expansion, otherwise only
    /// against this villain.
    /// </summary>
    public GameSettings.VillainIds villain;
    public bool useForAllVillains;
    public ConversationCardEffects noSuccessEffects;
    public ConversationCardEffects oneSuccessEffects;
    public ConversationCardEffects twoSuccessEffects;
}
