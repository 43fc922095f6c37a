using System.Linq;
using UnityEngine;
using Xunit;

// The start program's level (start/Level.cs) run for a short time, as `dotnet run --project start` does.
public class StartTests
{
    [Fact]
    public void Start_button_runs_the_banners_then_a_wave_whose_zombie_is_shot()
    {
        Level level = Level.Build();
        level.开始();
        Engine.Run(1f);
        Assert.False(level.UI.状态_开始战斗);
        Assert.Equal(0f, level.游戏.游戏属性_游戏速度);

        Engine.Run(11f);
        Assert.True(level.UI.状态_开始战斗);
        Assert.Equal(1f, level.游戏.游戏属性_游戏速度);
        Assert.True(level.UI.UI_携带卡牌框.GetChild(0).GetComponent<Data_UI_卡牌>().属性_战斗卡牌框);
        Assert.Equal(1, level.刷怪器.波数);
        var 僵尸 = Enumerable.Range(1, 5).SelectMany(level.行单位).Where(u => u.GetComponent<AI_普通僵尸>() != null).ToList();
        Assert.Single(僵尸);
        Assert.True(僵尸[0].抗性_生命值 < 僵尸[0].抗性_生命值_上限);
        // The pea shooter of that row earns experience for each pea that lands.
        Assert.True(level.行单位(僵尸[0].判断_行).Single(u => u.GetComponent<AI_豌豆射手>() != null).经验_经验值 > 0);
        Assert.Empty(Engine.Errors);
    }
}
