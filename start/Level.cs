using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// What a level scene holds: the managers, the main camera, day and night, the progress bar and
/// the carried cards, the spawner with one spawn point per row and three waves of normal zombies
/// (the third a huge, final wave that sets the day clock running toward night), a lawn mower at
/// the start of each row, the lawn's edges, and a few plants placed as a player would. Row n lies
/// at y = 2 − 1.5·(n−1).
/// </summary>
public class Level
{
    public Manager_游戏管理器 游戏;
    public Manager_UI管理器 UI;
    public Data_刷怪器 刷怪器;
    public Data_昼夜控制主属性 昼夜;
    public readonly List<AI_割草机> 割草机 = new List<AI_割草机>();

    public static float 行Y(int 行) => 2f - 1.5f * (行 - 1);

    /// <summary>A fresh stand-in scene holding the level, the battle not yet started.</summary>
    public static Level Build()
    {
        Engine.Reset();
        Random.InitState(7);
        var level = new Level();
        level.游戏 = new GameObject("Manager_游戏管理器").AddComponent<Manager_游戏管理器>();
        level.UI = 界面();
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<Manager_镜头管理器>();

        // Day until the huge wave turns the clock on (时间速度 0.5 from Data_刷怪器).
        level.昼夜 = new GameObject("Data_昼夜控制主属性").AddComponent<Data_昼夜控制主属性>();
        level.昼夜.时间速度 = 0;
        level.昼夜.灯光 = new GameObject("Global Light 2D").AddComponent<Light2D>();
        level.昼夜.白天背景 = new GameObject("白天背景").AddComponent<SpriteRenderer>();
        level.昼夜.黑夜背景 = new GameObject("黑夜背景").AddComponent<SpriteRenderer>();
        level.昼夜.黑夜背景.color = new Color(1, 1, 1, 0);

        // Whatever leaves the lawn on either side is removed.
        foreach (float x in new[] { -9f, 13f })
        {
            var 边界 = Box("Data_边界销毁", new Vector3(x, -1, 0), new Vector2(1, 10));
            边界.AddComponent<Data_边界销毁>();
        }

        Resources.Register("Obj_开始提示文字", 横幅());
        var 僵尸 = 普通僵尸();
        level.刷怪器 = new GameObject("Data_刷怪器").AddComponent<Data_刷怪器>();
        var 刷怪器 = level.刷怪器;
        刷怪器.物体_敌人1 = 僵尸.gameObject;
        for (int 行 = 1; 行 <= level.游戏.行数; 行++)
        {
            var 点 = new GameObject("刷怪点" + 行).transform;
            点.position = new Vector3(10, 行Y(行) + 0.52f, 0);
            刷怪器.位置_刷怪点配置.Add(点);
        }
        刷怪器.波数_上限 = 3;
        刷怪器.波数_时间 = 4;
        刷怪器.数量1.AddRange(new[] { 1, 2, 4 });
        刷怪器.刷怪时间_敌人1.AddRange(new[] { 0f, 3f, 1.5f });
        刷怪器.波数_每波时间.AddRange(new[] { 15f, 15f, 0f });
        刷怪器.时间点_一大波攻势.AddRange(new[] { false, false, true });
        刷怪器.时间点_最后一波.AddRange(new[] { false, false, true });
        刷怪器.时间点_变化黑夜.AddRange(new[] { false, false, true });

        var 割草机模板 = 割草机_模板();
        for (int 行 = 1; 行 <= level.游戏.行数; 行++)
            level.割草机.Add(Object.Instantiate(割草机模板.gameObject, new Vector3(-6.5f, 行Y(行), 0), Quaternion.identity).GetComponent<AI_割草机>());

        // The player's lawn: a pea shooter in every row, sunflowers behind two of them and a wall
        // in the middle row.
        var 豌豆射手 = 豌豆射手_模板();
        var 向日葵 = 向日葵_模板();
        var 坚果墙 = Prefabs.Unit<AI_坚果墙>("AI_坚果墙", 1);
        生命(坚果墙.Data_主属性, 4000);
        坚果墙.Data_主属性.判断_碰撞范围 = 0.3f;
        for (int 行 = 1; 行 <= level.游戏.行数; 行++) 放置(豌豆射手, -3f, 行);
        放置(向日葵, -4.5f, 2);
        放置(向日葵, -4.5f, 4);
        放置(坚果墙, 0f, 3);
        return level;
    }

    /// <summary>The level's start button.</summary>
    public void 开始() => 刷怪器.事件_提示文字事件("开始战斗");

    /// <summary>The units registered in row 行, left to right.</summary>
    public IEnumerable<Data_单位主属性> 行单位(int 行) =>
        游戏.单位集_获取(行).Where(u => u != null).OrderBy(u => u.transform.position.x);

    static T 放置<T>(T 模板, float x, int 行) where T : Component =>
        Object.Instantiate(模板.gameObject, new Vector3(x, 行Y(行), 0), Quaternion.identity).GetComponent<T>();

    static void 生命(Data_单位主属性 data, float 生命值)
    {
        data.抗性_生命值 = 生命值;
        data.抗性_生命值_上限 = 生命值;
    }

    static Manager_UI管理器 界面()
    {
        var UI = new GameObject("Manager_UI管理器").AddComponent<Manager_UI管理器>();
        // The progress bar shows from wave 1 on; the flags go under its first child.
        UI.关卡进度条_UI = new GameObject("关卡进度条_UI").transform;
        Child("旗帜组", UI.关卡进度条_UI);
        UI.关卡进度条_进度 = Child("进度", UI.关卡进度条_UI).AddComponent<Image>();
        UI.关卡进度条_进度.fillAmount = 0;
        UI.关卡进度条_僵尸头 = Child("僵尸头", UI.关卡进度条_UI).transform;
        UI.关卡进度条_僵尸头.localPosition = new Vector3(130, 0, 0);
        UI.关卡进度条_UI.gameObject.SetActive(false);
        using (Engine.Prefab())
        {
            UI.关卡进度条_旗帜 = new GameObject("关卡进度条_旗帜");
            UI.关卡进度条_旗帜.AddComponent<Image>();
        }
        UI.UI_携带卡牌框 = new GameObject("UI_携带卡牌框").transform;
        foreach (string 名字 in new[] { "豌豆射手", "向日葵", "坚果墙" })
        {
            var 卡牌 = Child("卡牌_" + 名字, UI.UI_携带卡牌框).AddComponent<Data_UI_卡牌>();
            卡牌.属性_单位名字 = 名字;
            卡牌.属性_携带卡牌框 = true;
        }
        return UI;
    }

    /// <summary>The banner the spawner loads as Resources "Obj_开始提示文字": its text on a child.</summary>
    static GameObject 横幅()
    {
        using (Engine.Prefab())
        {
            var root = new GameObject("Obj_开始提示文字");
            root.AddComponent<Data_开始提示文字>();
            Child("文字", root.transform).AddComponent<Text>();
            return root;
        }
    }

    static AI_普通僵尸 普通僵尸()
    {
        var 僵尸 = Prefabs.Unit<AI_普通僵尸>("AI_普通僵尸", 2);
        var data = 僵尸.Data_主属性;
        生命(data, 270);
        data.抗性_生命值_尸体 = 90;
        data.攻击_伤害 = 25;
        data.攻击_范围 = 0.3f;
        data.攻击_间隔上限 = 1;
        data.移动_移动速度 = 0.8f;
        data.移动_前进方向 = -1;
        data.移动_当前方向 = -1;
        data.判断_碰撞范围 = 0.3f;
        data.判断_身高 = 1.6f;
        return 僵尸;
    }

    static AI_豌豆射手 豌豆射手_模板()
    {
        var 豌豆射手 = Prefabs.Unit<AI_豌豆射手>("AI_豌豆射手", 1);
        豌豆射手.物体_子弹 = Prefabs.Bullet<BAI_豌豆射手子弹>("BAI_豌豆射手子弹").gameObject;
        var data = 豌豆射手.Data_主属性;
        生命(data, 300);
        data.攻击_伤害 = 20;
        data.攻击_范围 = 15;
        data.攻击_间隔上限 = 1.5f;
        data.判断_碰撞范围 = 0.3f;
        data.判断_身高 = 1;
        return 豌豆射手;
    }

    static AI_向日葵 向日葵_模板()
    {
        var 向日葵 = Prefabs.Unit<AI_向日葵>("AI_向日葵", 1);
        生命(向日葵.Data_主属性, 300);
        向日葵.Data_主属性.判断_碰撞范围 = 0.3f;
        向日葵.Data_主属性.判断_身高 = 1;
        向日葵.技能_间隔上限 = 12;
        向日葵.技能_间隔 = 6;
        using (Engine.Prefab())
        {
            var 阳光 = new GameObject("Data_阳光");
            阳光.AddComponent<SpriteRenderer>();
            阳光.AddComponent<Data_阳光>();
            向日葵.物体_阳光 = 阳光;
        }
        return 向日葵;
    }

    /// <summary>The mower: a trigger box and its skeleton child.</summary>
    static AI_割草机 割草机_模板()
    {
        using (Engine.Prefab())
        {
            var root = Box("AI_割草机", Vector3.zero, new Vector2(1, 1));
            var 图像 = Child("图像", root.transform);
            图像.AddComponent<MeshRenderer>();
            图像.AddComponent<SortingGroup>();
            var 割草机 = root.AddComponent<AI_割草机>();
            割草机.Data_Ske = 图像.AddComponent<SkeletonAnimation>();
            割草机.Data_Ske.skeletonDataAsset = "AI_割草机";
            return 割草机;
        }
    }

    static GameObject Box(string name, Vector3 at, Vector2 size)
    {
        var go = new GameObject(name);
        go.transform.position = at;
        var box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = size;
        return go;
    }

    static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }
}
