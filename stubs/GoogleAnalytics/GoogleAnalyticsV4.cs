// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV4): a component that keeps and logs each hit sent to it.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public string androidTrackingCode;
    public string IOSTrackingCode;
    /// <summary>Every hit sent, as "category/action/label/value".</summary>
    public readonly List<string> SentHits = new List<string>();

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        string hit = eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value;
        SentHits.Add(hit);
        Debug.Log("GoogleAnalyticsV4: " + hit);
    }
}
