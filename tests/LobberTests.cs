/*
 * These tests let lobbing plants and the butter cannon fire shells at zombies through the engine
 * loop, then check damage, arcs, splash, stuns, butter, camera shake and the shell's removal.
 * Lobber gives each plant a reach of 10 and a damage of 20 and lets the test attach shell
 * templates before placement. Zombie makes 1000-health targets, so each hit shows as an exact drop
 * such as 980. Scene.Until steps the game until its condition holds or its limit runs out, and
 * every wait is asserted true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The lobbing plants, the butter cannon and their shells on the stand-in loop: camp-1 plants built
// as prefabs, normal zombies of camp 2 as the enemies, the battle running at speed 1.
public class LobberTests
{
    // A plant at reach 10 dealing 20 a shot; arm sets its shell templates.
    static T Lobber<T>(float x, int row, Action<T> arm) where T : MonoBehaviour
    {
        T p = Prefabs.Unit<T>(typeof(T).Name, 1);
        var d = p.GetComponent<Data_单位主属性>();
        d.攻击_范围 = 10;
        d.攻击_伤害 = 20;
        // arm runs on the template, so the placed copy already holds the shell references.
        arm(p);
        // Scene.Row turns a row number into its y coordinate.
        return Scene.Place(p, x, Scene.Row(row));
    }

    // A zombie walking left slowly, 2 tall, with health to spare.
    static Data_单位主属性 Zombie(float x, int row)
    {
        var z = Prefabs.Unit<AI_普通僵尸>("AI_普通僵尸", 2).Data_主属性;
        z.移动_前进方向 = -1;
        // A slow walk keeps the zombie inside the plants' reach for the whole test.
        z.移动_移动速度 = 0.2f;
        z.判断_身高 = 2;
        z.抗性_生命值 = z.抗性_生命值_上限 = 1000;
        return Scene.Place(z, x, Scene.Row(row));
    }

    /// <summary>
    /// The dragonBones flag builds shells for the older DragonBones-rigged variants that the 旧 test
    /// uses.
    /// </summary>
    static GameObject Shell<T>(bool dragonBones = false) where T : MonoBehaviour =>
        Prefabs.Bullet<T>(typeof(T).Name, dragonBones).gameObject;

    static GameObject 黄油()
    {
        // The buff template is made inside the prefab block; returning from within the using still
        // disposes it.
        using (Engine.Prefab())
        {
            var b = new GameObject("黄油");
            b.AddComponent<Buff_玉米投手黄油效果>();
            return b;
        }
    }

    [Fact]
    public void Cabbage_arcs_onto_the_zombie_hurts_and_may_stun_it()
    {
        Scene.Battle();
        GameObject shell = Shell<BAI_卷心菜投手子弹>();
        Lobber<AI_卷心菜投手>(-3, 3, p => p.物体_子弹 = shell);
        var z = Zombie(4, 3);

        // Thrown from height 4, the cabbage rises past 8 and comes down on the zombie.
        BAI_卷心菜投手子弹 shot = null;
        float peak = 0;
        Assert.True(Scene.Until(() =>
        {
            shot ??= Object.FindObjectOfType<BAI_卷心菜投手子弹>();
            // The height is sampled every step while the shell exists, to find the top of the arc.
            if (shot) peak = Mathf.Max(peak, shot.Data_主属性.判断_高度);
            return z.抗性_生命值 < 1000;
        }));
        Assert.Equal(980, z.抗性_生命值);
        Assert.True(peak > 8);
        // Within 0.5 s of its hit the shell removes itself.
        Assert.True(Scene.Until(() => shot == null, 0.5f));

        // Each hit stuns a size-1 zombie 40% of the time; a stunned zombie reels in "yj".
        Assert.True(Scene.Until(() => z.状态_晕厥 > 0));
        Engine.Step();
        Assert.Equal("yj", z.动画_当前动画);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Corn_kernels_hit_and_butter_stops_the_zombie_until_it_melts()
    {
        Scene.Battle();
        GameObject kernel = Shell<BAI_玉米投手子弹>(), butter = Shell<BAI_玉米投手黄油子弹>();
        butter.GetComponent<BAI_玉米投手黄油子弹>().物体_Buff = 黄油();
        var corn = Lobber<AI_玉米投手>(-3, 3, p => { p.物体_子弹 = kernel; p.物体_大子弹 = butter; });
        var z = Zombie(4, 3);

        // Kernels take 20 a hit; butter, 2.5 times a kernel, takes 50 and sticks.
        var drops = new List<float>();
        float hp = 1000;
        Assert.True(Scene.Until(() =>
        {
            // Records each drop in health between steps, so a kernel shows as 20 and butter as 50.
            if (z.抗性_生命值 < hp) drops.Add(hp - z.抗性_生命值);
            hp = z.抗性_生命值;
            return drops.Contains(20) && z.状态_Buff_玉米投手黄油 > 0;
        }, 30));
        Assert.Contains(50, drops);
        // With the plant gone, no new shot can refresh the butter or change the numbers below.
        Object.Destroy(corn.gameObject);
        Engine.Run(1.5f);

        // left is the butter time remaining; running to 0.1 s before it ends keeps the zombie in
        // place, and 0.2 s more frees it and removes the butter object.
        float left = z.状态_Buff_玉米投手黄油, x = z.transform.position.x;
        Assert.True(z.状态_无法移动);
        Assert.NotNull(z.transform.GetChild(0).GetComponentInChildren<Buff_玉米投手黄油效果>());
        Engine.Run(left - 0.1f);
        Assert.Equal(x, z.transform.position.x);
        Assert.NotNull(z.GetComponentInChildren<Buff_玉米投手黄油效果>());
        Engine.Run(0.2f);
        Assert.False(z.状态_无法移动);
        Assert.Null(z.GetComponentInChildren<Buff_玉米投手黄油效果>());
        Engine.Run(0.5f);
        // Once the butter is gone the zombie walks left again.
        Assert.True(z.transform.position.x < x);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Melon_hits_its_target_and_splashes_the_rows_beside_it()
    {
        Scene.Battle();
        GameObject shell = Shell<BAI_西瓜投手子弹>();
        Lobber<AI_西瓜投手>(-3, 3, p => p.物体_子弹 = shell);
        var target = Zombie(4, 3);
        var beside = Zombie(5, 2);
        var far = Zombie(8, 4);

        // The melon bursts on the step after its hit, splashing 30% of its damage.
        BAI_西瓜投手子弹 shot = null;
        Assert.True(Scene.Until(() => (shot ??= Object.FindObjectOfType<BAI_西瓜投手子弹>()) is object && target.抗性_生命值 < 1000));
        // One more step lets the burst land after the hit.
        Engine.Step();
        Assert.Equal(980, target.抗性_生命值);
        // The row-2 zombie beside the target takes 30% of 20, that is 6, leaving 994; the row-4
        // zombie at x 8 stays at 1000.
        Assert.Equal(994, beside.抗性_生命值, 3);
        Assert.Equal(1000, far.抗性_生命值);
        Assert.True(Scene.Until(() => shot == null, 0.5f));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Butter_cannon_fires_only_at_a_given_point_and_reloads()
    {
        Scene.Battle();
        GameObject shell = Shell<BAI_黄油大炮子弹>();
        var 炸 = shell.GetComponent<BAI_黄油大炮子弹>();
        炸.物体_Buff = 黄油();
        using (Engine.Prefab()) 炸.物体_爆炸 = new GameObject("爆炸") { tag = "爆炸" };
        var cannon = Lobber<AI_黄油大炮>(-4, 3, p => p.物体_子弹 = shell);
        var near = Zombie(3, 3);
        var above = Zombie(3.5f, 2);
        var far = Zombie(8.5f, 3);

        // For 3 s the cannon stays loaded and fires nothing, because it only fires when a point is
        // sent.
        Engine.Run(3);
        Assert.Null(Object.FindObjectOfType<BAI_黄油大炮子弹>());
        Assert.True(cannon.状态_炮弹);

        cannon.SendMessage("事件响应_炮击", new Vector3(3, Scene.Row(3), 0));
        Assert.True(Scene.Until(() => !cannon.状态_炮弹, 1));
        Assert.NotNull(Object.FindObjectOfType<BAI_黄油大炮子弹>());
        Assert.True(Scene.Until(() => GameObject.FindGameObjectsWithTag("爆炸").Length > 0, 3));
        // The explosion appears exactly at the sent point.
        Assert.Equal(new Vector3(3, Scene.Row(3), 0), GameObject.FindGameObjectsWithTag("爆炸")[0].transform.position);
        Engine.Step();
        // The camera moves away from zero as a shake, and 0.5 s later it is back at zero.
        Assert.NotEqual(Vector3.zero, Camera.main.transform.position);
        // Both the zombie in the target row and the one in the row above take 20 damage, a stun
        // longer than 3.5 s and butter lasting more than 6.5 s; the zombie at x 8.5 is untouched.
        foreach (var z in new[] { near, above })
        {
            Assert.Equal(980, z.抗性_生命值);
            Assert.True(z.状态_晕厥 > 3.5f);
            Assert.True(z.状态_Buff_玉米投手黄油 > 6.5f);
            Assert.NotNull(z.GetComponentInChildren<Buff_玉米投手黄油效果>());
        }
        Assert.Equal(1000, far.抗性_生命值);
        Assert.Equal(0, far.状态_晕厥);
        Engine.Run(0.5f);
        Assert.Equal(Vector3.zero, Camera.main.transform.position);

        // The cannon reloads within 3 s of firing.
        Assert.True(Scene.Until(() => cannon.状态_炮弹, 3));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Old_DragonBones_cabbage_and_melon_land_and_hit()
    {
        Scene.Battle();
        GameObject cabbage = Shell<BAI_卷心菜投手子弹_旧>(true), melon = Shell<BAI_西瓜投手子弹_旧>(true);
        Lobber<AI_卷心菜投手>(-3, 2, p => p.物体_子弹 = cabbage);
        Lobber<AI_西瓜投手>(-3, 4, p => p.物体_子弹 = melon);
        var a = Zombie(4, 2);
        var b = Zombie(4, 4);

        BAI_卷心菜投手子弹_旧 c = null;
        BAI_西瓜投手子弹_旧 m = null;
        Assert.True(Scene.Until(() =>
        {
            c ??= Object.FindObjectOfType<BAI_卷心菜投手子弹_旧>();
            m ??= Object.FindObjectOfType<BAI_西瓜投手子弹_旧>();
            return a.抗性_生命值 < 1000 && b.抗性_生命值 < 1000;
        }));
        Assert.Equal(980, a.抗性_生命值);
        Assert.Equal(980, b.抗性_生命值);
        // Both old shells remove themselves within 0.5 s of their hits.
        Assert.True(Scene.Until(() => c == null && m == null, 0.5f));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Shots_without_a_target_or_whose_target_is_gone_land_harmlessly()
    {
        Scene.Battle();
        GameObject cabbage = Shell<BAI_卷心菜投手子弹>(), melon = Shell<BAI_西瓜投手子弹>();
        var p1 = Lobber<AI_卷心菜投手>(-3, 2, p => p.物体_子弹 = cabbage);
        Lobber<AI_西瓜投手>(-3, 4, p => p.物体_子弹 = melon);
        var a = Zombie(4, 2);
        var b = Zombie(4, 4);

        // The cabbage's target leaves during the throw: the shot goes 10 ahead and lands there.
        Assert.True(Scene.Until(() => p1.Data_主属性.动画_当前动画 == "attack"));
        // The target is removed while the plant is in its attack animation, before the shell
        // exists.
        Object.Destroy(a.gameObject);
        Assert.True(Scene.Until(() => Object.FindObjectOfType<BAI_卷心菜投手子弹>() != null, 1));
        var shot = Object.FindObjectOfType<BAI_卷心菜投手子弹>();
        Assert.True(Scene.Until(() => shot.Data_主属性.抗性_生命值 <= 0, 2));
        // With no target the shell flies its full reach from x -3 and lands near -3 + 10 = 7,
        // rounded to a whole number here.
        Assert.Equal(7, shot.transform.position.x, 0);

        // The melon's target dies in flight: the melon lands on the corpse and hurts no one.
        Assert.True(Scene.Until(() => Object.FindObjectOfType<BAI_西瓜投手子弹>() != null, 3));
        // Killing the target while the melon is in flight leaves the melon to land and remove
        // itself within 2 s.
        b.抗性_生命值 = 0;
        Assert.True(Scene.Until(() => Object.FindObjectOfType<BAI_西瓜投手子弹>() == null, 2));
        Assert.Equal(0, b.抗性_生命值);

        Assert.Empty(Engine.Errors);
    }
}
