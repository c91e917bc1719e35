/*
 * In development builds, logs this GameObject's name each time this component is enabled or
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TEST : MonoBehaviour
{
    private void OnEnable()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(gameObject.name + " script was ENABLED");
        }
    }

    private void OnDisable()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(gameObject.name + " script was DISABLED");
        }
    }
}
