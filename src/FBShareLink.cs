/*
 * When triggered, records a facebookShareClicked analytics event and logs the result in debug
 * builds or when Logging is enabled. It then asks the scene's WinNeewsfeedStory to open its share
 * link, if one exists.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class FBShareLink : MonoBehaviour {

    private void ActionTriggered()
    {
        var analiticsResult = Analytics.CustomEvent("facebookShareClicked");
        if (Debug.isDebugBuild || Logging.IsEnabled)
        {
            Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", "facebookShareClicked", analiticsResult);
        }

        WinNeewsfeedStory wnfs = FindObjectOfType<WinNeewsfeedStory>();
        if(wnfs != null)
        {
            wnfs.OpenShareLink();
        }
        else if(Debug.isDebugBuild)
        {
            Debug.Log("Cannot find WinNeewsFeedStory.cs even tho Share was clicked. That is bad");
        }
    }
}
