/*
 * Drives a debug overlay of per-slot module text plus cover, battery, serial number and explosive
 * labels. Start clears the slot texts and hides everything. SetVisible and SetInvisible switch all
 * labels and the background Image together and move the panel between two fixed anchored
 * positions. UpdateModuleInfo maps a slot object's name to its text entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugInfoPanel : MonoBehaviour {

    public Text[] slotInfos;
    public Text coverInfo;
    public Text batteryInfo;
    public Text serialNoInfo;
    public Text explosiveInfo;

    void Start()
    {
        for (int i = 0; i < slotInfos.Length; i++)
        {
            slotInfos[i].text = string.Empty;
        }

        SetInvisible();
    }

    /// <summary>
    /// Only the names ModuleSlot1 to ModuleSlot6 are recognised, writing slotInfos[0] to
    /// slotInfos[5] with an M1 to M6 prefix; any other name is ignored. slotInfos needs at least
    /// six entries for these cases.
    /// </summary>
    public void UpdateModuleInfo(string slotName, string textToDisplay)
    {
        if(slotName == "ModuleSlot1")
        {
            slotInfos[0].text = "M1: " + textToDisplay;
        }
        else if(slotName == "ModuleSlot2")
        {
            slotInfos[1].text = "M2: " + textToDisplay;
        }
        else if (slotName == "ModuleSlot3")
        {
            slotInfos[2].text = "M3: " + textToDisplay;
        }
        else if (slotName == "ModuleSlot4")
        {
            slotInfos[3].text = "M4: " + textToDisplay;
        }
        else if (slotName == "ModuleSlot5")
        {
            slotInfos[4].text = "M5: " + textToDisplay;
        }
        else if (slotName == "ModuleSlot6")
        {
            slotInfos[5].text = "M6: " + textToDisplay;
        }
    }

    public void SetVisible()
    {
        for (int i = 0; i < slotInfos.Length; i++)
        {
            slotInfos[i].enabled = true;
        }

        coverInfo.enabled = true;
        batteryInfo.enabled = true;
        serialNoInfo.enabled = true;
        explosiveInfo.enabled = true;

        GetComponent<Image>().enabled = true;
        // Shown at y 194 and hidden at y -194 with the same x, so hiding also moves the panel
        // down.
        GetComponent<RectTransform>().anchoredPosition = new Vector2(-223, 194);
    }

    public void SetInvisible()
    {
        for (int i = 0; i < slotInfos.Length; i++)
        {
            slotInfos[i].enabled = false;
        }

        coverInfo.enabled = false;
        batteryInfo.enabled = false;
        serialNoInfo.enabled = false;
        explosiveInfo.enabled = false;

        GetComponent<Image>().enabled = false;
        GetComponent<RectTransform>().anchoredPosition = new Vector2(-223, -194);
    }
}
