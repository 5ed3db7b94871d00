/*
 * Villain card data: back texture, starting threat, hostage and demand counts, and villain id.
 */
using UnityEngine;

public class VillainCard : Card
{
    public Texture back;
    public int startingThreat;
    public int numHostages;
    public int numMajorDemands;
    public int numEscapeDemands;
    public GameSettings.VillainIds villainId;
}
