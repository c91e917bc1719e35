/*
 * Groups TMProAutoSizeElement instances by name and gives every member of a group the same maximum
 * font size. A recalculation resets each member to its original maximum and lets TextMesh Pro
 * auto-size it. It then takes the smallest resulting size, floored and capped at 300, and sets
 * that as the maximum for all members. Instance is assigned only by SetUp, which
 * TMProAutoSizeElement calls when it creates the manager.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TMProAutoSizeManager : MonoBehaviour
{
    public List<FontAutoSizeGroup> groupsToTrack = new List<FontAutoSizeGroup>();
    public static TMProAutoSizeManager Instance = null;

    public void SetUp()
    {
        //Check if instance already exists
        if (Instance == null)
            Instance = this;

        else if (Instance != this)
            Destroy(gameObject);

    }

    public void AddElement(TMProAutoSizeElement elementToAdd)
    {
        // A group is created the first time its name appears, and the element is then added to
        // that group's list.
        if (groupsToTrack.Exists(x => x.groupName == elementToAdd.fontAutoSizeGroup) == false)
        {
            groupsToTrack.Add(new FontAutoSizeGroup(elementToAdd.fontAutoSizeGroup, elementToAdd));
            groupsToTrack.Find(x => x.groupName == elementToAdd.fontAutoSizeGroup).elementsToTrack.Add(elementToAdd);
        }
        else
        {
            groupsToTrack.Find(x => x.groupName == elementToAdd.fontAutoSizeGroup).elementsToTrack.Add(elementToAdd);
        }
    }

    public void RemoveElement(TMProAutoSizeElement elementToRemove)
    {
        // An element whose group was never created is simply ignored.
        if (groupsToTrack.Exists(x => x.groupName == elementToRemove.fontAutoSizeGroup) == false)
        {
            return;
        }
        else
        {
            groupsToTrack.Find(x => x.groupName == elementToRemove.fontAutoSizeGroup).elementsToTrack.Remove(elementToRemove);
        }
    }

    public void RecalculateFontSizeValues()
    {
        CheckGroups();
    }

    void CheckGroups()
    {
        if (groupsToTrack.Count > 0)
        {
            foreach (FontAutoSizeGroup fasg in groupsToTrack)
            {
                CheckElementsInGroup(fasg);
            }
        }
    }

    void CheckElementsInGroup(FontAutoSizeGroup groupToCheck)
    {
        if (groupToCheck.elementsToTrack.Count > 0)
        {
            // Resetting first lets sizes reflect the original ceilings instead of last round's
            // shared value; otherwise a group could only shrink.
            foreach (TMProAutoSizeElement element in groupToCheck.elementsToTrack)
            {
                element.ResetFontSize();
            }

            int appropriateTextSize = 300;

            // The loop runs over a copy so that destroyed entries can be removed from the list
            // during iteration; Unity's == null is true for destroyed objects.
            foreach (TMProAutoSizeElement element in groupToCheck.elementsToTrack.ToArray())
            {
                if (element == null)
                {
                    groupToCheck.elementsToTrack.Remove(element);
                }
                else if (element.CurrentTextSize() < appropriateTextSize)
                {
                    // Example: sizes 36.7, 42 and 28.4 give 36, which is kept against 42, then 28,
                    // so every member gets a maximum of 28.
                    appropriateTextSize = (int)Mathf.Floor(element.CurrentTextSize());
                }
            }

            foreach (TMProAutoSizeElement element in groupToCheck.elementsToTrack)
            {
                element.AdjustFontSize(appropriateTextSize);
            }
        }
    }
}
