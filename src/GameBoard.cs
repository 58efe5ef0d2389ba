/*
 * A singleton that drives the in-game overlay: the pause, revive, game-over and level-complete
 * panels, the star rating, saved progress, coin rewards and scene changes from its buttons. A
 * private BoardStates value gates Pause2, and it is set to None while a panel animates. The tween
 * callback then sets the final state. Animated panels set Time.timeScale to 0 only in those
 * callbacks, after the scale-in has run. Progress is read and written through PageLevelScript,
 * keyed by GameController's Map and Level.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameBoard : MonoBehaviour
{
    public static GameBoard Instance;

    public Sprite StarOn;
    public Sprite StarOff;

    BoardStates _state;

    public GameObject Pause;
    public GameObject Complete;
    public GameObject Gameover;
    public GameObject GameBoardObj;
    public GameObject New;

    public Text Score;
    public Text BestScore;
    public List<Image> Stars;

    void Awake()
    {
        // Assigns the static Instance in Awake so other scripts can reach the board from their
        // Start.
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        _state = BoardStates.Shop;
    }

    public BoardStates GetState()
    {
        return _state;
    }
    private void SetStar(int numStar)
    {
       // Lights the first numStar of three Stars and dims the rest; a value of 2 lights indices 0
       // and 1 and dims index 2. Stars needs at least three entries, and numStar must be from 0 to
       // 3.
       for( int i = 0; i< numStar; i++)
        {
            Stars[i].sprite = StarOn;
        }

        for (int i = numStar; i < 3; i++)
        {
            Stars[i].sprite = StarOff;
        }

    }
    private void HideStar()
    {
        for (int i = 0; i < 3; i++)
        {
            Stars[i].sprite = StarOff;
        }
    }

    public GameObject ReLive;
    public void ShowGameover()
    {
        // Freezes play at once and shows the revive prompt over a reset board; ReLiveYes2 or
        // ReLiveNo later set the time scale back to 1.
        Time.timeScale = 0f;
        Reset();
        ReLive.SetActive(true);
    }
    public void ReLiveYes()
    {
        // Stores a PlayerPrefs flag of 1 and requests an ad; resuming play is left to ReLiveYes2.
        PlayerPrefs.SetInt("复活", 1);
        SDKManager.GetInstance().AdShowRequest_Unity(5, 3001);
        
        
    }
    public void ReLiveYes2()
    {
        _state = BoardStates.Playing;
        GameBoardObj.SetActive(false);
        ReLive.SetActive(false);
        Time.timeScale = 1f;
        GameObject.Find("Player").GetComponent<PlayerScript>().ReLive();
        
    }
    public void ReLiveNo()
    {
        ReLive.SetActive(false);
        // Time must run again before ShowGameover2, because its scale-in tween needs a non-zero
        // time scale to finish.
        Time.timeScale = 1f;
        ShowGameover2();
    }
    public void ShowGameover2()
    {
        Debug.LogError("失败结算");
        SDKManager.GetInstance().AdShowRequest_Unity(4, 2001);
        HideStar();
        Reset();
        Score.text = GameController.Instance.GetScore().ToString();
        Gameover.transform.parent.gameObject.SetActive(true);
        Gameover.SetActive(true);
        var trans = Gameover.transform.parent;
        trans.localScale = Vector2.zero;
        // While the state is None, Pause2 ignores the pause button until the callback sets
        // Gameover.
        _state = BoardStates.None;
        trans.DOScale(new Vector3(1, 1), 0.3f).OnComplete(
            delegate ()
            {
                _state = BoardStates.Gameover;
                Time.timeScale = 0f;
                Camera.main.GetComponent<ShowFullAds>().ShowFull();
            });
    }
    bool win = true;
    public void ShowLevelComplete()
    {
        // The win flag is cleared after the first call, so the rewards and saves below happen only
        // once per board.
        if (win)
        {

            Debug.LogError("胜利结算");

            SDKManager.GetInstance().AdShowRequest_Unity(4, 2001);
            SDKManager.GetInstance().AdShowRequest_Unity(2, 2);

            ShowWin();

            
            win = false;
        }

    }


    public void ShowWin()
    {
        var mapData = PageLevelScript.ReadPlayerPrefsMap(GameController.Instance.Map);

        // At level 19 or above, MaxMapPlayed is raised to Map + 1 unless it is already higher.
        // Below level 19, a -1 entry for the next level becomes 0.
        if (GameController.Instance.Level >= 19)
        {
            print(PlayerPrefs.GetInt("MaxMapPlayed"));
            if (PlayerPrefs.GetInt("MaxMapPlayed") <= GameController.Instance.Map)
            {
                PlayerPrefs.SetInt("MaxMapPlayed", GameController.Instance.Map + 1);
            }
        }
        else if (mapData[GameController.Instance.Level + 1] == -1)
        {
            mapData[GameController.Instance.Level + 1] = 0;
        }
        

        // The rating uses score plus half of _time. A score of 40 and a _time of 20 give 50, which
        // earns one star below MinScore, two below MaxScore and three otherwise.
        if (GameController.Instance.GetScore() + GameController.Instance._time/2f < GameController.Instance.MinScore)
        {
            // The one-star and two-star branches only raise the saved rating and never lower a
            // better earlier result.
            if (mapData[GameController.Instance.Level] < 1)
                mapData[GameController.Instance.Level] = 1;
            
            SetStar(1);
        }
        else if (GameController.Instance.GetScore() + GameController.Instance._time / 2f < GameController.Instance.MaxScore)
        {
            if (mapData[GameController.Instance.Level] < 2)
                mapData[GameController.Instance.Level] = 2;
            SetStar(2);
        }
        else
        {
            mapData[GameController.Instance.Level] = 3;
            SetStar(3);
        }

        PageLevelScript.SavePlayerPrefsMap(GameController.Instance.Map, mapData);

        SoundController.Ins.PlaySoundEffect(6);
        Reset();
        Score.text = GameController.Instance.GetScore().ToString();
        Gameover.transform.parent.gameObject.SetActive(true);
        Complete.SetActive(true);
        var trans = Gameover.transform.parent;
        trans.localScale = Vector2.zero;
        trans.DOScale(new Vector3(1, 1), 0.3f).OnComplete(
            delegate ()
            {
                Camera.main.GetComponent<ShowFullAds>().ShowFull();
                _state = BoardStates.Complete;
                Time.timeScale = 0f;
            });
        // Adds half the score, truncated, to TotalCoin; a score of 45 adds 22.
        PlayerPrefs.SetInt("TotalCoin", PlayerPrefs.GetInt("TotalCoin") + (int)(GameController.Instance.GetScore() / 2f));
    }
    public void Reset()
    {
        // Shows the board root and hides every panel, so each caller can then enable just the one
        // it needs.
        GameBoardObj.SetActive(true);
        
        Pause.SetActive(false);
        Complete.transform.parent.gameObject.SetActive(false);
        Complete.SetActive(false);
        Gameover.SetActive(false);
    }

    public void ButtonMenuClicked()
    {

        SDKManager.GetInstance().AdShowRequest_Unity(2, 2);

        SoundController.Ins.PlaySoundEffect(0);
        Time.timeScale = 1f;
        SceneManager.LoadScene("Level");

    }
    public void ButtonRePlayClicked()
    {
        Debug.LogError("暂停界面  失败结算界面 重试");
        SDKManager.GetInstance().AdShowRequest_Unity(2, 2);
        SDKManager.GetInstance().AdShowRequest_Unity(3, 1001);
        SoundController.Ins.PlaySoundEffect(0);
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void ButtonNextClicked()
    {

        Debug.LogError("胜利界面 下一关");
        SDKManager.GetInstance().AdShowRequest_Unity(2, 2);
        SDKManager.GetInstance().AdShowRequest_Unity(3, 1001);

        // Below level 19, the next level is stored as a string under "Level" and GamePlay1 loads.
        // From level 19 on, the scene named Level loads instead.
        if (GameController.Instance.Level < 19)
        {
            GameController.Instance.Level++;
            PlayerPrefs.SetString("Level", GameController.Instance.Level + "");
            SceneManager.LoadScene("GamePlay1");
        }
        else
        {
            SceneManager.LoadScene("Level");
        }

        
        SoundController.Ins.PlaySoundEffect(0);
        // Time.timeScale is global, so restoring it here keeps the next scene from starting
        // frozen.
        Time.timeScale = 1f;
    }
    public void ButtonResumeClicked()
    {
        SDKManager.GetInstance().AdShowRequest_Unity(1, 1);

        SoundController.Ins.PlaySoundEffect(0);
        Time.timeScale = 1f;
        // None blocks Pause2 while the panel shrinks; the callback then returns to Playing and
        // hides the board.
        _state = BoardStates.None;
        Pause.transform.DOScale(Vector2.zero, 0.1f).SetEase(Ease.InCirc).OnComplete(delegate ()
        {
            _state = BoardStates.Playing;
            GameBoardObj.SetActive(false);
        });
    }

    public void ButtonPauseClicked()
    {
        Debug.LogError("游戏中点击暂停");
        SDKManager.GetInstance().AdShowRequest_Unity(2, 2);
        SDKManager.GetInstance().AdShowRequest_Unity(3, 1001);
        Pause2();
        
    }
    public void Pause2()
    {
        Debug.LogError("BoardStates   " + _state);
        SoundController.Ins.PlaySoundEffect(0);
        // Works as a toggle: from Playing it opens the pause panel, and from Pause it closes it.
        // The first branch leaves _state at None, so the second check cannot also fire in the same
        // call. While a panel animates, both branches are skipped.
        if (_state == BoardStates.Playing)
        {
            

            Camera.main.GetComponent<ShowFullAds>().ShowFull();
            _state = BoardStates.None;
            Reset();
            Pause.SetActive(true);
            gameObject.SetActive(true);
            Pause.transform.localScale = Vector2.zero;
            Pause.transform.DOScale(new Vector3(1, 1), 0.1f).SetEase(Ease.InCirc).OnComplete(
                delegate ()
                {
                    Time.timeScale = 0f;
                    _state = BoardStates.Pause;

                });


        }
        if (_state == BoardStates.Pause)
        {
            
            Time.timeScale = 1f;
            _state = BoardStates.None;
            Pause.transform.DOScale(Vector2.zero, 0.1f).SetEase(Ease.InCirc).OnComplete(delegate ()
            {
                _state = BoardStates.Playing;
                GameBoardObj.SetActive(false);
            });


        }
    }

    /// <summary>
    /// Start leaves _state at Shop, where Pause2 does nothing; SetState is one way to move it to
    /// Playing.
    /// </summary>
    public void SetState(BoardStates state)
    {
        _state = state;
    }
}
