// Stand-in for the engine's UI RawImage: a type only.
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
	}
}
