/*
 * Hides each glow sprite whose flag is off in the inspector, then starts the pulse animation after
 * a delay.
 */
using UnityEngine;

public class ArmIndicatorShine : MonoBehaviour {

	public bool westGlowEnabled = true;
	public bool eastGlowEnabled = true;
	public SpriteRenderer westGlow;
	public SpriteRenderer eastGlow;

	private Animator myAnim;

	void Start ()
	{
		myAnim = GetComponent<Animator>();

		if (!westGlowEnabled)
		{
			westGlow.enabled = false;
		}

		if (!eastGlowEnabled)
		{
			eastGlow.enabled = false;
		}
	
		// A random 0–2 s delay keeps several indicators from pulsing in step.
		Invoke("StartPulsating", Random.Range(0f, 2f));
	}

	private void StartPulsating()
	{
		myAnim.SetTrigger("startPulsating");
	}
}
