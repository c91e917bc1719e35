/*
 * Keeps a single persistent object that downloads global player statistics, advances them locally
 * between downloads, and shows them in rotating feed slots found in each scene. Awake makes the
 * first instance the singleton and keeps it across scene loads. Every active-scene change calls
 * CheckToShowGlobalNews, which restarts the feed. Init starts a once-per-second loop that makes the
 * first download, extrapolates the numbers and starts a new download after 600 seconds.
 * GlobalStatsData parses a dash-separated server string of totals and per-day deltas, then grows
 * the totals at those daily rates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;
using System.Linq;
using UnityEngine.Networking;

public class GlobalStatsDisplayer : MonoBehaviour {

    /// <summary>
    /// Static singleton; any later instance destroys its own GameObject in Awake, so only the first
    /// one survives.
    /// </summary>
    public static GlobalStatsDisplayer Instance;

    private List<GlobalStatsFeedSlot> _feedSlots;

    /// <summary>
    /// Starts at -610 so that Time.time minus this value already exceeds the 600-second interval:
    /// at the first one-second tick, 1 - (-610) = 611, which triggers a download at once.
    /// </summary>
    float _lastStatsDownloadTime = -610f;

    private GlobalStatsData _currentStatsData;

    /// <summary>
    /// These handles let the show loop be stopped before a restart, and let the update loop be
    /// started only once.
    /// </summary>
    private IEnumerator _currentShowCoroutine;
    private IEnumerator _currentUpdateCoroutine;
    
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            Init();
            return;
        }
        else
        {
            // A duplicate, for example one placed in a reloaded scene, removes itself so the
            // existing instance keeps its state.
            Destroy(gameObject);
        }
    }

    void Init()
    {
        DontDestroyOnLoad(gameObject);

        // Only the surviving instance subscribes, so each scene change triggers a single feed
        // restart.
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += OnSceneChanged;

        _feedSlots = new List<GlobalStatsFeedSlot>();
        _currentUpdateCoroutine = CoR_UpdateStatsData();
        StartCoroutine(_currentUpdateCoroutine);
    }

    void DownloadStatsData()
    {
        StartCoroutine(CoR_DownloadStatsData());
    }

    IEnumerator CoR_DownloadStatsData()
    {
        if(Debug.isDebugBuild)
        {
            Debug.Log("GLOBAL STATS DISPLAYER: Downloading data from server... ");
        }

        // The time is stamped before the request is sent, so a slow or failing request still waits
        // a full interval before the next try.
        _lastStatsDownloadTime = Time.time;
        using (UnityWebRequest request = UnityWebRequest.Get(AppModel.GlobalStatsGETUri))
        {
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError)
            {
                if(Debug.isDebugBuild)
                {
                    Debug.Log("GLOBAL STATS DISPLAYER: error while downloading data: " + request.error);
                }
            }
            else
            {
                if(Debug.isDebugBuild)
                {
                    Debug.Log("Received data from server: " + request.downloadHandler.text);
                }
                
                // The first response is kept only if it parses fully. Later responses are parsed
                // into the existing object by UpdateDataServer.
                if(_currentStatsData == null)
                {
                    GlobalStatsData newData = new GlobalStatsData(request.downloadHandler.text);
                    if (newData.DataVerified)
                    {
                        _currentStatsData = newData;
                    }
                }
                else
                {
                    _currentStatsData.UpdateDataServer(request.downloadHandler.text);
                }                
            }

            // Runs after both success and failure, restarting the feed with whatever data is held.
            CheckToShowGlobalNews();
        }
    }

    void OnSceneChanged(UnityEngine.SceneManagement.Scene oldScene, UnityEngine.SceneManagement.Scene newScene)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("GLOBAL STATS DISPLAYER: Scene changed received");
        }

        CheckToShowGlobalNews();
    }
    
    void CheckToShowGlobalNews()
    {
        // Stopping first keeps at most one show loop running; the slots are then re-collected from
        // the objects loaded now.
        if(_currentShowCoroutine != null)
        {
            StopCoroutine(_currentShowCoroutine);
        }
        
        if(_currentStatsData == null)
        {
            if(Debug.isDebugBuild) { Debug.Log("CurrentStatsData is null"); }
            return;
        }

        // The update loop is started by Init, and it is never started twice because its handle
        // stays set.
        if (_currentUpdateCoroutine == null)
        {
            _currentUpdateCoroutine = CoR_UpdateStatsData();
            StartCoroutine(_currentUpdateCoroutine);
        }

        if (!_currentStatsData.DataVerified)
        {
            if (Debug.isDebugBuild) { Debug.Log("Data is not verified"); }
            return;
        }

        _feedSlots.Clear();
        // Rebuilt from every active GlobalStatsFeedSlot currently loaded; if none are found, no
        // feed runs.
        _feedSlots = FindObjectsOfType<GlobalStatsFeedSlot>().ToList();
        if (_feedSlots.Count <= 0)
        {
            if (Debug.isDebugBuild) { Debug.Log("Feed slots count to small"); }
            return;
        }
                
        _currentShowCoroutine = CoR_ShowGlobalNews();
        StartCoroutine(_currentShowCoroutine);
    }

    IEnumerator CoR_ShowGlobalNews()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("Starting to show global data feeds");
        }
        
        // The slots are shuffled once per start, so they light up in a random order that then
        // repeats.
        MyTools.ShuffleInPlace(_feedSlots);

        int currentSlotIndex = 0;
        int currentType = 0;

        while(true)
        {
            // Every 1 to 2 seconds the loop tries the next slot in the shuffled order, wrapping
            // back to the first at the end.
            yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 2f));

            if (currentSlotIndex >= _feedSlots.Count)
            {
                currentSlotIndex = 0;
            }

            // The stat type cycles from 0 to 4 and advances only when a slot actually shows
            // something. A busy slot is therefore skipped without using up a type: if every slot
            // is busy, the loop keeps waiting and the type stays the same.
            if (currentType > 4)
            {
                currentType = 0;
            }

            if(_feedSlots[currentSlotIndex].IsShowingText == false)
            {
                // Each feed receives the type, the shared data object and three random durations
                // drawn from 1 to 2, 2 to 5 and 3 to 5 seconds, which GlobalStatsFeedShowConfig
                // interprets.
                _feedSlots[currentSlotIndex].ShowStatFeed(
                    new GlobalStatsFeedShowConfig(
                        currentType, _currentStatsData,
                        UnityEngine.Random.Range(1f, 2f),
                        UnityEngine.Random.Range(2f, 5f),
                        UnityEngine.Random.Range(3f, 5f)));
                currentType++;
            }

            currentSlotIndex++;
        }        
    }

    IEnumerator CoR_UpdateStatsData()
    {
        while(true)
        {
            // Ticks once per second and advances the stats by one second's share of their daily
            // rates.
            yield return new WaitForSeconds(1f);

            if(_currentStatsData != null)
            {
                _currentStatsData.UpdateDataLocal(1f);
            }

            // Because a download stamps _lastStatsDownloadTime when it begins, only one download
            // starts per interval, even if the previous one has not finished.
            if(Time.time - _lastStatsDownloadTime > 600f)//every 10 minutes
            {
                DownloadStatsData();
            }
        }
    }
}

/// <summary>
/// Holds four running totals with per-day rates. The public getters round each total down to a
/// whole number, while the private floats keep the fractional growth between ticks.
/// </summary>
public class GlobalStatsData
{
    public bool DataVerified { get; private set; }

    public int Casulties { get { return Mathf.FloorToInt(_casulties); } }
    float _casulties { get; set; }
    float _casultiesDailyDelta { get; set; }

    public int Saved { get { return Mathf.FloorToInt(_saved); } }
    float _saved { get; set; }
    float _savedDailyDelta { get; set; }

    public int Exploded { get { return Mathf.FloorToInt(_exploded); } }
    float _exploded { get; set; }
    float _explodedDailyDelta { get; set; }

    public int Defused { get { return Mathf.FloorToInt(_defused); } }
    float _defused { get; set; }
    float _defusedDailyDelta { get; set; }
    
    /// <summary>
    /// A value of -1 means not yet computed; UpdateDataLocal fills it in on first use.
    /// </summary>
    float _deltaConstantMultiplier = -1f;

    public GlobalStatsData(string dataAsText)
    {
        // Expects at least eight dash-separated numbers: each total followed by its daily delta,
        // in the field order below. If there are fewer, the index error is caught below.
        string[] dataFragments = dataAsText.Split(new char[] { '-' });
        if(dataFragments.Length <= 0)
        {
            DataVerified = false;
            if(Debug.isDebugBuild)
            {
                Debug.LogWarning("Could not load global stats data - incorect data string");
            }
            return;
        }

        try
        {
            _casulties = float.Parse(dataFragments[0], CultureInfo.InvariantCulture);
            _casultiesDailyDelta = float.Parse(dataFragments[1], CultureInfo.InvariantCulture);

            _saved = float.Parse(dataFragments[2], CultureInfo.InvariantCulture);
            _savedDailyDelta = float.Parse(dataFragments[3], CultureInfo.InvariantCulture);

            _exploded = float.Parse(dataFragments[4], CultureInfo.InvariantCulture);
            _explodedDailyDelta = float.Parse(dataFragments[5], CultureInfo.InvariantCulture);

            _defused = float.Parse(dataFragments[6], CultureInfo.InvariantCulture);
            _defusedDailyDelta = float.Parse(dataFragments[7], CultureInfo.InvariantCulture);

            // Set only after all eight values parse, so a true DataVerified means every field is
            // filled.
            DataVerified = true;
        }
        catch (Exception e)
        {
            DataVerified = false;
            if (Debug.isDebugBuild)
            {
                Debug.LogWarning("Could not load global stats data - " + e.Message);
            }
        }
    }

    public void UpdateDataLocal(float timeDelta)
    {
        if(DataVerified == false)
        {
            if(Debug.isDebugBuild) { Debug.Log("Trying to update invalid data. Aborting"); }
            return;
        }

        if(_deltaConstantMultiplier == -1f)
        {
            // Converts a per-day rate to a per-second one: 1/24/60/60 = 1/86400. For example, a
            // daily delta of 86400 adds 1 per one-second tick, so Saved rises by one each second.
            _deltaConstantMultiplier = (1f / 24f) / 60f / 60f;
        }

        _casulties = _casulties + (_casultiesDailyDelta * _deltaConstantMultiplier * timeDelta);
        _saved = _saved + (_savedDailyDelta * _deltaConstantMultiplier * timeDelta);
        _exploded = _exploded + (_explodedDailyDelta * _deltaConstantMultiplier * timeDelta);
        _defused = _defused + (_defusedDailyDelta * _deltaConstantMultiplier * timeDelta);
    }

    public void UpdateDataServer(string serverData)
    {
        // Uses the same format as the constructor. A value that fails to parse stops the update,
        // leaving fields parsed before it already overwritten and DataVerified unchanged.
        string[] dataFragments = serverData.Split(new char[] { '-' });
        if (dataFragments.Length <= 0)
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogWarning("Update data incorect");
            }
            return;
        }

        try
        {
            _casulties = float.Parse(dataFragments[0], CultureInfo.InvariantCulture);
            _casultiesDailyDelta = float.Parse(dataFragments[1], CultureInfo.InvariantCulture);

            _saved = float.Parse(dataFragments[2], CultureInfo.InvariantCulture);
            _savedDailyDelta = float.Parse(dataFragments[3], CultureInfo.InvariantCulture);

            _exploded = float.Parse(dataFragments[4], CultureInfo.InvariantCulture);
            _explodedDailyDelta = float.Parse(dataFragments[5], CultureInfo.InvariantCulture);

            _defused = float.Parse(dataFragments[6], CultureInfo.InvariantCulture);
            _defusedDailyDelta = float.Parse(dataFragments[7], CultureInfo.InvariantCulture);

            DataVerified = true;
        }
        catch (Exception e)
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogWarning("Could not load global stats data - " + e.Message);
            }
        }
    }
}
