/// <summary>
/// Free-card bonus of a conceded demand (Fugitives, Media Coverage, Armored Truck): counts the
/// free cards taken; GameControl closes the dialog when the bonus is used up.
/// </summary>
public class DemandBuyBonusDialog : DiscardModeDialog {
}
