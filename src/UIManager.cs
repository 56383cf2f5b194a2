/*
 * Defines the menu pages and a singleton that shows one page at a time by switching each UI panel
 * on or off. GameManager calls ChangePage for the start, pause and game pages. Each case sets most
 * panels explicitly, so the result barely depends on the previous page; the exceptions are the
 * panels a case leaves untouched.
 */
using UnityEngine;

public enum Page
{
    NONE,
    START,
    PAUSE,
    GAME,
    WIN_COP,
    WIN_RUNNER
}

public class UIManager : MonoBehaviour
{
    private static UIManager instance;

    public GameObject startMenu;

    public GameObject pauseMenuAndroid;
    public GameObject pauseMenuWebGL;

    public GameObject hud;

    public GameObject winMenu;
    public GameObject winCop;
    public GameObject winRunner;

    public GameObject playButton;

    private Page currentPage = Page.NONE;

    #region Getter
    public static UIManager Instance
    {
        get { return instance; }
    }
    #endregion


    void Start()
    {
        // Only the first instance is kept. GameManager.Start reads Instance, so this must run
        // before it.
        if(instance == null)
        {
            instance = this;
        }

        // This hides every panel, so if it ran after GameManager.Start it would hide the start
        // page that Start just showed.
        ChangePage(Page.NONE);
    }


    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// There is no default case, so a value outside the enum updates currentPage but changes no
    /// panel.
    /// </summary>
    public void ChangePage(Page page)
    {
        currentPage = page;
        switch (page)
        {
            #region none
            //---------------------------------------------------------------------------------
            case Page.NONE:
                startMenu.SetActive(false);

                pauseMenuAndroid.SetActive(false);
                pauseMenuWebGL.SetActive(false);

                hud.SetActive(false);

                winMenu.SetActive(false);
                winCop.SetActive(false);
                winRunner.SetActive(false);

                playButton.SetActive(false);

                break;
            #endregion

            #region start
            //---------------------------------------------------------------------------------
            case Page.START:
                startMenu.SetActive(true);

                pauseMenuAndroid.SetActive(false);
                pauseMenuWebGL.SetActive(false);

                hud.SetActive(false);

                winMenu.SetActive(false);
                winCop.SetActive(false);
                winRunner.SetActive(false);

                playButton.SetActive(false);

                break;
            #endregion

            #region pause
            //---------------------------------------------------------------------------------
            case Page.PAUSE:
                startMenu.SetActive(false);

                // The pause case turns on only the Android pause panel and leaves pauseMenuWebGL
                // as it was. The hud stays visible beneath it, and playButton is shown.
                pauseMenuAndroid.SetActive(true);

                hud.SetActive(true);

                winMenu.SetActive(false);
                winCop.SetActive(false);
                winRunner.SetActive(false);

                playButton.SetActive(true);

                break;
            #endregion

            #region game
            //---------------------------------------------------------------------------------
            case Page.GAME:
                startMenu.SetActive(false);

                pauseMenuAndroid.SetActive(false);
                pauseMenuWebGL.SetActive(false);

                hud.SetActive(true);

                winMenu.SetActive(false);
                winCop.SetActive(false);
                winRunner.SetActive(false);

                playButton.SetActive(false);
                break;
            #endregion

            #region win cop
            //---------------------------------------------------------------------------------
            case Page.WIN_COP:
                startMenu.SetActive(false);

                pauseMenuAndroid.SetActive(false);
                pauseMenuWebGL.SetActive(false);

                // The win cases never touch hud, so it keeps the state the previous page left.
                // After GAME, that means it stays visible.
                winMenu.SetActive(true);
                winCop.SetActive(true);
                winRunner.SetActive(false);

                playButton.SetActive(false);

                break;
            #endregion

            #region win runner
            //---------------------------------------------------------------------------------
            case Page.WIN_RUNNER:
                startMenu.SetActive(false);

                pauseMenuAndroid.SetActive(false);
                pauseMenuWebGL.SetActive(false);

                winMenu.SetActive(true);
                winCop.SetActive(false);
                winRunner.SetActive(true);

                playButton.SetActive(false);

                break;
                #endregion
        }
    }
}
