/*
 * Tracks the colour selected on the pickers as an index, with 0 meaning none. An armed press
 * releases every picker of a different colour, so the row stays exclusive.
 */
using UnityEngine;

public class T10colorPickersController : MonoBehaviour
{
    public T10colorPicker[] colorPickers;
    public int currentColorIndex;

    // Use this for initialization
    void Start ()
    {
        CheckForColorReset();
    }	

    public void UpdateColorIndex(int colorIndex)
    {
        // Depressing each other picker re-enters CheckForColorReset while armed. The newly pressed
        // picker set isPressed before calling here, so once the last differing picker is released
        // the scan finds it and currentColorIndex ends equal to colorIndex.
        currentColorIndex = colorIndex;

        foreach(T10colorPicker picker in colorPickers)
        {
            if(picker.myColorIndex != colorIndex)
            {
                picker.SetButtonDepressed();
            }
        }
    }

    public void CheckForColorReset()
    {
        // The first pressed picker in array order wins; if none is pressed, the index returns to
        // 0.
        foreach(T10colorPicker picker in colorPickers)
        {
            if(picker.isPressed == true)
            {
                currentColorIndex = picker.myColorIndex;
                return;
            }           
        }
        currentColorIndex = 0;
        return;
    }

    public void DisableAfterDisarm()
    {
        foreach(T10colorPicker picker in colorPickers)
        {
            picker.DisableAfterDisarm();
        }
        currentColorIndex = 0;
    }
}
