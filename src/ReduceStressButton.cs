/*
 * Hold-to-breathe button that lowers the stress tracked by DistractionEffects while it is touched.
 * Each OnTouchStay frame subtracts 0.5/needsToBeHeldFor per second from both target and current
 * stress, and adds the same amount to a private tally. Breathing sounds play once each when the
 * tally passes 0.05 and 0.25. Past 0.5 the button deactivates itself, stops the stress effects and
 * resets its tally and sound flags. SetActive switches the layer and fades the visuals; releasing
 * or leaving only restores the animator states.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReduceStressButton : MonoBehaviour {

    public Animator eyeLidAnimator; // gets commands to close/open the eyes; when the button is pressed
    public Animator buttonAnimator; // gets commands to switch pushed state on and off
    public Animator iconAnimator;   // gets commands to switch the icon on and off

    public GameObject highlightOutline;

    public FaderUIImage myButtonBackground;
    public FaderUIImage myButtonIcon;
    public FaderUITMText myInstructionText;

    public AudioClip firstBreathe;
    public AudioClip secondBreathe;
    bool firstBreathePlayed, secondBreathePlayed;


    DistractionEffects distractionEffects;

    float reducedStressAmount = 0;
    /// <summary>
    /// Seconds of holding needed to reach the 0.5 threshold: with 7, each second adds 0.5/7 ≈
    /// 0.071, so about 7 seconds.
    /// </summary>
    public float needsToBeHeldFor = 7;

    #region Initial setup
    void Start () {
        distractionEffects = (DistractionEffects) FindObjectOfType(typeof(DistractionEffects));
        iconAnimator.enabled = false;
        highlightOutline.SetActive(false);
    }
    #endregion

    #region Activation & deactivation
    public void SetActive(bool isActive)
    {
        if (isActive)
        {
            this.gameObject.layer = 10;
            myButtonBackground.FadeIn(2, 1);
            myButtonIcon.FadeIn(2, 1);
            iconAnimator.enabled = true;
            StartCoroutine(ShowInstruction(1));
        }
        else if (!isActive)
        {
            this.gameObject.layer = 5;
            myButtonBackground.FadeOut(0.5f, 0);
            myButtonIcon.FadeOut(0.5f, 0);
            myInstructionText.FadeOut(0.5f, 0);
            iconAnimator.enabled = false;
        }
    }

    IEnumerator ShowInstruction(float delay)
    {
        yield return new WaitForSeconds(delay);
        myInstructionText.FadeIn(1, 1);
        highlightOutline.SetActive(true);
    }
    #endregion

    #region Button Events

    void OnTouchDown()
    {
        buttonAnimator.SetBool("pushedDown", true);
        eyeLidAnimator.SetBool("eyeLidsOpen", false);
    }

    void OnTouchStay()
    {
        reducedStressAmount += 0.5f/needsToBeHeldFor * Time.deltaTime;
        distractionEffects.targetStress -= 0.5f / needsToBeHeldFor * Time.deltaTime;
        distractionEffects.CurrentStress -= 0.5f / needsToBeHeldFor * Time.deltaTime;

        // The thresholds apply to the tally, not to stress: with the default of 7, the first sound
        // plays after about 0.7 s and the second after 3.5 s.
        if(reducedStressAmount > 0.05f && firstBreathePlayed == false)
        {
            SoundManager.Instance.PlayRandomizedSfx(firstBreathe, 0.8f, 0.9f, true, 2);
            firstBreathePlayed = true;
        }

        if (reducedStressAmount > 0.25f && secondBreathePlayed == false)
        {
            SoundManager.Instance.PlayRandomizedSfx(secondBreathe, 0.8f, 0.9f, true, 2);
            secondBreathePlayed = true;
        }

        if (reducedStressAmount > 0.5f)
        {
            SetActive(false);
            buttonAnimator.SetBool("pushedDown", false);
            eyeLidAnimator.SetBool("eyeLidsOpen", true);
            distractionEffects.StopStressEffects();
            // Reset here so the next activation needs a full hold again and both sounds can play
            // again.
            reducedStressAmount = 0;
            firstBreathePlayed = false;
            secondBreathePlayed = false;
            highlightOutline.SetActive(false);
        }
    }
    /// <summary>
    /// Releasing early keeps reducedStressAmount, so a later hold continues from the partial total.
    /// </summary>
    void OnTouchUp()
    {
        buttonAnimator.SetBool("pushedDown", false);
        eyeLidAnimator.SetBool("eyeLidsOpen", true);
    }
    void OnTouchExit()
    {
        buttonAnimator.SetBool("pushedDown", false);
        eyeLidAnimator.SetBool("eyeLidsOpen", true);
    }
    #endregion
}
