/*
 * Locks or unlocks a menu button by setting isLocked on its StandardButton and FadingButton, when
 * present, and fading its text and image. SetLocked saves the current colours and lowers their
 * alpha; SetUnlocked restores them. Both return early when already in the requested state, so
 * repeated calls do not overwrite the saved colours.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class UnLockableButton : MonoBehaviour {

    /// <summary>
    /// Public, so it can start true from the inspector; then SetLocked does nothing and SetUnlocked
    /// has no saved colours to restore.
    /// </summary>
    public bool isLocked = false;
    Color originalTextColor;
    Color originalImageColor;
    TextMeshProUGUI myText;
    Image myImage;

    public void SetLocked()
    {
        if (isLocked) return;
        StandardButton stbButton = GetComponent<StandardButton>();
        FadingButton fdbButton = GetComponent<FadingButton>();

        if (stbButton != null) stbButton.isLocked = true;
        if (fdbButton != null) fdbButton.isLocked = true;
        ApplyVisaulEffect();
        isLocked = true;
    }

    public void SetUnlocked()
    {
        if (!isLocked) return;

        StandardButton stbButton = GetComponent<StandardButton>();
        FadingButton fdbButton = GetComponent<FadingButton>();

        if (stbButton != null) stbButton.isLocked = false;
        if (fdbButton != null) fdbButton.isLocked = false;
        ResetVisualEffect();
        isLocked = false;
    }

    void ApplyVisaulEffect()
    {
        myText = GetComponentInChildren<TextMeshProUGUI>();
        if (myText!=null)
        {
            originalTextColor = myText.color;
            // Keeps the RGB and sets alpha to 0.3 for text and 0.4 for the image.
            myText.color = new Color(originalTextColor.r, originalTextColor.g, originalTextColor.b, 0.3f);
        }

        // Only the first Image on this object or its children is faded and restored.
        myImage = GetComponentInChildren<Image>();
        if (myImage != null)
        {
            originalImageColor = myImage.color;
            myImage.color = new Color(originalImageColor.r, originalImageColor.g, originalImageColor.b, 0.4f);
        }
    }

    void ResetVisualEffect()
    {
        if (myText != null)
        {
            myText.color = originalTextColor;
        }

        if (myImage != null)
        {
            myImage.color = originalImageColor;
        }
    }

    /// <summary>
    /// While locked, this alternative action loads the 01i_AboutFull level; when unlocked it does
    /// nothing.
    /// </summary>
    void AlternativeActionTriggered()
    {
        if (isLocked)
        {
            LevelManager.Instance.LoadLevel("01i_AboutFull");
        }
    }
}
