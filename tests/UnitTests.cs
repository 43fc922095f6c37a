/*
 * Checks health, armour, knockback, healing, timed statuses and row bookkeeping on bare units
 * driven by the engine's frame loop. Scene resets the engine and adds only a game manager at speed
 * 1, and Unit makes a unit at 100 of 100 health. Each test steps once after creating its unit and
 * before its first 输出 call. Damage, healing and statuses all go through static 输出 calls, whose
 * effects are read back from the unit's fields.
 */
using UnityEngine;
using Xunit;

// Data_单位主属性 and Manager_游戏管理器 on the stand-in loop: units built as a prefab would hold them,
// with the game manager in the scene and the battle running at speed 1.
public class UnitTests
{
    static Manager_游戏管理器 Scene()
    {
        Engine.Reset();
        var 管理器 = new GameObject("管理器").AddComponent<Manager_游戏管理器>();
        管理器.游戏属性_游戏速度 = 1f;
        return 管理器;
    }

    static Data_单位主属性 Unit(float x, float y)
    {
        var go = new GameObject("单位");
        go.transform.position = new Vector3(x, y, 0);
        var u = go.AddComponent<Data_单位主属性>();
        u.抗性_生命值 = 100f;
        u.抗性_生命值_上限 = 100f;
        return u;
    }

    /// <summary>
    /// Physical shooting damage in which 破甲比例 is the share and 防具穿透 the flat amount passed by
    /// armour straight to health.
    /// </summary>
    static void Hit(Data_单位主属性 u, float 伤害, float 破甲比例, float 防具穿透) =>
        输出.输出_伤害(u.gameObject, null, 伤害, 0f, 0f, 1f, 伤害_属性类型.物理, 伤害_弹药类型.射击, 破甲比例, 防具穿透);

    [Fact]
    public void Damage_lowers_health_at_once_and_armour_goes_first()
    {
        Scene();
        var u = Unit(0, 2);
        Engine.Step();

        Hit(u, 10f, 0f, 0f);
        Assert.Equal(90f, u.抗性_生命值, 3);

        u.抗性_防具_生命值 = 20f;
        Hit(u, 15f, 0f, 0f);
        Assert.Equal(5f, u.抗性_防具_生命值, 3);
        Assert.Equal(90f, u.抗性_生命值, 3);

        // Half of 8 passes by ratio and 1 more by pierce; the armour takes the other 3 and keeps 2.
        Hit(u, 8f, 0.5f, 1f);
        Assert.Equal(2f, u.抗性_防具_生命值, 3);
        Assert.Equal(85f, u.抗性_生命值, 3);

        // The remaining armour of 2 absorbs 2 of the 10, and the other 8 take health from 85 to
        // 77.
        Hit(u, 10f, 0f, 0f);
        Assert.Equal(0f, u.抗性_防具_生命值, 3);
        Assert.Equal(77f, u.抗性_生命值, 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Stagger_pushes_back_and_heal_stops_at_max()
    {
        Scene();
        var u = Unit(0, 2);
        Engine.Step();

        // A force of 5 in direction -1 pushes left. After 2 more seconds the unit is still
        // drifting left but stays short of x -1.
        输出.输出_击退(u.gameObject, 5f, -1f);
        Engine.Step(10);
        Assert.True(u.transform.position.x < -0.1f);
        float x = u.transform.position.x;
        Engine.Run(2f);
        Assert.True(u.transform.position.x < x);
        Assert.True(u.transform.position.x > -1f);

        u.抗性_生命值 = 60f;
        // Healing stops at 抗性_生命值_上限: 60 goes to 90, then 90 goes to 100, not 120.
        输出.输出_治疗(u.gameObject, null, 30f);
        Assert.Equal(90f, u.抗性_生命值, 3);
        输出.输出_治疗(u.gameObject, null, 30f);
        Assert.Equal(100f, u.抗性_生命值, 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Statuses_count_down_with_game_time_and_slow_the_unit()
    {
        var 管理器 = Scene();
        var u = Unit(0, 2);
        Engine.Step();

        输出.输出_状态(u, "晕厥", 1f);
        // A one-second stun outlasts 49 frames and is gone after 51. At game speed 0 it stays at 1
        // through two seconds, so statuses count in game time.
        Engine.Step(49);
        Assert.True(u.状态_晕厥 > 0f);
        Engine.Step(2);
        Assert.Equal(0f, u.状态_晕厥);

        管理器.游戏属性_游戏速度 = 0f;
        输出.输出_状态(u, "晕厥", 1f);
        Engine.Run(2f);
        Assert.Equal(1f, u.状态_晕厥);
        管理器.游戏属性_游戏速度 = 1f;

        输出.输出_状态(u, "冰冻", 1f);
        Engine.Step();
        Assert.True(u.状态_移动动画 < 1f);
        Assert.True(u.状态_攻击动画 < 1f);
        Engine.Run(1.1f);
        Assert.Equal(1f, u.状态_移动动画);

        输出.输出_状态(u, "玉米投手黄油", 1f);
        Engine.Step();
        Assert.True(u.状态_无法移动);
        Engine.Run(1.1f);
        Assert.False(u.状态_无法移动);
    }

    [Fact]
    public void Unit_in_a_row_is_found_until_destroyed()
    {
        var 管理器 = Scene();
        // Two row heights below the first row's y is row 3. 单位集_获取 returns a set for 0 but null
        // past 行数.
        var u = Unit(0, 管理器.首行Y坐标 - 管理器.行高 * 2);
        Engine.Step();

        Assert.Equal(3, u.判断_行);
        Assert.Contains(u, 管理器.单位集_获取(3));
        Assert.Contains(u, 管理器.Obj总单位集);
        Assert.NotNull(管理器.单位集_获取(0));
        Assert.Null(管理器.单位集_获取(管理器.行数 + 1));

        u.transform.position = new Vector3(0, 管理器.首行Y坐标 - 管理器.行高, 0);
        Engine.Step();
        Assert.Equal(2, u.判断_行);
        Assert.Contains(u, 管理器.单位集_获取(2));
        Assert.DoesNotContain(u, 管理器.单位集_获取(3));

        Object.Destroy(u.gameObject);
        Engine.Step();
        Assert.Empty(管理器.单位集_获取(2));
        Assert.Empty(管理器.Obj总单位集);
    }
}
