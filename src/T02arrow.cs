/*
 * An up or down arrow on a letter picker. A touch steps the parent Type2Picker's letter and shows
 * the pressed sprite until the touch ends or leaves.
 */
using UnityEngine;

public class T02arrow : MonoBehaviour
{
	public Sprite upSprite;
	public Sprite downSprite;
	public ArrowDirection myArrowDirection;

	private Type2Picker myPicker;
	private SpriteRenderer mySpriteRenderer;

	void Start()
	{
		myPicker = GetComponentInParent<Type2Picker>();
		mySpriteRenderer = GetComponent<SpriteRenderer>();
		mySpriteRenderer.sprite = upSprite;
	}

	void OnTouchDown()
	{
		// Directions other than North and South only change the sprite.
		if (myArrowDirection == ArrowDirection.North)
		{
			myPicker.LetterUp();
		}
		else if (myArrowDirection == ArrowDirection.South)
		{
			myPicker.LetterDown();
		}
		mySpriteRenderer.sprite = downSprite;
	}

	void OnTouchUp()
	{
		mySpriteRenderer.sprite = upSprite;
	}

	void OnTouchExit()
	{
		mySpriteRenderer.sprite = upSprite;
	}
}
