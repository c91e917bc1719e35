/*
 * Drives one light button of the timed module. Its body cycles through a given sequence of colour
 * numbers on a repeating invoke, and stopping it freezes the colour. While the module is armed,
 * the frozen colour is recorded as a name and reported to ModuleType1; releasing clears it and
 * resumes cycling. With one input source a tap toggles between running and stopped. With five or
 * more, the button stays stopped only while a touch is held.
 */
using UnityEngine;

public class Type1Button : MonoBehaviour
{
    [Header("Setup")]
    public float colorChangeIntervalMin = 0.3f;
    public float colorChangeIntervalMax = 0.8f;

    [Header("Reference")]
    public SpriteRenderer myBody;

    [Header("States and materials")]
    public Sprite[] buttonStates;

    [Header("Sounds")]
    public AudioClip seqenceStopSound;
    public AudioClip seqenceStartSound;
    public AudioClip pressSound;
    
    private ModuleType1 module1;
    private Module myModule;

    private int currentColorNumber;
    private int[] colorSequence;
    private int currentSeqenceIndex;
    [HideInInspector] public string myPressedColor = string.Empty;

    /// <summary>
    /// Drawn once between the min and max, then reused on every restart, because it is only redrawn
    /// while zero or below.
    /// </summary>
    private float colorChangeInterval;

    private bool isHeld;
    private bool isStoped;
    //-------------------------------------

    void Start()
    {
        module1 = transform.parent.GetComponent<ModuleType1>();
        myModule = transform.parent.GetComponent<Module>();
    }

    void StartSequence()
    {
        if (colorChangeInterval <= 0)
        {
            colorChangeInterval = Random.Range(colorChangeIntervalMin, colorChangeIntervalMax);
        }

        // The first colour change comes 0.1 s after each start; CancelInvoke in the press, release
        // and disarm paths stops the repetition.
        InvokeRepeating("NextColor", 0.1f, colorChangeInterval);
    }

    void NextColor()
    {
        if (!isStoped)
        {
            // The index wraps to 0 after the last entry, so sequence 0/1/2/3 shows 0, 1, 2, 3, 0
            // and so on. An empty sequence throws here.
            currentColorNumber = colorSequence[currentSeqenceIndex];
            ApplyProperSprite();

            currentSeqenceIndex++;
            if (currentSeqenceIndex >= colorSequence.Length)
            {
                currentSeqenceIndex = 0;
            }
        }
    }

    public void SetColorSeqAndStart(int[] sequence)
    {
        colorSequence = sequence;
        StartSequence();
    }

    void SetButtonPressed()
    {
        // Cycling stops before the sprite is applied, so the recorded colour is the one on display
        // at the press.
        CancelInvoke();
        isStoped = true;
        ApplyProperSprite();

        if (myModule.isArmed)
        {
            myPressedColor = DetermineCurrentColorName();
            module1.ButtonPressed(isStoped);
            SoundManager.Instance.PlayRandomizedSfx(seqenceStopSound, 0.8f, 1.2f, true, 1);
        }
        else
        {
            SoundManager.Instance.PlayRandomizedSfx(pressSound, 0.8f, 1f, true, 1);
        }     
    }

    void SetButtonDepressed()
    {
        CancelInvoke();
        isStoped = false;
        ApplyProperSprite();

        // While disarmed, releasing does not restart the cycling.
        if (myModule.isArmed)
        {
            myPressedColor = string.Empty;
            module1.ButtonPressed(isStoped);
            SoundManager.Instance.PlaySingle(seqenceStartSound, true, 1);
            StartSequence();
        }
        else
        {
            SoundManager.Instance.PlayRandomizedSfx(pressSound, 1.1f, 1.3f, true, 1);
        }
    }

    string DetermineCurrentColorName()
    {
        // These names are what ModuleType1 compares against its colour pools; numbers outside 0–3
        // give string.Empty.
        if (currentColorNumber == 0)
        {
            return "grey";
        }
        if (currentColorNumber == 1)
        {
            return "B";
        }
        if (currentColorNumber == 2)
        {
            return "R";
        }
        if (currentColorNumber == 3)
        {
            return "Y";
        }
        return string.Empty;
    }

    void ApplyProperSprite()
    {
        // buttonStates holds running sprites at 0–3 and stopped sprites at 4–7, so colour 2 shows
        // buttonStates[2] while cycling and buttonStates[6] when stopped. Grey stays on the
        // Default layer at order 3; other colours move to Foreground at -2.
        if (!isStoped)
        {
            if (currentColorNumber == 0)
            {
                myBody.sprite = buttonStates[0];
                myBody.sortingLayerName = "Default";
                myBody.sortingOrder = 3;
            }
            else
            {
                myBody.sprite = buttonStates[currentColorNumber];
                myBody.sortingLayerName = "Foreground";
                myBody.sortingOrder = -2;
            }
        }
        else if (isStoped)
        {
            if (currentColorNumber == 0)
            {
                myBody.sprite = buttonStates[4];
                myBody.sortingLayerName = "Default";
                myBody.sortingOrder = 3;
            }
            else
            {
                myBody.sprite = buttonStates[currentColorNumber + 4];
                myBody.sortingLayerName = "Foreground";
                myBody.sortingOrder = -2;
            }
        }      
    } 

// Touch----------------------------------------------------------------------

    void OnTouchDown()
    {
        if (AppModel.Instance.NoOfInputSources() == 1)
        {
            if (!isStoped)
            {
                SetButtonPressed();
            }
            else if (isStoped)
            {
                SetButtonDepressed();
            }
        }
    }

    void Update()
    {
        // In hold mode, isHeld is cleared each Update and set again by OnTouchStay. LateUpdate
        // therefore sees it true only if a touch stay arrived after that frame's Update, and then
        // presses or releases to match.
        if (AppModel.Instance.NoOfInputSources() >= 5)
        {
            isHeld = false;
        }
    }

    void OnTouchStay()
    {
        if (AppModel.Instance.NoOfInputSources() >= 5)
        {
            isHeld = true;
        }
    }

    void LateUpdate()
    {
        if (AppModel.Instance.NoOfInputSources() >= 5)
        {
            if (isHeld && !isStoped)
            {
                SetButtonPressed();
            }
            else if (!isHeld && isStoped)
            {
                SetButtonDepressed();
            }
        }
    }

//-----------------------------------------------------------------

    public void DisableAfterDisarmed()
    {
        // Stops cycling and returns to the running grey look.
        CancelInvoke();
        myBody.sprite = buttonStates[0];
        myBody.sortingLayerName = "Default";
        myBody.sortingOrder = 3;
        currentColorNumber = 0;
        isStoped = false;
    }
}
