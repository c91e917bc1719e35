/*
 * Acts as a touchable backdrop: on touch-up, while active, it asks the controlled popup to close
 * and hides the overlay's quit dialog. Start caches the scene's overlay and sizes the 2D collider
 * to the panel's rect.
 */
using UnityEngine;

public class PopupPanel : MonoBehaviour
{
    public GameObject controlledPopup;

    private OverlayBehaviour overlay;

    [SerializeField]
    private bool _isActive = true;

    public bool IsActive
    {
        set
        {
            _isActive = value;
        }

        get
        {
            return _isActive;
        }
    }

    void OnTouchUp()
    {
        if (Debug.isDebugBuild)
            Debug.Log("Popup Closing Panel is active: " + _isActive);

        if (_isActive)
        {
            if (controlledPopup != null)
            {
                // Calls ClosePopup by name on the popup's components, passing true.
                controlledPopup.SendMessage("ClosePopup", true);
            }
            if (overlay != null)
            {
                overlay.DisableQuitDialog();
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        overlay = FindObjectOfType<OverlayBehaviour>();
        AdjustBoxCollider();
    }

    void AdjustBoxCollider()
    {
        BoxCollider2D coll = gameObject.GetComponent<BoxCollider2D>();
        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();

        // Sized once in Start; later rect changes leave the collider unchanged.
        coll.size = new Vector2(rectTransform.rect.width, rectTransform.rect.height);

    }

}
