// Stand-in for the engine's web download handler: the received body as text.
namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public string text { get; internal set; } = "";
	}
}
