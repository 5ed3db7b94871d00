/*
 * Shows one villain's panel as locked or playable, treating a PlayerPrefs value of 1 under the
 * villain's product key as owned. Start applies the owned state instantly; PurchaseVillain
 * animates the same change after a purchase.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class VillainSelectPanel : MonoBehaviour
{
    public GameSettings.VillainIds villainId;
    public GameObject lockIcon;
    public GameObject buyExpansionButton;
    public GameObject playButton;
    public GameObject statsButton;

    public IEnumerator PurchaseVillain()
    {
        // Runs only while the lock is still shown, so a repeat call does nothing; the three
        // 0.5-second fades play one after another.
        if (lockIcon.activeInHierarchy && PlayerPrefs.GetInt(Purchaser.GetProductForVillain(villainId)) == 1)
        {
            yield return lockIcon.GetComponent<RawImage>().DOFade(0.0f, 0.5f).OnComplete(()=> lockIcon.SetActive(false)).WaitForCompletion();
            yield return buyExpansionButton.GetComponent<CanvasGroup>().DOFade(0.0f, 0.5f).WaitForCompletion();
            yield return playButton.GetComponent<CanvasGroup>().DOFade(0.0f, 0.5f).From().OnStart(()=> playButton.SetActive(true)).WaitForCompletion();
            buyExpansionButton.SetActive(false);
        }
    }

    void Start()
    {
        if (PlayerPrefs.GetInt(Purchaser.GetProductForVillain(villainId)) == 1)
        {
            lockIcon.SetActive(false);
            buyExpansionButton.SetActive(false);
            playButton.SetActive(true);
            statsButton.SetActive(true);
        }
    }
}
