/*
 * Drives one Spine-animated artillery unit that fires a single lobbed shell at a position handed
 * in from outside, then must reload before it can fire again. Start staggers a repeating target
 * scan and subscribes to Spine events, and each frame Update runs the health, state, animation and
 * sort-order steps against the shared Data_主属性. 事件响应_炮击 stores the aim point and starts attack.
 * The ATTACK event spawns the shell and empties 状态_炮弹, and once the cooldown is full an idle unit
 * plays tz, whose TZ event loads it again. Knockback reactions build up in 抗性_累计力度, which decays
 * over time.
 */
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Rendering;

public class AI_黄油大炮 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;

    /// <summary>
    /// Holds the aim point set by 事件响应_炮击; it sets the shell's direction, speed and 移动_目标点.
    /// </summary>
    [Header("位置")]

    public Vector3 位置_攻击位置;

    [Header("物体")]

    public GameObject 物体_子弹;


    [Header("音效")]

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    public List<AudioClip> 音效_填装 = new List<AudioClip>();


    /// <summary>
    /// True while a shell is loaded. It is shown on track 2, cleared by each shot and set again by
    /// the TZ event.
    /// </summary>
    [Header("状态")]
    public bool 状态_炮弹 = true;


    void Start() 
    {
        //关键技能
        Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
        if (管理器 != null)
        {
            // The first scan delay is the manager's shared offset, which then moves on by one
            // frame and wraps to 0 past 检测单位_时间上限, so scans of different units are staggered.
            InvokeRepeating("更新_目标集判断", 管理器.检测单位_时间点, 管理器.检测单位_时间间隔);
            管理器.检测单位_时间点 += Time.deltaTime;
            if (管理器.检测单位_时间点 > 管理器.检测单位_时间上限)
            {
                管理器.检测单位_时间点 = 0.0f;
            }
        }





        //触发判定
        if (Data_主属性.状态_初始化 == false && Manager_UI管理器.GetManager.沙盒_沙盒模式 == false)
        {
            // Only a first start outside sandbox mode plays redy, which REDY_END ends; otherwise
            // the unit starts in idle.
            Data_主属性.动画_当前动画 = "redy";
            

        }
        else
        {
            Data_主属性.动画_当前动画 = "idle";
        }

        //其他识别
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;


        //初始化
        Update();
        // Update ran once just above, so pose and sorting are set before the first frame. The flag
        // then makes later starts skip redy.
        Data_主属性.状态_初始化 = true;

    }

    void Update()
    {
        //生命值

        更新_生命值更新();

        //判定方向

        更新_状态更新();

        //动画

        更新_动画更新();

        //层级

        更新_层更新();


    }

    private void 更新_生命值更新()
    {
        if (Data_主属性.抗性_累计力度 > 0.0f)
        {
            // The accumulated force eases toward 0 by a fraction deltaTime / 3 × game speed each
            // frame. At 60 fps and speed 1 that is about 1/180 of the remainder per frame.
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0.0f, Time.deltaTime / 3.0f * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }


        if (Data_主属性.抗性_生命值 <= 0.0f)
        {
            Data_主属性.动画_当前动画 = "death";
        }

        // Track 2 overlays the loaded look (pd1) or the empty look (pd2) on top of the main track
        // 0, and is set again every frame.
        if (状态_炮弹)
        {
            Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "pd1", true);
        }
        else
        {
            Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "pd2", true);
        }



    }

    public void 更新_状态更新()
    {
        // Only idle and attack reset the facing to 移动_前进方向, which undoes a turn made by a hit.
        if (Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }

        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The cooldown grows by deltaTime × global factor × attack factor × game speed until
            // it reaches 攻击_间隔上限.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        if (Data_主属性.判断_当前目标 != null)
        {
            // The held target is rechecked every frame and dropped once it fails any rule of
            // 判断_目标判断.
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }

        // Stun forces yj unless the unit is in death, hit or bhit, and the end of stun returns it
        // from yj to idle.
        if (Data_主属性.状态_晕厥 > 0)
        {
            if (Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit")
            {
                Data_主属性.动画_当前动画 = "yj";

            }
        }
        else if (Data_主属性.动画_当前动画 == "yj")
        {
            Data_主属性.动画_当前动画 = "idle";
        }


        switch (Data_主属性.动画_当前动画)
        {
            case "idle":
                // With no shell and a full cooldown, an idle unit starts the tz reload. A loaded
                // idle unit waits for 事件响应_炮击.
                if (状态_炮弹 == false)
                {
                    if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
                    {
                        Data_主属性.动画_播放动画 = "";

                        Data_主属性.动画_当前动画 = "tz";


                    }
                }

                break;
            case "cp":
                break;
            case "attack":
                // An attack in progress falls back to idle while 状态_无法攻击 is set.
                if (Data_主属性.状态_无法攻击)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }
                break;
            case "death":
                break;
            default:
                break;

        }
    }

    public void 更新_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        // The skeleton's local y is divided by the root's y scale, so its height in the world
        // stays 判断_高度. For example, height 1 with scale 2 gives a local y of 0.5.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / this.transform.localScale.y);


        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;

            int 动画编号 = 0;
            switch (Data_主属性.动画_播放动画)
            {
                case "attack":
                    // For these states the suffix comes from integer Random.Range(0, 1), which
                    // returns 0, so clip names end in 0, such as attack0.
                    动画编号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "death":
                    动画编号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "bhit":
                    动画编号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "hit":
                    动画编号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "cp":
                    动画编号 = UnityEngine.Random.Range(0, 1);
                    break;
            }

            // Only idle and yj loop. Other clips play once and rely on their end events to return
            // the unit to idle.
            bool LoopCheck = false;
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "yj")
            {
                LoopCheck = true;
            }

            TrackEntry entry = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 动画编号, LoopCheck);

            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj")
            {
                // Hit, bhit and yj blend in over only 0.05 seconds so the reaction shows almost at
                // once.
                entry.MixDuration = 0.05f; //unity只能手动指定时间  
            }
        }

        // Speed is set every frame: tz and attack use 状态_攻击动画, the other listed states use
        // 状态_移动动画, and each is multiplied by a random factor between 0.8 and 1.2.
        switch (Data_主属性.动画_播放动画)
        {

            case "idle":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "redy":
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
            case "cp":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "tz":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "attack":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;

        }
    }

    public void 更新_层更新()
    {
        // The sort order is y × -100, so a unit at y = 2.5 gets -250 and draws behind one at y = 1
        // (-100).
        Data_主属性.Data_Ske.GetComponent<SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100);
    }
    public void 更新_目标集判断()
    {
        // The scan runs only with a full cooldown and a non-neutral row, and keeps the first entry
        // of the manager's list for this row that passes 判断_目标判断.
        if ((Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限) && (Data_主属性.判断_行 != 单位_行.中立))
        {
            List<Data_单位主属性> 行集合 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);

            for (int i = 0; i < 行集合.Count; i++)
            {
                if (行集合[i] != null)
                {
                    if (判断_目标判断(行集合[i]))
                    {
                        Data_主属性.判断_当前目标 = 行集合[i];
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A target must be alive, belong to another 判断_阵营, have none of the three 无法检测 flags, be
    /// ground or low-air, lie on the facing side, and be in the same row within range.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        //存活
        if (!(data.抗性_生命值 > 0.0f)) { return false; }

        //阵营
        if (Data_主属性.判断_阵营 == data.判断_阵营) { return false; }

        //种类
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_远程) { return false; }

        //碰撞类型
        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空))
        {
            return false;
        }

        //类型
        if (Data_主属性.移动_当前方向 > 0.0f)//攻击方向向右
        {
            // Facing right accepts targets at the same x or further right; facing otherwise
            // accepts the same x or further left.
            if (!(data.transform.position.x >= this.transform.position.x))
            {
                return false;
            }
        }
        else
        {
            if (!(data.transform.position.x <= this.transform.position.x))
            {
                return false;
            }
        }
        //完整检测
        if (!(Mathf.Abs(this.transform.position.x - data.transform.position.x) - (data.判断_碰撞范围 * data.属性_尺寸) <= Data_主属性.攻击_范围 * Data_主属性.属性_尺寸 && data.判断_行 == Data_主属性.判断_行))
        {
            // The target's scaled 判断_碰撞范围 adds to reach. For example, dx 3 minus 0.5 gives 2.5,
            // which fails against 攻击_范围 2 × 属性_尺寸 1.2 = 2.4.
            return false;
        }


        return true;
    }

    private void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        // Events are matched on their string payload E.String, not on the event name.
        switch (E.String)
        {
            case "DEATH_END":
                Destroy(this.gameObject);
                break;
            case "REDY_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "CP_END":
                // Clearing 动画_播放动画 makes the next 更新_动画更新 set idle on track 0 afresh.
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "HIT_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "ATTACK_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "TZ":
                {
                    // TZ marks the shell as loaded partway through the clip; TZ_END later returns
                    // the unit to idle.
                    状态_炮弹 = true;
                }
                break;
            case "TZ_END":
                {
                    Data_主属性.动画_当前动画 = "idle";
                }
                break;
            case "ATTACK":
                {
                    //创建
                    Data_主属性.攻击_间隔 = 0;
                    // The cooldown restarts from 0 and the shell is spent, so the unit must go
                    // through tz before it can fire again. A random clip from 音效_攻击 plays.
                    状态_炮弹 = false;
                    输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);

                    // The shell spawns one scaled unit opposite to the facing direction, for
                    // example at x - 1.2 for a unit facing right with size 1.2.
                    GameObject 子弹 = Instantiate(物体_子弹, this.transform.position + new Vector3(Data_主属性.移动_当前方向 * -1.0f * Data_主属性.属性_尺寸, 0.0f), Quaternion.identity);
                    Data_子弹主属性 子弹数据 = 子弹.GetComponent<Data_子弹主属性>();

                    子弹数据.判断_阵营 = Data_主属性.判断_阵营;
                    输出.输出_阵营_子弹(子弹数据, 子弹数据.判断_阵营);

                    // Damage is (base + additive) × multiplier. One random factor in [0.75, 1.25]
                    // scales both knockback and force.
                    子弹数据.攻击_伤害 = (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害;
                    float 力度浮动 = UnityEngine.Random.Range(0.75f, 1.25f);
                    子弹数据.攻击_击退 = Data_主属性.攻击_击退 * 力度浮动;
                    子弹数据.攻击_力度 = Data_主属性.攻击_力度 * 力度浮动;
                    子弹数据.攻击_破甲比例 = (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例;
                    子弹数据.攻击_防具穿透 = Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透;
                    子弹数据.判断_行 = Data_主属性.判断_行;
                    子弹数据.抗性_生命值 = 子弹数据.抗性_生命值_上限 = 1;

                    // The shell heads toward 位置_攻击位置 along a unit vector and starts at height 4
                    // with a Y speed of 25 - 4 = 21. Its speed is half the distance, so a target
                    // 10 units away gives 5.
                    子弹数据.移动_移动方向 = (位置_攻击位置 - 子弹.transform.position).normalized;

                    子弹数据.判断_高度 = 4;
                    子弹数据.移动_速度倍率 = 1;
                    子弹数据.移动_Y速度 = 25 - 子弹数据.判断_高度;
                    子弹数据.移动_移动速度 = Vector2.Distance(子弹.transform.position, 位置_攻击位置) / 2;
                    子弹数据.移动_前进方向 = Data_主属性.移动_当前方向;
                    子弹数据.移动_目标点 = 位置_攻击位置;

                    子弹数据.transform.localScale = new Vector3(Data_主属性.移动_当前方向, 1, 1);
                    break;
                }





        }

    }

    //***********************************************************************************************************

    public void 事件响应_炮击(Vector3 位置)
    {
        // The caller passes the aim point in; clearing 动画_播放动画 makes the attack clip start on the
        // next 更新_动画更新.
        位置_攻击位置 = 位置;

        Data_主属性.动画_播放动画 = "";

        Data_主属性.动画_当前动画 = "attack";
    }

    public void 事件响应_伤害(object[] A)
    {
        // A is read by position from index 1 to 7; index 0 is not read here.
        GameObject 伤害源物体 = (GameObject)A[1];
        float 攻击伤害 = (float)A[2];
        float 攻击力度 = (float)A[3];
        float 攻击击退 = (float)A[4];
        float 攻击方向 = (float)A[5];
        伤害_属性类型 属性类型 = (伤害_属性类型)A[6];
        伤害_弹药类型 弹药类型 = (伤害_弹药类型)A[7];

        // Intact armor raises both thresholds by 抗性_防具_力度 instead of lowering the incoming force.
        float 防具额外力度 = 0;
        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            防具额外力度 = Data_主属性.抗性_防具_力度;
        }

        // Force adds up across hits, so several weak hits can together trigger a reaction.
        Data_主属性.抗性_累计力度 += 攻击力度;

        // bhit is checked first, against twice the threshold, and it resets the accumulator, so
        // the hit check below cannot also fire on the same call. With 抗性_力度 10 and armor 5 the
        // thresholds are 15 and 30: two hits of 12 reach 24 and give hit, while a single hit of 35
        // gives bhit.
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具额外力度) * 2.0f)
        {
            // A bhit knocks the unit back at four times 攻击击退 in 攻击方向.
            输出.输出_击退(this.gameObject, 攻击击退 * 4.0f, 攻击方向);


            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -攻击方向;
            }
            Data_主属性.抗性_累计力度 = 0;
        }
        if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 防具额外力度 && Data_主属性.动画_当前动画 != "bhit")
        {
            // A hit knocks the unit back at twice 攻击击退 and, while health is above the corpse
            // threshold, turns it to face -攻击方向. The accumulator then restarts from 0.
            输出.输出_击退(this.gameObject, 攻击击退 * 2.0f, 攻击方向);

            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "hit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -攻击方向;
            }
            Data_主属性.抗性_累计力度 = 0;
        }
    }



}
