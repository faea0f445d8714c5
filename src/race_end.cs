/*
 * Runs once when enabled and stops the player and AI cars, then hides the timer and lap display.
 * It saves the player's time as the stored best when it beats that best, then shows the results
 * object.
 */
using UnityStandardAssets.Vehicles.Car;
using UnityEngine;
using UnityEngine.UI;

public class race_end : MonoBehaviour
{
    public bool datataken;
    public int newbestmin;
    public int newbestsec;
    public int oldbestmin;
    public int oldbestsec;
    public float newbestmilli;
    public float oldbestmili;
    public GameObject car;
    public GameObject timer;
    public GameObject result;
    public GameObject Lapdisplay;
    public GameObject[] aicars;

    void Start()
    {
        disableall();
        // Missing keys default to 99 minutes and 99 seconds, so a first finished race under 99
        // minutes counts as beaten.
        oldbestmili = PlayerPrefs.GetFloat("milli_best", 9.9f);
        oldbestsec = PlayerPrefs.GetInt("sec_best", 99);
        oldbestmin = PlayerPrefs.GetInt("min_best", 99);

        // These are read after disableall, so they are the values CarInfo held when it was
        // disabled.
        newbestmilli = car.GetComponent<CarInfo>().time_milli;
        newbestsec = car.GetComponent<CarInfo>().time_sec;
        newbestmin = car.GetComponent<CarInfo>().time_min;

        timer.SetActive(false);
        if(isbeaten())
            savedata();
        result.SetActive(true);
    }

    /// <summary>
    /// Compares minutes, then seconds, then milliseconds; for example, 1:05 against 1:07 is decided
    /// at seconds. An exact tie returns false, so nothing is saved.
    /// </summary>
    bool isbeaten()
    {
        if (newbestmin < oldbestmin)
        {
            return true;
        }
        else if(newbestmin == oldbestmin)
        {
            if (newbestsec < oldbestsec)
            {
                return true;
            }
            else if (newbestsec == oldbestsec)
            {
                if (newbestmilli < oldbestmili)
                {
                    return true;
                }
            }
        }
        return false;
    }
  
    /// <summary>
    /// Writes the same keys that Start and start_race read.
    /// </summary>
    void savedata()
    {
        PlayerPrefs.SetFloat("milli_best", newbestmilli);
        PlayerPrefs.SetInt("sec_best", newbestsec);
        PlayerPrefs.SetInt("min_best", newbestmin);
    }

    void disableall()
    {
        car.GetComponent<CarController>().enabled = false;
        car.GetComponent<CarInfo>().enabled = false;

        Lapdisplay.SetActive(false);

        foreach(GameObject aicar in aicars)
        {
            aicar.GetComponent<CarAIControl>().enabled = false;
            aicar.GetComponent<CarInfo>().enabled = false;
        }
    }
}
