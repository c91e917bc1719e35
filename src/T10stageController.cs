/*
 * Drives a module through three stages, so the relations list needs at least three entries. For
 * each stage it finds the relation's exit map, colours it from the relation's letter, gives it to
 * the dots controller and shows the letter. SetupStages finds the sibling components and must run
 * first; each CorrectLayoutLayed call starts the next stage.
 */
using System.Collections.Generic;
using UnityEngine;

public class T10stageController : MonoBehaviour
{
    private List<T10mapRelation> stages;
    private int currentStage = -1;

    private Module module;
    private ModuleType10 moduleType;
    private T10dotsController dotsController;
    private T10letter letter;

    public void SetupStages(List<T10mapRelation> relations)
    {
        module = GetComponentInParent<Module>();
        moduleType = module.GetComponent<ModuleType10>();
        dotsController = module.GetComponentInChildren<T10dotsController>();
        letter = module.GetComponentInChildren<T10letter>();

        stages = relations;
        StartStage(0);
    }

    public void CorrectLayoutLayed()
    {
        if (currentStage < 2)
        {
            StartStage(currentStage + 1);
        }
        else if (currentStage == 2)
        {
            // Stepping to 3 makes further calls do nothing, so ResolveDisarm runs only once.
            currentStage++;
            module.ResolveDisarm(true);
        }
    }

    private void StartStage(int stageIndex)
    {
        currentStage = stageIndex;
        T10mapRelation relation = stages[stageIndex];

        T10map map = moduleType.maps.Find(x => x.MapID == relation.ExitMapID);
        map.MapColor = moduleType.ColorIndexFromLeter(relation.Letter);
        dotsController.AddRequiredMap(map);

        letter.ShowNewLetter(relation.Letter, stageIndex);
    }
}
