// Stand-in for the engine's web request operation: the request is already finished when this is returned,
// so a coroutine waiting on it resumes on the next frame.
namespace UnityEngine.Networking
{
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public override bool isDone { get { return true; } }
		public override float progress { get { return 1f; } }
	}
}
