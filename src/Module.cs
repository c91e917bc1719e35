/*
 * Tracks whether one bomb module is still armed and turns a pass or fail verdict into delayed
 * feedback. Start marks the module armed, finds the ArmIndicator animator under its parent and the
 * scene's ModulesManager and DistractionEffects, and makes its inner clickables unreachable.
 * ResolveDisarm starts one of two coroutines. On success, the coroutine clears isArmed, plays a
 * sound, messages the components on this object and asks ModulesManager whether the game is won.
 * On failure, it costs timer seconds and stress and counts the fail. TimeToDisarm supplies this
 * module's share of the starting countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class Module : MonoBehaviour
{

    [HideInInspector]
    public bool isArmed;

    [Header("Sounds")]
    public AudioClip disarmSound;
    public AudioClip disarmFailedSound;

    [Tooltip("How much time (in seconds) should be added (or removed) for this module on Apple TV")]
    public int appleTVTimeHandicap;

    [Tooltip("Used only for analitics")]
    public int noOfDisarmFails;

    [Header("Setup and info")]
    [Tooltip("If deseleced the armed button image will be disabled on this module")]
    public int noOfExamples;
    public int exampleIndex;

    private Animator armedIndicatorAnim;
    private ModulesManager modulesManager;
    private DistractionEffects effects;
    private ClickableElement[] internalClickables;
    private bool isCurrentlyDisarming;

    public string moduleName = "undefined";

    [Header("Time for disarming")]
    [Tooltip("How much time (in seconds) should be given for this module in normal and begginer difficulty")]
    public int normalTimeToDisarm = 120;
    [Tooltip("How much time (in seconds) should be given for this module in challange difficulty")]
    public int challangeTimeToDisarm = 70;

    [Tooltip("How much time (in seconds) should be given for this module in expert difficulty")]
    public int expertTimeToDisarm = 45;

    [Header("Feedback parameters")]
    [Tooltip("How much time (in seconds) should there be between submitting an answer and feedback")]
    public float baseDelayTillDisarmFeedback = 0.5f;

    [Tooltip("How much time (in seconds) will be subtracted from the main timer for each time the user makes a mistake during disarmin (eg. wrong wire cut)")]
    public int baseDisarmFailTimePenalty = 10;

    [Tooltip("How much each failed disarm will increase the stress level")]
    public float baseDisarmFailStressPenalty = 0.05f;

    [HideInInspector]
    public bool isRandomlyGenerated = true;

    // Use this for initialization
    void Start()
    {
        isArmed = true;

        // ArmIndicator is looked up under the parent, so the module must sit under a slot that
        // also holds that object.
        armedIndicatorAnim = transform.parent.Find("ArmIndicator").GetComponent<Animator>();
        modulesManager = FindObjectOfType<ModulesManager>();
        effects = FindObjectOfType<DistractionEffects>();

        internalClickables = transform.GetComponentsInChildren<ClickableElement>();
        DisableInternalClickability();
    }


    public void DisableInternalClickability()
    {
        // The children are fetched again on each call, so clickables added after Start are also
        // covered. Layer 2 is Unity's built-in Ignore Raycast layer.
        internalClickables = transform.GetComponentsInChildren<ClickableElement>();
        for (int i = 0; i < internalClickables.Length; i++)
        {
            internalClickables[i].gameObject.layer = 2;
        }
    }    

    public void EnableInternalClickability()
    {
        internalClickables = transform.GetComponentsInChildren<ClickableElement>();
        for (int i = 0; i < internalClickables.Length; i++)
        {
            // Moving them onto layer 9 makes them reachable again; NavButton calls this for the
            // module in its slot.
            internalClickables[i].gameObject.layer = 9;
        }
    }

    public void ResolveDisarm(bool isDisarmed)
    {
        // A success that arrives while a disarm coroutine is already pending is ignored, so the
        // module disarms once. Failures are not filtered, and each one starts its own penalty
        // coroutine.
        if (isDisarmed && !isCurrentlyDisarming)
        {
            StartCoroutine(DisarmModule(baseDelayTillDisarmFeedback));
        }
        else if (!isDisarmed)
        {
            StartCoroutine(DisarmFailed(baseDelayTillDisarmFeedback, baseDisarmFailTimePenalty, baseDisarmFailStressPenalty));
        }
    }

    /// <summary>
    /// Same branching as the other overload, but the caller supplies the delay, time penalty and
    /// stress penalty in place of the inspector defaults.
    /// </summary>
    public void ResolveDisarm(bool isDisarmed, float customDelayTillFeedback, int customFailPenalty, float customStressPenalty)
    {
        if (isDisarmed && !isCurrentlyDisarming)
        {
            StartCoroutine(DisarmModule(customDelayTillFeedback));
        }
        else if (!isDisarmed)
        {
            StartCoroutine(DisarmFailed(customDelayTillFeedback, customFailPenalty, customStressPenalty));
        }
    }

    IEnumerator DisarmModule(float delay)
    {
        // Set before the wait so that repeated successes during the delay do not start a second
        // disarm.
        isCurrentlyDisarming = true;

        yield return new WaitForSeconds(delay);

        isArmed = false;
        armedIndicatorAnim.SetTrigger("armOff");
        SoundManager.Instance.PlayRandomizedSfx(disarmSound, 0.9f, 1.1f, false, 1.2f);
        // Other components on this module object may react to SetDisarmed; if none has a receiver,
        // nothing happens.
        gameObject.SendMessage("SetDisarmed", SendMessageOptions.DontRequireReceiver);
        // isArmed must already be false here, because the manager counts disarmed modules by
        // reading it.
        modulesManager.CheckForEndGameConditions();
        effects.AdjustStress(false, 0);
    }

    IEnumerator DisarmFailed(float delayTillFeedback, int timePenalty, float stressPenalty)
    {
        yield return new WaitForSeconds(delayTillFeedback);

        armedIndicatorAnim.SetTrigger("disarmFail");
        SoundManager.Instance.PlayRandomizedSfx(disarmFailedSound, 0.9f, 1.1f, false, 0.8f);
        modulesManager.SubtractTimeFromTimer(timePenalty);
        effects.AdjustStress(true, stressPenalty);

        // Incremented for the per-module analytics event sent at game end.
        noOfDisarmFails++;
    }

    public int TimeToDisarm()
    {
        int toReturn = 0;
        if (AppState.Instance.currentTimeDifficulty == TimeDifficulty.Normal) //normal or beginner
        {
            toReturn = normalTimeToDisarm;
        }
        else if (AppState.Instance.currentTimeDifficulty == TimeDifficulty.Challenge) //challange
        {
            toReturn = challangeTimeToDisarm;
        }
        else if (AppState.Instance.currentTimeDifficulty == TimeDifficulty.Expert) //expert
        {
            toReturn = expertTimeToDisarm;
        }
        else
        {
            // Any difficulty value other than the three above falls back to the normal time.
            toReturn = normalTimeToDisarm;
        }

        return toReturn;
    }
}
