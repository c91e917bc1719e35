/*
 * Fades a TextMesh Pro label in or out by changing its alpha in a coroutine, using the same
 * per-second step as the image fader. Start records the label's color as the fade-in target and
 * hides the label unless startsVisible is set. One FadeIn overload replaces that target with a
 * custom color, but only its alpha is used, because the coroutine keeps the text's current RGB.
 * Every fade stops the running one first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;

public class FaderUITMText : MonoBehaviour
{
    private TextMeshProUGUI myText;
    private Color targetColor = Color.magenta;
    public bool startsVisible;

    void Start()
    {
        myText = this.GetComponent<TextMeshProUGUI>();
        targetColor = myText.color;
        if (startsVisible == false)
        {
            myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, 0f);
        }
    }

    public void FadeIn(float fadeTime, float targetAlfaModifier = 1f)
    {
        StopAllCoroutines();
        if (myText == null)
        {
            myText = this.GetComponent<TextMeshProUGUI>();
        }
        if (targetColor == Color.magenta)
        {
            targetColor = myText.color;
        }
        StartCoroutine(FadeInCoroutine(fadeTime, targetAlfaModifier));
    }

    /// <summary>
    /// The custom color stays the target, so later plain FadeIn calls aim at its alpha rather than
    /// the label's original one.
    /// </summary>
    public void FadeIn(float fadeTime, Color customColor, float targetAlfaModifier = 1f)
    {
        StopAllCoroutines();
        if (myText == null)
        {
            myText = this.GetComponent<TextMeshProUGUI>();
        }
        targetColor = customColor;
        StartCoroutine(FadeInCoroutine(fadeTime, targetAlfaModifier));
    }

    IEnumerator FadeInCoroutine(float fadeTime, float targetAlfaModifier)
    {
        while (myText.color.a < targetColor.a * targetAlfaModifier)
        {
            Color c = new Color(myText.color.r, myText.color.g, myText.color.b, myText.color.a);

            c.a += (1f / fadeTime) * Time.deltaTime;

            myText.color = c;
            yield return null;
        }
        myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, targetColor.a * targetAlfaModifier);
    }

    public void FadeOut(float fadeTime, float targetAlfa = 0f)
    {
        StopAllCoroutines();
        if (myText == null)
        {
            myText = this.GetComponent<TextMeshProUGUI>();
        }
        if (targetColor == Color.magenta)
        {
            targetColor = myText.color;
        }
        StartCoroutine(FadeOutCoroutine(fadeTime, targetAlfa));
    }

    IEnumerator FadeOutCoroutine(float fadeTime, float targetAlfa)
    {
        while (myText.color.a > targetAlfa)
        {
            Color c = new Color(myText.color.r, myText.color.g, myText.color.b, myText.color.a);

            // Alpha falls by 1/fadeTime per second, so going from 1 to 0 with fadeTime 0.6 takes
            // about 0.6 seconds. The final assignment below corrects any undershoot.
            c.a -= (1f / fadeTime) * Time.deltaTime;

            myText.color = c;
            yield return null;
        }
        myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, targetAlfa);
    }
}
