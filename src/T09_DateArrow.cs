/*
 * Arrow button for one date digit. Touch-down calls DateUp or DateDown on the T09_DatePicker found
 * in its parents, chosen by the arrow direction. It then shows the pressed sprite until the touch
 * lifts or leaves.
 */
using UnityEngine;

public class T09_DateArrow : MonoBehaviour
{
    public Sprite upSprite;
    public Sprite downSprite;
    public ArrowDirection myArrowDirection;

    private T09_DatePicker myPicker;
    private SpriteRenderer mySpriteRenderer;

    void Start()
    {
        myPicker = GetComponentInParent<T09_DatePicker>();
        mySpriteRenderer = GetComponent<SpriteRenderer>();

        mySpriteRenderer.sprite = upSprite;
    }

    private void OnTouchDown()
    {
        // Any direction other than North or South only swaps the sprite.
        if (myArrowDirection == ArrowDirection.North)
        {
            myPicker.DateUp();
        }
        else if (myArrowDirection == ArrowDirection.South)
        {
            myPicker.DateDown();
        }

        mySpriteRenderer.sprite = downSprite;
    }

    private void OnTouchUp()
    {
        mySpriteRenderer.sprite = upSprite;
    }

    private void OnTouchExit()
    {
        mySpriteRenderer.sprite = upSprite;
    }
}
