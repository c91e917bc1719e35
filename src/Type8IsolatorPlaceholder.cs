/*
 * Slot for an isolator between two contact plates. Touch-down, if the plates are at least twice
 * isolatedContactPoint apart, shows the pressed sprite and moves both plates' targets to
 * ±isolatedContactPoint. On touch-up or exit the slot toggles. An empty slot with room gets the
 * isolator with its sprite and sound, and a filled slot loses it, resetting both plates' targets
 * to rest.
 */
using UnityEngine;

public class Type8IsolatorPlaceholder : MonoBehaviour
{
	public Sprite defaultSprite;
	public Sprite downSprite;
	public Sprite upSprite;
	public float isolatedContactPoint = 0.09f;
	public AudioClip insertClip;
	public AudioClip removeClip;
	public Type8ContactPlate myNorthContactPlate;
	public Type8ContactPlate mySouthContactPlate;

	private SpriteRenderer mySprite;
	private bool isIsolated;
	
	void Start ()
	{
		mySprite = GetComponent<SpriteRenderer>();
		mySprite.sprite = defaultSprite;
	}

	// Checks if there is enough space between both plates
	private bool IsEnoughtRoomForIsolator()
	{
		// With the default 0.09, the plates must be at least 0.18 apart in local Y.
		if (myNorthContactPlate.transform.localPosition.y - mySouthContactPlate.transform.localPosition.y >= isolatedContactPoint * 2f) 
		{
			return true;
		}
		return false;
	}

	private void OnTouchDown()
	{ 
		if (IsEnoughtRoomForIsolator())
		{
			mySprite.sprite = downSprite;
			// Only retargets the plates. isIsolated and the sound wait for release.
			myNorthContactPlate.InsertIsolator(isolatedContactPoint);
			mySouthContactPlate.InsertIsolator(isolatedContactPoint);
		}
	}
	
	private void OnTouchUp()
	{ 
		// Release toggles the slot: insert if empty with room, remove if already filled.
		if (IsEnoughtRoomForIsolator() && !isIsolated)
		{
			InsertIsolator();
		}
		else if (isIsolated)
		{
			RemoveIsolator();
		}
	}

	private void OnTouchExit()
	{
		if (IsEnoughtRoomForIsolator() && !isIsolated)
		{
			InsertIsolator();
		}
		else if (isIsolated)
		{
			RemoveIsolator();
		}
	}

	private void InsertIsolator()
	{
		isIsolated = true;
		mySprite.sprite = upSprite;
		SoundManager.Instance.PlayRandomizedSfx(insertClip, 0.8f, 1.2f, true, 1f);
		myNorthContactPlate.InsertIsolator(isolatedContactPoint);
		mySouthContactPlate.InsertIsolator(isolatedContactPoint);
	}

	private void RemoveIsolator()
	{
		isIsolated = false;
		mySprite.sprite = defaultSprite;
		SoundManager.Instance.PlayRandomizedSfx(removeClip, 0.8f, 1.2f, true, 1f);
		myNorthContactPlate.RemoveIsolator();
		mySouthContactPlate.RemoveIsolator();
	}
}
