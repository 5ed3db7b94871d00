/*
 * Holds the data for one terror card, set in the Unity inspector. TerrorCardDictionary reads these
 * fields by card id.
 */
using UnityEngine;

public class TerrorCard : Card
{
    #region MEMBERS

    public TerrorCardEffects effect;
    public int num;
    public bool unrevealedDemandPenalty;
    public bool concedableDemand;
    public int cost;
    public GameSettings.VillainIds villain;
    public bool useForAllVillains;

    /// <summary>
    /// Unity serializes enum fields by their integer value, so inserting or reordering members here
    /// changes the effect of cards already set up.
    /// </summary>
    public enum TerrorCardEffects {
        ThreatUp,
        ThreatDown,
        HostageEscape,
        HostageKill,
        NextTerrorCard,
        HostageEscapeAttempt,
        PossibleHostageKill,
        DiscardHalfTerrorDeck,
        ThreatToOrig,
        MoreHostages,
        MediaCoverage,
        Water,
        Food,
        PossibleCardDraw,
        DumpConvCard,
        DumpAvailCard,
        RemoveInternalInfluenceCard,
        NewSuit,
        PublicizeDocuments,
        DolphAngry,
        BulletproofVests,
        NameInformant,
        StockholmSyndrome,
        DejaVu,
        ShowOfFaith,
        HostagesOnMySide,
        HesOnTheMove,
        Refuel
    }; 

    #endregion
}
