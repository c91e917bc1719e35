/*
 * Builds the Greek-letter puzzle that opens the second door and checks it on every button change.
 * SetupLetterButtons turns the chosen combination into letter indexes and colours the second door.
 * It then deals six letters, three correct ones and one decoy from each of the other three
 * combinations, shuffled over the buttons. Each button carries a required flag, and DoButtonCheck
 * opens the door only when exactly the required buttons are pressed.
 */
using System.Collections.Generic;
using UnityEngine;


public class Type9LetterButtonsController : MonoBehaviour {

    public Type9SecondDoor secondDoor;

    public Type9LetterButton[] letterButtons;
	public Sprite[] greekLeters;
    public Sprite[] secondDoorParts;
    public SpriteRenderer[] secondDoorSpriteRenderers;

	private int[] correctButtonsLetterIndexes;



	/// <summary>
	/// allCombinations must hold four strings, correctCombinationIndex must be 0 to 3, and the
	/// correct string needs at least three letters; only its first three go onto buttons. Example:
	/// with {"αβγ","δεζ","ηθι","κλμ"} and index 2, the correct indexes are {6,7,8}, plus one random
	/// letter each from the other three strings.
	/// </summary>
	public void SetupLetterButtons(string[] allCombinations, int correctCombinationIndex, int doorColorIndex) {
		char[] correctCombination = allCombinations [correctCombinationIndex].ToCharArray ();
		correctButtonsLetterIndexes = new int[correctCombination.Length];
		for (int i = 0; i < correctCombination.Length; i++) {
			correctButtonsLetterIndexes [i] = LetterIndexOf (correctCombination [i]);
		}

        // doorColorIndex selects one sprite, which is applied to every renderer of the door parts.
        SetupSecondDoor(secondDoorParts[doorColorIndex]);

        // one random letter from each false combination, then the three correct letters
        List<int> letterIndexesList = new List<int> ();

        for (int i = 0; i < 4; i++) {
            if (i != correctCombinationIndex) {
                char[] tmp = allCombinations[i].ToCharArray();
                // A decoy may repeat a correct letter, and its required flag is then decided the
                // same way as for a correct letter.
                letterIndexesList.Add(LetterIndexOf(tmp[UnityEngine.Random.Range(0, tmp.Length)]));
            }
        }

        for (int i = 0; i < 3; i++) {
            letterIndexesList.Add(correctButtonsLetterIndexes[i]);
        }

        // The list always has six entries, so letterButtons must not have more than six.
        int[] shuffledLetterIndexes = letterIndexesList.ToArray();
        shuffledLetterIndexes = MyTools.FYShuffle(shuffledLetterIndexes);

        for (int i = 0; i < letterButtons.Length; i++) {
			// One letter index picks both the sprite in greekLeters and the required flag, which
			// MyTools.IsThisValueInArray sets against the correct indexes.
			letterButtons[i].SetUpLetterButton (shuffledLetterIndexes[i], greekLeters[shuffledLetterIndexes[i]],
				MyTools.IsThisValueInArray(shuffledLetterIndexes[i], correctButtonsLetterIndexes));
		}
	}

    private void SetupSecondDoor(Sprite doorPartColored) {
        foreach(SpriteRenderer spr in secondDoorSpriteRenderers) {
            spr.sprite = doorPartColored;
        }
    }

    public void DoButtonCheck() {
		if (CorrectGreekLettersPressed ()) {
            secondDoor.Open();
		} else if (!CorrectGreekLettersPressed()) {
            secondDoor.Close();
		}
	}

	/// <summary>
	/// Any missing required press or any extra press fails the check, so the order of pressing
	/// never matters.
	/// </summary>
	private bool CorrectGreekLettersPressed() {
		for (int i = 0; i < letterButtons.Length; i++) {
			if (letterButtons [i].isRequired && ! letterButtons [i].isPressed) {
				return false;
			}

			if (!letterButtons [i].isRequired && letterButtons [i].isPressed) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Maps the 24 lowercase Greek letters in alphabetical order to 0–23; final sigma and any other
	/// character return 0, the same as α.
	/// </summary>
	private int LetterIndexOf(char letter) {
		if (letter == 'α') {
            return 0;
        } else if (letter == 'β') {
            return 1;
        } else if (letter == 'γ') {
            return 2;
        } else if (letter == 'δ') {
            return 3;
        } else if (letter == 'ε') {
            return 4;
        } else if (letter == 'ζ') {
            return 5;
        } else if (letter == 'η') {
            return 6;
        } else if (letter == 'θ') {
            return 7;
        } else if (letter == 'ι') {
            return 8;
        } else if (letter == 'κ') {
            return 9;
        } else if (letter == 'λ') {
            return 10;
        } else if (letter == 'μ') {
            return 11;
        } else if (letter == 'ν') {
            return 12;
        } else if (letter == 'ξ') {
            return 13;
        } else if (letter == 'ο') {
            return 14;
        } else if (letter == 'π') {
            return 15;
        } else if (letter == 'ρ') {
            return 16;
        } else if (letter == 'σ') {
            return 17;
        } else if (letter == 'τ') {
            return 18;
        } else if (letter == 'υ') {
            return 19;
        } else if (letter == 'φ') {
            return 20;
        } else if (letter == 'χ') {
            return 21;
        } else if (letter == 'ψ') {
            return 22;
        } else if (letter == 'ω') {
            return 23;
        }
        return 0;
	}

    /// <summary>
    /// Releasing each button triggers a recheck, and the check fails once a required button is
    /// unpressed, which closes the second door.
    /// </summary>
    public void DisableAfterDisarmed() {
        foreach(Type9LetterButton l in letterButtons) {
            l.SetButtonDepressed();
        }
    }

}
