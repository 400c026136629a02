/*
 * Shows one of two images for an on/off state, with exactly one of OnImage and OffImage active
 * after each Set; the state starts false.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageToggle : MonoBehaviour
{
    private bool m_State;

    public Image OnImage;

    public Image OffImage;

    public void Toggle()
    {
        Set(!m_State);
    }

    public void Set(bool i_State)
    {
        m_State = i_State;

        OffImage.gameObject.SetActive(!m_State);
        OnImage.gameObject.SetActive(m_State);
    }
}
