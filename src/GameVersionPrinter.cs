/*
 * Fills the object's TextMesh Pro label, if it has one, with the application version.
 */
using UnityEngine;

public class GameVersionPrinter : MonoBehaviour {

	void Start () {
        TMPro.TextMeshProUGUI  version = this.GetComponent<TMPro.TextMeshProUGUI>();
        if(version != null)
        {
            version.text = "Game version:<b>" + Application.version;
        }
	}
}
