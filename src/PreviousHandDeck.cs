/// <summary>
/// The cards left in the hand from the previous conversation; kept only to be saved and restored
/// with the game.
/// </summary>
public class PreviousHandDeck : Deck {
}
