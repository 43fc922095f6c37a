/*
 * Builds zombie AIs and their shot templates from prefabs and places them beside plain camp 1
 * units with no AI. It then drives the engine until bites, shots, limbs and corpses show up in
 * health values and spawned objects. Zombie<T> returns an unplaced template with walking and
 * attack values preset. Each test can then adjust it or link its spawn templates before
 * Scene.Place makes the live copy. Fire sets up a bullet directly, so shot tests run without a
 * shooter, and Scene.Battle resets the engine before each scenario.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;

// The zombies, their shots and their deaths, built as prefabs hold them; plants are plain units
// without AI (camp 1), zombies walk left (camp 2).
public class ZombieTests
{
    static Data_单位主属性 D(Component c) => c.GetComponent<Data_单位主属性>();
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static Data_单位主属性 Unit(float x, int row = 1, int 阵营 = 1, float hp = 100)
    {
        var go = new GameObject("单位");
        go.transform.position = new Vector3(x, Scene.Row(row), 0);
        // The collider gives shots something to hit, and the shots test enlarges one to reach
        // across rows.
        go.AddComponent<BoxCollider2D>();
        var u = go.AddComponent<Data_单位主属性>();
        u.判断_阵营 = 阵营;
        u.抗性_生命值 = u.抗性_生命值_上限 = hp;
        return u;
    }

    static T Zombie<T>() where T : MonoBehaviour
    {
        T ai = Prefabs.Unit<T>(typeof(T).Name, 2);
        var d = D(ai);
        d.移动_前进方向 = -1; d.移动_移动速度 = 1; d.攻击_范围 = 0.5f; d.攻击_伤害 = 10;
        // The bite test drops a zombie to 19.9, below this 20, and that zombie's bites then do
        // nothing.
        d.抗性_生命值_尸体 = 20;
        return ai;
    }

    static void Hit(Component c, float 伤害) =>
        输出.输出_伤害(c.gameObject, null, 伤害, 0f, 0f, 1f, 伤害_属性类型.物理, 伤害_弹药类型.射击, 0f, 0f);

    // Fires a bullet template the way its shooter sets a bullet up.
    static Data_子弹主属性 Fire(Component template, float x, int row, float dir, float speed, int 阵营 = 2)
    {
        // Copies the template into the row and gives it its camp through 输出_阵营_子弹. It fixes damage
        // at 10 and lifetime at 1. 更新_碰撞箱更新 runs after 碰撞_碰撞箱上位置 is set to the firing x.
        var b = Scene.Place(template, x, Scene.Row(row)).GetComponent<Data_子弹主属性>();
        输出.输出_阵营_子弹(b, 阵营);
        b.判断_行 = row; b.攻击_伤害 = 10; b.抗性_生命周期 = 1;
        b.移动_移动方向 = new Vector2(dir, 0); b.移动_移动速度 = speed; b.移动_前进方向 = dir;
        b.碰撞_碰撞箱上位置 = x; b.更新_碰撞箱更新();
        return b;
    }

    static BAI_保龄球僵尸子弹 Ball()
    {
        var b = Prefabs.Bullet<BAI_保龄球僵尸子弹>("BAI_保龄球僵尸子弹");
        // Four limb templates serve as shards, which the bowling test finds as a Data_断肢主属性 once
        // the ball is gone.
        b.物体_碎片1 = Prefabs.断肢(); b.物体_碎片2 = Prefabs.断肢(); b.物体_碎片3 = Prefabs.断肢(); b.物体_碎片4 = Prefabs.断肢();
        return b;
    }

    static Data_灯光主属性 Light(Component bullet)
    {
        using (Engine.Prefab())
        {
            var go = new GameObject("灯光");
            // Parenting the light to the bullet template inside Engine.Prefab() makes each copy of
            // the bullet carry its own light.
            go.transform.SetParent(bullet.transform);
            var l = go.AddComponent<Data_灯光主属性>();
            l.Data_Light = go.AddComponent<Light2D>();
            return l;
        }
    }

    [Fact]
    public void Zombie_walks_bites_loses_arm_and_head_and_dies()
    {
        Scene.Battle();
        var z = Scene.Place(Zombie<AI_普通僵尸>(), 2, Scene.Row(1));
        var p = Unit(0);
        Assert.True(Scene.Until(() => p.抗性_生命值 < 100, 4));
        // Starting at x 2 with reach 0.5, the zombie must stop between 0.3 and 0.5 and bite the
        // plant at x 0 within 4 s.
        Assert.InRange(z.transform.position.x, 0.3f, 0.5f);

        // 45 damage drops the arm, which rises, lands and is removed. 40 more drops a second limb,
        // and the zombie must die within 6 s.
        Hit(z, 45);
        Engine.Step();
        var arm = Find<Data_断肢主属性>();
        float y = arm.图像.position.y;
        Engine.Step(5);
        Assert.True(arm.图像.position.y > y);
        Assert.True(Scene.Until(() => arm.落地次数 > 0, 2));
        Assert.True(Scene.Until(() => arm == null, 2));

        Hit(z, 40);
        Engine.Step();
        Assert.NotNull(Find<Data_断肢主属性>());
        Assert.True(Scene.Until(() => z == null, 6));
        Assert.Empty(Engine.Errors);
    }

    [Theory, InlineData("路障"), InlineData("铁桶")]
    public void Armour_wears_through_its_bands_and_flies_off(string 防具)
    {
        Scene.Battle();
        var t = Zombie<AI_普通僵尸>();
        var td = D(t);
        td.抗性_防具 = 防具; td.抗性_防具_生命值 = td.抗性_防具_生命值上限 = 90; td.抗性_防具_掉落显示 = true; td.判断_标签_铁制品 = true;
        t.Data_铁制品 = t.gameObject.AddComponent<Data_铁制品主属性>();
        t.Data_铁制品.属性_铁制品存在 = true;
        var z = Scene.Place(t, 0, Scene.Row(1));
        Engine.Step();
        Assert.Equal(z.图像_防具1, z.Data_铁制品.属性_铁制品图像);
        // From 90 armour, 40 leaves 50 and the second band, and 30 more leaves 20 and the third,
        // with nothing flying off yet. The final 20 empties the armour and spawns the flying piece
        // while health stays at 100. Only the bucket clears the iron flags.
        Hit(z, 40);
        Engine.Step();
        Assert.Equal(z.图像_防具2, z.Data_铁制品.属性_铁制品图像);
        Hit(z, 30);
        Engine.Step();
        Assert.Equal(z.图像_防具3, z.Data_铁制品.属性_铁制品图像);
        Assert.Null(Find<Data_断肢主属性>());

        Hit(z, 20);
        Engine.Step();
        Assert.Equal(100f, D(z).抗性_生命值);
        Assert.NotNull(Find<Data_断肢主属性>());
        Assert.Equal(防具 == "路障", z.Data_铁制品.属性_铁制品存在);
        Assert.Equal(防具 == "路障", D(z).判断_标签_铁制品);
        Assert.Empty(Engine.Errors);
    }

    [Theory, InlineData(true), InlineData(false)]
    public void Ash_and_electrocution_deaths_leave_a_falling_corpse(bool 电击)
    {
        Scene.Battle();
        var t = Zombie<AI_普通僵尸>();
        D(t).判断_高度 = 1;
        var z = Scene.Place(t, 0, Scene.Row(1));
        Engine.Step();
        Hit(z, 100);
        // The death flag is set after the hit and before the step that handles the death. Height 1
        // gives the ash a fall: it must reach row 1's y within 0.2 s and be gone within 1.5 s.
        if (电击) D(z).抗性_电击死亡 = true; else D(z).抗性_灰烬死亡 = true;
        Engine.Step();
        Assert.True(z == null);
        var ash = Find<Data_灰烬动画主属性>();
        Assert.Equal(Scene.Row(1), ash.属性_落地Y);
        Assert.True(Scene.Until(() => ash.transform.position.y == Scene.Row(1), 0.2f));
        Assert.True(Scene.Until(() => ash == null, 1.5f));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Flag_zombie_flags_its_kind_in_every_row()
    {
        Scene.Battle();
        var f = Scene.Place(Zombie<AI_旗帜僵尸>(), 5, Scene.Row(1));
        Data_单位主属性 ally = Unit(5, 3, 2), other = Unit(5, 4, 2), foe = Unit(5, 5, 1);
        // A camp 2 unit named 普通僵尸 in row 3 gets the flag. Another name in row 4 and the same name
        // in camp 1 in row 5 do not.
        ally.属性_名字 = foe.属性_名字 = "普通僵尸";
        other.属性_名字 = "小鬼僵尸";
        Engine.Run(0.5f);
        Assert.True(D(f).状态_旗帜 > 2.5f && ally.状态_旗帜 > 2.5f);
        Assert.Equal(0f, other.状态_旗帜);
        Assert.Equal(0f, foe.状态_旗帜);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Pole_vaulter_vaults_the_first_plant_then_eats_the_next()
    {
        Scene.Battle();
        var z = Scene.Place(Zombie<AI_撑杆僵尸>(), 3, Scene.Row(1));
        // The first plant, at x 0, must be vaulted unharmed, and the second, 6 further left,
        // bitten within 8 s. 状态_撑杆 is cleared afterwards.
        Data_单位主属性 first = Unit(0), second = Unit(-6);
        Assert.True(Scene.Until(() => second.抗性_生命值 < 100, 8));
        Assert.Equal(100f, first.抗性_生命值);
        Assert.False(z.状态_撑杆);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Imp_zombie_walks_and_eats()
    {
        Scene.Battle();
        Scene.Place(Zombie<AI_小鬼僵尸>(), 1.5f, Scene.Row(1));
        var p = Unit(0);
        Assert.True(Scene.Until(() => p.抗性_生命值 < 100, 3));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Thug_brings_its_imp_which_shoots_from_behind()
    {
        var gm = Scene.Battle();
        var imp = Zombie<AI_不良小鬼>();
        D(imp).攻击_范围 = 10;
        // Giving the template camp 0 lets the live imp show that the thug sets its camp to 2 and
        // registers it in row 1.
        D(imp).判断_阵营 = 0;
        imp.物体_子弹 = Prefabs.Bullet<BAI_不良小鬼子弹>("BAI_不良小鬼子弹").gameObject;
        var t = Zombie<AI_混混僵尸>();
        t.物体_不良小鬼 = imp.gameObject;
        // Speed 0 keeps the thug at x 4. The imp must end between x 5 and 7, behind it, and its
        // shot takes 10, the damage preset by Zombie<T>.
        D(t).移动_移动速度 = 0;
        Scene.Place(t, 4, Scene.Row(1));
        var p = Unit(-2);
        Engine.Step(2);
        var live = D(Find<AI_不良小鬼>());
        Assert.Equal(2, live.判断_阵营);
        Assert.Contains(live, gm.单位集_获取(1));
        Assert.True(Scene.Until(() => p.抗性_生命值 < 100, 3));
        Assert.Equal(90f, p.抗性_生命值);
        Assert.InRange(live.transform.position.x, 5f, 7f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Bowling_ball_rolls_hits_and_breaks_into_shards()
    {
        Scene.Battle();
        var t = Zombie<AI_保龄球僵尸>();
        t.技能_间隔 = 10;
        t.物体_子弹 = Ball().gameObject;
        Scene.Place(t, 5, Scene.Row(1));
        var p = Unit(-3);
        Assert.True(Scene.Until(() => p.抗性_生命值 < 100, 3));
        // The ball must take the plant from 100 to 80 and break into shards on the very next step.
        Assert.Equal(80f, p.抗性_生命值);
        Engine.Step();
        Assert.Null(Find<BAI_保龄球僵尸子弹>());
        Assert.NotNull(Find<Data_断肢主属性>());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Keeper_throws_crumbs_that_hatch_pigeons_which_fly_and_peck()
    {
        Scene.Battle();
        var pigeon = Zombie<AI_僵尸鸽子>();
        pigeon.gameObject.tag = "僵尸鸽子";
        var crumb = Prefabs.Bullet<BAI_养鸽僵尸面包屑>("BAI_养鸽僵尸面包屑");
        crumb.物体_僵尸鸽子 = pigeon.gameObject;
        var t = Zombie<AI_养鸽僵尸>();
        t.物体_面包屑 = crumb.gameObject;
        t.技能_间隔 = t.技能_间隔上限 = 5;
        D(t).移动_移动速度 = 0.2f;
        // A non-trigger box tagged 地图格子 sits just above row 1 at the keeper's x. Within 3 s, 6
        // objects tagged 僵尸鸽子 must exist, and a pigeon in row 1 must rise to height 2.5 and then
        // peck the 1000-health plant.
        Scene.Box("格子", new Vector3(4, Scene.Row(1) + 0.52f, 0), false).tag = "地图格子";
        Scene.Place(t, 4, Scene.Row(1));
        var p = Unit(-2, hp: 1000);
        Assert.True(Scene.Until(() => GameObject.FindGameObjectsWithTag("僵尸鸽子").Length == 6, 3));
        var bird = D(Find<AI_僵尸鸽子>());
        Assert.Equal(1, bird.判断_行);
        Assert.True(Scene.Until(() => bird.判断_高度 == 2.5f, 1));
        Assert.True(Scene.Until(() => p.抗性_生命值 < 1000, 8));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Helicopter_imp_hovers_shoots_and_crashes_into_debris()
    {
        Scene.Battle();
        var shot = Prefabs.Bullet<BAI_直升机敢死队小鬼子弹>("BAI_直升机敢死队小鬼子弹");
        shot.灯光_子弹灯光 = Light(shot);
        shot.灯光_爆炸灯光 = Light(shot);
        var t = Zombie<AI_直升机敢死队小鬼>();
        t.物体_子弹 = shot.gameObject;
        t.物体_碎片.Add(Prefabs.断肢());
        D(t).攻击_范围 = 8;
        var h = Scene.Place(t, 6, Scene.Row(1));
        var p = Unit(0);
        // The plant's 低矮 collision type is what the imp's shot must hit after the imp rises to
        // height 3. Afterwards 100 damage destroys the imp in one step and leaves debris from the
        // limb template.
        p.判断_碰撞类型 = 单位_碰撞类型.低矮;
        Assert.True(Scene.Until(() => D(h).判断_高度 == 3, 1));
        Assert.True(Scene.Until(() => p.抗性_生命值 < 100, 4));

        Hit(h, 100);
        Engine.Step();
        Assert.True(h == null);
        Assert.NotNull(Find<Data_断肢主属性>());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Tennis_ball_flies_hits_and_bursts()
    {
        Scene.Battle();
        var p = Unit(-3);
        // Fired from x 2 leftwards at speed 10 in camp 2, the ball hits the plant at x -3 for
        // Fire's 10 and then bursts.
        var b = Fire(Prefabs.Bullet<BAI_网球僵尸子弹>("BAI_网球僵尸子弹", true), 2, 1, -1, 10);
        Assert.True(Scene.Until(() => p.抗性_生命值 < 100, 1));
        Assert.Equal(90f, p.抗性_生命值);
        Assert.True(Scene.Until(() => b == null, 1));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Blossom_barrage_homes_on_its_target_and_bursts()
    {
        Scene.Battle();
        var z = Unit(4, 2, 2);
        var b = Fire(Prefabs.Bullet<BAI_繁花轰击子弹>("BAI_繁花轰击子弹", true), 0, 1, 1, 8, 1);
        // This camp 1 shot flies right along row 1 while its camp 2 target is in row 2, so 判断_当前目标
        // is what brings it there.
        b.判断_当前目标 = z;
        Assert.True(Scene.Until(() => z.抗性_生命值 < 100, 1.5f));
        Assert.True(Scene.Until(() => b == null, 1));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Blossom_guard_circles_its_pivot_then_tracks_and_hits()
    {
        Scene.Battle();
        var owner = Unit(0, 2);
        owner.攻击_伤害 = 15;
        var pivot = new GameObject("支点").AddComponent<BAI_繁花守卫子弹支点>();
        pivot.transform.position = owner.transform.position;
        pivot.Data_主属性 = owner;
        var g = Scene.Place(Prefabs.Bullet<BAI_繁花守卫子弹>("BAI_繁花守卫子弹", true), 0, Scene.Row(2));
        g.Data_目标 = pivot.transform;
        g.Data_主属性.判断_阵营 = 1;
        g.Data_主属性.判断_主人 = owner;
        g.Data_主属性.移动_移动速度 = 6;
        // At 2 s and again at 2.5 s the guard must be 1.6 to 1.9 from the pivot, having moved more
        // than 0.5 in between. It then hits a camp 2 unit in row 1 for the owner's 攻击_伤害 of 15,
        // 100 to 85.
        Engine.Run(2);
        Vector3 at = g.transform.position;
        Assert.InRange(Vector3.Distance(at, pivot.transform.position), 1.6f, 1.9f);
        Engine.Run(0.5f);
        Assert.InRange(Vector3.Distance(g.transform.position, pivot.transform.position), 1.6f, 1.9f);
        Assert.True(Vector3.Distance(at, g.transform.position) > 0.5f);

        var z = Unit(3, 1, 2);
        Assert.True(Scene.Until(() => z.抗性_生命值 < 100, 2));
        Assert.Equal(85f, z.抗性_生命值);
        Assert.True(Scene.Until(() => g == null, 1));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Bites_skip_allies_other_rows_and_come_to_nothing_from_a_corpse()
    {
        Scene.Battle();
        var z = Scene.Place(Zombie<AI_普通僵尸>(), 1, Scene.Row(1));
        Data_单位主属性 ally = Unit(0, 1, 2), other = Unit(0.5f, 2);
        var corpse = D(Scene.Place(Zombie<AI_普通僵尸>(), 0.3f, Scene.Row(3)));
        var food = Unit(0, 3);
        Engine.Step();
        // Health 19.9 is below 抗性_生命值_尸体, so the row 3 zombie plays attack beside its food yet
        // deals nothing in 0.6 s. Meanwhile the row 1 zombie walks past its ally and the row 2
        // unit to below x -0.5.
        corpse.抗性_生命值 = 19.9f;
        Assert.True(Scene.Until(() => corpse.动画_当前动画 == "attack", 2));
        Engine.Run(0.6f);
        Assert.Equal(100f, food.抗性_生命值);
        Assert.Equal(100f, ally.抗性_生命值);
        Assert.Equal(100f, other.抗性_生命值);
        Assert.True(z.transform.position.x < -0.5f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Shots_pass_their_own_camp_and_other_rows()
    {
        foreach (var make in new System.Func<Component>[] {
            () => Prefabs.Bullet<BAI_网球僵尸子弹>("BAI_网球僵尸子弹", true),
            () => Prefabs.Bullet<BAI_不良小鬼子弹>("BAI_不良小鬼子弹"),
            Ball })
        {
            Scene.Battle();
            Data_单位主属性 ally = Unit(-2, 1, 2), tall = Unit(-4, 2), p = Unit(-6);
            // The row 2 unit's 1 by 4 collider reaches up into row 1. The shot must still pass it
            // and the camp 2 ally at x -2, so overlap from another row is not enough for a hit.
            tall.GetComponent<BoxCollider2D>().size = new Vector2(1, 4);
            Fire(make(), 0, 1, -1, 12);
            Assert.True(Scene.Until(() => p.抗性_生命值 < 100, 1));
            Assert.Equal(100f, ally.抗性_生命值);
            Assert.Equal(100f, tall.抗性_生命值);
            Assert.Empty(Engine.Errors);
        }
    }
}
