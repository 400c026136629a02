using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Counts the frames per second of real (unscaled) time, updated once a second.
    /// </summary>
    public class Fps : MonoBehaviour
    {
        public float FPS;

        private int m_Frames;
        private float m_Time;

        private void Update()
        {
            m_Frames++;
            m_Time += Time.unscaledDeltaTime;

            if (m_Time >= 1f)
            {
                FPS = m_Frames / m_Time;
                m_Frames = 0;
                m_Time = 0f;
            }
        }
    }
}
