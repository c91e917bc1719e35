/*
 * Copies the HelperTimer's digit texts every frame while active, and shows or hides itself through
 * an animator bool. Activate plays the panic sound even when it cannot show. Disactivate either
 * just hides, or, when permanent, also disables the animator, deactivates every child and stops
 * the copying.
 */
using TMPro;
using UnityEngine;

public class TimeSubtractionDisplay : MonoBehaviour {

    public TextMeshProUGUI frontDigits;
    public TextMeshProUGUI backDigits;

    public AudioClip panicSound;

    Animator myAnimator;
    HelperTimer helperTimer;
    bool isActive;

    #region Intial setup
    void Start () {
        helperTimer = (HelperTimer) FindObjectOfType(typeof(HelperTimer));
        if (helperTimer == null && Debug.isDebugBuild) { Debug.LogError("Cannot find helper timer"); }
        myAnimator = GetComponent<Animator>();
    }
    #endregion

    #region Execution

    void Update () {
        if (isActive)
        {
            frontDigits.text = helperTimer.frontDigits.text;
            backDigits.text = helperTimer.backDigits.text;

        }
    }
    #endregion

    #region Showing & Hiding
    public void Activate()
    {
        // Requires the timer found in Start and an active, enabled animator, so after a permanent
        // Disactivate the display no longer shows.
        if(helperTimer != null && myAnimator.isActiveAndEnabled)
        {
            isActive = true;
            myAnimator.SetBool("show", true);
        }
        SoundManager.Instance.PlaySingle(panicSound, true, 0.6f);
    }

    public void Disactivate(bool immediatelyAndPermanately)
    {
        if(helperTimer != null && !immediatelyAndPermanately)
        {
            myAnimator.SetBool("show", false);
        }
        else if (helperTimer != null && immediatelyAndPermanately)
        {
            myAnimator.SetBool("show", false);
            myAnimator.enabled = false;
            foreach (Transform child in transform) { child.gameObject.SetActive(false); }
            isActive = false;
        }

    }

    /// <summary>
    /// Clears the copying flag, which the non-permanent hide leaves set.
    /// </summary>
    void SetInactive()
    {
        isActive = false;
    }
    #endregion



}
