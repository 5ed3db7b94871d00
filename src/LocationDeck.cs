/// <summary>
/// Draw pile of bus locations; each draw deals one card face up onto the location discards, whose
/// top card is where the bus is.
/// </summary>
public class LocationDeck : Deck {
}
