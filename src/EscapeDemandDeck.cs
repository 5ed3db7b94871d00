/// <summary>
/// The abductor's escape demands on the board.
/// </summary>
public class EscapeDemandDeck : DemandDeck {
}
