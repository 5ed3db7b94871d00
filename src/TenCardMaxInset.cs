/*
 * Slides the ten-card-maximum inset on and off screen with DOTween. Each call checks whether the
 * inset is already active, so showing a visible inset or hiding a hidden one does nothing.
 * OnEnable records the resting position and OnDisable restores it, so each slide starts from the
 * same place.
 */
using UnityEngine;
using DG.Tweening;

public class TenCardMaxInset : MonoBehaviour
{
    #region MEMBERS

    Tween activeTween;
    Vector3 originalPosition;

    public float duration;

    #endregion

    #region PUBLIC_METHODS

    public void SlideIn() {
        if( !gameObject.activeInHierarchy ) {
            gameObject.SetActive( true );


            // SetActive(true) has already run OnEnable, so the resting position is stored before
            // From(true) moves the inset 24.74 units left to start.
            activeTween = gameObject.transform.DOLocalMoveX( -24.74f, duration ).From( true );

            activeTween.SetEase( Ease.OutBack );
            activeTween.SetAutoKill( true );

            activeTween.Play();
        }
    }

    public void SlideOff() {

        if( gameObject.activeInHierarchy ) {
            // The inset moves 24.74 units left of its current spot, then deactivates. OnDisable
            // then snaps it back to the stored resting position.
            activeTween = gameObject.transform.DOLocalMoveX( -24.74f, duration ).SetRelative( true ).OnComplete( delegate () {
                gameObject.SetActive( false );
            } );

            activeTween.SetEase( Ease.InBack );
            activeTween.SetAutoKill( true );

            activeTween.Play();
        }

    }

    #endregion

    #region UNITY_MESSAGES

    public void OnEnable() {
        originalPosition = gameObject.transform.localPosition;
    }

    public void OnDisable() {
        gameObject.transform.localPosition = originalPosition;
    }

    #endregion
}
