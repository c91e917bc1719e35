/*
 * Runs the flashlight battery-replacement button that DistractionEffects shows on light failure.
 * SetActive(true, delay) fades the button in and, after the delay, shows the instruction and
 * highlight. Each touch-down advances an index through holdTimerTexts, batteryChangeSprites and a
 * random replace sound. Pressing before the instruction delay ends forces the light off through
 * ForcedLightFail. When the index passes the last text it wraps to 0, LightBack restores the
 * light, and the button hides.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FlashlightStatusButton : MonoBehaviour
{
	public FaderUIImage myButtonBackground;
	public FaderUIImage myButtonIcon;
	public FaderUITMText myInstructionText;
	public FaderUITMText myHoldTimerFader;
	public TextMeshProUGUI myHoldTimerText;
	public FaderUIImage batteryChangeFader;
	public Image batteryChangeImage;
	public Animator buttonAnimator;
	public Animator iconAnimator;
	public GameObject highlightOutline;
	public string[] holdTimerTexts;
	public Sprite[] batteryChangeSprites;
	public AudioClip[] batteryReplaceSounds;
	private int currentTextIndex;
	private DistractionEffects distractionEffects; 
	/// <summary>
	/// isInstructionVisible and isLightTotalFailed are set by ShowInstruction or the first press.
	/// SetActive(false) does not clear them.
	/// </summary>
	private bool isInstructionVisible;
	private bool isLightTotalFailed;
	private bool isHoldTimerVisible;

	void Start()
	{
		distractionEffects = FindObjectOfType<DistractionEffects>();
		iconAnimator.enabled = false;
		highlightOutline.SetActive(false);
	}

	public void SetActive(bool isActive, float timeTillTotalFail)
	{
		if (isActive)
		{
			//display button
			gameObject.layer = 10;
			myButtonBackground.FadeIn(7f, 1f);
			myButtonIcon.FadeIn(5f, 1f);
			iconAnimator.enabled = true;
			StartCoroutine(ShowInstruction(timeTillTotalFail));
		}
		else if (!isActive)
		{
			//hide button
			gameObject.layer = 5;
			myButtonBackground.FadeOut(0.5f, 0f);
			myButtonIcon.FadeOut(0.5f, 0f);
			myInstructionText.FadeOut(0.5f, 0f);
			myHoldTimerFader.FadeOut(0.5f, 0f);
			isHoldTimerVisible = false;
			iconAnimator.enabled = false;
		}
	}

	private IEnumerator ShowInstruction(float delay)
	{
		yield return new WaitForSeconds(delay);
		myInstructionText.FadeIn(1f, 1f);
		isInstructionVisible = true;
		isLightTotalFailed = true;
		highlightOutline.SetActive(true);
	}
	
	private void OnTouchDown()
	{
		buttonAnimator.SetBool("pushedDown",true);
		// batteryChangeSprites is read with the same index, so it needs at least as many entries
		// as holdTimerTexts.
		myHoldTimerText.text = holdTimerTexts[currentTextIndex];
		batteryChangeImage.sprite = batteryChangeSprites[currentTextIndex];
		batteryChangeFader.FadeIn(0.1f, 1f);
		AudioClip soundClip = batteryReplaceSounds[UnityEngine.Random.Range(0, batteryReplaceSounds.Length)];
		SoundManager.Instance.PlayRandomizedSfx(soundClip, 0.8f,  1.3f, true, 1f);
		// The index is advanced before the wrap check. With 3 texts, presses one to three show
		// entries 0, 1 and 2, and the third press makes the index 3, which completes the
		// replacement.
		currentTextIndex++;

		if (!isInstructionVisible)
		{
			isInstructionVisible = true;
			// This cancels the pending delayed ShowInstruction so the instruction appears now
			// instead of again later.
			StopAllCoroutines(); ;
			StartCoroutine(ShowInstruction(0f));
		}

		if (!isLightTotalFailed)
		{
			isLightTotalFailed = true;
			distractionEffects.ForcedLightFail();
		}
		
		if (!isHoldTimerVisible)
		{
			myHoldTimerFader.FadeIn(0.3f, 1f);
			isHoldTimerVisible = true;
		}

		if (currentTextIndex >= holdTimerTexts.Length)
		{
			currentTextIndex = 0;
			distractionEffects.LightBack();
			StartCoroutine(FadeOutBatteryChangeImage());
			// The fade-out coroutine started just above keeps running, because hiding the button
			// does not stop coroutines.
			SetActive(false, 0f);
			highlightOutline.SetActive(false);
		}
	}
	
	private void OnTouchUp()
	{
		buttonAnimator.SetBool("pushedDown",false);
	}
	
	private void OnTouchExit()
	{
		buttonAnimator.SetBool("pushedDown",false);
	}
	
	private IEnumerator FadeOutBatteryChangeImage()
	{
		// The battery image stays for 3 seconds after the final press before its fade-out begins.
		yield return new WaitForSeconds(3f);
		batteryChangeFader.FadeOut(3f, 0f);
	}
}
