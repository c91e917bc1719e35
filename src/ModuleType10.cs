/*
 * Sets up a three-stage dot-map module. Start fills fixed tables of eight dot maps, eight
 * first-stage draws and twenty-four relations, then either builds a random chain of three
 * relations or only validates a preset example index. In the random chain each relation's
 * StartMapID equals the previous one's ExitMapID, and the chain is passed to the stage controller.
 * ColorIndexFromLeter turns a letter into the colour index used by the pickers and dots.
 * SetDisarmed switches off the letter, colour pickers and dots found among its children.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModuleType10 : MonoBehaviour
{
    public T10stageController stageController;

    private Module module;
    private DebugInfoPanel infoPanel;

    //maps and relaions
    public List<T10map> maps = new List<T10map>(8);
    public List<T10mapRelation> firstMapDraws = new List<T10mapRelation>(8);
    public List<T10mapRelation> mapRelations = new List<T10mapRelation>();

//START
    void Start()
    {
        module = GetComponent<Module>();
        infoPanel = FindObjectOfType<DebugInfoPanel>();

        InitializeMaps();

        if (module.isRandomlyGenerated)
        {
            RandomSetup();
        }
        else if (!module.isRandomlyGenerated)
        {
            NonRandomSetup(module.exampleIndex);
        }
    }

    void RandomSetup()
    {
        // Random.Range with int arguments excludes the upper bound, so draw is always a valid
        // index into firstMapDraws. It is also stored as the module's example index for the debug
        // panel.
        var draw = Random.Range(0, firstMapDraws.Count);
        module.exampleIndex = draw;

        List<T10mapRelation> selectedRelations = new List<T10mapRelation>(3);
        selectedRelations.Add(firstMapDraws[module.exampleIndex]);
        //second stage map
        List<T10mapRelation> secondMaps = new List<T10mapRelation>(3);
        // Stage-two candidates are the relations whose StartMapID equals the first draw's
        // ExitMapID. An empty candidate list would make the next line's index throw.
        secondMaps.AddRange(mapRelations.FindAll(x => x.StartMapID == selectedRelations[0].ExitMapID));
        selectedRelations.Add(secondMaps[Random.Range(0, secondMaps.Count)]);

        //third stage map
        List<T10mapRelation> thirdMaps = new List<T10mapRelation>(3);
        thirdMaps.AddRange(mapRelations.FindAll(x => x.StartMapID == selectedRelations[1].ExitMapID));
        // Relations leading back to the first stage's map are dropped, so stage three never
        // returns to it. If the first draw exits to map 0 and stage two moves on to map 1, any
        // relation from map 1 exiting to map 0 is removed before the random pick.
        thirdMaps.RemoveAll(x => x.ExitMapID == selectedRelations[0].ExitMapID);
        selectedRelations.Add(thirdMaps[Random.Range(0, thirdMaps.Count)]);

        stageController.SetupStages(selectedRelations);

        UpdateDebugInfo(string.Empty);
    }

    private void NonRandomSetup(int exampleIndex)
    {
        // Only validates the index: anything at or past firstMapDraws.Count falls back to 0, both
        // locally and on the module.
        if (exampleIndex >= firstMapDraws.Count)
        {
            exampleIndex = 0;
            module.exampleIndex = 0;
        }  
    }

//--------------------------------------------------------------------------
    void UpdateDebugInfo(string textToDisplay)
    {
        // The text is appended right after the index with no separator; RandomSetup passes an
        // empty string.
        string infoText = name + ", EXAMPLE: " + module.exampleIndex + textToDisplay;
        if (infoPanel != null)
        {
            infoPanel.UpdateModuleInfo(transform.parent.name, infoText);
        }
    }
        
    void InitializeMaps()
    {
        // Across the eight maps, the index arrays hold each number 0–23 exactly once, so no dot
        // index is shared between maps.
        maps.Add(new T10map(0, new[] { 9, 12, 13 })); 
        maps.Add(new T10map(1, new[] { 10, 11, 14 })); 
        maps.Add(new T10map(2, new[] { 15, 16, 19 })); 
        maps.Add(new T10map(3, new[] { 1, 2, 8 })); 
        maps.Add(new T10map(4, new[] { 17, 20, 21 })); 
        maps.Add(new T10map(5, new[] { 3, 4, 7 })); 
        maps.Add(new T10map(6, new[] { 0, 5, 6 })); 
        maps.Add(new T10map(7, new[] { 18, 22, 23 })); 

        //first stage draws
        firstMapDraws.Add(new T10mapRelation(-1, "A", 0));
        firstMapDraws.Add(new T10mapRelation(-1, "B", 4));
        firstMapDraws.Add(new T10mapRelation(-1, "C", 2));
        firstMapDraws.Add(new T10mapRelation(-1, "D", 6));
        firstMapDraws.Add(new T10mapRelation(-1, "E", 1));
        firstMapDraws.Add(new T10mapRelation(-1, "F", 5));
        firstMapDraws.Add(new T10mapRelation(-1, "G", 7));
        firstMapDraws.Add(new T10mapRelation(-1, "H", 3));

        //map relations
        mapRelations.Add(new T10mapRelation(0, "B", 1));
        // The first number runs 0–7 in groups of three, so every map number heads exactly three
        // relations.
        mapRelations.Add(new T10mapRelation(0, "C", 7));
        mapRelations.Add(new T10mapRelation(0, "D", 6));
        mapRelations.Add(new T10mapRelation(1, "F", 2));
        mapRelations.Add(new T10mapRelation(1, "G", 0));
        mapRelations.Add(new T10mapRelation(1, "H", 7));
        mapRelations.Add(new T10mapRelation(2, "D", 1));
        mapRelations.Add(new T10mapRelation(2, "E", 3));
        mapRelations.Add(new T10mapRelation(2, "F", 0));
        mapRelations.Add(new T10mapRelation(3, "A", 4));
        mapRelations.Add(new T10mapRelation(3, "B", 2));
        mapRelations.Add(new T10mapRelation(3, "C", 1));
        mapRelations.Add(new T10mapRelation(4, "C", 3));
        mapRelations.Add(new T10mapRelation(4, "D", 5));
        mapRelations.Add(new T10mapRelation(4, "E", 2));
        mapRelations.Add(new T10mapRelation(5, "G", 6));
        mapRelations.Add(new T10mapRelation(5, "H", 4));
        mapRelations.Add(new T10mapRelation(5, "A", 3));
        mapRelations.Add(new T10mapRelation(6, "E", 5));
        mapRelations.Add(new T10mapRelation(6, "F", 7));
        mapRelations.Add(new T10mapRelation(6, "G", 4));
        mapRelations.Add(new T10mapRelation(7, "H", 0));
        mapRelations.Add(new T10mapRelation(7, "A", 6));
        mapRelations.Add(new T10mapRelation(7, "B", 5));
    }

    public int ColorIndexFromLeter(string letter)
    {
        // Letters four apart share a colour: A and E give 1, B and F 2, C and G 3, D and H 4.
        // Anything else logs in debug builds and returns 0, the value the pickers use for no
        // colour.
        switch (letter)
        {
            case "A":
                return 1;
            case "E":
                return 1;
            case "B":
                return 2;
            case "F":
                return 2;
            case "C":
                return 3;
            case "G":
                return 3;
            case "D":
                return 4;
            case "H":
                return 4;
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("No color found for this letter, returning 0");
        }
        
        return 0;
    }

    private string ColorNameFromIndex(int colorIndex)
    {
        // Uses the same indices: 1 Blue, 2 Yellow, 3 Red, 4 Green; 0 and any unknown value give
        // "None".
        switch (colorIndex)
        {
            case 0:
                return "None";
            case 1:
                return "Blue";
            case 2:
                return "Yellow";
            case 3:
                return "Red";
            case 4:
                return "Green";
        }
        return "None";
    }

    public void SetDisarmed()
    {
        // Each lookup takes the first matching component among the children; if one is absent, the
        // following call throws.
        T10letter letter = GetComponentInChildren<T10letter>();
        letter.DisableAfterDisarm();

        T10colorPickersController controller = GetComponentInChildren<T10colorPickersController>();
        controller.DisableAfterDisarm();

        T10dotsController dotsController = GetComponentInChildren<T10dotsController>();
        dotsController.DisableAfterDisarm();
    }
}
