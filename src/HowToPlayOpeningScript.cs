using UnityEngine;

public class HowToPlayOpeningScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		transform.GetComponent<StandardPopup> ().ShowPopup ();
	}
}
