using UnityEngine;

/// <summary>
/// Data for one major demand card, as read through MajorDemandCardDictionary.
/// </summary>
public class MajorDemandCard : Card {
    /// <summary>
    /// Conversation points needed to concede it.
    /// </summary>
    public int cost;
    public bool concedable;
    /// <summary>
    /// The villain that makes this demand, or, with useForAllVillains, every villain.
    /// </summary>
    public GameSettings.VillainIds villain;
    public bool useForAllVillains;
    /// <summary>
    /// Major demand backs differ from villain to villain.
    /// </summary>
    public Texture back;
}
