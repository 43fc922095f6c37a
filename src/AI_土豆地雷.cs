/*
 * Drives a buried unit that charges while underground, surfaces, waits for an enemy in its row and
 * then explodes. Each frame, Update runs the health, state, animation and sort-order steps on the
 * shared Data_单位主属性, whose 动画_当前动画 string acts as the state machine. A target scan runs on a
 * staggered repeating timer. Spine events move the unit between states, and 爆炸 deals two tiers of
 * area damage before the object destroys itself.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class AI_土豆地雷 : MonoBehaviour
{
    #region 组件

    [Header("组件")]
    public Data_单位主属性 Data_主属性;

    #endregion

    #region 状态
    [Header("状态")]
    public bool 状态_出土状态;

    #endregion

    #region 物体
    [Header("物体")]
    public GameObject 物体_爆炸;

    #endregion

    #region 音效
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_出土 = new List<AudioClip>();
    #endregion

    #region 生命周期

    void Start()
    {
        var manager = Manager_游戏管理器.GetManager;
        if (manager != null)
        {
            // The first call is delayed by the manager's shared 检测单位_时间点. That value then advances
            // by this frame's deltaTime and wraps to 0 past 检测单位_时间上限, so units created one after
            // another start their repeating scans at different offsets.
            InvokeRepeating("更新_目标集判断", manager.检测单位_时间点, manager.检测单位_时间间隔);
            manager.检测单位_时间点 += Time.deltaTime;
            if (manager.检测单位_时间点 > manager.检测单位_时间上限)
            {
                manager.检测单位_时间点 = 0;
            }
        }

        // A unit that is not yet initialised, outside sandbox mode, starts with redy and reaches
        // idle through REDY_END; otherwise it starts in idle.
        if (Data_主属性.状态_初始化 == false && !Manager_UI管理器.GetManager.沙盒_沙盒模式)
        {
            Data_主属性.动画_当前动画 = "redy";
        }
        else
        {
            Data_主属性.动画_当前动画 = "idle";
        }

        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
        // Calling Update here applies the first clip, scale, height and sort order before the
        // first rendered frame; the flag is set only after that.
        Update();
        Data_主属性.状态_初始化 = true;

    }

    void Update()
    {
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
        更新_层更新();
    }

    #endregion

    #region 功能函数

    public void 更新_生命值更新()
    {
        if (Data_主属性.抗性_生命值 <= 0)
        {
            爆炸();
        }
    }

    public void 更新_状态更新()
    {
        float 状态_全局速度 = Manager_游戏管理器.GetManager.游戏属性_游戏速度;

        // 出现

        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }
        if (!状态_出土状态)
        {
            // While buried, the interval grows by frame time times the global-animation,
            // attack-animation and game-speed factors, up to 攻击_间隔上限. Once it is full, ct is
            // requested every frame until CT_END fires. With all factors at 1 and a limit of 15,
            // surfacing starts after about 15 seconds.
            if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
            {
                Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * 状态_全局速度;
            }
            if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
            {
                Data_主属性.动画_当前动画 = "ct";
            }
        }

        // 行为更新
        if (Data_主属性.判断_当前目标 != null)
        {
            // The stored target is checked again every frame, and one that no longer passes
            // 判断_目标判断 is dropped.
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }
            else
            {
                bool isnear = false;
                // isnear only requires that the target is at most 1 unit behind this unit along
                // its facing. Facing right, a target at x − 0.5 or anywhere ahead counts as near.
                if (Data_主属性.移动_当前方向 > 0)
                {
                    if (Data_主属性.判断_当前目标.transform.position.x >= transform.position.x - 1)
                    {
                        isnear = true;
                    }
                    else
                    {
                        isnear = false;
                    }
                }
                else
                {
                    if (Data_主属性.判断_当前目标.transform.position.x <= transform.position.x + 1)
                    {
                        isnear = true;
                    }
                    else
                    {
                        isnear = false;
                    }
                }
                // Only a surfaced unit with a near target enters ct_attackredy, and an attack clip
                // that is already running is never replaced.
                if (状态_出土状态 && isnear)
                {
                    if (Data_主属性.动画_当前动画 != "attack")
                    {
                        Data_主属性.动画_当前动画 = "ct_attackredy";
                    }
                }
            }
        }
        else
        {
            if (状态_出土状态)
            {
                if (Data_主属性.动画_当前动画 != "attack")
                {
                    Data_主属性.动画_当前动画 = "ct_idle";
                }
            }
        }

        switch (Data_主属性.动画_当前动画)
        {
            case "ct_attackredy":
                // Both ready states start the attack when the edge distance (centre distance minus
                // the target's collision radius times its size) is below 1.5 × this unit's size.
                // For example, size 1 and a target 1.6 away with radius 0.2 and size 1 gives 1.4 <
                // 1.5. Clearing 动画_播放动画 forces the clip to be set.
                if (Data_主属性.判断_当前目标 != null && Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸 < 1.5f * Data_主属性.属性_尺寸)
                {
                    if (Data_主属性.判断_当前目标 && Data_主属性.动画_当前动画 != "attack")
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "attack";
                    }
                }
                break;
            case "ct_idle":
                if (Data_主属性.判断_当前目标 != null && Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸 < 1.5f * Data_主属性.属性_尺寸)
                {
                    if (Data_主属性.判断_当前目标 && Data_主属性.动画_当前动画 != "attack")
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "attack";
                    }
                }
                break;
            case "attack":
                // 动画建议触发
                break;
            case "death":
                break;
        }
    }

    /// <summary>
    /// The skeleton's local height is 判断_高度 divided by the y scale, so after parent scaling its
    /// world offset equals 判断_高度. For example, height 2 at size 0.5 gives a local height of 4 and a
    /// world height of 2.
    /// </summary>
    public void 更新_动画更新()
    {
        // 朝向更新
        transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        // 高度更新
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);

        // A clip starts only when the requested name changes, so a playing clip is not restarted
        // every frame.
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;

            int 动画序号 = 0;
            switch (Data_主属性.动画_播放动画)
            {
                case "attack":
                    // Random.Range with integer bounds excludes the upper bound, so this index is
                    // 0 and the track plays names such as attack0.
                    动画序号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "death":
                    动画序号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "bhit":
                    动画序号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "hit":
                    动画序号 = UnityEngine.Random.Range(0, 1);
                    break;
                default:
                    break;
            }

            bool 循环 = false;
            // Only idle, ct_idle and ct_attackredy loop; the other clips play once and depend on
            // their end events or on state changes.
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "ct_idle" || Data_主属性.动画_播放动画 == "ct_attackredy")
            {
                循环 = true;
            }

            TrackEntry 动画轨道 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 动画序号.ToString(), 循环);
            if (Data_主属性.动画_播放动画 == "attack")
            {
                动画轨道.MixDuration = 0.05f;
            }
        }

        // The time scale is recomputed every frame with fresh random jitter. attack and
        // ct_attackredy use the faster 1.1–1.5 range, and attack uses 状态_攻击动画 in place of 状态_移动动画.
        switch (Data_主属性.动画_播放动画)
        {
            case "idle":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "redy":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "attack":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(1.1f, 1.5f);
                break;
            case "ct_idle":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "ct_attackredy":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(1.1f, 1.5f);
                break;
            case "ct":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            default:
                break;
        }
    }

    public void 更新_层更新()
    {
        // A higher y gives a lower order, so units lower on screen draw in front. The int cast
        // truncates: y 1.237 gives -123.
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    /// <summary>
    /// Scans this unit's row (skipped for the 中立 row) and assigns each unit that passes 判断_目标判断.
    /// Because that check makes a new unit beat the current target only by being strictly closer,
    /// the target only ever moves to a nearer unit.
    /// </summary>
    public void 更新_目标集判断()
    {
        if (Data_主属性.判断_行 != 单位_行.中立)
        {
            List<Data_单位主属性> 单位集_行 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < 单位集_行.Count; i++)
            {
                if (单位集_行[i] != null)
                {
                    if (判断_目标判断(单位集_行[i]))
                    {
                        Data_主属性.判断_当前目标 = 单位集_行[i];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Accepts a unit whose health is above its corpse threshold, that belongs to another 阵营, has
    /// none of the three 无法检测 flags, has a ground, low-air or low collision type, is in the same
    /// row, and whose x edge distance is within 攻击_范围 × this unit's size. For example, range 1,
    /// size 1 and a unit 1.2 away with radius 0.3 gives 0.9 ≤ 1, which passes.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (!(data.抗性_生命值 > data.抗性_生命值_尸体))
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data.无法检测_真实 == true || data.无法检测_隐形 == true || data.无法检测_近战 == true)
        {
            return false;
        }
        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空 || data.判断_碰撞类型 == 单位_碰撞类型.低矮))
        {
            return false;
        }
        if (!(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 <= Data_主属性.攻击_范围 * Data_主属性.属性_尺寸 && data.判断_行 == Data_主属性.判断_行))
        {
            return false;
        }
        if (Data_主属性.判断_当前目标 != null && (data != Data_主属性.判断_当前目标) && !(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 < Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Inner blast test: it needs only positive health, ignores the current target and has a fixed
    /// reach of 2 × this unit's size.
    /// </summary>
    private bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        if (!(data.抗性_生命值 > 0))
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data.无法检测_真实 == true || data.无法检测_隐形 == true || data.无法检测_近战 == true)
        {
            return false;
        }
        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空 || data.判断_碰撞类型 == 单位_碰撞类型.低矮))
        {
            return false;
        }
        if (!(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 <= 2 * Data_主属性.属性_尺寸 && data.判断_行 == Data_主属性.判断_行))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Outer blast test with a reach of 4.5 × size. For a positive size, every unit inside the
    /// inner reach also passes this test and takes both tiers.
    /// </summary>
    private bool 判断_目标判断_大范围(Data_单位主属性 data)
    {
        if (!(data.抗性_生命值 > 0))
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data.无法检测_真实 == true || data.无法检测_隐形 == true || data.无法检测_近战 == true)
        {
            return false;
        }
        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空 || data.判断_碰撞类型 == 单位_碰撞类型.低矮))
        {
            return false;
        }
        if (!(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 <= 4.5f * Data_主属性.属性_尺寸 && data.判断_行 == Data_主属性.判断_行))
        {
            return false;
        }
        return true;
    }

    #endregion

    #region 功能函数

    /// <summary>
    /// Runs when health runs out or on ATTACK_END. It loops over a copy of the row list, so any
    /// changes the manager makes to its own list during damage do not shift this loop.
    /// </summary>
    private void 爆炸()
    {
        Manager_游戏管理器 manager = Manager_游戏管理器.GetManager;

        更新_目标集判断();
        if (音效_攻击.Count > 0)
        {
            输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
        }

        List<Data_单位主属性> 单位集_抽取 = new List<Data_单位主属性>();
        if (manager.单位集_获取(Data_主属性.判断_行) != null)
        {
            单位集_抽取.AddRange(manager.单位集_获取(Data_主属性.判断_行));
        }
        for (int i = 0; i < 单位集_抽取.Count; i++)
        {
            if (单位集_抽取[i] != null)
            {
                if (判断_目标判断_范围(单位集_抽取[i]))
                {
                    float 击退方向;
                    if (单位集_抽取[i].transform.position.x > transform.position.x)
                    {
                        击退方向 = 1;
                    }
                    else
                    {
                        击退方向 = -1;
                    }

                    float 力度浮动 = UnityEngine.Random.Range(0.75f, 1.25f);
                    // Full damage is (攻击_伤害 + 附加) × 修正, for example (100 + 20) × 1.5 = 180, and it
                    // also applies the armour-break ratio and penetration.
                    输出.输出_伤害(单位集_抽取[i].gameObject, gameObject,
                        (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害,
                        Data_主属性.攻击_力度 * 力度浮动,
                        Data_主属性.攻击_击退 * 力度浮动,
                        击退方向,
                        伤害_属性类型.物理,
                        伤害_弹药类型.爆炸,
                        (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例,
                        Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透);

                    单位集_抽取[i].部件_击飞X = 击退方向 * 5;
                    单位集_抽取[i].部件_击飞Y = 5;
                }

                if (判断_目标判断_大范围(单位集_抽取[i]))
                {
                    float 击退方向;
                    if (单位集_抽取[i].transform.position.x > transform.position.x)
                    {
                        击退方向 = 1;
                    }
                    else
                    {
                        击退方向 = -1;
                    }

                    float 力度浮动 = UnityEngine.Random.Range(0.75f, 1.25f);
                    // The outer tier deals 15% of full damage with no armour break, so in the
                    // example above it adds 27 and an inner unit takes 207 in total. It also
                    // applies 晕厥 with the value 4.
                    输出.输出_伤害(单位集_抽取[i].gameObject, gameObject,
                        (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害 * 0.15f,
                        Data_主属性.攻击_力度 * 力度浮动,
                        Data_主属性.攻击_击退 * 力度浮动,
                        击退方向,
                        伤害_属性类型.物理,
                        伤害_弹药类型.爆炸,
                        0,
                        0);

                    输出.输出_状态(单位集_抽取[i], "晕厥", 4);

                    单位集_抽取[i].部件_击飞X = 击退方向 * 5;
                    单位集_抽取[i].部件_击飞Y = 5;
                }
            }
        }

        // The effect is spawned first because Destroy removes the object only at the end of the
        // frame.
        Instantiate(物体_爆炸, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    private void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        switch (E.String)
        {
            case "REDY_END":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "CT_END":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "ct_idle";
                状态_出土状态 = true;
                break;
            case "ATTACK_END":
                爆炸();
                break;
            default:
                break;
        }
    }
    #endregion
}
