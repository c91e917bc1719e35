/*
 * Runs stress-driven distraction effects on the camera rig. A target stress value climbs each
 * frame at a rate taken from the countdown length, and CurrentStress eases toward it.
 * DistractionSetUp must run first to pick when the light fails and how fast stress climbs.
 * StartEffectsChecking then polls CheckForEffects once per second, which starts the light failure,
 * the fisheye and a randomly timed desaturation based on the timer and CurrentStress. Blur and
 * desaturation share intervalToNextEffect as a cooldown, and each resets it when it ends.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using System.Collections;
using UnityStandardAssets.ImageEffects;
using System.Collections.Generic;

public class DistractionEffects : MonoBehaviour
{
	[Tooltip("TimeTillBoom at which stress level would reach maximum value (1) if Saper makes no action")]
	public int stressMaximumAt = 60;
	[Tooltip("How quickly CurrentStress will go towards targetStress (value per second)")]
	public float stressAdjustRate = 0.1f;
	[Tooltip("How much stress will fall down with each succesful module disarm")]
	public float disarmStressPowerUp = 0.2f;
	[Tooltip("How many seconds must on minimum be allowed between end of previous stress effect and the next stress effect")]
	public int minimumStressEffectInterval = 60;
	[Header("Stress")]
	[Tooltip("Read-only value")] public float targetStress;
	[Tooltip("Read-only value")] public float CurrentStress;

	[Header("Light")] [Tooltip("Only values from 0 to 1. Eg. if value 0.2 light will not fail when there is less than 20% time left till boom.")]
	public float lightFailTimeMin = 0.1f;

	[Tooltip("Only values from 0 to 1. Eg. if value 0.8 light will not fail when there is more than 80% time left till boom.")]
	public float lightFailTimeMax = 0.8f;

	[Tooltip("Only values greater than 0. Eg. a value of 10 means the low battery indicator will be visible 10 seconds before the light fail.")]
	public float hintButtonAheadTIme = 10f;

	public AudioClip lightFailSoundEffect;
	public AudioClip lightBackOnSoundEffect;
	public AudioClip flashLightTurnOnSound;
	/// <summary>
	/// lightFailTime is the seconds-left mark below which the light fails. hasLightFailed is set
	/// once and not cleared in this class, so the failure fires at most once. isLightFailed stays
	/// true until LightIsBack runs.
	/// </summary>
	private int lightFailTime;
	private bool isLightFailed;
	private bool hasLightFailed;
	private bool isFishEyeOn;
	[Header("FishEye")]
	[Tooltip("Time till boom at which fishEye effect will start")]
	public int fishEyeStartAtTimeTillBoom = 30;

	[Header("Blur")] [Tooltip("Minimal stressLevel at which blur might occur")]
	public float blurStartAtStress = 0.8f;

	[Tooltip(
		"Each second the stress level is greater than 'Effect Start At Stress', the probability [0 to 1] of effect triggering is incremented by this value. Eg. value of 0.1 means this effect will trigger anytime betwee 0 and 10 seconds since the stress level was reached")]
	public float blurProbabiltyIncrement = 0.04f;

	public AudioClip blurOnSound;
	public AudioClip blurOffSound;
	[SerializeField] private float currentBlurProbability;
	[SerializeField] private bool isBlurOn;

	[Header("Desaturation")]
	[Tooltip("Minimal stressLevel at which desaturation might occur")]
	public float desaturationStartAtStress = 0.8f;

	[Tooltip(
		"Each second the stress level is greater than 'Effect Start At Stress', the probability [0 to 1] of effect triggering is incremented by this value. Eg. value of 0.1 means this effect will trigger anytime betwee 0 and 10 seconds since the stress level was reached")]
	public float desaturationProbabiltyIncrement = 0.04f;

	[SerializeField] private float currentDesaturationProbability;
	[SerializeField] private bool isDesaturationOn;
	private Camera mainCam;
	private Animator myAnim;
	private Canvas vigneteCanvas;
	private FlashlightStatusButton flStatusButton;
	private CountDownTimer timer;
	private StressIndicator stressIndicator;
	private ReduceStressButton reduceStressButton;
	private EyeLidsEffect eyeEff;
	private BlurOptimized blurEff;
	private ColorCorrectionCurves colorCor;
	private OverlayBehaviour overlayBehaviour;

	[Header("Info Parameters")]
	[SerializeField] private int intervalToNextEffect;
	private int timeLeftOnStart;
	[SerializeField] private float stressIncrementRate;

	private void Start()
	{
		mainCam = GetComponentInChildren<Camera>();
		timer = FindObjectOfType<CountDownTimer>();
		myAnim = GetComponent<Animator>();
		stressIndicator = FindObjectOfType<StressIndicator>();
		reduceStressButton = FindObjectOfType<ReduceStressButton>();
		flStatusButton = FindObjectOfType<FlashlightStatusButton>();
		eyeEff = FindObjectOfType<EyeLidsEffect>();
		blurEff = GetComponentInChildren<BlurOptimized>();
		colorCor = GetComponentInChildren<ColorCorrectionCurves>();
		// Colour correction stays off until a desaturation begins, and DesaturStop turns it off
		// again.
		colorCor.enabled = false;
		CurrentStress = 0f;
		vigneteCanvas = transform.GetComponentInChildren<Canvas>();
		// The vignette starts at order 4 and is lowered to -3 once
		// SetVigneteSortingOrderPostCoverRemoval is called.
		vigneteCanvas.sortingOrder = 4;
	}

	private void Update()
	{
        // Passive ramp: with stressIncrementRate 1/240, targetStress gains about 0.0042 per second
        // and is clamped so it cannot pass 1.
        if (targetStress < 1)
        {
            targetStress = Mathf.Clamp01(targetStress + (stressIncrementRate * Time.deltaTime));
        }

		// CurrentStress moves by at most stressAdjustRate per second. When the gap is smaller than
		// one step it stays put rather than overshoot, so it can settle just short of
		// targetStress. At 0.1 and 60 fps one step is about 0.0017.
		if (CurrentStress < targetStress && targetStress - CurrentStress > stressAdjustRate * Time.deltaTime)
		{
			CurrentStress += stressAdjustRate * Time.deltaTime;
		}

		if (CurrentStress > targetStress && CurrentStress - targetStress > stressAdjustRate * Time.deltaTime)
		{
			CurrentStress -= stressAdjustRate * Time.deltaTime;
		}
	}

	public void DistractionSetUp(int _startingTimeLeft)
	{
        // Clears any earlier CheckForEffects repeat, so StartEffectsChecking has to be called
        // after this to resume polling.
        CancelInvoke();
		timeLeftOnStart = _startingTimeLeft;
		// The fraction is drawn between lightFailTimeMin and lightFailTimeMax and truncated to
		// whole seconds. For example, 0.5 of 300 seconds gives 150, so the light fails once fewer
		// than 150 seconds remain.
		lightFailTime = (int)(UnityEngine.Random.Range(lightFailTimeMin, lightFailTimeMax) * (float)timeLeftOnStart);
		if (Debug.isDebugBuild)
		{
			Debug.Log("Total time till boom: " + _startingTimeLeft + " Light will fail at: " + lightFailTime);
		}
		// With 300 seconds and stressMaximumAt 60, the rate is 1/240 per second, so stress reaches
		// 1 exactly when 60 seconds remain. At 60 seconds or fewer a fixed 0.1 fills it in 10
		// seconds.
		stressIncrementRate = _startingTimeLeft > stressMaximumAt ? 1f / ((float)_startingTimeLeft - stressMaximumAt) : 0.1f;
		if (Debug.isDebugBuild)
		{
			Debug.Log("Stress will rise at " + stressIncrementRate + " per second");
		}
	}

	/// <summary>
	/// Increases apply valueToAdd after 0.5 s. Decreases ignore valueToAdd and subtract
	/// disarmStressPowerUp after 2 s.
	/// </summary>
	public void AdjustStress(bool incrementStress, float valueToAdd = 0)
	{
		if (incrementStress)
		{
			StartCoroutine(SetNewTargetStrees(0.5f, valueToAdd));
		}
		else if (!incrementStress)
		{
			StartCoroutine(SetNewTargetStrees(2f, -disarmStressPowerUp));
		}
	}

	public void ResetStress()
	{
		targetStress = 0;
	}

	/// <summary>
	/// Pending adjustments run as coroutines, so StopAllCoroutines in StopStressEffects discards
	/// any that have not fired yet.
	/// </summary>
	private IEnumerator SetNewTargetStrees(float delay, float valueToAdd)
	{
		yield return new WaitForSeconds(delay);
		targetStress += valueToAdd;
		targetStress = Mathf.Clamp01(targetStress);
	}

	public void StartEffectsChecking()
	{
		// When distraction is disabled in AppState nothing is scheduled, so no effect in this
		// class starts through CheckForEffects.
		if (AppState.Instance.distractionEnabled)
		{
			InvokeRepeating("CheckForEffects", 1f, 1f);
		}
		else if (Debug.isDebugBuild)
		{
			Debug.Log("Distraciton effects disabled - they will not occur");
		}
	}

	public void SetVigneteSortingOrderPostCoverRemoval()
	{
		vigneteCanvas.sortingOrder = -3;
	}

	private void CheckForEffects()
	{
		// Skipped while blur is on. Because hasLightFailed latches, a missed second is not retried
		// once the failure has been recorded.
		if (lightFailTime > timer.currentTimeLeft && hasLightFailed == false && isBlurOn == false)
		{
			LightFail();
		}
		// isFishEyeOn keeps this from restarting every tick while the timer stays inside the
		// fisheye window.
		if (timer.currentTimeLeft <= fishEyeStartAtTimeTillBoom && isFishEyeOn == false)
		{
			FisheyeStart();
		}
		// Desaturation needs the cooldown elapsed, the light working, no blur and CurrentStress at
		// or above the threshold. Each second that meets all of these raises its chance.
		if (isDesaturationOn == false && intervalToNextEffect <= 0 && isLightFailed == false && isBlurOn == false && CurrentStress >= desaturationStartAtStress)
		{
			CountDesaturChance();
		}
		// This is reasserted every tick inside the fisheye window, so code that clears the pulse,
		// such as DisableBlur or DesaturStop, is overridden within a second.
		if (timer.currentTimeLeft <= fishEyeStartAtTimeTillBoom)
		{
			stressIndicator.isSepcialPulseOn = true;
		}
		intervalToNextEffect--;
	}

	public void LightOn()
	{
		myAnim.SetBool("lightFail1", false);
		SoundManager.Instance.PlayRandomizedSfx(flashLightTurnOnSound, 0.8f, 1.2f);
	}

	private void LightFail()
	{
		//if the starting story screens are not yet closed - don't trigger any effects
		if (overlayBehaviour == null)
		{
			overlayBehaviour = FindObjectOfType<OverlayBehaviour>();
		}
		if (overlayBehaviour.StartingStoryClosed == false)
		{
			hasLightFailed = true;
			return;
		}
		myAnim.SetBool("lightFail1", true);
		isLightFailed = true;
		hasLightFailed = true;
		// Shows the battery button; its instruction and highlight appear 10 seconds later.
		flStatusButton.SetActive(true, 10f);
		SoundManager.Instance.PlayRandomizedSfx(lightFailSoundEffect, 0.8f, 1.2f);
	}

	public void ForcedLightFail()
	{
		myAnim.SetTrigger("userTurnedLightOff");
	}

	public void LightBack()
	{
		SoundManager.Instance.PlayRandomizedSfx(flashLightTurnOnSound, 0.8f, 1.2f);
		SoundManager.Instance.PlayRandomizedSfx(lightBackOnSoundEffect, 0.8f, 1.2f);
		myAnim.SetBool("lightFail1", false);
	}

	/// <summary>
	/// This is the only place isLightFailed is cleared, so desaturation stays blocked until it
	/// runs.
	/// </summary>
	private void LightIsBack()
	{
		isLightFailed = false;
	}

	private void FisheyeStart()
	{
		isFishEyeOn = true;
		mainCam.gameObject.GetComponent<Fisheye>().enabled = true;
		myAnim.SetBool("fishEye1", true);
	}

	private void FisheyeStop()
	{
		// Clearing the flag lets CheckForEffects start the fisheye again on the next tick if the
		// timer is still in its window.
		isFishEyeOn = false;
		myAnim.SetBool("fishEye1", false);
	}

	private void CountBlurrChance()
	{
		// Chance grows linearly from zero and resets after a hit, like CountDesaturChance.
		currentBlurProbability += blurProbabiltyIncrement;
		if (UnityEngine.Random.value <= currentBlurProbability)
		{
			BlurStart();
			currentBlurProbability = 0;
		}
	}

	private void BlurStart()
	{
		isBlurOn = true;
		StartCoroutine(EnableBlur());
	}

	private IEnumerator EnableBlur()
	{
		// The stress pulse starts at once. The blink follows 5 seconds later, and the blur and the
		// reduce-stress button appear 1 second after that.
		stressIndicator.isSepcialPulseOn = true;
		yield return new WaitForSeconds(5f);
		eyeEff.BlinkEyes();
		yield return new WaitForSeconds(1f);
		SoundManager.Instance.PlayRandomizedSfx(blurOnSound, 0.7f, 1.1f, true, 0.6f);
		blurEff.enabled = true;
		reduceStressButton.SetActive(true);
	}

	public void BlurStop()
	{
		eyeEff.BlinkEyes();
		StartCoroutine(DisableBlur());
	}

	private IEnumerator DisableBlur()
	{
		// The cooldown starts only once the blur is actually off, 1.4 seconds after the blink.
		yield return new WaitForSeconds(1.4f);
		SoundManager.Instance.PlayRandomizedSfx(blurOffSound, 0.9f, 1.3f, true, 0.6f);
		stressIndicator.isSepcialPulseOn = false;
		isBlurOn = false;
		intervalToNextEffect = minimumStressEffectInterval;
		blurEff.enabled = false;
	}

	private void CountDesaturChance()
	{
		// With an increment of 0.04 the chance is 0.04 in the first eligible second, 0.08 in the
		// second, and so on. It reaches 1 by the 25th, so it is certain by then.
		currentDesaturationProbability += desaturationProbabiltyIncrement;
		if (UnityEngine.Random.value <= currentDesaturationProbability)
		{
			StartCoroutine(DesaturStart());
			currentDesaturationProbability = 0f;
		}
	}

	private IEnumerator DesaturStart()
	{
		isDesaturationOn = true;
		colorCor.enabled = true;
		stressIndicator.isSepcialPulseOn = true;
		yield return new WaitForSeconds(3f);
		// Saturation falls by 0.2 per second, so going from 1 to 0 takes about 5 seconds. It is
		// then pinned to exactly 0 and the button is shown.
		while (colorCor.saturation > 0)
		{
			colorCor.saturation -= 0.2f * Time.deltaTime;
			yield return null;
		}
		colorCor.saturation = 0f;
		reduceStressButton.SetActive(true);
	}

	private IEnumerator DesaturStop(float delay)
	{
		yield return new WaitForSeconds(delay);
		// The cooldown begins as soon as restoring starts, not when saturation is back at 1.
		isDesaturationOn = false;
		intervalToNextEffect = minimumStressEffectInterval;
		eyeEff.BlinkEyes();
		while (colorCor.saturation < 1)
		{
			colorCor.saturation += 0.2f * Time.deltaTime;
			yield return null;
		}
		colorCor.saturation = 1f;
		colorCor.enabled = false;
		stressIndicator.isSepcialPulseOn = false;
	}

	public void StopStressEffects()
	{
		//Stops any current effects:
		StopAllCoroutines();
		if (isDesaturationOn)
		{
			StartCoroutine(DesaturStop(0f));
		}
		if (isBlurOn)
		{
			BlurStop();
		}
		//Adjusts stress back to pre-Blur/Desaturation level
		AdjustStressIncrement();
	}

	private void AdjustStressIncrement()
	{
		// Same formula as DistractionSetUp but based on the seconds left now. With 120 seconds
		// left and stressMaximumAt 60 the rate becomes 1/60 per second.
		if (timer.currentTimeLeft <= stressMaximumAt)
		{
			stressIncrementRate = 0.1f;
		}
		else if (timer.currentTimeLeft > stressMaximumAt)
		{
			stressIncrementRate = 1f / (timer.currentTimeLeft - stressMaximumAt);
		}
	}
}
