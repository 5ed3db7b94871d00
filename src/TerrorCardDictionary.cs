using UnityEngine;

/// <summary>
/// Looks up the TerrorCard fields of a card by id. Each method reads the entry "Card" plus the id,
/// for example id 12 reads "Card12", and fails if no such entry is present.
/// </summary>
public class TerrorCardDictionary : CardDictionary {

    #region PUBLIC_METHODS

    public bool UseForAllVillains( int cardId ) {
        string dictKey = "Card" + cardId.ToString();
        Transform temp = dict[dictKey];
        TerrorCard tmp = temp.GetComponent<TerrorCard>();
        return tmp.useForAllVillains;
    }

    public GameSettings.VillainIds GetVillain( int cardId ) {
        string dictKey = "Card" + cardId.ToString();
        Transform temp = dict[dictKey];
        TerrorCard tmp = temp.GetComponent<TerrorCard>();
        return tmp.villain;
    }

    public bool IsConcedableDemand( int cardId ) {
        string dictKey = "Card" + cardId.ToString();
        Transform temp = dict[dictKey];
        TerrorCard tmp = temp.GetComponent<TerrorCard>();
        return tmp.concedableDemand;
    }

    public int GetCost( int cardId ) {
        string dictKey = "Card" + cardId.ToString();
        Transform temp = dict[dictKey];
        TerrorCard tmp = temp.GetComponent<TerrorCard>();
        return tmp.cost;
    }

    public TerrorCard.TerrorCardEffects GetTerrorEffect( int cardId ) {
        string dictKey = "Card" + cardId.ToString();
        Transform tempFace = dict[dictKey];
        TerrorCard tempCard = tempFace.GetComponent<TerrorCard>();
        return tempCard.effect;
    }

    public int GetNum( int cardId ) {
        string dictKey = "Card" + cardId.ToString();
        Transform tempFace = dict[dictKey];
        TerrorCard tempCard = tempFace.GetComponent<TerrorCard>();
        return tempCard.num;
    }

    public bool GetUnrevealedDemandPenalty( int cardId ) {
        string dictKey = "Card" + cardId.ToString();
        Transform tempFace = dict[dictKey];
        TerrorCard tempCard = tempFace.GetComponent<TerrorCard>();
        return tempCard.unrevealedDemandPenalty;
    }

    #endregion
}
