/*
 * Runs the splash music and the logo on two parallel coroutines. Afterwards it opens the tutorial
 * scene if the tutorial has not been viewed yet, or the start scene otherwise. The waits use real
 * time, so Time.timeScale does not affect them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Only needed to play the music, and load next scene
public class SplashScreen : MonoBehaviour {

    public AudioClip splashScreenMusic;
    public float splashScreenDuration;
    public float delayTillUnityLogoAppear;

	void Start () {

        StartCoroutine(CoR_SplashScreen());
        StartCoroutine(CoR_UnityLogo());

    }

    IEnumerator CoR_SplashScreen() {
        SoundManager.Instance.PlaySingle(splashScreenMusic, true, 1f);
        yield return new WaitForSecondsRealtime(splashScreenDuration);

        LoadNext();
    }

    IEnumerator CoR_UnityLogo() {
        Animator logoAnimator = GetComponentInChildren<Animator>();
        yield return new WaitForSecondsRealtime(delayTillUnityLogoAppear);

        logoAnimator.SetBool("show" , true);
    }

    void LoadNext() {
        if(PrefsManager.GetTutorialViewed() == false) {
            LevelManager.Instance.LoadLevel("01a_HowToPlay");
        } else {
            LevelManager.Instance.LoadLevel("01a_Start");
        }
    }
}
