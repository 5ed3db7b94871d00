/*
 * Card that receives LeanTouch taps only while its object is enabled.
 */
using UnityEngine;
using Lean.Touch;


public class TerrorDemandDeckCard : DeckCard
{
    void OnEnable()
    {
        LeanTouch.OnFingerTap += OnFingerTap;
    }

    void OnDisable()
    {
        LeanTouch.OnFingerTap -= OnFingerTap;

    }
}
