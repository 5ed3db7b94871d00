using UnityEngine;

/// <summary>
/// Moves the main camera between the main board and the card-purchase board, and tells the
/// layout code which kind of screen the game runs on.
/// </summary>
public class CameraControl : MonoBehaviour {
    public Vector3 mainBoardPosition;
    public Vector3 cardPurchasePosition;
    public bool atCardPurchase = false;
    // The buttons and insets drawn on the card-purchase board: only there can they be seen and
    // pressed.
    public GameObject cardPurchaseHud;

    public void MoveToCardPurchase() {
        transform.position = cardPurchasePosition;
        atCardPurchase = true;
        cardPurchaseHud.SetActive(true);
    }

    public void MoveToMainBoard() {
        transform.position = mainBoardPosition;
        atCardPurchase = false;
        cardPurchaseHud.SetActive(false);
    }

    /// <summary>
    /// Tablets have squarer screens than phones: a long side under 1.7 times the short side
    /// (16:10, 4:3) counts as a tablet, phones are 16:9 or longer.
    /// </summary>
    public static bool IsTablet() {
        return AspectRatio() < 1.7f;
    }

    /// <summary>
    /// The squarest tablets are 4:3, so a ratio under 1.4 counts as one of them.
    /// </summary>
    public static bool IsIPad() {
        return AspectRatio() < 1.4f;
    }

    // Long side over short side; a screen with no size reads as a phone.
    private static float AspectRatio() {
        float longSide = System.Math.Max(Screen.width, Screen.height);
        float shortSide = System.Math.Min(Screen.width, Screen.height);
        return shortSide > 0 ? longSide / shortSide : 2f;
    }
}
