/*
 * One triangle button of ModuleType3, with the blink overlay and its animator on child 0 and a
 * pressed-state LED on child 1. Touch handling depends on the number of input sources. With one
 * source each touch toggles the pressed state. With five or more the triangle stays pressed while
 * touched and is released on touch up or exit. Other counts ignore touches.
 */
using UnityEngine;

public class Type3Triangle : MonoBehaviour
{
	public Sprite normalUpSprite;
	public Sprite normalDownSprite;
	public Sprite blinkUpSprite;
	public Sprite blinkDownSprite;
	public AudioClip pressDownSound;
	public AudioClip releaseSound;

	public bool isPressed;

	private ModuleType3 moduleType3;

	private SpriteRenderer mySpriteRenderer;
	private SpriteRenderer myBlinkRenderer;
	private SpriteRenderer myLedRenderer;
	private Animator blinkAnimator;

	void Start()
	{
		moduleType3 = transform.parent.GetComponent<ModuleType3>();
		mySpriteRenderer = GetComponent<SpriteRenderer>();
		// Child order matters. Child 0 must carry the blink SpriteRenderer and Animator, and child
		// 1 the LED SpriteRenderer.
		myBlinkRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
		myLedRenderer = transform.GetChild(1).GetComponent<SpriteRenderer>();
		blinkAnimator = transform.GetChild(0).GetComponent<Animator>();
		myLedRenderer.enabled = false;
		ApplyCorrectSprites();
	}

	public void Blink()
	{
		// Fetches the animator on demand in case the module blinks this triangle before its Start
		// has cached it.
		if (blinkAnimator == null)
		{
			blinkAnimator = transform.GetChild(0).GetComponent<Animator>();
		}
		blinkAnimator.SetTrigger("blinkTrigger");
	}

	void ApplyCorrectSprites()
	{
		// Swaps both the base and the blink sprite, so the overlay matches the pressed or raised
		// shape.
		if (isPressed == true)
		{
			mySpriteRenderer.sprite = normalDownSprite;
			myBlinkRenderer.sprite = blinkDownSprite;
		}
		else
		{
			mySpriteRenderer.sprite = normalUpSprite;
			myBlinkRenderer.sprite = blinkUpSprite;
		}
	}

	void SetActive()
	{
		isPressed = true;
		ApplyCorrectSprites();
		myLedRenderer.enabled = true;
		// Every press reports to the module, which starts the LED timer if it is armed and the
		// timer is not already running.
		moduleType3.TrianglePressed();
		SoundManager.Instance.PlayRandomizedSfx(pressDownSound, 1.2f, 1.4f, true, 1);
	}

	public void SetInactive()
	{
		isPressed = false;
		ApplyCorrectSprites();
		myLedRenderer.enabled = false;
		SoundManager.Instance.PlayRandomizedSfx(releaseSound, 0.8f, 0.9f, true, 1);
	}

	void OnTouchDown()
	{
		if (AppModel.Instance.NoOfInputSources() == 1)
		{
			if (isPressed == false)
			{
				SetActive();
			}
			else if (isPressed == true)
			{
				SetInactive();
			}
		}
		else if (AppModel.Instance.NoOfInputSources() >= 5) //VERY simple input mode
		{
			SetActive();
		}
	}

	void OnTouchExit()
	{
		// Release applies only in hold mode. In toggle mode the triangle stays pressed after the
		// finger leaves.
		if (AppModel.Instance.NoOfInputSources() >= 5 && isPressed)
		{
			SetInactive();
		}
	}

	void OnTouchUp()
	{
		if (AppModel.Instance.NoOfInputSources() >= 5 && isPressed)
		{
			SetInactive();
		}
	}
}
