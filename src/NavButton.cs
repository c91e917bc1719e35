/*
 * Acts as a tappable zoom target. A touch-up moves the camera onto this object with its stored
 * orthographic size and flashlight angles, then disables the button's own collider and zoom icon
 * until EnableNavButton is called. It also toggles raycast reachability for the module found under
 * its parent.
 */
using UnityEngine;



public class NavButton : MonoBehaviour {

	[Tooltip("The Orthographic Size of the camera when zoomed to this buttons possition")]
	public float targetCamOrthoSize;
	public float mainFlashlightTargetAngle;
	public float coverFlashlightTargetAngle;
    public AudioClip clickedSound;

    CameraNavigation navControler;
	BoxCollider2D boxCollider;
	ZoomInIconBehaviour myZoomIcon;

	[Tooltip("Should the helper timer be enabled when zooming to this object")]
	public bool enableHelperTimer = true;

	
	// Use this for initialization
	void Start () {

		navControler = FindObjectOfType<CameraNavigation>();
		boxCollider = GetComponent<BoxCollider2D>();
		myZoomIcon = GetComponentInChildren<ZoomInIconBehaviour>();
	}

	//Called from touch input script
	void OnTouchUp()
	{
		navControler.ZoomInTo(gameObject,targetCamOrthoSize, mainFlashlightTargetAngle, coverFlashlightTargetAngle, enableHelperTimer);
        SoundManager.Instance.PlaySingle(clickedSound, true, 1f);
        // Disabling stops further taps from zooming again while the camera is already here.
        DisableNavButton(true);
	}

	public void DisableNavButton(bool iconDisapearAtOnce)
	{
		// Without an enabled collider, 2D raycasts cannot hit the button.
		boxCollider.enabled = false;
		myZoomIcon.DisableIcon(iconDisapearAtOnce);
	}

	public void EnableNavButton()
	{
		boxCollider.enabled = true;
		myZoomIcon.EnableIcon(false);
	}

    //Called from other places (like level manager)
    public void DisableInternalClickabilityForControlledModule()
    {
        // Searches the parent and its descendants, so the nav button and its module are expected
        // to share a parent slot; with no module found, nothing happens.
        Module tmpModule = transform.parent.GetComponentInChildren<Module>();

        if (tmpModule != null)
        {
            tmpModule.DisableInternalClickability();
        }
    }

    //Called from TouchInput2D script
    public void EnableInternalClickabilityForControlledModule()
    {
        Module tmpModule = transform.parent.GetComponentInChildren<Module>();

        if (tmpModule != null)
        {
            tmpModule.EnableInternalClickability();
        }
    }

}
