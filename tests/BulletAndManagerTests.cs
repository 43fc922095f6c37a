using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Data_子弹主属性's swept box, the start banners (Data_开始提示文字) with Manager_UI管理器 and the
// carried cards (Data_UI_卡牌), the sun (Data_阳光) and the camera shake (Manager_镜头管理器).
public class BulletAndManagerTests
{
    [Fact]
    public void A_fast_bullet_hits_the_unit_it_passed_within_one_step()
    {
        Scene.Battle();
        // The third argument false gives a solid box; the triggers in these tests pass true.
        var zombie = Scene.Box("僵尸", new Vector3(1.5f, 2, 0), false).AddComponent<Data_单位主属性>();
        zombie.判断_阵营 = 2;
        var pea = Scene.Place(Prefabs.Bullet<BAI_豌豆射手子弹>("BAI_豌豆射手子弹").Data_主属性, 0, 2);
        pea.判断_阵营 = 1;
        pea.判断_行 = 1;
        pea.攻击_伤害 = 20;
        // 3 units a step: the 0.3 wide box alone would jump from x = 3 to x = 6 over the zombie.
        pea.移动_移动方向 = new Vector2(1, 0);
        // 150 times the step length is 3 units a step, ten times the 0.3 box width.
        pea.移动_移动速度 = 150;
        pea.碰撞_碰撞箱上位置 = 0;
        pea.更新_碰撞箱更新();
        Engine.Step();
        Assert.True(pea.transform.position.x >= 6);
        // Hit once only: 100 health less the one 20 damage hit.
        Assert.Equal(80f, zombie.抗性_生命值);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void The_start_banners_run_in_turn_then_start_the_battle_with_the_carried_cards()
    {
        Manager_游戏管理器 gm = Scene.Battle();
        // Paused at 0. Only the last banner sets the speed back to 1, as the asserts below check.
        gm.游戏属性_游戏速度 = 0;
        var ui = Manager_UI管理器.GetManager;
        ui.UI_携带卡牌框 = new GameObject("UI_携带卡牌框").transform;
        var cards = new[] { "豌豆射手", "绿化带" }.Select(名字 =>
        {
            var card = new GameObject(名字).AddComponent<Data_UI_卡牌>();
            card.transform.SetParent(ui.UI_携带卡牌框);
            card.属性_单位名字 = 名字;
            card.属性_携带卡牌框 = true;
            return card;
        }).ToList();
        using (Engine.Prefab())
        {
            var banner = new GameObject("Obj_开始提示文字");
            banner.AddComponent<Data_开始提示文字>();
            new GameObject("文字").AddComponent<Text>().transform.SetParent(banner.transform);
            // The banners are loaded under this name, so the template is registered with it.
            Resources.Register("Obj_开始提示文字", banner);
        }
        // One spawn point and no waves: the spawner stays but only runs the banners.
        var spawner = new GameObject("刷怪器").AddComponent<Data_刷怪器>();
        spawner.位置_刷怪点配置.Add(new GameObject("刷怪点").transform);
        // English on: the banners read "Ready~" and then "PLANT! ", trailing space included.
        PlayerPrefs.SetInt("设置_英语", 1);

        spawner.事件_提示文字事件("开始战斗");
        Engine.Run(0.1f);
        var first = Object.FindObjectOfType<Data_开始提示文字>();
        Assert.Equal("Ready~", first.GetComponentInChildren<Text>().text);
        // At 0.1 s its scale is still between 2 and 4.
        Assert.InRange(first.transform.localScale.x, 2f, 4f);
        // By 1.5 s the first banner is gone and the second is up, but the battle is still paused.
        Engine.Run(1.4f);
        Assert.True(first == null);
        Assert.Equal("PLANT! ", Object.FindObjectOfType<Data_开始提示文字>().GetComponentInChildren<Text>().text);
        Assert.False(ui.状态_开始战斗);
        Assert.Equal(0f, gm.游戏属性_游戏速度);

        // By 1.8 s the second banner is gone and the battle runs at speed 1.
        Engine.Run(0.3f);
        Assert.True(Object.FindObjectOfType<Data_开始提示文字>() == null);
        Assert.True(ui.状态_开始战斗);
        Assert.Equal(1f, gm.游戏属性_游戏速度);
        Assert.All(cards, c => Assert.True(c.属性_战斗卡牌框 && !c.属性_携带卡牌框));
        // The carried 绿化带 card turns its passive on. 晋升 was not carried, so it stays off.
        Assert.True(ui.被动技能_绿化带);
        Assert.False(ui.被动技能_晋升);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void A_sun_thrown_by_a_sunflower_lands_on_its_landing_line()
    {
        Scene.Battle();
        var sunflower = Prefabs.Unit<AI_向日葵>("AI_向日葵", 1);
        sunflower.Data_主属性.判断_身高 = 1;
        // With the interval already at its cap, the first cast comes without waiting.
        sunflower.技能_间隔上限 = sunflower.技能_间隔 = 10;
        using (Engine.Prefab()) sunflower.物体_阳光 = new GameObject("阳光").AddComponent<Data_阳光>().gameObject;
        Scene.Place(sunflower, -4.5f, 0.5f);

        // It casts right after its entrance; the sun leaves at y 1.25, rises 2.5 and falls to 0.5.
        Engine.Run(1.2f);
        var sun = Object.FindObjectOfType<Data_阳光>();
        Assert.Equal(25, sun.属性_阳光值);
        Assert.True(sun.transform.position.y > 0.5f);
        Engine.Run(1.5f);
        // It stops exactly on the landing line, not below it.
        Assert.Equal(0.5f, sun.transform.position.y);
        // Thrown sideways, so it lands away from the sunflower's x.
        Assert.NotEqual(-4.5f, sun.transform.position.x);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void A_camera_shake_settles_the_camera_back_where_it_was()
    {
        Scene.Battle();
        Transform camera = Camera.main.transform;
        var home = new Vector3(1, 2, -10);
        camera.position = home;
        Manager_镜头管理器.GetManager.震动(0.4f);
        Engine.Step();
        // The shake moves the camera off home from the first step.
        Assert.NotEqual(home, camera.position);
        // A second shake during the first still settles on the first one's start.
        Manager_镜头管理器.GetManager.震动(0.1f);
        Engine.Step(3);
        // Mid-shake, the offset stays within 0.15 of home.
        Assert.InRange(Vector3.Distance(home, camera.position), 0f, 0.15f);
        Engine.Run(0.5f);
        // Once both shakes are over, the camera is exactly back at home.
        Assert.Equal(home, camera.position);
        Assert.Empty(Engine.Errors);
    }
}
