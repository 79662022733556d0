/*
 * Title screen controller. Start hides both start buttons and shows the warning if the flag is
 * set, then clears the flag. It applies the saved music setting to the mixer and turns on the
 * optional buttons that the static checks allow. It then shows the continue button when a
 * "playerInfo" save exists in PlayerPrefs, or the new-game button when none does. The public
 * methods are button handlers. They load scenes through GameEnvironment's scene manager with the
 * "Transitions/botransform" transition, toggle music, and open or close panels.
 */
using UnityEngine;
using UnityEngine.Audio;

public class startManager : MonoBehaviour
{
    public GameObject newGame;
    public GameObject LoadGame;

    public AudioMixer musicMaster;

    public GameObject popPanel;
    public GameObject popBG;

    public GameObject moreGameButton;
    public GameObject quitGameButton;
    public GameObject noticeButton;
    public GameObject egameButton;

    public GameObject egameUI;          //出过来的免责声明

    public GameObject SetegameUIBg;         //免责声明背景
    public GameObject SetegameBg;           //免责声明框
    public GameObject SetegameTitle;        //免责声明标题
    public GameObject Setegameback;         //返回按钮


    public GameObject warning;

    private void initData()
    {
        newGame.SetActive(false);
        LoadGame.SetActive(false);

        // Clearing insWarning makes the warning appear only once, until the flag is set again.
        if (GameManager.Instance.insWarning)
        {
            warning.SetActive(true);
            GameManager.Instance.insWarning = false;
        }
        else
        {
            warning.SetActive(false);
        }

        // Only two levels are used, 0 for on and -100 for off, the same values VolumeMasters
        // writes.
        if (GameManager.Instance._player.playerForever._music)
        {
            musicMaster.SetFloat("VolumeMaster", 0);
        }
        else
        {
            musicMaster.SetFloat("VolumeMaster", -100);
        }

        // These checks only turn buttons on. A button that is not enabled keeps the state it has
        // in the scene.
        if (pridelio_Native.IsMoregame())
        {
            moreGameButton.SetActive(true);
        }
        
        if (pridelio_Native.isShowQuitGame())
        {
            quitGameButton.SetActive(true);
        }
        if (pridelio_Native.isShowAnnouncement())
        {
            noticeButton.SetActive(true);
        }
        if (pridelio_Native.IsEgame())
        {
            egameButton.SetActive(true);
        }


    }

    private void Start()
    {
        initData();
        if (PlayerPrefs.HasKey("playerInfo"))
        {
            LoadGame.SetActive(true);
        }
        else
        {
            newGame.SetActive(true);
        }

        // Ad calls are skipped once "AD" is among the purchased keys.
        if (!GameManager.Instance._player.playerForever._IAPkeys.Contains("AD"))
        {
            pridelio_Native.HideAD();
            pridelio_Native.ShowFullScreenAD();
        }
    }

    /// <summary>
    /// With an existing save, a confirmation popup opens before starting over. Without one, the
    /// guide starts at once.
    /// </summary>
    public void startGameButton()
    {
        if (PlayerPrefs.HasKey("playerInfo"))
        {
            popPanel.SetActive(true);
            popPanel.GetComponent<Animator>().SetTrigger("popIn");
        }
        else
        {
            functionToGuide();
        }
    }

    /// <summary>
    /// Loads the saved profile. A nonzero _endID sends the player to endScene; otherwise the game
    /// resumes in "MainScene".
    /// </summary>
    public void ContinueGameButton()
    {
        GameManager.Instance._player.clearNewModel();

        GameManager.Instance._player.loadProfile();
        if (GameManager.Instance._player.playerForever._endID != 0)
        {
            GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
            GameEnvironment.Instance.SceneManager.LoadScreen("endScene");
        }
        else
        {
            GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
            GameEnvironment.Instance.SceneManager.LoadScreen("MainScene");
        }

    }
    public void memoryGameButton()
    {
        GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
        GameEnvironment.Instance.SceneManager.LoadScreen("photoScene");
    }
    /// <summary>
    /// Flips the music flag, sets the mixer to match, and saves the world profile so the choice
    /// persists.
    /// </summary>
    public void VolumeMasters()
    {
        if (GameManager.Instance._player.playerForever._music)
        {
            musicMaster.SetFloat("VolumeMaster", -100);
            GameManager.Instance._player.playerForever._music = false;
        }
        else
        {
            musicMaster.SetFloat("VolumeMaster", 0);
            GameManager.Instance._player.playerForever._music = true;
        }

        GameManager.Instance._player.saveWorldProfile();

    }

    public void moregameFunction()
    {
        pridelio_Native.Moregame();
    }

    public void egameFunction()
    {
        Debug.Log("免责声明出不来阿11");
        egameUI.SetActive(true);
        Debug.Log("免责声明出不来阿22");
    }

    public void egameQuit()
    {
        egameUI.SetActive(false);
    }

    private void deleteEgame()
    {
        egameUI.SetActive(false);
    }

    public void noticeFunction()
    {
        pridelio_Native.ShowAnnouncement();
    }

    /// <summary>
    /// Clears the current model before the guide scene starts a new game.
    /// </summary>
    public void functionToGuide()
    {
        GameManager.Instance._player.clearNewModel();
        GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
        GameEnvironment.Instance.SceneManager.LoadScreen("guideScene");
    }

    /// <summary>
    /// Waits 0.33 s for "popOut" before hiding the popup. Invoke finds delePanel by its name.
    /// </summary>
    public void functiontoRemovePanel()
    {
        popPanel.GetComponent<Animator>().SetTrigger("popOut");

        Invoke("delePanel", 0.33F);
    }

    /// <summary>
    /// Hides the popup and leaves popBG at zero scale.
    /// </summary>
    private void delePanel()
    {
        popPanel.SetActive(false);
        popBG.transform.localScale = Vector3.zero;
    }

    public void funtionQuitGame()
    {
        pridelio_Native.QuitGame();
    }
}
