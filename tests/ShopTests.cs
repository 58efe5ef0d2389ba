/*
 * Drives the shop and the ad SDK through scene commands, then asserts on the coins in PlayerPrefs
 * "TotalCoin", the shop levels, the sprite names and the warning text. ToShop, Spr, Calls and Out
 * come from MenuTests through the static import. Tests that set the platform to Android route
 * SDKManager requests into AndroidJavaObject, whose recorded Calls are compared. Off Android, the
 * requests only write a log line. Dispose also fails a test if any script recorded an error in
 * Host.Errors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MenuTests;

/// <summary>The shop before play and the ad SDK, through the example's scenes.</summary>
public class ShopTests : TestGame, System.IDisposable
{
    /// <summary>No script threw during the test.</summary>
    public new void Dispose() { base.Dispose(); Assert.Empty(Host.Errors); }

    static ShopController Shop => ShopController.Instance;
    /// <summary>
    /// Null whenever the warning object is inactive, so asserting null checks that the popup is
    /// hidden, not merely empty.
    /// </summary>
    static string Warning => WarningScript.Instance.gameObject.activeSelf ? WarningScript.Instance.View.text : null;
    static int Coins => PlayerPrefs.GetInt("TotalCoin");

    /// <summary>
    /// With 150 coins, one add raises the level from 1 to 2 and leaves 50, so a level costs 100.
    /// The second add is refused with a warning and charges nothing. A sub refunds 100 back to 150,
    /// and a further sub at level 1 warns at the floor.
    /// </summary>
    [Fact]
    public void BuyAndRefundPowerWithCoinCheck()
    {
        PlayerPrefs.SetInt("TotalCoin", 150);
        ToShop();
        Do("click BombSizeAdd");
        Assert.Equal((2, 50, "PowerOn", null), (Shop.BombSize, Coins, Spr("BombSizeLevel2"), Warning));
        // The on-screen Coin text is checked only after this short wait.
        Do("wait 0.1");
        Assert.Equal("50", Find<Text>("Coin").text);
        Do("click BombSizeAdd");
        Assert.Equal((2, 50, "金币不足!"), (Shop.BombSize, Coins, Warning));
        // Waiting 2 seconds hides the warning, as the next assert shows.
        Do("wait 2");
        Assert.Null(Warning);
        Do("click BombSizeSub");
        Assert.Equal((1, 150, "PowerOff"), (Shop.BombSize, Coins, Spr("BombSizeLevel2")));
        Do("click BombSizeSub");
        Assert.Equal((1, 150, "不能再低了!"), (Shop.BombSize, Coins, Warning));
    }

    /// <summary>
    /// Five adds at 100 each take 1000 down to 500 and reach the cap of 5, so the sixth add warns
    /// without charging. Unlike bomb size, speed refunds all the way down to 0.
    /// </summary>
    [Fact]
    public void PowerCapsAtFiveAndSpeedRefundsDownToZero()
    {
        PlayerPrefs.SetInt("TotalCoin", 1000);
        ToShop();
        for (int i = 0; i < 5; i++) Do("click SpeedAdd");
        Assert.Equal((5, 500, "PowerOn", null), (Shop.Speed, Coins, Spr("SpeedLevel5"), Warning));
        Do("click SpeedAdd");
        Assert.Equal((5, 500, "不能再高了!"), (Shop.Speed, Coins, Warning));
        Do("wait 2");
        for (int i = 0; i < 5; i++) Do("click SpeedSub");
        Assert.Equal((0, 1000, "PowerOff", null), (Shop.Speed, Coins, Spr("SpeedLevel1"), Warning));
        Do("click SpeedSub");
        Assert.Equal((0, "不能再低了!"), (Shop.Speed, Warning));
    }

    /// <summary>
    /// Two buys at 200 each take 450 down to 50, so a third buy is refused. The preset DongBang of
    /// 2 shows up as the owned count and rises to 3.
    /// </summary>
    [Fact]
    public void XRayAndFreezeCost200AndAreCounted()
    {
        PlayerPrefs.SetInt("TotalCoin", 450);
        PlayerPrefs.SetInt("DongBang", 2);
        ToShop();
        Assert.Equal(("0", "2"), (Find<Text>("XRayOwned").text, Find<Text>("FreezeOwned").text));
        Do("click XRayBuy");
        Do("click FreezeBuy");
        Assert.Equal((1, 3, 50, "50"), (PlayerPrefs.GetInt("XuyenThau"), PlayerPrefs.GetInt("DongBang"), Coins, Find<Text>("Coin").text));
        Assert.Equal(("1", "3"), (Find<Text>("XRayOwned").text, Find<Text>("FreezeOwned").text));
        Do("click XRayBuy");
        Assert.Equal((1, 50, "金币不足!"), (PlayerPrefs.GetInt("XuyenThau"), Coins, Warning));
    }

    /// <summary>
    /// Free100 logs the request and sets the 免费金币 flag to 1. The completion pays 100 and clears the
    /// flag, so a repeated completion pays nothing.
    /// </summary>
    [Fact]
    public void Free100PaidOnceByTheRewardAd()
    {
        ToShop();
        Assert.Contains("调用广告了     5   3001", Out(() => Do("click Free100")));
        Assert.Equal(1, PlayerPrefs.GetInt("免费金币"));
        Do("send SDKManager onAdComplete 3001");
        Assert.Equal((100, 0, "100"), (Coins, PlayerPrefs.GetInt("免费金币"), Find<Text>("Coin").text));
        Do("send SDKManager onAdComplete 3001");
        Assert.Equal(100, Coins);
    }

    /// <summary>
    /// On Android the reward video is requested with id 3001. A failure shows a toast through
    /// runOnUiThread, and its message is makeText's second argument. The failure also clears the
    /// flag, so a late completion pays nothing.
    /// </summary>
    [Fact]
    public void AdFailedShowsToastThroughActivityAndClearsFlag()
    {
        Application.platform = RuntimePlatform.Android;
        ToShop();
        Do("click Free100");
        Assert.Equal(("showRewardVideo", 3001), (Calls().Last(), AndroidJavaObject.Calls.Last().args[0]));
        AndroidJavaObject.Calls.Clear();
        Do("send SDKManager onAdFailed 3001");
        Assert.Equal(new[] { "runOnUiThread", "makeText", "show" }, Calls());
        Assert.Equal("广告未准备好，请稍后再试！", AndroidJavaObject.Calls[1].args[1]);
        Assert.Equal(0, PlayerPrefs.GetInt("免费金币"));
        Do("send SDKManager onAdComplete 3001");
        Assert.Equal(0, Coins);
    }

    /// <summary>
    /// Joytick0 stores 0, swaps the lit sprite and sets the Static mode. The shop and the next game
    /// start both read the stored value again.
    /// </summary>
    [Fact]
    public void JoystickModeStoredLitAndUsedNextStart()
    {
        ToShop();
        Assert.Equal(("JoytickOff", "JoytickOn"), (Spr("Joytick0"), Spr("Joytick2")));
        Do("click Joytick0");
        Assert.Equal((0, "JoytickOn", "JoytickOff"), (PlayerPrefs.GetInt("Joytick"), Spr("Joytick0"), Spr("Joytick2")));
        Assert.Equal(JoytickMode.Static, GameController.Instance.JoyTick.JoytickMode);
        Do("click BackToLevel"); Do("click Map1"); Do("click 0");
        Assert.Equal(("JoytickOn", "JoytickOff"), (Spr("Joytick0"), Spr("Joytick2")));
        Do("click PlayNow");
        Assert.Equal(JoytickMode.Static, GameController.Instance.JoyTick.JoytickMode);
    }

    /// <summary>
    /// Types 1 to 7 map to one activity call each. Type 4 is sent 2001 but shows an interstitial
    /// with 1001. Type 7 picks its call by symbol, and with "OPPO" it calls
    /// UShowMultipleNativeInterstitialAd with 5.
    /// </summary>
    [Fact]
    public void AdRequestsCallTheActivityOnAndroid()
    {
        Application.platform = RuntimePlatform.Android;
        Load("Home");
        var sdk = Find<SDKManager>("SDKManager");
        for (ushort type = 1; type <= 7; type++) sdk.AdShowRequest_Unity(type, type == 3 ? 1001 : type == 4 ? 2001 : 3001);
        sdk.symbol = "OPPO";
        sdk.AdShowRequest_Unity(7, 5);
        sdk.Quit_Unity();
        Assert.Equal(new[] { "showBanner", "closeBanner", "showInterstitialAd", "showInterstitialAd", "showRewardVideo",
            "UShowNativeInterstitialAd", "UShowInterstitialAd", "UShowMultipleNativeInterstitialAd", "UQuitGame" }, Calls());
        Assert.Equal(new object[] { 201, 201, 1001, 1001, 3001, 3001, 3001, 5 }, AndroidJavaObject.Calls.Take(8).Select(c => c.args[0]));
    }

    [Fact]
    public void InterstitialOnEverySecondMapClick()
    {
        Application.platform = RuntimePlatform.Android;
        Load("Level");
        for (int i = 0; i < 3; i++) { Do("click Map1"); Do("key Escape"); }
        // Three map clicks, each undone by Escape, yield two interstitial calls.
        Assert.Equal(new[] { "showInterstitialAd", "showInterstitialAd" }, Calls());
    }

    [Fact]
    public void SettlementRotatesInterstitialVideoAndNothing()
    {
        Application.platform = RuntimePlatform.Android;
        Load("Home");
        for (int i = 0; i < 5; i++) SDKManager.GetInstance().AdShowRequest_Unity(4, 2001);
        // Five settlement requests produce only three calls, so some requests show nothing.
        Assert.Equal(new[] { "showInterstitialAd", "showFullVideo", "showFullVideo" }, Calls());
    }

    [Fact]
    public void Channel233InitsAdsAndItsSettlementVideoPaysNothing()
    {
        Application.platform = RuntimePlatform.Android;
        Host.LoadScene("Home");
        // The symbol is set before the first Step, so the channel's ad inits run on that step.
        Find<SDKManager>("SDKManager").symbol = "233";
        Host.Step();
        Assert.Equal(new[] { "initInterstitialAd", "initFullVideo", "initRewardVideo", "initBanner" }, Calls());
        AndroidJavaObject.Calls.Clear();
        PlayerPrefs.SetInt("免费金币", 1);
        SDKManager.GetInstance().AdShowRequest_Unity(4, 2001);
        SDKManager.GetInstance().AdShowRequest_Unity(4, 2001);
        Assert.Equal(new[] { "showInterstitialAd", "showRewardVideo" }, Calls());
        // The flag was preset to 1, yet the settlement video pays nothing and leaves the flag at
        // 1. Only the type-5 request that follows pays 100.
        Do("send SDKManager onAdComplete 3001");
        Assert.Equal((0, 1), (Coins, PlayerPrefs.GetInt("免费金币")));
        SDKManager.GetInstance().AdShowRequest_Unity(5, 3001);
        Do("send SDKManager onAdComplete 3001");
        Assert.Equal(100, Coins);
    }

    [Fact]
    public void OffAndroidRequestsOnlyLog()
    {
        Load("Home");
        var sdk = SDKManager.GetInstance();
        var log = Out(() => { for (ushort t = 1; t <= 7; t++) sdk.AdShowRequest_Unity(t, 9); sdk.Quit_Unity(); });
        Assert.Empty(AndroidJavaObject.Calls);
        // The log holds the last request: type 7, id 9.
        Assert.Contains("调用广告了     7   9", log);
    }
}
