/*
 * Hazard wire. While the module is armed, a contact plate touching it is let go from the finger
 * with a spark, and the disarm attempt fails.
 */
using UnityEngine;

public class Type8BuzzWire : MonoBehaviour
{
    public Module module;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (module.isArmed && other.GetComponent<Type8ContactPlate>() != null)
        {
            other.GetComponent<Type8ContactPlate>().ForceResetToOriginalPos();
            module.ResolveDisarm(false, 0.2f, 1, 0.01f);
        }
    }
}
