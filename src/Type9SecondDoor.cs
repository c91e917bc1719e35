/*
 * Slides the second door the same way as the main door, between y = −0.558 closed and y = 0.8
 * open, easing in Update and snapping within 0.01 units. Opening reveals the date digits and
 * closing hides them, so the date can only be read while this door is open.
 */
using UnityEngine;


public class Type9SecondDoor : MonoBehaviour {

    public AudioClip openSound;
    public AudioClip closeSound;
    public AudioClip doorSnapSound;

    public Type9DateButtonsController dateController;

    Vector3 originalPos;
    Vector3 openPos;

    Vector3 targetPos;
    Vector3 refVelocity;

    [SerializeField]
    bool isOpen;

    [SerializeField]
    bool isAtTargetPos = true;



    void Start () {
        originalPos = new Vector3 (transform.localPosition.x, -0.558f, transform.localPosition.z);
        targetPos = originalPos;
        transform.localPosition = originalPos;

        openPos = new Vector3(originalPos.x, 0.8f, originalPos.z);
    }
	
	void Update () {
		if (!isAtTargetPos) {
            transform.localPosition = Vector3.SmoothDamp (transform.localPosition, targetPos, ref refVelocity, 0.5f);
            if ((targetPos - transform.localPosition).magnitude < 0.01f) {
                transform.localPosition = targetPos;
                isAtTargetPos = true;
                SoundManager.Instance.PlayRandomizedSfx(doorSnapSound, 0.8f, 1.2f, true, 1f);
            }
        }
	}

    /// <summary>
    /// The isOpen guard means repeated passing checks do not restart the digits' fade-in.
    /// </summary>
    public void Open() {
        if (!isOpen) {
            isAtTargetPos = false;
            targetPos = openPos;
            SoundManager.Instance.PlayRandomizedSfx(openSound, 1.2f, 1.5f, true, 1f);
            isOpen = true;
            dateController.SetDigitsActive(true);
        }
    }

    public void Close() {
        if (isOpen) {
            isAtTargetPos = false;
            targetPos = originalPos;
            SoundManager.Instance.PlayRandomizedSfx(closeSound, 1.2f, 1.5f, true, 1f);
            isOpen = false;
            dateController.SetDigitsActive(false);
        }
    }

}
