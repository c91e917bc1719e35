/*
 * Extends StandardButton so that enabling or disabling it fades its optional label and image and
 * moves it between layers 10 and 5. Activation switches the layer and starts the fades at once.
 * Deactivation waits for the end of the frame before doing both.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class FadingButton : StandardButton
{
    [Header("Fading setup")]
    public FaderUITMText myLabel;
    public FaderUIImage myImage;

    public bool fadeInOnStart;
    public bool isActiveOnStart;

    public float fadeInTime = 3f;
    public float fadeOutTime = 0.6f;

    private IEnumerator pendingInactive;

    public override void Start()
    {
        base.Start();
        if (fadeInOnStart == true)
        {
            SetButtonActive(true);
        }
        if (isActiveOnStart == false)
        {
            // This runs after the fade-in check, so with fadeInOnStart set and isActiveOnStart
            // cleared, the button fades in yet stays on layer 5.
            this.gameObject.layer = 5;
        }
    }

    public void SetButtonActive(bool isActive)
    {
        if(isActive == true)
        {
            if (pendingInactive != null)
            {
                StopCoroutine(pendingInactive);
            }
            this.gameObject.layer = 10;
            if (myLabel != null)
            {
                myLabel.FadeIn(fadeInTime);
            }
            if (myImage != null)
            {
                myImage.FadeIn(fadeInTime);
            }
        }
        else if (isActive == false)
        {
            pendingInactive = SetButtonInactive();
            StartCoroutine(pendingInactive);
        }
    }

    IEnumerator SetButtonInactive()
    {
        // The layer change and the fade-outs happen only after the current frame ends, not on the
        // calling frame.
        yield return new WaitForEndOfFrame();
        this.gameObject.layer = 5;
        if (myLabel != null)
        {
            myLabel.FadeOut(fadeOutTime);
        }
        if (myImage != null)
        {
            myImage.FadeOut(fadeOutTime);
        }
    }
}
