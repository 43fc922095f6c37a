/*
 * These tests build the level's components as small GameObject hierarchies, advance the engine
 * loop with Engine.Step or Engine.Run, and then assert on the resulting fields, positions and
 * texts. Templates are built inside Engine.Prefab() blocks and then placed or instantiated, so
 * assertions act on the live copy and never on the template. Each test starts from Scene.Battle,
 * Scene.New or Engine.Reset before it builds anything. Most tests end by checking that
 * Engine.Errors is empty. Level wires a spawner to the Manager_UI管理器 progress bar, the registered
 * banner and a day-night controller held at a fixed time.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

// The level parts (waves, banners, progress bar, day and night, mowers, health bars, cursor, texts,
// card frames, bone followers, effect ends, status markers) built as their prefabs hold them.
public class LevelTests
{
    /// <summary>
    /// Creates a named GameObject and returns a component of type T from it, optionally parented.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        // Passing false keeps the new object's local values as given; with a null parent the
        // object stays at the scene root.
        go.transform.SetParent(parent, false);
        // Every GameObject already has a Transform, so for T == Transform the existing one is
        // returned instead of added; the detour through Component is needed because C# does not
        // cast Transform straight to an open T.
        return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
    }

    static Data_单位主属性 Unit(int camp, float x, float y)
    {
        // The unit sits on a Scene.Box body at (x, y); the camp value decides friend or foe, and
        // the tests use 1 for the plants' side and 2 for enemies.
        var u = Scene.Box("单位", new Vector3(x, y, 0), false).AddComponent<Data_单位主属性>();
        u.判断_阵营 = camp;
        return u;
    }

    /// <summary>
    /// Compares positions within 1e-3 world units and reports both vectors when it fails.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected}, got {actual}");

    /// <summary>
    /// Goes through the game's own damage path with no source object; the health-bar test shows
    /// armour takes damage first (20 on 40 armour leaves 0.5).
    /// </summary>
    static void Hit(Data_单位主属性 u, float damage) =>
        输出.输出_伤害(u.gameObject, null, damage, 0f, 0f, 1f, 伤害_属性类型.物理, 伤害_弹药类型.射击, 0f, 0f);

    /// <summary>
    /// A camp-2 zombie template; the mower test shows that its copies start with 100 health.
    /// </summary>
    static Data_单位主属性 Zombie() => Prefabs.Unit<AI_普通僵尸>("AI_普通僵尸", 2).GetComponent<Data_单位主属性>();

    static Data_灯光主属性 Lamp()
    {
        var lamp = Add<Data_灯光主属性>("灯");
        lamp.Data_Light = lamp.gameObject.AddComponent<Light2D>();
        // With 光照 2, the tests expect an intensity of 0.5 with no game manager and 1 at full
        // night.
        lamp.光照 = 2;
        return lamp;
    }

    /// <summary>
    /// A speed of 0 holds the clock at the given time, which lets Level keep the day until a wave
    /// marks nightfall.
    /// </summary>
    static Data_昼夜控制主属性 DayNight(float time, float speed)
    {
        var dn = Add<Data_昼夜控制主属性>("昼夜");
        dn.时间 = time;
        dn.时间速度 = speed;
        dn.灯光 = dn.gameObject.AddComponent<Light2D>();
        dn.白天背景 = Add<SpriteRenderer>("白天", dn.transform);
        dn.黑夜背景 = Add<SpriteRenderer>("黑夜", dn.transform);
        return dn;
    }

    static AI_割草机 Mower(float x, float y)
    {
        AI_割草机 template;
        using (Engine.Prefab())
        {
            // The root "割草机" is made first, and its child "图像" carries the SortingGroup, renderer
            // and skeleton, so the root is reached through the child's parent.
            var img = Add<SortingGroup>("图像", new GameObject("割草机").transform).gameObject;
            img.AddComponent<MeshRenderer>();
            img.AddComponent<SkeletonAnimation>().skeletonDataAsset = "AI_割草机";
            GameObject root = img.transform.parent.gameObject;
            // A trigger collider lets the mower sense units that overlap it without pushing them.
            root.AddComponent<BoxCollider2D>().isTrigger = true;
            Prefabs.Fill(template = root.AddComponent<AI_割草机>());
        }
        // Only the placed copy is live; the template stays inside the prefab block.
        return Scene.Place(template, x, y);
    }

    // Progress bar, banner prefab, a day held until a marked wave, and a spawner of zombies over 3
    // points in 3 waves (wave 2 turns to night, wave 3 is huge and final).
    static Data_刷怪器 Level(out Manager_UI管理器 ui)
    {
        Scene.Battle();
        ui = Manager_UI管理器.GetManager;
        // The bar's first child, 旗帜栏, holds one flag per wave marked as huge; the first test reads
        // it as GetChild(0).GetChild(0).
        Transform bar = ui.关卡进度条_UI = new GameObject("关卡进度条").transform;
        Add<Transform>("旗帜栏", bar);
        (ui.关卡进度条_进度 = Add<Image>("进度", bar)).fillAmount = 0;
        (ui.关卡进度条_僵尸头 = Add<Transform>("僵尸头", bar)).localPosition = new Vector3(130, 0, 0);
        // The zombie head starts at x 130, and the first test expects it to move left as progress
        // fills; the flag and banner templates are built here so they stay inactive templates.
        using (Engine.Prefab())
        {
            ui.关卡进度条_旗帜 = new GameObject("旗帜");
            var banner = Add<Data_开始提示文字>("开始提示文字");
            Add<Text>("文字", banner.transform);
            // The banner is registered by name, which lets the spawner load it to show wave texts.
            Resources.Register("Obj_开始提示文字", banner.gameObject);
        }
        // Holds the time at 100 until wave 2, the one marked by 时间点_变化黑夜.
        DayNight(100, 0);
        var sp = Add<Data_刷怪器>("刷怪器");
        // The enemy template is a zombie built by Prefabs.Unit; its spawned copies go into
        // Obj总单位集.
        sp.物体_敌人1 = Zombie().gameObject;
        for (int i = 0; i < 3; i++) sp.位置_刷怪点配置.Add(Add<Transform>("刷怪点"));
        // Zip pairs the three points with three row heights, all at x 9, so the spawned zombies
        // fall into rows 1, 2 and 3.
        foreach (var (point, y) in sp.位置_刷怪点配置.Zip(new[] { 2.52f, 1.02f, -0.48f })) point.position = new Vector3(9, y, 0);
        sp.波数_上限 = 3;
        sp.波数_时间 = 1;
        // The per-wave lists are read by wave index: wave 1 spawns 2 zombies, wave 2 spawns 1 and
        // wave 3 spawns 3, each 0.1 s apart, with 4 s per wave; only wave 3 is both huge and
        // final.
        sp.数量1.AddRange(new[] { 2, 1, 3 });
        sp.刷怪时间_敌人1.AddRange(new[] { 0.1f, 0.1f, 0.1f });
        sp.波数_每波时间.AddRange(new[] { 4f, 4f, 4f });
        sp.时间点_一大波攻势.AddRange(new[] { false, false, true });
        sp.时间点_最后一波.AddRange(new[] { false, false, true });
        sp.时间点_变化黑夜.AddRange(new[] { false, true, false });
        return sp;
    }

    /// <summary>
    /// Returns null while no banner exists, so the asserts compare against the text it shows at
    /// that moment.
    /// </summary>
    static string Banner() => Object.FindObjectOfType<Data_开始提示文字>()?.GetComponentInChildren<Text>().text;

    [Fact]
    public void 刷怪器_runs_the_waves_with_progress_flags_banners_and_nightfall()
    {
        var sp = Level(out var ui);
        var units = Manager_游戏管理器.GetManager.Obj总单位集;
        Engine.Step();
        // There is a single flag because only wave 3 is marked huge; it starts at (-100, 20) and
        // rises when that wave arrives.
        Transform flag = ui.关卡进度条_UI.GetChild(0).GetChild(0);
        Near(new Vector3(-100, 20, 0), flag.localPosition);

        Engine.Run(1.5f);
        Assert.Equal(1, sp.波数);
        // Wave 1's two zombies land on two different rows.
        Assert.Equal(2, units.Select(u => u.判断_行).Distinct().Count());
        Assert.True(ui.关卡进度条_进度.fillAmount > 0);
        // Wave 1 is not a night wave, so the held time stays at 100.
        Assert.Equal(100f, Data_昼夜控制主属性.GetManager.时间);

        // Few enemies left: the next wave comes a second later instead of 4.
        foreach (var u in units.ToList()) Object.Destroy(u.gameObject);
        Engine.Run(1.2f);
        Assert.Equal(2, sp.波数);

        // 4.6 s covers wave 2's full 4 s, so wave 3 begins.
        Engine.Run(4.6f);
        Assert.Equal(3, sp.波数);
        // The time dropped below 98, which shows that wave 2 started the nightfall.
        Assert.True(Data_昼夜控制主属性.GetManager.时间 < 98f);
        // Skip(1) drops wave 2's single zombie, leaving wave 3's three, one on each row.
        Assert.Equal(new[] { 1, 2, 3 }, units.Skip(1).Select(u => u.判断_行).OrderBy(r => r));
        Assert.Equal("一大波僵尸正在接近！", Banner());
        Assert.True(flag.localPosition.y > 20);
        Assert.True(ui.关卡进度条_僵尸头.localPosition.x < 130);

        // 3.1 s later the final-wave banner replaces the huge-wave one.
        Engine.Run(3.1f);
        Assert.Equal("最后一波！", Banner());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void 刷怪器_without_points_removes_itself_and_without_waves_or_bar_stays_quiet()
    {
        var sp = Level(out var ui);
        // With no spawn points the spawner destroys itself within two steps, and Unity's null
        // comparison then reports it as null.
        sp.位置_刷怪点配置.Clear();
        Engine.Step(2);
        Assert.True(sp == null);

        sp = Level(out ui);
        // A wave cap of 0 means no wave starts and no flag is placed.
        sp.波数_上限 = 0;
        Engine.Run(2f);
        Assert.Equal(0, sp.波数);
        Assert.Equal(0, ui.关卡进度条_UI.GetChild(0).childCount);

        sp = Level(out ui);
        // With no progress bar and no huge wave, wave 1 still spawns its 2 zombies without raising
        // errors.
        ui.关卡进度条_UI = null;
        sp.时间点_一大波攻势[2] = false;
        Engine.Run(1.5f);
        Assert.Equal(2, Manager_游戏管理器.GetManager.Obj总单位集.Count);
        Assert.Empty(Engine.Errors);

        // With no spawn times a type spawns at once, one a frame.
        sp = Level(out ui);
        sp.刷怪时间_敌人1.Clear();
        Engine.Run(1.2f);
        Assert.Equal(2, Manager_游戏管理器.GetManager.Obj总单位集.Count);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void 昼夜控制_fades_to_night_and_lights_follow_the_factor()
    {
        var gm = Scene.New();
        gm.游戏属性_游戏速度 = 1;
        // The clock starts at 30 with speed 1; after 10 s the day background has faded to 0.8, the
        // light is at 0.85 and the lamp at 0.36, yet it is still day.
        var dn = DayNight(30, 1);
        var lamp = Lamp();
        Engine.Run(10f);
        Assert.Equal(0.8f, dn.白天背景.color.a, 2);
        Assert.Equal(0.85f, dn.灯光.intensity, 2);
        Assert.Equal(0.36f, lamp.Data_Light.intensity, 2);
        Assert.True(gm.游戏属性_白天);

        // At about 61 the fade is complete: the backgrounds swap fully, the light is at 0.25, the
        // factor is 0.5 and the lamp reaches 1.
        Engine.Run(21f);
        Assert.Equal(0f, dn.白天背景.color.a);
        Assert.Equal(1f, dn.黑夜背景.color.a);
        Assert.Equal(0.25f, dn.灯光.intensity, 3);
        Assert.Equal(0.5f, gm.游戏属性_光照系数, 3);
        Assert.Equal(1f, lamp.Data_Light.intensity, 3);
        Assert.False(gm.游戏属性_白天);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void 灯光_without_a_game_manager_uses_the_fixed_factor()
    {
        // With no game manager the lamp falls back to a fixed factor, giving 0.5 for 光照 2.
        Engine.Reset();
        var lamp = Lamp();
        Engine.Step();
        Assert.Equal(0.5f, lamp.Data_Light.intensity, 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void 割草机_starts_on_an_enemy_and_kills_what_it_runs_over_in_its_row()
    {
        Scene.Battle();
        var zombie = Zombie();
        var mower = Mower(-6, 2);
        // The first zombie overlaps the mower at x -6, which starts it; that zombie dies within
        // two steps.
        var first = Scene.Place(zombie, -5.5f, 2);
        var second = Scene.Place(zombie, -2, 2);
        var other = Scene.Place(zombie, -2, 0.5f);
        Engine.Step(2);
        Assert.True(mower.状态_启动);
        Assert.Equal(0f, first.抗性_生命值);
        Assert.Equal(-1f, first.移动_当前方向);

        Engine.Run(1.5f);
        Assert.Equal("walk", mower.动画_播放动画);
        // Running along its row, the mower passes x -2 and kills the second zombie there, while
        // the one in the row at y 0.5 keeps its 100 health.
        Assert.True(mower.transform.position.x > -2);
        Assert.Equal(0f, second.抗性_生命值);
        Assert.Equal(100f, other.抗性_生命值);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void 割草机_stays_for_friends_bosses_the_dead_and_non_units()
    {
        Scene.Battle();
        var mower = Mower(-6, 2);
        // A friendly unit, a boss, a dead enemy and a bare box without a unit component all
        // overlap the mower, and none of them starts it.
        Unit(1, -5.5f, 2);
        Unit(2, -5.5f, 2).判断_标签_Boss = true;
        Unit(2, -5.5f, 2).抗性_生命值 = 0;
        Scene.Box("豌豆", new Vector3(-6, 2, 0), false);
        Engine.Step(5);
        Assert.False(mower.状态_启动);
        Assert.Equal(-6f, mower.transform.position.x);
        Assert.Empty(Engine.Errors);
    }

    // A unit prefab with 100 health and 40 armour, its health bar as a child.
    static Data_生命值条 BarUnit(bool images)
    {
        // A 100-health unit with 40 armour, carrying its bar as a child; the bar's 伤害过渡 images
        // ease toward the 生命值条 and 防具 fills.
        Data_生命值条 bar;
        using (Engine.Prefab())
        {
            var unit = Add<Data_单位主属性>("单位");
            unit.抗性_防具_生命值 = unit.抗性_防具_生命值上限 = 40;
            bar = Add<Data_生命值条>("生命值条", unit.transform);
            bar.Data_主属性 = unit;
            Transform ui = bar.UI_生命值 = Add<Transform>("UI_生命值", bar.transform);
            // Reflection gives every public Image field of Data_生命值条 its own child named after the
            // field; with images false those fields stay unset, which the second health-bar test
            // relies on.
            if (images)
                foreach (var f in typeof(Data_生命值条).GetFields().Where(f => f.FieldType == typeof(Image)))
                    f.SetValue(bar, Add<Image>(f.Name, ui));
        }
        // Scene.Place returns the unit copy, so the live bar is fetched from its children.
        return Scene.Place(bar.Data_主属性, 0, 2).GetComponentInChildren<Data_生命值条>();
    }

    [Fact]
    public void 生命值条_shows_while_hurt_eases_to_health_and_armour_and_flips()
    {
        Scene.Battle();
        var bar = BarUnit(true);
        Engine.Step(2);
        // An unhurt unit keeps its bar hidden.
        Assert.False(bar.UI_生命值.gameObject.activeSelf);

        // It shows a frame after the hit, once its shown values ease down.
        Hit(bar.Data_主属性, 20);
        Engine.Step(2);
        Assert.True(bar.UI_生命值.gameObject.activeSelf);
        // 20 damage on 40 armour leaves 20/40 = 0.5, while the transition image still lags above
        // 0.9.
        Assert.Equal(0.5f, bar.UI_防具_生命值.fillAmount, 3);
        Assert.True(bar.UI_防具_伤害过渡.fillAmount > 0.9f);

        Hit(bar.Data_主属性, 40);
        Engine.Step();
        // The next 40 damage empties the remaining 20 armour and takes 20 from health, giving
        // 80/100 = 0.8.
        Assert.Equal(0.8f, bar.UI_生命值条_生命值.fillAmount, 3);
        Assert.True(bar.UI_生命值条_伤害过渡.fillAmount > 0.95f);
        Engine.Run(3f);
        // After 3 s the transitions have caught up with the fills.
        Assert.Equal(0.8f, bar.UI_生命值条_伤害过渡.fillAmount, 3);
        Assert.Equal(0f, bar.UI_防具_伤害过渡.fillAmount, 3);

        bar.Data_主属性.移动_当前方向 = -1;
        Engine.Step();
        // Facing left mirrors the bar with an x scale of -1.
        Assert.Equal(-1f, bar.UI_生命值.localScale.x);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void 生命值条_without_its_images_still_shows_and_flips()
    {
        Scene.Battle();
        var bar = BarUnit(false);
        Engine.Step();
        Hit(bar.Data_主属性, 50);
        bar.Data_主属性.移动_当前方向 = -1;
        Engine.Step(2);
        Assert.True(bar.UI_生命值.gameObject.activeSelf);
        Assert.Equal(-1f, bar.UI_生命值.localScale.x);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void 瞄准器_follows_the_mouse_and_snaps_to_the_cell_below()
    {
        Scene.Battle();
        Data_瞄准器 aim;
        using (Engine.Prefab()) Prefabs.Fill(aim = Add<Data_瞄准器>("瞄准器"));
        aim = Scene.Place(aim, 0, 0);
        Scene.Box("格子", new Vector3(1, 2, 0), true).tag = "地图格子";
        // h is half the camera's height in world units and w is half its width, scaled by the
        // screen's aspect ratio.
        float h = Camera.main.orthographicSize, w = h * Screen.width / Screen.height;
        // Maps a world point to screen pixels, assuming the camera looks at the origin: x = 1.2
        // becomes ((1.2 / w + 1) / 2) of the screen width.
        System.Action<float, float> mouse = (x, y) => Input.mousePosition =
            new Vector3((x / w + 1) / 2 * Screen.width, (y / h + 1) / 2 * Screen.height, 0);

        mouse(1.2f, 2.3f);
        Engine.Step();
        // The free cursor follows the mouse exactly, while the cell cursor snaps to the centre of
        // the tagged cell at (1, 2).
        Near(new Vector3(1.2f, 2.3f, 0), aim.图像_瞄准器.transform.position);
        Assert.True(aim.图像_格子瞄准器.enabled);
        Near(new Vector3(1, 2, 0), aim.图像_格子瞄准器.transform.position);

        mouse(2.5f, 0.5f);
        Engine.Step();
        Assert.True(aim.图像_格子瞄准器.enabled);
        mouse(-3, -2);
        Engine.Step();
        // Far from any cell, the cell cursor is switched off.
        Assert.False(aim.图像_格子瞄准器.enabled);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void 文字翻译_shows_English_only_when_set()
    {
        // Runs with the English setting on and then off, starting a fresh scene each time.
        foreach (int english in new[] { 1, 0 })
        {
            Scene.New();
            PlayerPrefs.SetInt("设置_英语", english);
            var text = Add<Text>("文字");
            text.text = "开始";
            text.gameObject.AddComponent<Data_文字翻译>().翻译En = "Start";
            Engine.Step();
            Assert.Equal(english == 1 ? "Start" : "开始", text.text);
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void 卡牌框图像_picks_the_frame_by_card_type()
    {
        Scene.New();
        var image = Add<Image>("卡牌框");
        // 初始, 植物 and 割草机 share frame 10, while 升级, 技能 and 装备 each have their own frame.
        foreach (var (type, index) in new[] { (卡牌框类型.初始, 10), (卡牌框类型.植物, 10), (卡牌框类型.升级, 11),
            (卡牌框类型.技能, 12), (卡牌框类型.装备, 13), (卡牌框类型.割草机, 10) })
        {
            卡牌框图像.输出_图片(type, image);
            Assert.Equal($"卡牌框_{index}", image.sprite.name);
        }
    }

    [Fact]
    public void spine部件追踪_keeps_its_object_on_the_bone()
    {
        Scene.Battle();
        Data_spine部件追踪 prop;
        using (Engine.Prefab())
        {
            var unit = Add<Data_单位主属性>("单位");
            prop = Add<Data_spine部件追踪>("部件", unit.transform);
            prop.Data_Ske = Add<SkeletonAnimation>("图像", unit.transform);
            prop.Data_Ske.skeletonDataAsset = "Data_spine部件追踪";
            prop.名字 = "部件";
            (prop.偏移x, prop.偏移y, prop.偏移旋转) = (0.1f, 0.2f, 10);
        }
        var live = Scene.Place(prop.transform.parent.GetComponent<Data_单位主属性>(), 3, 2);
        // The unit's height raises the tracked part along with the bone.
        live.判断_高度 = 0.5f;
        prop = live.GetComponentInChildren<Data_spine部件追踪>();
        // Unit at (3, 2): x = 3 + 0.5 + 0.1 = 3.6 and y = 2 + 1.2 + 0.2 + 0.5 = 3.9, with an angle
        // of 30 + 10 = 40°.
        Engine.Step();
        // Bone "部件" sits at (0.5, 1.2) turned 30°, plus the offsets and the unit's height.
        Near(new Vector3(3.6f, 3.9f, 0), prop.transform.position);
        Near(Quaternion.Euler(0, 0, 40) * Vector3.up, prop.transform.up);

        live.移动_当前方向 = -1;
        live.transform.position = new Vector3(1, 0.5f, 0);
        Engine.Step();
        // Facing left at (1, 0.5), the bone's x mirrors but the 0.1 offset keeps its sign: 1 - 0.5
        // + 0.1 = 0.6, y = 0.5 + 1.2 + 0.2 + 0.5 = 2.4, and the angle turns to -40°.
        Near(new Vector3(0.6f, 2.4f, 0), prop.transform.position);
        Near(Quaternion.Euler(0, 0, -40) * Vector3.up, prop.transform.up);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void 动画结束_removes_the_effect_when_its_animation_ends()
    {
        Scene.New();
        GameObject e1, e2;
        using (Engine.Prefab())
        {
            e1 = Add<Data_动画控制>("闪电").gameObject;
            e2 = Add<Data_动画结束销毁>("爆炸").gameObject;
        }
        e1 = Object.Instantiate(e1);
        e2 = Object.Instantiate(e2);
        Engine.Step();
        // An animation event at the clip's end calls the method by name, as SendMessage does.
        e1.SendMessage("动画结束");
        e2.SendMessage("动画结束");
        // The extra step is needed because Unity destroys objects at the end of the frame.
        Engine.Step();
        Assert.True(e1 == null && e2 == null);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Builds a marker template with a "图像" sprite child, instantiates it and links it to the unit
    /// through its public Data_主属性 field; a T without that field makes SetValue throw.
    /// </summary>
    static T Marker<T>(Data_单位主属性 unit) where T : MonoBehaviour
    {
        T template;
        using (Engine.Prefab()) Add<SpriteRenderer>("图像", (template = Add<T>(typeof(T).Name)).transform);
        T marker = Object.Instantiate(template);
        typeof(T).GetField("Data_主属性").SetValue(marker, unit);
        return marker;
    }

    [Fact]
    public void Buff_markers_follow_their_unit_while_the_status_lasts()
    {
        Scene.Battle();
        var a = Unit(1, 0, 2);
        var b = Unit(1, 0, 0.5f);
        // a holds 水壶 for 1 s and 绿化带 for 2 s; b holds 水壶 for 5 s but is destroyed below.
        输出.输出_状态(a, "水壶", 1f);
        输出.输出_状态(a, "绿化带", 2f);
        输出.输出_状态(b, "水壶", 5f);
        var can = Marker<Buff_水壶效果>(a);
        var belt = Marker<Buff_绿化带效果>(a);
        var gone = Marker<Buff_水壶效果>(b);
        a.transform.position = new Vector3(2, 2, 0);
        Engine.Step();
        Near(new Vector3(2, 2, 0), can.transform.position);
        Near(new Vector3(2, 2, 0), belt.transform.position);

        Object.Destroy(b.gameObject);
        Engine.Run(1.1f);
        // Both 水壶 markers are gone: one because its status ran out, the other because its unit was
        // destroyed.
        Assert.True(can == null && gone == null);
        Assert.True(belt != null);
        Engine.Run(1f);
        Assert.True(belt == null);
        Assert.Empty(Engine.Errors);
    }
}
