// Stand-in for the engine's UI CanvasScaler: the reference resolution as plain data.
namespace UnityEngine.UI
{
	public class CanvasScaler : MonoBehaviour
	{
		public Vector2 referenceResolution { get; set; }
	}
}
