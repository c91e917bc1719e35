/*
 * Plays the lose screen as a timed sequence: quote text, author, newspaper, music, then the two
 * buttons, with the waits read from intervals. SkipAnimations stops that coroutine and jumps to
 * the final state. Two flags make sure the newspaper trigger and the music run at most once,
 * whichever path reaches them first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class LoseEffects : MonoBehaviour {

    public AudioClip loseMusic;

    public FaderUITMText quoteText;
    public FaderUITMText quoteAuthor;
    public Animator quoteAnimator;
    public LoseNeewsfeed loseNeewsfeed;

    public FadingButton tryAgainButton;
    public FadingButton backToMainButton;

    /// <summary>
    /// Needs at least four entries, because ShowSequence reads indices 0 to 3 as waits in seconds.
    /// </summary>
    public float[] intervals;

    bool loseMusicWasPlayed = false;
    bool newspaperWasShown = false;

    #region Initial setup
    void Start () {
        StartCoroutine(ShowSequence());
	}

    IEnumerator ShowSequence()
    {

        yield return null;
        quoteText.FadeIn(5,1);

        yield return new WaitForSeconds(intervals[0]);
        quoteAuthor.FadeIn(5, 1);

        yield return new WaitForSeconds(intervals[1]);
        quoteAnimator.SetTrigger("moveUp");
        loseNeewsfeed.ShowNewspaper();
        newspaperWasShown = true;

        yield return new WaitForSeconds(intervals[2]);
        PlayLoseMusic();

        yield return new WaitForSeconds(intervals[3]);
        tryAgainButton.SetButtonActive(true);
        backToMainButton.SetButtonActive(true);
    }
    #endregion

    #region Skip Animation panel
    public void SkipAnimations()
    {
        StopAllCoroutines();
        // Reissues both quote fades with a first argument of 2 instead of 5, whether or not the
        // sequence had already started them.
        quoteText.FadeIn(2, 1);
        quoteAuthor.FadeIn(2, 1);
        if (newspaperWasShown == false)
        {
            quoteAnimator.SetTrigger("moveUp");
            loseNeewsfeed.ShowNewspaper();
            newspaperWasShown = true;
        }
        tryAgainButton.SetButtonActive(true);
        backToMainButton.SetButtonActive(true);
        PlayLoseMusic();
    }

    void PlayLoseMusic()
    {
        if (loseMusicWasPlayed == false)
        {
            SoundManager.Instance.PlayMusic(loseMusic, 1.0f, false);
            loseMusicWasPlayed = true;
        }
    }
    #endregion

}
