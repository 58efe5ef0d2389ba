using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelProgressTests : TestGame
{
    [Fact]
    public void FirstReadWritesDefaultsAndStoredStarsComeBack()
    {
        var first = PageLevelScript.ReadPlayerPrefsMap(2);
        Assert.Equal(0, first[0]);
        Assert.Equal(-1, first[19]);
        Assert.Equal("0" + string.Concat(System.Linq.Enumerable.Repeat(",-1", 19)), PlayerPrefs.GetString("Map2"));

        PageLevelScript.SavePlayerPrefsMap(1, new List<int> { 3, 1, 0 });
        Assert.Equal("3,1,0", PlayerPrefs.GetString("Map1"));
        var read = PageLevelScript.ReadPlayerPrefsMap(1);
        Assert.Equal(new[] { 3, 1, 0, -1 }, read.GetRange(0, 4));
        Assert.Equal(20, read.Count);
    }
}
