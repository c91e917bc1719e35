/*
 * Handles one colour button of the picker row. Touching it marks it pressed and, while the module
 * is armed, makes its colour the controller's current colour. Releasing it asks the controller to
 * fall back to whichever picker is still pressed. With a single input source a tap toggles the
 * button; with five or more it stays pressed only between touch down and touch up or exit.
 */
using UnityEngine;

public class T10colorPicker : MonoBehaviour
{
    public Sprite normalSprite;
    public Sprite pressedSprite;
    public AudioClip dryPressSound;

    public int myColorIndex;
    public bool isPressed;
    private T10colorPickersController myController;
    private SpriteRenderer mySprite;
    private Module myModule;

    // Use this for initialization
    void Start ()
    {
        // The controller and the Module are both looked up from the grandparent, so the picker
        // must sit two levels below the module object.
        myController = transform.parent.parent.GetComponentInChildren<T10colorPickersController>();
        mySprite = GetComponent<SpriteRenderer>();
        myModule = transform.parent.parent.GetComponent<Module>();
    }

    void SetButtonPressed()
    {
        isPressed = true;
        mySprite.sprite = pressedSprite;

        // While disarmed, the pressed sprite still shows, but the sort order and the controller's
        // colour are left alone.
        if (myModule.isArmed)
        {
            mySprite.sortingLayerName = "Foreground";
            mySprite.sortingOrder = -2;
            myController.UpdateColorIndex(myColorIndex);
        }      
    }

    public void SetButtonDepressed()
    {
        isPressed = false;
        mySprite.sprite = normalSprite;
        mySprite.sortingLayerName = "Default";
        mySprite.sortingOrder = 1;

        if (myModule.isArmed)
        {
            myController.CheckForColorReset();
        }
    }

    void OnTouchDown()
    {
        // With two to four input sources neither branch runs, so touches are ignored.
        if(AppModel.Instance.NoOfInputSources() == 1)
        {
            if (!isPressed)
            {
                SoundManager.Instance.PlayRandomizedSfx(dryPressSound, 0.8f, 1f, true, 1);
                SetButtonPressed();
            }
            else if (isPressed)
            {
                SetButtonDepressed();
                SoundManager.Instance.PlayRandomizedSfx(dryPressSound, 1.1f, 1.3f, true, 1);
            }
        }
        else if (AppModel.Instance.NoOfInputSources() >= 5)
        {
            SoundManager.Instance.PlayRandomizedSfx(dryPressSound, 0.8f, 1f, true, 1);
            SetButtonPressed();
        }
    }

    /// <summary>
    /// Only hold mode reacts to release; in tap mode the next touch down releases instead.
    /// </summary>
    void OnTouchUp()
    {
        if (AppModel.Instance.NoOfInputSources() >= 5)
        {
            SoundManager.Instance.PlayRandomizedSfx(dryPressSound, 1.1f, 1.3f, true, 1);
            SetButtonDepressed();
        }      
    }

    void OnTouchExit()
    {
        if (AppModel.Instance.NoOfInputSources() >= 5)
        {
            SetButtonDepressed();
        }       
    }

    public void DisableAfterDisarm()
    {
        SetButtonDepressed();
    }
}
