/*
 * Spark effect that plays a randomized short-circuit sound when created and destroys its own
 * object after destroyDelay seconds, 2 by default.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Type8Spark : MonoBehaviour
{
    public AudioClip shortCuircuSound;
    public float destroyDelay = 2f;

	void Start ()
    {
        SoundManager.Instance.PlayRandomizedSfx(shortCuircuSound, 0.7f, 1.3f, true, 1f);
        StartCoroutine(AutoDestruct(destroyDelay));
	}

    IEnumerator AutoDestruct(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(gameObject);
    }
}
