/*
 * Pairs a finger id with its position; the Vector3 argument is stored as a Vector2, which drops z.
 */
using UnityEngine;

public class FingerIDPos {

	public FingerIDPos(int _fingerID, Vector3 _fingerPosition){
		FingerID = _fingerID;
		FingerPosition = _fingerPosition;
	}

	public int FingerID { get; set; }
	public Vector2 FingerPosition { get; set; }

}
