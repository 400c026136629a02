/*
 * Downloads a text file with UnityWebRequest inside a coroutine. On success it passes the body to
 * the callback; on a network error it logs, and the callback is not called.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using LorvaTor;

public class WWWHelper : MonoBehaviour
{
    #region Private Fields

    private UnityWebRequest m_WWW;

    #endregion Private Fields

    public void GetFacebookVersion(Action<string> i_Callback)
    {
        StartCoroutine(GetText("http://www.gamestudio.example/Version.txt", i_Callback));
    }

    private IEnumerator GetText(string i_URL, Action<string> i_Callback)
    {
        m_WWW = UnityWebRequest.Get(i_URL);

        // The coroutine resumes on the main thread after the request completes, so the callback
        // runs there.
        yield return m_WWW.SendWebRequest();

        if (m_WWW.isNetworkError)
        {
            Debug.LogError(m_WWW.error);
        }
        else
        {
            Debug.LogError(m_WWW.downloadHandler.text);
            i_Callback.InvokeSafe(m_WWW.downloadHandler.text);
        }
    }
}
