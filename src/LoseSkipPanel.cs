/*
 * A touch release on this panel skips the LoseEffects sequence and hides the panel; Start sizes
 * its 2D collider to the panel's rect.
 */
using UnityEngine;

public class LoseSkipPanel : MonoBehaviour {

    public LoseEffects loseEffects;

    #region Action
    void OnTouchUp()
    {
        loseEffects.SkipAnimations();
        gameObject.SetActive(false);
    }
    #endregion

    #region Intial setup
    void Start ()
    {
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
