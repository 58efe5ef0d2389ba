/*
 * Drives the Home and Level scenes through the test host's Load and Do commands. Each test checks
 * what the scripts leave behind in PlayerPrefs, sprites, active objects, console output and host
 * flags such as QuitRequested. Helpers find objects by name in Host.Objects, read Image sprite
 * names, and capture Console.Out around an action. ToShop walks Home, Play, Map1 and level 0 to
 * reach the shop. Dispose asserts that no script error was recorded in Host.Errors after the base
 * cleanup.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Home and level select, through the example's scenes.</summary>
public class MenuTests : TestGame, System.IDisposable
{
    /// <summary>No script threw during the test.</summary>
    public new void Dispose() { base.Dispose(); Assert.Empty(Host.Errors); }

    /// <summary>
    /// The console is swapped only while the action runs and restored in finally, even if the
    /// action throws.
    /// </summary>
    internal static string Out(Action a)
    {
        var w = new StringWriter();
        var o = Console.Out;
        Console.SetOut(w);
        try { a(); } finally { Console.SetOut(o); }
        return w.ToString();
    }

    /// <summary>
    /// Inactive objects are found too, which On relies on to report hidden panels. First throws
    /// when no object has the name.
    /// </summary>
    internal static GameObject Obj(string name) => Host.Objects.First(o => o.name == name);
    internal static bool On(string name) => Obj(name).activeInHierarchy;
    static GameObject Kid(string name, string child) => Obj(name).transform.Find(child).gameObject;
    /// <summary>
    /// Reads the sprite name of the Image on the named object, or on its named child when a child
    /// is given.
    /// </summary>
    internal static string Spr(string name, string child = null) =>
        (child == null ? Obj(name) : Kid(name, child)).GetComponent<Image>().sprite.name;
    /// <summary>
    /// Method names recorded in AndroidJavaObject.Calls, in call order.
    /// </summary>
    internal static string[] Calls() => AndroidJavaObject.Calls.Select(c => c.method).ToArray();
    /// <summary>
    /// The same clicks a player makes from Home to level 0's shop screen.
    /// </summary>
    internal static void ToShop() { Load("Home"); Do("click Play"); Do("click Map1"); Do("click 0"); }

    [Fact]
    public void TermsAcceptRememberedDeclineQuitsPagesPrinted()
    {
        Load("Home");
        // The two terms buttons print OpenURL lines, so the links are checked in the captured
        // console text.
        var log = Out(() => { Do("click YinSi"); Do("click YongHu"); });
        Assert.Contains("OpenURL http://203.0.113.10:8001/privacy/privacy_app.html", log);
        Assert.Contains("user_agreement_app.html", log);
        // Accepting hides TiaoKuan, and it stays hidden after a reload, so the choice was stored.
        Do("click TongYi");
        Assert.False(On("TiaoKuan"));
        Load("Home");
        Assert.False(On("TiaoKuan"));
        // With PlayerPrefs cleared the terms show again, and declining requests quit.
        PlayerPrefs.DeleteAll();
        Load("Home");
        Do("click BuTongYi");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void SoundToggledRememberedAndResetOnQuit()
    {
        Load("Home");
        Assert.Equal("SoundOn", Spr("Sound"));
        Do("click Sound");
        // Sound 1 is the muted state: SoundOff sprite and AudioListener paused, and both survive a
        // reload.
        Assert.Equal((1, "SoundOff", true), (PlayerPrefs.GetInt("Sound"), Spr("Sound"), AudioListener.pause));
        Load("Home");
        Assert.Equal(("SoundOff", true), (Spr("Sound"), AudioListener.pause));
        Do("click Sound");
        Assert.Equal((0, "SoundOn", false), (PlayerPrefs.GetInt("Sound"), Spr("Sound"), AudioListener.pause));
        // The in-game pause menu's SoundButton reads and writes the same Sound setting as Home.
        Do("click Play"); Do("click Map1"); Do("click 0"); Do("click PlayNow"); Do("click PauseButton");
        Assert.Equal("SoundOn", Spr("SoundButton"));
        Do("click SoundButton");
        Assert.Equal((1, "SoundOff", true), (PlayerPrefs.GetInt("Sound"), Spr("SoundButton"), AudioListener.pause));
        Load("Home");
        Do("click Exit");
        Assert.True(Host.QuitRequested);
        // Exit from Home sets Sound back to 0 as well as requesting quit.
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
    }

    [Fact]
    public void PlayChristmasAndQuestOpenTheirScenes()
    {
        Load("Home");
        Do("click Play");
        Assert.Equal("Level", Host.SceneName);
        Load("Home");
        Do("click Christmas");
        // Christmas differs from Play only by storing ChristmasMode 1.
        Assert.Equal(("Level", 1), (Host.SceneName, PlayerPrefs.GetInt("ChristmasMode")));
        Load("Home");
        Do("click Quest");
        Assert.Equal("Popup1", Host.SceneName);
    }

    [Fact]
    public void QuitPopupEscapeYesNoRate()
    {
        Load("Home");
        Assert.False(On("QuitPopup"));
        // Escape opens the quit popup, No closes it, and the Quit button opens it again. RateUs
        // prints the store link while the popup is open, then Yes quits.
        Do("key Escape");
        Assert.True(On("QuitPopup"));
        Do("click No");
        Assert.False(On("QuitPopup"));
        Do("click Quit");
        Assert.Contains("OpenURL market://details?id=com.example.bombergame", Out(() => Do("click RateUs")));
        Do("click Yes");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void StyleSwappedStoredAndUsedInPlay()
    {
        Load("Home");
        // The default style shows the first name and Style1; one click on Style switches to the
        // second, and the reload shows it was stored.
        Assert.Equal(("海盗国王", "Style1"), (Find<Text>("CharacterName").text, Find<Image>("CharView").sprite.name));
        Do("click Style");
        Load("Home");
        Assert.Equal(("番茄男孩", "Style2"), (Find<Text>("CharacterName").text, Find<Image>("CharView").sprite.name));
        Do("click Play"); Do("click Map1"); Do("click 0"); Do("click PlayNow");
        var gc = GameController.Instance;
        // With the second style shown, play uses Ske1, the normal bomb and Gift2. After the next
        // click PlayerStyle is 0, and play uses Ske2, the neon bomb and Gift6.
        Assert.Equal((true, false), (On("Ske1"), On("Ske2")));
        Assert.Same(gc.BomNormal, gc.BomPrefab);
        Assert.Equal("Gift2", gc.ImgGift[2].name);
        Load("Home");
        Do("click Style");
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerStyle"));
        Do("click Play"); Do("click Map1"); Do("click 0"); Do("click PlayNow");
        gc = GameController.Instance;
        Assert.Equal((false, true), (On("Ske1"), On("Ske2")));
        Assert.Same(gc.BomNoen, gc.BomPrefab);
        Assert.Equal("Gift6", gc.ImgGift[2].name);
        Do("key Space");
        // A bomb dropped with Space is a BomNeon clone under this style.
        Assert.Contains(Host.Objects, o => o.name.StartsWith("BomNeon") && o.activeInHierarchy);
    }

    [Fact]
    public void MapPageFirstRunResetOpenAndLockedMaps()
    {
        // On the first Level load, a preset MaxMapPlayed of 2 and Map2's stars are reset:
        // MaxMapPlayed becomes 0 and Map2 starts with 0. On the second load the value is kept, so
        // Map3 is unlocked and Map4 is not.
        PlayerPrefs.SetInt("MaxMapPlayed", 2);
        PlayerPrefs.SetString("Map2", "3,3");
        Load("Level");
        Assert.Equal((0, "0"), (PlayerPrefs.GetInt("MaxMapPlayed"), PlayerPrefs.GetString("Map2")[..1]));
        Assert.Equal(("MapOn", "MapOff"), (Spr("Map1"), Spr("Map2")));
        PlayerPrefs.SetInt("MaxMapPlayed", 2);
        Load("Level");
        Assert.Equal(("MapOn", "MapOff"), (Spr("Map3"), Spr("Map4")));
        // The locked Map4 ignores the click; Map3 opens the level page and stores the zero-based
        // map index 2.
        Do("click Map4");
        Assert.Equal((true, false), (On("MapPage"), On("LevelPage")));
        Do("click Map3");
        Assert.Equal((false, true, 2), (On("MapPage"), On("LevelPage"), PlayerPrefs.GetInt("Map")));
    }

    [Fact]
    public void LevelPageStarsLocksAndOpenLevelLoadsOnce()
    {
        // Level 0 has three stars, level 1 one star and level 2 none, so level 3 is locked:
        // LevelOff0 sprite with its stars and number hidden, and clicking it stays in Level.
        PlayerPrefs.SetString("Map0", "3,1,0");
        Load("Level");
        Do("click Map1");
        Assert.Equal(new[] { "StarOn", "StarOn", "StarOn" }, new[] { 1, 2, 3 }.Select(s => Spr("0", "Star" + s)));
        Assert.Equal(new[] { "StarOn", "StarOff", "StarOff" }, new[] { 1, 2, 3 }.Select(s => Spr("1", "Star" + s)));
        Assert.Equal(("LevelOff0", false, false), (Spr("3"), Kid("3", "Star1").activeSelf, Kid("3", "Number").activeSelf));
        Do("click 3");
        Assert.Equal("Level", Host.SceneName);
        // Two level buttons are pressed before one step; only the first request is loaded, giving
        // level "1".
        Find<Button>("1").onClick.Invoke();
        Find<Button>("2").onClick.Invoke();
        Host.Step();
        Assert.Equal(("GamePlay1", "1"), (Host.SceneName, PlayerPrefs.GetString("Level")));
    }

    [Fact]
    public void BackAndEscapeLevelPageToMapPageToHome()
    {
        Load("Level");
        Do("click Map1");
        Do("click Back");
        Assert.Equal((true, false, "Level"), (On("MapPage"), On("LevelPage"), Host.SceneName));
        Do("click Map1");
        Do("key Escape");
        Assert.Equal((true, false), (On("MapPage"), On("LevelPage")));
        // tongyi is set before returning Home so that neither the terms panel nor the quit popup
        // shows there.
        PlayerPrefs.SetInt("tongyi", 1);
        Do("key Escape");
        Assert.Equal(("Home", false, false), (Host.SceneName, On("QuitPopup"), On("TiaoKuan")));
        Load("Level");
        // From the map page, Back goes straight to Home.
        Do("click Back");
        Assert.Equal("Home", Host.SceneName);
    }

    [Fact]
    public void PageDotsAndTileSetUsedByTheGrid()
    {
        Load("Level");
        Do("click Map1");
        Do("click Dot2");
        Assert.Equal(("DotOff", "DotOn"), (Spr("Dot1"), Spr("Dot2")));
        Do("click Dot1");
        Assert.Equal(("DotOn", "DotOff"), (Spr("Dot1"), Spr("Dot2")));
        // TileChristmas stores the tile set name that PlayNow later loads tiles from.
        Do("click TileChristmas");
        Assert.Equal("christmas", PlayerPrefs.GetString("Tile"));
        // A resources folder whose christmas tiles are 32 px wide tells them from the jungle ones.
        var root = Resources.Root;
        // Builds a temporary resources folder with the level map copied from the real one and nine
        // tile files under Maps/christmas.
        var temp = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(temp, "Maps", "christmas"));
        File.Copy(Path.Combine(root, "Maps", "level1-1.json"), Path.Combine(temp, "Maps", "level1-1.json"));
        // The same 24-byte buffer is written as all nine tiles, which the test later expects to
        // load as 32-pixel-wide textures.
        var png = new byte[24];
        "_PNG"u8.ToArray().CopyTo(png, 0);
        png[19] = png[23] = 32;
        for (int i = 1; i <= 9; i++) File.WriteAllBytes(Path.Combine(temp, "Maps", "christmas", $"tile{i}.png"), png);
        Do("click 0");
        // Root is swapped only around PlayNow, where the tiles are read, and restored in finally
        // so other tests see the real folder.
        try { Resources.Root = temp; Do("click PlayNow"); } finally { Resources.Root = root; }
        Assert.Equal(9, GameController.Instance.TileImgs.Count);
        Assert.All(GameController.Instance.TileImgs, s => Assert.Equal(32, s.texture.width));
    }

    [Fact]
    public void SdkQuitChannelsSkipThePopup()
    {
        // Android platform lets the SDK channel checks run. Under "OPPO", Escape skips the popup;
        // under the other channel, Exit does. Each calls UQuitGame once and the app itself never
        // requests quit.
        Application.platform = RuntimePlatform.Android;
        Load("Home");
        Find<SDKManager>("SDKManager").symbol = "OPPO";
        Do("key Escape");
        Assert.False(On("QuitPopup"));
        Find<SDKManager>("SDKManager").symbol = "爱奇艺";
        Do("click Exit");
        Assert.Equal(new[] { "UQuitGame", "UQuitGame" }, Calls());
        Assert.False(Host.QuitRequested);
    }
}
