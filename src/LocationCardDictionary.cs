/// <summary>
/// The bus location cards of Gonzalo's game: 1 City, 2 Cliffs, 3 Desert, 4 Forest.
/// </summary>
public class LocationCardDictionary : CardDictionary {
}
