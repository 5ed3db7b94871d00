/// <summary>
/// The abductor's major demands on the board.
/// </summary>
public class MajorDemandDeck : DemandDeck {
}
