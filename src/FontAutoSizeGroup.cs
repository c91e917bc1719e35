/*
 * A named group of TMProAutoSizeElement instances. The constructor requires the first element, so
 * a new group always starts with one tracked element.
 */
using UnityEngine;
using SmartLocalization;
using System.Collections.Generic;

public class FontAutoSizeGroup {

    public string groupName { get; set; }
    public List<TMProAutoSizeElement> elementsToTrack { get; set; }

    public FontAutoSizeGroup(string _groupName, TMProAutoSizeElement _firstElement)
    {
        groupName = _groupName;
        elementsToTrack = new List<TMProAutoSizeElement>();
        elementsToTrack.Add(_firstElement);
    }
}
