/*
 * Sets up up to twelve coloured toggle buttons with a shuffled colour layout and opens the main
 * door only while the number of pressed buttons of each colour matches the target counts.
 * SetUpColorButtons must run first: it stores the target counts and gives each button its colour
 * index, its normal and pressed sprite and its sound pitch. DoButtonCheck recounts all buttons on
 * every call and then opens or closes the door. DisableAfterDisarmed passes the shutdown on to
 * each button.
 */
using UnityEngine;


public class Type9ColorButtonsController : MonoBehaviour {

    public Type9MainDoor mainDoor;

    public Sprite[] sprites;
    public Type9ColorButton[] buttons;
    public Color[] buttonColors;
    public float[] colorSoundPitches;

    private int[] correctColorsCounts;
    /// <summary>
    /// Four of each colour index 0, 1 and 2, so buttons must not hold more than twelve entries or
    /// the setup loop reads past the end.
    /// </summary>
    private int[] buttonColorIndexes = { 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2 };



    public void SetUpColorButtons(int[] _correctColors) {
        correctColorsCounts = _correctColors;

        // The shuffled result is stored back, so each setup reshuffles the previous layout; each
        // colour still appears exactly four times.
        buttonColorIndexes = MyTools.FYShuffle (buttonColorIndexes);
        for (int i = 0; i < buttons.Length; i++) {
            int colorIndex = buttonColorIndexes[i];

            Sprite normalSprite = ButtonSprite (colorIndex, true);
            Sprite pressedSprite = ButtonSprite(colorIndex, false);
            float soundPitch = colorSoundPitches [buttonColorIndexes [i]];

            buttons [i].SetUpButton (colorIndex, normalSprite, pressedSprite, soundPitch);
        }
    }

    /// <summary>
    /// Sprites are laid out in pairs per colour: normal at 2 × colorIndex and pressed just after,
    /// so colour 1 uses sprites[2] and sprites[3]; any other index falls back to sprites[0].
    /// </summary>
    private Sprite ButtonSprite(int colorIndex, bool normal) {
        if (colorIndex == 0 && normal) {
            return sprites [0];
        } else if (colorIndex == 0 && !normal) {
            return sprites [1];
        } else if (colorIndex == 1 && normal) {
            return sprites [2];
        } else if (colorIndex == 1 && !normal) {
            return sprites [3];
        } else if (colorIndex == 2 && normal) {
            return sprites [4];
        } else if (colorIndex == 2 && !normal) {
            return sprites [5];
        }

        return sprites[0];
    }
		
	/// <summary>
	/// Door Open and Close ignore repeat calls, so calling one on every check only moves the door
	/// when the result changes.
	/// </summary>
	public void DoButtonCheck() {
		if (CorrectColorsPressed ()) {
            mainDoor.Open();
		} else if (!CorrectColorsPressed()) {
            mainDoor.Close();
		}
	}

	private bool CorrectColorsPressed() {
        int pressedGreenCount = 0;
        int pressedBlueCount = 0;
        int pressedRedCount = 0;

        for (int i = 0; i < buttons.Length; i++) {
            if (buttons [i].isPressed && buttons [i].myColorIndex == 0) {
                pressedGreenCount++;
            } else if (buttons [i].isPressed && buttons [i].myColorIndex == 1) {
                pressedBlueCount++;
            } else if (buttons [i].isPressed && buttons [i].myColorIndex == 2) {
                pressedRedCount++;
            }
        }

        // Each colour must match exactly: with targets {2,1,0}, pressing two colour-0 buttons and
        // one colour-1 button opens the door, and any extra press of any colour closes it again.
        if (correctColorsCounts [0] != pressedGreenCount) {
            return false;
        }

        if (correctColorsCounts [1] != pressedBlueCount) {
            return false;
        }

        if (correctColorsCounts [2] != pressedRedCount) {
            return false;
        }
		
		return true;
	}

    public void DisableAfterDisarmed() {
        foreach (Type9ColorButton cb in buttons) {
            cb.DisableAfterDisarmed();
        }
    }

}
