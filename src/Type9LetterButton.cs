/*
 * A toggle button showing one Greek letter that reports each change to its parent
 * Type9LetterButtonsController. The controller calls SetUpLetterButton to give it a letter index,
 * a letter sprite and whether it must be pressed. Each touch flips the button between pressed and
 * released, swaps the sprite, plays a sound and asks the parent to recheck the whole set.
 */
using UnityEngine;


public class Type9LetterButton : MonoBehaviour {

    public Sprite normalSprite;
    public Sprite pressedSprite;

    public AudioClip pressedSound;
    public AudioClip depressedSound;

    public bool isPressed;

    public int myLetterIndex;
    public bool isRequired;

    private Type9LetterButtonsController myController;
    private SpriteRenderer myButtonSprite;
    private SpriteRenderer myLetterSprite;

    private float myPressedPitch;
    private float myDepressedPitch;


    void Start () {
        // The controller must be on the direct parent transform.
        myController = transform.parent.GetComponent<Type9LetterButtonsController> ();
    }
	
    public void SetUpLetterButton(int letterIndex, Sprite letterSprite, bool _isRequired) {
        myButtonSprite = GetComponent<SpriteRenderer> ();
        myButtonSprite.sprite = normalSprite;

        // The letter is drawn by a renderer on the first child, so it stays separate from the
        // button sprite that toggles.
        myLetterSprite = transform.GetChild (0).GetComponent<SpriteRenderer> ();
        myLetterSprite.sprite = letterSprite;

        myLetterIndex = letterIndex;
        isRequired = _isRequired;

        // These values are picked once per setup, so a button sounds the same on every press until
        // it is set up again.
        myPressedPitch = Random.Range(1f, 1.4f);
        myDepressedPitch = Random.Range (0.8f, 1f);
    }

    void SetButtonPressed() {
        myButtonSprite.sprite = pressedSprite;
        SoundManager.Instance.PlayRandomizedSfx(pressedSound, myPressedPitch, myPressedPitch, true, 1f);
        isPressed = true;

        myController.DoButtonCheck ();
    }

    public void SetButtonDepressed() {
        myButtonSprite.sprite = normalSprite;
        // Only a real release makes a sound, so releasing a button that was not pressed, as
        // DisableAfterDisarmed does, stays silent.
        if (isPressed) {
            SoundManager.Instance.PlayRandomizedSfx(depressedSound, myDepressedPitch, myDepressedPitch, true, 1f);
        }
        isPressed = false;

        myController.DoButtonCheck ();
    }

	void OnTouchDown() {
		if (!isPressed) {
			SetButtonPressed ();
		} else if (isPressed) {
			SetButtonDepressed ();
		}
	}

}
