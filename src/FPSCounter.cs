/*
 * Shows a frames-per-second readout in debug builds only. Awake destroys the parent canvas object
 * outside debug builds and otherwise keeps it across scene loads, then destroys its own parent
 * when any other counter exists. Update counts frames and, at the end of each half second of real
 * time, turns the count into a rate and writes it to the Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSCounter : MonoBehaviour
{
    const float fpsMeasurePeriod = 0.5f;
    int m_FpsAccumulator = 0;
    float m_FpsNextPeriod = 0;
    int m_CurrentFps;
    const string display = "{0} FPS";
    Text m_Text;

    void Awake()
    {
        if (!Debug.isDebugBuild)
        {
            Destroy(transform.parent.gameObject);
        }
        else
        {
            DontDestroyOnLoad(transform.parent.gameObject); // This object is parented to the canvas
        }
        FPSCounter[] counters = FindObjectsOfType<FPSCounter>();
        foreach (var counter in counters)
        {
            if (counter != this)
            {
                Destroy(transform.parent.gameObject);
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // Real time is used, so the reading is not affected by Time.timeScale.
        m_FpsNextPeriod = Time.realtimeSinceStartup + fpsMeasurePeriod;
        m_Text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // measure average frames per second
        m_FpsAccumulator++;
        if (Time.realtimeSinceStartup > m_FpsNextPeriod)
        {
            // Frames in a 0.5 s window divided by 0.5: 28 frames gives 56 FPS.
            m_CurrentFps = (int)(m_FpsAccumulator / fpsMeasurePeriod);
            m_FpsAccumulator = 0;
            // Advances by a fixed step rather than from the current time, so windows stay evenly
            // spaced.
            m_FpsNextPeriod += fpsMeasurePeriod;
            m_Text.text = string.Format(display, m_CurrentFps);
        }
    }
}
