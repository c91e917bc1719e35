/*
 * Holds the date combination that disarms the module and drives the fading digits shown behind the
 * doors. SetUpCorrectDate must run before any click. Each click compares every picker's current
 * digit with the stored date and, on a match, disarms after a one-second delay. The second door
 * turns the digits on and either door turns them off through SetDigitsActive, which first stops
 * every running coroutine, including a pending disarm.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Type9DateButtonsController : MonoBehaviour {

    public Module myModule;

    public T09_DatePicker[] datePickers;

    public SpriteRenderer[] dateDigits;
    public Type9MainDoor mainDoor;

    private int[] correctDate;


    public void SetUpCorrectDate(int[] _correctDate) {
        correctDate = _correctDate;
    }

    public void DateButtonClicked() {
        if (CorrectDateSet ()) {
            StartCoroutine (DisarmModule ());
		}
	}

    /// <summary>
    /// The date is checked again after the wait, so changing a picker during that second cancels
    /// the disarm; closing a door also cancels it, because SetDigitsActive stops all coroutines.
    /// </summary>
    IEnumerator DisarmModule() {
        yield return new WaitForSeconds (1);

        if (CorrectDateSet ()) {
            myModule.ResolveDisarm (true);
        }
    }

    IEnumerator CloseDoor() {
        yield return new WaitForSeconds(0.4f);
        TurnOffAllDigits();

        yield return new WaitForSeconds (2);
        mainDoor.Close ();
    }

	/// <summary>
	/// Picker i is compared with correctDate[i], so correctDate must hold at least
	/// datePickers.Length entries.
	/// </summary>
	private bool CorrectDateSet() {
        for (int i = 0; i < datePickers.Length; i++) {
            if (datePickers [i].currentDigitIndex != correctDate [i]) {
                return false;
            }
        }
        return true;
	}


    public void SetDigitsActive(bool isActive) {
        if (isActive) {
            // Stopping first keeps a fade-in and a fade-out from running on the same digit at
            // once.
            StopAllCoroutines ();
            StartCoroutine (TurnOnAllDigits ());
        } else {
            StopAllCoroutines ();
            TurnOffAllDigits ();
        }
    }

    IEnumerator TurnOnAllDigits() {
        // Reveals four digits in random order, the first after 0.4 s and each of the others 0.2 to
        // 0.4 s after the one before; dateDigits needs at least four entries.
        int[] randomizer = MyTools.InitializeIntArrayAndShuffle(4);
        yield return new WaitForSeconds(0.4f);
        StartCoroutine(TurnOnDigit(randomizer[0]));

        yield return new WaitForSeconds(Random.Range(0.2f, 0.4f));
        StartCoroutine(TurnOnDigit(randomizer[1]));

        yield return new WaitForSeconds(Random.Range(0.2f, 0.4f));
        StartCoroutine(TurnOnDigit(randomizer[2]));

        yield return new WaitForSeconds(Random.Range(0.2f, 0.4f));
        StartCoroutine(TurnOnDigit(randomizer[3]));
    }

    private void TurnOffAllDigits() {
        for (int i = 0; i < dateDigits.Length; i++) {
            StartCoroutine(TurnOffDigit(i));
        }
    }

    IEnumerator TurnOnDigit(int digitIndex) {
        dateDigits[digitIndex].enabled = true;
        Color color = dateDigits[digitIndex].color;
        // Alpha rises by one per second, so a fully transparent digit takes about a second to
        // appear before its alpha is pinned at exactly 1.
        while (dateDigits [digitIndex].color.a < 0.97f) {
            Color c = new Color(color.r, color.g, color.b, color.a);

            color.a += 1 * Time.deltaTime;
            dateDigits[digitIndex].color = c;
            yield return null;
        }
        color.a = 1;
        dateDigits[digitIndex].color = color;
    }

    IEnumerator TurnOffDigit(int digitIndex) {
        Color color = dateDigits[digitIndex].color;
        while (dateDigits [digitIndex].color.a > 0) {
            Color c = new Color(color.r, color.g, color.b, color.a);

            // Fades four times faster than the fade-in, about a quarter second from full alpha,
            // and only then disables the renderer.
            color.a -= 4 * Time.deltaTime;
            dateDigits[digitIndex].color = c;
            yield return null;
        }
        dateDigits[digitIndex].enabled = false;
    }

}
