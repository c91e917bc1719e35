/*
 * Shows the application's version string in the Text component on this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppVersionPrinter : MonoBehaviour {

	void Start () {
        GetComponent<Text>().text = Application.version;
	}

}
