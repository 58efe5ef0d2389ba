/*
 * Checks scene flow in two ways: in-process through the TestGame helpers, and by running the
 * example program as a child `dotnet` process that reads its commands from standard input. The
 * child gets its own player-prefs file through PLAYERPREFS_PATH, which is deleted once it exits.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests : TestGame
{
    [Fact]
    public void PopupCloseGoesHome()
    {
        Load("Popup1");
        Do("click Close");
        Assert.Equal("Home", Host.SceneName);
    }

    [Fact]
    public void ExampleWalksToPlayScreen()
    {
        var prefs = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid() + ".json");
        var start = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\"")
        { RedirectStandardInput = true, RedirectStandardOutput = true, Environment = { ["PLAYERPREFS_PATH"] = prefs } };
        using var p = Process.Start(start);
        p.StandardInput.Write("click TongYi\nclick Play\nclick Map1\nclick 0\nclick PlayNow\nshow\n");
        // Closing standard input marks the end of the commands for the child, and ReadToEnd
        // returns only when the child closes its output.
        p.StandardInput.Close();
        var output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        File.Delete(prefs);
        Assert.Contains("scene: GamePlay1", output);
        foreach (var text in new[] { "Life: 1", "Time: 0", "Score: 0", "NumBomb: 1", "Monsters: 0/3" })
            Assert.Contains("text " + text, output);
    }
}
