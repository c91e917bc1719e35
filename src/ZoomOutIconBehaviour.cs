/*
 * Zoom-out button that asks the overlay to zoom out on ActionTriggered, but only while active.
 * SetActive switches the object's layer (10 on, 5 off), the show animation, the outline and the
 * _isEnabled flag that gates the action.
 */
using UnityEngine;

public class ZoomOutIconBehaviour : MonoBehaviour {

    public Animator bodyAnimator;
    public Animator outlineAnim;

    OverlayBehaviour overlayBehaviour;
    /// <summary>
    /// Guards ActionTriggered, so a trigger while the button is hidden does nothing.
    /// </summary>
    bool _isEnabled;
    #region Initial Setup
    void Start () {
        overlayBehaviour = (OverlayBehaviour) FindObjectOfType(typeof(OverlayBehaviour));
    }
    #endregion

    #region Activation & Deactivation
    public void SetActive(bool isSetActive)
    {
        if (isSetActive)
        {
            this.gameObject.layer = 10;
            bodyAnimator.SetBool("show", true);
            outlineAnim.enabled = true;
            _isEnabled = true;
        }
        else if (!isSetActive)
        {
            this.gameObject.layer = 5;
            bodyAnimator.SetBool("show", false);
            outlineAnim.enabled = false;
            _isEnabled = false;
        }
        
    }
    #endregion

    #region Action Triggered
    void ActionTriggered()
    {
        if (_isEnabled)
        {
            overlayBehaviour.ZoomOut(0);
        }
    }
      
    #endregion
}
