/*
 * Sells speed and time upgrades for stored coins, each with its own level and price in
 * PlayerPrefs, and refreshes their labels every frame. Levels run from 0 to 11 and are shown as 1
 * to 12; Rotate reads them to set the round's speed and length. Each purchase doubles the next
 * price.
 */
using UnityEngine;
using UnityEngine.UI;
public class Upgrade : MonoBehaviour
{
    public Text speedCost, speedLevel, timeCost, timeLevel;

    void Start()
    {
        // A missing key reads as 0, so the first run seeds both prices at 10.
        if (PlayerPrefs.GetInt("costSpeed") == 0)
        {
            PlayerPrefs.SetInt("costSpeed", 10);
        }

        if (PlayerPrefs.GetInt("costTime") == 0)
        {
            PlayerPrefs.SetInt("costTime", 10);
        }

    }

   
    void Update()
    {

        // At level 11 no further purchase is allowed, so MAX replaces the price.
        if (PlayerPrefs.GetInt("speedLevel") < 11){
            speedCost.text = PlayerPrefs.GetInt("costSpeed").ToString();
        }
        else
        {
            speedCost.text = "MAX";
        }
        speedLevel.text = "Level " + (PlayerPrefs.GetInt("speedLevel") + 1).ToString() + "/12";
        if (PlayerPrefs.GetInt("timeLevel") < 11){
            timeCost.text = PlayerPrefs.GetInt("costTime").ToString();
        }
        else
        {
            timeCost.text = "MAX";
        }
        timeLevel.text = "Level " + (PlayerPrefs.GetInt("timeLevel")+1).ToString() + "/12";
    
    }

    public void buySpeed()
    {
   
        // Needs both enough coins and a level below 11; prices double from 10 up to 10240 for the
        // eleventh purchase, 20470 in total.
        if (PlayerPrefs.GetInt("coins") >= PlayerPrefs.GetInt("costSpeed") && PlayerPrefs.GetInt("speedLevel")<11)
        {
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - PlayerPrefs.GetInt("costSpeed"));
            PlayerPrefs.SetInt("costSpeed", PlayerPrefs.GetInt("costSpeed") * 2);
            Camera.main.GetComponent<GameController>().refreshMoney();
            PlayerPrefs.SetInt("speedLevel", PlayerPrefs.GetInt("speedLevel") + 1);
        }
    }

    public void buyTime()
    {

        if (PlayerPrefs.GetInt("coins") >= PlayerPrefs.GetInt("costTime") && PlayerPrefs.GetInt("timeLevel")<11)
        {
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - PlayerPrefs.GetInt("costTime"));
            PlayerPrefs.SetInt("costTime", PlayerPrefs.GetInt("costTime") * 2);
            Camera.main.GetComponent<GameController>().refreshMoney();
            PlayerPrefs.SetInt("timeLevel", PlayerPrefs.GetInt("timeLevel") + 1);

        }
    }

}
