/*
 * Shows a localized hint when the player is idle. StartCountdown waits initialDelayToShow seconds,
 * then fades the text in. Each screw touch calls ResetDelay to push the wait back to
 * newDelayOnScrewTouch. StopCountdown cancels the hint for good and fades it out if it is showing.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class CoverInstruction : MonoBehaviour {

	public string touchAllTranslationKey;
	public string touchMiddleTranslationKey;

	public float initialDelayToShow = 6f;
	public float newDelayOnScrewTouch = 8f;
	[SerializeField] private float currentDelay;

	private FaderUITMText myFader;
	private bool isVisible;
	private bool isDisabled;
	
	private void Start ()
	{
		myFader = GetComponent<FaderUITMText>();
		TextMeshProUGUI tmp = GetComponent<TextMeshProUGUI>();

		if (tmp != null)
		{
			tmp.text = SmartLocalization.LanguageManager.Instance.GetTextValue(touchAllTranslationKey);
		}
	}

	public void StartCountdown ()
	{
		currentDelay = initialDelayToShow;

		// Once StopCountdown has run, this only resets the delay and never shows the hint.
		if (!isDisabled)
		{
			StartCoroutine (Countdown());
		}
	}

	public void ResetDelay ()
	{
		currentDelay = newDelayOnScrewTouch;
	}

	public void StopCountdown()
	{
		StopAllCoroutines();

		isDisabled = true;

		if (isVisible)
		{
			myFader.FadeOut(2f, 0f);
			isVisible = false;
		}
	}

	private IEnumerator Countdown()
	{
		// ResetDelay takes effect because this loop reads currentDelay every frame.
		while (currentDelay > 0)
		{
			currentDelay -= Time.deltaTime;
			yield return null;
		}

		if (myFader != null)
		{
			myFader.FadeIn(4f, 1f);
		}

		isVisible = true;
	}
}
