/*
 * A touch release skips the StartingStory intro sequence; Start sizes this object's 2D collider to
 * its rect so the whole panel catches touches.
 */
using UnityEngine;

public class StartingStoryPanel : MonoBehaviour {

    public StartingStory startingStory;

    #region Actions

    void OnTouchUp()
    {
        startingStory.SkipAnimations();
    }
    #endregion

    #region Intial setup
    void Start () {
        AdjustBoxCollider();
    }

    void AdjustBoxCollider()
    {
        BoxCollider2D boxCol = GetComponent<BoxCollider2D>();
        RectTransform rectTransform = GetComponent<RectTransform>();

        boxCol.size = new Vector2(rectTransform.rect.width, rectTransform.rect.height);
    }

    #endregion
}
