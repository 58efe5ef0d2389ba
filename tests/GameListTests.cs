/*
 * Tests the game-list popup against a stub server launched as a separate process. GameServer is an
 * xUnit class fixture. It picks a free loopback port, starts the stub DLL with dotnet, and polls
 * the stub's game endpoint until it answers. Each test instance then points http_proxy at that
 * server and captures console output, so the popup's requests reach the stub and its logged URLs
 * and errors can be asserted. Disposing the fixture kills the server's process tree and clears
 * http_proxy, and each test restores Console.Out.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The replacement game-list server, started once for the class on a free loopback port.</summary>
public sealed class GameServer : IDisposable
{
    /// <summary>
    /// The field initializer runs before the constructor body, so the URL and port are fixed before
    /// the server command line is built from them.
    /// </summary>
    public readonly string Url = "http://127.0.0.1:" + FreePort();
    readonly Process _server;

    public GameServer()
    {
        var bin = new DirectoryInfo(Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory));
        // Walks four levels up from the test output folder and reuses the name of that folder's
        // parent, so the stub is taken from the build folder with the same name.
        var dll = Path.Combine(bin.FullName, "../../../../stubs/GameDataServer/bin", bin.Parent.Name, "net10.0/GameDataServer.dll");
        // Redirecting standard output keeps the server's console text out of the test run.
        _server = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls {Url}") { RedirectStandardOutput = true });
        // UseProxy is off so the readiness probe goes straight to the server instead of through an
        // http_proxy variable set by an earlier test.
        using var http = new HttpClient(new HttpClientHandler { UseProxy = false });
        // After the first attempt, up to 100 retries follow, 100 ms apart. When attempt 101 fails,
        // the filter is false and the exception escapes, so the fixture and the whole class fail.
        for (int i = 0; ; i++)
            try { http.GetStringAsync(Url + "/api/data/game").Wait(); break; }
            catch when (i < 100) { System.Threading.Thread.Sleep(100); }
    }

    public static int FreePort()
    {
        // Port 0 lets the OS pick an unused port; the listener is stopped right away so the port
        // is free for the server to bind.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    public void Dispose()
    {
        // Kill(true) also ends child processes of the dotnet host.
        _server.Kill(true);
        // Clears the proxy so later test classes do not send requests to the stopped server.
        Environment.SetEnvironmentVariable("http_proxy", null);
    }
}

public class GameListTests : TestGame, IClassFixture<GameServer>, IDisposable
{
    readonly StringWriter _log = new StringWriter();
    readonly TextWriter _out = Console.Out;

    public GameListTests(GameServer server)
    {
        // Sends the popup's HTTP requests to the stub; the no-server test swaps this for an unused
        // port.
        Environment.SetEnvironmentVariable("http_proxy", server.Url);
        // Console output is captured so the OpenURL and download-error lines printed during a test
        // can be searched.
        Console.SetOut(_log);
    }

    /// <summary>
    /// Hides the base Dispose; the real console is restored before the base cleanup runs.
    /// </summary>
    public new void Dispose()
    {
        Console.SetOut(_out);
        base.Dispose();
    }

    static void Open()
    {
        // The 0.1 s run gives the download time to finish and build the list items.
        Load("Popup1");
        Host.Run(0.1f);
    }

    /// <summary>
    /// Items are the direct children of "Contain" in their child order.
    /// </summary>
    static PopupItem[] Items() => GameObject.Find("Contain").transform.Cast<Transform>().Select(t => t.GetComponent<PopupItem>()).ToArray();
    /// <summary>
    /// Single throws when the ID is missing or appears twice.
    /// </summary>
    static PopupItem Item(string id) => Items().Single(i => i.ID == id);
    static void Click(PopupItem item) => item.transform.Find("Button").GetComponent<Button>().onClick.Invoke();
    static int Coins => PlayerPrefs.GetInt("TotalCoin");

    [Fact]
    public void ListComesFromServer()
    {
        Open();
        var items = Items();
        Assert.Equal(new[] { "1", "2", "3" }, items.Select(i => i.ID));
        Assert.Equal(new[] { "Share", "Rate", "Rate" }, items.Select(i => i.transform.Find("Button").GetComponent<Image>().sprite.name));
        Assert.Equal("Install our other game", items[2].Content.text);
        Assert.Equal("Other Game", items[2].Name);
        Assert.Equal("+300", items[2].PointView.text);
        Assert.Equal(new Vector2(64, 64), items[2].Img.rectTransform.sizeDelta);
    }

    [Fact]
    public void RateItemPaysOnceAndStaysHidden()
    {
        Open();
        Click(Item("2"));
        Click(Item("2"));
        // Two clicks give 200 coins, so the second click on a paid Rate item adds nothing.
        Assert.Equal(200, Coins);
        Assert.Contains("OpenURL market://details?id=example.bomb.game", _log.ToString());
        Assert.False(Item("2").gameObject.activeSelf);
        // Reopening the popup shows that the hidden state was remembered for item 2 only.
        Open();
        Assert.False(Item("2").gameObject.activeSelf);
        Assert.True(Item("3").gameObject.activeSelf);
    }

    [Fact]
    public void ShareItemCoolsDownAcrossRestart()
    {
        Open();
        var share = Item("1");
        Click(share);
        Host.Run(1);
        Click(share);
        // 100 coins after two clicks: the second click, inside the cooldown, pays nothing.
        Assert.Equal(100, Coins);
        Assert.Equal("0H59M58S", share.TimeView.text);
        Assert.StartsWith("1;", PlayerPrefs.GetString("GameID=1"));

        // A restart 3598 s after the share: 2 s are left.
        PlayerPrefs.SetString("GameID=1", "1;" + DateTime.Now.AddSeconds(-3598));
        // Reload makes the popup read the rewritten value as it would after a restart.
        PlayerPrefs.Reload();
        Open();
        share = Item("1");
        Assert.Equal("0H0M1S", share.TimeView.text);
        Click(share);
        // After 1.1 s the cooldown ends: the timer is hidden and the stored key is removed, so the
        // next click pays again.
        Host.Run(1.1f);
        Assert.False(share.TimeView.gameObject.activeSelf);
        Assert.False(PlayerPrefs.HasKey("GameID=1"));
        Click(share);
        Assert.Equal(200, Coins);
        Assert.True(share.TimeView.gameObject.activeSelf);
    }

    [Fact]
    public void NoServerLogsErrorAndMakesNoItem()
    {
        // A freshly freed port with nothing listening, so the download fails.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + GameServer.FreePort());
        Open();
        Assert.Contains("Error downloading", _log.ToString());
        Assert.Empty(Items());
    }
}
