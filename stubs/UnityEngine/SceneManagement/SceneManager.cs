/*
 * Stand-in for the engine's scene management: a load ends the current scene at the end of the frame
 * and runs the builder the host registered for the new one (Engine.RegisterScene).
 */
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
		public string name { get; private set; }
		public int buildIndex { get; private set; }
	}

	public class SceneManager
	{
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		public static Scene GetActiveScene() { return Engine.activeScene; }
		public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName, null); }
		public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(Engine.SceneName(sceneBuildIndex), null); }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLoad(sceneName, op);
			return op;
		}

		internal static void RaiseActiveSceneChanged(Scene oldScene, Scene newScene)
		{
			if (activeSceneChanged != null) activeSceneChanged(oldScene, newScene);
		}

		internal static void ResetForHost() { activeSceneChanged = null; }
	}
}
