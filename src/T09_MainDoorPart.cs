/*
 * A door segment that shows or hides its sprite on request. If no renderer is assigned, it falls
 * back to the SpriteRenderer on the same object.
 */
using UnityEngine;

public class T09_MainDoorPart : MonoBehaviour
{
    public SpriteRenderer mySpriteRenderer;

    private Transform transformToScale;

    public void EnablePart()
    {
        if (mySpriteRenderer == null)
        {
            mySpriteRenderer = GetComponent<SpriteRenderer>();
        }

        mySpriteRenderer.enabled = true;
    }

    public void DisablePart()
    {
        if (mySpriteRenderer == null)
        {
            mySpriteRenderer = GetComponent<SpriteRenderer>();
        }

        mySpriteRenderer.enabled = false;
    }
}
