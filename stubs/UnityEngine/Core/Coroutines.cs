/*
 * Stand-in for the engine's yield instructions and asynchronous operations, as the coroutine
 * scheduler in Engine reads them.
 */
namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal Engine.Routine routine;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForSecondsRealtime : YieldInstruction
	{
		internal float seconds;
		public WaitForSecondsRealtime(float time) { seconds = time; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>An operation the scheduler waits on until isDone.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal float _progress;
		public virtual bool isDone { get { return done; } }
		public virtual float progress { get { return done ? 1f : _progress; } }
		public bool allowSceneActivation { get; set; } = true;
	}
}
