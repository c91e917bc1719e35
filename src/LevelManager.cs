/*
 * Wraps SceneManager loading and Application.Quit behind one shared instance; LoadNextLevel loads
 * the build index one above the active scene's, e.g. index 2 leads to 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager {

	
	static readonly LevelManager instance = new LevelManager();
	public static LevelManager Instance{ get { return instance; } }

	public void LoadLevel(string levelName)
	{
		SceneManager.LoadScene(levelName);
	}

	public void LoadLevel(int levelIndex)
	{
		SceneManager.LoadScene(levelIndex);
	}

	public void QuitRequest()
	{
		Application.Quit();
	}

	public void LoadNextLevel()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
	}

}
