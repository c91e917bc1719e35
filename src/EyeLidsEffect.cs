/*
 * Forwards blink and explosion eye-closing requests to this object's Animator as triggers.
 */
using UnityEngine;


public class EyeLidsEffect : MonoBehaviour
{
	private Animator myAnim;

	void Start ()
	{
		myAnim = GetComponent<Animator> ();
	}

	public void BlinkEyes()
	{
		myAnim.SetTrigger ("eyeBlink");
	}

	public void ExplosionShutEyes()
	{
		myAnim.SetTrigger ("eyeExplodeClose");
	}
}
