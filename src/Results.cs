/*
 * On Start, reads the player's and the opponent's final times from their CarInfo and rounds the
 * milliseconds. It then fills in the placing text and two result rows, listing whoever finished
 * ahead first.
 */
using UnityEngine;

public class Results : MonoBehaviour
{
    public GameObject pos;
    public GameObject r1;
    public GameObject r2;
    public GameObject car;
    public GameObject aicar;

    int minP;
    int secP;
    int minO;
    int secO;
    float milliP;
    float milliO; 

    public void Start()
    {
        getdata();
        // Any rank other than 1 produces the second-place text. When the player wins, the opponent
        // row shows dashes instead of a time.
        if(car.GetComponent<CarInfo>().rank == 1)
        {
            pos.GetComponent<TMPro.TextMeshProUGUI>().text = "You Finished\n    FIRST";
            r1.GetComponent<TMPro.TextMeshProUGUI>().text = "You - " + minP + ":" + secP + ":" + milliP;
            r2.GetComponent<TMPro.TextMeshProUGUI>().text = "Ronin --:--:---";
        }
        else
        {
            pos.GetComponent<TMPro.TextMeshProUGUI>().text = "You Finished\n    SECOND";
            r1.GetComponent<TMPro.TextMeshProUGUI>().text = "Ronin - " + minO + ":" + secO + ":" + milliO;
            r2.GetComponent<TMPro.TextMeshProUGUI>().text = "You - " + minP + ":" + secP + ":" + milliP;
        }
    }

    public void getdata()
    {
        milliP = car.GetComponent<CarInfo>().time_milli;
        // Rounds to two decimals: 12.3456 becomes 1234.56, rounds to 1235, then becomes 12.35.
        milliP = Mathf.Round(milliP * 100f) / 100f;
        secP = car.GetComponent<CarInfo>().time_sec;
        minP = car.GetComponent<CarInfo>().time_min;
        milliO = aicar.GetComponent<CarInfo>().time_milli;
        milliO = Mathf.Round(milliO * 100f) / 100f;
        secO = aicar.GetComponent<CarInfo>().time_sec;
        minO = aicar.GetComponent<CarInfo>().time_min;
    }

}
