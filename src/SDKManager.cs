/*
 * Bridges Unity gameplay code to the Android activity that hosts the ad SDKs. Awake keeps one
 * persistent instance; on Android, Start caches the current activity and registers ad units for
 * the channel named by symbol. Gameplay then asks for ads by numeric type through
 * AdShowRequest_Unity, which uses PlayerPrefs counters to pace interstitial and end-of-level ads.
 * The onAd* callbacks react to results by reading PlayerPrefs flags set before the request,
 * granting coins or a revive, or showing a toast when an ad fails.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SDKManager : MonoBehaviour
{
   
    /// <summary>
    /// Current Android activity, set only in Start and only on Android; ShowToast, InitializeAds
    /// and onAdFailed all call through it, so they need Start to have run on Android first.
    /// </summary>
    private AndroidJavaObject ao;
   
   
    private static SDKManager instance;

    /// <summary>
    /// Channel symbol; it chooses which ad units Start registers and how end-of-level (type 4) and
    /// type 7 requests are served.
    /// </summary>
    public string symbol = "VIVO";
   
    private string[] adnum_1 = new string[4];
    
    private string[] adnum_2 = new string[4];

   

    /// <summary>
    /// Set true only when a type 4 request plays a reward video and false when a type 5 request
    /// does, so onAdComplete can withhold rewards for reward videos that were not requested by the
    /// player.
    /// </summary>
    private bool is233 = false;

    /// <summary>
    /// Hands out the instance that Awake registers, so callers in other scenes reach the persistent
    /// object.
    /// </summary>
    public static SDKManager GetInstance()
    {
        if (instance == null)
        {
            instance = new SDKManager();
        }
        return instance;
    }



    private void Awake()
    {
       
        // Gives the object a fixed name so it can be found by that name from any scene.
        gameObject.name = "SDKManager";
        // A second copy, for example from reloading the starting scene, destroys itself at once,
        // so only the first instance survives and receives callbacks.
        if (instance)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
    }


    private void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                // Caches the activity for later calls; the using block disposes only the
                // UnityPlayer class reference.
                ao = jc.GetStatic<AndroidJavaObject>("currentActivity");

                // Only two symbols register ad units here; every other listed symbol does nothing,
                // and unlisted symbols fall through silently.
                switch(symbol)
                {

                    case "OPPO":
                        break;
                    case "VIVO":
                        break;
                    case "瞬玩":
                        break;
                    case "YYH":
                        break;
                    case "7723":
                        break;
                    case "7723-分":
                        break;
                    case "爱奇艺":
                        break;               
                    case "233":
                        // Each call passes the init method name, two ids, the ad's gravity code
                        // (1001, 2001, 3001 or 201, matching the ids used by show requests) and a
                        // limit of -1.
                        InitializeAds("initInterstitialAd","<233_INTERSTITIAL_AD_ID>", "<233_INTERSTITIAL_AD_ID>", 1001, -1);
                        InitializeAds("initFullVideo","<233_FULL_VIDEO_AD_ID>", "<233_FULL_VIDEO_AD_ID>", 2001, -1);
                        InitializeAds("initRewardVideo", "233", "jili", 3001, -1);
                        InitializeAds("initBanner","<233_BANNER_AD_ID>", "<233_BANNER_AD_ID>", 201, -1);
                        break;

                    case "聚丰":
                        InitializeAds("initInterstitialAd","<JF_INTERSTITIAL_AD_ID>", "<JF_INTERSTITIAL_AD_ID>", 1001, -1);
                        InitializeAds("initFullVideo","<JF_FULL_VIDEO_AD_ID>", "<JF_FULL_VIDEO_AD_ID>", 2001, -1);               
                        InitializeAds("initRewardVideo", "jili", "jili", 3001, -1);
                        InitializeAds("initBanner", "<JF_BANNER_AD_ID>", "<JF_BANNER_AD_ID>", 201, -1);
                        break;

                }
            }

        }

    }





    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
 
        }
    }

    /// <summary>
    /// Shows the banner through a type 1 request and logs at error level so the call stands out in
    /// the log.
    /// </summary>
    public void ShowB()
    {
        GetInstance().AdShowRequest_Unity(1, 1);
        Debug.LogError("ShowB");
    }
    /// <summary>
    /// Calls the named Java method on the cached activity with the two ids, gravity and limit.
    /// </summary>
    private void InitializeAds(String Method, string adId, string openId, int gravity, int limit)
    {
        ao.Call(Method,  adId, openId, gravity, limit);
    }

    private void InitializeAds2(String Method, AndroidJavaObject ao, string[] adId, string openId, int gravity, int limit)
    {
        ao.Call(Method, ao, adId, openId, gravity, limit);
    }

    public  void ShowToast(string msg = "")
    {
        ao.Call("showToast", msg);
    }

    #region 各平台广告
    public void showAd(int ID = 0)
    {
        // Asks the activity for its channel id; no case acts on the result.
        string platform = ao.Call<string>("getChannel");//获取平台id
        switch (platform)
        {
            case "oppo":
                break;
            
            case "vivo":
                break;
            case "4399":
                break;
        } 
    }
    #endregion


    /// <summary>
    /// Banner(201)，全屏(2001)，插屏(1001)，激励视频(3001)
    /// </summary>
    /// <param name="Type">广告类型如: 1.展示banner,2.关闭banner,3.展示插屏,4.结算（全屏和插屏轮流）,5.激励视频,6.原生插屏,7.一对多原生插屏</param>
    /// <param name="ID">对应广告ID</param>

    public void AdShowRequest_Unity(ushort Type, int ID = 0)
    {
        Debug.Log("调用广告了     " + Type +"   "+ ID);
        {
            // Off Android the request is only logged and nothing is shown.
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    // Fetches the activity afresh rather than using the cached field, so this path
                    // works even if Start has not set it.
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    if (jo != null)
                    {
                        if (Type == 1)
                        {
                            jo.Call("showBanner", 201);
                        }
                        else if (Type == 2)
                        {
                           jo.Call("closeBanner", 201);
                        }
                        else if(Type==3)
                        {
                            // Counter paces interstitials: starting at 0 it shows, is set to 2,
                            // then drops to 1; the next call drops it to 0 without showing, so
                            // every other request shows an ad.
                            if (PlayerPrefs.GetInt("插屏") == 0)
                            {
                                Debug.Log("执行插屏   " + ID);
                                jo.Call("showInterstitialAd", ID);
                                PlayerPrefs.SetInt("插屏",2);
                            }
                            // Runs on every type 3 call, whether or not an ad was shown.
                            PlayerPrefs.SetInt("插屏", PlayerPrefs.GetInt("插屏") - 1);
                        }
                        else if (Type == 4)
                        {
                            // Starting at 0 the first settlement shows an interstitial and leaves
                            // the counter at -1.
                            if (PlayerPrefs.GetInt("结算") == 0)
                            {
                                jo.Call("showInterstitialAd", 1001);

                            }
                            else if (PlayerPrefs.GetInt("结算") == -1 || PlayerPrefs.GetInt("结算") == 1)
                            {
                                if (symbol == "233")
                                {
                                    is233 = true;
                                    jo.Call("showRewardVideo", 3001);
                                }
                                else
                                {
                                    jo.Call("showFullVideo", ID);

                                }                               

                                PlayerPrefs.SetInt("结算", 3);
                            }
                            // Applied after every branch, which is why the values 3 and 2 are set
                            // above instead of 2 and 1.
                            PlayerPrefs.SetInt("结算", PlayerPrefs.GetInt("结算") - 1);
                        }
                        else if (Type == 5)
                        {
                            Debug.Log("执行激励视频："+ ID);
                            // Marks this reward video as player-requested so onAdComplete grants
                            // its reward.
                            is233 = false;
                            jo.Call("showRewardVideo", ID);
                        }
                        else if(Type == 6)
                        {
                            Debug.Log("执行原生插屏：" + ID);
                            jo.Call("UShowNativeInterstitialAd", ID);
                        }
                        else if (Type == 7)
                        {
                            // Type 7 acts only for two symbols; any other symbol makes it do
                            // nothing.
                            switch(symbol)
                            {
                                case "OPPO":
                                    Debug.Log("执行一对多原生插屏：" + ID);
                                    jo.Call("UShowMultipleNativeInterstitialAd", ID);
                                    break;
                                case "VIVO":
                                    Debug.Log("执行插屏   " + ID);
                                    jo.Call("UShowInterstitialAd", ID);
                                    break;

                            } 
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// 退出游戏
    /// </summary>
    public void Quit_Unity()
    {
        // Only Android asks the activity to quit; elsewhere the call has no effect.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                if (jo != null)
                {
                    jo.Call("UQuitGame");
                }
            }
        }
    }

    #region 广告回调方法
    public void onAdReady(object obj)
    {
        print("WD_LOG--onAdReady--obj:" + obj);
    }

    public void onAdClose(object obj)
    {
        print("WD_LOG--onAdClose--obj:" + obj);

    }

    public void onAdShow(object obj)
    {
        print("WD_LOG--onAdShow--obj:" + obj);


    }

    public void onAdFailed(object obj)
    {
        // A failed ad while a free-coin request is pending shows a short toast and clears the
        // flag, so a later unrelated completion will not grant coins.
        if (PlayerPrefs.GetInt("免费金币") == 1)
        {
     
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            // The Toast is built and shown inside runOnUiThread because Android only lets the UI
            // thread create and show toasts.
            ao.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                toastClass.CallStatic<AndroidJavaObject>("makeText", ao, "广告未准备好，请稍后再试！", toastClass.GetStatic<int>("LENGTH_SHORT")).Call("show");
            }));
            PlayerPrefs.SetInt("免费金币", 0);
        }
        // Same handling for a pending revive request.
        if (PlayerPrefs.GetInt("复活") == 1)
        {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            ao.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                toastClass.CallStatic<AndroidJavaObject>("makeText", ao, "广告未准备好，请稍后再试！", toastClass.GetStatic<int>("LENGTH_SHORT")).Call("show");
            }));
            PlayerPrefs.SetInt("复活", 0);
        }
        print("WD_LOG--onAdFailed--obj:" + obj);

    }

    public void onAdClick(object obj)
    {
        print("WD_LOG--onAdClick--obj:" + obj);

    }

    public void onAdComplete(object obj)
    {
        print("WD_LOG--onAdComplete--obj:" + obj);

        // Grants 100 coins only for a free-coin request the player made through type 5, then
        // clears the flag so one video pays once.
        if (PlayerPrefs.GetInt("免费金币") == 1 && !is233)
        {
            PlayerPrefs.SetInt("TotalCoin", PlayerPrefs.GetInt("TotalCoin") + 100);
            PlayerPrefs.SetInt("免费金币", 0);
        }
        if (PlayerPrefs.GetInt("复活") == 1&& !is233)
        {
            // Revive needs a GameObject named GameController holding a GameBoard in the loaded
            // scene; the flag is cleared afterwards so the revive runs once.
            GameObject.Find("GameController").GetComponent<GameBoard>().ReLiveYes2();
            PlayerPrefs.SetInt("复活", 0);
        }
        
    }
    #endregion
}
