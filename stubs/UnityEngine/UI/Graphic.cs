// Stand-in for the engine's UI Graphic base class: plain colour data that scripts set and the host reads.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
	}
}
