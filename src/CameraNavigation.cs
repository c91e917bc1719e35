/*
 * Moves the camera between its home view and close-ups of modules. ZoomInTo records the target,
 * disables every nav button and hands the overlay the helper-timer flag. After 0.3 s it starts
 * Update's move and zoom and enables clicks inside the focused module. ZoomOut starts the return
 * at once and re-enables the nav buttons after 0.5 s. currentlyHoveredOver is the shared state
 * that decides which module gets its clicks back.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraNavigation : MonoBehaviour {

	private Camera mainCam;
	private OverlayBehaviour overlay;
	private NavButton[] navButtons;
	private Vector3 startingPosition;
	private Vector3 targetPosition;
	Vector3 camMoveVelocity = Vector3.zero;
	private float smoothTime = 0.28f;
	private float startingOrtho;
	private float targetOrtho;
	private float zoomSpeed = 3.5f;

	public GameObject currentlyHoveredOver;
	private bool isMoving;
	private bool isZooming;

	void Start () 
	{
		mainCam = GetComponent<Camera>();
		overlay = FindObjectOfType<OverlayBehaviour>();
		navButtons = FindObjectsOfType<NavButton>();
		// Captured before any zoom so that ZoomOut can return here; Start must run before
		// ZoomInTo.
		startingPosition = transform.position;
		startingOrtho = mainCam.orthographicSize;

		DisableAllInternalClickability();
	}

	void Update () 
	{
		if (isMoving)
		{
			transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref camMoveVelocity, smoothTime);
	
			// SmoothDamp only approaches the target, so the position snaps once within 0.002
			// units; without the snap isMoving would stay true.
			if ((transform.position - targetPosition).magnitude < 0.002f)
			{
				transform.position = targetPosition;
				isMoving = false;
			}
		}

		if (isZooming)
		{
			// MoveTowards changes the size at a fixed 3.5 units per second, so zoom time grows
			// with the size difference, unlike the time-smoothed move.
			mainCam.orthographicSize = Mathf.MoveTowards(mainCam.orthographicSize, targetOrtho, zoomSpeed * Time.deltaTime);

			if (Mathf.Abs(mainCam.orthographicSize - targetOrtho) < 0.002f)
			{
				mainCam.orthographicSize = targetOrtho;
				isZooming = false;
			}
		}
	}

	public void ZoomInTo (GameObject target, float targetOrthoValue, float targetMainFlashlightAngle, float targetCoverFlashlightAngle, bool enableHelperTimer)
	{
		currentlyHoveredOver = target;
		targetPosition = new Vector3(target.transform.position.x, target.transform.position.y, -5f);	//hard-coded Z

		targetOrtho = targetOrthoValue;			
		Invoke("MoveCameraDelayed", 0.3f);

		DisableAllNavButtons(false);
		Invoke("EnableInternalClickability", 0.3f);

		overlay.ZoomIn(enableHelperTimer);
	}

	public void ZoomOut()
	{
		currentlyHoveredOver = null;
		targetPosition = startingPosition;
		isMoving = true;

		targetOrtho = startingOrtho;
		isZooming = true;

		EnableAllNavButtons();

		DisableAllInternalClickability();
	}

	private void MoveCameraDelayed()
	{
		isMoving = true;
		isZooming = true;
	}

	private void EnableInternalClickability()
	{
		// Skips when ZoomOut has cleared the target during the 0.3 s delay.
		if (currentlyHoveredOver != null)
		{
			// The zoom target must carry a NavButton component.
			currentlyHoveredOver.GetComponent<NavButton>().EnableInternalClickabilityForControlledModule();
		}
	}

	private void DisableAllInternalClickability()
	{
		foreach (NavButton n in navButtons)
		{
			n.DisableInternalClickabilityForControlledModule();
		}
	}

	public void EnableAllNavButtons()
	{
		// The 0.5 s delay lets the camera start leaving before the buttons react again.
		Invoke("EnableNavButtonsDelayed", 0.5f);
	}

	private void EnableNavButtonsDelayed()
	{
		for (int i = 0; i < navButtons.Length; i++)
		{
			navButtons[i].EnableNavButton();	
		}
	}

	public void DisableAllNavButtons(bool iconsDisappearAtOnce)
	{
		for (int i = 0; i < navButtons.Length; i++)
		{
			navButtons[i].DisableNavButton(iconsDisappearAtOnce);	
		}
	}

}
