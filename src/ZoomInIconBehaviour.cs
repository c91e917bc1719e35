/*
 * Shows or hides a zoom-in icon and its outline animator, either at once or after a short random
 * delay through Invoke. The delayed enable does not show the icon while CameraNavigation reports
 * something hovered, but it still enables the outline.
 */
using UnityEngine;

public class ZoomInIconBehaviour : MonoBehaviour {

    public Animator myAnim;
    public Animator outlineAnim;

    CameraNavigation camNav;

    #region Initial Setup

    void Start () {
        camNav = (CameraNavigation)FindObjectOfType(typeof(CameraNavigation));
	}
    #endregion

    #region Disable icon

    public void DisableIcon(bool atOnce)
    {
        if (atOnce)
        {
            myAnim.SetBool("visible", false);
            outlineAnim.enabled = false;
        }
        else
        {
            // Hides after a random 0.1 to 0.5 seconds; the delayed show uses 0.2 to 1 second.
            Invoke("DisableIconDelayed", Random.Range(0.1f, 0.5f));
        }

    }

    void DisableIconDelayed()
    {
        myAnim.SetBool("visible", false);
        outlineAnim.enabled = false;
        
    }
    #endregion

    #region Enable Icon
    public void EnableIcon(bool atOnce)
    {
        if (atOnce)
        {
            myAnim.SetBool("visible", true);
            outlineAnim.enabled = true;
        }
        else
        {
            Invoke("EnableIconDelayed", Random.Range(0.2f, 1f));
        }
    }

    void EnableIconDelayed()
    {
        if (camNav.currentlyHoveredOver == null)
        {
            myAnim.SetBool("visible", true);
        }

        outlineAnim.enabled = true;
    }
    #endregion
}
