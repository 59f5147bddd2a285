/*
 * Activates child equippedSpinner−1 among the first six children and hides the rest; a stored
 * value outside 1–6 hides all six.
 */
using UnityEngine;

public class SelectSpinner : MonoBehaviour
{
    public void switchSpinner()
    {
        for(int i = 1; i < 7; i++)
        {
            if(PlayerPrefs.GetInt("equippedSpinner") == i)
            {
                gameObject.transform.GetChild(i - 1).gameObject.SetActive(true);
            }
            else
            {
                gameObject.transform.GetChild(i - 1).gameObject.SetActive(false);
            }
        }
    }
}
