/*
 * Switches between the title, main menu and credits canvases, and loads GameplayScene. GameIntro
 * calls StartTitleScreen once its logo fade ends.
 */
using UnityEngine;

public class MainMenuManager : MonoInstance<MainMenuManager>
{
    [SerializeField] private Canvas m_gameScreenCanvasRend;
    [SerializeField] private Canvas m_mainMenuCanvasRend;
    [SerializeField] private Canvas m_creditCanvasRend;

    public void StartTitleScreen()
    {
        m_gameScreenCanvasRend.gameObject.SetActive(true);
    }

    public void ExitTitleScreen()
    {
        // Leaving the title always lands on the main menu with credits hidden, whatever was shown
        // before.
        ShowMainMenu();
        m_gameScreenCanvasRend.gameObject.SetActive(false);
    }

    public void PlayGame()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("GameplayScene");
    }    
    public void ShowCredit()
    {
        m_mainMenuCanvasRend.gameObject.SetActive(false);
        m_creditCanvasRend.gameObject.SetActive(true);
    }    
    
    public void ShowMainMenu()
    {
        m_mainMenuCanvasRend.gameObject.SetActive(true);
        m_creditCanvasRend.gameObject.SetActive(false);
    }
}
