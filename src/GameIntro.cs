/*
 * Fades the intro logo in and then out once when the object wakes, then hides the object and asks
 * MainMenuManager to show the title screen. One coroutine runs both phases, tracked by
 * m_introIndex, and changes the alpha once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using CustomTools;
using UnityEngine;
using UnityEngine.UI;

public class GameIntro : MonoBehaviour
{
    [SerializeField] private Image m_logo;
    [SerializeField] private float m_logoFadeInOutSpeed = 0.5f;
    private bool m_bIsAlpha = false;
    private int m_introIndex = 0;

    private void Awake()
    {
        StartCoroutine(PlayLogoAnimationCor());
    }

    private IEnumerator PlayLogoAnimationCor()
    {
        while (m_introIndex < 2) // End of logo cutscene index
        {
            if (m_introIndex == 0)
            {
                // Alpha rises by speed times frame time, so at 0.5 per second a fade from 0 takes
                // about 2 seconds. It is clamped to 1 before the half-second hold.
                m_logo.color = m_logo.color.SetA(m_logo.color.a + m_logoFadeInOutSpeed * Time.deltaTime);
                if (m_logo.color.a >= 1f)
                {
                    m_logo.color = m_logo.color.SetA(1f);
                    yield return new WaitForSeconds(0.5f);
                    m_introIndex++;
                }
            }
            else if (m_introIndex == 1)
            {
                m_logo.color = m_logo.color.SetA(m_logo.color.a - m_logoFadeInOutSpeed * Time.deltaTime);
                if (m_logo.color.a <= 0f)
                {
                    m_logo.color = m_logo.color.SetA(0f);
                    yield return new WaitForSeconds(0.5f);
                    m_introIndex++;
                    // The title screen call below still runs, because deactivating the object only
                    // halts this coroutine at its next yield.
                    gameObject.SetActive(false);
                    // Start Main Menu
                    MonoInstance<MainMenuManager>.Instance.StartTitleScreen();
                }
            }
            yield return null;
        }
    }
}
