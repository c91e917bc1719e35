/*
 * Animates a cover sprite from the gap between a north and a south contact plate. Each LateUpdate
 * rounds both local Y positions to hundredths and maps the gap between startingDistance and
 * fullOpenDistance onto a frame index. It shows frame 0 whenever the gap is below
 * startingDistance.
 */
using UnityEngine;

public class Type8Hider : MonoBehaviour
{
    public Type8ContactPlate myNorthContact;
    public Type8ContactPlate mySouthContact;
    public float startingDistance = 0.32f;
    public float fullOpenDistance = 0.45f;
    public Sprite[] animationFrames;
    [SerializeField]
    private float currentDistance;

    [SerializeField]
    private int currentFrame;
    private SpriteRenderer mySpriteRenderer;

    void Start()
    {
        mySpriteRenderer = GetComponent<SpriteRenderer>();
        ApplyFrame(currentFrame);
    }

    private void LateUpdate()
    {
        // Rounding to hundredths keeps tiny position jitter from flickering between frames.
        float clampedNorthY = Mathf.Round(myNorthContact.transform.localPosition.y * 100f) / 100f;
        float clampedSouthY = Mathf.Round(mySouthContact.transform.localPosition.y * 100f) / 100f;
        currentDistance = clampedNorthY - clampedSouthY;

        if (currentDistance >= startingDistance)
        {
            // Get the percentage of the plates open space
            float percent = Mathf.Round((currentDistance - startingDistance) / (fullOpenDistance - startingDistance) * 100f) / 100f;
            currentFrame = Mathf.FloorToInt(percent * animationFrames.Length);

            if (currentFrame >= animationFrames.Length)
            {
                currentFrame = animationFrames.Length - 1;
            }
            else if (currentFrame < 0)
            {
                currentFrame = 0;
            }
            ApplyFrame(currentFrame);
        }
        else
        {
            currentFrame = 0;
            ApplyFrame(currentFrame);
        }
    }

    private void ApplyFrame(int frameIndex)
    {
        mySpriteRenderer.sprite = animationFrames[frameIndex];
    }
}
