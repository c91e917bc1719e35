/*
 * Picks one of the inspector-supplied serial number strings and shows it on a TextMeshPro label;
 * when a DebugInfoPanel exists in the scene, it also shows the index and string there. Start picks
 * one at random, while GenerateDebugSerialNumber sets a given index.
 */
using UnityEngine;
using TMPro;

public class MainSerialNumber : MonoBehaviour
{

    public TextMeshPro serialNoText;
    public string[] serialNumbers;
    public int serialNoIndex;

    private DebugInfoPanel infoPanel;

    // Use this for initialization
    void Start()
    {

        infoPanel = FindObjectOfType<DebugInfoPanel>();

        // ------------------- Randomly generated code -----------------------
        GenerateRandomSerialNumber();
    }


    public void GenerateRandomSerialNumber()
    {
        // Random.Range with int arguments excludes the upper bound, so the index is 0..Length-1,
        // and serialNumbers must hold at least one entry.
        serialNoIndex = Random.Range(0, serialNumbers.Length);
        serialNoText.text = serialNumbers[serialNoIndex];

        if(infoPanel != null) {
            infoPanel.serialNoInfo.text = "SerialNo: (" + serialNoIndex + ") " + serialNumbers[serialNoIndex];
        }
    }

    public void GenerateDebugSerialNumber(int serialIndex)
    {
        serialNoIndex = serialIndex;
        serialNoText.text = serialNumbers[serialNoIndex];

        if(infoPanel != null) {
            infoPanel.serialNoInfo.text = "SerialNo: (" + serialNoIndex + ") " + serialNumbers[serialNoIndex];
        }
    }
}
