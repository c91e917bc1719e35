/*
 * Shows and hides a popup. The animator bool "showPopup" drives the animation, and a closing panel
 * and closing button are switched on or off alongside it. While the popup is shown, every
 * SceneChangeButton in the scene has listenForButtons set to false; closing or disabling the popup
 * sets it back to true. The Animator is looked up lazily on first use.
 */
using UnityEngine;

public class StandardPopup : MonoBehaviour
{
    public GameObject myBody;
    public GameObject myClosingPanel;
    public StandardButton myClosingButton;
    public AudioClip _showSound;

    private Animator myAnimator;

    private void Awake()
    {
    }

    public void ShowPopup()
    {
        if (_showSound != null)
        {
            SoundManager.Instance.PlayRandomizedSfx(_showSound, 0.9f, 1.1f, true, 0.5f);
        }

        // The body is activated before the animator bool is set, so the animation plays on a
        // visible object.
        myBody.SetActive(true);

        if (myAnimator == null)
        {
            myAnimator = GetComponent<Animator>();
        }
        myAnimator.SetBool("showPopup", true);

        // The closing button goes to layer 10 while the popup is open and back to layer 2, Unity's
        // Ignore Raycast layer, on close.
        myClosingButton.gameObject.layer = 10;
        myClosingPanel.SetActive(true);

        SetButtonListeningOnOtherElements(false);
    }

    public void ClosePopup()
    {
        if (myAnimator == null)
        {
            myAnimator = GetComponent<Animator>();
        }
        myAnimator.SetBool("showPopup", false);

        myClosingButton.gameObject.layer = 2;
        myClosingPanel.SetActive(false);

        SetButtonListeningOnOtherElements(true);
    }

    public void DisablePopup()
    {
        // Hides everything at once without animation; it leaves the animator bool and the closing
        // button's layer untouched.
        myBody.SetActive(false);
        myClosingPanel.SetActive(false);

        SetButtonListeningOnOtherElements(true);
    }

    private void SetButtonListeningOnOtherElements(bool setOn)
    {
        // FindObjectsOfType returns only active objects, so buttons that are inactive at this
        // moment keep their previous flag.
        SceneChangeButton[] allSceneChangingButtons = FindObjectsOfType<SceneChangeButton>();

        foreach (SceneChangeButton scb in allSceneChangingButtons)
        {
            scb.listenForButtons = setOn;
        }
    }

}
