/*
 * Runs the how-to-play slideshow. On start it reports whether the popup was forced on a new player
 * or opened by the user, loads a platform-specific list of slide prefabs, builds one marker for
 * each and shows the first slide. Arrow clicks move the index within bounds, cross-fade the old
 * and new slides and update the arrows. For a player who has not viewed the tutorial, the close
 * button and panel are disabled, and they return only on the last slide once at least one game has
 * been started.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class PopupSlidesController : MonoBehaviour
{
	public CurrentSlideController currentSlideController;
	public FadingButton leftArrow;
	public FadingButton rightArrow;
	public GameObject closingButton;
	public GameObject closingPanel;
	public GameObject popup;

	private List<GameObject> slides = new List<GameObject>();
	/// <summary>
	/// Index into slides, starting at 0 and kept within 0 to slides.Count-1 by ArrowClicked.
	/// </summary>
	private int currentSlide;
	/// <summary>
	/// Set only after the first slide is shown, so OnEnable does not touch the markers before
	/// SetUpMarkers has built them.
	/// </summary>
	private bool slidesSpawned = false;

	/// <summary>
	/// The slide last faded in, which the next DisplaySlide fades out.
	/// </summary>
	private GameObject oldSlide;

	// Use this for initialization
	void Start ()
	{
		if (!PrefsManager.GetTutorialViewed())
		{
			DisableClosingOption ();
			string eventName = "howToPlayForcedOnUser";
			string result = Analytics.CustomEvent(eventName).ToString();
			if (Debug.isDebugBuild || Logging.IsEnabled)
			{
				Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", eventName, result);
			}
		}
		else
		{
			string eventName = "howToPlayOpenedByUser";
			string result = Analytics.CustomEvent(eventName).ToString();
			if (Debug.isDebugBuild || Logging.IsEnabled)
			{
				Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", eventName, result);
			}
		}


		SpawnSlides ();
		// Markers are built before DisplaySlide because it sets the current marker.
		currentSlideController.SetUpMarkers (slides.Count);
		DisplaySlide (currentSlide);

		slidesSpawned = true;
	}

	private void DisableClosingOption()
	{
		closingButton.SetActive (false);
		// The panel's PopupPanel component is optional; without it only the close button is
		// hidden.
		PopupPanel popPanel = closingPanel.GetComponent<PopupPanel> ();
		if (popPanel != null)
		{
			popPanel.IsActive = false;
			if (Debug.isDebugBuild)
			{
				Debug.Log ("Disabling closing through popup panel");
			}
		}
	}

	private void EnableClosingOption()
	{
		closingButton.SetActive (true);
		PopupPanel popPanel = closingPanel.GetComponent<PopupPanel> ();
		if (popPanel != null)
		{
			popPanel.IsActive = true;
		}
	}

	private void OnEnable()
	{
		if (slidesSpawned)
		{
			currentSlideController.SetCurrentSlide (currentSlide);
		}	
	}

	private void OnApplicationFocus(bool hasFocus)
	{
		// When the app regains focus on the second-to-last slide it advances one slide; with five
		// slides, index 3 moves to 4.
		if (hasFocus && currentSlide == slides.Count-2)
		{
			ArrowClicked (true);
		}
	}

	private void SpawnSlides()
	{
		List<string> paths = SlidePrefabPathsForCurrentPlatform ();

		foreach (string path in paths)
		{
			// Each prefab is loaded from Resources by path and placed under this object in list
			// order, which becomes the slide order.
			GameObject slide = Instantiate (Resources.Load (path, typeof(GameObject)), transform) as GameObject;
			slide.transform.localPosition = Vector2.zero;
			slides.Add (slide);
		}
	}

	public void ArrowClicked(bool wasRight)
	{
		// Right steps forward and left steps back, clamped to the ends; a click at an end
		// redisplays the same slide.
		if (wasRight)
		{
			currentSlide++;
			if (currentSlide >= slides.Count)
			{
				currentSlide = slides.Count - 1;
			}
		}
		else
		{
			currentSlide--;
			if (currentSlide < 0)
			{
				currentSlide = 0;
			}
		}
		DisplaySlide (currentSlide);

		CheckArrowsConditions ();
	}

	private void DisplaySlide(int slideIndex)
	{
		// Nothing is faded out the first time, because there is no previous slide yet.
		if (oldSlide != null)
		{
			StartCoroutine (FadeOutSlide (oldSlide));
		}

		StartCoroutine (FadeInSlide (slides [slideIndex]));
		oldSlide = slides [slideIndex];

		currentSlideController.SetCurrentSlide (slideIndex);
	}

	private IEnumerator FadeOutSlide(GameObject slide)
	{
		yield return null;

		FaderUIImage[] images = slide.GetComponentsInChildren<FaderUIImage> ();
		FaderUITMText[] texts = slide.GetComponentsInChildren<FaderUITMText> ();
		FadingButton[] buttons = slide.GetComponentsInChildren<FadingButton> ();

		if (buttons != null)
		{
			foreach (FadingButton button in buttons)
			{
				// Buttons are switched off at once, while images and texts fade to 0 over 0.5
				// seconds; fade-in uses 1.5 seconds to 1.
				button.SetButtonActive (false);
			}
		}

		if (images != null)
		{
			foreach (FaderUIImage image in images)
			{
				image.FadeOut (0.5f, 0);
			}
		}

		if (texts != null)
		{
			foreach (FaderUITMText text in texts)
			{
				text.FadeOut (0.5f, 0);
			}
		}
	}

	private IEnumerator FadeInSlide(GameObject slide)
	{
		yield return null;

		FaderUIImage[] images = slide.GetComponentsInChildren<FaderUIImage> ();
		FaderUITMText[] texts = slide.GetComponentsInChildren<FaderUITMText> ();
		FadingButton[] buttons = slide.GetComponentsInChildren<FadingButton> ();

		if (buttons != null)
		{
			foreach (FadingButton button in buttons)
			{
				button.SetButtonActive (true);
			}
		}

		if (images != null)
		{
			foreach (FaderUIImage image in images)
			{
				image.FadeIn (1.5f, 1);
			}
		}

		if (texts != null)
		{
			foreach (FaderUITMText text in texts)
			{
				text.FadeIn (1.5f, 1);
			}
		}
	}

	/// <summary>
	/// Arrows are disabled at the ends and enabled elsewhere; with a single slide, both stay
	/// disabled.
	/// </summary>
	private void CheckArrowsConditions()
	{
		if (currentSlide <= 0)
		{
			leftArrow.SetButtonActive (false);
		}
		if (currentSlide >= slides.Count-1)
		{
			rightArrow.SetButtonActive (false);
			// On the last slide, closing is restored only if a game has been started before;
			// otherwise it stays as Start left it.
			if (PrefsManager.GetTotalGamesStartedCount() > 0)
			{
				EnableClosingOption ();
			}
		}

		if (currentSlide > 0)
		{
			leftArrow.SetButtonActive (true);
		}
		if (currentSlide < slides.Count-1)
		{
			rightArrow.SetButtonActive (true);
		}
	}

	private List<string> SlidePrefabPathsForCurrentPlatform()
	{
		List<string> slidePrefabPaths;

		// A single input source selects the phone slides and any other count the tablet ones; both
		// lists end with the same two slides.
		if (AppModel.Instance.NoOfInputSources () == 1)
		{
			slidePrefabPaths = new List<string> ()
			{
				"HowToPlay/PhoneSlide1",
				"HowToPlay/PhoneSlide2",
				"HowToPlay/PhoneSlide3",
				"HowToPlay/ManualSlide",
				"HowToPlay/LastSlide"
			};

		}
		else
		{
			slidePrefabPaths = new List<string> ()
			{
				"HowToPlay/TabletSlide1",
				"HowToPlay/TabletSlide2",
				"HowToPlay/TabletSlide3",
				"HowToPlay/ManualSlide",
				"HowToPlay/LastSlide"
			};
		}

		return slidePrefabPaths;
	}
}
