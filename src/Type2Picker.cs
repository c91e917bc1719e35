/*
 * Shows one password letter and lets the arrows cycle it. SetUpPicker shuffles this picker's own
 * copy of the alphabet, swaps the correct letter to position 0 and keeps the first n letters as
 * the choices, starting on a random one. The slot is therefore solved exactly when
 * currentLetterIndex is 0, which the submit button checks. Once the module is disarmed the letter
 * fades out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Type2Picker : MonoBehaviour
{
	public SpriteRenderer myLeter;

	public AudioClip upSound;
	public AudioClip downSound;

	/// <summary>
	/// An instance field, so each picker shuffles its own order.
	/// </summary>
	private string[] alphabetLetters = {"A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };

	private T02LetterSprites letterSprites;
	private Module myModule;

	[HideInInspector]
	public int currentLetterIndex;

	private string[] availableLetters;

	void ShuffleAlphabet()
	{
		for (int i = alphabetLetters.Length - 1; i > 0; i--)
		{
			string tmp = alphabetLetters[i];
			int newPosition = Random.Range(0, i + 1);
			alphabetLetters[i] = alphabetLetters[newPosition];
			alphabetLetters[newPosition] = tmp;
		}
	}

	public void SetUpPicker(string _correctLetter, int _noOfLettersInPicker)
	{
		letterSprites = GetComponentInParent<T02LetterSprites>();
		myModule = GetComponentInParent<Module>();

		ShuffleAlphabet();
		MoveCorrectLetterTo0(_correctLetter);
		CreateAvailableLettersArray(_noOfLettersInPicker);

		// Starts on a random choice, so it may already show the correct letter. With 6 choices
		// that is a 1 in 6 chance.
		currentLetterIndex = Random.Range(0, availableLetters.Length);
		myLeter.sprite = letterSprites.LetterToSprite(alphabetLetters[currentLetterIndex]);
	}

	void MoveCorrectLetterTo0(string correct)
	{
		for (int i = 0; i < alphabetLetters.Length; i++)
		{
			if (alphabetLetters[i] == correct)
			{
				string tmp = alphabetLetters[0];
				alphabetLetters[0] = alphabetLetters[i];
				alphabetLetters[i] = tmp;
				return;
			}
		}
		// If the letter is not found, index 0 keeps whatever the shuffle put there.
		if (Debug.isDebugBuild)
		{
			Debug.LogError(name + " - correct letter nof found!");
		}
	}

	void CreateAvailableLettersArray(int noOfLetters)
	{
		// noOfLetters must be at most 26. With 6, the choices are the correct letter plus the next
		// five shuffled letters.
		availableLetters = new string[noOfLetters];
		for (int i = 0; i < availableLetters.Length; i++)
		{
			availableLetters[i] = alphabetLetters[i];
		}
	}

	public void LetterUp()
	{
		if (myModule.isArmed)
		{
			currentLetterIndex++;
			// Wraps forward, so with 6 choices index 5 steps to 0.
			if (currentLetterIndex > availableLetters.Length - 1)
			{
				currentLetterIndex = 0;
			}
			myLeter.sprite = letterSprites.LetterToSprite(alphabetLetters[currentLetterIndex]);
		}
		// The sound plays even when the module is not armed and the letter stays put.
		SoundManager.Instance.PlayRandomizedSfx(upSound, 0.9f, 1.2f, true, 1);
	}

	public void LetterDown()
	{
		if (myModule.isArmed)
		{
			currentLetterIndex--;
			if (currentLetterIndex < 0)
			{
				currentLetterIndex = availableLetters.Length - 1;
			}
			myLeter.sprite = letterSprites.LetterToSprite(alphabetLetters[currentLetterIndex]);
		}
		SoundManager.Instance.PlayRandomizedSfx(downSound, 0.9f, 1.2f, true, 1);
	}

	public void DisableAfterDisarmed()
	{
		StartCoroutine(FadeOutLetter());
	}

	IEnumerator FadeOutLetter()
	{
		Color tmpC = myLeter.color;

		while(myLeter.color.a > 0)
		{
			Color newC = new Color(tmpC.r, tmpC.g, tmpC.b, tmpC.a);
			// Alpha falls by 0.2 per second, so a fully opaque letter takes about five seconds to
			// fade. The colour applied each frame is the value from before this decrement.
			tmpC.a -= 0.2f * Time.deltaTime;
			myLeter.color = newC;
			yield return null;
		}

		// Reached once the applied alpha is zero or below. The renderer is then switched off
		// completely.
		myLeter.enabled = false;
	}

	void PrintLetters(string[] arr)
	{
		string readableArr = string.Empty;
		for (int i = 0; i < arr.Length; i++)
		{
			readableArr += arr[i];
		}
		print(name + " available letters: " + readableArr);
	}
}
