/*
 * Turns screen touches into messages on 2D colliders under a layer mask, as seen through this
 * object's camera. Each frame while raycasting, it records every finger's world position, rebuilds
 * the set of touched objects and sends OnTouchDown, OnTouchEntered, OnTouchStay, OnTouchUp and
 * OnTouchExit based on the touch phase and last frame's set. Raycasting can begin at Start, and it
 * can be stopped and resumed, with a 0.2-second delay on resume.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TouchInput2D : MonoBehaviour {

	public LayerMask touchInputMask;
	public bool raycastOnStart = true;

	/// <summary>
	/// Cleared every raycasting frame and refilled with one entry per current touch, whether it hit
	/// anything or not.
	/// </summary>
	public List<FingerIDPos> fingerPositions = new List<FingerIDPos> ();

	/// <summary>
	/// Objects hit this frame; touchListOld holds the previous frame's hits for the entry and exit
	/// checks.
	/// </summary>
	private List<GameObject> touchList = new List<GameObject>();
	private List<GameObject> touchListOld = new List<GameObject>();

	private Camera cam;
	private GameObject hoveredGB;
	private GameObject hoveredGBOld;

	/// <summary>
	/// Kept as a field, so the exit loop uses the last touch's hit point for every exit it sends.
	/// </summary>
	private RaycastHit2D hit;

	[SerializeField]
	private bool isRaycasting;

	private void Start ()
	{
		// Needs a Camera on the same object for the screen-to-world conversion.
		cam = GetComponent<Camera> ();

		if (raycastOnStart)
		{
			isRaycasting = true;
		}
	}

	/// <summary>
	/// Starts the raycasting.
	/// </summary>
	public void StartRaycasting()
	{
		StartCoroutine(StartRaycastingDelayed());
	}

	private IEnumerator StartRaycastingDelayed()
	{
		// A StopRaycasting call made during this wait is overridden when the wait ends.
		yield return new WaitForSeconds(0.2f);
		isRaycasting = true;
	}

	/// <summary>
	/// Stops the raycasting.
	/// </summary>
	public void StopRaycasting()
	{
		isRaycasting = false;
	}

	/// <summary>
	/// Determines whether this instance is object touched the specified objectToCheck.
	/// </summary>
	/// <returns><c>true</c> if this instance is object touched the specified objectToCheck; otherwise, <c>false</c>.</returns>
	/// <param name="objectToCheck">Object to check.</param>
	public bool IsObjectTouched(GameObject objectToCheck)
	{
		if (touchList.Count < 0)
		{
			return false;
		}
		// An object counts while any finger was on it in the latest frame with touches; a lifted
		// finger's object is removed in the frame the touch ends.
		if (touchList.Contains(objectToCheck))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Loads the pointer canvas prefab from Resources and instantiates it unparented.
	/// </summary>
	private void SpawnTVPointer()
	{
		GameObject loadedGB = Resources.Load ("TVElements/PointerCanvas", typeof(GameObject)) as GameObject;
		GameObject pointerCanvas = Instantiate (loadedGB);

	}

	// Update is called once per frame
	void Update ()
	{
		if (isRaycasting)
		{
			fingerPositions.Clear ();
			// With no touches, both lists keep their contents, so no exits are sent and
			// IsObjectTouched keeps the last result.
			if (Input.touchCount > 0)
			{
				// Current hits are copied to the old list before clearing, which keeps the
				// previous frame for comparison.
				touchListOld.Clear ();
				touchListOld.AddRange (touchList);
				touchList.Clear ();

				foreach (Touch touch in Input.touches)
				{
					Vector3 touchPos = cam.ScreenToWorldPoint((Vector3)(touch.position));

					// A zero-direction ray of length 1 only reports a collider lying under the
					// touch point.
					hit = Physics2D.Raycast((Vector2)touchPos, Vector2.zero, 1f, touchInputMask);
					fingerPositions.Add (new FingerIDPos (touch.fingerId, touchPos));

					if (hit.collider != null)
					{
						hoveredGB = hit.transform.gameObject;
						touchList.Add(hoveredGB);

						// Each phase check is independent; a Began touch only gets OnTouchDown,
						// even when the object is new this frame.
						if (touch.phase == TouchPhase.Began)
						{
							hoveredGB.SendMessage("OnTouchDown",hit.point, SendMessageOptions.DontRequireReceiver);
						}
						if (touch.phase == TouchPhase.Ended)
						{
							// Removing the object from both lists on Ended keeps the exit loop
							// below from also sending it OnTouchExit.
							touchList.Remove(hoveredGB);
							touchListOld.Remove (hoveredGB);
							hoveredGB.SendMessage("OnTouchUp",hit.point, SendMessageOptions.DontRequireReceiver);
						}
						// A moving or resting finger that lands on an object missing from last
						// frame's list sends OnTouchEntered.
						if (touch.phase == TouchPhase.Stationary && touch.phase != TouchPhase.Began && !touchListOld.Contains(hoveredGB))
						{
							hoveredGB.SendMessage("OnTouchEntered",hit.point, SendMessageOptions.DontRequireReceiver);
						}
						if(touch.phase == TouchPhase.Moved && touch.phase != TouchPhase.Began && !touchListOld.Contains(hoveredGB))
						{
							hoveredGB.SendMessage("OnTouchEntered",hit.point, SendMessageOptions.DontRequireReceiver);
						}
						// OnTouchStay is sent every frame the finger moves or rests on the object,
						// including the frame it enters.
						if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
						{
							hoveredGB.SendMessage("OnTouchStay",hit.point, SendMessageOptions.DontRequireReceiver);
						}
						// A cancelled touch sends OnTouchExit here and is removed from both lists,
						// so the loop below does not send it again.
						if (touch.phase == TouchPhase.Canceled)
						{
							touchList.Remove(hoveredGB);
							touchListOld.Remove (hoveredGB);
							hoveredGB.SendMessage("OnTouchExit",hit.point, SendMessageOptions.DontRequireReceiver);
						}
					}
				}

				// Objects that lost their finger since last frame get OnTouchExit, and destroyed
				// ones are skipped; a finger sliding from A to B sends OnTouchEntered to B and
				// then OnTouchExit to A in the same frame.
				foreach (GameObject touchOld in touchListOld)
				{
					if (!touchList.Contains(touchOld))
					{
						if (touchOld != null)
						{
							touchOld.SendMessage ("OnTouchExit", hit.point, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
		}
	}
}
