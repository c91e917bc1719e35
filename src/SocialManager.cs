/*
 * Keeps a single SocialManager alive across scenes: the first instance to run Awake becomes
 * Instance and is kept on load, and any later instance destroys its own GameObject. The
 * authentication and score callbacks only log success or failure, and only in debug builds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialManager : MonoBehaviour {

    public static SocialManager Instance = null;

    /// <summary>
    /// Awake runs before Start, so Instance is set before other scripts' Start methods read it.
    /// </summary>
    void Awake() {
        if(Instance == null) {
            Instance = this;
        } else if(Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start () {

    }

    private void ProcessAuthentication(bool success)
    {
        if (success)
        {
            if (Debug.isDebugBuild) Debug.Log("Social: user authenticated");
        }
        else
        {
            if (Debug.isDebugBuild) Debug.Log("Social: failed to authenticate user");
        }
    }
    public void ReportNewScore(string leaderBoardID, int newScore)
    {

    }
    public void ReportNewTime(string leaderBoardID, float time)
    {

    }
    void ReportNewScoreCallback(bool success)
    {
        if (success)
        {
            if (Debug.isDebugBuild) Debug.Log("Social: new score reported successfully");
        }
        else
        {
            if (Debug.isDebugBuild) Debug.Log("Social: new score faild to report");
        }
    }
    public void ShowHighScores(string leaderboardID)
    {

    }
}
