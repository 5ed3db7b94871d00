/*
 * Looks up terror card data by id. Every getter builds the key "Card" plus the id, so id 12
 * becomes "Card12", fetches that object from the inherited dict and returns one field of its
 * TerrorCard component.
 */
using UnityEngine;

public class TerrorCardDictionary : CardDictionary {

    #region PUBLIC_METHODS

    public bool UseForAllVillains( int cardId ) {
        return dict["Card" + cardId.ToString()].GetComponent<TerrorCard>().useForAllVillains;
    }

    public GameSettings.VillainIds GetVillain( int cardId ) {
        return dict["Card" + cardId.ToString()].GetComponent<TerrorCard>().villain;
    }

    public bool IsConcedableDemand( int cardId ) {
        return dict["Card" + cardId.ToString()].GetComponent<TerrorCard>().concedableDemand;
    }

    public int GetCost( int cardId ) {
        return dict["Card" + cardId.ToString()].GetComponent<TerrorCard>().cost;
    }

    public TerrorCard.TerrorCardEffects GetTerrorEffect( int cardId ) {
        return dict["Card" + cardId.ToString()].GetComponent<TerrorCard>().effect;
    }

    public int GetNum( int cardId ) {
        return dict["Card" + cardId.ToString()].GetComponent<TerrorCard>().num;
    }

    public bool GetUnrevealedDemandPenalty( int cardId ) {
        return dict["Card" + cardId.ToString()].GetComponent<TerrorCard>().unrevealedDemandPenalty;
    }

    #endregion
}
