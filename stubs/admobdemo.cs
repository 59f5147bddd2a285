// Stand-in for the ad network's plugin script: shows no ad, only writes to the log that an interstitial was shown.
using UnityEngine;

public class admobdemo : MonoBehaviour
{
    public void showInterstitial() => Debug.Log("admob: interstitial shown");
}
