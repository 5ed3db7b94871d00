/*
 * Switches between a row of compact buttons and an expanded button panel, animating the panel with
 * DOTween scale and position tweens that last half a second. While the panel is expanded, the
 * compact buttons cannot be used, and shrinking the panel makes them usable again.
 */
using UnityEngine;
using UnityEngine.UI;


using DG.Tweening;

public class ButtonPanel : MonoBehaviour
{
    public GameObject endTurnButton;
    public GameObject viewMarketButton;
    public GameObject buyCardsButton;
    
    public GameObject expandedEndTurnButton;
    public GameObject expandedViewMarketButton;
    public GameObject expandedBuyCardsButton;
    public GameObject expandedSurrenderButton;
    public GameObject expandedExitGameButton;
    public GameObject expandedButtonPanel;

    /// <summary>
    /// From() makes the scale tween run from 0 up to the panel's current scale, and the panel is
    /// activated only when the tween starts. The activeInHierarchy check skips the call while the
    /// panel is already showing.
    /// </summary>
    public void ExpandButtonPanel()
    {
        if(!expandedButtonPanel.activeInHierarchy)
        {
            expandedButtonPanel.transform.DOScale(0f,0.5f).SetEase(Ease.OutQuad).From().OnStart(()=>
                                                                                            {
                                                                                                expandedButtonPanel.SetActive(true);
                                                                                            });

            expandedButtonPanel.transform.DOLocalMove(new Vector3(15.09f, 5.53f, -3.19f), 0.5f);
        
            // The expanded panel offers End Turn when the compact End Turn button is showing and
            // Buy Cards otherwise, never both.
            if(endTurnButton.activeInHierarchy)
            {
                expandedEndTurnButton.SetActive(true);
                expandedBuyCardsButton.SetActive(false);
            }
            else
            {
                expandedEndTurnButton.SetActive(false);
                expandedBuyCardsButton.SetActive(true);
            }
        
            endTurnButton.GetComponent<Button>().interactable = false;
            viewMarketButton.GetComponent<Button>().interactable = false;
            buyCardsButton.GetComponent<Button>().interactable = false;
        } // End if(!expandedButtonPanel.activeInHierarchy)
    }

    /// <summary>
    /// Does nothing if the panel is already hidden. The panel is deactivated only when the scale
    /// tween completes, so it stays active during the half-second shrink.
    /// </summary>
    public void ShrinkButtonPanel()
    {
        if(expandedButtonPanel.activeInHierarchy)
        {
            endTurnButton.GetComponent<Button>().interactable = true;
            viewMarketButton.GetComponent<Button>().interactable = true;
            buyCardsButton.GetComponent<Button>().interactable = true;
            
            // The full scale is restored once the tween finishes, so the next From() expansion
            // grows back to full size, and not from zero to zero or to where a shrink cut short an
            // expansion.
            Vector3 origScale = Vector3.one;
            
            expandedButtonPanel.transform.DOScale(0f,0.5f).SetEase(Ease.OutQuad).OnComplete(()=>
                                                    {
                                                        expandedButtonPanel.SetActive(false);
                                                        expandedButtonPanel.transform.localScale = origScale;
                                                    });
            
            expandedButtonPanel.transform.DOLocalMove(new Vector3(17.45f, 13.26f, -3.19f), 0.5f);
        } // End if(expandedButtonPanel.activeInHierarchy)
    }
    
    // Use this for initialization
    void Start ()
    {
    
    }
    
    // Update is called once per frame
    void Update ()
    {
    
    }
}
