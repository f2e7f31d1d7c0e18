// Stand-in for the ad service (not the service itself): ShowNow logs that an ad was shown and counts it.
using UnityEngine;

public class GBNHZshow : MonoBehaviour
{
    public int shown;

    public void ShowNow()
    {
        shown++;
        Debug.Log("Ad shown (" + shown + ")");
    }
}
