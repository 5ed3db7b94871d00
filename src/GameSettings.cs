using UnityEngine;

/// <summary>
/// Carries the player's choices from the splash scene into the GamePlay scene: the villain, the
/// expansions in use, whether to start a new game or resume the saved one, and how the splash
/// intro plays when the player comes back to it. It lives on the GameObject "GameSettings", made
/// by the splash and kept across scene loads; the splash makes a new one every time it loads, so
/// a second copy removes itself and the first keeps its settings.
/// </summary>
public class GameSettings : MonoBehaviour {
    public enum VillainIds { Arkayne, Donna, Quinn, Connor, Rolph, Dolph, Jackson, Gonzalo, SecondInCommand }
    public enum LaunchTypes { StartNew, Resume }
    public enum IntroLaunchTypes { Normal, Restart }

    public LaunchTypes launchType = LaunchTypes.StartNew;
    public VillainIds villain = VillainIds.Arkayne;
    public IntroLaunchTypes introLaunchType = IntroLaunchTypes.Normal;
    public bool expansion1Used = false;
    public bool expansion2Used = false;
    public bool expansion3Used = false;
    public bool expansion4Used = false;

    /// <summary>
    /// True when at least one expansion is owned, that is when its product key holds 1 in
    /// PlayerPrefs (written by a purchase, a win unlock or a restore).
    /// </summary>
    public static bool UserHasExpansions() {
        return PlayerPrefs.GetInt(Purchaser.expansion1, 0) == 1 || PlayerPrefs.GetInt(Purchaser.expansion2, 0) == 1 ||
               PlayerPrefs.GetInt(Purchaser.expansion3, 0) == 1 || PlayerPrefs.GetInt(Purchaser.expansion4, 0) == 1;
    }

    private void Awake() {
        // Looks for another "GameSettings" while this one goes by a different name. The copy kept
        // from an earlier splash wins; this one is hidden at once so that GameObject.Find cannot
        // return it before it is destroyed.
        name = "GameSettings (new)";
        GameObject kept = GameObject.Find("GameSettings");
        name = "GameSettings";
        if (kept != null) {
            gameObject.SetActive(false);
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }
}
