/*
 * Plays the about screen's intro animation and reveals the price bubble once a price has arrived
 * and the sequence is ready for it. Each enable resets both Animator show flags. After initalDelay
 * it starts the main sequence, then waits frame by frame until both SetPrice and
 * SetReadyToShowPrice have run.
 */
using System.Collections;
using TMPro;
using UnityEngine;


public class AboutFullAnimationControl : MonoBehaviour
{
    public TextMeshProUGUI priceLabel;
    public Animator mainSequenceAnimator;
    public Animator priceBubbleAnimator;
    public AudioClip[] sounds;

    public float initalDelay = 0.5f;
    /// <summary>
    /// This flag is not reset in OnEnable, so a price set once still counts when the screen is
    /// shown again.
    /// </summary>
    private bool priceLabelSet = false;
    private bool clearToShowPrice = false;


    public void SetPrice(string priceValue) {
        priceLabel.text = priceValue;
        priceLabel.ForceMeshUpdate ();
        priceLabelSet = true;
    }

    void OnEnable() {
        clearToShowPrice = false;
        mainSequenceAnimator.SetBool ("show", false);
        priceBubbleAnimator.SetBool ("show", false);

        StartCoroutine(CheckToShow());
    }

    IEnumerator CheckToShow() {
        yield return new WaitForSeconds (initalDelay);
        mainSequenceAnimator.SetBool ("show", true);

        while (!priceLabelSet || !clearToShowPrice) {
            yield return null;
        }
        priceBubbleAnimator.SetBool("show", true);
    }

    private void SetReadyToShowPrice() {
        clearToShowPrice = true;
    }

    /// <summary>
    /// Stops the waiting coroutine, so the next enable starts again from a clean reset.
    /// </summary>
    void OnDisable() {
        StopAllCoroutines ();
    }

    /// <summary>
    /// Out-of-range indexes are ignored; indexes 0 and 1 have their own settings and every higher
    /// index shares the last set.
    /// </summary>
    public void PlaySound(int soundIndex) {
        if (sounds == null || soundIndex >= sounds.Length || soundIndex < 0) {
            return;
        }

        if (soundIndex == 0) {
            SoundManager.Instance.PlayRandomizedSfx (sounds[soundIndex], 0.7f, 0.9f, true, 0.2f);
        } else if (soundIndex == 1) {
            SoundManager.Instance.PlayRandomizedSfx (sounds[soundIndex], 0.8f, 1f, true, 0.4f);
        } else {
            SoundManager.Instance.PlayRandomizedSfx (sounds[soundIndex], 0.5f, 0.6f, true, 0.2f);
        }
    }
}
