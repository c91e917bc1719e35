/*
 * Slides the main door on its local y axis between a closed and an open height. Open and Close
 * only set a target and play a sound, and both ignore calls that would not change the state.
 * Update eases the door toward the target each frame until it is close enough to snap. Closing
 * also hides the date digits through the date controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Type9MainDoor : MonoBehaviour {

    public AudioClip openSound;
    public AudioClip closeSound;
    public AudioClip doorSnapSound;

    public Type9LetterButton[] letterButtons;
    public Type9DateButtonsController dateButtonsController;

    Vector3 originalPos;
    Vector3 openPos;

    Vector3 targetPos;
    Vector3 refVelocity;

    [SerializeField]
    bool isOpen;

    [SerializeField]
    bool isAtTargetPos = true;



    /// <summary>
    /// The closed height is forced to y = −0.1 and the open height to y = 2.55, keeping the scene's
    /// x and z.
    /// </summary>
    void Awake () {
        originalPos = new Vector3 (transform.localPosition.x, -0.1f, transform.localPosition.z);
        targetPos = originalPos;
        transform.localPosition = originalPos;

        openPos = new Vector3(originalPos.x, 2.55f, originalPos.z);
    }
	
	void Update () {
		if (!isAtTargetPos) {
            // SmoothDamp uses a 0.5 s smoothing time and keeps refVelocity across frames; within
            // 0.01 units the door snaps to the target and plays the snap sound once.
            transform.localPosition = Vector3.SmoothDamp (transform.localPosition, targetPos, ref refVelocity, 0.5f);
            if ((targetPos - transform.localPosition).magnitude < 0.01f) {
                transform.localPosition = targetPos;
                isAtTargetPos = true;
                SoundManager.Instance.PlayRandomizedSfx(doorSnapSound, 0.8f, 1.2f, true, 1.5f);
            }
        }
	}

    public void Open() {
        if (!isOpen) {
            isAtTargetPos = false;
            targetPos = openPos;
            SoundManager.Instance.PlayRandomizedSfx(openSound, 0.8f, 1.2f, true, 1f);
            isOpen = true;
        }
    }

    public void Close() {
        if (isOpen) {
            isAtTargetPos = false;
            targetPos = originalPos;
            SoundManager.Instance.PlayRandomizedSfx(closeSound, 0.8f, 1.2f, true, 1f);
            isOpen = false;
            dateButtonsController.SetDigitsActive(false);
        }
    }

    IEnumerator DepressButtonsProtectedByMe() {
        yield return new WaitForSeconds(0.6f);
        foreach(Type9LetterButton l in letterButtons) {
            l.SetButtonDepressed();
        }
    }

}
