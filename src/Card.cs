using UnityEngine;

/// <summary>
/// Data of one card, held by a child "Card" + id of a CardDictionary: its name, face picture and
/// the expansion it comes with (0 for the base game, 1 to 4 for expansions 1 to 4).
/// </summary>
public class Card : MonoBehaviour {
    public string cardName;
    public Texture face;
    public int expansion;
}
