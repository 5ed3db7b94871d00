using UnityEngine;

/// <summary>
/// Deck with no behaviour of its own beyond refreshing its roundel each frame.
/// </summary>
public class TerrorDemandDeck : Deck
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        UpdateRoundel();
    }
}
