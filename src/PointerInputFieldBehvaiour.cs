/*
 * Only holds an inspector reference to a label GameObject.
 */
using UnityEngine;

public class PointerInputFieldBehvaiour : MonoBehaviour {

    public GameObject label;
}
