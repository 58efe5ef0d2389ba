/*
 * Drives the pre-game shop screen: it shows the coin total kept in PlayerPrefs, sells coins
 * through a rewarded ad, and on PlayNow passes the chosen upgrades to the GameController singleton
 * before switching to play. Other items use its static Instance for coin reads and changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopController : MonoBehaviour
{
    public static ShopController Instance;
    public int BombSize;
    public int NumBomb;
    public int Speed;
    public int Time;

    public int BombSizePrice;
    public int SpeedPrice;
    public int TimePrice;
    public int NumBombPrice;
    public Text TotalScoreView;
    private void Awake()
    {
        // Registered in Awake so other scripts can reach it through Instance.
        Instance = this;
        UpdateTotalCoin();
    }

    public void PlayNow()
    {
        // Ads are requested first: a banner, then a type 3 interstitial that SDKManager only shows
        // on every other call.
        SDKManager.GetInstance().ShowB();
        Debug.LogError("点击商店界面开始游戏");
        
        SDKManager.GetInstance().AdShowRequest_Unity(3,1001);
        
        
        // Restores normal time in case an earlier screen paused the game.
        UnityEngine.Time.timeScale = 1;
        GameController.Instance.GamePlay.SetActive(true);
        GameController.Instance.Map = PlayerPrefs.GetInt("Map");
        // Level is stored as a string; a missing or non-numeric value makes Convert.ToInt32 throw
        // a FormatException, which stops the rest of the setup.
        GameController.Instance.Level = Convert.ToInt32(PlayerPrefs.GetString("Level"));
        // The map has to be read before SetNewGame and before the upgrade values below are
        // applied.
        ReadTiledMap.Read(GameController.Instance.Level, GameController.Instance.Map);
        GameController.Instance.SetNewGame();

        SoundController.Ins.PlaySoundEffect(0);

        GameController.Instance.NumSpeed = Speed;
        GameController.Instance.UpdateSpeed();

        // Each purchased time level adds 15 units, so Time = 2 adds 30 to TimePlay.
        GameController.Instance.TimePlay += Time*15;

        GameController.Instance.BombSize = BombSize;

        GameController.Instance.NumBomb = NumBomb;

        GameController.Instance.CurNumBomb = NumBomb;

        GameController.Instance.UpdateSpeed();
        GameController.Instance.UpdateBomSize();
        GameController.Instance.UpdateNumBomb();

        GameController.Instance.UpdateTime();
        GameController.Instance.UpdateNhinXuyen();
        GameController.Instance.UpdateDongBang();
        GameBoard.Instance.SetState(BoardStates.Playing);
        this.gameObject.SetActive(false);

        // A nonzero Sound value means the player muted audio, so the listener is paused again
        // after the start sound.
        if (PlayerPrefs.GetInt("Sound") != 0)
        {
            AudioListener.pause = true;

        }
    }

    public void UpdateTotalCoin()
    {
        TotalScoreView.text = PlayerPrefs.GetInt("TotalCoin").ToString();
    }
    /// <summary>
    /// Refreshes the label every frame so coin changes made elsewhere, such as ad rewards, show up
    /// without a call.
    /// </summary>
    private void Update()
    {
        UpdateTotalCoin();
    }
    public int GetTotalCoin()
    {
        return PlayerPrefs.GetInt("TotalCoin");
    }

    /// <summary>
    /// Negative numbers spend coins; no lower bound is checked here.
    /// </summary>
    public void AddToTotalCoin(int number)
    {
        PlayerPrefs.SetInt("TotalCoin",PlayerPrefs.GetInt("TotalCoin")+number);
    }

    public void BackToLevelPage()
    {
        SceneManager.LoadScene("Level");
    }

    public void Free100()
    {
        // Sets the flag that SDKManager.onAdComplete checks to grant 100 coins, or onAdFailed
        // clears, before requesting a type 5 reward video.
        PlayerPrefs.SetInt("免费金币", 1);
        SDKManager.GetInstance().AdShowRequest_Unity(5,3001);
    }
}
