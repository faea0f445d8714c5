/*
 * Starts the assigned background music once, when the object starts.
 */
using UnityEngine;

public class PlayMusic : MonoBehaviour
{
	public AudioSource bgmusic;

    // Use this for initialization
    void Start()
    {
        bgmusic.Play();
    }
}
