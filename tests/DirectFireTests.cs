using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The direct-fire plants and their bullets on the stand-in loop, built as prefabs hold them: the plant
// (camp 1, facing right, range 8, damage 20) at x = 0 and AI_普通僵尸 (camp 2, standing still) ahead.
public class DirectFireTests
{
    /// <summary>
    /// Range 8 and damage 20 are the numbers the asserts below are worked from, with a plant at x =
    /// 0.
    /// </summary>
    static T Plant<T>(bool dragonBones = false) where T : MonoBehaviour
    {
        T ai = Prefabs.Unit<T>(typeof(T).Name, 1, dragonBones);
        var data = ai.GetComponent<Data_单位主属性>();
        data.攻击_范围 = 8;
        data.攻击_伤害 = 20;
        return ai;
    }

    static GameObject Shot<T>(bool dragonBones = false) where T : MonoBehaviour =>
        Prefabs.Bullet<T>(typeof(T).Name, dragonBones).gameObject;

    // A status marker template: the Buff script with its visual as child 0.
    static GameObject Marker<T>() where T : MonoBehaviour
    {
        using (Engine.Prefab())
        {
            var root = new GameObject(typeof(T).Name);
            root.AddComponent<T>();
            new GameObject("图像").transform.SetParent(root.transform);
            return root;
        }
    }

    static Data_单位主属性 Zombie(float x, float y)
    {
        var z = Prefabs.Unit<AI_普通僵尸>("AI_普通僵尸", 2);
        z.Data_主属性.移动_前进方向 = -1;
        return Scene.Place(z, x, y).Data_主属性;
    }

    static AI_豌豆射手 PeaShooter()
    {
        var pea = Plant<AI_豌豆射手>();
        pea.物体_子弹 = Shot<BAI_豌豆射手子弹>();
        return pea;
    }

    // The bamboo gunner (force 4, knockback 1) placed at x = 0 in row 2.
    static void BambooGunner()
    {
        var plant = Plant<AI_竹筒炮手>();
        plant.物体_子弹 = Shot<BAI_竹筒炮手子弹>();
        plant.Data_主属性.攻击_力度 = 4;
        plant.Data_主属性.攻击_击退 = 1;
        Scene.Place(plant, 0, Scene.Row(2));
    }

    /// <summary>
    /// Clones carry "(Clone)" after the template name, hence StartsWith rather than equality.
    /// </summary>
    static int Count(string name) => GameObject.FindGameObjectsWithTag("Untagged").Count(o => o.name.StartsWith(name));

    // Steps frames until the condition holds (at most 6 s).
    static void Until(Func<bool> done) => Assert.True(Scene.Until(done, 6));

    [Fact]
    public void Pea_hits_the_first_zombie_in_the_row_and_levels_up_its_shooter()
    {
        Scene.Battle();
        var shooter = Scene.Place(PeaShooter(), 0, Scene.Row(2));
        // At 249 experience, the one pea that lands lifts it to level 1 and its level-1 sprite.
        shooter.Data_主属性.经验_经验值 = 249;
        var near = Zombie(4, Scene.Row(2));
        var far = Zombie(6, Scene.Row(2));

        Until(() => near.抗性_生命值 < 100);
        // 0.3 s more still shows a single hit, 100 − 20 = 80. The far zombie behind stays at 100.
        Engine.Run(0.3f);
        Assert.Equal(80, near.抗性_生命值, 3);
        Assert.Equal(100, far.抗性_生命值, 3);
        Assert.Equal(1, shooter.Data_主属性.经验_等级);
        Assert.Same(shooter.图像_1级, shooter.Data_等级.sprite);
        // No pea is left, neither on the field nor in flight.
        Assert.Equal(0, Count("BAI_豌豆射手子弹"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Double_pea_at_level_4_fires_two_big_peas_per_attack()
    {
        Scene.Battle();
        var plant = Plant<AI_双重豌豆>();
        plant.物体_子弹 = Shot<BAI_豌豆射手子弹>();
        plant.物体_大子弹 = Shot<BAI_豌豆射手子弹>();
        // Renamed so Count can tell the big peas from the small ones.
        plant.物体_大子弹.name = "大子弹";
        var shooter = Scene.Place(plant, 0, Scene.Row(2));
        // 2000 experience puts it at level 4.
        shooter.GetComponent<Data_单位主属性>().经验_经验值 = 2000;
        var zombie = Zombie(4, Scene.Row(2));

        Until(() => Count("大子弹") > 0);
        Assert.Equal(18, Object.FindObjectOfType<BAI_豌豆射手子弹>().Data_主属性.移动_移动速度);
        Engine.Run(0.6f);
        // Two big peas of 20 each: 100 − 2 × 20 = 60.
        Assert.Equal(60, zombie.抗性_生命值, 3);
        Assert.Equal(0, Count("BAI_豌豆射手子弹"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Snow_pea_freezes_and_slows_the_zombie_it_hits()
    {
        Scene.Battle();
        var plant = Plant<AI_寒冰豌豆>();
        plant.物体_子弹 = Shot<BAI_寒冰豌豆子弹>();
        var placed = Scene.Place(plant, 0, Scene.Row(2)).Data_主属性;
        var zombie = Zombie(4, Scene.Row(2));

        Until(() => zombie.抗性_生命值 < 100);
        Engine.Step();
        Assert.Equal(80, zombie.抗性_生命值, 3);
        // Frozen above 9, with both animation speeds halved.
        Assert.True(zombie.状态_冰冻 > 9);
        Assert.Equal(0.5f, zombie.状态_移动动画);
        Assert.Equal(0.5f, zombie.状态_攻击动画);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Pea_through_a_torch_stump_becomes_a_fire_pea_that_burns_and_splashes()
    {
        Scene.Battle();
        var pea = PeaShooter();
        pea.物体_子弹.GetComponent<BAI_豌豆射手子弹>().物体_火焰子弹 = Shot<BAI_豌豆射手火焰子弹>();
        var torch = Plant<AI_火炬树桩>();
        torch.Data_主属性.特性_点燃豌豆 = true;
        Scene.Place(pea, 0, Scene.Row(2));
        var stump = Scene.Place(torch, 2, Scene.Row(2)).Data_主属性;
        var hit = Zombie(5, Scene.Row(2));
        // Beside sits 0.5 from the hit zombie, inside the splash. Behind, at 8, is outside it.
        var beside = Zombie(5.5f, Scene.Row(2));
        var behind = Zombie(8, Scene.Row(2));
        hit.抗性_生命值 = 40;
        beside.抗性_生命值 = 10;

        // 20 physical + 20 fire kill the one hit, half the fire kills the one beside: both in ash.
        Until(() => hit == null);
        Assert.True(beside == null);
        Assert.Equal(2, Count("灰烬"));
        Assert.Equal(100, behind.抗性_生命值, 3);
        // The pea passes through the friendly stump without harming it.
        Assert.Equal(100, stump.抗性_生命值, 3);
        Assert.Equal(0, Count("BAI_豌豆射手子弹"));
        Assert.Equal(1, Count("BAI_豌豆射手火焰子弹"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Small_mushroom_sleeps_by_day_under_its_marker_and_fires_at_night()
    {
        var gm = Scene.Battle();
        var plant = Plant<AI_小喷菇>();
        plant.物体_子弹 = Shot<BAI_小喷菇子弹>();
        plant.物体_睡觉 = Marker<Buff_蘑菇睡觉效果>();
        // By day it sleeps, so the zombie at 3 in its row takes nothing.
        var day = Scene.Place(plant, 0, Scene.Row(1)).Data_主属性;
        var dayZombie = Zombie(3, Scene.Row(1));
        Engine.Run(2.5f);
        Assert.True(day.状态_蘑菇睡觉);
        Assert.Equal("sj", day.动画_当前动画);
        // The sleep marker sits on the plant it belongs to.
        Assert.Equal(day.transform.position, Object.FindObjectOfType<Buff_蘑菇睡觉效果>().transform.position);
        Assert.Equal(100, dayZombie.抗性_生命值, 3);

        gm.游戏属性_白天 = false;
        // Placed again at night in row 2, this one stays awake and fires.
        var night = Scene.Place(plant, 0, Scene.Row(2)).Data_主属性;
        var nightZombie = Zombie(3, Scene.Row(2));
        Until(() => nightZombie.抗性_生命值 < 100);
        Assert.False(night.状态_蘑菇睡觉);
        Assert.Equal(80, nightZombie.抗性_生命值, 3);
        // The day plant is still asleep after night falls.
        Assert.Equal(100, dayZombie.抗性_生命值, 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Big_mushroom_spray_hits_every_zombie_in_its_reach()
    {
        Scene.Battle().游戏属性_白天 = false;
        Scene.Place(Plant<AI_大喷菇>(), 0, Scene.Row(2));
        var a = Zombie(2, Scene.Row(2));
        var b = Zombie(5, Scene.Row(2));
        // At 12 it is beyond range 8 from x = 0. One spray takes 20 from both a and b, which are
        // within range.
        var beyond = Zombie(12, Scene.Row(2));

        Until(() => a.抗性_生命值 < 100);
        Assert.Equal(80, a.抗性_生命值, 3);
        Assert.Equal(80, b.抗性_生命值, 3);
        Assert.Equal(100, beyond.抗性_生命值, 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Water_shot_wets_its_target_and_freezes_it_when_the_row_holds_ice()
    {
        Scene.Battle().游戏属性_白天 = false;
        var plant = Plant<AI_水炮菇>();
        plant.物体_子弹 = Shot<BAI_水炮菇子弹>();
        plant.物体_子弹.GetComponent<BAI_水炮菇子弹>().物体_Buff = Marker<Buff_水炮菇潮湿效果>();
        Scene.Place(plant, 0, Scene.Row(2));
        var target = Zombie(4, Scene.Row(2));
        // Behind the plant and frozen for 30, this zombie only makes the row hold ice.
        var iced = Zombie(-3, Scene.Row(2));
        输出.输出_状态(iced, "冰冻", 30);

        Until(() => target.状态_潮湿 > 0);
        Engine.Step();
        Assert.Equal(80, target.抗性_生命值, 3);
        Assert.True(target.状态_冰冻 > 9);
        Assert.Same(target, Object.FindObjectOfType<Buff_水炮菇潮湿效果>().Data_主属性);
        // The frozen zombie behind the plant is never wetted.
        Assert.Equal(0, iced.状态_潮湿);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Bidens_needles_make_the_zombie_bleed_and_hit_a_bleeding_one_harder()
    {
        Scene.Battle();
        var plant = Plant<AI_鬼针草>(true);
        plant.物体_子弹 = Shot<BAI_鬼针草子弹>(true);
        plant.物体_子弹.GetComponent<BAI_鬼针草子弹>().物体_Buff = Marker<Buff_鬼针草流血效果>();
        var placed = Scene.Place(plant, 0, Scene.Row(2)).Data_主属性;
        var zombie = Zombie(4, Scene.Row(2));

        Until(() => zombie.抗性_生命值 < 100);
        Engine.Step();
        Assert.Equal(80, zombie.抗性_生命值, 3);
        Assert.True(zombie.状态_鬼针草流血 > 7);
        Assert.Equal(zombie.transform.position, Object.FindObjectOfType<Buff_鬼针草流血效果>().transform.position);
        // The next needle adds 30 × the share of health lost: 20 + 30 × 0.2.
        Until(() => zombie.抗性_生命值 < 80);
        Assert.Equal(54, zombie.抗性_生命值, 3);

        // A heavy hit from behind turns it round; standing again, it faces forward and still shoots.
        输出.输出_伤害(placed.gameObject, null, 1, 10, 0, 1, 伤害_属性类型.物理, 伤害_弹药类型.射击, 0f, 0f);
        Assert.Equal(-1, placed.移动_当前方向);
        Until(() => zombie.抗性_生命值 < 54);
        Assert.Equal(1, placed.移动_当前方向);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Lightning_kills_its_target_the_electrocuted_way_and_chains_at_half_damage()
    {
        Scene.Battle();
        var plant = Plant<AI_闪电芦苇>();
        plant.Data_主属性.攻击_伤害 = 100;
        Scene.Place(plant, 0, Scene.Row(2));
        var target = Zombie(4, Scene.Row(2));
        // The chained zombie is in row 3, so the chain crosses rows. Half of the 100 damage leaves
        // it at 50.
        var next = Zombie(6, Scene.Row(3));

        // 100 damage kills the target outright, leaving one pile of ash.
        Until(() => target == null);
        Assert.Equal(1, Count("灰烬"));
        Assert.Equal(50, next.抗性_生命值, 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Bamboo_shell_hits_its_target_and_blasts_only_its_row()
    {
        Scene.Battle();
        BambooGunner();
        var target = Zombie(5, Scene.Row(2));
        var beside = Zombie(5.6f, Scene.Row(2));
        var otherRow = Zombie(5.6f, Scene.Row(3));

        // At 60 health, the 20 hit leaves 40, below half of 100.
        target.抗性_生命值 = 60;

        // The hit takes the target below half health: its arm flies off with the blast's push.
        Until(() => target.抗性_生命值 < 60);
        Assert.Equal(40, target.抗性_生命值, 3);
        var arm = Object.FindObjectOfType<Data_断肢主属性>();
        Assert.Equal(8, arm.X速度);
        Assert.Equal(3, arm.Y速度);
        Engine.Run(0.5f);
        Assert.Equal(100, beside.抗性_生命值, 3);
        // Beside is pushed past 5.65 but takes no damage.
        Assert.True(beside.transform.position.x > 5.65f);
        // The zombie in row 3 is not pushed.
        Assert.Equal(5.6f, otherRow.transform.position.x);
        Assert.Equal(0, Count("BAI_竹筒炮手子弹"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Bamboo_shell_blasts_only_when_it_strikes_a_target()
    {
        Scene.Battle();
        BambooGunner();
        // The shell passes a stone and a low zombie it cannot strike on its way to the target.
        Scene.Box("石头", new Vector3(2, Scene.Row(2), 0), true);
        var low = Zombie(2, Scene.Row(2));
        low.判断_碰撞类型 = 单位_碰撞类型.低矮;
        var target = Zombie(7, Scene.Row(2));

        Until(() => target.抗性_生命值 < 100);
        Engine.Run(0.5f);
        // Not pushed, so no blast went off at x = 2.
        Assert.Equal(2, low.transform.position.x);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Bamboo_shoot_bullet_flies_past_other_units_to_its_locked_target()
    {
        Scene.Battle();
        var template = Shot<BAI_竹笋炮手子弹>(true);
        var passed = Zombie(3, Scene.Row(2));
        var locked = Zombie(5, Scene.Row(2));
        Engine.Step();

        var shot = Object.Instantiate(template, new Vector3(0, Scene.Row(2), 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
        shot.判断_阵营 = 1;
        输出.输出_阵营_子弹(shot, 1);
        shot.攻击_伤害 = 20;
        shot.判断_行 = 2;
        shot.移动_移动方向 = new Vector2(1, 0);
        shot.移动_移动速度 = 12;
        shot.判断_高度 = 1;
        // Locked on the farther zombie, so the one at x = 3 is flown past.
        shot.判断_当前目标 = locked;

        Until(() => shot == null);
        Assert.Equal(100, passed.抗性_生命值, 3);
        Assert.Equal(80, locked.抗性_生命值, 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Shooters_ignore_an_empty_row_friends_and_enemies_outside_their_row()
    {
        Scene.Battle();
        var pea = PeaShooter();
        var torch = Plant<AI_火炬树桩>();
        Scene.Place(pea, 0, Scene.Row(1));
        // The same templates are placed again, once per row.
        Scene.Place(pea, 0, Scene.Row(2));
        var friend = Scene.Place(torch, 2, Scene.Row(2)).Data_主属性;
        // The torch at x = 2 stands in between, yet the zombie at 4 behind it is still hit.
        var behindFriend = Zombie(4, Scene.Row(2));
        Scene.Place(pea, 0, Scene.Row(3));
        // Row 3's shooter faces only a zombie in row 4, so it holds fire.
        var nextRow = Zombie(3, Scene.Row(4));
        // At y = 10, off the lawn, nothing fires at the zombie.
        Scene.Place(pea, 0, 10);
        var offLawn = Zombie(3, 10);

        Engine.Run(3);
        Assert.Equal(100, friend.抗性_生命值, 3);
        Assert.True(behindFriend.抗性_生命值 < 100);
        Assert.Equal(100, nextRow.抗性_生命值, 3);
        Assert.Equal(100, offLawn.抗性_生命值, 3);
        // Every pea in flight is at row 2's height, so only that shooter fired.
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Untagged"),
            o => o.name.StartsWith("BAI_豌豆射手子弹") && o.transform.position.y != Scene.Row(2));
        Assert.Empty(Engine.Errors);
    }
}
