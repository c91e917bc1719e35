/*
 * Builds the win screen's newspaper story. Start hooks the name field's events, restores the saved
 * user name, dates the paper, loads the venue photo, fills the text, then starts the appear
 * animation and sound. Title and body come from the venue's localization keys, with #NUMBER#
 * filled once and #NAME# filled again on every keystroke. OpenShareLink opens a Facebook feed
 * dialog built from the text on screen.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;

public class WinNeewsfeedStory : MonoBehaviour {

	[Header("References")]
	public TextMeshProUGUI articleTitle;
	public TextMeshProUGUI articleBody;
	public TextMeshProUGUI neewspaperDate;
	public Image neewspaperImage;
	public InputField nameInputField;
	public GameObject enterNameLabel;

	[Header("Other")]
	public AudioClip appearSound;
	public AudioClip landSound;

	/// <summary>
	/// Cached localized text with #NUMBER# already replaced but #NAME# kept, so the name can be
	/// filled in afresh on each display.
	/// </summary>
	string rawTitle;
	string rawBody;
	bool isRawTextSetUp;
	bool userTriggeredShareWhileNotLoggedIn;

	void Start () {
		nameInputField.onValueChanged.AddListener(delegate {OnInputValueChanged();});
		nameInputField.onEndEdit.AddListener(delegate {OnInputEditEnd();});

		LoadUserName();
		SetUpDate();
		LoadImage();
		DisplayNonLoggedInState();
		// Needs an Animator on the same GameObject; without one GetComponent returns null and
		// SetTrigger throws.
		GetComponent<Animator>().SetTrigger("appear");

		SoundManager.Instance.PlayRandomizedSfx(appearSound, 0.9f, 1.1f, true, 1.0f);
	}

	void PlayLandSound()
	{
		SoundManager.Instance.PlayRandomizedSfx(landSound, 0.9f, 1.1f, true, 1.0f);
	}

	void OnDisable()
	{
		nameInputField.onValueChanged.RemoveListener(delegate {OnInputValueChanged();});
		nameInputField.onEndEdit.RemoveListener(delegate {OnInputEditEnd();});
	}

	void OnDestroy()
	{
		nameInputField.onValueChanged.RemoveListener(delegate {OnInputValueChanged();});
		nameInputField.onEndEdit.RemoveListener(delegate {OnInputEditEnd();});
	}

	void OnInputValueChanged()
	{
		DisplayNonLoggedInState();
	}

	void OnInputEditEnd()
	{
		// The name is saved only when editing ends, not on each keystroke.
		PrefsManager.SetUserName(nameInputField.text);
	}

	void LoadUserName(){
		string userName = PrefsManager.GetUserName();
		// An empty saved name leaves the field empty, so the generic hero name is shown.
		if(userName != string.Empty){
			nameInputField.text = userName;
		}
	}

	void SetUpDate(){
		DateTime brandNewDate = DateTime.Now;
        // The paper is dated one day ahead of the device clock; "D" formats it with the current
        // culture's long date pattern.
        brandNewDate = brandNewDate.AddDays(1);
		neewspaperDate.text = brandNewDate.ToString("D");
	}

	void LoadImage(){

		string imagePath = "VenueImages/" + AppState.Instance.currentVenue.WinImageName;
        // Loads from the Resources path "VenueImages/" plus the venue's WinImageName; if nothing
        // is found there the image gets a null sprite.
        Sprite newspaperSprite =  Resources.Load (imagePath,typeof(Sprite)) as Sprite;

        neewspaperImage.sprite = newspaperSprite; 
	}

	void SetUpRawText(){
		rawTitle = LanguageManager.Instance.GetTextValue(AppState.Instance.currentVenue.SuccessTitleKey);
		rawTitle = rawTitle.Replace("#NUMBER#",AppState.Instance.savedOrKilledCivilians.ToString());
		rawBody = LanguageManager.Instance.GetTextValue(AppState.Instance.currentVenue.SuccessBodyKey);
		rawBody = rawBody.Replace("#NUMBER#",AppState.Instance.savedOrKilledCivilians.ToString());
		isRawTextSetUp = true;
	}

	public void DisplayNonLoggedInState(){

		if(!isRawTextSetUp){
			SetUpRawText();
		}

		string displayedTitle = rawTitle;
		string displayedBody = rawBody;

		// The name field and its label appear only when the title or body contains #NAME#, because
		// otherwise a typed name would change nothing.
		if(!displayedTitle.Contains("#NAME#") && !displayedBody.Contains("#NAME#"))
		{
			nameInputField.gameObject.SetActive(false);
			enterNameLabel.gameObject.SetActive(false);
		}
		else
		{
			nameInputField.gameObject.SetActive(true);
			enterNameLabel.gameObject.SetActive(true);
		}

		// E.g. "#NAME# saved #NUMBER#" with 351 civilians shows the generic hero name while the
		// field is empty, and the typed text once anything is entered.
		if(nameInputField.text == string.Empty)
		{
			displayedTitle = displayedTitle.Replace("#NAME#",LanguageManager.Instance.GetTextValue("4_WIN_SCREEN_HERO_GENERIC_NAME"));
			displayedBody = displayedBody.Replace("#NAME#",LanguageManager.Instance.GetTextValue("4_WIN_SCREEN_HERO_GENERIC_NAME"));
		}
		else
		{
			displayedTitle = displayedTitle.Replace("#NAME#", nameInputField.text);
			displayedBody = displayedBody.Replace("#NAME#", nameInputField.text);
		}

		articleTitle.text = displayedTitle;
		articleBody.text = displayedBody;
	}

	public void OpenShareLink()
	{
		string appID = "YOUR_FACEBOOK_APP_ID";
		string shareWebsite = "https://game.example";
		string photoURL = "https://cdn.example/mobile/game/venueImages"+BigSmallDecider()+AppState.Instance.currentVenue.WinImageName+".png";
		// Title, body and caption are percent-escaped so that spaces, ampersands and other
		// reserved characters cannot break the query string.
		string title = Uri.EscapeDataString(articleTitle.text);
		string body = Uri.EscapeDataString(articleBody.text);
		string linkCallToAction = Uri.EscapeDataString(LanguageManager.Instance.GetTextValue("4_WIN_SCREEN_FACEBOOK_LINK_CAPTION"));
        string url = "https://www.facebook.com/dialog/feed?app_id=" + appID +
            "&link=" + shareWebsite +
            "&picture=" + photoURL +
            "&name=" + title +
			"&caption=" + linkCallToAction +
            "&description=" + body +
            "&redirect_uri=" + "https://facebook.com/";

		if(Debug.isDebugBuild)
		{
			Debug.Log("Open Share Link triggered. URL: "+url);
		}

		Application.OpenURL(url);
	}

	string BigSmallDecider()
	{
		string[] possibleValues = new string[] {"/big/","/small/"};
		// The integer Random.Range excludes its upper bound, so this picks index 0 or 1 with equal
		// chance.
		return possibleValues[UnityEngine.Random.Range(0,possibleValues.Length)];
	}

	public void ShareLink(){
	}

	IEnumerator ReTryShare()
	{
		yield return new WaitForSeconds(1.5f);
		ShareLink();
	}

	public void DisplayLoggedInState(){

		if(!isRawTextSetUp){
		SetUpRawText();
		}

		nameInputField.gameObject.SetActive(false);
		enterNameLabel.gameObject.SetActive(false);

		string displayedTitle = rawTitle;
		displayedTitle = displayedTitle.Replace("#NAME#","NAME");
		articleTitle.text = displayedTitle;
		string displayedBody = rawBody;
		displayedBody = displayedBody.Replace("#NAME#","NAME");
		articleBody.text = displayedBody;
	}

	/// <summary>
	/// Matches the NameFetchResult delegate. On success it shows the logged-in text and, if a share
	/// was asked for while logged out, retries it after ReTryShare's 1.5-second wait; on failure it
	/// shows the name-field layout.
	/// </summary>
	void FetchNameResult(bool resultSucess, string name){
		if(resultSucess){
			DisplayLoggedInState();
		if(userTriggeredShareWhileNotLoggedIn)
			{	
				StartCoroutine(ReTryShare());
			}
		}else{
			DisplayNonLoggedInState();
		}
	}
}
