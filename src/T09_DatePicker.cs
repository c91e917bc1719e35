/*
 * One digit wheel of a date code. It starts on a random digit and steps up or down with
 * wraparound. After each step it plays a click and notifies the Type9DateButtonsController on its
 * parent so the entered date can be re-checked.
 */
using UnityEngine;

public class T09_DatePicker : MonoBehaviour
{
    public Sprite[] digits;
    public SpriteRenderer myDigitSprite;
    public AudioClip pressedSound;
    public float myClickedPitch;
    public int currentDigitIndex;
    
    private Type9DateButtonsController myController;

    void Start()
    {
        myController = transform.parent.GetComponent<Type9DateButtonsController>();
        // The maximum is exclusive, so this picks 0 to 9, and digits needs at least ten sprites.
        currentDigitIndex = Random.Range(0, 10);

        myDigitSprite.sprite = digits[currentDigitIndex];
        // Alpha 0 makes the digit fully transparent at start.
        myDigitSprite.color = new Color(1, 1, 1, 0);
    }

    public void DateUp()
    {
        currentDigitIndex++;
        // Wraps forward: with ten sprites, index 9 steps up to 0.
        if (currentDigitIndex >= digits.Length)
        {
            currentDigitIndex = 0;
        }
        myDigitSprite.sprite = digits[currentDigitIndex];

        // Play the click sound
        SoundManager.Instance.PlayRandomizedSfx(pressedSound, myClickedPitch, myClickedPitch, true, 1f);

        //Check if the buttons are correctly setup
        myController.DateButtonClicked();
    }

    public void DateDown()
    {
        currentDigitIndex--;
        // Wraps backward: index 0 steps down to the last sprite, which is 9 with ten sprites.
        if (currentDigitIndex < 0)
        {
            currentDigitIndex = digits.Length - 1;
        }
        myDigitSprite.sprite = digits[currentDigitIndex];

        SoundManager.Instance.PlayRandomizedSfx(pressedSound, myClickedPitch, myClickedPitch, true, 1f);
        myController.DateButtonClicked();
    }
}
