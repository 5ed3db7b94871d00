/// <summary>
/// An escape demand card on the board; a tap zooms its deck (DeckCard listens for the taps).
/// </summary>
public class EscapeDemandDeckCard : DeckCard {
}
