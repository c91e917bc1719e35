/*
 * Runs a timed puzzle module. At startup it gives each of three light buttons a colour-cycling
 * sequence taken from the shuffled sequenceOptions, prepares the letter order, and then polls the
 * shared CountDownTimer once a second. As the remaining time crosses each boundary, it draws the
 * next letter and loads that letter's three expected colours for the current stage into
 * currentlyCorrectColors. Buttons report every press and release through ButtonPressed. Once three
 * are held, their colours are compared position by position with the stored list, and the result
 * goes to Module.ResolveDisarm. SetDisarmed shuts the letter and buttons down and stops the
 * polling.
 */
using UnityEngine;

public class ModuleType1 : MonoBehaviour
{
    /// <summary>
    /// The boundaries are compared against CountDownTimer.currentTimeLeft. With the defaults
    /// 240/120/60, a timer at 300 s gives stage 1, and stages 2, 3 and 4 begin when the time left
    /// drops to 240, 120 and 60.
    /// </summary>
    [Tooltip("If TimeTillBoom is above this time, module will be in stage 1. If its below or equal to this time, module will be in stage 2")]
    public int stage2TimeleftBoundry = 240;
    [Tooltip("If TimeTillBoom is above this time, module will be in stage 2. If its below or equal to this time, module will be in stage 3")]
    public int stage3TimeleftBoundry = 120;
    [Tooltip("If TimeTillBoom is above this time, module will be in stage 3. If its below or equal to this time, module will be in stage 4")]
    public int stage4TimeleftBoundry = 60;
    [Tooltip("Three collors for each letter: A,B,C,D,E,F,G for stage 1. Collors for each letter should be separated by : (colon) and within letter colors should be separated by a |")]
    public string stage1CorrectCollors;
    [Tooltip("Three collors for each letter: A,B,C,D,E,F,G for stage 2. Collors for each letter should be separated by : (colon) and within letter colors should be separated by a |")]
    public string stage2CorrectCollors;
    [Tooltip("Three collors for each letter: A,B,C,D,E,F,G for stage 3. Collors for each letter should be separated by : (colon) and within letter colors should be separated by a |")]
    public string stage3CorrectCollors;
    [Tooltip("Three collors for each letter: A,B,C,D,E,F,G for stage 4. Collors for each letter should be separated by : (colon) and within letter colors should be separated by a |")]
    public string stage4CorrectCollors;
    /// <summary>
    /// Only the first three entries after shuffling are used, one per light button. Each is split
    /// on '/' into the colour numbers that button cycles through, for example "0/1/2/3".
    /// </summary>
    [Tooltip("0 - grey, 1 - yellow, 2 - green, 3 - blue. Seqence should have at least one of each color. Numbers in seqence separated by a /")] 
	public string[] sequenceOptions;

    public Type1Button[] lightButtons;
    public Type1Letter myLetter;

    //Privates/hidden------------
    private Module myModule;
    private CountDownTimer timer;
    private DebugInfoPanel infoPanel;

    //Letter
    private int currentLetterIndex;

    //Buttons
    private System.Collections.Generic.List<string> currentlyCorrectColors = new System.Collections.Generic.List<string> { "Y", "Y", "Y"};
    /// <summary>
    /// Counts buttons the player has stopped while armed. Each press adds one, each release
    /// subtracts one, and the answer is checked only when the count reaches exactly three.
    /// </summary>
    private int noOfPressedButtons;

    /// <summary>
    /// Each flag makes its stage fire once; nothing here clears them.
    /// </summary>
    private bool stage1Reached;
    private bool stage2Reached;
    private bool stage3Reached;
    private bool stage4Reached;

    //-------------------------------------------------------------

    void Start()
    {
        myModule = GetComponent<Module>();
        timer = FindObjectOfType<CountDownTimer>();
        infoPanel = FindObjectOfType<DebugInfoPanel>();

        RandomSetup();

        myLetter.SetUpLetterOrder();

        // CheckStage first runs one second after Start and then every second until SetDisarmed
        // cancels it. Before the first stage fires, the expected colours are the initial Y, Y, Y.
        InvokeRepeating("CheckStage", 1, 1);
    }

    void CheckStage()
    {
        // The branches form one else-if chain, so at most one stage starts per tick. Stage 1 fires
        // only if a tick sees more time than stage2TimeleftBoundry; a timer already at or below it
        // skips stage 1. If time jumps from 250 to 100 between ticks, stage 2 starts on one tick
        // and stage 3 on the next.
        if (!stage1Reached && timer.currentTimeLeft > stage2TimeleftBoundry)
        {
            stage1Reached = true;
            // Each stage draws a fresh letter, so the letter and the required colours change
            // together; UnwrapCorrectCollors overwrites the previous stage's expected colours.
            currentLetterIndex = LetterToIndex(myLetter.DrawNextLetter());
            string correctCollors = UnwrapCorrectCollors(stage1CorrectCollors, currentLetterIndex);

            if (Debug.isDebugBuild)
            {
                Debug.Log("Stage 1 reached at " + timer.currentTimeLeft + "s - letter index: " + currentLetterIndex + " correct colors: " + correctCollors);
            }
        }
        else if (!stage2Reached && timer.currentTimeLeft <= stage2TimeleftBoundry)
        {
            stage2Reached = true;
            currentLetterIndex = LetterToIndex(myLetter.DrawNextLetter());
            string correctCollors = UnwrapCorrectCollors(stage2CorrectCollors, currentLetterIndex);

            if (Debug.isDebugBuild)
            {
                Debug.Log("Stage 2 reached at " + timer.currentTimeLeft + "s - letter index: " + currentLetterIndex + " correct colors: " + correctCollors);
            }
        }
        else if (!stage3Reached && timer.currentTimeLeft <= stage3TimeleftBoundry)
        {
            stage3Reached = true;
            currentLetterIndex = LetterToIndex(myLetter.DrawNextLetter());
            string correctCollors = UnwrapCorrectCollors(stage3CorrectCollors, currentLetterIndex);

            if (Debug.isDebugBuild)
            {
                Debug.Log("Stage 3 reached at " + timer.currentTimeLeft + "s - letter index: " + currentLetterIndex + " correct colors: " + correctCollors);
            }
        }
        else if (!stage4Reached && timer.currentTimeLeft <= stage4TimeleftBoundry)
        {
            stage4Reached = true;
            currentLetterIndex = LetterToIndex(myLetter.DrawNextLetter());
            string correctCollors = UnwrapCorrectCollors(stage4CorrectCollors, currentLetterIndex);

            if (Debug.isDebugBuild)
            {
                Debug.Log("Stage 4 reached at " + timer.currentTimeLeft + "s - letter index: " + currentLetterIndex + " correct colors: " + correctCollors);
            }
        }
    }

    //call only at start
    void RandomSetup()
    {
        myModule.exampleIndex = 0; // not used here, always sequences from 0 to no of lights

        // The returned array replaces the serialized one. The loop below needs at least three
        // entries and at least three lightButtons.
        sequenceOptions = MyTools.FYShuffle(sequenceOptions);

        for (int i = 0; i < 3; i++)
        {
            int[] currentSeq = MyTools.ConvertStringArrayToInt(sequenceOptions[i].Split('/'));
            lightButtons[i].SetColorSeqAndStart(currentSeq);
        }
    }

    //--------------------------------STAGE SETUP TOOLS---------------------------------------

    int LetterToIndex(string letter)
    {
        // Any other string, including the "0" Type1Letter returns for an unknown index, maps to 0
        // and so selects letter A's colours.
        switch (letter)
        {
            case "A": return 0;
            case "B": return 1;
            case "C": return 2;
            case "D": return 3;
            case "E": return 4;
            case "F": return 5;
            case "G": return 6;                    
        }
        return 0;
    }

    //content: collorA: colorB: colorC: colorD: colorE: colorF: colorG: 
    //subcontent: colorX: 0, colorX: 1, colorX: 2  indexes  0:1:2--3:4:5--6:7:8--9:10:11--12:13:14--15:16:17--18:19:20
    string UnwrapCorrectCollors(string stagePool, int letterIndex)
    {
        // Throws if the pool has fewer ':'-separated segments than letterIndex + 1. Example: pool
        // "B|R|Y:grey|Y|B" with index 1 gives grey, Y, B.
        string[] allColors = stagePool.Split(':');
        string[] correctColor = allColors[letterIndex].Split('|');

        // The list is cleared and refilled rather than reassigned. The result string reads entries
        // 0–2, so a segment with fewer than three colours throws here.
        currentlyCorrectColors.Clear();
        currentlyCorrectColors.AddRange(correctColor);

        string result = currentlyCorrectColors[0] + "|" + currentlyCorrectColors[1] + "|" + currentlyCorrectColors[2];

        UpdateDebugInfo(result);

        return result;
    }

    //-------------------------------------------------------------
    void UpdateDebugInfo(string textToDisplay)
    {
        // The example is reported as a fixed 0 because RandomSetup always sets it so. When the
        // panel exists, transform.parent must exist too.
        string infoText = name + ", EXAMPLE: always 0" + " / current correct colors: " + textToDisplay;
        if (infoPanel != null)
        {
            infoPanel.UpdateModuleInfo(transform.parent.name, infoText);
        }
    }

    public void ButtonPressed(bool isPressed)
    {
        if (isPressed)
        {
            noOfPressedButtons++;
        }
        else
        {
            noOfPressedButtons--;
        }

        // Only reaching exactly three triggers a check; releasing one button and pressing it again
        // checks again.
        if (noOfPressedButtons == 3)
        {
            if (AssesCorrectButtons())
            {
                myModule.ResolveDisarm(true);
            }
            else
            {
                myModule.ResolveDisarm(false);
            }
        }
    }

    bool AssesCorrectButtons()
    {
        // Comparison is by position: button i must show currentlyCorrectColors[i], so the order of
        // colours within each pool segment matters. The list must hold at least as many entries as
        // there are lightButtons.
        for (int i = 0; i < lightButtons.Length; i++)
        {
            if (lightButtons[i].myPressedColor != currentlyCorrectColors[i])
            {
                return false;
            }            
        }
        return true;
    }

    public void SetDisarmed()
    {
        Type1Letter letter = GetComponentInChildren<Type1Letter>();
        letter.DisableAfterDisarmed();

        foreach (Type1Button button in lightButtons)
        {
            button.DisableAfterDisarmed();
        }

        // Stops only this component's CheckStage polling; each button cancels its own cycling in
        // DisableAfterDisarmed.
        CancelInvoke();
    }
}
