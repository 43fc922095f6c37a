/*
 * Drives one unit each frame. Update runs the health, state, animation and sorting steps in that
 * order, all on the shared Data_主属性 record, which holds the unit's numbers and its requested and
 * playing animation names. Health falling past 80%, 50% and 0% of the span above the corpse value
 * switches Spine overlay tracks and spawns parts or death effects. The state step sets facing,
 * advances the attack timer, runs a state machine keyed by animation name and, when following,
 * seeks a unit to trail. A staggered InvokeRepeating timer picks targets, Spine events fire
 * bullets and end animations, and 事件响应_伤害 turns accumulated force into staggers.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class AI_不良小鬼 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    /// <summary>
    /// The unit trailed while 状态_跟随 is set; null means none. The walk case fills it in and clears
    /// it once this unit is within 1 unit of it.
    /// </summary>
    public Data_单位主属性 Data_跟随目标;

    [Header("状态")]
    public bool 状态_跟随; //决定无目标时移动朝向

    [Header("物体")]
    public GameObject 物体_断肢_胳膊;
    public GameObject 物体_断肢_头部;
    public GameObject 物体_断肢_帽子;
    public GameObject 物体_灰烬死亡;
    public GameObject 物体_电击死亡;
    public GameObject 物体_子弹;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public List<AudioClip> 音效_电击死亡 = new List<AudioClip>();
    private void Start()
    {
        Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
        //添加定时任务
        if (管理器 != null)
        {
            // The first delay comes from the manager's shared time point, which advances by one
            // frame's deltaTime per unit started and wraps to 0 past its limit. Units spawned
            // together therefore scan on offset schedules, e.g. 0, 0.02 and 0.04 s at deltaTime
            // 0.02.
            InvokeRepeating("更新_目标集判断", 管理器.检测单位_时间点, 管理器.检测单位_时间间隔);
            管理器.检测单位_时间点 += Time.deltaTime; //时间平摊
            if (管理器.检测单位_时间点 > 管理器.检测单位_时间上限)
            {
                管理器.检测单位_时间点 = 0;
            }
        }
        //骨骼初始化
        Data_主属性.动画_当前动画 = "idle";
        // Routes skeleton events such as ATTACK and DEATH_END to 响应_事件响应.
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;

        //强制运行
        Update();

        // Set only after the forced run, so later threshold crossings spawn parts.
        Data_主属性.状态_初始化 = true;

    }
    void Update()
    {
        //状态更新_生命值
        更新_生命值更新();
        //状态更新_状态
        更新_状态更新();
        //状态更新_动画
        更新_动画更新();
        //层更新
        更新_层更新();
    }
    /// <summary>
    /// Health stages can only advance 0→1→2→3 and are tested in sequence within one call, so a
    /// large drop can pass several stages in a single frame.
    /// </summary>
    public void 更新_生命值更新()
    {
        //伤害
        if (Data_主属性.抗性_累计力度 > 0) Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0f, Time.deltaTime / 3f  * Manager_游戏管理器.GetManager.游戏属性_游戏速度);

        //生命值
        if (
            Data_主属性.抗性_生命值_状态 == 0 &&
            Data_主属性.抗性_生命值 <= (Data_主属性.抗性_生命值_上限 - Data_主属性.抗性_生命值_尸体) * 0.80f + Data_主属性.抗性_生命值_尸体)
        {
            // The stage-1 threshold is 80% of the span above the corpse value: maximum 100 and
            // corpse 20 give 20 + 80 × 0.8 = 84.
            Data_主属性.抗性_生命值_状态 = 1;
            // Overlay clips go on tracks 1 and 2 so they play alongside the main animation, which
            // uses track 0.
            Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "mzhp2", true);
            if (Data_主属性.状态_初始化) //切换同时切换在差异生命初始化后 避免差异生命初始化覆盖该order的层级
            {
                //音效
                输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);
                //断肢
                Data_断肢主属性 断肢 = Instantiate(物体_断肢_帽子, transform.position, Quaternion.identity).GetComponent<Data_断肢主属性>();
                // The part is placed at body height plus 0.8 of 身高, and its x scale carries the
                // facing sign, so it is mirrored with the body.
                断肢.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + Data_主属性.判断_身高 * 0.8f);
                断肢.Y落点 = transform.position.y;
                断肢.尺寸 = Data_主属性.属性_尺寸;
                断肢.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * 断肢.尺寸, 断肢.尺寸, 断肢.尺寸);
            }
        }
        if (
            Data_主属性.抗性_生命值_状态 == 1 &&
            Data_主属性.抗性_生命值 <= (Data_主属性.抗性_生命值_上限 - Data_主属性.抗性_生命值_尸体) * 0.50f + Data_主属性.抗性_生命值_尸体)
        {
            // Stage 2 starts at 50% of the span: maximum 100 and corpse 20 give 60.
            Data_主属性.抗性_生命值_状态 = 2;
            Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp1", true);
            if (Data_主属性.状态_初始化) //切换同时切换在差异生命初始化后 避免差异生命初始化覆盖该order的层级
            {
                //音效
                输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);
                //断肢
                Data_断肢主属性 断肢 = Instantiate(物体_断肢_胳膊, transform.position, Quaternion.identity).GetComponent<Data_断肢主属性>();
                断肢.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + Data_主属性.判断_身高 * 0.25f);
                断肢.Y落点 = transform.position.y;
                断肢.尺寸 = Data_主属性.属性_尺寸;
                断肢.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * 断肢.尺寸, 断肢.尺寸, 断肢.尺寸);
                // The arm takes the launch velocity stored by the latest hit; the hat dropped at
                // stage 1 gets none.
                断肢.X速度 = Data_主属性.部件_击飞X;
                断肢.Y速度 = Data_主属性.部件_击飞Y;
            }
        }
        if (
            Data_主属性.抗性_生命值_状态 == 2 &&
            Data_主属性.抗性_生命值 <= (Data_主属性.抗性_生命值_上限 - Data_主属性.抗性_生命值_尸体) * 0.00f + Data_主属性.抗性_生命值_尸体)
        {
            // The factor 0.00 makes stage 3 start when health reaches the corpse value itself.
            Data_主属性.抗性_生命值_状态 = 3;
            Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp2", true);
            // With armor health at 0, 事件响应_伤害 stops adding armor force to the stagger thresholds.
            Data_主属性.抗性_防具_生命值 = 0;
            // Electric death is checked before ash death. Both flags are cleared at the end of
            // every call, so a flag counts only if it was set since the previous call.
            if (Data_主属性.抗性_电击死亡)
            {
                输出.输出_音效(音效_电击死亡[UnityEngine.Random.Range(0, 音效_电击死亡.Count)]);
                //尸体
                GameObject 当前尸体 = Instantiate(
                    物体_电击死亡,
                    transform.position + new Vector3(0, Data_主属性.判断_高度, 0),
                    Quaternion.identity);
                当前尸体.transform.localScale = new Vector3(
                    Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸,
                    Data_主属性.属性_尺寸,
                    Data_主属性.属性_尺寸);
                // The effect spawns at body height and is given the ground Y to land on.
                当前尸体.GetComponent<Data_灰烬动画主属性>().属性_落地Y = transform.position.y;
                // Unity performs Destroy at the end of the frame, so the remaining steps of this
                // Update still run.
                Destroy(gameObject);
            }
            else if (Data_主属性.抗性_灰烬死亡)
            {
                //尸体
                GameObject 当前尸体 = Instantiate(
                    物体_灰烬死亡,
                    transform.position + new Vector3(0, Data_主属性.判断_高度, 0),
                    Quaternion.identity);
                当前尸体.transform.localScale = new Vector3(
                    Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸,
                    Data_主属性.属性_尺寸,
                    Data_主属性.属性_尺寸);
                当前尸体.GetComponent<Data_灰烬动画主属性>().属性_落地Y = transform.position.y;
                Destroy(gameObject);
            }
            else if (Data_主属性.状态_初始化)
            {
                //初始化
                输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);
                // When neither death flag is set, only a unit that is already initialized drops
                // its head.
                Data_断肢主属性 断肢 = Instantiate(物体_断肢_头部, transform.position, Quaternion.identity).GetComponent<Data_断肢主属性>();
                断肢.图像.localPosition = new Vector2(0, Data_主属性.判断_高度 + Data_主属性.判断_身高 * 0.50f);
                断肢.Y落点 = transform.position.y;
                断肢.尺寸 = Data_主属性.属性_尺寸;
                断肢.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * 断肢.尺寸, 断肢.尺寸, 断肢.尺寸);
                断肢.X速度 = Data_主属性.部件_击飞X;
                断肢.Y速度 = Data_主属性.部件_击飞Y;
            }
        }

        //生命值判断
        if (Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值_尸体)
        {
            // At or below the corpse value, health drains by a quarter of that value per second at
            // speed 1. With corpse 20 this is 5 per second, so health goes from 20 to 0 in 4 s.
            Data_主属性.抗性_生命值 -= Data_主属性.抗性_生命值_尸体 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 0.25f;
        }
        if (Data_主属性.抗性_生命值 <= 0)
        {
            // The death request is repeated every frame once health reaches 0, and the death case
            // does nothing, so the unit stays in death until DEATH_END destroys it.
            Data_主属性.动画_当前动画 = "death";
        }

        //部件更新
        Data_主属性.抗性_电击死亡 = false;
        Data_主属性.抗性_灰烬死亡 = false;
        Data_主属性.部件_击飞X = 0;
        Data_主属性.部件_击飞Y = 0;
    }
    /// <summary>
    /// Changes facing only in walk or idle, so attacks and hit reactions keep the direction they
    /// started with.
    /// </summary>
    public void 更新_状态更新()
    {
        //方向状况确认
        if (Data_跟随目标 == null)
        {
            if (状态_跟随)
            {
                if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle")
                Data_主属性.移动_当前方向 = -Data_主属性.移动_前进方向;
            }
            else
            {
                if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle")
                    Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
            }
        }
        else
        {
            // A living trailed unit makes this unit face 前进方向. A dead one makes it face the
            // opposite way, as it does when following with no unit to trail.
            if (Data_跟随目标.抗性_生命值 <= Data_跟随目标.抗性_生命值_尸体)
            {
                if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle")
                    Data_主属性.移动_当前方向 = -Data_主属性.移动_前进方向;
            }
            else
            {
                if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle")
                    Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
            }
        }
        //设置 攻击&目标 计时
        if (Data_主属性.状态_晕厥 <= 0 && Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The timer advances with the animation multipliers and game speed. It stops while
            // stunned and once it reaches the cap.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }
        //常规检测
        if (Data_主属性.判断_当前目标 != null)
        {
            // The current target is dropped once it fails the check, for example by dying, leaving
            // range, falling behind or changing row.
            if (判断_目标判断(Data_主属性.判断_当前目标) == false) { Data_主属性.判断_当前目标 = null; }
        }
        //受击打断
        if (Data_主属性.状态_晕厥 > 0)
        {
            // Stun forces yj unless death, hit or bhit is playing. Once stun ends, a unit still in
            // yj returns to idle.
            if (Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit")
            {
                Data_主属性.动画_当前动画 = "yj";
            }
        }
        else if (Data_主属性.动画_当前动画 == "yj")
        {
            Data_主属性.动画_当前动画 = "idle";
        }

        //移动速度置0
        Data_主属性.移动_当前速度 = 0;
        //状态检测 判断 动作
        switch (Data_主属性.动画_当前动画)
        {
            case "idle":
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (!Data_主属性.状态_无法攻击 && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
                    {
                        // Clearing 动画_播放动画 makes the next 更新_动画更新 call SetAnimation even when the
                        // name is unchanged.
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "attack";
                        // The timer restarts at a random value in [-0.1, 0.1), which spreads out
                        // units that attacked together.
                        Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f, 0.1f);
                        break;
                    }
                }
                else
                {
                    // Without a target, idle turns to walk whenever movement is allowed, whatever
                    // the value of 状态_跟随.
                    if (状态_跟随)
                    {
                        if (!Data_主属性.状态_无法移动)
                        {
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "walk";
                        }
                        break;
                    }
                    else
                    {
                        if (!Data_主属性.状态_无法移动)
                        {
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "walk";
                        }
                        break;
                    }
                }
                break;
            case "walk":
                // Blocked movement drops walk to idle before any search or movement happens.
                if (Data_主属性.状态_无法移动)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }
                else
                {
                    if (状态_跟随)
                    {
                        if (Data_跟随目标 == null)
                        {
                            // Neutral-row units never search for a unit to trail.
                            if (Data_主属性.判断_行 != 单位_行.中立)
                            {
                                // Takes the first unit in this row's manager list that passes the
                                // trail check, not the nearest one, and turns to face 前进方向.
                                List<Data_单位主属性> 目标集合 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
                                for (int 循环 = 0; 循环 < 目标集合.Count; 循环++)
                                {
                                    if (目标集合[循环] != null)
                                    {
                                        if (判断_目标判断_混混僵尸(目标集合[循环]))
                                        {
                                            Data_跟随目标 = 目标集合[循环];
                                            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
                                            break;
                                        }
                                    }
                                }

                            }
                        }
                        else
                        {
                            // A new unit to trail is sought once the current one falls to the
                            // corpse value.
                            if (Data_跟随目标.抗性_生命值 <= Data_跟随目标.抗性_生命值_尸体 && Data_主属性.判断_行 != 单位_行.中立)
                            {
                                List<Data_单位主属性> 目标集合 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
                                for (int 循环 = 0; 循环 < 目标集合.Count; 循环++)
                                {
                                    if (目标集合[循环] != null)
                                    {
                                        if (判断_目标判断_混混僵尸(目标集合[循环]))
                                        {
                                            Data_跟随目标 = 目标集合[循环];
                                            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
                                            break;
                                        }


                                    }
                                }
                            }
                        }
                    }

                    // With a target and the attack ready, walk drops to idle, and idle starts the
                    // attack next frame. Otherwise a following unit keeps walking, while other
                    // units wait in idle.
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        if (!Data_主属性.状态_无法攻击)
                        {
                            if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
                            {
                                Data_主属性.动画_播放动画 = "";
                                Data_主属性.动画_当前动画 = "idle";
                            }
                            else
                            {
                                //范围判断
                                if (状态_跟随)
                                {
                                    // Spacing while facing right, with the trailed unit at x = 10:
                                    // at 8.5 the factor becomes 0 and the unit stops; at 9.5 the
                                    // trailed unit is released and the unit keeps full speed.
                                    float 系数 = 1;
                                    if (状态_跟随 && Data_跟随目标 != null && Data_跟随目标.抗性_生命值 > Data_跟随目标.抗性_生命值_尸体)
                                    {
                                        if (Data_主属性.移动_当前方向 > 0)
                                        {
                                            if (transform.position.x >= Data_跟随目标.transform.position.x - 3f)
                                            {
                                                if (transform.position.x > Data_跟随目标.transform.position.x - 1f)
                                                { Data_跟随目标 = null; }
                                                else { 系数 = 0; }
                                            }
                                        }
                                        else
                                        {
                                            if (transform.position.x <= Data_跟随目标.transform.position.x + 3f)
                                            {
                                                if (transform.position.x < Data_跟随目标.transform.position.x + 1f)
                                                { Data_跟随目标 = null; }
                                                else { 系数 = 0; }
                                            }
                                        }
                                    }


                                    // Speed is base speed × size × both animation multipliers ×
                                    // factor. The move is along world x, signed by facing.
                                    Data_主属性.移动_当前速度 = Data_主属性.移动_移动速度 * Data_主属性.属性_尺寸 * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * 系数;
                                    transform.Translate(new Vector3(Data_主属性.移动_当前方向, 0, 0) * Data_主属性.移动_当前速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);
                                }
                                else
                                {
                                    Data_主属性.动画_播放动画 = "";
                                    Data_主属性.动画_当前动画 = "idle";
                                }
                            }
                        }
                        else
                        {
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "idle";
                        }
                    }
                    else
                    {
                        // This applies the same 1–3 unit spacing as the branch with a target.
                        float 系数 = 1;
                        if (状态_跟随 && Data_跟随目标 != null && Data_跟随目标.抗性_生命值 > Data_跟随目标.抗性_生命值_尸体)
                        {
                            if (Data_主属性.移动_当前方向 > 0)
                            {
                                if (transform.position.x > Data_跟随目标.transform.position.x - 3f)
                                {
                                    if (transform.position.x > Data_跟随目标.transform.position.x - 1f)
                                    { Data_跟随目标 = null; }
                                    else { 系数 = 0; }
                                }
                            }
                            else
                            {
                                if (transform.position.x < Data_跟随目标.transform.position.x + 3f)
                                {
                                    if (transform.position.x < Data_跟随目标.transform.position.x + 1f)
                                    { Data_跟随目标 = null; }
                                    else { 系数 = 0; }
                                }
                            }
                        }


                        Data_主属性.移动_当前速度 = Data_主属性.移动_移动速度 * Data_主属性.属性_尺寸 * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * 系数;
                        transform.Translate(new Vector3(Data_主属性.移动_当前方向, 0, 0) * Data_主属性.移动_当前速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);
                    }

                }
                break;
            case "attack":
                // Attack ends early only when attacking becomes blocked; otherwise the ATTACK_END
                // event returns the unit to idle.
                if (Data_主属性.状态_无法攻击)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }
                break;
            case "death":
                break;
        }
    }
    /// <summary>
    /// Mirrors facing through the x scale. It lifts the skeleton by 判断_高度 divided by this object's
    /// y scale: height 1 at scale 2 gives a local offset of 0.5.
    /// </summary>
    public void 更新_动画更新()
    {
        //方向修改
        Data_主属性.transform.localScale = new Vector3(
            Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸,
            Data_主属性.属性_尺寸,
            Data_主属性.属性_尺寸);

        //高度修正
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / gameObject.transform.localScale.y);

        //动画更新
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;

            // The clip name is the state plus an index. Walk picks walk0 to walk2, because the
            // upper bound of the integer Range is exclusive. Every other state uses index 0, as in
            // idle0 or attack0.
            int 序号 = 0;
            switch (Data_主属性.动画_播放动画)
            {
                case "walk":
                    序号 = UnityEngine.Random.Range(0, 3);
                    break;
                case "attack":
                    序号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "death":
                    序号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "bhit":
                    序号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "hit":
                    序号 = UnityEngine.Random.Range(0, 1);
                    break;
            }

            // idle, walk and yj loop; every other state plays once and relies on an end event to
            // leave it.
            bool 循环 = false;
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "walk" || Data_主属性.动画_播放动画 == "yj")
            {
                循环 = true;
            }

            TrackEntry 动画轨道 = Data_主属性.Data_Ske.AnimationState.SetAnimation(
                0,
                Data_主属性.动画_播放动画 + 序号.ToString(),
                循环);
            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj")
            {
                // The short 0.05 s mix makes hit reactions and stun show almost at once.
                动画轨道.MixDuration = 0.05f;
            }
        }
        // TimeScale is recomputed every frame with a fresh random factor from 0.8 to 1.2. Attack
        // uses the attack multiplier; every other state uses the move multiplier.
        switch (Data_主属性.动画_播放动画)
        {
            case "idle":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "walk":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "bhit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "hit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "yj":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "death":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "attack":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
        }
    }
    public void 更新_层更新()
    {
        //层级更新
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(gameObject.transform.position.y * -100);
    }
    /// <summary>
    /// Runs on the staggered timer and searches only when the attack is ready and the row is not
    /// neutral. It takes the first passing unit in list order, replacing any current target.
    /// </summary>
    public void 更新_目标集判断()
    {
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.判断_行 != 单位_行.中立)
        {
            List<Data_单位主属性> 目标集合 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            for (int 循环 = 0; 循环 < 目标集合.Count; 循环++)
            {
                if (目标集合[循环] != null)
                {
                    if (判断_目标判断(目标集合[循环]))
                    {
                        Data_主属性.判断_当前目标 = 目标集合[循环];
                        break;
                    }
                }
            }
        }
    }
    bool 判断_目标判断(Data_单位主属性 data)
    {
        //获取数据
        //状态检测
        if (data.抗性_生命值 <= 0) return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;

        // Any one of the three no-detection flags excludes the unit.
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_远程) return false;
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮) return false;

        // The target must lie on the faced side; an equal x passes in either direction.
        if (Data_主属性.移动_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x) return false;
        }
        else
        {
            if (data.transform.position.x > transform.position.x) return false;
        }

        //范围判断
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸) return false;

        //行为
        if (data.判断_行 != Data_主属性.判断_行) return false;

        return true;
    }
    /// <summary>
    /// Accepts only a living same-camp unit whose name matches the literal exactly. Relative to
    /// current facing, the unit must lie at least 3 units behind this one: when facing right, own x
    /// must be at least its x + 3. Unlike 判断_目标判断, the ranged no-detection flag does not exclude it
    /// here.
    /// </summary>
    bool 判断_目标判断_混混僵尸(Data_单位主属性 data)
    {
        //获取数据
        //状态检测
        if (data.抗性_生命值 <= data.抗性_生命值_尸体) return false;
        if (Data_主属性.判断_阵营 != data.判断_阵营) return false;
        if (data.属性_名字 != "混混僵尸") return false;

        if (data.无法检测_真实 || data.无法检测_隐形) return false;
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮) return false;

        if (Data_主属性.移动_当前方向 > 0)
        {
            if (transform.position.x < data.transform.position.x + 3f) return false;
        }
        else
        {
            if (transform.position.x > data.transform.position.x - 3f) return false;
        }

        //行为
        if (data.判断_行 != Data_主属性.判断_行) return false;

        return true;
    }
    void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        // Dispatches on the event's string payload; unknown strings are ignored.
        switch (E.String)
        {
            case "DEATH_END":
                Destroy(gameObject);
                break;
            case "DEATH_SOUND":
                输出.输出_音效(音效_倒地[UnityEngine.Random.Range(0, 音效_倒地.Count)]);
                break;
            case "HIT_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "ATTACK_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "ATTACK":
                // A unit at or below the corpse value fires nothing, even if the attack clip is
                // still playing.
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                    // The bullet spawns 0.5 × size ahead of the unit in its facing direction.
                    Data_子弹主属性 当前子弹 = Instantiate(
                        物体_子弹,
                        transform.position + new Vector3(Data_主属性.移动_当前方向 * 0.5f * Data_主属性.属性_尺寸, 0, 0),
                        Quaternion.identity).GetComponent<Data_子弹主属性>();

                    当前子弹.判断_阵营 = Data_主属性.判断_阵营; //这个方法在下面输出.输出_阵营 && 输出.输出_阵营_子弹 里获得了阵营数据


                    当前子弹.判断_主人 = Data_主属性;
                    // The camp field is written first, then passed to 输出.输出_阵营_子弹.
                    输出.输出_阵营_子弹(当前子弹, 当前子弹.判断_阵营);

                    // Damage is (base + added) × modifier: (10 + 2) × 1.5 gives 18.
                    当前子弹.攻击_伤害 =(Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害;


                    // One random factor from 0.75 to 1.25 scales both knockback and force, so the
                    // two vary together.
                    float 系数 = UnityEngine.Random.Range(0.75f, 1.25f);
                    当前子弹.攻击_击退 = Data_主属性.攻击_击退 * 系数;
                    当前子弹.攻击_力度 = Data_主属性.攻击_力度 * 系数;
                    当前子弹.攻击_破甲比例 = (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例;
                    当前子弹.攻击_防具穿透 = Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透;

                    
                    
                    当前子弹.判断_行 = Data_主属性.判断_行;

                    // The bullet gets 1 health, a 0.75 s lifetime and speed 16 along the facing
                    // direction.
                    当前子弹.抗性_生命值 = 1;
                    当前子弹.抗性_生命值_上限 = 1;
                    当前子弹.抗性_生命周期 = 0.75f;
                    当前子弹.移动_移动方向 = new Vector2(Data_主属性.移动_当前方向, 0);
                    当前子弹.移动_移动速度 = 16;
                    当前子弹.移动_前进方向 = Data_主属性.移动_当前方向;


                    // The collision box is refreshed only after the height and x fields are set,
                    // since it is computed from them.
                    当前子弹.判断_高度 = Data_主属性.判断_高度 + 1f * Data_主属性.属性_尺寸;
                    当前子弹.碰撞_碰撞箱上位置 = transform.position.x;
                    当前子弹.更新_碰撞箱更新();
                    当前子弹.transform.localScale = new Vector3(Data_主属性.移动_当前方向, 1, 1) * Data_主属性.属性_尺寸;
                }
                break;
        }
    }
    /// <summary>
    /// Expects index 1 to hold the source GameObject, indices 2 to 5 floats and indices 6 and 7 the
    /// two enums; an unboxing cast throws on any other type.
    /// </summary>
    public void 事件响应_伤害(object[] A)
    {
        GameObject 伤害来源 = (GameObject)A[1];
        float 伤害 = (float)A[2] ;
        float 力度 = (float)A[3] ;
        float 击退 = (float)A[4] ;
        float 移动方向_X = (float)A[5];
        伤害_属性类型 属性 = (伤害_属性类型)A[6];
        伤害_弹药类型 弹药 = (伤害_弹药类型)A[7];

        //力度化伤害
        float 防具力度 = 0;
        // Armor force raises the thresholds only while armor health is above 0.
        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            防具力度 = Data_主属性.抗性_防具_力度;
        }
        Data_主属性.抗性_累计力度 += 力度;
        // With force threshold 10 and armor 5, accumulated force above 30 triggers bhit with 4×
        // knockback, and above 15 triggers hit with 2× knockback. A living unit turns to face the
        // incoming hit.
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具力度) * 2)
        {
            输出.输出_击退(gameObject, 击退 * 4, 移动方向_X);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -移动方向_X;
            }//更新 转身

            // Resetting to 0 here keeps the hit check below from also firing on the same call.
            Data_主属性.抗性_累计力度 = 0;
        }
        // Hit is skipped while bhit is requested, so a stronger stagger is never downgraded by a
        // later hit.
        if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 防具力度 && Data_主属性.动画_当前动画 != "bhit")
        {
            输出.输出_击退(gameObject, 击退 * 2, 移动方向_X);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "hit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -移动方向_X;
            }//更新 转身

            Data_主属性.抗性_累计力度 = 0;
        }
    }
}
