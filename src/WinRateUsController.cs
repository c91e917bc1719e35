/*
 * At start decides whether to open the rate-for-reward popup. It requires that no review was
 * given, at least one game was won and the platform is Android, iPhone or tvOS, then applies the
 * win-count rule. On a pass it sends an analytics event, records the current win count as the last
 * ask and opens the popup in FreeNoReview. On regaining focus with a review recorded, it flags the
 * app state and closes the popup at the end of the frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class WinRateUsController : MonoBehaviour {

    public RatingPopup rateForRewardPopup;

    void Start()
    {
        if (!ReviewSystemAvailable()) return;

        if (ReviewShouldPopUp())
        {
            const string ANALYTICS_EVENT = "ratingPopupAutoOpened";
            AnalyticsResult analyticsResult = Analytics.CustomEvent(ANALYTICS_EVENT);
            if (Debug.isDebugBuild || Logging.IsEnabled)
            {
                Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", ANALYTICS_EVENT, analyticsResult);
            }
            // Recorded before the popup opens, so the same win count never asks twice.
            PrefsManager.SetLastReviewAskWonCount(PrefsManager.GetTotalGamesWonCount());
            OpenCorrectPopup();
        }
    }

    bool ReviewSystemAvailable()
    {
        if (PrefsManager.GetReviewGiven() || PrefsManager.GetTotalGamesWonCount() < 1) return false;
        if ((Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.tvOS)) return true;
        return false;
    }

    bool ReviewShouldPopUp()
    {
        int totalWonCount = PrefsManager.GetTotalGamesWonCount();
        int lastReviewAskWonCount = PrefsManager.GetLastReviewAskWonCount();

        if(totalWonCount == 0) return false;

        if (AppModel.Instance.CurrentVersionState() == VersionState.FullUnlocked) return false;

        // Asks at wins 1, 5, 9 and so on, once per count, and at any new count below 4: with the
        // last ask at 1, wins 2 and 3 ask again, win 4 does not and win 5 does.
        if ((totalWonCount - 1) % 4 == 0 && totalWonCount != lastReviewAskWonCount
            || totalWonCount > lastReviewAskWonCount && totalWonCount < 4) return true;
        return false;
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus && PrefsManager.GetReviewGiven())
        {
            AppState.Instance.reviewJustGiven = true;
            StartCoroutine(CoR_BackFromReview());
        }

    }

    IEnumerator CoR_BackFromReview()
    {
        yield return new WaitForEndOfFrame();
        // ClosePopup(false) runs only if the popup is still visible at the end of the frame.
        if (rateForRewardPopup.isVisible) rateForRewardPopup.ClosePopup(false);
    }

    void OpenCorrectPopup()
    {
        // Only FreeNoReview opens the popup; in other states nothing opens, though the ask was
        // already recorded.
        if(AppModel.Instance.CurrentVersionState() == VersionState.FreeNoReview)
        {
            rateForRewardPopup.ShowPopup();
        }
    }



}
