/*
 * Manages the Stockholm Syndrome hostage panel. It slides the panel in and out with DOTween and
 * changes the hostage count through a child Counter. When a removal brings the count to 0, the
 * panel slides away. originalPosition holds the panel's resting spot, and SlideOff puts the panel
 * back there once it is hidden. Save writes the count only while the panel is visible, and Restore
 * reads a missing key as "no panel".
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class StockholmSyndromeCounter : MonoBehaviour {

    #region MEMBERS
    
        public GameObject stockholmSyndromeCounter;
        public GameObject stockholmSyndromePanel;
        Tween activeTween;
        public float duration;
        Vector3 originalPosition;
    
    #endregion


    #region PUBLIC_METHODS

    public System.Collections.IEnumerator SlideIn() {
        stockholmSyndromePanel.SetActive( true );

        originalPosition = stockholmSyndromePanel.transform.localPosition;

        // From(true) treats -26 as an offset. The panel starts 26 units left of its resting x and
        // eases back onto it.
        activeTween = stockholmSyndromePanel.transform.DOLocalMoveX( -26.0f, duration ).From( true );
        activeTween.SetEase( Ease.OutBack );
        activeTween.SetAutoKill( true );

        yield return activeTween.Play().WaitForCompletion();

    }

    public System.Collections.IEnumerator SlideOff() { 
   
        // The panel moves 26 units left of wherever it is now. On completion it is hidden and
        // snapped back to originalPosition, so the next SlideIn starts from its resting spot.
        activeTween = stockholmSyndromePanel.transform.DOLocalMoveX( -26.0f, duration ).SetRelative( true ).OnComplete( delegate () { 

            stockholmSyndromePanel.SetActive( false );
            stockholmSyndromePanel.transform.localPosition = originalPosition;
        } );

        activeTween.SetEase( Ease.InBack );
        activeTween.SetAutoKill( true );

        yield return activeTween.Play().WaitForCompletion();

    }

    public System.Collections.IEnumerator RemoveHostage() {
        int currValue = stockholmSyndromeCounter.GetComponentInChildren<Counter>().GetValue();
        Debug.Log( "Changing Stockholm Syndrome hostages value from " + currValue + " to " + (currValue-1) );
        yield return StartCoroutine( stockholmSyndromeCounter.GetComponentInChildren<Counter>().SetValue( currValue - 1 ) );

        // The count is checked again after the decrement. Going from 1 to 0 slides the panel off,
        // while values above 0 leave it shown.
        if( stockholmSyndromeCounter.GetComponentInChildren<Counter>().GetValue() == 0 ) {
            yield return StartCoroutine( SlideOff() );
        }
    }

    public int GetValue() {
        return stockholmSyndromeCounter.GetComponentInChildren<Counter>().GetValue();
    }

    public System.Collections.IEnumerator AddHostage() {
        int currValue = stockholmSyndromeCounter.GetComponentInChildren<Counter>().GetValue();
        Debug.Log( "Changing Stockholm Syndrome hostages value from " + currValue + " to " + ( currValue + 1 ) );
        yield return StartCoroutine( stockholmSyndromeCounter.GetComponentInChildren<Counter>().SetValue( currValue + 1 ) );

    }

    public void Save() {

        // A hidden panel writes no key. This relies on the store having been wiped before Save, so
        // that Restore sees no key and keeps the panel hidden.
        if( stockholmSyndromePanel.activeInHierarchy ) {
            stockholmSyndromeCounter.GetComponent<Counter>().Save();
        }

    }

    public void Restore() {
        // -99 marks a missing key. Any stored value, 0 included, shows the panel and sets the
        // counter.
        int saveStockholmSyndromeHostages = PlayerPrefs.GetInt( "StockholmSyndromeCounter_currentValue", -99 );
        if( saveStockholmSyndromeHostages != -99 ) {
            stockholmSyndromePanel.SetActive( true );
            // Shown in place, so this is the resting position SlideOff returns it to.
            originalPosition = stockholmSyndromePanel.transform.localPosition;
            StartCoroutine( stockholmSyndromeCounter.GetComponent<Counter>().SetValue( PlayerPrefs.GetInt( "StockholmSyndromeCounter_currentValue" ) ) );
        }
    }

    #endregion
}
