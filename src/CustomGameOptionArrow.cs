/*
 * Forwards a button action to its picker as OptionUp for a north arrow or OptionDown for a south
 * arrow; any other direction does nothing.
 */
using UnityEngine;

public class CustomGameOptionArrow : MonoBehaviour
{
	public GameObject myPicker;
	public ArrowDirection myDirection;

	private void ActionTriggered()
	{
		if (myDirection == ArrowDirection.North)
		{
			myPicker.SendMessage ("OptionUp", SendMessageOptions.RequireReceiver);
		}
		else if(myDirection == ArrowDirection.South)
		{
			myPicker.SendMessage ("OptionDown", SendMessageOptions.RequireReceiver);
		}
	}
}
