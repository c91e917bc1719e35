/*
 * Shows a TextMeshPro label with a decoding effect: the text starts as random characters and
 * settles character by character into its final value, while outline softness and face dilation
 * ease back to zero. Start takes the text either from a translation key or from the label's
 * current text, and RevealText can be called again later. Reveal builds a list of frames where
 * frame 0 is the final text and later frames hide more characters. It plays them backwards, then
 * sends OnDecypherFinished to the GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using SmartLocalization;
using TMPro;


public class MenuElementDecipher : MonoBehaviour {

    public string translationRootKey;
    public DecypherMode mode;
    public bool addDashesToButton;

    private TextMeshProUGUI myText;
    private List<string> seqence;

    [Header("Animation setup")]
    public int noOfFrames = 40;
    public float softnessTweenTime = 1.2f;
    public float startingSoftness = 0.6f;
    public float startingDilate = -0.15f;

    private void Start() {
        if(mode == DecypherMode.UseRootKey) {
            RevealText(GetFinalTextValueFromKey());
        } else if(mode == DecypherMode.UseTextValue) {
            myText = GetComponent<TextMeshProUGUI>();
            if(myText != null)
                RevealText(myText.text);
        }   
    }

    /// <summary>
    /// Returns readable placeholders when the key is unknown or empty. When the key exists but its
    /// value is empty, it names the loaded language.
    /// </summary>
    private string GetFinalTextValueFromKey() {
        if(!LanguageManager.Instance.HasKey(translationRootKey)) {
            if(Debug.isDebugBuild)
                Debug.Log(this.name + " - No such rootKey found in language base. Cannot translate. Reverting to placeholder");
            return "TRANSLATION KEY NOT FOUND ";
        }

        if(string.IsNullOrEmpty(translationRootKey)) {
            if(Debug.isDebugBuild)
                Debug.Log(this.name + " - No rootKey provided for translation. Reverting to placeholder");
            return "NO TRANSLATION KEY PROVIDED";
        }

        string finalGivenString = LanguageManager.Instance.GetTextValue(translationRootKey);

        if(finalGivenString == string.Empty) {
            finalGivenString = "MISSING TRANSLATION FOR " + LanguageManager.Instance.CurrentlyLoadedCulture.englishName.ToUpper();
            if(Debug.isDebugBuild)
                Debug.Log("missing translation for: " + translationRootKey + "  (language: " + LanguageManager.Instance.CurrentlyLoadedCulture.englishName + ")");
        }
        return finalGivenString;
    }

    public void RevealText() {
        Reveal(GetFinalTextValueFromKey());
    }

    public void RevealText(string customText) {
        Reveal(customText);
    }

    private void OnTextTranslated(string customText) {
        Reveal(customText);
    }

    //slowly reveal the requested text
    private void Reveal(string textToReveal) {
        // An empty string would give no frames to show, so nothing is revealed.
        if(textToReveal == string.Empty) {
            if(Debug.isDebugBuild)
                Debug.Log("Cannot create seqence for empty string. Perhaps there is some translation missing");
            return;
        }

        // Fetched here because RevealText can be called by other components before Start, and
        // Start never caches it in UseRootKey mode.
        if(myText == null)
            myText = GetComponent<TextMeshProUGUI>();

        // The blur starts from the inspector values so the tweens below have something to ease
        // back to zero.
        myText.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineSoftness, startingSoftness);
        myText.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, startingDilate);

        // Frames are reused when the same text is revealed again; only a different final text
        // rebuilds them.
        if(seqence == null) {
            CreateStringSequence(textToReveal);
        } else if(seqence[0] != textToReveal) {
            CreateStringSequence(textToReveal);
        }

        // Shows the most scrambled frame at once so the real text does not flash before the
        // animation.
        myText.text = seqence[noOfFrames - 1];

        // Updates the mesh immediately so the auto-size component sees the new text's layout when
        // it is notified.
        myText.ForceMeshUpdate();

        TMProAutoSizeElement sizeElement = GetComponent<TMProAutoSizeElement>();

        if(sizeElement != null) {
            sizeElement.OnTextTranslated();
        }

        // The three coroutines run side by side. The decipher lasts about noOfFrames × 33 ms (40
        // frames ≈ 1.3 s), while the blur tweens last softnessTweenTime.
        StartCoroutine(Decypher());

        StartCoroutine(TweenDilate());
        StartCoroutine(TweenSoftness());
    }

    private void CreateStringSequence(string finalValue) {
        // Frame 0 holds the finished text, and each later frame scrambles one more visible
        // character. Every scrambled position gets a fresh random character each frame. For "AB"
        // with 40 frames: frame 0 is "AB", frame 1 has one random letter, and frames 2 to 39 have
        // both.
        seqence = new List<string>(noOfFrames);

        StringBuilder deciphering = new StringBuilder(finalValue);

        // Dashes are added before indexing so the positions taken from seqence[0] line up with the
        // builder; the dashes themselves are never scrambled.
        if(addDashesToButton) {
            deciphering.Insert(0, '-');
            deciphering.Append('-');
        }

        seqence.Add(deciphering.ToString());

        // The pool of scramble characters comes from the translation table.
        char[] randomCodeChars = LanguageManager.Instance.GetTextValue("1_MENU_LANG_DECYPHER_CHARS").ToCharArray();

        List<int> visibleCharsIndexesToCaclulate = VisibleCharsIndexes(seqence[0]);
        List<int> decipheredIndexes = new List<int>(finalValue.Length);
        if(visibleCharsIndexesToCaclulate.Count > 0) {
            // The first position is chosen before the loop so frame 1 already differs from the
            // final text.
            int firstCalculated = visibleCharsIndexesToCaclulate[UnityEngine.Random.Range(0, visibleCharsIndexesToCaclulate.Count)];
            decipheredIndexes.Add(firstCalculated);
            visibleCharsIndexesToCaclulate.Remove(firstCalculated);
        }

        while(seqence.Count < noOfFrames) {
            for(int i = 0; i < decipheredIndexes.Count; i++) {
                deciphering[decipheredIndexes[i]] = randomCodeChars[UnityEngine.Random.Range(0, randomCodeChars.Length)];
            }
            seqence.Add(deciphering.ToString());

            // Once every visible character is scrambled, the remaining frames keep re-randomising
            // the same positions.
            if(visibleCharsIndexesToCaclulate.Count > 0) {
                int new_index = visibleCharsIndexesToCaclulate[UnityEngine.Random.Range(0, visibleCharsIndexesToCaclulate.Count)];
                decipheredIndexes.Add(new_index);
                visibleCharsIndexesToCaclulate.Remove(new_index);
            }
        }
    }


    //check text for special characters used by TMPro and we don't want to replace
    private List<int> VisibleCharsIndexes(string textValue) {
        // Collects the positions that may be scrambled, skipping rich-text tags from '<' through
        // '>' inclusive, whitespace and dashes. Example: "<b>Hi</b>" gives 3 and 4.
        List<int> result = new List<int>(textValue.Length);
        bool skipTextMarkUp = false;
        for(int i = 0; i < textValue.Length; i++) {
            if(textValue[i] == '<') {
                skipTextMarkUp = true;
            }
            if(skipTextMarkUp == false && !char.IsWhiteSpace(textValue[i]) && textValue[i] != '-') {
                result.Add(i);
            }
            if(textValue[i] == '>') {
                skipTextMarkUp = false;
            }
        }
        return result;
    }

    IEnumerator Decypher() {
        float totalDT = 0f;

        int displayFrame = noOfFrames - 1;
        myText.text = seqence[displayFrame];

        while(true) {
            totalDT += Time.deltaTime;
            // An if rather than a loop means at most one frame advances per update; leftover time
            // carries over, so later updates catch up.
            if(totalDT > 0.033333f) { //~33ms ~ 30 times per second
                myText.text = seqence[displayFrame];
                displayFrame--;
                totalDT -= 0.033333f;
            }

            if(displayFrame < 0)
                break;

            yield return null;
        }
        // Ends on frame 0 so the exact final text stays, then notifies components on this
        // GameObject, such as a scene loader waiting to continue.
        myText.text = seqence[0];
        gameObject.SendMessage("OnDecypherFinished", SendMessageOptions.DontRequireReceiver);
    }

    IEnumerator TweenSoftness() {
        // Eases softness linearly to zero over softnessTweenTime: from 0.6 over 1.2 s it falls by
        // 0.5 per second. A start value at or below zero goes straight to the final zero.
        float softness = myText.fontMaterial.GetFloat(ShaderUtilities.ID_OutlineSoftness);

        //makes the display blurry like in old CRT displays
        float softnessTempo = softness / softnessTweenTime;

        while(softness > 0f) {
            softness -= (softnessTempo * Time.deltaTime);
            myText.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineSoftness, softness);
            yield return null;
        }

        myText.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineSoftness, 0f);

    }

    IEnumerator TweenDilate() {
        float dilate = myText.fontMaterial.GetFloat(ShaderUtilities.ID_FaceDilate);

        // dilate is negative, so the rate is negative too and subtracting it raises the value
        // toward zero: -0.15 over 1.2 s rises by 0.125 per second.
        float dilateTempo = dilate / softnessTweenTime;

        while(dilate < 0f) {
            dilate -= (dilateTempo * Time.deltaTime);
            myText.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, dilate);
            yield return null;
        }

        myText.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, 0f);
    }



}
