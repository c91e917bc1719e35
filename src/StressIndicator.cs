/*
 * Heartbeat display driven by DistractionEffects.CurrentStress. The icon starts transparent.
 * ShowHeartIcon fades it in and starts an endless loop that triggers a pulse and, when the special
 * flag is on, queues a delayed special pulse with sound. After each beat the loop recomputes the
 * next interval from the current stress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StressIndicator : MonoBehaviour {

    public Image heartIcon;
    public Animator normalPulseAnim;
    public Animator specialPulseAnim;
    public AudioClip heartBeatSound;

    public bool isSepcialPulseOn = false;

    DistractionEffects distractionEffects;

    float currentPulseInterval;

    #region Initial Setup
    void Start () {
        distractionEffects = (DistractionEffects)FindObjectOfType(typeof(DistractionEffects));
        HideHeartIcon();
	}

    void HideHeartIcon()
    {
        heartIcon.color = new Color(heartIcon.color.r, heartIcon.color.g, heartIcon.color.b, 0);
    }

    #endregion

    #region Heart visibility
    public void ShowHeartIcon()
    {
        // A duration of 12 raises alpha by 1/12 per second, so the fade takes about 12 seconds.
        StartCoroutine(HeartFadeIn(12));
        EstablishPulseInterval();
        StartCoroutine(KeepPulsing());
    }

    #region Pulsing
    IEnumerator KeepPulsing()
    {
            while (true)
            {
            yield return new WaitForSeconds(currentPulseInterval);
            normalPulseAnim.SetTrigger("pulseOnce");

            if (isSepcialPulseOn)
            {
                // Started as its own coroutine so its 0.3 s delay does not hold up the main beat.
                StartCoroutine(SpecialPulseDelayed());
            }

            EstablishPulseInterval();
        }
        
    }

    void EstablishPulseInterval()
    {
        // Higher stress gives faster beats: stress 0 gives 0.75 s, 0.5 gives 0.525 s and 1 gives
        // 0.3 s; Lerp clamps stress outside 0 to 1.
        currentPulseInterval = Mathf.Lerp(0.75f, 0.3f, distractionEffects.CurrentStress);
    }

    IEnumerator SpecialPulseDelayed()
    {
        yield return new WaitForSeconds(0.3f);
        specialPulseAnim.SetTrigger("pulseOnce");
        SoundManager.Instance.PlaySingle(heartBeatSound, true, 2.0f);
    }
    #endregion

    IEnumerator HeartFadeIn(float fadeDuration)
    {
        while (heartIcon.color.a < 1)
        {
            Color c = heartIcon.color;
            c.a += (1/fadeDuration)*Time.deltaTime;
            heartIcon.color = c;
            yield return null;
        }
    }
    #endregion
}
