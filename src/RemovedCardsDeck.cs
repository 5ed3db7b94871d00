/// <summary>
/// Cards taken out of the game for good (one such deck per card kind); kept only to be saved and
/// restored with the game.
/// </summary>
public class RemovedCardsDeck : Deck {
}
