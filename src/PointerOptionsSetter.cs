/*
 * Only holds two inspector flags, pointer visibility and home exit; Start is empty.
 */
using UnityEngine;
using UnityEngine.UI;


public class PointerOptionsSetter : MonoBehaviour
{
    [Header ("General Setup")]
    public bool isPointerVisible;

    [Header ("Apple TV")]
    public bool allowExitHome;

    void Start ()
    {
    }
}
