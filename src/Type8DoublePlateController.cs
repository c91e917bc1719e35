/*
 * Calls AnswerInput on the parent Type8AnswerPlates when a pad press leaves every pad in
 * myContactPlates held. The check runs only on presses, so the last pad pressed triggers the
 * answer.
 */
using UnityEngine;

public class Type8DoublePlateController : MonoBehaviour
{
    public Type8DoublePlate[] myContactPlates;

    private Type8AnswerPlates myController;

    void Start()
    {
        myController = transform.parent.GetComponent<Type8AnswerPlates>();
    }

    // Called when one of the double plates is pressed
    public void PlatePressed()
    {
        if (AllPlatesPressed())
        {
            myController.AnswerInput();
        }
    }

    /// <summary>
    /// An empty pad array counts as all pressed.
    /// </summary>
    private bool AllPlatesPressed()
    {
        foreach (Type8DoublePlate plate in myContactPlates)
        {
            if (!plate.isPressed)
            {
                return false;
            }
        }

        return true;
    }
}
