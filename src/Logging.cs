/*
 * IsEnabled always returns false, so any check OR-ed with it depends only on the other operand.
 */
using UnityEngine;

public class Logging : MonoBehaviour
{
    public static bool IsEnabled {
        get {
            return false;
        }
    }
}
