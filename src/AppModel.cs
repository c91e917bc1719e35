/*
 * Keeps app-wide device and licence facts in one shared instance, built once when the type is
 * first used. NoOfInputSources and IsSmallScreen sort the device by platform and, on Android, by
 * diagonal screen size. Each computes on its first call and keeps the answer in private fields for
 * later calls. CurrentVersionState reads two stored flags through PrefsManager each time it runs
 * and records the outcome in versionState.
 */
using UnityEngine;
using SmartLocalization;

public class AppModel
{

	static readonly AppModel instance = new AppModel();
	public static AppModel Instance{ get { return instance; } }
	
	public VersionState versionState;

	/// <summary>
	/// Server addresses used by other code; as const fields they are compile-time values, readable
	/// without going through Instance.
	/// </summary>
	public const string landingPageURL = "https://game.example";
    public const string ManualDownloadPageURL = "https://game.example/manual";
	public const string ManualDonwloadURLShortPretty = "www.game.example/manual";
    public const string ManualVersionJSONURL = "https://game.example/api/manuals";
	public const string ManualLanguageFlagsBaseURL = "https://game.example/storage/flags/";
	public const string GlobalStatsGETUri = "https://game.example/api/stats";


	/// <summary>
	/// Zero marks the count as not computed yet; every branch below stores 1, 5 or 10, so later
	/// calls return the cached count without measuring again.
	/// </summary>
	private int _inputSourceCount;
	/// <summary>
	/// A separate flag is needed because false is a valid cached answer and cannot also mean
	/// unknown.
	/// </summary>
	private bool _isSmallScreenDetermined;
	private bool _isSmallScreen;

	public int NoOfInputSources()
	{

		if(_inputSourceCount == 0)
		{
	        if(Application.platform == RuntimePlatform.Android)
	        {
            	Debug.Log("Android Screen Properties. Density: "+DisplayMetricsAndroid.Density+"  DensityDPI: "+DisplayMetricsAndroid.DensityDPI+"  ScaledDensity: "+DisplayMetricsAndroid.ScaledDensity+"  WidthPixels: "+DisplayMetricsAndroid.WidthPixels+","+DisplayMetricsAndroid.HeightPixels+"  XDPI/YDPI: "+DisplayMetricsAndroid.XDPI+"/"+DisplayMetricsAndroid.YDPI);

            	// The diagonal in inches is the pixel diagonal divided by XDPI, which serves for
            	// both axes; e.g. 1080x1920 at 400 dpi gives sqrt(4852800) ≈ 2203 px, about 5.5
            	// inches.
            	float inches = Mathf.Sqrt(Mathf.Pow(DisplayMetricsAndroid.WidthPixels,2) + Mathf.Pow(DisplayMetricsAndroid.HeightPixels,2))/DisplayMetricsAndroid.XDPI;
	            Debug.Log("Android Inches: "+inches);

	            // Diagonals of 6.5 inches or more get 5 input sources; the 5.5-inch example above
	            // falls below and gets 1.
	            if(inches >= 6.5f)
	            {
	                _inputSourceCount = 5;
	            }
	            else
	            {
	                _inputSourceCount = 1;
	            }
	        }
	        else if(Application.platform == RuntimePlatform.IPhonePlayer)
	        {
	            // On iOS no size is measured: only the device model string decides, giving 10 when
	            // it contains "iPad" and 1 otherwise.
	            if(SystemInfo.deviceModel.Contains("iPad"))
	            {
	            	if(Debug.isDebugBuild)
	            	{
	                	Debug.Log("Detected that we are on iPad");
	            	}
	                _inputSourceCount = 10;
	            }
	            else
	            {
	            	if(Debug.isDebugBuild)
	            	{
	                	Debug.Log("Detected that we are on iPhone");
	            	}
	                _inputSourceCount = 1;
	            }
	        }
	        else
	        {
	            _inputSourceCount = 1;
	        }
        	
        	if(Debug.isDebugBuild)
        	{
				Debug.Log("No of input sources detected: "+_inputSourceCount);
			}
		}
        	return _inputSourceCount;
	}

	public bool IsSmallScreen(){

		if(_isSmallScreenDetermined)
		{
			return _isSmallScreen;
		}
		else
		{
			// Android and iOS use the same tests as NoOfInputSources, so on those platforms a
			// device gets 1 input source exactly when it is judged small here.
			if(Application.platform == RuntimePlatform.Android)
	        {
            	Debug.Log("Android Screen Properties. Density: "+DisplayMetricsAndroid.Density+"  DensityDPI: "+DisplayMetricsAndroid.DensityDPI+"  ScaledDensity: "+DisplayMetricsAndroid.ScaledDensity+"  WidthPixels: "+DisplayMetricsAndroid.WidthPixels+","+DisplayMetricsAndroid.HeightPixels+"  XDPI/YDPI: "+DisplayMetricsAndroid.XDPI+"/"+DisplayMetricsAndroid.YDPI);

            	float inches = Mathf.Sqrt(Mathf.Pow(DisplayMetricsAndroid.WidthPixels,2) + Mathf.Pow(DisplayMetricsAndroid.HeightPixels,2))/DisplayMetricsAndroid.XDPI;
	            Debug.Log("Android Inches: "+inches);

	            if(inches >= 6.5f)
	            {
	                _isSmallScreen = false;
	            }
	            else
	            {
	                _isSmallScreen = true;
	            }
	        }
	        else if(Application.platform == RuntimePlatform.IPhonePlayer)
	        {
	            if(SystemInfo.deviceModel.Contains("iPad"))
	            {
	            	if(Debug.isDebugBuild)
	            	{
	                	Debug.Log("Detected that we are on iPad");
	            	}
	                _isSmallScreen = false;
	            }
	            else
	            {
	            	if(Debug.isDebugBuild)
	            	{
	                	Debug.Log("Detected that we are on iPhone");
	            	}
	                _isSmallScreen = true;
	            }
	        }else if(Screen.width < 1000)
	        {
	        	// Reached only off Android and iOS, where pixel width alone decides: an
	        	// 800-pixel-wide screen counts as small, a 1280-wide one does not.
	        	if(Debug.isDebugBuild)
	        	{
					Debug.Log("Small screen resolution detected");
				}
				_isSmallScreen = true;
	        }
	        else
	        {
	        	if(Debug.isDebugBuild)
	        	{
					Debug.Log("Big-enoght screen resolution detected");
				}
				_isSmallScreen = false;
	        }

	        // From here on the first answer is returned, even if the window or resolution changes
	        // later.
	        _isSmallScreenDetermined = true;

			return _isSmallScreen;

		}
	}


	public VersionState CurrentVersionState()
	{
		bool fullUnlockState = false;
		fullUnlockState = PrefsManager.GetFullUnlocked("IOwnThisGame");

		bool checkIfIOwn = PrefsManager.GetReviewGiven();

		// A full unlock takes precedence; the review flag only separates the two free states, e.g.
		// no unlock with a review given yields FreeWithReview.
		if(!fullUnlockState && !checkIfIOwn)
		{
			versionState = VersionState.FreeNoReview;
		}
		else if(!fullUnlockState && checkIfIOwn)
		{
			versionState = VersionState.FreeWithReview;
		}
		else if(fullUnlockState)
		{
			versionState = VersionState.FullUnlocked;
		}
		else
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("Cannot establish VersionState based on PlayerPrefs");
			}
		}

		return versionState;
	}

	public string ReviewURL()
	{	
		string returnURL = string.Empty;

		// One fixed store address is returned whatever the platform.
		returnURL = "https://play.google.com/store/apps/details?id=com.teltalix.ThemBombsGP";

		return returnURL;
	}
	bool IsiOS11()
	{
		return false;
	}

}
