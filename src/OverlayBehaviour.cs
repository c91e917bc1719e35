/*
 * Coordinates the in-game HUD around the camera. Start shows the starting story with only the GUI
 * camera taking touches. FinalizeStartingStory removes the story, frees its sprites later, and
 * turns on main-camera input, the quit button, the stress icon and the cover countdown. ZoomIn and
 * ZoomOut swap the quit button with the zoom-out icon and helper timer. The quit dialog methods
 * pause and resume main-camera input, and ExplodeAndEndLevel ends a lost or quit game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class OverlayBehaviour : MonoBehaviour {

	public TouchInput2D GUICameraTouchInput;
	public GameObject startingStory;
	public CivilianCasulties civCounter;
	public StressIndicator stressHeartIcon;
	public GameObject flashLightStatus;
	public HelperTimer helperTimer;
	public ZoomOutIconBehaviour zoomOutIcon;
	public CoverInstruction coverInstruction;
	public StandardPopup quitOverlay;
	public DebugInfoPanel debugInfoPanel;
    public FadingButton quitButton;
	public FinalExplosion explodePanel;
    public EyeLidsEffect eyeEffect;

	private CameraNavigation mainCam;
	private MainCover cover;
	private TouchInput2D mainCameraTouchInput;
	[SerializeField]
	private bool _startingStoryClosed = false;

    //Sprite Resources References
    private Object phoneSprite;
    private Object okButtonSprite;
    private Object cloudSprite;

    /// <summary>
    /// Becomes true only once FinalizeStartingStory has run.
    /// </summary>
    public bool StartingStoryClosed
    {
        get
        {
            return _startingStoryClosed;
        }
    }

    // Use this for initialization
    void Start () {
		mainCam = FindObjectOfType<CameraNavigation>();
		cover = FindObjectOfType<MainCover>();
		mainCameraTouchInput = GameObject.Find ("MainCamera").GetComponent<TouchInput2D>();
		startingStory.SetActive (true);
		GUICameraTouchInput.StartRaycasting ();
	}
	
	public void FinalizeStartingStory()
	{
        // The sprite references are taken before the story is deactivated, since GameObject.Find
        // only returns active objects.
        phoneSprite = GameObject.Find("Phone").GetComponent<Image>().sprite;
        okButtonSprite = GameObject.Find("OkButtonImage").GetComponent<Image>().sprite;
        cloudSprite = GameObject.Find("Cloud").GetComponent<Image>().sprite;

        startingStory.SetActive (false);
		Destroy (startingStory.gameObject);
        StartCoroutine(UnloadPhoneSprite());
		FindObjectOfType<DistractionEffects> ().LightOn ();
		mainCameraTouchInput.StartRaycasting();
		quitButton.SetButtonActive(true);
		stressHeartIcon.ShowHeartIcon ();
		civCounter.isStartingStoryVisible = false;
		coverInstruction.StartCountdown ();
		_startingStoryClosed = true;
	}

    private IEnumerator UnloadPhoneSprite()
    {
        // The 2 s wait puts the unload well after the story object's destruction. Then unused
        // assets are released and a garbage collection is forced.
        yield return new WaitForSeconds(2f);
        Resources.UnloadAsset(phoneSprite);
        Resources.UnloadAsset(okButtonSprite);
        Resources.UnloadAsset(cloudSprite);

        AsyncOperation unload = Resources.UnloadUnusedAssets();
        while (!unload.isDone)
        {
            yield return null;
        }

        System.GC.Collect();
        if (Debug.isDebugBuild)
            Debug.Log("Unloaded phone, message cloud and ok button sprite assets and forced GC collection.");
    }

	public void ZoomOut(float delayToCameraMovment = 0)
	{
		// A zero delay zooms immediately; any other value schedules ZoomOutDelayed by name, for
		// example 1.2 s after a module is disarmed.
		if (delayToCameraMovment == 0) {
			mainCam.ZoomOut ();
		} else {
			Invoke ("ZoomOutDelayed", delayToCameraMovment);
		}

		helperTimer.Disable ();
        DisableZoomOutIcon ();

		// The quit button returns 0.5 s later, after ZoomIn hid it.
		StartCoroutine(EnableQuitButton());
	}

	void ZoomOutDelayed()
	{
		mainCam.ZoomOut ();
	}

	IEnumerator EnableQuitButton()
	{
		yield return new WaitForSeconds (.5f);
		quitButton.SetButtonActive (true);
	}

	public void ZoomIn(bool shouldEnableHelpTimer)
	{

		Invoke ("EnableZoomOutIcon", 1);

        if (shouldEnableHelpTimer)
        {
            helperTimer.Enable(1);
        }

		quitButton.SetButtonActive (false);
	}

	public void EnableQuitDialog()
	{
		mainCameraTouchInput.StopRaycasting ();
		quitOverlay.ShowPopup ();
		quitButton.SetButtonActive (false);
		// Main-camera raycasting and all nav buttons are switched off so the bomb cannot be used
		// under the dialog.
		mainCam.DisableAllNavButtons (true);
	}

	public void DisableQuitDialog()
	{
		mainCameraTouchInput.StartRaycasting ();
		quitOverlay.ClosePopup ();
		quitButton.SetButtonActive (true);

		// Nav buttons stay disabled while the cover is on.
		if (!cover.isCoverOn) {
			mainCam.EnableAllNavButtons ();
		}

		if (debugInfoPanel != null) {
			debugInfoPanel.SetInvisible ();
		}
	}

	public void ExplodeAndEndLevel(bool forcedByUser = false)
	{
		// The remaining civilians are stored first because SendAnaliticsOnGameEnd reads this value
		// for civiliansLost.
		AppState.Instance.savedOrKilledCivilians = (int)civCounter.remainingCivilians;

        // A timer explosion sends the full loss analytics; a user quit sends only a gameEnded
        // event of type userQuit.
        if (!forcedByUser)
        {
            FindObjectOfType<ModulesManager>().SendAnaliticsOnGameEnd(false);
        }
        else
        {
            //gameEnded
            IDictionary<string, object> gameEndedData = new Dictionary<string, object>();
            gameEndedData.Add("endType", "userQuit");

            string eventName = "gameEnded";
            string eventResult = Analytics.CustomEvent(eventName, gameEndedData).ToString();

            if (Debug.isDebugBuild || Logging.IsEnabled)
                Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", eventName, eventResult);
        }

		// Every HUD element is hidden before the explosion panel and eye effect play.
		quitOverlay.gameObject.SetActive (false);
		quitButton.SetButtonActive (false);
		flashLightStatus.SetActive (false);
		stressHeartIcon.gameObject.SetActive (false);
		zoomOutIcon.SetActive (false);
		helperTimer.gameObject.SetActive (false);
		explodePanel.gameObject.SetActive (true);

        eyeEffect.ExplosionShutEyes();

        FindObjectOfType<CountDownTimer>().StopTimer();

        //restore screen sleep timeout
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

	void EnableZoomOutIcon()
	{
		zoomOutIcon.SetActive (true);
	}

	void DisableZoomOutIcon()
	{
		zoomOutIcon.SetActive (false);
	}
}
