/*
 * Builds a wire module by picking a setup string from one of two pools, according to the scene's
 * InitialExplosive type. The string is parsed into per-slot wire colors and lists of required plus
 * plates, minus plates and wires to cut. A wire is then instantiated in each non-empty slot, with
 * the required ones flagged. Every wire and its two connector plates are collected, so WireCut,
 * given the wire that was cut, can check the plates and the remaining required wires and report
 * through Module.ResolveDisarm.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModuleType7 : MonoBehaviour
{
    public Transform[] wireSlots;
    public GameObject[] wirePrefabs;

    public Color[] possibleWireColors;

    //link wires to correcr color object, don't miss any plus, don't miss any minus, cut all and only required wires

    private string[] possibleWireSetupsA =  {"-1,1,1,1,-1,-1/1/3/2",
                                             "4,4,4,-1,-1,-1/0/2/1",
                                             "0,0,0,-1,-1,-1/0/2/1",
                                             "-1,0,1,2,1,-1/4/2/1,2,3,4",
                                             "-1,1,5,2,1,-1/4/1/1,2,3,4",
                                             "-1,-1,4,0,4,-1/2,4/3/2,4",
                                             "1,4,5,4,-1,-1/1,3/2/1,3",
                                             "5,1,5,5,0,-1/4/0/0,1,2,3,4",
                                             "2,2,0,4,2,-1/4/0/0,1,2,3,4",
                                             "0,3,3,3,5,-1/4/0/0,1,2,3,4",
                                             "0,3,3,0,5,-1/0,3/4/1,2,4",
                                             "1,0,3,0,5,-1/1,3/4/0,2,4",
                                             "1,2,3,2,5,-1/1,3/0/0,1,2,3,4",
                                             "1,4,3,2,2,-1/3,4/0/0,1,2,3,4"};

    /// <summary>
    /// Entries in both pools have four '/'-separated parts: a color index per slot, with -1 for an
    /// empty slot, then the slots whose plus plate must be pressed, the slots whose minus plate
    /// must be pressed, and the slots whose wire must be cut. In "-1,-1,2,2,2,-1/4/2/3", slots 2 to
    /// 4 get wires of color index 2. Slot 4's plus plate and slot 2's minus plate must be pressed,
    /// and slot 3's wire must be cut.
    /// </summary>
    private string[] possibleWireSetupsB = {"-1,-1,2,2,2,-1/4/2/3",
                                            "-1,-1,-1,3,3,3/5/3/4",
                                            "-1,5,5,5,-1,-1/3/1/2",
                                            "-1,0,1,2,1,-1/2/4/1,2,3,4",
                                            "-1,1,5,2,1,-1/1/4/1,2,3,4",
                                            "-1,-1,4,0,4,-1/3/2,4/2,4",
                                            "1,4,5,4,-1,-1/2/1,3/1,3",
                                            "4,1,1,4,1,-1/0/4/0,1,2,3,4",
                                            "4,0,0,4,0,-1/0/4/0,1,2,3,4",
                                            "4,1,4,4,0,-1/0/4/0,1,2,3,4",
                                            "0,2,1,0,5,-1/0,3/0/1,2,4",
                                            "4,0,3,0,4,-1/1,3/0/0,2,4",
                                            "1,2,3,2,5,-1/0/1,3/0,1,2,3,4",
                                            "3,0,3,2,2,-1/0/3,4/0,1,2,3,4"};

    /// <summary>
    /// Holds one color index per wire slot, in wireSlots order; -1 leaves that slot empty.
    /// </summary>
    private int[] chosenWireColors;
    private List<T07ConnectorPlate> allPlusPlates;
    private List<T07ConnectorPlate> allMinusPlates;
    private List<T07Wire> allWires;

    /// <summary>
    /// These three lists hold slot indices, not positions in the allWires or plate lists.
    /// </summary>
    private List<int> requiredPlusPlates;
    private List<int> requiredMinusPlates;
    private List<int> requiredWiresCut;

    private Module module;
    private DebugInfoPanel infoPanel;
    private InitialExplosive explosive;

    // Start is called before the first frame update
    void Start()
    {
        module = GetComponent<Module>();
        infoPanel = FindObjectOfType<DebugInfoPanel>();
        explosive = FindObjectOfType<InitialExplosive>();

        if (module.isRandomlyGenerated)
        {
            RandomSetup();
        }
        else if (!module.isRandomlyGenerated)
        {
            NonRandomSetup(module.exampleIndex);
        }
    }


    private void RandomSetup()
    {
        int explosiveIndex = explosive.explosiveTypeIndex;
        string example = string.Empty;

        // Explosive types 0, 1 and 3 draw from pool A, and types 2 and 4 draw from pool B.
        if (explosiveIndex == 0 || explosiveIndex == 1 || explosiveIndex == 3)
        {
            int exampleIndex = Random.Range(0, possibleWireSetupsA.Length);
            module.exampleIndex = exampleIndex;
            example = possibleWireSetupsA[exampleIndex];
        }
        else if(explosiveIndex == 2 || explosiveIndex == 4)
        {
            int exampleIndex = Random.Range(0, possibleWireSetupsB.Length);
            module.exampleIndex = exampleIndex;
            example = possibleWireSetupsB[exampleIndex];
        }
        
        // Parsing has to come first, because SetUpWires reads the color array and the required
        // lists it fills.
        UnwrapWireSetupString(example);

        SetUpWires();
    }

    private void NonRandomSetup(int exampleIndex)
    {
        RandomSetup();
    }

    private void UnwrapWireSetupString(string wireSetupString)
    {
        string[] mySubstrings = wireSetupString.Split('/');

        string[] correctWireColorsString = mySubstrings[0].Split(',');
        string[] plusesRequiredString = mySubstrings[1].Split(',');
        string[] minusesRequiredString = mySubstrings[2].Split(',');
        string[] wiresToCutString = mySubstrings[3].Split(',');

        chosenWireColors = MyTools.ConvertStringArrayToInt(correctWireColorsString);
        // Each list is sized to its part's item count; a part such as "1,3" yields [1, 3].
        requiredPlusPlates = new List<int>(plusesRequiredString.Length);
        requiredPlusPlates.AddRange(MyTools.ConvertStringArrayToInt(plusesRequiredString));
        requiredMinusPlates = new List<int>(minusesRequiredString.Length);
        requiredMinusPlates.AddRange(MyTools.ConvertStringArrayToInt(minusesRequiredString));
        requiredWiresCut = new List<int>(wiresToCutString.Length);
        requiredWiresCut.AddRange(MyTools.ConvertStringArrayToInt(wiresToCutString));

        if (infoPanel != null)
        {
            string toDisplay = name + ", EXAMPLE: " + module.exampleIndex.ToString() + " / pluses: " + PrintIntList(requiredPlusPlates) + "  minuses: " + PrintIntList(requiredMinusPlates) + "  wires: " + PrintIntList(requiredWiresCut);
            infoPanel.UpdateModuleInfo(transform.parent.name, toDisplay);
        }
    }

    private void SetUpWires()
    {
        // Shuffling in place reorders the serialized array itself, so which prefab lands in which
        // slot changes on each setup. Colors and required flags still follow the slot index.
        MyTools.ShuffleInPlace<GameObject>(wirePrefabs);

        allWires = new List<T07Wire>();
        allPlusPlates = new List<T07ConnectorPlate>();
        allMinusPlates = new List<T07ConnectorPlate>();

        

        // Slot i reads chosenWireColors[i] and wirePrefabs[i], so both need at least as many
        // entries as wireSlots.
        for (int i = 0; i < wireSlots.Length; i++)
        {
            if (chosenWireColors[i] != -1)
            {
                GameObject myWire = Instantiate(wirePrefabs[i], wireSlots[i]);
                myWire.transform.localPosition = Vector3.zero;
                myWire.transform.localScale = Vector3.one;

                T07Wire wire = myWire.GetComponentInChildren<T07Wire>();

                // The color index from the setup string selects an entry of possibleWireColors.
                wire.SetUpWire(this, i, possibleWireColors[chosenWireColors[i]]);

                allWires.Add(wire);
                allPlusPlates.Add(wire.myPlusConnector);
                allMinusPlates.Add(wire.myMinusConnector);

                if (requiredWiresCut.Contains(i))
                {
                    wire.isRequired = true;
                }

                if (requiredPlusPlates.Contains(i))
                {
                    wire.myPlusConnector.isRequired = true;
                }

                if (requiredMinusPlates.Contains(i))
                {
                    wire.myMinusConnector.isRequired = true;
                }
            }
            else if (chosenWireColors[i] == -1)
            {
                // A required item that points at an empty slot is only reported in debug builds.
                if (Debug.isDebugBuild)
                {
                    if (requiredWiresCut.Contains(i))
                    {
                        Debug.LogError("Wire required to be cut is disabled in pool");
                    }
                    if (requiredPlusPlates.Contains(i))
                    {
                        Debug.LogError("Plus plate required to be pressed is disabled in pool");
                    }

                    if (requiredMinusPlates.Contains(i))
                    {
                        Debug.LogError("Minus plate required to be pressed is disabled in pool");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cutting a wire not flagged as required reports failure at once. For a required wire, the
    /// plates are checked first. If the pressed set differs from the required set, failure is
    /// reported, followed by success if every required wire is now cut. If the plates match,
    /// success is reported only once all required wires are cut, and otherwise nothing is reported
    /// yet.
    /// </summary>
    public void WireCut(T07Wire wireWhichWasCut)
    {
        if (wireWhichWasCut.isRequired)
        {
            if (!AreOnlyRequiredPlatesPressed())
            {
                module.ResolveDisarm(false);
                if (AreAllReuiredWiresCut())
                {
                    module.ResolveDisarm(true);
                }
            }
            else if (AreOnlyRequiredPlatesPressed() && AreAllReuiredWiresCut())
            {
                module.ResolveDisarm(true);
            }
        }
        else
        {
            module.ResolveDisarm(false);
        }
    }


    /// <summary>
    /// Passes only when every plus and minus plate's pressed state equals its required flag, so
    /// both a missing press and an extra press fail.
    /// </summary>
    private bool AreOnlyRequiredPlatesPressed()
    {
        foreach (T07ConnectorPlate plus in allPlusPlates)
        {
            if (plus.isRequired && !plus.isPressed)
                return false;
            if (!plus.isRequired && plus.isPressed)
                return false;
        }

        foreach (T07ConnectorPlate minus in allMinusPlates)
        {
            if (minus.isRequired && !minus.isPressed)
                return false;
            if (!minus.isRequired && minus.isPressed)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Only wires flagged as required are checked here.
    /// </summary>
    private bool AreAllReuiredWiresCut()
    {
        foreach (T07Wire wire in allWires)
        {
            if (wire.isRequired && !wire.wasCut)
                return false;
        }
        return true;
    }


    /// <summary>
    /// Joins the values with a trailing space, so [1, 3] gives "1 3 ".
    /// </summary>
    private string PrintIntList(List<int> list)
    {

        string result = string.Empty;

        for (int i = 0; i < list.Count; i++)
        {
            result = result + list[i].ToString() + " ";
        }
        return result;

    }

    /// <summary>
    /// Returns every plate to its raised, unlit look without playing a sound.
    /// </summary>
    private void SetDisarmed()
    {

        foreach (T07ConnectorPlate plate in allPlusPlates)
        {
            plate.InactiveAfterDisarm();
        }

        foreach (T07ConnectorPlate plate in allMinusPlates)
        {
            plate.InactiveAfterDisarm();
        }

    }
}
