/*
 * Hides this shop button's second child every frame once PlayerPrefs marks item x bought.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
    public int x;
    void Update()
    {
        if(PlayerPrefs.GetInt("itm"+x.ToString()) == 1)
        {
            gameObject.transform.GetChild(1).gameObject.SetActive(false);
        }

        Debug.Log(PlayerPrefs.GetInt("equippedSpinner"));
    }

}
