/*
 * Runs the sample scene's components frame by frame through the host and checks what they produce:
 * a tweened move, turn and colour sequence, a looping path, a follower that retargets, and a
 * button's look and event order. Each test first loads the scene, then advances time with Host.Run
 * or Host.Step, and afterwards reads positions, angles and colours.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests : TestGame
{
    /// <summary>
    /// Float check with a tolerance of 0.01 either side by default, since tweened values seldom
    /// land exactly.
    /// </summary>
    static void Near(float expected, float actual, float tolerance = 0.01f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);

    [Fact]
    public void SequenceMovesTurnsAndColoursForeverYoyo()
    {
        Host.LoadScene("Samples");
        var cube = GameObject.Find("Cube").transform;
        var material = cube.GetComponent<Renderer>().material;
        // The readings fit a 6-unit move over 4 s that starts after 1 s: one second in, InOutQuad
        // gives 2 × 0.25² = 0.125 of the way, which is 0.75, and at half way it gives 3.
        Host.Run(1);
        Near(0, cube.position.x);
        Host.Run(1);
        Near(0.75f, cube.position.x);            // InOutQuad at a quarter
        Near(11.25f, cube.eulerAngles.y);        // InQuad half way to 45
        Assert.Equal(Color.white, material.color);
        Host.Run(1);
        Near(3, cube.position.x);
        Near(45, cube.eulerAngles.y);
        Host.Run(2);
        Near(6, cube.position.x);
        Near(0, cube.eulerAngles.y);
        Near(0.016f, material.color.b);
        Host.Run(4);                             // played backward
        Near(0, cube.position.x);
        Near(1, material.color.b);
        Host.Run(2);
        Near(3, cube.position.x);
    }

    [Fact]
    public void PathGoesRoundEvenlyFacingAhead()
    {
        Host.LoadScene("Samples");
        var paths = Find<Paths>("Paths");
        var t = paths.target;
        var seen = new float[paths.waypoints.Length];
        // Each slot holds the closest approach to one waypoint, so it starts at the largest float.
        for (int i = 0; i < paths.waypoints.Length; i++) seen[i] = float.MaxValue;
        var steps = new List<float>();
        // This first step sits outside the loop, so each of the 239 iterations compares a position
        // with the one a frame later.
        Host.Step();
        for (int f = 1; f < 240; f++)
        {
            var p = t.position;
            var heading = t.rotation * Vector3.forward;
            Host.Step();
            var move = t.position - p;
            steps.Add(move.magnitude);
            move = move.normalized;
            // Dot product of the unit move with the facing direction; above 0.97 means within
            // about 14 degrees.
            Assert.True(heading.x * move.x + heading.y * move.y + heading.z * move.z > 0.97f, "faces its heading at frame " + f);
            for (int i = 0; i < seen.Length; i++) seen[i] = Mathf.Min(seen[i], Vector3.Distance(t.position, paths.waypoints[i]));
        }
        Assert.Equal(Vector3.zero, t.position);  // back at the start after 4 s
        Assert.All(seen, d => Assert.True(d < 0.2f));
        steps.Sort();
        // After sorting, the longest step must be under 1.1 times the shortest.
        Assert.True(steps[^1] < steps[0] * 1.1f, "even speed");
        Host.Run(1);
        Assert.NotEqual(Vector3.zero, t.position);
    }

    [Fact]
    public void FollowRestartsTwoSecondMoveWhenTargetMoves()
    {
        Host.LoadScene("Samples");
        var follower = GameObject.Find("Follower").transform;
        var target = Find<Follow>("Follower").target;
        Host.Run(1);
        Near(3, follower.position.x);            // OutQuad at half time
        Host.Run(1);
        Assert.Equal(target.position, follower.position);
        Host.Run(1);
        target.position = new Vector3(4, 4, 0);
        // The follower was sitting on the old target, so (4, 3) means 3 of 4 units covered: a 2 s
        // OutQuad move gives 1 − 0.5² = 0.75 of its distance at half time.
        Host.Run(1);
        Assert.Equal(new Vector3(4, 3, 0), follower.position);
        target.position = new Vector3(0, 3, 0);  // moved again mid-way: from (4, 3) in 2 s
        // From (4, 3) toward (0, 3), 0.75 of 4 units puts x at 1.
        Host.Run(1);
        Assert.Equal(new Vector3(1, 3, 0), follower.position);
        Host.Run(1);
        Assert.Equal(target.position, follower.position);
    }

    [Fact]
    public void ButtonControlShowsPressedLookAndRaisesEvents()
    {
        Load("Samples");
        var button = Find<ButtonControl>("ButtonControl");
        var look = Find<Image>("Animation");
        var events = new List<string>();
        foreach (var (e, name) in new[] { (button.OnEnterEvent, "enter"), (button.OnExitEvent, "exit"), (button.OnPointerDownEvent, "down"), (button.OnPointerUpEvent, "up"), (button.OnClickEvent, "click") })
            e.AddListener(() => events.Add(name));
        void Check(string sprite, Color color, float scale)
        {
            Assert.Equal(sprite, look.sprite.name);
            Assert.Equal(color, look.color);
            Assert.Equal(new Vector2(scale, scale), (Vector2)button.transform.localScale);
        }
        // The expected list pins the order: touching gives enter then down, dragging away gives
        // exit, dragging back gives enter, and release gives up, click, exit.
        Do("touch 640 360");
        Check("ButtonPressed", Color.yellow, 0.9f);
        Do("drag 1000 600");
        Check("ButtonNormal", Color.white, 1);
        Do("drag 640 360");
        Check("ButtonPressed", Color.yellow, 0.9f);
        Do("release");
        Check("ButtonNormal", Color.white, 1);
        Assert.Equal(new[] { "enter", "down", "exit", "enter", "up", "click", "exit" }, events);
    }
}
