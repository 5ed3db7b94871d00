/*
 * Tells the player that Gonzalo is gone and the remaining hostages are making escape attempts, and
 * how many must succeed to win.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class OpenBorderHostageResultsNotify : NotifyDialog {
  public void ShowDialog(int escapedHostages, int killedHostages, int hostagesRemaining) {
    GetComponentInChildren<Text>().text = string.Empty;
    GetComponentInChildren<Text>().text += "Open The Border Conceded and Gonzalo has been eliminated. Hostages are trying to escape the bus.\n\n";

    if (hostagesRemaining > 0) {
      GetComponentInChildren<Text>().text += "There are " + hostagesRemaining + " escapes to resolve.\n\n";
    }

    int totalHostages = killedHostages + escapedHostages + hostagesRemaining;
    // A win needs at least half of all hostages, rounded up. For example, 1 killed, 2 escaped and
    // 2 remaining is 5 in total, so 3 are needed and the message asks for 1 more.
    int hostagesNeededToEscape = (int) Math.Ceiling(totalHostages / 2.0f);
    GetComponentInChildren<Text>().text += "You will win if " + (hostagesNeededToEscape - escapedHostages) + " succeed.";
    ShowDialog();
  }
}
