/*
 * Banner announcing a conversation's terror phase: it slides in from the left, pauses for
 * pauseDuration, slides out further left and deactivates. The resting local position is captured
 * on enable and again at the start of ShowDialog, then restored on disable. This puts the banner
 * back where it began after each showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class TerrorPhaseNotify : MonoBehaviour
{
    public GameObject textfield;
    public float pauseDuration = 0.5f;
    public float slideDuration = 1f;
    public GameObject effectAudio;

    Tween activeTween;  // the Dotween shortcut extension returns an object of this tween class so that we can wait for animation to complete
    Vector3 originalPosition;   // we need to store the original screen pos to reset to


    public void OnEnable()
    {
        originalPosition = gameObject.transform.localPosition;
    }

    public void OnDisable()
    {
        gameObject.transform.localPosition = originalPosition;
    }

    public IEnumerator ShowDialog(int convCount)
    {
        originalPosition = gameObject.transform.localPosition;
        textfield.GetComponent<Text>().text = "Conversation " + convCount + "\nTerror Phase";
        gameObject.SetActive(true);
        // From(true) makes the move relative, so it starts 1000 units left of the resting x and
        // ends there, overshooting slightly with OutBack.
        activeTween = gameObject.transform.DOLocalMoveX(-1000, slideDuration, false).From(true);
        activeTween.SetEase(Ease.OutBack);
        activeTween.SetAutoKill(true);

        float lengthOfSound = effectAudio.GetComponent<SoundAudio>().GetClip(SoundAudio.Sounds.Swoosh).length;
        // The second argument is the tween length minus the clip length minus 0.6; with
        // slideDuration 1 and a 0.3 s clip it is 0.1.
        effectAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.Swoosh, activeTween.Duration(true) - lengthOfSound - 0.6f);


        yield return activeTween.Play().WaitForCompletion();

        yield return new WaitForSeconds(pauseDuration);


        // SetRelative moves the banner 1000 units further left of its resting position; OnDisable
        // then restores that position.
        activeTween = gameObject.transform.DOLocalMoveX(-1000, slideDuration, false).SetRelative(true);
        activeTween.SetEase(Ease.InBack);
        activeTween.SetAutoKill(true);

        yield return activeTween.Play().WaitForCompletion();
        gameObject.SetActive(false);
    }
}
