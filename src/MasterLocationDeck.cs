/// <summary>
/// Gonzalo's bus location cards. Deck.Initialize fills it with ids 1 to cards.Length, the ids of
/// the location dictionary; four are dealt to the location deck at setup.
/// </summary>
public class MasterLocationDeck : Deck {
}
