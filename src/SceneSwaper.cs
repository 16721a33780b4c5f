/*
 * Loads the next scene by build index and wraps to scene 0 after the last one. For example, with 3
 * scenes, index 2 loads 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwaper : MonoBehaviour
{
	private int curScene;
	
	private void Awake()
	{
		curScene = SceneManager.GetActiveScene().buildIndex;
	}
	
	public void NextScene()
	{
		if(curScene + 1 <= SceneManager.sceneCountInBuildSettings - 1)
		{
			SceneManager.LoadScene(curScene + 1);
		}else
		{
			SceneManager.LoadScene(0);
		}
	}
}
