// Stand-in for the engine's UI Slider: a plain value that scripts and the host read and set.
namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		public float value { get; set; }
	}
}
