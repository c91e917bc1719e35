/*
 * Builds the bomb and runs its winning end. Start fills every slot in moduleSlots with a module,
 * taken either from freshly pulled random definitions or from AppState's custom list. It sums each
 * module's TimeToDisarm into timeTillBoom and hands that total to the CountDownTimer. Modules
 * report back through SubtractTimeFromTimer on failures and CheckForEndGameConditions on success.
 * Once no slot holds an armed module, the win coroutine stops input and timers, records stats and
 * analytics, plays the win sequence and waits for SetWinAnimFinished before loading the win scene.
 * SendAnaliticsOnGameEnd is shared with OverlayBehaviour for the losing path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class ModulesManager : MonoBehaviour {

    public LevelManager levelManager;
    public Transform[] moduleSlots;
    public AudioClip winnerMusic;

    private CountDownTimer mainTimer;
    private TimeSubtractionDisplay subtracitonDisplay;
    private List<ModuleDeffinition> modulesToSpawn;
    /// <summary>
    /// When true, GenerateRandomModule keeps a module already placed in a slot and only counts its
    /// time; both generation paths reset it to false afterwards.
    /// </summary>
    private bool generateDebugOnStart = false;

    /// <summary>
    /// Running sum of seconds across all spawned modules; it becomes the starting countdown.
    /// </summary>
    private int timeTillBoom;
    private int[] prefabIndexes;
    private OverlayBehaviour overlayBehaviour;
    private bool WinAnimFinished = false;

    // Use this for initialization
    void Start () {

        mainTimer = FindObjectOfType<CountDownTimer>();
        subtracitonDisplay = FindObjectOfType<TimeSubtractionDisplay>();

        if (!AppState.Instance.useCustomModules)
        {
            GenerateAllRandomModules();
        }
        else
        {
            GenerateModulesFromList(AppState.Instance.customModulesList);
        }

        overlayBehaviour = FindObjectOfType<OverlayBehaviour>();
    }

    private void GenerateAllRandomModules()
    {
        // Must run first: it zeroes the time sum and pulls one definition per slot, which
        // GenerateRandomModule indexes by slot.
        ResetSituation();

        for (int i = 0; i < moduleSlots.Length; i++)
        {
            GenerateRandomModule(i);
        }

        // Called only after all slots are filled so the timer gets the full sum; for example,
        // three modules at 120 s each on Normal start it at 360 s.
        SetStartingTimer();

        generateDebugOnStart = false;
    }

    private void GenerateModulesFromList(List<ModuleDeffinition> customList)
    {
        ResetSituation();

        for (int i = 0; i < moduleSlots.Length; i++)
        {
            // customList must have at least as many entries as there are slots, and entry i goes
            // to slot i. ResetSituation still pulls random definitions, but only its time reset is
            // used on this path.
            GameObject modulePrefab = Resources.Load(customList[i].LoadPath, typeof(GameObject)) as GameObject;
            GenerateDebugModule(i, modulePrefab);
        }

        SetStartingTimer();

        generateDebugOnStart = false;
    }

    public void ResetSituation()
    {
        timeTillBoom = 0;

        modulesToSpawn = ModuleDefinitions.PullModulesForSlots(moduleSlots.Length);
    }

    public void GenerateRandomModule(int slotIndex)
    {
        Module existingModule = moduleSlots[slotIndex].GetComponentInChildren<Module>();
        if (generateDebugOnStart && existingModule != null)
        {
            timeTillBoom += existingModule.TimeToDisarm();
        }
        else {
            if(existingModule != null)
                Destroy(existingModule.gameObject);

            // modulesToSpawn must already have been filled by ResetSituation, with an entry for
            // every slot index.
            GameObject moduleGO = Instantiate(Resources.Load(modulesToSpawn[slotIndex].LoadPath, typeof(GameObject))) as GameObject;
            // Assigning transform.parent keeps the world pose, so the local position and scale are
            // reset to seat the module at the slot's origin at unit scale.
            moduleGO.transform.parent = moduleSlots[slotIndex];
            moduleGO.transform.localPosition = Vector3.zero;
            moduleGO.transform.localScale = Vector3.one;

            // TimeToDisarm reads the current time difficulty from AppState, so the sum depends on
            // that setting.
            timeTillBoom += moduleGO.GetComponent<Module>().TimeToDisarm();
        }
    }

    public void GenerateDebugModule(int slotIndex, GameObject prefab)
    {
        Module existingModule = moduleSlots[slotIndex].GetComponentInChildren<Module>();

        // Any module already in the slot is removed so the slot ends up holding only the new one.
        if (existingModule != null)
            Destroy(existingModule.gameObject);

        GameObject moduleGO = Instantiate<GameObject>(prefab);
        moduleGO.transform.parent = moduleSlots[slotIndex];
        moduleGO.transform.localPosition = Vector3.zero;
        moduleGO.transform.localScale = Vector3.one;

        Module moduleComp = moduleGO.GetComponent<Module>();
        moduleComp.isRandomlyGenerated = true;

        timeTillBoom += moduleGO.GetComponent<Module>().TimeToDisarm();
    }

    public void SetStartingTimer()
    {
        // Receives the total seconds gathered by the generation methods.
        mainTimer.SetUpTimer(timeTillBoom);
    }

    public void SubtractTimeFromTimer(int secondsToSubtract)
    {
        // Called by Module on each failed disarm with that module's penalty in seconds.
        mainTimer.SubtractTimeOnFail(secondsToSubtract);
    }

    public void CheckForEndGameConditions()
    {
        // Counts the slots whose module is no longer armed; every slot is expected to contain a
        // Module.
        int tmpDisarmedModules = 0;
        foreach (Transform t in moduleSlots)
        {
            if (!t.GetComponentInChildren<Module>().isArmed)
            {
                tmpDisarmedModules++;
            }
        }

        if(Debug.isDebugBuild)
            Debug.Log("Number of disarmed modules: " + tmpDisarmedModules);

        // With five slots, a fourth disarm gives 4 < 5 and only zooms the camera out after 1.2 s;
        // the fifth gives 5 and ends the game as won.
        if (tmpDisarmedModules >= moduleSlots.Length)
        {
            BombDefused();
        }
        else
        {
            overlayBehaviour.ZoomOut(1.2f);
        }
    }

    public void BombDefused()
    {
        StartCoroutine(EndGameToWin());
    }

    public void SetWinAnimFinished()
    {
        WinAnimFinished = true;
    }

    private IEnumerator EndGameToWin()
    {
        // Raycasting stops on every TouchInput2D first, so no further taps reach modules or
        // buttons during the win sequence.
        var touchScripts = FindObjectsOfType<TouchInput2D>();
        foreach (TouchInput2D t in touchScripts)
        {
            t.StopRaycasting();
        }

        mainTimer.StopTimer();

        // Stores the best manual's version as the last downloaded one only when none is stored yet
        // (-1) and a best manual with a known version exists.
        if (PrefsManager.GetLastDownloadedManualVersion() == -1 && AppState.Instance.BestManual != null && AppState.Instance.BestManual.CurrentVersion != -1)
        {
            PrefsManager.SetLastDownloadedManualVersion(AppState.Instance.BestManual.CurrentVersion);
        }

        DefuseTimer timer = FindObjectOfType<DefuseTimer>();
        if (timer != null)
        {
            timer.StopTimerAndRecordScore();
        }
        else
        {
            if (Debug.isDebugBuild)
                Debug.Log("Defuse Timer script or object not found. Cannot stop timer");
        }
        //---------------------------------

        //Save to app State the current time to spare
        AppState.Instance.timeToSpare = mainTimer.currentTimeLeft;

        // On a win, the full starting civilian count is recorded as saved. This value and
        // timeToSpare must be set before the analytics call below, which reads both from AppState.
        AppState.Instance.savedOrKilledCivilians = (int)FindObjectOfType<CivilianCasulties>().startingCivilians;

        // The lifetime win count and saved-civilian total are persisted through PrefsManager by
        // reading the stored value and writing it back increased.
        int previousWonCount = PrefsManager.GetTotalGamesWonCount();
        PrefsManager.SetTotalGamesWonCount(previousWonCount + 1);

        if (Debug.isDebugBuild)
            Debug.Log("New total won count set to: " + PrefsManager.GetTotalGamesWonCount().ToString());

        //Saved civilians;
        int tempSavedCiv = PrefsManager.GetTotalSavedCivilians();
        PrefsManager.SetTotalSavedCivilians(AppState.Instance.savedOrKilledCivilians + tempSavedCiv);

        //Send analytics
        SendAnaliticsOnGameEnd(true);

        //HERE END ANIM PLAY
        yield return new WaitForEndOfFrame();
        // From here the coroutine only drives visuals: it hides the time-subtraction display,
        // zooms onto the timer's nav button, plays music, switches the timer off and fades in.
        subtracitonDisplay.Disactivate(true);
        yield return new WaitForSeconds(1f);
        CameraNavigation cn = FindObjectOfType<CameraNavigation>();
        // The zoom reuses the TimerNavButton's own target size and flashlight angles, with the
        // helper timer left off.
        NavButton tnb = GameObject.Find("TimerNavButton").GetComponent<NavButton>();
        cn.ZoomInTo(tnb.gameObject, tnb.targetCamOrthoSize, tnb.mainFlashlightTargetAngle, tnb.coverFlashlightTargetAngle, false);

        SoundManager.Instance.PlaySingle(winnerMusic, true, 1.0f);

        yield return new WaitForSeconds(3f);
        mainTimer.SwitchOff();
        yield return new WaitForSeconds(1f);

        Animator winFadePanel = GameObject.Find("WinFadePanel").GetComponent<Animator>();
        // The trigger is skipped when the found object has no Animator.
        if (winFadePanel != null)
        {
            winFadePanel.SetTrigger("fadeIn");
        }


        // Yields each frame until SetWinAnimFinished is called; the win scene loads only after
        // that.
        while (!WinAnimFinished)
        {
            yield return null;
        }


        LevelManager.Instance.LoadLevel("03a_Win");

        //restore screen sleep timeout
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    /// <summary>
    /// Sends Unity Analytics custom events. On a win it sends bombDisarmed with difficulty, ranked
    /// flag, module count and time to spare, then civiliansSaved and a gameEnded of type disarmed.
    /// On a loss it sends bombExploded without time to spare, then civiliansLost and a gameEnded of
    /// type exploded. Both paths then send one event per slot, named by that module's moduleName.
    /// Callers must set AppState.savedOrKilledCivilians first.
    /// </summary>
    public void SendAnaliticsOnGameEnd(bool wasDisarmed)
    {
        if (wasDisarmed)
        {
            //bombDisarmed
            IDictionary<string, object> bombDisarmedData = new Dictionary<string, object>();
            bombDisarmedData.Add("moduleDifficulty", AppState.Instance.currentModuleDifficulty.ToString());
            bombDisarmedData.Add("timeDifficulty", AppState.Instance.currentTimeDifficulty.ToString());
            bombDisarmedData.Add("wasRanked", AppState.Instance.isRankedGame);
            bombDisarmedData.Add("noOfModules", moduleSlots.Length);
            bombDisarmedData.Add("timeToSpare", AppState.Instance.timeToSpare);

            string eventName = "bombDisarmed";
            // CustomEvent returns an AnalyticsResult whose name is only logged; the result does
            // not change the flow.
            string eventResult = Analytics.CustomEvent(eventName, bombDisarmedData).ToString();

            if (Debug.isDebugBuild || Logging.IsEnabled)
                Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", eventName, eventResult);

            //civiliansSaved
            IDictionary<string, object> savedCivData = new Dictionary<string, object>();
            savedCivData.Add("saved", AppState.Instance.savedOrKilledCivilians);

            eventName = "civiliansSaved";
            eventResult = Analytics.CustomEvent(eventName, savedCivData).ToString();

            if (Debug.isDebugBuild || Logging.IsEnabled)
                Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", eventName, eventResult);

            //Game ended
            IDictionary<string, object> endTypeDisarmedData = new Dictionary<string, object>();
            endTypeDisarmedData.Add("endType", "disarmed");

            eventName = "gameEnded";
            eventResult = Analytics.CustomEvent(eventName, endTypeDisarmedData).ToString();

            if (Debug.isDebugBuild || Logging.IsEnabled)
                Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", eventName, eventResult);
        }
        else if (!wasDisarmed)
        {
            //bombExploded
            IDictionary<string, object> bombExplodedData = new Dictionary<string, object>();
            bombExplodedData.Add("moduleDifficulty", AppState.Instance.currentModuleDifficulty.ToString());
            bombExplodedData.Add("timeDifficulty", AppState.Instance.currentTimeDifficulty.ToString());
            bombExplodedData.Add("wasRanked", AppState.Instance.isRankedGame);
            bombExplodedData.Add("noOfModules", moduleSlots.Length);

            string eventName = "bombExploded";
            string eventResult = Analytics.CustomEvent(eventName, bombExplodedData).ToString();

            if (Debug.isDebugBuild || Logging.IsEnabled)
                Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", eventName, eventResult);

            //civiliansLost
            IDictionary<string, object> lostCivData = new Dictionary<string, object>();
            lostCivData.Add("lost", AppState.Instance.savedOrKilledCivilians);

            eventName = "civiliansLost";
            eventResult = Analytics.CustomEvent(eventName, lostCivData).ToString();

            if (Debug.isDebugBuild || Logging.IsEnabled)
                Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", eventName, eventResult);

            //Game ended
            IDictionary<string, object> endTypeBurstData = new Dictionary<string, object>();
            endTypeBurstData.Add("endType", "exploded");

            eventName = "gameEnded";
            eventResult = Analytics.CustomEvent(eventName, endTypeBurstData).ToString();

            if (Debug.isDebugBuild || Logging.IsEnabled)
                Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", eventName, eventResult);
        }

        foreach (Transform t in moduleSlots)
        {
            Module module = t.GetComponentInChildren<Module>();

            //moduleGeneral__(moduleName)
            IDictionary<string, object> modulePlayData = new Dictionary<string, object>();
            modulePlayData.Add("wasModuleDisarmed", !module.isArmed);
            modulePlayData.Add("wasBombDisarmed", wasDisarmed);
            modulePlayData.Add("disarmFails", module.noOfDisarmFails);

            // The event name is the module's inspector moduleName, so modules left at the default
            // value share one event name.
            string eventName = module.moduleName;
            string eventResult = Analytics.CustomEvent(eventName, modulePlayData).ToString();

            if (Debug.isDebugBuild || Logging.IsEnabled)
                Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", eventName, eventResult);
        }
    }
}
