/// <summary>
/// Data for one escape demand card, as read through EscapeDemandCardDictionary. Escape demands
/// serve every villain.
/// </summary>
public class EscapeDemandCard : Card {
    /// <summary>
    /// Conversation points needed to concede it.
    /// </summary>
    public int cost;
    public bool concedable;
}
