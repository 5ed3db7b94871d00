/*
 * Runs the start screen's intro. IntroAnimation builds a DOTween sequence that reveals the two
 * characters, the banner, the title fragments, the logo and the main UI, and it returns only once
 * the sequence completes. FastIntro shows them at once, with only the main UI fading in. Both are
 * coroutines whose callers yield on them.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class StartScreen : MonoBehaviour {

    public GameObject abductor;
    public GameObject negotiator;
    public GameObject titleFragment1;
    public GameObject titleFragment2;
    public GameObject titleFragment3;
    public GameObject fateBanner;
    public GameObject mainUI;
    public GameObject logo;
    public GameObject musicAudio;
    public Sequence animationSequence;
    public float shakeDuration = 1f;

    public IEnumerator IntroAnimation() {
        musicAudio.GetComponent<MusicAudio>().Play(MusicAudio.Sounds.PlayerDrawnGame, false);

        // Clean slate
        animationSequence = DOTween.Sequence();
        // Zeroing local y puts both characters back where the later rise to 3.34 starts, so a
        // replay starts from the same pose.
        abductor.gameObject.transform.localPosition = new Vector3(abductor.gameObject.transform.localPosition.x, 0.0f, abductor.gameObject.transform.localPosition.z);
        negotiator.gameObject.transform.localPosition = new Vector3(negotiator.gameObject.transform.localPosition.x, 0.0f, negotiator.gameObject.transform.localPosition.z);
 
        // Simple preparation animation
        animationSequence.Append(abductor.GetComponent<MeshRenderer>().material.DOFade(0.0f, 4.15f).From().OnStart(()=> abductor.SetActive(true)));
        animationSequence.Append(negotiator.GetComponent<MeshRenderer>().material.DOFade(0.0f, 4.15f).From().OnStart(()=> negotiator.SetActive(true)));
        // Join runs this rise alongside the previous Append instead of after it; each OnStart in
        // the sequence activates its object just as its step begins.
        animationSequence.Append(abductor.GetComponent<Transform>().DOLocalMoveY(3.34f, 0.2f));
        animationSequence.Join(negotiator.GetComponent<Transform>().DOLocalMoveY(3.34f, 0.2f));

        // Quick banner intro
        animationSequence.Append(fateBanner.transform.DOLocalMoveX(-51.19f, 1.0f).From().SetEase(Ease.OutBack).OnStart(()=> fateBanner.SetActive(true)));

        // Title slams
        animationSequence.AppendInterval(2.7f);
        // The shake is started from OnComplete rather than added to the sequence, so it runs on
        // its own for shakeDuration and overlaps the next steps.
        animationSequence.Append(titleFragment1.transform.DOScale(new Vector3(-8.66f, 5.42f, -5.49f), 0.2f).From().OnStart(()=> titleFragment1.SetActive(true)).OnComplete(()=> titleFragment1.transform.DOShakePosition(shakeDuration)) );
        animationSequence.Append(titleFragment2.transform.DOScale(new Vector3(-8.66f, 5.42f, -5.49f), 0.2f).From().OnStart(()=> titleFragment2.SetActive(true)).OnComplete(()=> titleFragment2.transform.DOShakePosition(shakeDuration)) );
        animationSequence.Append(titleFragment3.transform.DOScale(new Vector3(-8.66f, 5.42f, -5.49f), 0.2f).From().OnStart(()=> titleFragment3.SetActive(true)).OnComplete(()=> titleFragment3.transform.DOShakePosition(shakeDuration)) );

        // Quick banner outro
        animationSequence.Append(fateBanner.transform.DOLocalMoveX(-51.19f, 1.0f).SetEase(Ease.InBack).OnStart(()=> fateBanner.SetActive(true)));

        // Logo flash
        animationSequence.Append(logo.GetComponent<MeshRenderer>().material.DOFade(0.0f, 1.0f).From().OnStart(()=> logo.SetActive(true)));

        // Main UI GO
        animationSequence.Join(mainUI.GetComponent<CanvasGroup>().DOFade(0.0f,1f).From().OnStart(()=> mainUI.SetActive(true)));

        // Total length is 14.8 seconds: two 4.15 fades, a 0.2 rise, 1.0 for the banner in, a 2.7
        // wait, three 0.2 slams, 1.0 for the banner out and 1.0 for the logo with the UI.
        yield return animationSequence.Play().WaitForCompletion();
    }

    public IEnumerator FastIntro() {
        // Same as above, but immediate results
        abductor.SetActive(true);
        negotiator.SetActive(true);
        titleFragment1.SetActive(true);
        titleFragment2.SetActive(true);
        titleFragment3.SetActive(true);
        logo.SetActive(true);
        // Only the main UI fades, over one second; the banner and the character positions are left
        // as they are.
        yield return mainUI.GetComponent<CanvasGroup>().DOFade(0.0f,1f).From().OnStart(()=> mainUI.SetActive(true)).WaitForCompletion();
    }

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }
}
