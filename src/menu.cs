/*
 * Handles the menu buttons. They start scene 1, toggle the lap slider panel, store the slider
 * value as the lap target and display it, or quit the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class menu : MonoBehaviour
{

    public GameObject slide;
    public GameObject slideText;
    public Slider LapSlide;

    public void play()
    {
        SceneManager.LoadScene (1);
    }

	public void LoadSlider()
	{
		if (slide.activeInHierarchy == true)
			slide.SetActive (false);
		else
			slide.SetActive (true);
	}

	public void onsliderchange()
	{
		// The cast truncates the slider value, and a car reads LapTarget only in its Start.
		StaticForAll.LapTarget = (int)LapSlide.value;
		slideText.GetComponent<Text>().text = "" + LapSlide.value;
	}

	public void done()
	{
		slide.SetActive (false);
	}
    public void exit()
    {
        Application.Quit();
    }
}
