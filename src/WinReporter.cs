/*
 * Declares a component whose Start method has an empty body.
 */
using UnityEngine;
using SmartLocalization;

public class WinReporter : MonoBehaviour {

	void Start () {
		
	}
	
}
