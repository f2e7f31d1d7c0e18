// Stand-in for the analytics service (not the service itself): pSetEventStr logs the event and keeps it.
using System.Collections.Generic;
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour
{
    public List<string> events = new List<string>();

    public void pSetEventStr(string s)
    {
        events.Add(s);
        Debug.Log("Analytics event: " + s);
    }
}
