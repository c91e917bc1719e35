/*
 * Counts down the triangle module's input window with LEDs and beeps, then asks ModuleType3 to
 * judge the pressed triangles. The window is split into four equal steps. Three LEDs light one
 * after another with short beeps, then all of them blink with a long beep, and the check runs one
 * step after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Type3LedTimer : MonoBehaviour
{
	public Animator[] ledAnimators;
	public AudioClip shortBeep;
	public AudioClip longBeep;

	private ModuleType3 moduleType3;
	private bool isTiming;

	void Start()
	{
		moduleType3 = transform.parent.GetComponent<ModuleType3>(); 
	}

	public void StartLedTimer(float timeToInput)
	{
		if (!isTiming)
		{
			// A 3 second window gives 0.75 s per step. Calls made while a countdown is running are
			// ignored.
			StartCoroutine(BlinkLeds(timeToInput / 4));
		}
	}

	IEnumerator BlinkLeds(float intervalTime)
	{
		isTiming = true;

		// Needs at least three animators. The blink step below triggers all of them.
		ledAnimators[0].SetTrigger("turnOn");
		SoundManager.Instance.PlaySingle(shortBeep, true, 1);
		yield return new WaitForSeconds(intervalTime);

		ledAnimators[1].SetTrigger("turnOn");
		SoundManager.Instance.PlaySingle(shortBeep, true, 1);
		yield return new WaitForSeconds(intervalTime);

		ledAnimators[2].SetTrigger("turnOn");
		SoundManager.Instance.PlaySingle(shortBeep, true, 1);
		yield return new WaitForSeconds(intervalTime);

		for (int i = 0; i < ledAnimators.Length; i++)
		{
			ledAnimators[i].SetTrigger("blink");
		}
		SoundManager.Instance.PlaySingle(longBeep, true, 1);
		yield return new WaitForSeconds(intervalTime);

		moduleType3.LedTimerEnded();
		// Cleared only after the result, so the next press after that starts a fresh countdown.
		isTiming = false;
	}
}
