/*
 * Holds stick and touch-gesture threshold settings for focus navigation in the inspector; Awake
 * removes this component with Destroy.
 */
using UnityEngine;


public class FocusGesturesInterpreter : MonoBehaviour
{
    [Header ("Apple TV Focus Options")]
    public float StickSwitchTreshold = 0.3f;
    public float StickRepeatTime = 0.4f;
    public float TouchGestureLenghtTreshold = 0.25f;

    public static FocusGesturesInterpreter Instance;

    void Awake() {
        Destroy (this);
    }
}
