// Stand-in for the engine's UI VerticalLayoutGroup: a type only.
namespace UnityEngine.UI
{
	public class VerticalLayoutGroup : LayoutGroup
	{
	}
}
