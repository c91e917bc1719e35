/*
 * Shows a pressed sprite while touched and, on each touch down, asks the parent ModuleType5 to
 * check the current button layout.
 */
using UnityEngine;

public class Type5SubmittButton : MonoBehaviour
{

    public SpriteRenderer bodySpriteRenderer;
    public Sprite upSprite;
    public Sprite downSprite;

    public AudioClip pressDownSound;

    private ModuleType5 moduleType5;

    void Start()
    {
        moduleType5 = GetComponentInParent<ModuleType5>();

        bodySpriteRenderer.sprite = upSprite;
    }

    void OnTouchDown()
    {
        bodySpriteRenderer.sprite = downSprite;
        moduleType5.SubmitPressed();
        SoundManager.Instance.PlayRandomizedSfx(pressDownSound, 0.9f, 1.2f, true, 0.6f);
    }

    /// <summary>
    /// Both lifting and sliding off restore the raised sprite.
    /// </summary>
    void OnTouchUp()
    {
        bodySpriteRenderer.sprite = upSprite;
    }

    void OnTouchExit()
    {
        bodySpriteRenderer.sprite = upSprite;
    }
}
