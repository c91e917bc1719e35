// Stand-in for the engine's UI MaskableGraphic: a type only, between Graphic and the UI visuals.
namespace UnityEngine.UI
{
	public abstract class MaskableGraphic : Graphic
	{
	}
}
