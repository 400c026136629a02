/*
 * Shows the Android and iOS tracking codes of the scene's GoogleAnalyticsV4 component as inspector
 * fields, reading and writing them on the component itself.
 */
using UnityEngine;

using Sirenix.OdinInspector;

using Sirenix.Utilities;


[System.Serializable]
public class AnalyticsEditor
{
    /// <summary>
    /// Not cached: each access searches the loaded objects, so the fields follow whichever
    /// GoogleAnalyticsV4 exists at that moment.
    /// </summary>
    [HideInInspector]
    private GoogleAnalyticsV4 m_GAv4
    {
        get
        {
            return UnityEngine.Object.FindObjectOfType<GoogleAnalyticsV4>();
        }
    }

    [ShowInInspector]
    [PropertyOrder(3)]
    [Title("Analytics")]
    [OnValueChanged("setGAv4Params", false)]
    public string AndroidTrackerId
    {
        get
        {
            // Returns an empty string when no GoogleAnalyticsV4 is found, so the inspector can
            // still draw the field.
            return (m_GAv4 == null) ? string.Empty : m_GAv4.androidTrackingCode;
        }
        set
        {
            m_GAv4.androidTrackingCode = value;
        }
    }

    [PropertyOrder(3)]
    [ShowInInspector]
    [OnValueChanged("setGAv4Params", false)]
    public string iOSTrackerId
    {
        get
        {
            return (m_GAv4==null)? string.Empty : m_GAv4.IOSTrackingCode;
        }
        set
        {
            m_GAv4.IOSTrackingCode = value;
        }
    }


    private void setGAv4Params()
    {
    }

    public void SelectionChanged()
    {
    }
}
