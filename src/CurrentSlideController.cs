/*
 * Spawns one marker per slide under this object and marks only the current slide's marker as
 * active through its animator.
 */
using UnityEngine;

public class CurrentSlideController : MonoBehaviour {

	public GameObject markerPrefab;

	private Animator[] markerAnimators;

	public void SetUpMarkers(int slideCount)
	{
		markerAnimators = new Animator[slideCount];

		for (int i = 0; i < slideCount; i++)
		{
			GameObject marker = Instantiate (markerPrefab, transform);
			marker.transform.localPosition = Vector3.zero;
			marker.transform.localScale = Vector3.one;
			markerAnimators [i] = marker.GetComponent<Animator> ();
		}
	}

	public void SetCurrentSlide(int slideIndex)
	{
		// SetUpMarkers must run first to build the array; an index outside 0 to count-1 leaves
		// every marker inactive.
		for (int i = 0; i < markerAnimators.Length; i++)
		{
			if (i != slideIndex)
			{
				markerAnimators [i].SetBool ("isActive", false);
			}
			else if (i == slideIndex)
			{
				markerAnimators [i].SetBool ("isActive", true);
			}
		}
	}
}
