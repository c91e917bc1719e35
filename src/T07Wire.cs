/*
 * A cuttable wire owned by ModuleType7. SetUpWire stores the module, tints the insulation and
 * gives both connector plates the wire's index. The first touch-down or touch-enter cuts it:
 * sprites switch to cut versions, sparks and two randomized sounds play, the collider is switched
 * off and the module is told through WireCut. A coroutine removes the spark objects two seconds
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class T07Wire : MonoBehaviour
{
    [Header("References")]
    public SpriteRenderer insulationBody;
    public SpriteRenderer shadowBody;
    public GameObject cutSparkA;
    public GameObject cutSparkB;
    public T07ConnectorPlate myPlusConnector;
    public T07ConnectorPlate myMinusConnector;

    [Header("Wire states")]
    public Sprite uncutWire;
    public Sprite cutWire;
    public Sprite uncutShadow;
    public Sprite cutShadow;

    [Header("Sounds")]
    public AudioClip cutSound;
    public AudioClip cutSparkSound;

    [HideInInspector]
    public bool wasCut;
    [HideInInspector]
    public bool isRequired; // is the wire required to be cut to solve the module?

    private ModuleType7 moduleT07;

    void Start()
    {
        insulationBody.sprite = uncutWire;
        shadowBody.sprite = uncutShadow;
    }

    /// <summary>
    /// Must run before any cut, because WireWasCut reports to the module stored here.
    /// </summary>
    public void SetUpWire(ModuleType7 module, int wireIndex, Color wireColor)
    {
        moduleT07 = module;
        insulationBody.color = wireColor;
        myPlusConnector.myIndex = wireIndex;
        myMinusConnector.myIndex = wireIndex;
    }

    // Wire was cut
    private void WireWasCut()
    {
        wasCut = true;

        // Sparks
        cutSparkA.gameObject.SetActive(true);
        cutSparkB.gameObject.SetActive(true);
        SoundManager.Instance.PlayRandomizedSfx(cutSparkSound, 0.8f, 1.3f, true, 1f);
        StartCoroutine(DestroySparks());
        insulationBody.sprite = cutWire;
        shadowBody.sprite = cutShadow;

        // Sound
        SoundManager.Instance.PlayRandomizedSfx(cutSound, 0.9f, 1.2f, true, 1f);

        // Turning off the collider stops further touch events from reaching a cut wire. The wasCut
        // checks guard against repeat cuts as well.
        GetComponent<BoxCollider2D>().enabled = false;

        moduleT07.WireCut(this);
    }

    // Destroy sparks after small delay
    private IEnumerator DestroySparks()
    {
        yield return new WaitForSeconds(2f);

        // Destroys the spark GameObjects themselves rather than just hiding them.
        Destroy(cutSparkA);
        Destroy(cutSparkB);
    }

    //Touch Controlls
    private void OnTouchDown()
    {
        if (!wasCut)
        {
            WireWasCut();
        }
    }

    /// <summary>
    /// Touch-enter also cuts, so dragging a finger across the wire works as well as tapping it.
    /// </summary>
    private void OnTouchEntered()
    {
        if (!wasCut)
        {
            WireWasCut();
        }
    }
}
