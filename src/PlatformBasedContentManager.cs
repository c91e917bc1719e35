/*
 * On start, activates every object in switchOffOnAppleTV and deactivates every object in
 * switchOnOnAppleTV.
 */
using UnityEngine;

public class PlatformBasedContentManager : MonoBehaviour {

    public GameObject[] switchOffOnAppleTV;
    public GameObject[] switchOnOnAppleTV;

    void Start() {
        foreach(var go in switchOffOnAppleTV) {
            go.SetActive(true);
        }
        foreach(var go in switchOnOnAppleTV) {
            go.SetActive(false);
        }
    }


}
