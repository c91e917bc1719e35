/*
 * Pad that must be held together with its siblings. Touch-down marks it pressed, plays a higher
 * click and asks the controller to check all pads. Lifting clears it with a lower click; sliding
 * off clears it silently.
 */
using UnityEngine;

public class Type8DoublePlate : MonoBehaviour
{
    public AudioClip connectClip;
    public bool isPressed;

    private Type8DoublePlateController myController;

    void Start()
    {
        myController = transform.parent.GetComponent<Type8DoublePlateController>();
        isPressed = false;
    }

    private void OnTouchDown()
    {
        isPressed = true;
        SoundManager.Instance.PlayRandomizedSfx(connectClip, 1.2f, 1.4f, true, 1f);
        myController.PlatePressed();
    }

    private void OnTouchUp()
    {
        isPressed = false;
        SoundManager.Instance.PlayRandomizedSfx(connectClip, 0.8f, 1.0f, true, 1f);

    }

    private void OnTouchExit()
    {
        isPressed = false;
    }
}
