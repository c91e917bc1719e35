/*
 * Decides when the painted dots form the required layout. Required maps are appended through
 * AddRequiredMap. After each dot release, DotColoured checks that every required map's dots carry
 * that map's colour and that no other dot is coloured. It then notifies the stage controller and
 * blocks all coloured dots so they can no longer change.
 */
using System.Collections.Generic;
using UnityEngine;

public class T10dotsController : MonoBehaviour
{
    public T10dot[] myDots;
    public T10stageController stageController;

    /// <summary>
    /// Entries are only appended, never removed here. Adding the same map twice doubles its share
    /// of the dot total, so its dots alone can never reach that total.
    /// </summary>
    public List<T10map> correctMaps = new List<T10map>(3);


    public void AddRequiredMap(T10map mapToAdd)
    {
        correctMaps.Add(mapToAdd);
    }

    public void DotColoured()
    {
       if (IsLayoutCorrect())
        {
            stageController.CorrectLayoutLayed();

            foreach(T10dot dot in myDots)
            {
                if(dot.currentColorIndex != 0)
                {
                    dot.isBlocked = true;
                }         
            }
        }
    }

    private bool IsLayoutCorrect()
    {
        foreach(T10map map in correctMaps)
        {
            if (!IsMapLayedOut(map))
            {
                return false;
            }
        }

        // The count rejects extra colour: with two required three-dot maps exactly six dots may be
        // coloured, so a seventh coloured dot anywhere fails. With no required maps, a board with
        // no coloured dots passes.
        int layedDots = 0;
        for(int i = 0; i < myDots.Length; i++)
        {
            if(myDots[i].currentColorIndex != 0)
            {
                layedDots++;
            }
        }
        if(layedDots != TotalDotsToColour())
        {
            return false;
        }

        return true;
    }

    private int TotalDotsToColour()
    {
        int result = 0;
        foreach(T10map map in correctMaps)
        {
            result = result + map.MapData.Length;
        }
        return result;
    }

    private bool IsMapLayedOut(T10map mapToCheck)
    {
        for (int i = 0; i < mapToCheck.MapData.Length; i++)
        {
            // MapData holds indices into myDots and must stay within its length. The compared
            // value is the colour index the dot took from the pickers.
            if (myDots[mapToCheck.MapData[i]].currentColorIndex != mapToCheck.MapColor)
            {
                return false;
            }
        }
        return true;
    }

    public void DisableAfterDisarm()
    {
        foreach(T10dot dot in myDots)
        {
            dot.DisableAfterDisarm();
        }
    }
}
