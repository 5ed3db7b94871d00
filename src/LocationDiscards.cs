/// <summary>
/// Bus locations already drawn; the top card is the bus's current location.
/// </summary>
public class LocationDiscards : Deck {
}
