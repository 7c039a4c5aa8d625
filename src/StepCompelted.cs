/*
 * Slides a notice in when a step is completed and toggles it back out after ShowTime seconds of
 * scaled game time.
 */
using UnityEngine;

public class StepCompelted : MonoBehaviour {

    public TweenPosition ShowTween;

    public float ShowTime;

    void OnEnable()
    {
        GameEvents.OnStepCompleted += StepCompleted;
    }

    void OnDisable()
    {
        GameEvents.OnStepCompleted -= StepCompleted;
    }

    void StepCompleted()
    {
        ShowTween.enabled = true;
        ShowTween.Toggle();

        this.Invoke("HideTween", ShowTime);
    }

    void HideTween()
    {
        ShowTween.Toggle();
    }
}
