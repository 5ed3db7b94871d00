using System.Collections;
using UnityEngine;

/// <summary>
/// The dice tray: rolls the first N of its dice (at most five) and counts the results. A 5 or 6 is
/// a success, a 4 a partial success that two discarded cards convert (ConvertFour), 1 to 3 a
/// failure. An improved roll adds one to each die.
/// </summary>
public class Dice : MonoBehaviour {
    public GameObject[] dice;
    public GameObject soundEffects;

    int diceRolled;
    int convertedFours;

    public IEnumerator Roll(int numDice) {
        diceRolled = numDice;
        convertedFours = 0;
        for (int i = 0; i < dice.Length; i++) {
            dice[i].SetActive(i < numDice);
        }
        soundEffects.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.DiceShake);
        Coroutine rolling = null;
        for (int i = 0; i < numDice; i++) {
            rolling = StartCoroutine(dice[i].GetComponent<Die>().Roll());
        }
        yield return rolling;
        LogRoll();
    }

    /// <summary>
    /// Rolls again the same dice that did not succeed (below 5); conversions are lost.
    /// </summary>
    public IEnumerator Reroll() {
        convertedFours = 0;
        soundEffects.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.DiceShake);
        Coroutine rolling = null;
        for (int i = 0; i < dice.Length; i++) {
            if (dice[i].activeSelf && Value(i) < 5) {
                rolling = StartCoroutine(dice[i].GetComponent<Die>().Roll());
            }
        }
        yield return rolling;
        LogRoll();
    }

    /// <summary>
    /// Successes of the roll, with each converted 4 counted as one.
    /// </summary>
    public int GetSuccesses(bool improved) {
        return Count(v => v + Bonus(improved) >= 5) + Mathf.Min(convertedFours, Partials(improved));
    }

    /// <summary>
    /// Partial successes (a 4, or a 3 on an improved roll) not converted yet.
    /// </summary>
    public int GetPotentialSuccesses(bool improved) {
        return Partials(improved) - Mathf.Min(convertedFours, Partials(improved));
    }

    /// <summary>
    /// Turns one partial success into a success, after two cards were discarded for it.
    /// </summary>
    public void ConvertFour() {
        convertedFours++;
    }

    public int NumSixes() {
        return Count(v => v == 6);
    }

    public int NumOnes() {
        return Count(v => v == 1);
    }

    public int GetDiceRolled() {
        return diceRolled;
    }

    public int NumActive() {
        return Count(v => true);
    }

    /// <summary>
    /// Index of the first die showing a success (5 or 6), or -1.
    /// </summary>
    public int GetFirstSuccess() {
        return First(v => v >= 5);
    }

    /// <summary>
    /// Index of the first die showing a failure (1 to 3), or -1.
    /// </summary>
    public int GetFirstFailure() {
        return First(v => v <= 3);
    }

    /// <summary>
    /// Index of the first die showing a partial success (4), or -1.
    /// </summary>
    public int GetFirstPartialSuccess() {
        return First(v => v == 4);
    }

    public void Save() {
        PlayerPrefs.SetInt(gameObject.name + "_diceRolled", diceRolled);
        PlayerPrefs.SetInt(gameObject.name + "_convertedFours", convertedFours);
        for (int i = 0; i < dice.Length; i++) {
            PlayerPrefs.SetInt(gameObject.name + "_Die" + i + "_value", Value(i));
            PlayerPrefs.SetInt(gameObject.name + "_Die" + i + "_active", dice[i].activeSelf ? 1 : 0);
        }
    }

    public void Restore() {
        diceRolled = PlayerPrefs.GetInt(gameObject.name + "_diceRolled");
        convertedFours = PlayerPrefs.GetInt(gameObject.name + "_convertedFours");
        for (int i = 0; i < dice.Length; i++) {
            dice[i].SetActive(PlayerPrefs.GetInt(gameObject.name + "_Die" + i + "_active") == 1);
            dice[i].GetComponent<Die>().SetValue(PlayerPrefs.GetInt(gameObject.name + "_Die" + i + "_value", 1));
        }
    }

    int Value(int i) {
        return dice[i].GetComponent<Die>().currentValue;
    }

    static int Bonus(bool improved) {
        return improved ? 1 : 0;
    }

    int Partials(bool improved) {
        return Count(v => v + Bonus(improved) == 4);
    }

    int Count(System.Func<int, bool> match) {
        int count = 0;
        for (int i = 0; i < dice.Length; i++) {
            if (dice[i].activeSelf && match(Value(i))) {
                count++;
            }
        }
        return count;
    }

    int First(System.Func<int, bool> match) {
        for (int i = 0; i < dice.Length; i++) {
            if (dice[i].activeSelf && match(Value(i))) {
                return i;
            }
        }
        return -1;
    }

    void LogRoll() {
        string values = "";
        for (int i = 0; i < dice.Length; i++) {
            if (dice[i].activeSelf) {
                values += " " + Value(i);
            }
        }
        Debug.Log("Dice rolled:" + values);
    }
}
