/*
 * Loads scene index 0 whenever the Back button is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToMenu : MonoBehaviour {

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetButtonDown ("Back"))
		{
			SceneManager.LoadScene (0);
		}
	}
}
