/*
 * Trigger zone that shows or hides any T09_MainDoorPart entering it, depending on isEnabler.
 * Colliders without that component are ignored.
 */
using UnityEngine;

public class T09_MainDoorShredder : MonoBehaviour
{
    public bool isEnabler;

    private void OnTriggerEnter2D(Collider2D other)
    {
        T09_MainDoorPart doorPart = other.GetComponent<T09_MainDoorPart>();

        if (doorPart != null)
        {
            if (isEnabler)
            {
                doorPart.EnablePart();
            }
            else if (!isEnabler)
            {
                doorPart.DisablePart();
            }
        }
    }
}
