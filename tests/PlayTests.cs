using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class PlayTests : TestGame
{
    static GameController Gc => GameController.Instance;
    static BlockScript B(int r, int c) => Gc.Blocks[r, c];
    static string Text(string name) => Find<UnityEngine.UI.Text>(name).text;

    /// <summary>Level 1-1 as the level page opens it; Play now unless only the shop is wanted.</summary>
    static void StartLevel(bool play = true)
    {
        PlayerPrefs.SetInt("Map", 0);
        PlayerPrefs.SetString("Level", "0");
        Load("GamePlay1");
        if (play) Do("click PlayNow");
    }

    /// <summary>Holds a monster still on a cell (or far away in a corner).</summary>
    static void Hold(MonsterScript m, int r = 9, int c = 11)
    {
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
        shop.Speed = 2; shop.Time = 1; shop.BombSize = 3; shop.NumBomb = 2;
        Do("click PlayNow");
        Assert.Equal(BoardStates.Playing, GameBoard.Instance.GetState());
        Assert.False(shop.gameObject.activeSelf);
        Assert.Equal(new[] { "1", "04:14", "0", "2", "3", "2", "0/3" },
            new[] { "Life", "Time", "Score", "Speed", "BombSize", "NumBomb", "Monsters" }.Select(Text));
        Assert.Equal(B(1, 1).transform.position, Gc.Player.transform.position);
        Assert.Equal(("Stone", "Brick", "Ground"), (B(0, 0).tag, B(1, 4).tag, B(1, 1).tag));
        var bricks = Enumerable.Range(0, 11).SelectMany(r => Enumerable.Range(0, 13).Select(c => B(r, c))).Where(b => b.tag == "Brick").ToList();
        Assert.Equal(new[] { 0, 0, 2, 2, 3 }, bricks.Where(b => b.IdGift >= 0 && b.IdGift < 100).Select(b => b.IdGift).OrderBy(i => i));
        Assert.Single(bricks, b => b.IdGift == 100);
        Assert.Equal(3, Gc._listMonster.Count(m => B(m.Row, m.Coll).tag == "Ground"));
        Assert.Empty(Host.Errors);

        StartLevel(false);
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
        Host.HoldKey(KeyCode.RightArrow, 0.5f);
        Host.Run(0.5f);
        Assert.Equal(0.96f + 2 * 0.5f, hero.position.x, 2);
        Assert.Equal(("Side", "move"), (Gc.Player.PlayerSke.skeleton.Skin, Gc.Player.PlayerSke.AnimationState.GetCurrent(0).Animation));
        Do("key RightArrow 1");
        Assert.Equal((2.24f, 3), ((float)System.Math.Round(hero.position.x, 2), Gc.Player.Coll));
        Do("wait 0.1");
        Assert.Equal("idle", Gc.Player.PlayerSke.AnimationState.GetCurrent(0).Animation);
        Do("key LeftArrow 0.1");
        Do("key DownArrow 1");
        Assert.Equal((2, 3), (Gc.Player.Row, Gc.Player.Coll));
        Assert.Equal(-1.6f, hero.position.y, 2);
        Assert.Empty(Host.Errors);
    }
}
