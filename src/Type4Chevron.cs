/*
 * Drives a rotating chevron whose Animator spin can be braked to a stop and restarted by touch.
 * Touch handlers only set flags, and Update applies them each frame. While braking it lowers
 * currentSpeed by breakForce per second and calls moduleType4.ChevronHalted once it reaches zero;
 * after release it raises currentSpeed by accelerationOnStartingBackUp per second back to 1.
 * Update also shows the pointer sprite only while the pointer collider touches one of the module's
 * area colliders.
 */
using UnityEngine;

public class Type4Chevron : MonoBehaviour
{
    public bool isRotatingRight;

    public bool isFullStoped;

    private Animator animator;
    private SpriteRenderer myPointerSprite;
    private BoxCollider2D myPointerCollider;

    private bool isBreaking;
    private bool isBreakingB;
    private bool isAccelerating;
    private bool isAcceleratingB;
    private bool isHalted;

    private float breakForce;
    public float baseSoundPitch = 1f;
    public float pointerSoundPitch = 1f;

    public float baseRotationSpeed = 1.0f;
    public float timeToBreak = 1.0f;
    public float accelerationOnStartingBackUp = 0.2f;
    private float currentSpeed = 1.0f;

    public AudioClip slowDownSound;
    public AudioClip accelerateSound;
    public AudioClip pointerPointingSound;

    public ModuleType4 moduleType4;



    void Start()
    {
        animator = GetComponent<Animator>();
        myPointerSprite = transform.GetChild(0).GetComponent<SpriteRenderer>();
        myPointerCollider = GetComponentInChildren<BoxCollider2D>();

        if (isRotatingRight)
        {
            // The float parameter carries the direction, negative for right, while the speed is
            // later scaled through animator.speed.
            animator.SetFloat("rotationSpeed", -baseRotationSpeed);
        }
        else
        {
            animator.SetFloat("rotationSpeed", baseRotationSpeed);
        }

        // With baseRotationSpeed 1 and timeToBreak 1, currentSpeed drops by 1 per second, so
        // stopping from full speed takes one second.
        breakForce = baseRotationSpeed * (1f / timeToBreak);

        myPointerSprite.enabled = false;
    }

    void Update()
    {
        if (isBreaking)
        {
            // The B flags make the slow-down and speed-up sounds play once per phase instead of
            // every frame.
            if (!isBreakingB)
            {
                SoundManager.Instance.PlayRandomizedSfx(slowDownSound, baseSoundPitch, baseSoundPitch * 1.5f, true);
                isBreakingB = true;
            }

            currentSpeed -= breakForce * Time.deltaTime;

            if (currentSpeed > 0)
            {
                animator.speed = currentSpeed;
            }
            else if (currentSpeed <= 0)
            {
                // Speed is clamped at 0, and braking is switched off, so the module is notified
                // once per stop.
                isFullStoped = true;
                isBreaking = false;

                animator.speed = 0;
                currentSpeed = 0;

                moduleType4.ChevronHalted();
            }
        }

        if (isAccelerating)
        {
            if (!isAcceleratingB)
            {
                SoundManager.Instance.PlayRandomizedSfx(accelerateSound, baseSoundPitch * 1.4f, baseSoundPitch * 2.0f, true);
                isAcceleratingB = true;
            }

            // At the default 0.2 per second, restarting from a full stop takes five seconds to
            // reach speed 1, where animator.speed is capped.
            currentSpeed += accelerationOnStartingBackUp * Time.deltaTime;
            animator.speed = currentSpeed;

            if (currentSpeed >= 1)
            {
                isAccelerating = false;
                isAcceleratingB = false;
                animator.speed = 1;
            }
        }

        if (PointerPointingAnyArea())
        {
            myPointerSprite.enabled = true;
        }
        else
        {
            myPointerSprite.enabled = false;
        }
    }

    /// <summary>
    /// Returns true at the first area collider in contact with the pointer collider.
    /// </summary>
    private bool PointerPointingAnyArea()
    {
        foreach (Collider2D area in moduleType4.areasColliders)
        {
            if (Physics2D.IsTouching(myPointerCollider, area))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Zeroing the rotation parameter stops the spin whatever animator.speed is.
    /// </summary>
    public void StopPermanent()
    {
        animator.SetFloat("rotationSpeed", 0f);
    }

    void OnTouchDown()
    {
        // With one input source, each touch switches between braking and accelerating, and
        // isHalted records which one comes next.
        if (AppModel.Instance.NoOfInputSources() == 1)
        {
            if (!isHalted)
            {
                isBreaking = true;
                isAccelerating = false;
                isAcceleratingB = false;
                isHalted = true;
            }
            else if (isHalted)
            {
                isBreaking = false;
                isBreakingB = false;
                isAccelerating = true;
                isHalted = false;
                isFullStoped = false;
            }
        }
    }

    void OnTouchStay()
    {
        // With five or more sources, the chevron brakes while held and accelerates again on lift
        // or exit.
        if (AppModel.Instance.NoOfInputSources() >= 5)
        {
            isBreaking = true;
            isAccelerating = false;
            isAcceleratingB = false;
        }
    }


    void OnTouchUp()
    {
        if (AppModel.Instance.NoOfInputSources() >= 5)
        {
            isBreaking = false;
            isBreakingB = false;
            isAccelerating = true;
            isFullStoped = false;
        }
    }


    void OnTouchExit()
    {
        if (AppModel.Instance.NoOfInputSources() >= 5)
        {
            isBreaking = false;
            isBreakingB = false;
            isAccelerating = true;
            isFullStoped = false;
        }
    }
}
