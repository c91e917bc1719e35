/*
 * Runs the intro screen for a round. Start draws a random venue for the current difficulty and
 * stores it in AppState. It then sets translation keys for the description, message and evacuation
 * status, sets up the civilian counter and starts the venue ambience. ShowTextsWithDelay fades the
 * elements in on a schedule that begins at the menu background's next weak tick. SkipAnimations
 * jumps to the final state, and CloseStartingStory fades everything out and hands over to the
 * overlay 1.1 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartingStory : MonoBehaviour {

    public bool showInEditor;

    public OverlayBehaviour overlay;
    public CivilianCasulties civCounter;

    public TranslateText drTiNTsText;
    public TranslateText venueDescription;
    public TranslateText evacStatus;

    public Animator drTiNTsMessageAnim;

    public AudioClip phoneVibration;

    public GameObject skipPanel;

    [Header("Elements to fade in")]
    public FaderUIImage background;
    public FaderUIImage phoneImage;
    public FaderUIImage messageCloud;
    public FaderUITMText mainVenueDescription;
    public FaderUITMText evacuationStatus;
    public FaderUITMText drTiNTsMessageFader;
    public FaderUITMText killedLabel;
    public FadingButton okButton;

    [Header("Intervals")]
    public float[] intervals;

    #region Venues
    /// <summary>
    /// Arguments are: name, difficulty, minimum and maximum starting civilians, whether evacuation
    /// is possible, evacuation rate, minimum ending civilians, then the win and lose image names.
    /// The name also builds the localization keys and the ambience resource path.
    /// </summary>
    List<Venue> venues = new List<Venue>
    {
        new Venue("SMALL_MALL",         TimeDifficulty.Normal,  100,    300,    true, 3, 19, "foto_win_shop", "foto_expl_buildings"),
        new Venue("SMALL_SHIP",         TimeDifficulty.Normal,  20,     50,     false, 0, 0, "foto_win_ferry", "foto_expl_ship"),
        new Venue("NORMAL_HOSPITAL",    TimeDifficulty.Normal,  300,    500,    true, 3, 43, "foto_win_hospital", "foto_expl_buildings"),
        new Venue("NORMAL_TRAIN",       TimeDifficulty.Normal,  300,    1000,   false, 0, 0, "foto_win_train", "foto_expl_train-plane"),
        new Venue("SMALL_AIRPLANE",     TimeDifficulty.Normal,  2,      14,     false, 0, 0, "foto_win_airplane", "foto_expl_train-plane"),
        new Venue("NORMAL_MALL",        TimeDifficulty.Challenge, 1500, 4000,   true, 11, 157, "foto_win_shop_big", "foto_expl_buildings"),
        new Venue("BIG_SHIP",           TimeDifficulty.Challenge, 1000, 2500,   false, 0, 0, "foto_win_ship", "foto_expl_ship"),
        new Venue("SMALL_STADIUM",      TimeDifficulty.Challenge, 2800, 6200,   true, 9, 321, "foto_win_stadium", "foto_expl_buildings"),
        new Venue("BIG_STADIUM",        TimeDifficulty.Expert,    38000,100000, true, 57, 2159, "foto_win_stadium_big", "foto_expl_buildings"),
        new Venue("HUGE_SHIP",          TimeDifficulty.Expert,    3000 , 6300,  false, 0, 0, "foto_win_ship_big", "foto_expl_ship"),
    };
    #endregion

    /// <summary>
    /// Lets SkipAnimations avoid a second vibration sound if the sequence already played it.
    /// </summary>
    bool vibrationSoundWasPlayed = false;

    #region Intial setup
    void Start()
    {
        // Must run first, because every line below reads the venue back from AppState.
        AppState.Instance.currentVenue = DrawVenue();

        venueDescription.rootKey = AppState.Instance.currentVenue.VenueStartingDescriptionKey;
        drTiNTsText.rootKey = AppState.Instance.currentVenue.VenueTiNTMessageKey;

        if(AppState.Instance.currentVenue.EvacuationAllowed) {evacStatus.rootKey = "2_STARTING_STORY_EVACUATION_UNDER_WAY";}
        else { evacStatus.rootKey = "2_STARTING_STORY_EVACUATION_IMPOSSIBLE"; }

        drTiNTsText.Translate();
        venueDescription.Translate();
        evacStatus.Translate();
        civCounter.CivilianSetup(AppState.Instance.currentVenue);
        

        // Loaded from Resources under the venue's name.
        AudioClip venueAmbience = Resources.Load("VenueAmbience/" + AppState.Instance.currentVenue.VenueName, typeof(AudioClip)) as AudioClip;
        SoundManager.Instance.PlaySingle(venueAmbience, true, 0.2f);

        StartCoroutine(ShowTextsWithDelay());
    }
    #endregion

    #region Points of appearing
    IEnumerator ShowTextsWithDelay()
    {
        // wait until the next weak pulse
        yield return new WaitForSeconds(MenuBackgroundTicks.Instance.TimeToNearestWeakTick());

        // Wait and fade in venue info
        yield return new WaitForSeconds(intervals[0]);
        mainVenueDescription.FadeIn(2, 1);

        // wait and play vibration sound
        yield return new WaitForSeconds(intervals[1]);
        SoundManager.Instance.PlayRandomizedSfx(phoneVibration, 0.9f, 1.2f, true, 0.5f);
        vibrationSoundWasPlayed = true;

        // Wait and fade in the phone image
        yield return new WaitForSeconds(intervals[2]);
        phoneImage.FadeIn(1, 1);

        yield return new WaitForSeconds(intervals[3]);
        drTiNTsMessageAnim.SetTrigger("show");


        yield return new WaitForSeconds(intervals[4]);
        killedLabel.FadeIn(2, 1);

        yield return new WaitForSeconds(intervals[5]);
        evacuationStatus.FadeIn(2, 1);

        yield return new WaitForSeconds(intervals[6]);
        okButton.SetButtonActive(true);
        // The skip panel is hidden once the sequence completes, since nothing is left to skip.
        skipPanel.gameObject.SetActive(false);
    }
    #endregion

    #region Skip animations
    public void SkipAnimations()
    {
        skipPanel.gameObject.SetActive(false);
        StopAllCoroutines();
        // Reissues every fade and the message trigger however far the sequence got; only the
        // vibration sound is guarded by a flag.
        mainVenueDescription.FadeIn(2, 1);
        phoneImage.FadeIn(1, 1);
        drTiNTsMessageAnim.SetTrigger("show");
        if (!vibrationSoundWasPlayed)
        {
            SoundManager.Instance.PlayRandomizedSfx(phoneVibration, 0.9f, 1.2f, true, 0.5f);
        }

        evacuationStatus.FadeIn(2, 1);
        killedLabel.FadeIn(2, 1);

        okButton.SetButtonActive(true);
    }
    #endregion

    #region On Ok Button
    public void CloseStartingStory()
    {
        StopAllCoroutines();
        background.FadeOut(2, 0);
        mainVenueDescription.FadeOut(1, 0);
        phoneImage.FadeOut(0.5f, 0);
        drTiNTsMessageFader.FadeOut(1, 0);
        messageCloud.FadeOut(1.2f,0);
        evacuationStatus.FadeOut(1, 0);
        killedLabel.FadeOut(1, 0);
        okButton.SetButtonActive(false);
        // Called by name after 1.1 seconds, giving the fade-outs time to run before
        // FinalizeStartingStory.
        Invoke("ClosingAnimationEnd", 1.1f);
    }
    void ClosingAnimationEnd()
    {
        overlay.FinalizeStartingStory();
    }
    #endregion

    #region Sampling venues
    Venue DrawVenue()
    {
        // Filters on AppState's current difficulty; this table holds 5 Normal, 3 Challenge and 2
        // Expert venues.
        List<Venue> possibleVenues = venues.FindAll(x => x.VenueDifficulty == AppState.Instance.currentTimeDifficulty);

        if(possibleVenues.Count == 0 && Debug.isDebugBuild)
        {
            Debug.LogError("No venues at this difficulty found!");
        }

        // Integer Random.Range excludes the upper bound, so every candidate is equally likely; for
        // Expert the index is 0 or 1.
        return possibleVenues[Random.Range(0, possibleVenues.Count)];
    }
    #endregion

}
