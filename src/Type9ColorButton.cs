/*
 * Colored button for the Type9 module. SetUpButton must run first, since it fetches the
 * SpriteRenderer every other method uses. With one input source a tap toggles the button; with
 * five or more it stays pressed only while held. Every change plays a sound and asks the
 * Type9ColorButtonsController on the parent to check the buttons. The exception is a press while
 * the module is not armed, which changes only the sprite and sound.
 */
using UnityEngine;

public class Type9ColorButton : MonoBehaviour
{
    public Module myModule;
    private SpriteRenderer mySprite;
    public Sprite normalSprite;
    public Sprite pressedSprite;
    public AudioClip pressedSound;
    public AudioClip depressedSound;
    public int myColorIndex;
    public bool isPressed;

    private Type9ColorButtonsController myController;
    private float myPressedPitch;
    private float myDepressedPitch;

    void Start ()
    {
        myController = transform.parent.GetComponent<Type9ColorButtonsController>();
    }

    // Initial setup of the buttons
    public void SetUpButton(int colorIndex, Sprite _normalSprite, Sprite _pressedSprite, float soundPitch)
    {
        mySprite = GetComponent<SpriteRenderer>();
        // Resting draw order. An armed press moves the sprite to the Foreground layer at order -2.
        mySprite.sortingLayerName = "Default";
        mySprite.sortingOrder = 11;
        // The same pitch is used for both the press and release sounds.
        myPressedPitch = soundPitch;
        myDepressedPitch = soundPitch;

        normalSprite = _normalSprite;
        pressedSprite = _pressedSprite;
        myColorIndex = colorIndex;
        mySprite.sprite = normalSprite;
    }

    // Player pressed button
    private void SetButtonPressed()
    {
        isPressed = true;
        mySprite.sprite = pressedSprite;
        SoundManager.Instance.PlayRandomizedSfx(pressedSound, myPressedPitch, myPressedPitch, true, 1f);

        // A press while the module is not armed skips the re-sorting and the controller check.
        if (myModule.isArmed)
        {
            mySprite.sortingLayerName = "Foreground";
            mySprite.sortingOrder = -2;

            myController.DoButtonCheck();
        }
    }

    // Player depressed button
    private void SetButtonDepressed()
    {
        isPressed = false;
        mySprite.sprite = normalSprite;
        mySprite.sortingLayerName = "Default";
        mySprite.sortingOrder = 11;
        SoundManager.Instance.PlayRandomizedSfx(depressedSound, myDepressedPitch, myDepressedPitch, true, 1f);
        // A release always runs the check, armed or not.
        myController.DoButtonCheck();
    }

    private void OnTouchDown()
    {
        // Input-source counts of two to four match neither branch, so touch-down does nothing.
        if (AppModel.Instance.NoOfInputSources() == 1)
        {
            if (!isPressed)
            {
                SetButtonPressed();
            }
            else if (isPressed)
            {
                SetButtonDepressed();
            }
        }
        else if (AppModel.Instance.NoOfInputSources() >= 5)
        {
            SetButtonPressed();
        }
    }

    /// <summary>
    /// Single-source mode ignores release so the toggled state stays.
    /// </summary>
    private void OnTouchUp()
    {
        // Only depress buttons when using multiple fingers
        if (AppModel.Instance.NoOfInputSources() >= 5)
        {
            SetButtonDepressed();
        }
    }

    private void OnTouchExit()
    {
        // Only depress buttons when using multiple fingers
        if (AppModel.Instance.NoOfInputSources() >= 5)
        {
            SetButtonDepressed();
        }
    }

    // Set button to unpressed after disarm
    public void DisableAfterDisarmed()
    { 
        // Forces the released state, which also plays the release sound and runs the controller
        // check.
        SetButtonDepressed();
    }
}
