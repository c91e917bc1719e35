/*
 * A navigation node for remote-style focus, with up, down, left and right neighbours set in the
 * inspector. SetFocused moves CustomPointer.Instance onto the element's screen point and clears
 * isFocused on every other element in the scene. MoveFocusTo passes focus to the first usable
 * neighbour in the given direction. Awake removes this component with Destroy.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;


public class FocusableElement : MonoBehaviour
{
    [Header ("Setup")]
    public bool isFirstFocusOnScene;

    [Header ("Neighbours")]
    public FocusableElement[] myUpNeighbours;
    public FocusableElement[] myDownNeighbours;
    public FocusableElement[] myLeftNeighbours;
    public FocusableElement[] myRightNeighbours;

    public bool isFocused;


    void Awake() {
        Destroy (this);
    }

    void Start ()
    {
        if (isFirstFocusOnScene) {
            StartCoroutine (BounceFocus ());
        }
    }

    public void SetFocused(bool withBounce = false) {
        // if withbounce, we only want the pointer to move to us and "bounce" all over the screen
        // in that case, someone (outside) handles who is focused
        if (withBounce) {
            StartCoroutine (BounceFocus ());
            return;
        }

        // The screen point comes from Camera.main, so the element's world position must be
        // projected by the main camera.
        Vector2 myPos = MyScreenPos ();
        CustomPointer.Instance.MovePointerTo (new Vector3 (myPos.x, myPos.y, CustomPointer.Instance.screenPos.z));

        // The whole scene is scanned on each focus change, so exactly one element ends up with
        // isFocused set.
        FocusableElement[] focusables = FindObjectsOfType<FocusableElement> ();
        foreach (FocusableElement f in focusables) {
            if (f != this) {
                f.isFocused = false;
            } else if (f == this) {
                f.isFocused = true;
            }
        }
    }

    public void MoveFocusTo(GestureDirection gestureDirection) {
        FocusableElement[] neighbhours;

        if (gestureDirection == GestureDirection.Up) {
            neighbhours = myUpNeighbours;
        } else if (gestureDirection == GestureDirection.Down) {
            neighbhours = myDownNeighbours;
        } else if (gestureDirection == GestureDirection.Left) {
            neighbhours = myLeftNeighbours;
        } else if (gestureDirection == GestureDirection.Right) {
            neighbhours = myRightNeighbours;
        } else {
            neighbhours = myUpNeighbours; // set to any
        }

        if (neighbhours != null && neighbhours.Length > 0) {
            for (int i = 0; i < neighbhours.Length; i++) {
                // The first neighbour that exists, is active and enabled, and is on layer 10 wins;
                // if none qualifies, focus stays where it was.
                if (neighbhours[i] != null && neighbhours[i].isActiveAndEnabled && neighbhours [i].gameObject.layer == 10) {
                    neighbhours[i].SetFocused();
                    break;
                }
            }
        }

    }

    private Vector2 MyScreenPos() {
        return Camera.main.WorldToScreenPoint (transform.position);
    }

    /// <summary>
    /// The pointer is sent to the corner (0, 0) first and moved to this element 0.3 s later, so it
    /// visibly travels across the screen.
    /// </summary>
    IEnumerator BounceFocus() {
        CustomPointer.Instance.MovePointerTo (new Vector3 (0,0, CustomPointer.Instance.screenPos.z));
        yield return new WaitForSeconds (0.3f);
        SetFocused();
    }
}
