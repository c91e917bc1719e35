/*
 * A touch-driven menu button. A press or a touch that re-enters plays the "touchDown" animator
 * trigger and tints the child text with pressedColor, and only a press also plays triggerSound.
 * Releasing starts DoAction, which waits actionDelay seconds and then sends ActionTriggered, or
 * AlternativeActionTriggered when isLocked is set, to the components on the same GameObject.
 * During that wait the object sits on layer 2 and goes back to layer 10 afterwards. While isLocked
 * is set the text colour is never changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StandardButton : MonoBehaviour
{
    [Header("Base setup")]
    public ButtonType buttonType;
    /// <summary>
    /// Seconds between release and the action message; with 0.2 the message goes out about a fifth
    /// of a second after touch up.
    /// </summary>
    public float actionDelay = 0.2f;
    public AudioClip triggerSound;
    public Color normalColor = new Color32(240, 240, 240, 255);
    public Color pressedColor = new Color32(51, 164, 244, 255);
    /// <summary>
    /// Chooses which message DoAction sends, and freezes the text colour while set.
    /// </summary>
    public bool isLocked;

    private Animator myAnimator;
    /// <summary>
    /// Cached in Start, so an ApplyTextColor call made before Start does nothing.
    /// </summary>
    private TextMeshProUGUI myBodyText;

    private void Awake()
    {
        myAnimator = transform.GetComponent<Animator>();
    }

    public virtual void Start()
    {
        myBodyText = GetComponentInChildren<TextMeshProUGUI>();
        ApplyTextColor(normalColor);
    }

    private void OnTouchDown()
    {
        if (myAnimator != null)
        {
            // A leftover touchUp from an earlier press is cleared so it cannot fire right after
            // this touchDown.
            myAnimator.ResetTrigger("touchUp");
            myAnimator.SetTrigger("touchDown");
        }
		
		ApplyTextColor(pressedColor);

        if (triggerSound != null)
        {
            SoundManager.Instance.PlayRandomizedSfx(triggerSound, 0.9f, 1.2f, true, 1);
        }
    }

    /// <summary>
    /// Same visual response as a press but with no sound, for a finger that slides back onto the
    /// button.
    /// </summary>
    private void OnTouchEntered()
    {
        if (myAnimator != null)
        {
            myAnimator.ResetTrigger("touchUp");
            myAnimator.SetTrigger("touchDown");
        }

        ApplyTextColor(pressedColor);
    }

    private void OnTouchUp()
    {
        if (myAnimator != null)
        {
            myAnimator.SetTrigger("touchUp");
        }

        StartCoroutine(DoAction());

        // Layer 2 is Unity's built-in Ignore Raycast layer; DoAction puts the object back on layer
        // 10 only after the delay has passed.
        gameObject.layer = 2;
    }

    private void OnTouchExit()
    {
        if (myAnimator != null)
        {
            // Both pending triggers are cleared so that sliding off cancels a press still in
            // progress.
            myAnimator.ResetTrigger("touchDown");
            myAnimator.ResetTrigger("touchUp");
            myAnimator.SetTrigger("touchExit");
        }

        ApplyTextColor(normalColor);
    }

    /// <summary>
    /// Use this method if the standard button needs to be clicked using a script
    /// </summary>
    public void RemoteClick()
    {
        // Runs press and release in the same frame, so the sound, the pressed colour and the
        // delayed action all happen as they do for a real tap.
        OnTouchDown();
        OnTouchUp();
    }

    /// <summary>
    /// Coroutine to make the delay before sending the action message to the containing button
    /// </summary>
    IEnumerator DoAction()
    {
        yield return new WaitForSeconds(actionDelay);

        if (myAnimator != null)
        {
            myAnimator.ResetTrigger("touchDown");
        }

        if (!isLocked)
        {
            // SendMessage reaches every component on this GameObject that has a method with this
            // name; DontRequireReceiver keeps it silent when there is none.
            gameObject.SendMessage("ActionTriggered", SendMessageOptions.DontRequireReceiver);
        }
        else if (isLocked)
        {
            gameObject.SendMessage("AlternativeActionTriggered", SendMessageOptions.DontRequireReceiver);
        }

        // The object takes presses again only now, after the message has gone out.
        gameObject.layer = 10;
        ApplyTextColor(normalColor);
    }

    private void ApplyTextColor(Color colorToApply)
    {
        // While locked, the text keeps whatever colour it already has.
        if (myBodyText != null && !isLocked)
        {
            myBodyText.color = colorToApply;
        }
    }

    /// <summary>
    /// Waits one frame so layout has sized the first child, then makes the collider 130% of that
    /// child: a 200×50 child gives 260×65. With a 400-wide button, right alignment sets offset x to
    /// 200−100 = 100, and left alignment sets it to −100.
    /// </summary>
    IEnumerator AdjustColliderSize()
    {
        yield return null;

        VerticalLayoutGroup vlg = GetComponent<VerticalLayoutGroup>();
        BoxCollider2D myBC = GetComponent<BoxCollider2D>();
        RectTransform myRT = GetComponent<RectTransform>();
        RectTransform bodyRT = transform.GetChild(0).GetComponent<RectTransform>();
        myBC.size = new Vector2(bodyRT.rect.width * 1.3f, bodyRT.rect.height * 1.3f);

        if (vlg.childAlignment == TextAnchor.MiddleRight)
        {
            myBC.offset = new Vector2((myRT.rect.width / 2) - (bodyRT.rect.width / 2), 0);
        }
        else if (vlg.childAlignment == TextAnchor.MiddleLeft)
        {
            myBC.offset = new Vector2(-(myRT.rect.width / 2) + (bodyRT.rect.width / 2), 0);
        }
    }
}
