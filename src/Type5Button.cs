/*
 * Handles one toggle button of the Morse module. While the owning Module is armed, touching or
 * sliding onto the button flips isOn, and lifting or sliding off shows the raised sprite for the
 * new state. Four visual states combine sprite, sorting layer and a glow child: 0 is off and
 * raised, 1 is on and pressed, 2 is on and raised with glow, and 3 is off and pressed. When the
 * module is not armed, touches only animate and play the release sound, and isOn keeps its value.
 */
using UnityEngine;

public class Type5Button : MonoBehaviour
{
    //needs spriteRenderer, collider
    public Sprite normalUpSprite;
    public Sprite normalDownSprite;
    public Sprite selectedUpSprite;
    public Sprite selectedDownSprite;

    public AudioClip turnOnSound;
    public AudioClip turnOffSound;
    public AudioClip releasedSound;

    private SpriteRenderer spriteRenderer;
    private GameObject myGlow;

    public bool isOn;

    private Module myModule;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = normalUpSprite;
        // The glow object is expected to be the first child, and the Module sits two levels up in
        // the hierarchy.
        myGlow = transform.GetChild(0).gameObject;
        myGlow.SetActive(false);
        myModule = transform.parent.parent.GetComponent<Module>();
    }

    /// <summary>
    /// The flip happens on press, so state 1 or 3 shows the pressed look of the new state.
    /// </summary>
    void OnTouchDown()
    {
        if (myModule.isArmed)
        {
            if(!isOn)
            {
                SetVisibleState(1);
                isOn = true;
                SoundManager.Instance.PlayRandomizedSfx(turnOnSound, 1.3f, 1.5f, true, 0.4f);
            }
            else if(isOn)
            {
                SetVisibleState(3);
                isOn = false;
                SoundManager.Instance.PlayRandomizedSfx(turnOffSound, 0.7f, 1f, true, 0.4f);
            }
        }
        else
        {
            SetVisibleState(3);
            SoundManager.Instance.PlayRandomizedSfx(releasedSound, 1.1f, 1.3f, true, 1.0f);
        }
    }

    void OnTouchUp()
    {
        SoundManager.Instance.PlayRandomizedSfx(releasedSound, 0.8f, 1f, true, 1.0f);

        if (myModule.isArmed)
        {
            if (isOn)
            {
                SetVisibleState(2);
            }
            else if (!isOn)
            {
                SetVisibleState(0);
            }
        }
        else
        {
            SetVisibleState(0);
        }
    }

    /// <summary>
    /// Repeats the OnTouchDown logic, so a touch moving across several buttons flips each one it
    /// enters.
    /// </summary>
    void OnTouchEntered()
    {
        if (myModule.isArmed)
        {
            if (!isOn)
            {
                SetVisibleState(1);
                isOn = true;
                SoundManager.Instance.PlayRandomizedSfx(turnOnSound, 1.3f, 1.5f, true, 0.4f);
            }
            else if (isOn)
            {
                SetVisibleState(3);
                isOn = false;
                SoundManager.Instance.PlayRandomizedSfx(turnOffSound, 0.7f, 1f, true, 0.4f);
            }
        }
        else
        {
            SetVisibleState(3);
            SoundManager.Instance.PlayRandomizedSfx(releasedSound, 1.1f, 1.3f, true, 1.0f);
        }
    }

    /// <summary>
    /// Unlike OnTouchUp, this plays the release sound only while the module is armed.
    /// </summary>
    void OnTouchExit()
    {
        if (myModule.isArmed)
        {
            SoundManager.Instance.PlayRandomizedSfx(releasedSound, 0.8f, 1f, true, 1.0f);
            if (isOn)
            {
                SetVisibleState(2);
            }
            else if (!isOn)
            {
                SetVisibleState(0);
            }
        }
        else
        {
            SetVisibleState(0);
        }
    }

    /// <summary>
    /// Indexes outside 0 to 3 change nothing. Selected sprites go to the Foreground layer at order
    /// -2, and normal ones go to Default at order 3.
    /// </summary>
    void SetVisibleState(int stateIndex)
    {
        if(stateIndex == 0)
        {
            spriteRenderer.sprite = normalUpSprite;
            spriteRenderer.sortingLayerName = "Default";
            spriteRenderer.sortingOrder = 3;
            myGlow.SetActive(false);
        }
        else if(stateIndex == 1)
        {
            spriteRenderer.sprite = selectedDownSprite;
            spriteRenderer.sortingLayerName = "Foreground";
            spriteRenderer.sortingOrder = -2;
            myGlow.SetActive(false);
        }
        else if(stateIndex == 2)
        {
            spriteRenderer.sprite = selectedUpSprite;
            spriteRenderer.sortingLayerName = "Foreground";
            spriteRenderer.sortingOrder = -2;
            myGlow.SetActive(true);
        }
        else if(stateIndex == 3)
        {
            spriteRenderer.sprite = normalDownSprite;
            spriteRenderer.sortingLayerName = "Default";
            spriteRenderer.sortingOrder = 3;
            myGlow.SetActive(false);
        }
    }
    
    /// <summary>
    /// Gives the same look as state 0 but leaves isOn unchanged.
    /// </summary>
    public void DisableAfterDisarmed()
    {
        spriteRenderer.sprite = normalUpSprite;
        spriteRenderer.sortingLayerName = "Default";
        spriteRenderer.sortingOrder = 3;
        myGlow.SetActive(false);
    }
}
