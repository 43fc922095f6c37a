/*
 * Runs one shooting unit from its shared attribute component Data_主属性. Each frame, Update runs the
 * health, level, state, animation and sorting steps in that order. The state step chooses an
 * animation name, and the animation step turns that name into a Spine clip. A repeating scan
 * started in Start fills 判断_当前目标 with the first valid enemy in the unit's lane, and the state step
 * clears it once it stops qualifying. Spine events from the playing clips do the rest: ATTACK
 * spawns and sets up a bullet, the *_END events return to idle or destroy the unit, and IDLE_END
 * sometimes starts an alternate animation, possibly paired with an allied "双重豌豆" unit. 事件响应_伤害
 * adds incoming force to a decaying accumulator that triggers hit reactions past set thresholds.
 */
using Spine;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class AI_豌豆射手 : MonoBehaviour
{
    #region 组件
    [Header("组件")]
    /// <summary>
    /// 玩家主属性
    /// </summary>
    public Data_单位主属性 Data_主属性;
    /// <summary>
    /// 等级图标
    /// </summary>
    public SpriteRenderer Data_等级 = null;
    #endregion

    #region 图像
    [Header("图像")]
    public Sprite 图像_1级;
    public Sprite 图像_2级;
    public Sprite 图像_3级;
    public Sprite 图像_4级;
    #endregion

    #region 物体
    [Header("物体")]
    /// <summary>
    /// 子弹物体
    /// </summary>
    public GameObject 物体_子弹;
    /// <summary>
    /// 升级物体
    /// </summary>
    public GameObject 物体_升级;
    #endregion

    #region 音效
    /// <summary>
    /// Both lists are indexed with Random.Range(0, Count), so each must hold at least one clip when
    /// a level-up or an ATTACK event plays a sound.
    /// </summary>
    [Header("音效")]
    /// <summary>
    /// 攻击音效
    /// </summary>
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    /// <summary>
    /// 升级音效
    /// </summary>
    public List<AudioClip> 音效_升级 = new List<AudioClip>();
    #endregion


    void Start()
    {
        // The shared 检测单位_时间点 is used as this unit's first scan delay and then advanced by one
        // frame's deltaTime, wrapping to 0 past 检测单位_时间上限, so units spawned on different frames
        // start their scans at staggered times.
        Manager_游戏管理器 碰撞管理器 = Manager_游戏管理器.GetManager;
        if (碰撞管理器 != null)
        {
            //目标集合判断
            InvokeRepeating("更新_目标集判断", 碰撞管理器.检测单位_时间点, 碰撞管理器.检测单位_时间间隔);
            碰撞管理器.检测单位_时间点 += Time.deltaTime;
            if (碰撞管理器.检测单位_时间点 > 碰撞管理器.检测单位_时间上限)
            {
                碰撞管理器.检测单位_时间点 = 0;
            }
        }

        // The entrance animation and the experience bonus apply only the first time the shared
        // data is set up and only outside sandbox mode; otherwise the unit starts directly in
        // idle.
        if (!Data_主属性.状态_初始化 && !Manager_UI管理器.GetManager.沙盒_沙盒模式)
        {
            Data_主属性.动画_当前动画 = "redy";

            Manager_UI管理器 管理器 = Manager_UI管理器.GetManager;
            if (管理器 != null && 管理器.被动技能_晋升)
            {
                // With the passive enabled, experience gain is scaled by 1.3, so a base gain of 10
                // becomes 13 per award.
                Data_主属性.经验_经验获取 *= 1.3f;
            }
        }
        else
        {
            Data_主属性.动画_当前动画 = "idle";
        }
        // Subscribes to Spine events so that the ATTACK, *_END and IDLE_END markers in the clips
        // reach 响应_事件响应.
        Data_主属性.Data_Ske.AnimationState.Event += new Spine.AnimationState.TrackEntryEventDelegate(响应_事件响应);

        // Runs one full update at once so the chosen animation, scale and sorting order are
        // applied before the first rendered frame.
        Update();

        // Marks the shared data as set up, so a later Start on the same data skips the entrance
        // and the 1.3 bonus.
        Data_主属性.状态_初始化 = true;
    }

    // Update is called once per frame
    void Update()
    {
        // The order matters: health can force "death" before the state step reads the animation
        // name, and the animation step applies whatever name the state step left.
        更新_生命值更新();
        更新_等级更新();
        更新_状态更新();
        更新_动画更新();
        更新_层更新();
    }

    private void 更新_等级更新()
    {
        // The checks run in sequence within one call, so a big experience jump climbs several
        // levels at once. For example, level 0 with 2000 experience passes all four checks, ends
        // at level 4 and plays four level-up sounds.
        if (Data_主属性.经验_等级 == 0 && Data_主属性.经验_经验值 >= 250f)
        {
            Data_主属性.经验_等级 = 1;
            输出.输出_音效(音效_升级[UnityEngine.Random.Range(0, 音效_升级.Count)]);
        }
        if (Data_主属性.经验_等级 == 1 && Data_主属性.经验_经验值 >= 500f)
        {
            Data_主属性.经验_等级 = 2;
            输出.输出_音效(音效_升级[UnityEngine.Random.Range(0, 音效_升级.Count)]);
        }
        if (Data_主属性.经验_等级 == 2 && Data_主属性.经验_经验值 >= 1000f)
        {
            Data_主属性.经验_等级 = 3;
            输出.输出_音效(音效_升级[UnityEngine.Random.Range(0, 音效_升级.Count)]);
        }
        if (Data_主属性.经验_等级 == 3 && Data_主属性.经验_经验值 >= 2000f)
        {
            Data_主属性.经验_等级 = 4;
            输出.输出_音效(音效_升级[UnityEngine.Random.Range(0, 音效_升级.Count)]);
        }

        // The badge visibility and sprite are reapplied every frame from the current level, not
        // only when the level changes.
        if (Data_主属性.经验_等级 == 0)
        {
            Data_等级.gameObject.SetActive(false);
        }
        else
        {
            Data_等级.gameObject.SetActive(true);
        }

        if (Data_主属性.经验_等级 == 1)
        {
            Data_等级.sprite = 图像_1级;
        }
        if (Data_主属性.经验_等级 == 2)
        {
            Data_等级.sprite = 图像_2级;
        }
        if (Data_主属性.经验_等级 == 3)
        {
            Data_等级.sprite = 图像_3级;
        }
        if (Data_主属性.经验_等级 == 4)
        {
            Data_等级.sprite = 图像_4级;
        }

    }

    private void 更新_生命值更新()
    {
        // Accumulated force decays toward 0 by a fraction of deltaTime/3 times game speed each
        // frame. At 60 fps and speed 1 that is about 0.0056, so roughly 99.4% remains per frame.
        if(Data_主属性.抗性_累计力度 > 0)
        {
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度,0,Time.deltaTime/3*Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }

        // This runs every frame, so once health is at or below 0 the name is forced back to
        // "death", whatever else set it.
        if (Data_主属性.抗性_生命值 <= 0)
        {
            Data_主属性.动画_当前动画 = "death";
        }
    }

    public void 更新_状态更新()
    {
        // In walk, idle and attack, facing snaps back to the forward direction. A facing change
        // made by a hit or by the pairing in IDLE_END therefore lasts only while some other
        // animation plays.
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }

        //攻击间隔
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The cooldown grows by real time scaled by the global and attack animation factors
            // and by game speed, and stops growing once it reaches the upper limit.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        //目标检测
        if (Data_主属性.判断_当前目标 != null)
        {
            // A target that has died, left range or become undetectable is dropped here; the
            // repeating scan picks a new one.
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }

        //昏厥结束
        if (Data_主属性.状态_晕厥 > 0)
        {
            //播放对应动画
            if (Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit")
            {
                // Stun overrides every animation except death and the two hit reactions, so a hit
                // still plays while stunned.
                Data_主属性.动画_当前动画 = "yj";
            }
        }
        else
        {
            //播放对应动画
            if (Data_主属性.动画_当前动画 == "yj")
            {
                // Only the stun animation is cleared when the stun ends; other animations are left
                // as they are.
                Data_主属性.动画_当前动画 = "idle";
            }
        }

        // Attacks start only from idle or cp, so an attack never interrupts hit, stun, death or
        // the entrance.
        switch (Data_主属性.动画_当前动画)
        {
            case "idle":
                {
                    //攻击
                    if (Data_主属性.状态_无法攻击 == false
                        && Data_主属性.判断_当前目标 != null
                        && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限
                        && Data_主属性.动画_当前动画 != "attack")
                    {
                        //设置动画
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "attack";
                        // The cooldown restarts at a random value between -0.1 and 0.1 so units do
                        // not fire in lockstep. For example, with a limit of 1.5 and a roll of
                        // -0.05, the next shot comes after about 1.55 s at unit multipliers.
                        Data_主属性.攻击_间隔 = Random.Range(-0.100f, 0.100f);
                        break;
                    }
                }
                break;
            case "cp":
                {
                    //攻击
                    if (Data_主属性.状态_无法攻击 == false
                        && Data_主属性.判断_当前目标 != null
                        && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限
                        && Data_主属性.动画_当前动画 != "attack")
                    {
                        //设置动画
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "attack";
                        Data_主属性.攻击_间隔 = Random.Range(-0.100f, 0.100f);
                        break;
                    }
                }
                break;
            case "attack":
                {
                    // An attack in progress is cancelled back to idle as soon as attacking is
                    // blocked; clearing 动画_播放动画 forces the clip to restart.
                    if(Data_主属性.状态_无法攻击)
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "idle";
                    }
                }
                break;
            case "death":
                break;


            default:
                {
                   
                }
                break;
        }
    }

    public void 更新_动画更新()
    {
        // The sign of the x scale mirrors the whole unit to face 移动_当前方向, with uniform size 属性_尺寸.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        // The height is divided by the unit's own y scale so the skeleton sits at 判断_高度 in world
        // units whatever the size.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);
        // A clip is restarted only when the requested name differs from the playing one, which is
        // why other methods set 动画_播放动画 to "" to force a replay.
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            int 动画编号 = 0;
            switch (Data_主属性.动画_播放动画)
            {
                case "attack":
                    {
                        // The integer Random.Range excludes its upper bound, so Range(0, 1) always
                        // yields 0 and the clip played is "attack0". Any state not listed also
                        // uses suffix 0.
                        动画编号 = Random.Range(0, 1);
                        break;
                    }
                case "death":
                    {
                        动画编号 = Random.Range(0, 1);
                        break;
                    }
                case "bhit":
                    {
                        动画编号 = Random.Range(0, 1);
                        break;
                    }
                case "hit":
                    {
                        动画编号 = Random.Range(0, 1);
                        break;
                    }
                case "cp":
                    {
                        // For cp, the suffix is 0, 1 or 2, so one of "cp0", "cp1" and "cp2" is
                        // picked at random.
                        动画编号 = Random.Range(0, 3);
                        break;
                    }
            }

            // Only idle and stun loop; every other clip plays once and relies on its *_END event
            // or other code to change state.
            bool 循环判断 = false;
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "yj")
            {
                循环判断 = true;
            }

            Spine.TrackEntry trackEntry = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 动画编号.ToString(), 循环判断);
            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj")
            {
                // Hit, heavy hit and stun blend in over only 0.05 s so the reaction shows almost
                // at once.
                trackEntry.MixDuration = 0.05f;
            }
        }

        //调整
        switch (Data_主属性.动画_播放动画)
        {
            // TimeScale is set again every frame. Most states multiply the movement factor by a
            // fresh random 0.8–1.2, attack uses the attack factor instead, xm has no jitter, and
            // states not listed keep the last value.
            case "idle":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                }
                break;
            case "redy":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                }
                break;
            case "bhit":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                }
                break;
            case "hit":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                }
                break;
            case "yj":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                }
                break;

            case "cp":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                }
                break;
            case "xm":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 1f;
                }
                break;
            case "death":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                }
                break;
            case "attack":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                }
                break;
            default:
                break;
        }
    }

    public void 更新_层更新()
    {
        // Sorting order is -100 times the world y, truncated toward zero. For example, y = 2.35
        // gives -235, so units lower on screen draw in front.
        Data_主属性.Data_Ske.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }


    public void 更新_目标集判断()
    {
        // The lane is scanned only while the cooldown is ready and the unit is not in the neutral
        // lane. The scan never clears an existing target; it only replaces it.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限
            && Data_主属性.判断_行 != 单位_行.中立)
        {
            //目标集合判断
            List<Data_单位主属性> 行集合 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            // The first qualifying unit in list order wins, not the nearest one.
            for (int i = 0; i < 行集合.Count; i++)
            {
                if (行集合[i] != null && 判断_目标判断(行集合[i]))
                {
                    Data_主属性.判断_当前目标 = 行集合[i];
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Checks whether a unit is a valid enemy target: alive, in another camp, detectable, of a
    /// near-ground collision type, in front of the current facing, within range and in the same
    /// lane.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        //目标判断
        if (data.抗性_生命值 <= 0)
        {
            return false;
        }

        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }

        //目标判断
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_远程)
        {
            return false;
        }

        if (data.判断_碰撞类型 != 单位_碰撞类型.近战
            && data.判断_碰撞类型 != 单位_碰撞类型.低空
            && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
        {
            return false;
        }

        if (Data_主属性.移动_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x > transform.position.x)
            {
                return false;
            }
        }



        // The range is measured to the target's near edge. For example, self at x=0 and target at
        // x=5 with collision range 0.5 and size 1 gives 4.5; with attack range 4 and size 1, 4.5 >
        // 4, so the target is rejected.
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸)
        {
            return false;
        }

        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks whether a unit can join the paired animation: alive, same camp, detectable, named
    /// "双重豌豆", idle, collidable, not this unit, within 4 × size, and in the same lane.
    /// </summary>
    private bool 判断_目标判断_双重豌豆(Data_单位主属性 data)
    {
        //目标判断
        if (data.抗性_生命值 <= 0)
        {
            return false;
        }

        if (Data_主属性.判断_阵营 != data.判断_阵营)
        {
            return false;
        }

        //目标判断
        if (data.无法检测_真实 || data.无法检测_隐形)
        {
            return false;
        }

        if(data.属性_名字 != "双重豌豆")
        {
            return false;
        }

        if(data.动画_当前动画 != "idle")
        {
            return false;
        }

        if (data.判断_碰撞类型 == 单位_碰撞类型.无)
        {
            return false;
        }

        if (data == Data_主属性)
        {
            return false;
        }

        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 > 4 * Data_主属性.属性_尺寸)
        {
            return false;
        }

        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }

        // With a current target, a partner that is not that target must be strictly closer, edge
        // to edge, than the target.
        if (Data_主属性.判断_当前目标 != null)
        {
            if(data != Data_主属性.判断_当前目标)
            {
                if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 >= Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸)
                {
                    return false;
                }
            }
        }

        return true;
    }


    /// <summary>
    /// Handles events raised by the Spine clips. Event names are matched against E.String, so each
    /// event marker in the clips must carry its name in that string.
    /// </summary>
    private void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        switch (E.String)
        {
            case "ATTACK":
                {
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

                    // The bullet spawns 1.25 × size ahead of the unit on the side it faces,
                    // matching the height offset applied in 判断_高度 below.
                    GameObject 子弹 = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.移动_当前方向 * 1.25f * Data_主属性.属性_尺寸, 0), Quaternion.identity);
                    Data_子弹主属性 数据 = 子弹.GetComponent<Data_子弹主属性>();
                    数据.判断_阵营 = Data_主属性.判断_阵营;
                    数据.判断_主人 = Data_主属性;
                    输出.输出_阵营_子弹(数据, 数据.判断_阵营);

                    // For example, damage 20 with +5 bonus and a 1.2 modifier gives (20+5)×1.2 =
                    // 30.
                    数据.攻击_伤害 = (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害)* Data_主属性.状态_修正_攻击伤害;

                    // One roll scales both knockback and force, so a shot that is 20% stronger
                    // pushes 20% harder too.
                    float 力度浮动 = Random.Range(0.75f, 1.25f);
                    数据.攻击_击退 = Data_主属性.攻击_击退 * 力度浮动;
                    数据.攻击_力度 = Data_主属性.攻击_力度 * 力度浮动;

                    数据.攻击_破甲比例 = (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例;
                    数据.攻击_防具穿透 = Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透;


                    数据.判断_行 = Data_主属性.判断_行;

                    // One hit point makes the bullet last for a single hit under the usual health
                    // checks.
                    数据.抗性_生命值 = 1;
                    数据.抗性_生命值_上限 = 1;

                    数据.移动_移动方向 = new Vector2(Data_主属性.移动_当前方向, 0);
                    数据.移动_移动速度 = 12f;
                    数据.移动_前进方向 = Data_主属性.移动_当前方向;
                    // Each bullet copies lane, facing, speed 12 and height, and its collision box
                    // is anchored at the shooter's x before the first box update.
                    数据.判断_高度 = Data_主属性.判断_高度 + 1.25f * Data_主属性.属性_尺寸;
                    数据.transform.localScale = new Vector3(Data_主属性.移动_当前方向, 1, 1) * Data_主属性.属性_尺寸;

                    数据.碰撞_碰撞箱上位置 = transform.position.x;
                    数据.更新_碰撞箱更新();

                    break;
                }
            // ATTACK_END only sets the name; the animation step starts idle on the next frame
            // because the names then differ.
            case "ATTACK_END":
                {
                    Data_主属性.动画_当前动画 = "idle";
                    break;
                }
            case "CP_END":
                {
                    // Clearing the playing name makes the idle clip restart even though the name
                    // already differs.
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                    break;
                }
            case "HIT_END":
                {
                    Data_主属性.动画_当前动画 = "idle";
                    break;
                }
            case "DEATH_END":
                {
                    // The GameObject is destroyed only when the death clip reaches its end marker.
                    Destroy(gameObject);
                    break;
                }
            case "REDY_END":
                {
                    Data_主属性.动画_当前动画 = "idle";
                    break;
                }
            case "IDLE_END":
                {
                    // Range(0, 10) == 1 passes 1 time in 10, and then Range(0, 2) == 1 passes half
                    // of those. Each idle cycle therefore has a 5% chance to try pairing and a 5%
                    // chance to go straight to cp.
                    if (UnityEngine.Random.Range(0, 10) == 1)
                    {
                        if (UnityEngine.Random.Range(0, 2) == 1)
                        {
                            //切换成双重豌豆射击
                            Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
                            List<Data_单位主属性> 行集合 = new List<Data_单位主属性>();
                            if (管理器.单位集_获取(Data_主属性.判断_行) != null)
                            {
                                行集合.AddRange(管理器.单位集_获取(Data_主属性.判断_行));
                            }
                            Data_单位主属性 目标 = null;
                            // The loop does not stop at the first match, so the last qualifying
                            // unit in list order is chosen.
                            for (int i = 0; i < 行集合.Count; i++)
                            {
                                if (行集合[i] != null
                                    && 判断_目标判断_双重豌豆(行集合[i]))
                                {
                                    目标 = 行集合[i];
                                }
                            }

                            if (目标 != null)
                            {
                                // The two units turn to face each other; this unit plays "xm" and
                                // the partner is switched to "ja" directly through its shared
                                // data.
                                if(目标.transform.position.x > transform.position.x)
                                {
                                    目标.移动_当前方向 = -1;
                                    Data_主属性.移动_当前方向 = 1;
                                }
                                else
                                {
                                    目标.移动_当前方向 = 1;
                                    Data_主属性.移动_当前方向 = -1;
                                }
                                Data_主属性.动画_播放动画 = "";
                                Data_主属性.动画_当前动画 = "xm";

                                目标.动画_播放动画 = "";
                                目标.动画_当前动画 = "ja";
                            }
                            else
                            {
                                //没有双重豌豆
                                //设置动画
                                Data_主属性.动画_播放动画 = "";
                                Data_主属性.动画_当前动画 = "cp";
                            }
                        }
                        else
                        {
                            //切换成CP射击
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "cp";
                        }
                    }
                    break;
                }

            default:
                break;
        }
    }


    /// <summary>
    /// Expects an object array whose slots 1 to 7 hold the attacker, damage, force, knockback,
    /// direction, damage type and ammunition type, cast to these exact types.
    /// </summary>
    public void 事件响应_伤害(object[] A)
    {
        GameObject 攻击者 = (GameObject)A[1];

        float 伤害 = (float)A[2];
        float 力量 = (float)A[3];
        float 击退 = (float)A[4];
        float 方向 = (float)A[5];


        伤害_属性类型 伤害类型 = (伤害_属性类型)A[6];
        伤害_弹药类型 伤害弹药 = (伤害_弹药类型)A[7];

        // While armor has health left, its force resistance raises both reaction thresholds.
        float 防具额外力度 = 0;
        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            防具额外力度 = Data_主属性.抗性_防具_力度;
        }

        //累计异常

        Data_主属性.抗性_累计力度 += 力量;
        // Past twice the resistance, a heavy hit plays with 4× knockback and the accumulator
        // resets. For example, with resistance 10 and no armor, an accumulated 25 gives bhit, and
        // the reset then stops the lighter check below from firing.
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具额外力度) * 2)
        {
            //设置动画
            输出.输出_击退(gameObject, 击退 * 4f, 方向);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -方向;
            }
            Data_主属性.抗性_累计力度 = 0;
        }
        // Past the resistance alone, a light hit plays with 2× knockback, unless a heavy hit is
        // already showing; for example, 15 against resistance 10. Facing turns toward the incoming
        // direction only while health is above the corpse threshold.
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具额外力度) && Data_主属性.动画_当前动画 != "bhit")
        {
            //设置动画
            输出.输出_击退(gameObject, 击退 * 2f, 方向);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "hit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -方向;
            }
            Data_主属性.抗性_累计力度 = 0;
        }
    }


}
