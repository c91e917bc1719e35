/*
 * Shows two zero-padded numbers on child text objects and drives this object's Animator with
 * enable, disable and blink triggers and a largeDigits flag. Enable can be delayed, and Disable
 * cancels a pending delayed enable.
 */
using TMPro;
using UnityEngine;
using System.Collections;

public class HelperTimer : MonoBehaviour
{
	public TextMeshProUGUI frontDigits;
	public TextMeshProUGUI backDigits;
	private Animator anim;

	// Use this for initialization
	void Start ()
	{
		// Children at index 1 and 2 replace whatever was assigned in the inspector.
		frontDigits = transform.GetChild(1).GetComponent<TextMeshProUGUI>();
		backDigits = transform.GetChild(2).GetComponent<TextMeshProUGUI>();
		anim = GetComponent<Animator>();
	}
	
    public void DisplayHelperTime(int frontValue, int backValue)
	{
		frontDigits.text = ToDisplay(frontValue);
		backDigits.text = ToDisplay(backValue);
	}

	private string ToDisplay(int value)
	{
		// Values under 10 get one leading zero, so 7 becomes "07" while 42 and 123 are shown
		// unchanged.
		string text = string.Empty;
		if (value < 10)
		{
			text = "0" + value;
		}
		else
		{
			text = value.ToString();
		}
		return text;
	}

	public void Enable(float delay)
	{
		StartCoroutine(EnableDelayed(delay));
	}

	private IEnumerator EnableDelayed(float delay)
	{
		yield return new WaitForSeconds(delay);
		anim.SetTrigger("enable");
		// Clearing disable and blink after setting enable keeps earlier queued triggers from
		// firing after the enable.
		anim.ResetTrigger("disable");
		anim.ResetTrigger("blink");
	}

	public void Disable()
	{
		// A Disable issued during an Enable delay wins, because the delayed enable is stopped
		// here.
		StopAllCoroutines();
		anim.SetTrigger("disable");
		anim.ResetTrigger("enable");
	}

	public void Blink()
	{
		anim.SetTrigger("blink");
	}

	public void SetDigitsEnalrged(bool setEnlarged)
	{
		anim.ResetTrigger("blink");
		if (setEnlarged)
		{
			anim.SetBool("largeDigits", true);
		}
		else if (!setEnlarged)
		{
			anim.SetBool("largeDigits", false);
		}
	}
}
