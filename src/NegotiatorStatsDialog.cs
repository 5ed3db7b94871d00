/*
 * Shows the player's negotiation record, both overall and against one villain, in a dialog, and
 * updates that record after a game. The numbers come from PlayerPrefs or from Stats objects passed
 * in by the caller. The post-game ShowDialog overload works out new totals and streaks and saves
 * them. It then shows the old values and, through UpdateStats and AnimateTextChange, blinks each
 * field over to its new value one after another. Dolph is mapped to Rolph before any portrait or
 * stat key is used, so the two share one record.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class NegotiatorStatsDialog : MonoBehaviour {
  /// <summary>
  /// One set of counters. When winningStreak is true, streakCount counts consecutive wins; when
  /// false, it counts consecutive losses. With no saved data every field is zero or false, so the
  /// streak shows as "L0".
  /// </summary>
  public class Stats {
    public int gamesWon;
    public int gamesLost;
    public int hostagesSaved;
    public int hostagesKilled;
    public int rolls;
    public int successes;
    public bool winningStreak;
    public int streakCount;
  }

  /// <summary>
  /// Portrait textures chosen by SetVillainPortrait. Rolph and Dolph share rolphDolphTexture, and
  /// the Quinn id uses edTexture.
  /// </summary>
  public Texture arkayneTexture;
  public Texture donnaTexture;
  public Texture edTexture;
  public Texture connorTexture;
  public Texture rolphDolphTexture;
  public Texture ltJacksonTexture;
  public Texture gonzaloTexture;

  /// <summary>
  /// Must carry a RawImage component, because SetVillainPortrait writes its texture.
  /// </summary>
  public GameObject villainImage;

  /// <summary>
  /// Each of these text fields must carry a UI Text component. ShowDialog writes them directly, and
  /// UpdateStats rewrites them through AnimateTextChange.
  /// </summary>
  public GameObject overallGamesWonTxt;
  public GameObject overallGamesLostTxt;
  public GameObject overallHostagesSavedTxt;
  public GameObject overallHostagesKilledTxt;
  public GameObject overallRatingTxt;
  public GameObject overallStreakTxt;

  public GameObject villainGamesWonTxt;
  public GameObject villainGamesLostTxt;
  public GameObject villainHostagesSavedTxt;
  public GameObject villainHostagesKilledTxt;
  public GameObject villainRatingTxt;
  public GameObject villainStreakTxt;

  /// <summary>
  /// Only hides the dialog. Stats are saved before the dialog is shown, so closing loses nothing.
  /// </summary>
  public void CloseButtonPressed() {
    gameObject.SetActive(false);
  }

  /// <summary>
  /// Any id without a case here leaves the texture that was shown last.
  /// </summary>
  private void SetVillainPortrait(GameSettings.VillainIds villainId) {
    switch (villainId) {
      case GameSettings.VillainIds.Arkayne:
        villainImage.GetComponent<RawImage>().texture = arkayneTexture;
        break;
      case GameSettings.VillainIds.Donna:
        villainImage.GetComponent<RawImage>().texture = donnaTexture;
        break;
      case GameSettings.VillainIds.Quinn:
        villainImage.GetComponent<RawImage>().texture = edTexture;
        break;
      case GameSettings.VillainIds.Connor:
        villainImage.GetComponent<RawImage>().texture = connorTexture;
        break;
      case GameSettings.VillainIds.Rolph:
      case GameSettings.VillainIds.Dolph:
        villainImage.GetComponent<RawImage>().texture = rolphDolphTexture;
        break;
      case GameSettings.VillainIds.Jackson:
        villainImage.GetComponent<RawImage>().texture = ltJacksonTexture;
        break;
      case GameSettings.VillainIds.Gonzalo:
        villainImage.GetComponent<RawImage>().texture = gonzaloTexture;
        break;
    }
  }

  /// <summary>
  /// Rates the win share of all decided games. With no games at all the result is "Ave.". The
  /// thresholds are checked from the top, and the first match wins.
  /// </summary>
  private string GetNegotiatorRatingString(int gamesWon, int gamesLost) {
    string ratingStr = string.Empty;

    int numGames = gamesWon + gamesLost;
    if (numGames == 0) {
      ratingStr = "Ave.";
    } else {
      // The float cast keeps the fraction. For example, 7 won and 3 lost gives 0.7, which falls
      // below 0.75 but meets 0.7, so the rating is "VG". Without the cast, integer division would
      // give 0 and the rating would be "Awf.".
      float winPercent = (float) gamesWon / numGames;
      if (winPercent >= 0.75f) {
        ratingStr = "Exc.";
      } else if (winPercent >= 0.7f) {
        ratingStr = "VG";
      } else if (winPercent >= 0.6f) {
        ratingStr = "Good";
      } else if (winPercent >= 0.5f) {
        ratingStr = "Ave.";
      } else if (winPercent >= 0.4f) {
        ratingStr = "Shky";
      } else {
        ratingStr = "Awf.";
      }
    }

    return ratingStr;
  }

  /// <summary>
  /// If the text already matches, this returns at once with no animation, so unchanged fields cost
  /// no time in the UpdateStats sequence.
  /// </summary>
  public IEnumerator AnimateTextChange(GameObject textField, string newValue) {
    if (textField.GetComponent<Text>().text != newValue) {
      // Six 0.1 s yoyo loops fade out and in three times, about 0.6 s. An even loop count ends at
      // full opacity. The text is swapped only after the blinking ends, and then a 0.2 s pause
      // follows.
      yield return textField.GetComponent<Text>().DOFade(0f, 0.1f).SetLoops(6, LoopType.Yoyo).WaitForCompletion();
      textField.GetComponent<Text>().text = newValue;
      yield return new WaitForSeconds(0.2f);
    }
  }

  /// <summary>
  /// Any key that is missing reads as 0, so a first run gives an all-zero Stats.
  /// </summary>
  private Stats GetOverallStats() {
    Stats overallStats = new Stats();
    overallStats.gamesWon = PlayerPrefs.GetInt("StatsGamesWon", 0);
    overallStats.gamesLost = PlayerPrefs.GetInt("StatsGamesLost", 0);
    overallStats.hostagesSaved = PlayerPrefs.GetInt("StatsHostagesSaved", 0);
    overallStats.hostagesKilled = PlayerPrefs.GetInt("StatsHostagesKilled", 0);
    overallStats.rolls = PlayerPrefs.GetInt("StatsRolls", 0);
    overallStats.successes = PlayerPrefs.GetInt("StatsSuccesses", 0);
    overallStats.winningStreak = (PlayerPrefs.GetInt("StatsWinStreak", 0) != 0);
    overallStats.streakCount = PlayerPrefs.GetInt("StatsStreakCount", 0);
    return overallStats;
  }

  /// <summary>
  /// Keys are "StatsVillain" plus the enum's integer value plus the field name. For example, a
  /// villain whose value is 3 reads "StatsVillain3GamesWon". The post-game ShowDialog overload
  /// writes these same keys.
  /// </summary>
  private Stats GetVillainStats(GameSettings.VillainIds villain) {
    Stats villainStats = new Stats();
    villainStats.gamesWon = PlayerPrefs.GetInt("StatsVillain" + (int) villain + "GamesWon", 0);
    villainStats.gamesLost = PlayerPrefs.GetInt("StatsVillain" + (int) villain + "GamesLost", 0);
    villainStats.hostagesSaved = PlayerPrefs.GetInt("StatsVillain" + (int) villain + "HostagesSaved", 0);
    villainStats.hostagesKilled = PlayerPrefs.GetInt("StatsVillain" + (int) villain + "HostagesKilled", 0);
    villainStats.rolls = PlayerPrefs.GetInt("StatsVillain" + (int) villain + "Rolls", 0);
    villainStats.successes = PlayerPrefs.GetInt("StatsVillain" + (int) villain + "Successes", 0);
    villainStats.winningStreak = (PlayerPrefs.GetInt("StatsVillain" + (int) villain + "WinStreak", 0) != 0);
    villainStats.streakCount = PlayerPrefs.GetInt("StatsVillain" + (int) villain + "StreakCount", 0);
    return villainStats;
  }

  /// <summary>
  /// Fills every field at once with no animation. Stats passed in are used as given; a null
  /// argument is loaded from PlayerPrefs instead. The post-game overload passes the pre-game values
  /// here so the change can be animated afterwards.
  /// </summary>
  public void ShowDialog(GameSettings.VillainIds activeVillain, Stats overallStats = null, Stats villainStats = null) {

    GameSettings.VillainIds villain = activeVillain;
    // Dolph and Rolph are using the same stats
    if (activeVillain == GameSettings.VillainIds.Dolph) {
      villain = GameSettings.VillainIds.Rolph;
    }

    // Villain
    SetVillainPortrait(villain);

    if (overallStats == null) {
      overallStats = GetOverallStats();
    }

    // Overall Stats
    overallGamesWonTxt.GetComponent<Text>().text = overallStats.gamesWon.ToString();
    overallGamesLostTxt.GetComponent<Text>().text = overallStats.gamesLost.ToString();
    overallHostagesSavedTxt.GetComponent<Text>().text = overallStats.hostagesSaved.ToString();
    overallHostagesKilledTxt.GetComponent<Text>().text = overallStats.hostagesKilled.ToString();

    // The streak is shown as a letter plus a count, such as "W3" for three wins in a row or "L2"
    // for two losses.
    string streakStr = string.Empty;
    if (overallStats.winningStreak) {
      streakStr = "W" + overallStats.streakCount;
    } else {
      streakStr = "L" + overallStats.streakCount;
    }
    overallStreakTxt.GetComponent<Text>().text = streakStr;

    overallRatingTxt.GetComponent<Text>().text = GetNegotiatorRatingString(overallStats.gamesWon, overallStats.gamesLost);

    // Uses the mapped id, so Dolph loads Rolph's keys.
    if (villainStats == null) {
      villainStats = GetVillainStats(villain);
    }

    // Villain Stats
    villainGamesWonTxt.GetComponent<Text>().text = villainStats.gamesWon.ToString();
    villainGamesLostTxt.GetComponent<Text>().text = villainStats.gamesLost.ToString();

    villainHostagesSavedTxt.GetComponent<Text>().text = villainStats.hostagesSaved.ToString();

    villainHostagesKilledTxt.GetComponent<Text>().text = villainStats.hostagesKilled.ToString();

    if (villainStats.winningStreak) {
      streakStr = "W" + villainStats.streakCount;
    } else {
      streakStr = "L" + villainStats.streakCount;
    }
    villainStreakTxt.GetComponent<Text>().text = streakStr;

    villainRatingTxt.GetComponent<Text>().text = GetNegotiatorRatingString(villainStats.gamesWon, villainStats.gamesLost);

    // Activated last, after every field is filled, so the dialog never appears with stale text.
    gameObject.SetActive(true);
  }

  // This call is for doing Stats updates on init after a game ends to allow for animated updates of values from old to new
  public void ShowDialog(GameSettings.VillainIds activeVillain, bool playerWon, int hostagesRescued, int hostagesLost, int rolls, int successes) {

    // Records a finished game for both the villain and the overall record. It saves the new values
    // first and only then shows the dialog with the old ones and animates the change.
    GameSettings.VillainIds villain = activeVillain;
    // Dolph and Rolph are using the same stats
    if (activeVillain == GameSettings.VillainIds.Dolph) {
      villain = GameSettings.VillainIds.Rolph;
    }

    // Both records are read before anything is written, so they hold the pre-game values that are
    // later shown and animated from.
    Stats overallStats = GetOverallStats();
    Stats villainStats = GetVillainStats(villain);

    // Villain
    int newVillainGamesWon = villainStats.gamesWon;
    int newVillainGamesLost = villainStats.gamesLost;
    bool winningStreak = villainStats.winningStreak;
    int winningLosingStreak = villainStats.streakCount;

    // Streak rule: a result that matches the previous streak direction extends it, and one that
    // differs starts a new streak at 1. For example, W2 followed by a loss becomes L1, and L2
    // followed by a loss becomes L3. The zeroed default state counts as a losing streak, so a
    // first loss gives L1 and a first win gives W1.
    if (playerWon) {
      Debug.Log("Player win");
      newVillainGamesWon++;
      winningStreak = true;
      if (villainStats.winningStreak) {
        Debug.Log("Extending prev winning streak of " + winningLosingStreak);
        winningLosingStreak++;
      } else {
        Debug.Log("Starting new winning streak of 1");
        winningLosingStreak = 1;
      }
    } else {
      newVillainGamesLost++;
      Debug.Log("Player loss");
      winningStreak = false;
      if (!villainStats.winningStreak) {
        Debug.Log("Extending prev losing streak of " + winningLosingStreak);
        winningLosingStreak++;
      } else {
        Debug.Log("Starting new losing streak of 1");
        winningLosingStreak = 1;
      }
    }

    // The game's tallies are added to the running totals; rolls and successes are stored but never
    // shown in this dialog.
    int newVillainHostagesSaved = villainStats.hostagesSaved + hostagesRescued;
    int newVillainHostagesKilled = villainStats.hostagesKilled + hostagesLost;
    int newVillainRolls = villainStats.rolls + rolls;
    int newVillainSuccesses = villainStats.successes + successes;

    string villainStreakStr = string.Empty;
    if (winningStreak) {
      villainStreakStr = "W" + winningLosingStreak;
    } else {
      villainStreakStr = "L" + winningLosingStreak;
    }

    // Save updated villain stats
    PlayerPrefs.SetInt("StatsVillain" + (int) villain + "GamesWon", newVillainGamesWon);
    PlayerPrefs.SetInt("StatsVillain" + (int) villain + "GamesLost", newVillainGamesLost);
    PlayerPrefs.SetInt("StatsVillain" + (int) villain + "HostagesSaved", newVillainHostagesSaved);
    PlayerPrefs.SetInt("StatsVillain" + (int) villain + "HostagesKilled", newVillainHostagesKilled);
    PlayerPrefs.SetInt("StatsVillain" + (int) villain + "Rolls", newVillainRolls);
    PlayerPrefs.SetInt("StatsVillain" + (int) villain + "Successes", newVillainSuccesses);
    PlayerPrefs.SetInt("StatsVillain" + (int) villain + "WinStreak", (winningStreak ? 1 : 0));
    PlayerPrefs.SetInt("StatsVillain" + (int) villain + "StreakCount", winningLosingStreak);

    // Player overall
    int newGamesWon = overallStats.gamesWon;
    int newGamesLost = overallStats.gamesLost;

    // The overall record repeats the villain logic above, starting from the overall streak.
    winningStreak = overallStats.winningStreak;
    winningLosingStreak = overallStats.streakCount;

    if (playerWon) {
      Debug.Log("Player win");
      newGamesWon++;
      winningStreak = true;
      if (overallStats.winningStreak) {
        Debug.Log("Extending prev winning streak of " + winningLosingStreak);
        winningLosingStreak++;
      } else {
        Debug.Log("Starting new winning streak of 1");
        winningLosingStreak = 1;
      }
    } else {
      newGamesLost++;
      Debug.Log("Player loss");
      winningStreak = false;
      if (!overallStats.winningStreak) {
        Debug.Log("Extending prev losing streak of " + winningLosingStreak);
        winningLosingStreak++;
      } else {
        Debug.Log("Starting new losing streak of 1");
        winningLosingStreak = 1;
      }
    }

    int newHostagesSaved = overallStats.hostagesSaved + hostagesRescued;
    int newHostagesKilled = overallStats.hostagesKilled + hostagesLost;
    int newRolls = overallStats.rolls + rolls;
    int newSuccesses = overallStats.successes + successes;

    string overallStreakStr = string.Empty;
    if (winningStreak) {
      overallStreakStr = "W" + winningLosingStreak;
    } else {
      overallStreakStr = "L" + winningLosingStreak;
    }

    // Save overall stats
    PlayerPrefs.SetInt("StatsGamesWon", newGamesWon);
    PlayerPrefs.SetInt("StatsGamesLost", newGamesLost);
    PlayerPrefs.SetInt("StatsHostagesSaved", newHostagesSaved);
    PlayerPrefs.SetInt("StatsHostagesKilled", newHostagesKilled);
    PlayerPrefs.SetInt("StatsRolls", newRolls);
    PlayerPrefs.SetInt("StatsSuccesses", newSuccesses);
    PlayerPrefs.SetInt("StatsWinStreak", (winningStreak ? 1 : 0));
    PlayerPrefs.SetInt("StatsStreakCount", winningLosingStreak);

    // Writes the preferences to disk now rather than waiting for the application to quit.
    PlayerPrefs.Save();

    // Reset back to prev values
    ShowDialog(villain, overallStats, villainStats);
    StartCoroutine(UpdateStats(newVillainGamesWon, newVillainGamesLost, newVillainHostagesSaved, newVillainHostagesKilled, villainStreakStr, newVillainRolls, newVillainSuccesses,
                               newGamesWon, newGamesLost, newHostagesSaved, newHostagesKilled, overallStreakStr, newRolls, newSuccesses));
  }

  /// <summary>
  /// Animates the villain fields first, then the overall fields, each waiting for the one before.
  /// Only fields whose text changes blink.
  /// </summary>
  private IEnumerator UpdateStats(int newVillainGamesWon, int newVillainGamesLost, int newVillainHostagesSaved, int newVillainHostagesLost, string villainStreakStr, int newVillainRolls, int newVillainSuccesses,
                                  int newGamesWon, int newGamesLost, int newHostagesSaved, int newHostagesLost, string overallStreakStr, int newRolls, int newSuccesses) {

    yield return StartCoroutine(AnimateTextChange(villainGamesWonTxt, newVillainGamesWon.ToString()));
    yield return StartCoroutine(AnimateTextChange(villainGamesLostTxt, newVillainGamesLost.ToString()));
    yield return StartCoroutine(AnimateTextChange(villainHostagesSavedTxt, newVillainHostagesSaved.ToString()));
    yield return StartCoroutine(AnimateTextChange(villainHostagesKilledTxt, newVillainHostagesLost.ToString()));
    yield return StartCoroutine(AnimateTextChange(villainStreakTxt, villainStreakStr));
    // The rating is recomputed from the new won and lost totals, not taken from the Stats passed
    // earlier.
    yield return StartCoroutine(AnimateTextChange(villainRatingTxt, GetNegotiatorRatingString(newVillainGamesWon, newVillainGamesLost)));

    yield return StartCoroutine(AnimateTextChange(overallGamesWonTxt, newGamesWon.ToString()));
    yield return StartCoroutine(AnimateTextChange(overallGamesLostTxt, newGamesLost.ToString()));
    yield return StartCoroutine(AnimateTextChange(overallHostagesSavedTxt, newHostagesSaved.ToString()));
    yield return StartCoroutine(AnimateTextChange(overallHostagesKilledTxt, newHostagesLost.ToString()));
    yield return StartCoroutine(AnimateTextChange(overallStreakTxt, overallStreakStr));
    yield return StartCoroutine(AnimateTextChange(overallRatingTxt, GetNegotiatorRatingString(newGamesWon, newGamesLost)));
  }
}
