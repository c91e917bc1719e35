/*
 * A single on-screen pointer image kept inside its parent canvas, with a normal and a precision
 * mode. Awake keeps the first instance as Instance and destroys later copies. Start caches the
 * parent canvas rect, the mode text and its fader, and applies the normal colour and sprite.
 * Update clamps the anchored position to the canvas every frame and copies it into screenPos,
 * which other scripts read. MovePointerTo places the pointer directly, and SwitchPrecisionMode
 * swaps speeds and colour while briefly showing a localized mode label.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using System.Collections;
using TMPro;


public class CustomPointer : MonoBehaviour
{
    [Header ("Normal Options")]
    public float normalControllerSpeed = 850f;
    public float normalTouchSpeed = 1f;

    [Header ("Precision Options")]
    public float preciseControllerSpeed = 180f;
    public float precisionTouchSpeed = .3f;

    [Header ("Apple TV Focus Options")]
    public float focushSwitchTreshold = 0.3f;

    [Header("Sprites")]
    public Sprite normalSprite;
    public Sprite clickSprite;
    public Color normalPointerColor;
    public Color precisePointerColor;

    /// <summary>
    /// FocusableElement reads this to carry the z value along when it moves the pointer.
    /// </summary>
    [HideInInspector]
    public Vector3 screenPos = new Vector3 (1024f, 768f, 10f);

    private RectTransform myCanvasRect;
    private RectTransform myRect;
    private Image myImage;
    private TextMeshProUGUI modeInfoText;
    private FaderUITMText modeInfoFader;

    private float controllerPointerSpeed;
    /// <summary>
    /// -1 means not yet set, so Start applies the normal touch speed only if SwitchPrecisionMode
    /// has not already chosen one.
    /// </summary>
    private float touchSpeed = -1;

    private Vector3 pos;

    public static CustomPointer Instance;

    #region Initial

    void Awake() {
        if (Instance == null) {
            Instance = this;
        } else if (Instance != this) {
            Destroy (gameObject);
        }
    }

    void Start ()
    {
        myCanvasRect = transform.parent.GetComponent<RectTransform> ();
        myRect = GetComponent<RectTransform> ();
        myImage = GetComponent<Image> ();
        modeInfoText = transform.parent.GetComponentInChildren<TextMeshProUGUI> ();
        modeInfoFader = transform.parent.GetComponentInChildren<FaderUITMText> ();

        if (touchSpeed == -1) {
            touchSpeed = normalTouchSpeed;
        }

        controllerPointerSpeed = normalControllerSpeed;

        myImage.color = normalPointerColor;
        myImage.sprite = normalSprite;
    }

    #endregion

    void Update ()
    {
        pos = myRect.anchoredPosition;
        // Example: on a 1920 × 1080 canvas, an anchored position of (2000, −5) becomes (1920, 0).
        pos.x = Mathf.Clamp (pos.x, 0, myCanvasRect.rect.width);
        pos.y = Mathf.Clamp (pos.y, 0, myCanvasRect.rect.height);
        myRect.anchoredPosition = pos;

        screenPos = pos;
    }

    /// <summary>
    /// Nothing is clamped here; the next Update pulls an out-of-range position back inside the
    /// canvas. myRect is fetched on demand because this can run before Start.
    /// </summary>
    public void MovePointerTo(Vector3 newPos) {
        pos = newPos;

        if (myRect == null) {
            myRect = GetComponent<RectTransform> ();
        }
        myRect.anchoredPosition = pos;
        screenPos = pos;
    }

    public void SetPointerVisible(bool setVisible) {
        if (setVisible) {
            if (myImage == null) {
                myImage = GetComponent<Image>();
            }
            myImage.enabled = true;
        }

        if (!setVisible) {
            if (myImage == null) {
                myImage = GetComponent<Image>();
            }
            myImage.enabled = false;
        }
    }


    /// <summary>
    /// The current mode is read from controllerPointerSpeed. Start must have run, because this uses
    /// the cached image, text and fader.
    /// </summary>
    public void SwitchPrecisionMode() {
        if (controllerPointerSpeed == normalControllerSpeed) {
            modeInfoText.text = LanguageManager.Instance.GetTextValue("1_MENU_POINTER_MODE_PRECISION");
            modeInfoText.color = precisePointerColor;
            modeInfoFader.FadeIn(1f, precisePointerColor, 1f);

            StopAllCoroutines();
            // Restarting the timer keeps the label up through rapid toggles, until one second
            // after the last switch.
            StartCoroutine(HidePrecisionInfo());

            myImage.color = precisePointerColor;
            controllerPointerSpeed = preciseControllerSpeed;
            touchSpeed = precisionTouchSpeed;

        } else if (controllerPointerSpeed == preciseControllerSpeed) {
            modeInfoText.text = LanguageManager.Instance.GetTextValue("1_MENU_POINTER_MODE_NORMAL");
            modeInfoText.color = normalPointerColor;
            modeInfoFader.FadeIn(1f, normalPointerColor, 1f);

            StopAllCoroutines();
            StartCoroutine(HidePrecisionInfo());

            myImage.color = normalPointerColor;
            controllerPointerSpeed = normalControllerSpeed;
            touchSpeed = normalTouchSpeed;
        }
    }

    IEnumerator HidePrecisionInfo() {
        yield return new WaitForSeconds(1f);
        modeInfoFader.FadeOut(1f, 0f);
    }
}
