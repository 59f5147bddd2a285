/*
 * Counts the spins of one swipe round, turns them into a multiplier and coins, and shows the
 * results on UI text and panels. Rotate calls resetTextSpins when a round starts, IncreaseSpins on
 * each trigger hit and GameOver when its timer ends. IAPManager and Upgrade call refreshMoney
 * after they change the stored coins. Coins, best score and the ad flag are kept in PlayerPrefs
 * and shared with the other scripts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public Text spins, coins, gameOverScoreText, gameOverBestScoreText, gameOverCoinsText, multiplerText;
    public GameObject shop, shopOpen, gameOverPanel, swipe;
    int spin;
    public Image procentageSpins;
    public int multipler;
    void Start()
    {

        multipler = 1;
        // Starting at -1 makes the first IncreaseSpins call show 0.
        spin = -1;
    }

    void Update()
    {
    }

    public void IncreaseSpins()
    {
        spins.text = "Spins: " + (spin = spin + 1);
            
        // The fill shows progress within the current block of 20 spins, using the multiplier from
        // before this spin; e.g. spin 25 with multipler 2 gives (25-20)/20 = 0.25.
        procentageSpins.fillAmount = (float)(spin-(20 * (multipler - 1)))/20;

        // Every 20 spins add one to the multiplier: spins 0–19 give 1, 20–39 give 2.
        multipler = spin / 20 + 1;
            multiplerText.text = "X" + multipler.ToString();

    }

    public void resetTextSpins()
    {
        swipe.SetActive(false);
        spin = 0;
        spins.text = "Spins: " + spin;
        procentageSpins.fillAmount = spin / 20f * multipler;
    }

    public void GameOver()
    {

        if (PlayerPrefs.GetInt("ad") == 0)
        {
            GameObject.Find("ADMOB").GetComponent<admobdemo>().showInterstitial();
        }
            swipe.SetActive(true);
        gameOverPanel.SetActive(true);
        if (spin > PlayerPrefs.GetInt("bestScore"))
        {
            PlayerPrefs.SetInt("bestScore", spin);
        }

        gameOverScoreText.text = spins.text;
        gameOverBestScoreText.text = "BEST: " + PlayerPrefs.GetInt("bestScore");
        gameOverCoinsText.text = ((spin) * multipler).ToString();

        // The round earns spin times multipler coins, e.g. 25 spins at X2 add 50 to the stored
        // balance.
        PlayerPrefs.SetInt("coins", (spin)*multipler + PlayerPrefs.GetInt("coins"));
        coins.text = PlayerPrefs.GetInt("coins").ToString();

    }

    public void OpenShop()
    {
        shopOpen.SetActive(true);
    }

    public void closeShop()
    {
        shopOpen.SetActive(false);
    }

    public void refreshMoney()
    {
        coins.text = PlayerPrefs.GetInt("coins").ToString();
    }

    public void exit()
    {
        if (PlayerPrefs.GetInt("ad") == 0)
        {
            GameObject.Find("ADMOB").GetComponent<admobdemo>().showInterstitial();
        }
        Application.Quit();
    }

    public void ACTIVATESHOP()
    {
        shopOpen.SetActive(true);
    }
}
