/*
 * Loads a scene by name for UI calls. "current" reloads the active scene and "next" loads the next
 * build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour 
{

	public GameObject LoadingUI;
   public void ChangeSceneFunction(string name)
   {
      if (name == "current")
      {
         name = SceneManager.GetActiveScene().name;
      }
		if (name == "next") {
			// The "next" path loads directly and never activates LoadingUI.
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
		} else {
			print (name);
			LoadingUI.SetActive (true);
			SceneManager.LoadScene (name);
		}
		
   }
}
