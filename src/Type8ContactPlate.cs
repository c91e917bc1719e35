/*
 * A sliding contact plate paired with a twin across a lock. While touched, LateUpdate follows the
 * finger vertically within a clamped range; once released, Update eases it back to targetPos with
 * SmoothDamp. Leaving originalPos by 0.01 or more marks the lock broken, and returning within that
 * margin closes it again. With one input source the pair is linked: the plate touched last leads
 * and the other mirrors its Y. Isolators shift targetPos so a released pair rests apart.
 */
using System.Linq;
using UnityEngine;

public class Type8ContactPlate : MonoBehaviour
{
	/// <summary>
	/// North plates move between targetPos.y and 0.7 in local Y, south plates between -0.7 and
	/// targetPos.y.
	/// </summary>
	public bool isNorthern;
	public Type8ContactPlate myTwin;
	public AudioClip disconnectSound;
	public AudioClip connectSound;
	/// <summary>
	/// Set on touch-down and cleared on the twin at the same time. In linked mode only the leader
	/// eases itself and the other mirrors it.
	/// </summary>
	public bool iAmLeader;
	/// <summary>
	/// Cached local Y, read by the twin for mirroring and by the lock and target checks.
	/// </summary>
	public float currentYPosition;
    public GameObject sparkPrefab;
    public bool lockBroken;
    public float posResetTime = 0.4f;

    private TouchInput2D inputManager;
	private FingerIDPos myFinger;
	private FingerIDPos searchedFinger;
	private Vector2 originalPos;
	private Vector2 targetPos;
	private Vector2 offset;
    private Vector2 currentVelocity;
    private float myPitch;
	private bool isTouched;
	private bool isLinked;

	void Start()
	{
		inputManager = GameObject.Find("MainCamera").GetComponent<TouchInput2D>();

		// Set a random pitch for the sound
		if (isNorthern)
		{
			myPitch = Random.Range(1.0f, 1.3f);
		}
		else if (!isNorthern)
		{
			myPitch = Random.Range(0.6f, 0.9f);
		}

		// Plates are not lined
		originalPos = new Vector3(0, 0, -0.1f);
		currentYPosition = originalPos.y;
		targetPos = originalPos;

		// Player does not use two fingers
		if (AppModel.Instance.NoOfInputSources() == 1)
		{
			isLinked = true;
		}
	}

	void Update()
	{ 
		// A linked non-leader skips easing here because LateUpdate mirrors it instead.
		if (!isLinked || iAmLeader)
		{
			// Eases only while released. The 0.001 tolerance in AtTargetPos stops the motion once
			// close enough.
			if (!isTouched && !AtTargetPos())
			{
				transform.localPosition = Vector2.SmoothDamp(transform.localPosition, targetPos, ref currentVelocity, posResetTime, 100f, Time.deltaTime);
			}
		}

        currentYPosition = transform.localPosition.y;

        // Checks if the locks broke
        if (!lockBroken && IsLockBroken())
		{
            // Sound plays only from the first plate of a pair to break, for both plates; the twin
            // then finds its partner already broken and stays silent.
            if (!myTwin.lockBroken)
            {
                SoundManager.Instance.PlayRandomizedSfx(disconnectSound, myPitch, myPitch, true, 1f);
                myTwin.PlayDisconectSound();
            }
            lockBroken = true;
		}
		else if (lockBroken && !IsLockBroken())
		{
            // Reconnect sounds wait until the twin has reconnected, so they play when the last
            // plate of the pair returns.
            if (!myTwin.lockBroken)
            {
                SoundManager.Instance.PlayRandomizedSfx(connectSound, myPitch, myPitch, true, 0.7f);
                myTwin.PlayLockedSound();
            }
            // Snaps to the exact rest position, since closing is detected within 0.01.
            transform.localPosition = originalPos;
			lockBroken = false;
		}
	}

	private void LateUpdate()
	{
		if (isTouched)
		{
			// Looks up the tracked finger by ID each frame. If it is gone, the plate is released.
			searchedFinger = inputManager.fingerPositions.Where(x => x.FingerID == myFinger.FingerID).FirstOrDefault();
			if (searchedFinger != null) 
			{
				// The stored offset keeps the grabbed point under the finger instead of jumping
				// the plate's centre to it.
				float newYPosition = searchedFinger.FingerPosition.y + offset.y;
				if (isNorthern)
				{
					// Clamping to targetPos means an inserted isolator at 0.09 keeps a held north
					// plate at 0.09 or higher.
					newYPosition = Mathf.Clamp(newYPosition, targetPos.y, 0.7f);
				}
				else if (!isNorthern)
				{
					newYPosition = Mathf.Clamp(newYPosition, -0.7f, targetPos.y);
				}

				transform.localPosition = new Vector3(0, newYPosition, -0.1f);
			}
			else
			{
				MoveTowardsTargetPos();
			}

            currentYPosition = transform.localPosition.y;
        }
		
		if (isLinked && !isTouched && !iAmLeader)
		{
			// Mirrors the leader: a twin at 0.3 puts this plate at -0.3.
			transform.localPosition = new Vector3(0, -1 * myTwin.currentYPosition, -0.1f);
		}
	}

	// Return true if the lock broke
	public bool IsLockBroken()
	{
        if (Mathf.Abs(currentYPosition - originalPos.y) < 0.01f)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	private bool AtTargetPos()
	{ 
		if (Mathf.Abs(currentYPosition - targetPos.y) < 0.001f)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public void PlayLockedSound()
	{
		SoundManager.Instance.PlayRandomizedSfx(connectSound, myPitch, myPitch, true, 1f);
	}

	public void PlayDisconectSound()
	{
		SoundManager.Instance.PlayRandomizedSfx(disconnectSound, myPitch, myPitch, true, 1f);
	}

	private void MoveTowardsTargetPos()
	{
		myFinger = null;
		isTouched = false;
	}

	// Called when the players finger touches the buzzwire
	public void ForceResetToOriginalPos()
	{
		// Drops the finger so the plate eases back. The spark spawns 0.6 world units above a north
		// plate or below a south plate.
		myFinger = null;
		isTouched = false;

		Vector2 sparkPos = Vector2.zero;
		if (isNorthern)
		{
			sparkPos = new Vector2(transform.position.x, transform.position.y + 0.6f);
		}
		else if (!isNorthern)
		{
			sparkPos = new Vector2(transform.position.x, transform.position.y - 0.6f);
		}
		Instantiate(sparkPrefab, sparkPos, Quaternion.identity);
	}

	// Called when an isolator is inserted
	public void InsertIsolator(float contactPointY)
	{
		// The south target is negated so the pair opens symmetrically. For example, 0.09 gives
		// north 0.09 and south -0.09.
		if (isNorthern)
		{
			targetPos = new Vector3(0, contactPointY, -0.1f);
		}
		else
		{
			targetPos = new Vector3(0, -contactPointY, -0.1f);
		}
	}

	public void RemoveIsolator()
	{
		targetPos = originalPos;
	}

	private void OnTouchDown(Vector2 hitPoint)
	{
		myFinger = inputManager.fingerPositions.Find(x => x.FingerPosition == hitPoint);
		// Offset from the touch point to the plate's position, applied in LateUpdate.
		offset = (Vector2)transform.localPosition - hitPoint;

		isTouched = true;
		// Makes this plate the one that moves itself; the twin becomes the follower in linked
		// mode.
		iAmLeader = true;
		myTwin.iAmLeader = false;
	}

	private void OnTouchExit()
	{
		MoveTowardsTargetPos();
	}

	private void OnTouchUp()
	{
		MoveTowardsTargetPos();
	}
}
