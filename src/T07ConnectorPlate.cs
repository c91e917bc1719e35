/*
 * Acts as a pressable connector plate whose isPressed flag is read by the wire module. When its
 * state changes it swaps the body sprite, shows or hides a child LED and plays a sound. How
 * touches change the state depends on AppModel's input-source count: with one source each touch
 * down toggles the plate, and with five or more the plate stays pressed only while touched.
 */
using UnityEngine;

public class T07ConnectorPlate : MonoBehaviour
{
    [Header("States")]
    public Sprite upSprite;
    public Sprite downSprite;

    [Header("Sounds")]
    public AudioClip connectSound;
    public AudioClip dissconnectSound;

    [Header("Setup")]
    public bool isPlus;

    [HideInInspector]
    public int myIndex;
    [HideInInspector]
    public bool isPressed;
    [HideInInspector]
    public bool isRequired;

    private SpriteRenderer myBody;
    private SpriteRenderer myLED;

    // Start is called before the first frame update
    void Start()
    {
        myBody = GetComponent<SpriteRenderer>();
        myBody.sprite = upSprite;
        // The LED is expected to be the first child and starts hidden.
        myLED = transform.GetChild(0).GetComponent<SpriteRenderer>();
        myLED.enabled = false;


    }

    private void SetActive()
    {
        myBody.sprite = downSprite;
        isPressed = true;
        myLED.enabled = true;
        SoundManager.Instance.PlayRandomizedSfx(connectSound, 0.8f, 1.2f, true);
    }
    private void SetInactive()
    {
        myBody.sprite = upSprite;
        isPressed = false;
        myLED.enabled = false;
        SoundManager.Instance.PlayRandomizedSfx(dissconnectSound, 0.8f, 1.2f, true);
    }

    /// <summary>
    /// Performs the same reset as SetInactive but plays no sound.
    /// </summary>
    public void InactiveAfterDisarm()
    {
        myBody.sprite = upSprite;
        isPressed = false;
        myLED.enabled = false;
    }

    void OnTouchDown()
    {
        if(AppModel.Instance.NoOfInputSources() == 1)
        {
            if (!isPressed)
            {
                SetActive();
            }
            else if (isPressed)
            {
                SetInactive();
            }
        }
        else if(AppModel.Instance.NoOfInputSources() >= 5)
        {
            SetActive();
        }
    }

    /// <summary>
    /// In the hold mode, sliding off the plate releases it, just as lifting does in OnTouchUp.
    /// </summary>
    void OnTouchExit()
    {
        if (AppModel.Instance.NoOfInputSources() >= 5)
        {
            if (isPressed)
            {
                SetInactive();
            }
        }
    }

    void OnTouchUp()
    {
        if (AppModel.Instance.NoOfInputSources() >= 5)
        {
            if (isPressed)
            {
                SetInactive();
            }
        }
    }
}
