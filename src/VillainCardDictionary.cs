/*
 * Looks up a villain card by its numeric id and returns one of that card's fields. Each getter
 * builds the key "Card" plus the id and fetches the Transform from the inherited dict. It then
 * reads the VillainCard component on that Transform, so every id passed in needs an entry whose
 * object carries a VillainCard.
 */
using UnityEngine;

public class VillainCardDictionary : CardDictionary
{
    public GameSettings.VillainIds GetVillainId(int cardId)
    {
        // The key format must match the names the card entries are stored under; for example id 3
        // looks up "Card3".
        string key = "Card" + cardId;
        Transform trans = dict[key];
        VillainCard theCard = trans.GetComponent<VillainCard>();
        return theCard.villainId;
    }

    public int GetStartingThreat(int cardId)
    {
        string key = "Card" + cardId;
        Transform trans = dict[key];
        VillainCard theCard = trans.GetComponent<VillainCard>();
        return theCard.startingThreat;
    }

    public int GetNumHostages(int cardId)
    {
        string key = "Card" + cardId;
        Transform trans = dict[key];

        VillainCard theCard = trans.GetComponent<VillainCard>();
        return theCard.numHostages;
    }

    public int GetNumMajorDemands(int cardId)
    {
        string key = "Card" + cardId;
        Transform trans = dict[key];

        VillainCard theCard = trans.GetComponent<VillainCard>();
        return theCard.numMajorDemands;
    }

    public int GetNumEscapeDemands(int cardId)
    {
        string key = "Card" + cardId;
        Transform trans = dict[key];

        VillainCard theCard = trans.GetComponent<VillainCard>();
        return theCard.numEscapeDemands;
    }

    public string GetName(int cardId)
    {
        string key = "Card" + cardId;
        Transform trans = dict[key];

        VillainCard theCard = trans.GetComponent<VillainCard>();
        // cardName is declared on the Card base class, not on VillainCard.
        return theCard.cardName;
    }

    public Texture GetBack(int cardId)
    {
        string key = "Card" + cardId;
        Transform trans = dict[key];

        VillainCard theCard = trans.GetComponent<VillainCard>();
        return theCard.back;
    }
}
