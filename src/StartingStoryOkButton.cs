/*
 * On ActionTriggered, closes the StartingStory found in the scene at start, then disables its own
 * collider so it cannot trigger again.
 */
using UnityEngine;

public class StartingStoryOkButton : MonoBehaviour {

    StartingStory startingStory;

	#region Initial setup
	void Start () {
        startingStory = (StartingStory) FindObjectOfType(typeof(StartingStory));
	}
    #endregion

    #region Ok button action
    void ActionTriggered()
    {
        startingStory.CloseStartingStory();
        GetComponent<BoxCollider2D>().enabled = false;
    }
    #endregion

}
