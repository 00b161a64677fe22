/*
 * Cancels the first quit request, pauses time and shows the bye object for timeOfByeScreen real
 * seconds, then quits. A second quit request goes straight through.
 */
using System.Collections;
using UnityEngine;

public class Bye : MonoBehaviour
{
	public float timeOfByeScreen;

	private bool shownQuittingScreen;

	public GameObject bye;
	
	void OnApplicationQuit()
	{
		if (shownQuittingScreen)
		{
			Application.Quit();
		}
		else
		{
			Application.CancelQuit();
			
			shownQuittingScreen = true;
			StartCoroutine (WaitASecondThenQuit ());
		}
	}
	
	IEnumerator WaitASecondThenQuit()
	{
		Time.timeScale = 0;
		bye.SetActive(true);
		// A real-time wait is used because timeScale is 0, and a scaled wait would never finish.
		yield return new WaitForSecondsRealtime (timeOfByeScreen);
		Application.Quit();
	}
}
