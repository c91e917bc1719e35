/*
 * Keeps one persistent menu audio object that plays a tick clip and background music. It fades the
 * music out on request and starts a countdown timer in step with the tick clip. Awake keeps the
 * first instance in Instance and carries it across scene loads. SyncTimerToAudio hands over the
 * timer and starts a coroutine that starts it, then destroys this GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuBackgroundTicks : MonoBehaviour {

    public AudioSource ticksAudioSource;
    public AudioSource musicAudioSource;
    public static MenuBackgroundTicks Instance;

    [SerializeField] private bool _playMusicOnStart;

    private CountDownTimer timer;

    public float startingVolume = 0.5f;
    public float currentVolume = 0.5f;

    private void Awake() {
        //singleton just in case
        if(Instance == null)
            Instance = this;
        else if(Instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);
    }

	void Start () {
        // Reads the music source's own volume so fades start from the level actually set on it.
        startingVolume = musicAudioSource.volume;
        currentVolume = startingVolume;

        if(musicAudioSource.isPlaying == false) {
            if(_playMusicOnStart) {
                musicAudioSource.PlayDelayed(4f);
            }
        }
    }

    public void FadeOutMusic(float fadeOutTime) {
        StartCoroutine(FadeOut(fadeOutTime));
    }

    /// <summary>
    /// Lowers the volume by 1/time per second whatever the start level, so from 0.5 with time 5 the
    /// music is silent after about 2.5 seconds.
    /// </summary>
    IEnumerator FadeOut(float time) {

        while(currentVolume > 0f) {
            currentVolume -= ((1f/time) * Time.deltaTime);
            musicAudioSource.volume = currentVolume;
            yield return null;
        }

        currentVolume = 0f;
        musicAudioSource.Stop();
    }

    public void SyncTimerToAudio(CountDownTimer _timer) {
        timer = _timer;
        StartCoroutine(CheckForSecondTick());
    }

    /// <summary>
    /// Polls every frame until the tick playhead lies between samples 44100 and 80000. The extra
    /// second first moves past a playhead that is already beyond 44100.
    /// </summary>
    IEnumerator CheckForSecondTick() {
        yield return new WaitForSeconds(4f);

        if(ticksAudioSource.timeSamples > 44100) {
            yield return new WaitForSeconds(1f);
        }

        while(true) {
            if(ticksAudioSource.timeSamples > 44100 && ticksAudioSource.timeSamples < 80000) {
                if(timer != null)
                    timer.StartTimer();
                break;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        StopAllCoroutines();

        Destroy(gameObject);
    }

    public float TimeToNearestWeakTick() {
        // Seconds left in the tick clip: for an 88200-sample clip at 44100 Hz with the playhead at
        // 44100, (88200 − 44100) / 44100 = 1.
        float timeToTheEndBy1Sample = ((float)ticksAudioSource.clip.samples - (float)ticksAudioSource.timeSamples) / ticksAudioSource.clip.frequency;
        return timeToTheEndBy1Sample;
    }
}
