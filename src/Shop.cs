/*
 * Spends stored coins on shop items and records which spinner is equipped, both in PlayerPrefs
 * keys that Button and SelectSpinner read.
 */
using UnityEngine;
using UnityEngine.UI;
public class Shop : MonoBehaviour
{
    public Text moneyShopText;

    void Start()
    {
    }

    void Update()
    {
        
    }

    public void buyItm1(int x)
    {
        // Every item costs a flat 200 coins; with fewer, nothing happens.
        if (PlayerPrefs.GetInt("coins") >= 200)
        {
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins")-200);
            PlayerPrefs.SetInt("itm" + x.ToString(), 1);
            moneyShopText.text = PlayerPrefs.GetInt("coins").ToString();
        }
        
    }

    public void equip(int x)
    {
        // Equipping the spinner that is already equipped falls back to spinner 1.
        if(PlayerPrefs.GetInt("equippedSpinner") == x)
        {
            PlayerPrefs.SetInt("equippedSpinner", 1);
        }
        else
        {
            PlayerPrefs.SetInt("equippedSpinner", x);
        }
        GameObject.Find("SpinnerHolder").GetComponent<SelectSpinner>().switchSpinner();
    }
}
