// Stand-in for the engine's UI Image: holds the sprite that scripts set.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
	}
}
