/// <summary>
/// One effect of a conversation card result: what happens and by how much.
/// </summary>
public class ConversationCardEffect {
    public ConversationEffects effect;
    /// <summary>
    /// The amount, for example the number of points or hostages; 0 where the effect has none.
    /// </summary>
    public int num;

    public enum ConversationEffects {
        RevealDemand,
        ConvUp,
        HostageEscape,
        ThreatDown,
        ReorderRedCards,
        EndConv,
        ThreatUp,
        ConvDown,
        ImproveNextRoll,
        ImproveAllNext,
        HostageKill,
        AddDiceToNext,
        RemoveDiceFromNext,
        AddDiceToAllNext,
        DeleteCard,
        AbductorEliminated,
        AbductorEscapes,
        AddRedCards,
        DemandConcedeBonus,
        RemoveInternalInfluence,
        SkipRedCard,
        DiscardLocation,
        StopBus
    }

    public ConversationCardEffect(ConversationEffects effect, int num) {
        this.effect = effect;
        this.num = num;
    }
}
