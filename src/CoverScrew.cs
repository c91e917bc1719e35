/*
 * Handles one screw on the cover. Start places a hole sprite under InteriorBackground and a faint
 * child copy of the screw that shines every 3–7 s. A touch plays the unscrew animation and a
 * random sound, disables the collider and pushes back the cover hint. DestroyScrew, when invoked,
 * reports to MainCover and removes the screw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoverScrew : MonoBehaviour {

	public AudioClip[] unscrewSounds;
	public GameObject backCoverScrewHolePrefab;
	public GameObject screwGhostPrefab;

	[HideInInspector]
	public bool unScrewed;

	private Animator animator;
	private Animator screwGhostAnimator;
	private MainCover cover;
	private CoverInstruction ci;

	void Start () 
	{
		animator = GetComponent<Animator>();
		cover = FindObjectOfType<MainCover>();

		StartCoroutine(Shine());

		GameObject _holeGO = Instantiate(backCoverScrewHolePrefab, transform.position, Quaternion.identity);
		// Needs a scene object named InteriorBackground.
		_holeGO.transform.SetParent(GameObject.Find("InteriorBackground").transform);

		GameObject _ghostGO = Instantiate(screwGhostPrefab, transform.position, Quaternion.identity, transform);
		screwGhostAnimator = _ghostGO.GetComponent<Animator>();
		SpriteRenderer _rend = _ghostGO.GetComponent<SpriteRenderer>();
		_rend.sprite = GetComponent<SpriteRenderer>().sprite;
		// The ghost copies the screw sprite at 30% opacity.
		_rend.color = new Color(1f, 1f, 1f, 0.3f);

		ci = FindObjectOfType<CoverInstruction>();
	}

	private IEnumerator Shine ()
	{
		while (!unScrewed)
		{
			// unScrewed is checked only after each wait, so one more shine can fire after
			// unscrewing.
			yield return new WaitForSeconds(Random.Range(3f, 7f));
			screwGhostAnimator.SetTrigger ("shine");
		}
	}

	private void OnTouchDown()
	{
		if (!unScrewed)
		{
			UnscrewScrew();
		}
	}

	public void UnscrewScrew()
	{
		animator.SetTrigger("unscrew");
		screwGhostAnimator.SetTrigger ("unscrew");
		// The int Random.Range upper bound is exclusive, so every clip can be picked.
		SoundManager.Instance.PlayRandomizedSfx(unscrewSounds[Random.Range(0, unscrewSounds.Length)], 0.95f, 1.05f, true, 1f);
		unScrewed = true;
		// Disabling the collider blocks further touches as well as the flag.
		GetComponent<BoxCollider2D>().enabled = false;

		if (ci != null)
		{
			ci.ResetDelay();
		}
	}

	//INVOKED
	private void DestroyScrew()
	{
		cover.ScrewUnscrewed();
		Destroy(gameObject);
	}
}
