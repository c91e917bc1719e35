/*
 * Submits the password. On touch it plays a press sound and disarms the module only if every
 * sibling picker shows index 0, the correct letter. Otherwise it reports a failure at the first
 * wrong picker.
 */
using UnityEngine;

public class Type2SubmitButton : MonoBehaviour
{
	public Sprite upSprite;
	public Sprite downSprite;
	public AudioClip pressSound;
	public SpriteRenderer buttonSpriteRenderer;

	private Module module;
	private Type2Picker[] allPickers;

	void Start()
	{
		module = GetComponentInParent<Module>();
		// Gathers every picker under the same parent. If none are found the loop is skipped and
		// any press counts as correct.
		allPickers = transform.parent.GetComponentsInChildren<Type2Picker>();
	}

	void OnTouchDown()
	{
		buttonSpriteRenderer.sprite = downSprite;
		SoundManager.Instance.PlayRandomizedSfx(pressSound, 0.9f, 1.1f, true, 1); 

		for (int i = 0; i < allPickers.Length; i++)
		{
			if (allPickers[i].currentLetterIndex != 0)
			{
				module.ResolveDisarm(false);
				return;
			}
		}
		module.ResolveDisarm(true);
	}

	void OnTouchUp()
	{
		buttonSpriteRenderer.sprite = upSprite;
	}

	void OnTouchExit()
	{
		buttonSpriteRenderer.sprite = upSprite;
	}
}
