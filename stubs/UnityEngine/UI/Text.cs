// Stand-in for the engine's UI Text: holds the text string; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
	}
}
