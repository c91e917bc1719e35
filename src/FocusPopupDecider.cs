/*
 * Only data: one focusable element for a popup opening, and a list for closing.
 */
using UnityEngine;


public class FocusPopupDecider : MonoBehaviour {

    public FocusableElement onOpenPopupFocus;
    public FocusableElement[] onClosePopupFocus;
}
