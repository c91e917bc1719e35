/*
 * A press switch. Touch-down shows the down sprite, asks the Type8AnswerPlates to judge the answer
 * and plays a click. Releasing or sliding off restores the up sprite.
 */
using UnityEngine;

public class T08SingleSwitchOnPlate : MonoBehaviour
{
    public SpriteRenderer bodySpriteRenderer;
    public Sprite upSprite;
    public Sprite downSprite;
    public AudioClip pressDownSound;

    private Type8AnswerPlates myController;

	void Start ()
    {
        // Expects the Type8AnswerPlates component on the parent of this object's parent.
        myController = transform.parent.parent.GetComponent<Type8AnswerPlates>();
        bodySpriteRenderer.sprite = upSprite;
	}

    private void OnTouchDown()
    {
        bodySpriteRenderer.sprite = downSprite;
        myController.AnswerInput();
        SoundManager.Instance.PlayRandomizedSfx(pressDownSound, 0.9f, 1.2f, true, 0.6f);
    }

    private void OnTouchUp()
    {
        bodySpriteRenderer.sprite = upSprite;
    }

    private void OnTouchExit()
    {
        bodySpriteRenderer.sprite = upSprite;
    }
}
