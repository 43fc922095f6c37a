/*
 * Places plant units from prefabs beside zombies built by Z and gives each plant's AI the object
 * templates it spawns: sun, sleep buff, explosion and iron drop. It then steps the shared engine
 * and checks health, stun, animation names and spawned objects. Each test opens with Scene.Battle,
 * which resets the engine and creates the camera that Shook reads, so it must come before any unit
 * is placed. Scene.Until drives time until a condition holds and is asserted true, so a plant that
 * never acts fails at the time limit instead of hanging. Every test ends by asserting
 * Engine.Errors is empty.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The melee, instant, defensive and sun-making plants, the magnet and the equipment, built as their
// prefabs hold them and fought against AI_普通僵尸 in a battle scene (plants face right, camp 1).
public class PlantTests
{
    /// <summary>
    /// Builds the prefab for T under its own type name in the given camp, copies it to x on row
    /// row's y, and returns the copy's unit data. Camp 1 is the plant side, so zombies pass 2.
    /// </summary>
    static Data_单位主属性 U<T>(int row, float x, int camp = 1) where T : MonoBehaviour =>
        Scene.Place(Prefabs.Unit<T>(typeof(T).Name, camp), x, Scene.Row(row)).GetComponent<Data_单位主属性>();

    // A standing zombie facing left.
    static Data_单位主属性 Z(int row, float x, float hp = 300)
    {
        // Camp 2 puts the zombie opposite the plants. Setting both health and its upper limit
        // makes hp read as full, and the damage checks subtract from it: a 40 bite on the default
        // 300 leaves 260.
        var z = U<AI_普通僵尸>(row, x, 2);
        z.抗性_生命值 = z.抗性_生命值_上限 = hp;
        // -1 makes it face and walk left, towards plants placed at smaller x.
        z.移动_前进方向 = -1;
        return z;
    }

    /// <summary>
    /// Builds a bare object holding one T inside the Engine.Prefab() scope, to be assigned to an
    /// AI's object field as what that AI spawns. The tag matters because Suns and the explosion
    /// check find spawned copies by tag.
    /// </summary>
    static GameObject Template<T>(string tag = "Untagged") where T : Component
    {
        using (Engine.Prefab())
        {
            var go = new GameObject(typeof(T).Name) { tag = tag };
            go.AddComponent<T>();
            return go;
        }
    }

    /// <summary>
    /// The order follows FindGameObjectsWithTag, so the sun-shroom test sorts the values before
    /// comparing them.
    /// </summary>
    static int[] Suns() => GameObject.FindGameObjectsWithTag("阳光").Select(s => s.GetComponent<Data_阳光>().属性_阳光值).ToArray();

    static Data_单位主属性 Shroom(int row, float x, float 技能)
    {
        var s = U<AI_阳光菇>(row, x);
        var ai = s.GetComponent<AI_阳光菇>();
        // The sleep template is needed because the coffee-bean tests check sleep through a live
        // Buff_蘑菇睡觉效果. The third argument goes to 技能_间隔上限.
        ai.物体_阳光 = Template<Data_阳光>("阳光");
        ai.物体_睡觉 = Template<Buff_蘑菇睡觉效果>();
        ai.技能_间隔上限 = 技能;
        return s;
    }

    // Runs until done and tells whether it came and the camera shook on the way.
    static bool Shook(Func<bool> done)
    {
        bool moved = false;
        // moved is OR-ed every frame, so a shake that returns the camera to the origin before done
        // holds still counts. Camera.main is the camera Scene.Battle creates at the origin, so
        // calling this before Scene.Battle leaves no camera to read.
        bool ok = Scene.Until(() => { moved |= Camera.main.transform.position != Vector3.zero; return done(); });
        return ok && moved;
    }

    [Fact]
    public void Gourd_leaps_onto_the_nearest_enemy_crushes_and_stuns_it_and_is_spent()
    {
        Scene.Battle();
        var g = U<AI_窝瓜>(2, 0);
        g.攻击_伤害 = 100; g.攻击_范围 = 3;
        // Range 3 reaches the zombie at x 2 but not the one at x 5. The crush must take exactly
        // 攻击_伤害, 300 to 200, and the leap must end with the gourd destroyed.
        var z = Z(2, 2); var far = Z(2, 5);

        Assert.True(Shook(() => g == null));
        Assert.Equal(200, z.抗性_生命值);
        Assert.True(z.状态_晕厥 > 0);
        Assert.Equal(300, far.抗性_生命值);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Potato_mine_arms_then_explodes_under_an_enemy_stunning_the_ring_around()
    {
        Scene.Battle();
        var m = U<AI_土豆地雷>(2, 0);
        m.攻击_伤害 = 100; m.攻击_范围 = 1; m.攻击_间隔上限 = 1;
        m.GetComponent<AI_土豆地雷>().物体_爆炸 = Template<SpriteRenderer>("爆炸");
        var z = Z(2, 1); var ring = Z(2, 3.5f);

        // At 0.8 s the zombie over the mine is still at 300, though it is within reach.
        Engine.Run(0.8f);
        Assert.Equal(300, z.抗性_生命值);
        Assert.True(Scene.Until(() => m == null));
        // The zombie over the mine loses 115 and the one at x 3.5 loses 15. That one lies outside
        // 攻击_范围 1 yet is still stunned, and exactly one object tagged 爆炸 is found.
        Assert.Equal(185, z.抗性_生命值);
        Assert.Equal(285, ring.抗性_生命值);
        Assert.True(ring.状态_晕厥 > 0);
        Assert.Single(GameObject.FindGameObjectsWithTag("爆炸"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Chomper_swallows_a_small_enemy_chews_then_bites_a_big_one()
    {
        Scene.Battle();
        var c = U<AI_大嘴花>(2, 0);
        c.攻击_伤害 = 40; c.攻击_范围 = 2;
        // 体型 0.4 lets the nearer zombie be swallowed whole, to health 0, while 体型 5 gets the other
        // only bitten for 攻击_伤害, 300 to 260. The bite comes after the chewing animation jj and one
        // counted digestion.
        var small = Z(2, 1); small.判断_体型 = 0.4f;
        var big = Z(2, 1.5f); big.判断_体型 = 5;

        Assert.True(Scene.Until(() => small.状态_被吞噬));
        Assert.Equal(0, small.抗性_生命值);
        Assert.True(Scene.Until(() => c.动画_当前动画 == "jj"));
        Assert.True(Scene.Until(() => big.抗性_生命值 < 300));
        Assert.Equal(260, big.抗性_生命值);
        Assert.Equal(1, c.GetComponent<AI_大嘴花>().吞噬_消化次数);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Three_headed_chomper_swallows_in_the_row_above_and_bites_in_its_own()
    {
        Scene.Battle();
        var c = U<AI_三头大嘴花>(2, 0);
        c.攻击_伤害 = 40; c.攻击_范围 = 2;
        // The zombie in row 1 is the swallow target and must end at health 0.
        var above = Z(1, 1);
        var big = Z(2, 1); big.判断_体型 = 5;

        // Head 1 swallows above; heads 2 and 3 (no row below, so its own row) both bite the big one.
        Assert.True(Scene.Until(() => above.状态_被吞噬 && big.抗性_生命值 <= 220));
        Assert.Equal(0, above.抗性_生命值);
        Assert.Equal(220, big.抗性_生命值);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Puncher_punches_an_enemy_in_reach_and_finishes_it_with_an_uppercut()
    {
        Scene.Battle();
        var p = U<AI_菜问>(2, 0);
        p.攻击_伤害 = 50; p.攻击_范围 = 1.5f; p.攻击_间隔上限 = 0.5f;
        // With health 130, one punch of 50 leaves 80, and the follow-up must destroy the zombie
        // within Until's ten seconds.
        var z = Z(2, 1, 130);

        Assert.True(Scene.Until(() => z.抗性_生命值 < 130));
        Assert.Equal(80, z.抗性_生命值);
        Assert.True(Scene.Until(() => z == null));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Celery_combo_hits_ahead_and_behind_in_its_row_and_shakes_the_camera()
    {
        Scene.Battle();
        var s = U<AI_巨剑芹>(2, 0);
        s.攻击_伤害 = 10; s.攻击_范围 = 1.5f; s.攻击_间隔上限 = 5;
        // With 攻击_伤害 10, the zombie ahead must lose 55 and the one behind 10, and the camera must
        // move on the way.
        var ahead = Z(2, 1); var behind = Z(2, -1);

        Assert.True(Shook(() => ahead.抗性_生命值 <= 245));
        Assert.Equal(245, ahead.抗性_生命值);
        Assert.Equal(290, behind.抗性_生命值);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Nut_wall_shows_its_wear_as_it_is_eaten_and_dies_at_zero()
    {
        Scene.Battle();
        var w = U<AI_坚果墙>(2, 0);
        w.抗性_生命值 = w.抗性_生命值_上限 = 300;
        // The zombie stands within its reach of 1 and bites for 60 against the wall's 300. The
        // wear stage 抗性_生命值_状态 reads 1 after one step, then 2 and 3 as health drops, before the
        // wall is destroyed.
        var z = Z(2, 0.5f);
        z.攻击_伤害 = 60; z.攻击_范围 = 1;

        Engine.Step();
        Assert.Equal(1, w.抗性_生命值_状态);
        Assert.True(Scene.Until(() => w.抗性_生命值_状态 == 2));
        Assert.True(Scene.Until(() => w.抗性_生命值_状态 == 3));
        Assert.True(Scene.Until(() => w == null));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Sunflower_drops_25_sun_that_lands_on_its_row()
    {
        Scene.Battle();
        var f = U<AI_向日葵>(2, 0);
        var ai = f.GetComponent<AI_向日葵>();
        ai.物体_阳光 = Template<Data_阳光>("阳光");
        ai.技能_间隔上限 = 1;

        Assert.True(Scene.Until(() => Suns().Length > 0));
        Assert.Equal(25, Suns()[0]);
        Engine.Run(2);
        // The sun is checked against row 2's y, to three decimals, after two more seconds for it
        // to fall.
        Assert.Equal(Scene.Row(2), GameObject.FindGameObjectsWithTag("阳光")[0].transform.position.y, 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Sun_shroom_grows_twice_at_night_and_its_sun_grows_with_it()
    {
        Scene.Battle().游戏属性_白天 = false;
        var s = Shroom(2, 0, 0.5f);
        var ai = s.GetComponent<AI_阳光菇>();
        // At night the shroom must reach 属性_体型 3. At that size 属性_尺寸 is 1.5625, which is 1.25
        // squared, and 抗性_生命值_上限 is 200.
        ai.成长_间隔上限 = 1;

        Assert.True(Scene.Until(() => ai.属性_体型 == 3));
        Assert.Equal(1.5625f, s.属性_尺寸, 3);
        Assert.Equal(200, s.抗性_生命值_上限);
        Assert.True(Scene.Until(() => Suns().Contains(35)));
        // Suns from earlier sizes stay on the field, so values repeat. Distinct and OrderBy reduce
        // them to 15, 25, 35 whatever order they were found in.
        Assert.Equal(new[] { 15, 25, 35 }, Suns().Distinct().OrderBy(v => v));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Coffee_bean_wakes_the_mushroom_sleeping_by_day_in_its_reach()
    {
        Scene.Battle();
        var s = Shroom(2, 0, 0.5f);
        // By day the shroom switches to sj, sets 状态_蘑菇睡觉 and spawns the sleep buff. A further
        // second with no sun shows that sleep halts production.
        Assert.True(Scene.Until(() => s.动画_当前动画 == "sj"));
        Assert.True(s.状态_蘑菇睡觉);
        Assert.NotNull(Object.FindObjectOfType<Buff_蘑菇睡觉效果>());
        Engine.Run(1);
        Assert.Empty(Suns());

        // The bean stands 0.5 right of the shroom with reach 1. Its destruction marks the point
        // where the flag, the buff and sun production are checked.
        var b = U<AI_咖啡豆>(2, 0.5f);
        b.攻击_范围 = 1;
        Assert.True(Scene.Until(() => b == null));
        Assert.False(s.状态_蘑菇睡觉);
        Assert.Null(Object.FindObjectOfType<Buff_蘑菇睡觉效果>());
        Assert.True(Scene.Until(() => Suns().Length > 0));
        Assert.Empty(Engine.Errors);
    }

    // The iron drop the host registers as Resources "Obj_铁制品", and a bucket zombie carrying it.
    static void IronDrop()
    {
        using (Engine.Prefab())
        {
            // Wiring the child SpriteRenderer to Data_图像 lets the magnet test read which armour
            // sprite the drop shows. Scene.Battle resets the engine, so the second magnet scene
            // calls this again.
            var drop = Template<Data_铁制品掉落物主属性>();
            var 图像 = new GameObject("图像");
            图像.transform.SetParent(drop.transform);
            drop.GetComponent<Data_铁制品掉落物主属性>().Data_图像 = 图像.AddComponent<SpriteRenderer>();
            Resources.Register("Obj_铁制品", drop);
        }
    }

    static Data_单位主属性 Bucket(int row, float x, bool iron = true)
    {
        // Gives the zombie an iron bucket with 100 armour and links a Data_铁制品主属性 to its AI.
        // Passing iron false builds one whose iron is already gone, which the magnet must pass
        // over.
        var z = Z(row, x);
        z.抗性_防具 = "铁桶";
        z.抗性_防具_生命值 = z.抗性_防具_生命值上限 = 100;
        z.抗性_防具_掉落显示 = true;
        z.判断_标签_铁制品 = true;
        var 铁 = z.GetComponent<AI_普通僵尸>().Data_铁制品 = z.gameObject.AddComponent<Data_铁制品主属性>();
        铁.属性_铁制品存在 = iron;
        铁.属性_铁制品位置 = "root";
        return z;
    }

    [Fact]
    public void Magnet_pulls_the_bucket_off_an_enemy_holds_it_and_recharges()
    {
        Scene.Battle().游戏属性_白天 = false;
        IronDrop();
        var m = U<AI_磁力菇>(3, 0);
        m.攻击_范围 = 5;
        // The magnet is in row 3 and the bucket zombie in row 2, one row away and 3 units off,
        // within 攻击_范围 5.
        var z = Bucket(2, 3);

        Assert.True(Scene.Until(() => Object.FindObjectOfType<Data_铁制品掉落物主属性>() != null));
        var drop = Object.FindObjectOfType<Data_铁制品掉落物主属性>();
        Assert.Equal(0, z.抗性_防具_生命值);
        Assert.False(z.判断_标签_铁制品);
        Assert.False(z.GetComponent<Data_铁制品主属性>().属性_铁制品存在);
        // The armour was never damaged, so the drop must show the first wear band's sprite.
        Assert.Equal("图像_防具1", drop.Data_图像.sprite.name);
        Assert.True(Scene.Until(() => m.动画_当前动画 == "xq_idle"));
        // While held (xq_idle) the drop sits on the magnet. It may take up to 13 game seconds to
        // vanish, after which the magnet returns to idle.
        Assert.Equal(m.transform.position, drop.transform.position);
        Assert.True(Scene.Until(() => drop == null, 13));
        Assert.True(Scene.Until(() => m.动画_当前动画 == "idle"));
        Assert.Empty(Engine.Errors);
    }

    static Data_单位主属性 Wearer()
    {
        // A bare unit with no prefab, AI or collider, placed on row 2's y, so only the equipment
        // acts on it.
        var u = new GameObject("单位").AddComponent<Data_单位主属性>();
        u.transform.position = new Vector3(0, Scene.Row(2), 0);
        return u;
    }

    static Data_装备主属性 Equip<T>(Data_单位主属性 wearer) where T : MonoBehaviour
    {
        var t = Template<Data_装备主属性>();
        var e = t.GetComponent<Data_装备主属性>();
        e.属性_名字 = typeof(T).Name;
        // T is known only as a MonoBehaviour, so reflection sets its public Data_主属性 field. If T
        // lacks that field, GetField returns null and SetValue throws.
        using (Engine.Prefab()) typeof(T).GetField("Data_主属性").SetValue(t.AddComponent<T>(), e);
        // Instantiate remaps references inside the copied object, so the copy's AI points at the
        // copy's data. That data is then pointed at the wearer. 装备_名字 gets the same type name, and
        // Wear clears it to take the equipment off.
        e = Object.Instantiate(t).GetComponent<Data_装备主属性>();
        e.Data_主属性 = wearer;
        wearer.装备_名字 = typeof(T).Name;
        return e;
    }

    static void Wear<T>(Func<Data_单位主属性, bool> flag) where T : MonoBehaviour
    {
        var u = Wearer();
        var e = Equip<T>(u);
        // Each step gives the equipment one frame to react: first to flag the wearer, then to
        // follow a move, then to notice the cleared 装备_名字 and remove both itself and the flag.
        Engine.Step();
        Assert.True(flag(u));
        u.transform.position = new Vector3(3, 1, 0);
        Engine.Step();
        Assert.Equal(u.transform.position, e.transform.position);
        u.装备_名字 = "";
        Engine.Step();
        Assert.True(e == null);
        Assert.False(flag(u));

        e = Equip<T>(u);
        Engine.Step();
        Object.Destroy(u.gameObject);
        // Object.Destroy takes effect at the end of a frame, so two steps pass before checking
        // that the equipment went with its wearer.
        Engine.Step(2);
        Assert.True(e == null);
    }

    [Fact]
    public void Equipment_flags_its_wearer_while_worn_follows_it_and_leaves_with_it()
    {
        Scene.Battle();
        Wear<AI_插花>(u => u.标签_花朵);
        Wear<AI_坚果壳>(u => u.装备_坚果壳);
        Wear<AI_锯齿叶>(u => u.装备_锯齿叶);
        Wear<AI_绿叶印记>(u => u.装备_绿叶印记);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Melee_and_instant_plants_leave_enemies_out_of_reach_other_rows_and_allies_alone()
    {
        Scene.Battle();
        // Every zombie sits at x 3, outside 攻击_范围 1 of the plants at x 0. The three-headed chomper
        // at x -4 has nothing near it. The nut wall at x 0.5 in row 1 is within the gourd's reach
        // but in the same camp.
        var plants = new[] { U<AI_窝瓜>(1, 0), U<AI_土豆地雷>(2, 0), U<AI_大嘴花>(3, 0), U<AI_菜问>(4, 0), U<AI_巨剑芹>(5, 0), U<AI_三头大嘴花>(3, -4) };
        foreach (var p in plants) { p.攻击_伤害 = 50; p.攻击_范围 = 1; p.攻击_间隔上限 = 0.5f; }
        var zombies = Enumerable.Range(1, 5).Select(r => Z(r, 3)).ToList();
        var ally = U<AI_坚果墙>(1, 0.5f);

        Engine.Run(4);
        // The mine has armed within the four seconds, so the zombie at x 3 staying unhurt is down
        // to reach, not arming time.
        Assert.True(plants[1].GetComponent<AI_土豆地雷>().状态_出土状态);
        Assert.All(plants, p => Assert.True(p != null));
        Assert.All(zombies, z => Assert.Equal(300, z.抗性_生命值));
        Assert.All(zombies, z => Assert.Equal(0, z.状态_晕厥));
        Assert.Equal(100, ally.抗性_生命值);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Coffee_bean_leaves_mushrooms_in_other_rows_out_of_reach_or_of_the_other_camp_asleep()
    {
        Scene.Battle();
        var s = Shroom(2, 0, 1);
        Assert.True(Scene.Until(() => s.动画_当前动画 == "sj"));
        // One bean in row 3, one in row 2 three units off, and one on the shroom's own spot but in
        // camp 2. All three are destroyed, yet the shroom sleeps on.
        var beans = new[] { U<AI_咖啡豆>(3, 0), U<AI_咖啡豆>(2, 3), U<AI_咖啡豆>(2, 0, 2) };
        foreach (var b in beans) b.攻击_范围 = 1;

        Assert.True(Scene.Until(() => beans.All(b => b == null)));
        Assert.True(s.状态_蘑菇睡觉);
        Assert.Equal("sj", s.动画_当前动画);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Magnet_ignores_enemies_without_iron_or_beyond_two_rows_and_sleeps_by_day()
    {
        Scene.Battle().游戏属性_白天 = false;
        IronDrop();
        var m = U<AI_磁力菇>(1, 0);
        m.攻击_范围 = 5;
        // Three near misses: a zombie tagged as iron but with no Data_铁制品, a bucket whose iron is
        // already gone, and a full bucket three rows away in row 4.
        var tagged = Z(1, 2); tagged.判断_标签_铁制品 = true;
        var spent = Bucket(2, 2, false);
        var far = Bucket(4, 2);
        Engine.Run(3);
        Assert.Null(Object.FindObjectOfType<Data_铁制品掉落物主属性>());
        Assert.Equal(100, far.抗性_防具_生命值);

        // A fresh scene without 游戏属性_白天 set to false. The new magnet gets a sleep template, goes
        // to sj and leaves a bucket in its own row untouched.
        Scene.Battle();
        IronDrop();
        m = U<AI_磁力菇>(1, 0);
        m.攻击_范围 = 5;
        m.GetComponent<AI_磁力菇>().物体_睡觉 = Template<Buff_蘑菇睡觉效果>();
        var z = Bucket(1, 2);
        Engine.Run(3);
        Assert.Equal("sj", m.动画_当前动画);
        Assert.Equal(100, z.抗性_防具_生命值);
        Assert.Null(Object.FindObjectOfType<Data_铁制品掉落物主属性>());
        Assert.Empty(Engine.Errors);
    }
}
