// Stand-in for the engine's UI LayoutGroup: the child alignment as plain data (the host sets it); no layout is done.
namespace UnityEngine.UI
{
	public abstract class LayoutGroup : MonoBehaviour
	{
		public TextAnchor childAlignment { get; set; }
	}
}
