/*
 * Fades a UI Image or RawImage in or out by changing only its alpha in a coroutine, leaving RGB
 * untouched. Start captures the authored color as the fade-in target, then optionally hides the
 * image or begins a three-second fade-in. FadeIn and FadeOut stop any running fade before starting
 * their own, so the latest call always wins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FaderUIImage : MonoBehaviour {

    private MaskableGraphic myImage;
    /// <summary>
    /// Magenta means no target has been captured yet, so FadeIn and FadeOut take the current color
    /// when they run before Start.
    /// </summary>
    private Color targetColor = Color.magenta;
    public bool startsVisible;
    public bool fadeInOnStart = false;

	void Start ()
    {
        myImage = this.GetComponent<Image>();
        if (myImage == null)
        {
            myImage = this.GetComponent<RawImage>();
        }
        targetColor = myImage.color;
        if (startsVisible == false)
        {
            myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 0f);
        }

        if(fadeInOnStart == true)
        {
            FadeIn(3f);
        }
	}

    public void FadeIn(float fadeTime, float targetAlfaModifier = 1f)
    {
        if (myImage == null)
        {
            myImage = this.GetComponent<Image>();
            if (myImage == null)
            {
                myImage = this.GetComponent<RawImage>();
            }
        }
        if (targetColor == Color.magenta)
        {
            targetColor = myImage.color;
        }
        StopAllCoroutines();
        StartCoroutine(FadeInCoroutine(fadeTime, targetAlfaModifier));
    }

    IEnumerator FadeInCoroutine(float fadeTime, float targetAlfaModifier)
    {
        while (myImage.color.a < targetColor.a * targetAlfaModifier)
        {
            Color c = new Color(myImage.color.r, myImage.color.g, myImage.color.b, myImage.color.a);

            // Alpha rises by 1/fadeTime per second, so fadeTime is the time for a full change from
            // 0 to 1. With fadeTime 3, going from 0 to a target of 0.5 takes about 1.5 seconds.
            c.a += (1f / fadeTime) * Time.deltaTime;

            myImage.color = c;
            yield return null;
        }
        // The last step can overshoot, so alpha is set exactly to the target.
        myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, targetColor.a * targetAlfaModifier);
    }

    public void FadeOut(float fadeTime, float targetAlfa = 0f)
    {
        if (myImage == null)
        {
            myImage = this.GetComponent<Image>();
            if (myImage == null)
            {
                myImage = this.GetComponent<RawImage>();
            }
        }
        if (targetColor == Color.magenta)
        {
            targetColor = myImage.color;
        }
        StopAllCoroutines();
        StartCoroutine(FadeOutCoroutine(fadeTime, targetAlfa));
    }

    IEnumerator FadeOutCoroutine(float fadeTime, float targetAlfa)
    {
        while (myImage.color.a > targetAlfa)
        {
            Color c = new Color(myImage.color.r, myImage.color.g, myImage.color.b, myImage.color.a);

            c.a -= (1f / fadeTime) * Time.deltaTime;

            myImage.color = c;
            yield return null;
        }
        myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, targetAlfa);
    }
}
