/// <summary>
/// Looks up the ConversationCard data of a card by id. The effect getters hand out copies, since
/// the game adds, drops and picks effects on what they return.
/// </summary>
public class ConversationCardDictionary : CardDictionary {

    /// <summary>
    /// An id that names no card makes GetCard return null, so this getter and each one below throws
    /// a NullReferenceException rather than giving a default, unlike GetCardName.
    /// </summary>
    public int GetCost(int cardId) {
        return GetCard<ConversationCard>(cardId).cost;
    }

    public bool IsReroll(int cardId) {
        return GetCard<ConversationCard>(cardId).reroll;
    }

    public bool IsRoadblock(int cardId) {
        return GetCard<ConversationCard>(cardId).roadblock;
    }

    public bool IsInternalinfluence(int cardId) {
        return GetCard<ConversationCard>(cardId).internalInfluence;
    }

    public bool IsCancelAllHostageKills(int cardId) {
        return GetCard<ConversationCard>(cardId).cancelAllHostageKills;
    }

    public GameSettings.VillainIds GetVillain(int cardId) {
        return GetCard<ConversationCard>(cardId).villain;
    }

    public bool UseForAllVillains(int cardId) {
        return GetCard<ConversationCard>(cardId).useForAllVillains;
    }

    public ConversationCardEffects GetNoSuccessEffects(int cardId) {
        return Copy(GetCard<ConversationCard>(cardId).noSuccessEffects);
    }

    public ConversationCardEffects GetOneSuccessEffects(int cardId) {
        return Copy(GetCard<ConversationCard>(cardId).oneSuccessEffects);
    }

    public ConversationCardEffects GetTwoSuccessEffects(int cardId) {
        return Copy(GetCard<ConversationCard>(cardId).twoSuccessEffects);
    }

    /// <summary>
    /// choice is copied as well, so the copy alone decides whether the player picks one effect or
    /// all of them apply.
    /// </summary>
    private static ConversationCardEffects Copy(ConversationCardEffects source) {
        ConversationCardEffects copy = new ConversationCardEffects();
        // Clone gives a new array that holds the same effect objects. AddEffect and DeleteEffect
        // put new arrays on the copy and leave the card's own list as it was, but changing num or
        // effect on an element changes the card too.
        copy.effects = (ConversationCardEffect[])source.effects.Clone();
        copy.choice = source.choice;
        return copy;
    }
}
