/*
 * Controls a rate-us button that shows only where a store review can be asked for, and can open a
 * rating popup by itself when the scene starts. Start checks that the review system is available,
 * then applies a schedule based on games won, both read from PrefsManager. After an automatic
 * popup it saves the current won count, so the same count won't trigger it again. The app's
 * version state decides which of the two RatingPopup instances opens. On every focus change a
 * coroutine closes any open popup and checks availability again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections;
using UnityEngine.Analytics;

public class RateUsButton : MonoBehaviour 
{
    public RatingPopup rateForRewardPopup;
    public RatingPopup rateWithoutRewardPopup;

    private void Start()
    {
        // The button is deactivated, not just hidden, so it stays off for the rest of this scene.
        if (!ReviewSystemAvailable())
        {
            gameObject.SetActive(false);
        }
        else
        {
            if (ReviewShouldPopUp())
            {
                var desc = "ratingPopupAutoOpened";
                var evtResult = Analytics.CustomEvent(desc).ToString();
                if (Debug.isDebugBuild || Logging.IsEnabled)  Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", desc, evtResult);
                OpenCorrectPopup();
                // Saving the won count here is what keeps ReviewShouldPopUp from returning true
                // again for the same total.
                PrefsManager.SetLastReviewAskWonCount(PrefsManager.GetTotalGamesWonCount());
            }
        }
    }

    private bool ReviewSystemAvailable()
    {
        // A recorded review, or no won games yet, turns the system off on every platform.
        if (PrefsManager.GetReviewGiven() || PrefsManager.GetTotalGamesWonCount() < 1)
        {
            return false;
        }
        
        if (Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.Android 
            || Application.platform == RuntimePlatform.tvOS)
        {
            return true;
        }

        return false;
    }

    private bool ReviewShouldPopUp()
    {
        var totalGames = PrefsManager.GetTotalGamesWonCount();
        var lastPopup = PrefsManager.GetLastReviewAskWonCount();

        if (totalGames == 0)
        {
            return false;
        }

        if (AppModel.Instance.CurrentVersionState() == VersionState.FullUnlocked)
        {
            return false;
        }

        // Example: with lastPopup 1, totals 2 and 3 pass the second test and 4 fails both. Totals
        // 5, 9 and 13 pass the first test unless that same total has already opened a popup.
        if ((((totalGames - 1) % 4 == 0) && (totalGames != lastPopup)) || (totalGames > lastPopup && totalGames < 4))
        {
            return true;
        }

        return false;
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        // hasFocus is ignored, so this runs when focus is lost as well as when it comes back.
        StartCoroutine(BackFromReview());
    }

    private IEnumerator BackFromReview()
    {
        yield return new WaitForEndOfFrame();
        if (rateForRewardPopup.isVisible)
        {
            // Passing false closes the popup without sending the user-close analytics event.
            rateForRewardPopup.ClosePopup(false);
        }

        if (rateWithoutRewardPopup.isVisible)
        {
            rateWithoutRewardPopup.ClosePopup(false);
        }

        // A review recorded while the app was away makes this false, which removes the button.
        if (!ReviewSystemAvailable())
        {
            if (Debug.isDebugBuild) Debug.Log("Switchig off review button, as it should not be available");
            gameObject.SetActive(false);
        }
    }

    // button triggers event
    private void ActionTriggered()
    {
        OpenCorrectPopup();
        var desc = "ratingPopupOpenedByUser";
        var evtResult = Analytics.CustomEvent(desc).ToString();
        if (Debug.isDebugBuild || Logging.IsEnabled)  Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", desc, evtResult);
    }

    private void OpenCorrectPopup()
    {
        // Only FreeNoReview opens the reward popup; every other state, FullUnlocked included,
        // opens the plain one.
        if (AppModel.Instance.CurrentVersionState() == VersionState.FreeNoReview)
        {
            rateForRewardPopup.ShowPopup();

        } else if (AppModel.Instance.CurrentVersionState() == VersionState.FullUnlocked)
        {
            rateWithoutRewardPopup.ShowPopup();
        } else
        {
            rateWithoutRewardPopup.ShowPopup();
        }
    }


}
