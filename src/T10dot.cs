/*
 * Handles one paintable dot. On touch down while armed it takes the pickers' current colour, or
 * clears itself when no colour is selected, unless it is blocked. On touch up or exit it shows the
 * resting sprite, plays a sound matching the outcome and asks the dots controller to recheck the
 * layout. Blocked dots keep their colour.
 */
using UnityEngine;

public class T10dot : MonoBehaviour
{
    /// <summary>
    /// Sprites 0–4 are the touched look for colour indices 0–4, and 5–9 the resting look for the
    /// same indices, so ten entries are needed. Colour 3 shows colorSprites[3] while touched and
    /// colorSprites[8] afterwards.
    /// </summary>
    public Sprite[] colorSprites;
    public AudioClip litUpSound;
    public AudioClip dryPressedSound;

    public int currentColorIndex;
    public bool isBlocked;
    
    private SpriteRenderer mySprite;
    
    private T10colorPickersController colorController;
    private T10dotsController dotsController;
    private Module myModule;
	
    void Start()
    {
        mySprite = GetComponent<SpriteRenderer>();
        colorController = transform.parent.parent.GetComponentInChildren<T10colorPickersController>();
        dotsController = transform.GetComponentInParent<T10dotsController>();
        myModule = transform.parent.parent.GetComponent<Module>();

        currentColorIndex = 0;
    }

    void OnTouchDown()
    {
        if (myModule.isArmed)
        {
            if (colorController.currentColorIndex == 0)
            {
				// With no colour selected, the touched sprite still shows the old colour. An
				// unblocked dot is cleared to 0 only afterwards, so DotUp then shows it
				// uncoloured.
				mySprite.sprite = ProperTouchDownSprite(currentColorIndex);
				
				if (!isBlocked)
				{
					currentColorIndex = colorController.currentColorIndex;                 
				}
            }
            else
            {
                // A blocked dot keeps its own colour even when another colour is selected, but
                // still comes to the foreground.
                if (!isBlocked)
				{
					currentColorIndex = colorController.currentColorIndex;                 
				}
				
                mySprite.sprite = ProperTouchDownSprite(currentColorIndex);
                mySprite.sortingLayerName = "Foreground";
                mySprite.sortingOrder = -2;
            }
        }
        else
        {
            mySprite.sprite = ProperTouchDownSprite(currentColorIndex);
        }     
    }

    void OnTouchUp()
    {
        DotUp();
    }

    void OnTouchExit()
    {
        DotUp();
    }

    void DotUp()
    {
        mySprite.sprite = ProperTouchUpSprite(currentColorIndex);

        // Each outcome gets its own feedback. An uncoloured dot drops back to the Default layer,
        // an unblocked coloured one plays the lit-up sound, and a blocked one plays the dry press
        // with different parameters.
        if (currentColorIndex == 0)
        {
            mySprite.sortingLayerName = "Default";
            mySprite.sortingOrder = 1;
            SoundManager.Instance.PlayRandomizedSfx(dryPressedSound, 1.1f, 1.3f, true, 1);
        }
        else if(!isBlocked)
        {
            SoundManager.Instance.PlayRandomizedSfx(litUpSound, 0.8f, 1.3f, true, 1);
        }
        else
        {
            SoundManager.Instance.PlayRandomizedSfx(dryPressedSound, 1.3f, 1.5f, true, 1);
        }

        // Every release, including a touch that only exits, triggers a full layout check while
        // armed.
        if (myModule.isArmed)
        {
            dotsController.DotColoured();
        }
    }

    Sprite ProperTouchDownSprite(int colorIndex)
    {
        return colorSprites[colorIndex];
    }

    Sprite ProperTouchUpSprite(int colorIndex)
    {
        return colorSprites[colorIndex + 5];
    }

    public void DisableAfterDisarm()
    {
        currentColorIndex = 0;
        isBlocked = false;
        mySprite.sprite = ProperTouchUpSprite(0);
        mySprite.sortingLayerName = "Default";
        mySprite.sortingOrder = 1;
    }
 }
