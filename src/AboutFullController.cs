/*
 * Drives the full-version info screen. Start hides the price UI and gets prices from the IAP
 * manager, initializing purchasing first if needed. It then starts a timed sequence that reveals
 * panels, feature icons and typewriter text, with rising-pitch sounds. Price info is filled in
 * separately, as a plain price or as a promotion block built from RemoteSettings, by activating
 * one of two containers. The sequence's last step waits for whichever container was activated,
 * falling back to a network error after about a second, then fades it in and reveals the buy
 * button.
 */
using UnityEngine;
using System.Collections;
using System;

public class AboutFullController: MonoBehaviour
{
	// CONSTANTS (STATIC)
	private const string _promotionEnabledRemoteKey = "PROMO_IS_ENABLED";
	private const string _promotionReasonRemoteKey = "PROMO_REASON_TEXT";
	private const string _promotionExpieryRemoteKey = "PROMO_EXPIRE_INFO_TEXT";
	private const string _promotionPercentageRemoteKey = "PROMO_PERCENTAGE_OFF_VALUE";
	private const string _noNetworkError = "Can't get price info\nCheck network connection";
	
	// REFERENCES
	[Header("References")]
	[SerializeField] private Animator[] _screenAnimators;
	/// <summary>
	/// The sequence indexes entries 0–3 of this array, _screenAnimators and _featureTexts, so each
	/// needs at least four elements.
	/// </summary>
	[SerializeField] private FaderUIImage[] _bombIcons;
	[SerializeField] private TMPro.TextMeshProUGUI[] _featureTexts;
	[Space(20f)]
	[SerializeField] private SceneChangeButton _backButton; 
	[SerializeField] private UnityEngine.UI.VerticalLayoutGroup _priceButtonLayoutGroup;
	[SerializeField] private Animator _buyButtonAnimator;
	[Space(10f)]
	[SerializeField] private CanvasGroup _shortPriceContainer;
	[SerializeField] private TMPro.TextMeshProUGUI _shortPricePriceLabel;
	[Space(10f)]
	[SerializeField] private CanvasGroup _fullPriceContainer;
	[SerializeField] private TMPro.TextMeshProUGUI _fullPricePostDiscountPriceLabel;
	[SerializeField] private TMPro.TextMeshProUGUI _fullPricePreDiscountPriceLabel;
	[SerializeField] private TMPro.TextMeshProUGUI _fullPriceDiscountValueLabel;
	[SerializeField] private TMPro.TextMeshProUGUI _fullPricePromoReasonLabel;
	[SerializeField] private TMPro.TextMeshProUGUI _fullPricePromoExpieryLabel;
    
    [Header("Setup")]
    // SOUND
	[SerializeField] private AudioClip _screenShowSound;
	[SerializeField] private AudioClip _featureShowSound;
	[SerializeField] private AudioClip _buttonShowSound;
    // SETUP
    [SerializeField] private float _letterShowDelay = 0.03f;
    [SerializeField] private float _initialDelay;
    /// <summary>
    /// Needs at least eight entries: 0–3 follow each panel, 4–7 follow each feature, and index 7 is
    /// waited on once more before price info starts.
    /// </summary>
    [SerializeField] private float[] _delays;
	
	// MONOBEHAVIOUR
	void Start()
	{
		if (Debug.isDebugBuild)
		{
			RemoteSettings.ForceUpdate();
		}
		
		// When the unlock offer was just proposed, Back leads to the loading scene instead;
		// clearing the flag limits this to one visit.
		if (AppState.Instance.fullUnlockJustProposed)
		{
			_backButton.sceneToGoToName = "01h_LoadingScene";
			AppState.Instance.fullUnlockJustProposed = false;
		}
		
		// Both containers start inactive and transparent; activating one later is what tells
		// CoR_ShowPriceInfo that a price is ready.
		_shortPriceContainer.alpha = 0f;
		_shortPriceContainer.gameObject.SetActive(false);
		_fullPriceContainer.alpha = 0f;
		_fullPriceContainer.gameObject.SetActive(false);
        foreach(var text in _featureTexts)
        {
            text.maxVisibleCharacters = 0;
        }
		
		// UpdatePriceLabel runs when init reports back and removes itself afterwards; OnDestroy
		// also removes it in case the screen closes first.
		if (!IAP_Manager.Instance.IsInitialized)
		{
			IAP_Manager.Instance.OnInitResult += UpdatePriceLabel;
			IAP_Manager.Instance.InitalizePurchasing();
		}
		else
		{
			UpdatePriceLabel(true);
		}
		
		StartCoroutine(CoR_AnimSequence());
	}
	
	void OnDestroy()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("OnDestroy invoked on AboutFullController");
		}
		
		IAP_Manager.Instance.OnInitResult -= UpdatePriceLabel;
	}
	

    //------------
    // COROUTINES    
    private IEnumerator CoR_AnimSequence()
	{
		yield return new WaitForSeconds(_initialDelay);
		
		// ANALITICS EVENT
		string eventName = "fullVersionInfoOpened";
		string analiticsResult = UnityEngine.Analytics.Analytics.CustomEvent(eventName).ToString();
		if (Debug.isDebugBuild || Logging.IsEnabled) 
		{
			Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", eventName, analiticsResult);
		}
		
		for (int i = 0; i < 4; i++)
		{
			_screenAnimators[i].SetTrigger("show");
			// The pitch band rises 0.2 per panel: i=0 gives 1.0–1.2 and i=3 gives 1.6–1.8. The
			// feature loop below runs from 0.6–0.8 up to 1.2–1.4.
			float bottomPitchRange = 1f + 0.2f * i;
			SoundManager.Instance.PlayRandomizedSfx(_screenShowSound, pitchRangeMin: bottomPitchRange, pitchRangeMax: bottomPitchRange + 0.2f, useSfxCoolDown: true, coolDownTime: 0.4f);
			yield return new WaitForSeconds(_delays[i]);
		}
		
        for (int i = 0; i < 4; i++)
        {
            _bombIcons[i].FadeIn(0.3f, 1f);
            StartCoroutine(CoR_ShowText(_featureTexts[i]));
			float bottomPitchRange = 0.6f + 0.2f * i;
			SoundManager.Instance.PlayRandomizedSfx(_featureShowSound, pitchRangeMin: bottomPitchRange, pitchRangeMax: bottomPitchRange + 0.2f, useSfxCoolDown: true, coolDownTime: 0.1f);
            yield return new WaitForSeconds(_delays[i + 4]);
        }

        // Recorded as proposed only after all four features have been shown.
        PrefsManager.SetFullUnlockProposed(true);
		
		yield return new WaitForSeconds(_delays[7]);
		
		StartCoroutine(CoR_ShowPriceInfo());
	}

    private IEnumerator CoR_ShowText(TMPro.TextMeshProUGUI label)
    {
        // Reveals one more character every _letterShowDelay, up to the raw string length; for
        // example, 20 characters at 0.03 s take 0.6 s.
        int maxI = label.text.Length;
        int currentVissible = 0;
        for( int i = 0; i < maxI; i++)
        {
            currentVissible++;
            label.maxVisibleCharacters = currentVissible;
            yield return new WaitForSeconds(_letterShowDelay);
        }
    }
	
	private void UpdatePriceLabel(bool initSucces)
	{
		// Checks the manager's state rather than initSucces, so a failed init shows the network
		// error; in that case the handler stays subscribed.
		if (!IAP_Manager.Instance.IsInitialized)
		{
			SetShortPriceInfo(_noNetworkError);
			return;
		}
		
		// Falls back to the plain price unless the promo flag exists and is true and a percentage
		// is set.
		if (!RemoteSettings.HasKey(_promotionEnabledRemoteKey) || !RemoteSettings.GetBool(_promotionEnabledRemoteKey) || !RemoteSettings.HasKey(_promotionPercentageRemoteKey))
		{
			string currencyCode = IAP_Manager.Instance.CurrencyCode();
			decimal nonConsumablePrice = IAP_Manager.Instance.NonConsumablePriceDecimal();
			PriceVO priceVO = new PriceVO(currencyCode, nonConsumablePrice);
			
			SetShortPriceInfo(priceVO.ToString());
		}
		else
		{
			SetFullPriceInfo();
		}
		
		IAP_Manager.Instance.OnInitResult -= UpdatePriceLabel;
	}
	
	private void SetShortPriceInfo(string toSet)
	{
		_shortPricePriceLabel.text = toSet;
		_shortPriceContainer.gameObject.SetActive(true);
		StartCoroutine(CoR_ResetLayoutGroup());
	}
	
	private void SetFullPriceInfo()
	{
		string currencyCode = IAP_Manager.Instance.CurrencyCode();
		decimal postDiscountPrice = IAP_Manager.Instance.NonConsumablePriceDecimal();
		PriceVO postDiscountPriceVO = new PriceVO(currencyCode, postDiscountPrice);
	
		// The store price is taken as the discounted one, and the original is worked back from it.
		// Values outside 1–99 are logged and replaced by 40, which also avoids dividing by zero at
		// 100.
		int percentageDiscount = RemoteSettings.GetInt(_promotionPercentageRemoteKey, 40);
		if (percentageDiscount <= 0 || percentageDiscount >= 100)
		{
			Debug.LogException(new Exception("Discount value cannot be set to: " + percentageDiscount + ". Setting to 40"));
			percentageDiscount = 40;
		}
		decimal percent = (decimal)percentageDiscount / 100;
		// Example: 2.99 at 40% gives 2.99 / 0.6 = 4.983…, the ceiling is 5, and minus 0.01 gives
		// 4.99. JPY, HUF and TWD keep the whole number, so 360 at 40% gives 600.
		decimal preDiscountPrice = postDiscountPrice / (1 - percent);
		preDiscountPrice = Math.Ceiling(preDiscountPrice);
		
		if (currencyCode != "JPY" && currencyCode != "HUF" && currencyCode != "TWD")
		{
			preDiscountPrice -= 0.01m;
		}
		PriceVO preDiscountPriceVO = new PriceVO(currencyCode, preDiscountPrice);
		
		_fullPricePostDiscountPriceLabel.text = postDiscountPriceVO.ToString();
		_fullPricePreDiscountPriceLabel.text = preDiscountPriceVO.ToString();
		_fullPriceDiscountValueLabel.text = "— " + percentageDiscount + "%";
		_fullPricePromoReasonLabel.text = RemoteSettings.GetString(_promotionReasonRemoteKey, "CELEBRATION SALE");
		_fullPricePromoExpieryLabel.text = RemoteSettings.GetString(_promotionExpieryRemoteKey, "Limited Time Only");
		
		_fullPriceContainer.gameObject.SetActive(true);
		
		StartCoroutine(CoR_ResetLayoutGroup());
	}
	
	private IEnumerator CoR_ShowPriceInfo()
	{
		_priceButtonLayoutGroup.enabled = false;
		
		CanvasGroup toShow = _shortPriceContainer;
		float waitTime = 0f;
		// Polls each frame until UpdatePriceLabel activates a container. After more than a second
		// it sets the error text, which activates the short container and ends the loop.
		while (!_shortPriceContainer.gameObject.activeInHierarchy && !_fullPriceContainer.gameObject.activeInHierarchy)
		{
			yield return null;
			waitTime += Time.deltaTime;
			if (waitTime > 1f)
			{
				SetShortPriceInfo(_noNetworkError);
			}
		}
		
		// The full container is chosen only when it alone is active; otherwise the default short
		// container fades in.
		if (!_shortPriceContainer.gameObject.activeInHierarchy && _fullPriceContainer.gameObject.activeInHierarchy)
		{
			toShow = _fullPriceContainer;
		}
		
		// The layout group is re-enabled only after the frame ends, once the chosen container is
		// already active.
		yield return new WaitForEndOfFrame();
		
		_priceButtonLayoutGroup.enabled = true;
		
		float alpha = 0f;
		while( alpha < 1f)
		{
			// Fades in at 3 alpha per second, so it takes about a third of a second.
			alpha += 3f * Time.deltaTime;
			toShow.alpha = alpha;
			yield return null;
		}
		
		_buyButtonAnimator.SetTrigger("show");
		SoundManager.Instance.PlayRandomizedSfx(_buttonShowSound, pitchRangeMin: 0.5f, pitchRangeMax: 0.6f, useSfxCoolDown: true, coolDownTime: 0.5f);
	}
	
	private IEnumerator CoR_ResetLayoutGroup()
	{
		// Turning the layout group off for one frame and back on lays out the price button again
		// around the newly activated container; this runs whenever price text is set.
		_priceButtonLayoutGroup.enabled = false;
		yield return new WaitForEndOfFrame();
		_priceButtonLayoutGroup.enabled = true;
	}
}
