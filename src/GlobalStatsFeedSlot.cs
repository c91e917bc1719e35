/*
 * A place in a scene where the global stats feed shows one line at a time on the text of this object:
 * the line fades in, stays and fades out for the config's durations, following the live numbers,
 * and the slot is busy (IsShowingText) until the line is gone.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class GlobalStatsFeedSlot : MonoBehaviour
{
    public bool IsShowingText { get; private set; }

    public void ShowStatFeed(GlobalStatsFeedShowConfig config)
    {
        IsShowingText = true;
        StartCoroutine(CoR_ShowStatFeed(config));
    }

    IEnumerator CoR_ShowStatFeed(GlobalStatsFeedShowConfig config)
    {
        TMP_Text myText = GetComponent<TMP_Text>();
        float endTime = config.AppearTime + config.StayTime + config.FadeTime;
        for (float t = 0f; t < endTime; t += Time.deltaTime)
        {
            float alpha = t < config.AppearTime ? t / config.AppearTime : Mathf.Clamp01((endTime - t) / config.FadeTime);
            myText.text = config.Text;
            myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, alpha);
            yield return null;
        }
        myText.text = "";
        IsShowingText = false;
    }
}
