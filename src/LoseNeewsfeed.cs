/*
 * Fills the lose-screen newspaper on start with tomorrow's date, a venue-specific image loaded
 * from Resources, and a localized title and body. In both texts, #NUMBER# is replaced by the
 * round's civilian count. LoseEffects calls ShowNewspaper, which fires the appear animation and
 * plays a sound.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LoseNeewsfeed : MonoBehaviour {

    #region References
    [Header("References")]
    public TextMeshProUGUI articleTitle;
    public TextMeshProUGUI articleBody;
    public TextMeshProUGUI neewspaperDate;
    public Image neewspaperImage;
    #endregion

    #region Sound Clips
    [Header("Other")]
    public AudioClip appearSound;
    public AudioClip landSound;
    #endregion

    #region Intial setup
    void Start () {
        SetUpDate();
        LoadImage();
        LoadTexts();

	}

    void SetUpDate()
    {
        System.DateTime dateTime = System.DateTime.Now;
        // Adds one day, so the paper shows the day after the current date; "D" uses the current
        // culture's long date pattern.
        dateTime = dateTime.AddDays(1); 
        neewspaperDate.text = dateTime.ToString("D");
    }

    void LoadImage()
    {
        // The path is relative to a Resources folder; if no sprite exists there, the as-cast
        // yields null and the image is left without a sprite.
        string imageResourcePath = "VenueImages/" + AppState.Instance.currentVenue.LoseImageName;
        Sprite neewspaperSprite = Resources.Load(imageResourcePath, typeof(Sprite)) as Sprite;
        neewspaperImage.sprite = neewspaperSprite;
    }

    void LoadTexts()
    {
        string rawTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("3_LOSE_SCREEN_NEWS_TITLE");
        string processedTitle = rawTitle.Replace("#NUMBER#", AppState.Instance.savedOrKilledCivilians.ToString());
        articleTitle.text = processedTitle;

        string rawBody = SmartLocalization.LanguageManager.Instance.GetTextValue("3_LOSE_SCREEN_NEWS_BODY");
        string processedBody = rawBody.Replace("#NUMBER#", AppState.Instance.savedOrKilledCivilians.ToString());
        articleBody.text = processedBody;
    }

    #endregion

    #region Newspaper showing
    public void ShowNewspaper()
    {
        GetComponent<Animator>().SetTrigger("appear");
        SoundManager.Instance.PlayRandomizedSfx(appearSound, 0.8f, 1.0f, true, 1);
    }

    void PlayLandSound()
    {
        SoundManager.Instance.PlayRandomizedSfx(landSound, 0.8f, 1.0f, true, 1);
    }
    #endregion
}
