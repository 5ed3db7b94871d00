/*
 * Component holding a public count of discarded cards for a dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NotBuyingItDialog : MonoBehaviour {
  public int cardsDiscarded;
}
