using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchPlay : TestGame
{
    readonly ITestOutputHelper o;
    public ScratchPlay(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Explore()
    {
        PlayerPrefs.SetInt("Map", 0); PlayerPrefs.SetString("Level", "0");
        Load("GamePlay1");
        Do("click PlayNow");
        var sw = System.Diagnostics.Stopwatch.StartNew();
        Host.Run(1);
        o.WriteLine("60 frames " + sw.ElapsedMilliseconds + " objs " + Host.Objects.Count() + " cols " + Host.Objects.SelectMany(x => x.GetComponents<Collider2D>()).Count());
        sw.Restart();
        Host.HoldKey(KeyCode.RightArrow, 1); Host.Run(1);
        o.WriteLine("60 frames moving " + sw.ElapsedMilliseconds);
        var f = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
        foreach (var name in new[] { "Physics", "RunCoroutines", "RunInvokes" })
        {
            var m = typeof(Host).GetMethod(name, f);
            sw.Restart();
            for (int i = 0; i < 60; i++) m.Invoke(null, null);
            o.WriteLine(name + " " + sw.ElapsedMilliseconds);
        }
        sw.Restart();
        for (int i = 0; i < 60; i++) DG.Tweening.DOTween.Update(0.016f);
        o.WriteLine("tween " + sw.ElapsedMilliseconds);
        sw.Restart();
        for (int i = 0; i < 60; i++) { var x = Camera.main; }
        o.WriteLine("cam " + sw.ElapsedMilliseconds);
    }
}
