/*
 * Plays the surrender and elimination animations for villain cards as coroutines built on DOTween
 * sequences, each finishing when its sequence completes. The card, white flag and crosshair arrays
 * are parallel: one index picks the matching objects. That index comes from the VillainDeck on
 * this same object. Each routine first sets the chosen cards to z = -50, then queues scale, move,
 * shake and fade steps. Append runs a step after the previous one, and Join runs it alongside the
 * previous one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class VillainEffectAnims : MonoBehaviour
{
    /// <summary>
    /// Indexed in step with the deck's card positions; whiteFlags and crosshairs need an entry at
    /// every index used here.
    /// </summary>
    public GameObject[] villainCards;
    public GameObject[] whiteFlags;
    public GameObject[] crosshairs;

    /// <summary>
    /// Seconds for each scale, move, shake and fade step.
    /// </summary>
    public float moveDuration = 0.3f;
    /// <summary>
    /// Seconds for one swing of a flag; the yoyo loop swings it back and forth without end.
    /// </summary>
    public float flagWaveDuration = 0.7f;

    /// <summary>
    /// Needs a SoundAudio component, which plays the elimination hit sound.
    /// </summary>
    public GameObject effectsAudio;

    /// <summary>
    /// Top villain surrenders: its flag fades in, other cards optionally fade, and the card grows,
    /// moves to local (8.42, -3.45) and fades out with its flag. With defaults and no other cards
    /// faded, this takes 0.3 + 2 + 0.3 + 2 + 0.3 = 4.9 s.
    /// </summary>
    public IEnumerator DoVillainSurrender(bool eraseOtherVillainCards)
    {
        int topCardIdx = this.gameObject.GetComponent<VillainDeck>().GetTopCardIdx();

        Vector3 villainCardPosition = villainCards[topCardIdx].transform.localPosition;
        // Sets the card's depth to -50, the same z its later move targets, keeping its current x
        // and y.
        villainCards[topCardIdx].transform.localPosition = new Vector3(villainCardPosition.x,
                                                                       villainCardPosition.y,
                                                                       -50f);

        whiteFlags[topCardIdx].SetActive(true);
        // This rotation tween is not part of mySequence, so waiting on the sequence does not wait
        // for it; with infinite loops it keeps waving until stopped elsewhere.
        whiteFlags[topCardIdx].transform.DOLocalRotate(new Vector3(0f, 20f, 40f),
            flagWaveDuration).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).SetAutoKill(false);

        Sequence mySequence = DOTween.Sequence();

        // From() makes the flag fade in from alpha 0 to its current alpha instead of fading out.
        mySequence.Append(whiteFlags[topCardIdx].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration).From());
        mySequence.AppendInterval(2f);

        // Fades the cards at indices 0 to cardCount - 2 one after another; for example with
        // cardCount 3, cards 0 and 1 each take 0.3 s, adding 0.6 s.
        if (eraseOtherVillainCards && (this.gameObject.GetComponent<VillainDeck>().cardCount > 1))
        {
            for (int i = 0; i < (this.gameObject.GetComponent<VillainDeck>().cardCount - 1); i++)
            {
                mySequence.Append(villainCards[i].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration));
            }
        }

        // The Join below makes the move run at the same time as this scale, so both finish
        // together after moveDuration.
        mySequence.Append(villainCards[topCardIdx].transform.DOScale(new Vector3(-1.28f, 3.13f, -1.91f),
                                                                     moveDuration));

        mySequence.Join(villainCards[topCardIdx].transform.DOLocalMove(new Vector3(8.42f, -3.45f, -50f), 
                                                                       moveDuration));

        mySequence.AppendInterval(2f);

        // The card and its flag fade out together; the looping flag rotation is not stopped here.
        mySequence.Append(villainCards[topCardIdx].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration));
        mySequence.Join(whiteFlags[topCardIdx].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration));

        // WaitForCompletion yields until the last fade ends, so the coroutine's caller resumes
        // only after the whole animation.
        yield return mySequence.Play().WaitForCompletion();
    }

    /// <summary>
    /// Two villains surrender together: the top card and the card one index below it. Both flags
    /// wave and fade in, both cards scale and move to side-by-side spots at x 15.95 and 1.78, and
    /// then all four objects fade.
    /// </summary>
    public IEnumerator DoDoubleVillainSurrender()
    {
        int villain1Idx = this.gameObject.GetComponent<VillainDeck>().GetTopCardIdx();
        // Needs the top index to be at least 1; otherwise villainCards[-1] throws an
        // IndexOutOfRangeException.
        int villain2Idx = this.gameObject.GetComponent<VillainDeck>().GetTopCardIdx() - 1;

        Vector3 villain1CardPosition = villainCards[villain1Idx].transform.localPosition;
        villainCards[villain1Idx].transform.localPosition = new Vector3(villain1CardPosition.x,
                                                                        villain1CardPosition.y,
                                                                        -50f);

        Vector3 villain2CardPosition = villainCards[villain2Idx].transform.localPosition;
        villainCards[villain2Idx].transform.localPosition = new Vector3(villain2CardPosition.x,
                                                                        villain2CardPosition.y,
                                                                        -50f);

        whiteFlags[villain1Idx].SetActive(true);
        whiteFlags[villain1Idx].transform.DOLocalRotate(new Vector3(0f, 20f, 40f),
            flagWaveDuration).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).SetAutoKill(false);

        whiteFlags[villain2Idx].SetActive(true);
        whiteFlags[villain2Idx].transform.DOLocalRotate(new Vector3(0f, 20f, 40f),
            flagWaveDuration).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).SetAutoKill(false);

        Sequence mySequence = DOTween.Sequence();

        mySequence.Append(whiteFlags[villain1Idx].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration).From());
        // Join makes the second flag fade in at the same time as the first.
        mySequence.Join(whiteFlags[villain2Idx].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration).From());
        mySequence.AppendInterval(2f);

        // This scale and the three Joins after it start together, so both cards scale and move in
        // one moveDuration window.
        mySequence.Append(villainCards[villain1Idx].transform.DOScale(new Vector3(-1.28f, 3.13f, -1.91f),
                                                                     moveDuration));

        mySequence.Join(villainCards[villain2Idx].transform.DOScale(new Vector3(-1.28f, 3.13f, -1.91f),
                                                             moveDuration));

        mySequence.Join(villainCards[villain1Idx].transform.DOLocalMove(new Vector3(15.95f, -3.45f, -50f),
                                                                       moveDuration));

        mySequence.Join(villainCards[villain2Idx].transform.DOLocalMove(new Vector3(1.78f, -3.45f, -50f),
                                                                       moveDuration));

        mySequence.AppendInterval(2f);

        // All four fades run in parallel as the final step.
        mySequence.Append(villainCards[villain1Idx].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration));
        mySequence.Join(whiteFlags[villain1Idx].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration));
        mySequence.Join(villainCards[villain2Idx].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration));
        mySequence.Join(whiteFlags[villain2Idx].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration));

        yield return mySequence.Play().WaitForCompletion();
    }

    /// <summary>
    /// Eliminates the top two villains: both cards enlarge and move side by side, crosshairs fade
    /// in over both, and both cards shake with one kill sound. Then the card two below the top
    /// fades on its own, before the pair and their crosshairs fade out.
    /// </summary>
    public IEnumerator DoDoubleVillainEliminate()
    {
        int villain1Idx = this.gameObject.GetComponent<VillainDeck>().GetTopCardIdx();
        int villain2Idx = this.gameObject.GetComponent<VillainDeck>().GetTopCardIdx() - 1;
        // Two below the top; needs the top index to be at least 2 so this index stays in range.
        int secondInCommandIdx = villain2Idx - 1;

        Vector3 villain1CardPosition = villainCards[villain1Idx].transform.localPosition;
        villainCards[villain1Idx].transform.localPosition = new Vector3(villain1CardPosition.x,
                                                                        villain1CardPosition.y,
                                                                        -50f);

        Vector3 villain2CardPosition = villainCards[villain2Idx].transform.localPosition;
        villainCards[villain2Idx].transform.localPosition = new Vector3(villain2CardPosition.x,
                                                                        villain2CardPosition.y,
                                                                        -50f);

        Sequence mySequence = DOTween.Sequence();

        mySequence.Append(villainCards[villain1Idx].transform.DOScale(new Vector3(-1.28f, 3.13f, -1.91f),
                                                                     moveDuration));

        mySequence.Join(villainCards[villain2Idx].transform.DOScale(new Vector3(-1.28f, 3.13f, -1.91f),
                                                             moveDuration));

        mySequence.Join(villainCards[villain1Idx].transform.DOLocalMove(new Vector3(15.95f, -3.45f, -50f),
                                                                       moveDuration));

        mySequence.Join(villainCards[villain2Idx].transform.DOLocalMove(new Vector3(1.78f, -3.45f, -50f),
                                                                       moveDuration));

        // Activated now, while the sequence is still being built, rather than when its fade step
        // starts playing.
        crosshairs[villain1Idx].SetActive(true);
        mySequence.Append(crosshairs[villain1Idx].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration).From());
        crosshairs[villain2Idx].SetActive(true);
        mySequence.Join(crosshairs[villain2Idx].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration).From());

        // OnStart on the first shake plays the HostageKill sound once; the second shake is joined
        // without a callback, so only one sound plays.
        mySequence.Append(villainCards[villain1Idx].transform.DOShakePosition(moveDuration, 1f
            ).OnStart(() => { effectsAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.HostageKill); }));
        mySequence.Join(villainCards[villain2Idx].transform.DOShakePosition(moveDuration, 1f));

        // Runs alone after the shakes and before the pair fades.
        mySequence.Append(villainCards[secondInCommandIdx].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration));
        mySequence.Append(villainCards[villain1Idx].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration));
        mySequence.Join(crosshairs[villain1Idx].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration));
        mySequence.Join(villainCards[villain2Idx].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration));
        mySequence.Join(crosshairs[villain2Idx].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration));

        yield return mySequence.Play().WaitForCompletion();
    }

    /// <summary>
    /// Eliminates one villain: the card enlarges and moves to local (8.42, -3.45), a crosshair
    /// fades in, and the card shakes with the kill sound. On game over, the other active cards
    /// fade. Finally the card and its crosshair fade out.
    /// </summary>
    public IEnumerator DoVillainEliminate(bool gameOver, bool dolphEarly)
    {
        Debug.Log("Executing VillainEffectAnims.DoVillainEliminate()");

        int topCardIdx = -1;

        // Normally animates the deck's top card; when dolphEarly is true, index 1 is used whatever
        // the deck's top is.
        if (!dolphEarly)
        {
            topCardIdx = this.gameObject.GetComponent<VillainDeck>().GetTopCardIdx();
        }
        else
        {
            topCardIdx = 1;
        }
        Debug.Log("VillainEffectAnims() - topCardIdx = " + topCardIdx.ToString());
        // Reads the deck's own cards entry at the same index used for villainCards, pairing the
        // two lists by position.
        Debug.Log("VillainEffectAnims() - ID of top card = " + this.gameObject.GetComponent<VillainDeck>().cards[topCardIdx].GetComponent<VillainDeckCard>().cardId.ToString());

        Vector3 villainCardPosition = villainCards[topCardIdx].transform.localPosition;
        villainCards[topCardIdx].transform.localPosition = new Vector3(villainCardPosition.x,
                                                                       villainCardPosition.y,
                                                                       -50f);

        Sequence mySequence = DOTween.Sequence();

        mySequence.Append(villainCards[topCardIdx].transform.DOScale(new Vector3(-1.28f, 3.13f, -1.91f),
                                                                     moveDuration));

        mySequence.Join(villainCards[topCardIdx].transform.DOLocalMove(new Vector3(8.42f, -3.45f, -50f),
                                                                       moveDuration)); 

        crosshairs[topCardIdx].SetActive(true);
        mySequence.Append(crosshairs[topCardIdx].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration).From());

        mySequence.Append(villainCards[topCardIdx].transform.DOShakePosition(moveDuration, 1f
            ).OnStart(() => { effectsAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.HostageKill); }));

        // On game over, each still-active card at indices 0 to cardCount - 2 fades in turn; cards
        // already inactive in the hierarchy are skipped.
        if (gameOver && (this.gameObject.GetComponent<VillainDeck>().cardCount > 1))
        {
            for (int i = 0; i < (this.gameObject.GetComponent<VillainDeck>().cardCount - 1); i++)
            {
                if (villainCards[i].activeInHierarchy)
                {
                    mySequence.Append(villainCards[i].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration));
                }
            }
        }

        mySequence.Append(villainCards[topCardIdx].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration));
        mySequence.Join(crosshairs[topCardIdx].GetComponent<MeshRenderer>().material.DOFade(0f, moveDuration));

        // The exit log runs only after the sequence completes, because the coroutine resumes after
        // WaitForCompletion.
        yield return mySequence.Play().WaitForCompletion();

        Debug.Log("Exiting VillainEffectAnims.DoVillainEliminate()");
    }
}
