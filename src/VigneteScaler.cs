/*
 * Sets the width of this object's RectTransform to one of two serialized widths, chosen by the
 * screen type that ScreenResolutonChecker reports. The width is applied once on enable and again
 * on every ResolutionChanged event while the object stays enabled. The height in sizeDelta is
 * always kept.
 */
using UnityEngine;

public class VigneteScaler : MonoBehaviour
{
    [SerializeField]
    private float _normalVigneteWidth = 1980f;
    [SerializeField]
    private float _iPhoneXVigneteWidth = 2436f;

    private RectTransform _mainContainerRect;

	private void OnEnable ()
    {
        // Subscribing here and unsubscribing in OnDisable keeps exactly one handler per enabled
        // period.
        ScreenResolutonChecker.Instance.ResolutionChanged += AdjustCanvasMode;

        // Applied immediately, because the event fires only on later changes.
        AdjustCanvasMode(ScreenResolutonChecker.Instance.CurrentResolution);
	}

    private void OnDisable()
    {
        ScreenResolutonChecker.Instance.ResolutionChanged -= AdjustCanvasMode;
    }

    public void AdjustCanvasMode(CameraResolution resolution)
    {
        if (_mainContainerRect == null)
        {
            _mainContainerRect = GetComponent<RectTransform>();
        }

        if (_mainContainerRect == null)
        {
            if (Debug.isDebugBuild)
                Debug.LogError("Cannot find scaling container");
            return;
        }

        // Every screen type other than iPhoneX gets the normal width.
        if (resolution.ScreenType != ScreenType.iPhoneX)
        {
            _mainContainerRect.sizeDelta = new Vector2(_normalVigneteWidth, _mainContainerRect.sizeDelta.y);
        }
        else if (resolution.ScreenType == ScreenType.iPhoneX)
        {
            _mainContainerRect.sizeDelta = new Vector2(_iPhoneXVigneteWidth, _mainContainerRect.sizeDelta.y);
        }
    }
}
