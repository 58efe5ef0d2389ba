/*
 * Plays level 1-1 of the GamePlay1 scene through the test host with keys, touches, drags, waits
 * and clicks. Random is seeded before each load, so bricks, gifts, monsters and the exit land in
 * the same places every run. StartLevel fixes map 0 and level 0 and can stop at the shop so boosts
 * are set first. Hold parks a monster on a cell with its script and tweens stopped, PutGift spawns
 * a gift on a chosen cell, and Touch brings a monster onto the hero for one step. Assertions read
 * GameController, board cells, UI texts, GameBoard state, Time.timeScale and PlayerPrefs, and most
 * tests also check Host.Errors.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class PlayTests : TestGame
{
    /// <summary>
    /// Read on every use, because each scene load creates a new controller.
    /// </summary>
    static GameController Gc => GameController.Instance;
    /// <summary>
    /// Blocks is indexed [row, column]; the board walked below has 11 rows and 13 columns.
    /// </summary>
    static BlockScript B(int r, int c) => Gc.Blocks[r, c];
    /// <summary>
    /// Rounded to two decimals so camera positions can be compared exactly.
    /// </summary>
    static (double, double) XY(Transform t) => (System.Math.Round(t.position.x, 2), System.Math.Round(t.position.y, 2));
    static string Text(string name) => Find<UnityEngine.UI.Text>(name).text;

    /// <summary>Level 1-1 as the level page opens it; Play now unless only the shop is wanted.</summary>
    static void StartLevel(bool play = true, int seed = 7)
    {
        // Seeding before Load makes the level layout repeatable; seeds 3 and 21 are chosen by
        // tests for specific gift and exit placements.
        UnityEngine.Random.InitState(seed);
        PlayerPrefs.SetInt("Map", 0);
        PlayerPrefs.SetString("Level", "0");
        Load("GamePlay1");
        if (play) Do("click PlayNow");
    }

    /// <summary>Holds a monster still on a cell (or far away in a corner).</summary>
    static void Hold(MonsterScript m, int r = 9, int c = 11)
    {
        // Disabling stops the monster's own updates and DOPause halts any running tween. Row, Coll
        // and position are all set so the game's cell checks agree with where the monster stands.
        m.enabled = false;
        m.transform.DOPause();
        m.Row = r; m.Coll = c;
        m.transform.position = B(r, c).transform.position;
    }

    [Fact]
    public void PlayNowLaysTheLevelAppliesBoostsAndStarts()
    {
        StartLevel(false);
        var shop = ShopController.Instance;
        // Boosts set in the shop before PlayNow appear in the HUD: speed 2, bomb size 3, two
        // bombs.
        shop.Speed = 2; shop.Time = 1; shop.BombSize = 3; shop.NumBomb = 2;
        Do("click PlayNow");
        Assert.Equal(BoardStates.Playing, GameBoard.Instance.GetState());
        Assert.False(shop.gameObject.activeSelf);
        Assert.Equal(new[] { "1", "04:14", "0", "2", "3", "2", "0/3" },
            new[] { "Life", "Time", "Score", "Speed", "BombSize", "NumBomb", "Monsters" }.Select(Text));
        Assert.Equal(B(1, 1).transform.position, Gc.Player.transform.position);
        // The border is stone, (1,4) is a brick next to the hero, and the start cell (1,1) is
        // ground.
        Assert.Equal(("Stone", "Brick", "Ground"), (B(0, 0).tag, B(1, 4).tag, B(1, 1).tag));
        var bricks = Enumerable.Range(0, 11).SelectMany(r => Enumerable.Range(0, 13).Select(c => B(r, c))).Where(b => b.tag == "Brick").ToList();
        // Gift ids 0 to 99 are power-ups hidden in bricks. Id 100 marks the brick that hides the
        // exit, as the exit test shows with seed 21.
        Assert.Equal(new[] { 0, 0, 2, 2, 3 }, bricks.Where(b => b.IdGift >= 0 && b.IdGift < 100).Select(b => b.IdGift).OrderBy(i => i));
        Assert.Single(bricks, b => b.IdGift == 100);
        Assert.Equal(3, Gc._listMonster.Count(m => B(m.Row, m.Coll).tag == "Ground"));
        Assert.Empty(Host.Errors);

        StartLevel(false);
        // In the shop, both Escape and BackToLevel return to the Level scene.
        Do("key Escape");
        Assert.Equal("Level", Host.SceneName);
        StartLevel(false);
        Do("click BackToLevel");
        Assert.Equal("Level", Host.SceneName);
    }

    [Fact]
    public void ArrowKeysMoveStopAtBrickAndSlideRoundACorner()
    {
        StartLevel();
        Gc._listMonster.ForEach(m => Hold(m));
        var hero = Gc.Player.transform;
        Do("key Space");
        // The hero starts at x 0.96 and moves 2 units per second, so 0.5 s of right arrow ends at
        // 1.96.
        Host.HoldKey(KeyCode.RightArrow, 0.5f);
        Host.Run(0.5f);
        Assert.Equal(0.96f + 2 * 0.5f, hero.position.x, 2);
        Assert.Equal(("Side", "move"), (Gc.Player.PlayerSke.skeleton.Skin, Gc.Player.PlayerSke.AnimationState.GetCurrent(0).Animation));
        Do("key LeftArrow 0.5");
        Assert.InRange(hero.position.x, 1.5f, 1.65f);
        // Cells are 0.64 apart, so column 3 is at 0.96 + 2 × 0.64 = 2.24. The hero stops there
        // because (1,4) is a brick.
        Do("key RightArrow 1");
        Assert.Equal((2.24f, 3), ((float)System.Math.Round(hero.position.x, 2), Gc.Player.Coll));
        Do("wait 0.1");
        Assert.Equal("idle", Gc.Player.PlayerSke.AnimationState.GetCurrent(0).Animation);
        Do("key LeftArrow 0.1");
        // A short tap left and then down slides the hero round the corner into row 2, column 3.
        Do("key DownArrow 1");
        Assert.Equal((2, 3), (Gc.Player.Row, Gc.Player.Coll));
        Assert.Equal(-1.6f, hero.position.y, 2);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TouchJoystickMovesInEachModeAndMove2StepsACell()
    {
        for (int mode = 0; mode < 4; mode++)
        {
            StartLevel(false);
            // Each of the four joystick modes is chosen in the shop before play.
            Do("click Joytick" + mode);
            Do("click PlayNow");
            Gc._listMonster.ForEach(m => Hold(m));
            var arrow = Gc.Player.GetComponent<PlayerController>().ArrowControl;
            Do("touch 300 200");
            Assert.True(arrow.Arrow.gameObject.activeSelf);
            // A 130 px drag to the right shows the arrow at angle 0 and moves the hero past x 1.2
            // within 0.2 s.
            Do("drag 430 200");
            Do("wait 0.2");
            Assert.True(Gc.Player.transform.position.x > 1.2f, "mode " + mode);
            Assert.Equal(0, arrow.Trans.eulerAngles.z, 1);
            Do("release");
            Assert.False(arrow.Arrow.gameObject.activeSelf);
        }
        // Nearly straight left and a little down, with stone on the left: the hero stays.
        StartLevel();
        Gc._listMonster.ForEach(m => Hold(m));
        Do("touch 300 200");
        // This drag is mostly left and slightly down; stone on the left keeps the hero on (1,1).
        Do("drag 170 190");
        Do("wait 0.3");
        Do("release");
        Assert.Equal(B(1, 1).transform.position, Gc.Player.transform.position);
        var hero = Gc.Player;
        hero.transform.position = B(1, 1).transform.position;
        // CallRowColl makes Row and Coll match the reset position. Then 60 frames of Move2(2),
        // which heads right, end exactly on the centre of column 3.
        hero.CallRowColl();
        for (int i = 0; i < 60; i++) { hero.Move2(2); Host.Step(); }
        Assert.Equal((B(1, 3).transform.position.x, 3), (hero.transform.position.x, hero.Coll));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BombBurstsBreaksTheBrickKillsAMonsterAndComesBack()
    {
        StartLevel();
        Gc._listMonster.ForEach(m => Hold(m));
        // Monster 0 is parked at (2,3), below the cell where the bomb will go.
        Hold(Gc._listMonster[0], 2, 3);
        Do("key RightArrow 1");
        Do("key Space");
        Assert.True(B(1, 3).IsBom);
        // No bombs are left after one, so the level's default count is one.
        Assert.Equal(0, Gc.CurNumBomb);
        Do("key LeftArrow 1");
        // At 1.5 s the brick still stands and by 1.8 s it is ground, so the fuse ends in between.
        Do("wait 1.5");
        Assert.Equal("Brick", B(1, 4).tag);
        Do("wait 0.3");
        // The broken cell gets Id 1, the value that roaming monsters 0 and 2 are later required to
        // stay on; the bomb count comes back.
        Assert.Equal(("Ground", 1, false, 1), (B(1, 4).tag, B(1, 4).Id, B(1, 3).IsBom, Gc.CurNumBomb));
        Assert.Equal(("25", "1/3"), (Text("Score"), Text("Monsters")));
        // == null uses Unity's destroyed-object check, since the killed monster was destroyed.
        Assert.True(Gc._listMonster[0] == null);
        var effect = GameObject.Find("MonsterDieEffect(Clone)");
        Assert.Equal(B(2, 3).transform.position, effect.transform.position);
        // BombButton drops a bomb on the hero's cell (1,1) like Space.
        Do("click BombButton");
        Assert.True(B(1, 1).IsBom);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BombRulesLimitOnePerCellStopsChainAndLastLife()
    {
        StartLevel(false);
        ShopController.Instance.BombSize = 5;
        ShopController.Instance.NumBomb = 2;
        Do("click PlayNow");
        Gc._listMonster.ForEach(m => Hold(m));
        Do("wait 3");
        Do("key Space");
        // A second press on the same cell adds no bomb, leaving one in hand.
        Do("key Space");
        Assert.Equal(1, Gc.CurNumBomb);
        // At 2 units per second, 0.32 s is one 0.64 cell. Bombs go on (1,1) and (1,2); the press
        // on (1,3) finds none left.
        Do("key RightArrow 0.32");
        Do("key Space");
        Do("key RightArrow 0.32");
        Do("key Space");
        Assert.Equal((true, true, false, 0), (B(1, 1).IsBom, B(1, 2).IsBom, B(1, 3).IsBom, Gc.CurNumBomb));
        Do("wait 2.2");
        Assert.False(B(1, 2).IsBom);
        // With size 5, the blast breaks (1,4) and (4,1) but stops there, so (1,7) stays brick and
        // (5,1) does not burn.
        Assert.Equal(("Ground", "Ground", "Brick"), (B(1, 4).tag, B(4, 1).tag, B(1, 7).tag));
        Assert.Equal((true, false, false), (B(3, 1).IsBurnEffect, B(5, 1).IsBurnEffect, B(3, 2).IsBurnEffect));
        // The hero, standing in the blast, loses his last life, and Space then lays nothing.
        Assert.Equal(0, Gc.Life);
        Do("key Space");
        Assert.False(B(1, 3).IsBom);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GiftIsRevealedByItsBlastAndCollectedByWalking()
    {
        // Seed 3 hides gift id 0 under (4,1). The gift's visible child stays off until the blast
        // reveals it, and walking over it raises bomb size to 2.
        StartLevel(seed: 3);
        Gc._listMonster.ForEach(m => Hold(m));
        var gift = B(4, 1).Gift;
        Assert.Equal(0, B(4, 1).IdGift);
        Do("key DownArrow 1");
        Do("key Space");
        Do("key UpArrow 1");
        Assert.False(gift.transform.GetChild(0).gameObject.activeSelf);
        Do("wait 2");
        Assert.True(gift.gameObject.activeSelf);
        Assert.True(gift.transform.GetChild(0).gameObject.activeSelf);
        Do("key DownArrow 1.5");
        Assert.False(gift.gameObject.activeSelf);
        Assert.Equal((2, "2"), (Gc.BombSize, Text("BombSize")));
        Assert.Empty(Host.Errors);
    }

    static GiftScript PutGift(int id, int r, int c)
    {
        // IdGift carries the id only for the SetGift call and is then set back to -1 on the block.
        B(r, c).IdGift = id;
        var gift = Gc.GiftPrefab.Spawn().GetComponent<GiftScript>();
        gift.SetGift(B(r, c));
        B(r, c).IdGift = -1;
        return gift;
    }

    [Fact]
    public void GiftEffectsCapAtFiveAndOnlyRevealedGiftsBurn()
    {
        StartLevel(false);
        var shop = ShopController.Instance;
        // Every stat starts at 4 and several +1 gifts are walked over, yet each stat caps at 5.
        shop.BombSize = shop.NumBomb = shop.Speed = 4;
        Do("click PlayNow");
        Gc._listMonster.ForEach(m => Hold(m));
        Gc.Life = 4;
        for (int id = 0; id < 6; id++) PutGift(id, 1, 2);
        foreach (int id in new[] { 0, 2, 3, 5 }) PutGift(id, 1, 3);
        var hidden = PutGift(1, 2, 1);
        // Two gifts share (2,1) inside the bomb's reach; only the one revealed by ActiveCanRemove
        // burns.
        var shown = PutGift(1, 2, 1);
        shown.ActiveCanRemove();
        float time = Gc.TimePlay;
        Do("key Space");
        Do("key RightArrow 1");
        Assert.Equal((5, 5, 5, 5, 50), (Gc.BombSize, Gc.NumBomb, Gc.Life, Gc.NumSpeed, Gc.GetScore()));
        Assert.InRange(Gc.TimePlay, time + 13.9f, time + 15);
        // Five bombs minus the one just laid.
        Assert.Equal(4, Gc.CurNumBomb);
        Do("wait 2");
        Assert.False(shown.gameObject.activeSelf);
        Assert.True(hidden.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MonstersRoamByTheirRulesAndTheChaserCatchesTheHero()
    {
        StartLevel();
        var ms = Gc._listMonster.ToList();
        Hold(ms[1], 2, 3);
        // Monster 1 is released at (2,3) so it can roam, and it must reach a brick cell at least
        // once within 200 steps.
        ms[1].IsComplete = false;
        ms[1].enabled = true;
        var start = ms.Select(m => m.transform.position).ToList();
        bool m2OnBrick = false;
        for (int i = 0; i < 200; i++)
        {
            Host.Step();
            // Monsters 0 and 2 must stay on cells whose Id is 1 on every step.
            Assert.All(new[] { ms[0], ms[2] }, m => Assert.Equal(1, B(m.Row, m.Coll).Id));
            m2OnBrick |= B(ms[1].Row, ms[1].Coll).tag == "Brick";
        }
        Assert.True(m2OnBrick);
        Assert.All(ms, m => Assert.NotEqual(start[ms.IndexOf(m)], m.transform.position));
        Assert.Contains(((Monster3)ms[2]).Ske.skeleton.Skin, new[] { "Back", "Side", "Front" });
        ms.ForEach(m => Hold(m));
        // The monster at index 3 carries AStarMonster; its path must end at the hero's cell (1,1)
        // at some point, and it must catch him within 240 steps.
        Gc.SetMonsterStartPos(3, 2, 3);
        var chaser = Gc._listMonster[3].GetComponent<AStarMonster>();
        bool chased = false;
        for (int i = 0; i < 240 && Gc.Life > 0; i++)
        {
            Host.Step();
            chased |= chaser.Paths.Count > 1 && chaser.Paths.Last() == B(1, 1);
        }
        Assert.True(chased);
        Assert.Equal(0, Gc.Life);
        Assert.True(Gc.Player.transform.Find("Die").gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Puts the monster on the hero for one step, then parks it far away for a step, so each call
    /// is a separate contact.
    /// </summary>
    static void Touch(MonsterScript m)
    {
        m.transform.position = Gc.Player.transform.position;
        Host.Step();
        m.transform.position = B(9, 11).transform.position;
        Host.Step();
    }

    [Fact]
    public void LivesProtectionDeathAndReviveByRewardAd()
    {
        StartLevel();
        Gc._listMonster.ForEach(m => Hold(m));
        var m0 = Gc._listMonster[0];
        var hero = Gc.Player.transform;
        Gc.Life = 2;
        Do("wait 5.1");
        // The first touch costs a life and turns on Protect; a second touch while protected
        // changes nothing, and Protect is gone after 5 s.
        Touch(m0);
        Assert.Equal((1, "1", true), (Gc.Life, Text("Life"), hero.Find("Protect").gameObject.activeSelf));
        Touch(m0);
        Assert.Equal(1, Gc.Life);
        Do("wait 5");
        Assert.False(hero.Find("Protect").gameObject.activeSelf);
        // Dies facing left; after the revive a step right faces right.
        Gc.Player.NextBlock = B(1, 1);
        Gc.Player.Move2(1);
        Touch(m0);
        Assert.Equal((0, true), (Gc.Life, hero.Find("Die").gameObject.activeSelf));
        // The revive offer is absent right after death and shows within a second, with time
        // frozen.
        Assert.Null(GameObject.Find("ReLiveYes"));
        Do("wait 1");
        Assert.Equal(0, Time.timeScale);
        Do("click ReLiveYes");
        // Sending onAdComplete 3001 to SDKManager completes the reward ad. It restores one life,
        // time scale and Playing state, and resets the clock to about 240 s.
        Do("send SDKManager onAdComplete 3001");
        Assert.Equal((1, 1f, BoardStates.Playing), (Gc.Life, Time.timeScale, GameBoard.Instance.GetState()));
        Assert.Null(GameObject.Find("ReLive"));
        Assert.False(hero.Find("Die").gameObject.activeSelf);
        Assert.InRange(Gc.TimePlay, 239, 240);
        Gc.Player.Move2(2);
        // A localScale.x of 1 is the right-facing pose, shown after the first step right following
        // the revive.
        Assert.Equal(1, Gc.Player.PlayerAni.transform.localScale.x);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TimeOutOffersReviveAndDeclineShowsGameOverWithScore()
    {
        StartLevel();
        Gc._listMonster.ForEach(m => Hold(m));
        // The gift at (1,2) is collected on the way right; its 50 points show on the game-over
        // screen.
        PutGift(1, 1, 2);
        Do("key RightArrow 0.4");
        // Almost no time is left, so time runs out within the 0.1 s wait and the revive offer
        // opens.
        Gc.TimePlay = 0.05f;
        Do("wait 0.1");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("ReLiveNo"));
        Do("click ReLiveNo");
        Do("wait 0.4");
        Assert.Equal((BoardStates.Gameover, 0f), (GameBoard.Instance.GetState(), Time.timeScale));
        Assert.Equal("50", Text("ResultScore"));
        Assert.NotNull(GameObject.Find("Gameover"));
        Assert.Null(GameObject.Find("ReLive"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ExitAfterAllMonstersCompletesTheLevelAndNextLoadsTheNext()
    {
        StartLevel(seed: 21);
        // Seed 21 hides the exit under (1,4), and all monsters are parked in the blast at (2,3).
        Assert.Equal(100, B(1, 4).IdGift);
        Gc._listMonster.ForEach(m => Hold(m, 2, 3));
        Do("key RightArrow 1");
        Do("key Space");
        Do("key LeftArrow 1");
        Do("wait 1");
        // The exit appears between 1 and 2 s after the bomb, once all three monsters are counted.
        Assert.False(Gc.Finish.gameObject.activeSelf);
        Do("wait 1");
        Assert.Equal((true, "3/3"), (Gc.Finish.gameObject.activeSelf, Text("Monsters")));
        Assert.Equal(B(1, 4).transform.position, Gc.Finish.position);
        Do("key RightArrow 1.5");
        Assert.Null(GameObject.Find("Next"));
        Do("wait 1.5");
        Assert.Equal((BoardStates.Complete, "65"), (GameBoard.Instance.GetState(), Text("ResultScore")));
        // Map 0 now records two stars for level 0, opens level 1 with 0 stars and keeps level 2
        // locked at -1.
        Assert.Equal(new[] { 2, 0, -1 }, PageLevelScript.ReadPlayerPrefsMap(0).Take(3));
        Assert.Equal(32, PlayerPrefs.GetInt("TotalCoin"));
        Do("click Next");
        Assert.Equal(("GamePlay1", "1"), (Host.SceneName, PlayerPrefs.GetString("Level")));
        Do("click PlayNow");
        Assert.Equal(1, Gc.Level);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WinOnLevel20KeepsBetterStarsOpensNextMapAndNextGoesToLevelSelect()
    {
        // Every level of map 0 already has three stars.
        PageLevelScript.SavePlayerPrefsMap(0, Enumerable.Repeat(3, 20).ToList());
        PlayerPrefs.SetInt("Map", 0);
        PlayerPrefs.SetString("Level", "19");
        Load("GamePlay1");
        Do("click PlayNow");
        Gc._listMonster.ForEach(m => Hold(m));
        Gc.Finish.gameObject.SetActive(true);
        Gc.Finish.position = B(1, 2).transform.position;
        Do("key RightArrow 0.5");
        Do("wait 1.5");
        // Reaching the exit before all monsters are killed keeps the board Playing; setting the
        // count finishes the level.
        Assert.Equal(BoardStates.Playing, GameBoard.Instance.GetState());
        Gc.CurNumMonster = Gc.NumMonster;
        Do("wait 1.5");
        Assert.Equal(BoardStates.Complete, GameBoard.Instance.GetState());
        Assert.Equal(new[] { "StarOn", "StarOff", "StarOff" }, GameBoard.Instance.Stars.Select(s => s.sprite.name));
        // The one-star win does not overwrite the stored three stars. MaxMapPlayed 1 opens the
        // next map, and Next from the last level goes to level select.
        Assert.Equal(3, PageLevelScript.ReadPlayerPrefsMap(0)[19]);
        Assert.Equal(1, PlayerPrefs.GetInt("MaxMapPlayed"));
        Do("click Next");
        Assert.Equal("Level", Host.SceneName);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PauseFreezesResumePlaysOnMenuAndReplayLeave()
    {
        StartLevel();
        Do("key Escape");
        Do("wait 0.2");
        Assert.Equal((BoardStates.Pause, 0f), (GameBoard.Instance.GetState(), Time.timeScale));
        float time = Gc.TimePlay;
        Do("wait 1");
        // TimePlay does not change during a paused second.
        Assert.Equal(time, Gc.TimePlay);
        Do("click Resume");
        Do("wait 0.2");
        Assert.Equal((BoardStates.Playing, 1f), (GameBoard.Instance.GetState(), Time.timeScale));
        Assert.Null(GameObject.Find("Board"));
        // After Resume the Board panel is gone and the clock counts down again.
        Assert.True(Gc.TimePlay < time);
        Do("click PauseButton");
        Do("wait 0.2");
        Do("click Replay");
        // Replay returns to the shop state with normal time scale instead of restarting play
        // directly.
        Assert.Equal((BoardStates.Shop, 1f), (GameBoard.Instance.GetState(), Time.timeScale));
        Assert.NotNull(GameObject.Find("PlayNow"));
        Do("click PlayNow");
        Do("click PauseButton");
        Do("wait 0.2");
        Do("click Menu");
        Assert.Equal("Level", Host.SceneName);
        Assert.Empty(Host.Errors);
    }

    static bool Shown(GiftScript g) => g.transform.GetChild(0).gameObject.activeSelf;
    static GiftScript[] Gifts => Host.Objects.Select(o => o.GetComponent<GiftScript>()).Where(g => g != null).ToArray();

    [Fact]
    public void XRayShowsGiftsAndFreezeStopsMonstersForFiveSeconds()
    {
        PlayerPrefs.SetInt("XuyenThau", 1);
        PlayerPrefs.SetInt("DongBang", 1);
        StartLevel();
        Assert.Equal(("1", "1"), (Text("XRayCount"), Text("FreezeCount")));
        Do("click XRayButton");
        Do("click FreezeButton");
        Assert.Equal(("0", "0"), (Text("XRayCount"), Text("FreezeCount")));
        // XRay reveals five hidden gifts and Freeze holds the monster with Bang shown. Both last
        // until between 4.8 and 5.1 s.
        Assert.Equal(5, Gifts.Count(Shown));
        var m = Gc._listMonster[0];
        var at = m.transform.position;
        Do("wait 4.8");
        Assert.Equal((at, true, 5), (m.transform.position, m.transform.Find("Bang").gameObject.activeSelf, Gifts.Count(Shown)));
        Do("wait 0.3");
        Assert.Equal((false, true, 0), (m.transform.Find("Bang").gameObject.activeSelf, m.enabled, Gifts.Count(Shown)));
        Do("wait 0.5");
        Assert.NotEqual(at, m.transform.position);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SecondFreezeRestartsFiveSecondsAndNoneLeftDoesNothing()
    {
        PlayerPrefs.SetInt("DongBang", 2);
        StartLevel();
        var bang = Gc._listMonster[0].transform.Find("Bang").gameObject;
        Do("click FreezeButton");
        Do("wait 3");
        Do("click FreezeButton");
        // The second Freeze at 3 s restarts the five seconds: Bang is still on at 5.5 s and off by
        // 8.1 s.
        Do("wait 2.5");
        Assert.True(bang.activeSelf);
        Do("wait 2.6");
        Assert.False(bang.activeSelf);
        // With no charges left, both buttons do nothing and the stored counts stay 0.
        Do("click FreezeButton");
        Do("click XRayButton");
        Assert.Equal((false, 0, 0, 0), (bang.activeSelf, PlayerPrefs.GetInt("DongBang"), PlayerPrefs.GetInt("XuyenThau"), Gifts.Count(Shown)));
        Assert.Equal(("0", "0"), (Text("XRayCount"), Text("FreezeCount")));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ScorePopUpFadesAndIsRecycledAndCameraFollowsInsideBounds()
    {
        StartLevel();
        Gc._listMonster.ForEach(m => Hold(m));
        var cam = Camera.main.transform;
        // Starting camera position; after the hero moves down, the camera's y follows to -2.24.
        Assert.Equal((3.91, -1.92), XY(cam));
        PutGift(1, 2, 1);
        Do("key DownArrow 0.5");
        var popUp = GameObject.Find("ScoreUp(Clone)");
        var text = popUp.GetComponentInChildren<TextMesh>();
        // Collecting the gift at (2,1) shows +50 at that cell, already fading.
        Assert.Equal(("+50", B(2, 1).transform.position), (text.text, popUp.transform.position));
        Assert.InRange(text.color.a, 0, 0.99f);
        Do("key DownArrow 0.6");
        Assert.False(popUp.activeSelf);
        // CongDiem reuses the same pop-up object, reactivated at full alpha.
        Gc.CongDiem(5, B(1, 1).transform.position);
        Assert.Equal((true, 1f), (popUp.activeSelf, text.color.a));
        Assert.Equal((3.91, -2.24), XY(cam));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ParticlesRunWhilePausedAndRReloadsTheScene()
    {
        StartLevel();
        Do("key Escape");
        Do("wait 0.2");
        var particles = Find<ParticleSystem>("Particles");
        float time = particles.time;
        Do("wait 1");
        // The particles advance by a full second while the game is paused.
        Assert.Equal(time + 1, particles.time, 2);
        // R reloads the scene into the shop state, with the player at the origin and GamePlay
        // inactive until PlayNow.
        Do("key R");
        Host.Step();
        Assert.Equal((BoardStates.Shop, "GamePlay1"), (GameBoard.Instance.GetState(), Host.SceneName));
        Assert.True(Gc.Player.transform.position == Vector3.zero && !Gc.GamePlay.activeSelf);
        Do("click PlayNow");
        Assert.Equal((BoardStates.Playing, 1f), (GameBoard.Instance.GetState(), Time.timeScale));
        Assert.Empty(Host.Errors);
    }
}
