/*
 * Times how long the button is held and judges the module on the first release. Success requires a
 * hold of over three seconds while every other Module in the scene is disarmed; anything else is
 * reported as failure. Both lifting and sliding off count as a release.
 */
using UnityEngine;

public class Type6Button : MonoBehaviour
{
    public AudioClip pressedClip;
    public AudioClip depressedClip;

    public SpriteRenderer textRenderer;

    private Module myModule;
    private Animator myAnim;

    private float buttonDownTime;
    private float totalButtonTime;

    private bool receivedInput;

    void Start()
    {
        myModule = transform.parent.GetComponent<Module>();
        myAnim = GetComponent<Animator>();
    }

    void OnTouchDown()
    {
        myAnim.SetBool("pressed", true);
        SoundManager.Instance.PlayRandomizedSfx(pressedClip, 0.9f, 1.2f, true);
        // Time.time is stored at press and subtracted on release, so down at 10.0 and up at 13.5
        // gives 3.5 seconds.
        buttonDownTime = Time.time;
    }

    void OnTouchUp()
    {
        myAnim.SetBool("pressed", false);
        SoundManager.Instance.PlayRandomizedSfx(depressedClip, 0.9f, 1.2f, true);
        totalButtonTime = Time.time - buttonDownTime;
        AssessInput(totalButtonTime);
    }

    void OnTouchExit()
    {
        myAnim.SetBool("pressed", false);
        SoundManager.Instance.PlayRandomizedSfx(depressedClip, 0.9f, 1.2f, true);
        totalButtonTime = Time.time - buttonDownTime;
        AssessInput(totalButtonTime);
    }

    private void AssessInput(float buttonWasPressedFor)
    {
        

        // Only the first release is judged; later releases still animate and play sounds but
        // report nothing.
        if (!receivedInput)
        {
            //if pressed for more than 3 seconds and rest of the modules are closed, then disarm this one
            if (buttonWasPressedFor > 3f && AllOtherModulesDisarmed())
            {
                myModule.ResolveDisarm(true);
            }
            else
            {
                myModule.ResolveDisarm(false);
            }
        }

        receivedInput = true;
    }

    private bool AllOtherModulesDisarmed()
    {
        // Scans every Module in the scene and skips this button's own, which is found on the
        // direct parent.
        Module[] allModules = FindObjectsOfType<Module>();

        foreach(Module module in allModules)
        {
            if(module != myModule && module.isArmed)
            {
                return false;
            }
        }
        return true;
    }

    public void SetupText(Sprite textSprite)
    {
        textRenderer.sprite = textSprite;
    }
}
