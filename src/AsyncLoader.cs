/*
 * Loads a scene in the background while filling a slider, and stores the requested name in
 * AppState so LoadLastSceneAsynchronously can load it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AsyncLoader : MonoBehaviour {

	public Slider progressBar;

	public void LoadAsynchronously(string levelName)
	{
		StartCoroutine(AsynchronousLoad(levelName));
		AppState.Instance.sceneToLoad = levelName;
		progressBar.gameObject.SetActive(true);
		progressBar.value = 0;
	}

	public void LoadLastSceneAsynchronously()
	{
		StartCoroutine(AsynchronousLoad(AppState.Instance.sceneToLoad));
		progressBar.gameObject.SetActive(true);
		progressBar.value = 0;
	}
	
	IEnumerator AsynchronousLoad(string levelName)
	{
		yield return null;
		AsyncOperation ao = SceneManager.LoadSceneAsync(levelName);
		// While activation is held back, Unity stops progress at 0.9, so dividing by 0.9 fills the
		// bar (0.45 shows as 0.5) and reaching 0.9 releases activation.
		ao.allowSceneActivation = false;

		while (! ao.isDone)
		{
			float progress = Mathf.Clamp01(ao.progress/0.9f);

		progressBar.value = progress;

		if(ao.progress == 0.9f)
			{
				ao.allowSceneActivation = true;
			}

			yield return null;
		}
	}
}
