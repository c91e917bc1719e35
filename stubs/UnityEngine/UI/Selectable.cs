// Stand-in for the engine's UI Selectable: a type only, base of the UI controls.
namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
	}
}
