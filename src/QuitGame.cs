/*
 * Click handler that logs and then quits the application.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour 
{

	
	void OnClick()
    {
        Debug.Log("quit game!");

        Application.Quit();
    }
}
