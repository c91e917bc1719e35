/*
 * Polls the pixel size of a scene camera and raises ResolutionChanged when it differs from the
 * last recorded size. The first read of Instance creates a persistent GameObject that carries the
 * component, takes an immediate reading and starts a coroutine that repeats the check every
 * _checkInterval seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenResolutonChecker : MonoBehaviour
{
    static ScreenResolutonChecker _instance = null;
    /// <summary>
    /// Lazily spawns the checker on first access, so no scene object has to be set up for it.
    /// </summary>
    public static ScreenResolutonChecker Instance
    {
        get
        {
            if(_instance == null) {
                SpawnNewResolutionChecker();
            }
            return _instance;
        }
    }

    [SerializeField]
    private float _checkInterval = 2f;

    private CameraResolution _lastRecordedCameraResolution;
    private Camera _camera;

    public delegate void ScreenResoluionChangedHandler(CameraResolution newResoltion);
    public event ScreenResoluionChangedHandler ResolutionChanged;

    /// <summary>
    /// Returns the recorded object itself, which later checks update in place; it is null while no
    /// camera has been found.
    /// </summary>
    public CameraResolution CurrentResolution
    {
        get
        {
            if(_lastRecordedCameraResolution == null)
            {
                CheckResolution();
            }
            return _lastRecordedCameraResolution;
        }
    }

    static void SpawnNewResolutionChecker()
    {
        GameObject newGO = new GameObject("ResolutionChecker");
        ScreenResolutonChecker newRC = newGO.AddComponent<ScreenResolutonChecker>();

        DontDestroyOnLoad(newGO);
        _instance = newRC;
        _instance.Init();
    }


    void Init()
    {
        CheckResolution();
        StartCoroutine(CoR_CheckResolution());
    }

    /// <summary>
    /// Runs for the lifetime of the GameObject; WaitForSecondsRealtime ignores Time.timeScale, so
    /// pausing the game does not stop the polling.
    /// </summary>
    IEnumerator CoR_CheckResolution()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(_checkInterval);
            CheckResolution();
        }
    }

    void CheckResolution()
    {
        // The camera is cached after the first FindObjectOfType hit; once that camera is
        // destroyed, for example by a scene load, Unity's null check is true again and a new one
        // is searched for.
        if (_camera == null) _camera = FindObjectOfType<Camera>();
        if (_camera != null)
        {            
            // inicijalno pravljenje resolution objekta
            if(_lastRecordedCameraResolution == null)
            {
                // Seeding from the current size means the first check finds no difference and
                // raises no event.
                _lastRecordedCameraResolution = new CameraResolution(
                    _camera.pixelWidth, 
                    _camera.pixelHeight
                    );
            }

            bool resolutionChanged = false;
            if (_camera.pixelWidth != _lastRecordedCameraResolution.PixelWidth || 
                _camera.pixelHeight != _lastRecordedCameraResolution.PixelHeight)
            {
                resolutionChanged = true;
                _lastRecordedCameraResolution.PixelWidth = _camera.pixelWidth;
                _lastRecordedCameraResolution.PixelHeight = _camera.pixelHeight;
            }            

            if(resolutionChanged)
            {
                if (Debug.isDebugBuild) Debug.Log("Resolution changed to: " + _lastRecordedCameraResolution.ToString());
                // Listeners get a fresh copy, so changing it cannot alter the recorded values used
                // for the next comparison.
                if (ResolutionChanged != null) ResolutionChanged(
                    new CameraResolution(
                        _lastRecordedCameraResolution.PixelWidth,
                        _lastRecordedCameraResolution.PixelHeight)
                    );
            }
        }
    }
}


#region CAMERA RESOLUTION
public class CameraResolution
{
    public CameraResolution(int width, int height)
    {
        PixelWidth = width;
        PixelHeight = height;
    }

    public int PixelWidth { get; set; }
    public int PixelHeight { get; set; }

    public float AspectRatio
    {
        get
        {
            return (float)PixelWidth / (float)PixelHeight;
        }
    }

    public ScreenType ScreenType
    {
        get
        {
            return EstablishAspectRatio();
        }
    }

    public override string ToString()
    {
        return string.Format("{0}x{1} (aspect: {2} - {3})",
            PixelWidth, PixelHeight, AspectRatio, ScreenType.ToString());
    }

    /// <summary>
    /// Classifies by open ranges: 1920x1080 gives 1.78 and FullHD, 1024x768 gives 1.33 and
    /// FourByThree, 2436x1125 gives about 2.17 and the 2.1 to 2.2 case, and 16:10 at 1.6 falls
    /// through to Other.
    /// </summary>
    private ScreenType EstablishAspectRatio()
    {
        float a = AspectRatio;

        // Full HD
        if (a > 1.7 && a < 1.8)
        {
            return ScreenType.FullHD;
        }

        // 4:3
        if (a > 1.3 && a < 1.4)
        {
            return ScreenType.FourByThree;
        }

        // iPhone X
        if (a > 2.1 && a < 2.2)
        {
            return ScreenType.iPhoneX;
        }

        return ScreenType.Other;
    }
}
#endregion
