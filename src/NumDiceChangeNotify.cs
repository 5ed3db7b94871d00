/*
 * Notice shown when the player's base dice count goes up or down. Each mode picks a texture and
 * message, which are written into the first RawImage and Text found on this object or its
 * children. The inherited zoom-in ShowDialog then displays the notice.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NumDiceChangeNotify : NotifyDialog {
  public Texture improveToTwoDiceTexture;
  public Texture improveToThreeDiceTexture;
  public Texture worsenToTwoDiceTexture;
  public Texture worsenToOneDieTexture;

  /// <summary>
  /// Holds the mode last passed to ShowDialog.
  /// </summary>
  public DialogModes mode;

  public enum DialogModes {ImproveTo2Dice, ImproveTo3Dice, WorsenTo2Dice, WorsenTo1Die};

  /// <summary>
  /// A mode without a case would leave the previous image and text in place. The final call uses
  /// the base overload, so the dialog always zooms in.
  /// </summary>
  public void ShowDialog(DialogModes mode) {
    this.mode = mode;

    switch(this.mode) {
      case DialogModes.ImproveTo2Dice:
        GetComponentInChildren<RawImage>().texture = improveToTwoDiceTexture;
        GetComponentInChildren<Text>().text = "Good Threat Management\nYou now have 2 base dice.";
        break;
      case DialogModes.ImproveTo3Dice:
        GetComponentInChildren<RawImage>().texture = improveToThreeDiceTexture;
        GetComponentInChildren<Text>().text = "Good Threat Management\nYou now have 3 base dice.";
        break;
      case DialogModes.WorsenTo2Dice:
        GetComponentInChildren<RawImage>().texture = worsenToTwoDiceTexture;
        GetComponentInChildren<Text>().text = "Bad Threat Management\nYou now have 2 base dice.";
        break;
      case DialogModes.WorsenTo1Die:
        GetComponentInChildren<RawImage>().texture = worsenToOneDieTexture;
        GetComponentInChildren<Text>().text = "Bad Threat Management\nYou now have only 1 base die.";
        break;
    }

    ShowDialog();
  }
}
