/*
 * Drives one enemy unit that fights in melee and also fires a bullet at any enemy ahead in its
 * row. All of its state lives on the shared Data_单位主属性 component. Start schedules a periodic
 * target scan, subscribes to Spine animation events and runs one Update pass. Each frame then
 * updates health, the action state machine, the animation and the draw order, in that order. The
 * state machine sets 动画_当前动画. Spine events such as ATTACK, SPELL and *_END deal the blow, spawn
 * the bullet or return the unit to idle. 事件响应_伤害 adds up impact force to trigger the hit and bhit
 * reactions.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class AI_保龄球僵尸 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    /// <summary>
    /// Clips in every sound list are picked with Random.Range(0, Count), so a list must hold at
    /// least one clip wherever it is played, or the index throws.
    /// </summary>
    public List<AudioClip> 音效_射击 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public List<AudioClip> 音效_电击死亡 = new List<AudioClip>();

    [Header("状态")]
    public bool 状态_射击;

    [Header("技能")]
    public float 技能_间隔;
    /// <summary>
    /// 技能_间隔 counts up to this cap, scaled like the attack timer; reaching it allows a spell, which
    /// resets 技能_间隔 to 0.
    /// </summary>
    public float 技能_间隔上限 = 10f;

    [Header("物体")]
    public GameObject 物体_子弹;
    public GameObject 物体_断肢_头部;
    public GameObject 物体_灰烬死亡;
    public GameObject 物体_电击死亡;

    //====================组核心====================
    void Start()
    {
        //刷新节点
        Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
        if (管理器 != null)
        {
            // The first call waits 检测单位_时间点 seconds and then repeats every 检测单位_时间间隔.
            InvokeRepeating("更新_目标集判断", 管理器.检测单位_时间点, 管理器.检测单位_时间间隔);
            // Each new unit pushes the shared start offset forward and wraps it to 0 past the
            // limit, so scans of many units spread over different frames.
            管理器.检测单位_时间点 += Time.deltaTime;
            if(管理器.检测单位_时间点 > 管理器.检测单位_时间上限) 管理器.检测单位_时间点 = 0;
        }
        Data_主属性.动画_当前动画 = "idle";
        // Combat actions are driven by Spine event payloads, so this subscription must exist
        // before any attack or spell clip plays.
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
        // One pass before the first frame sets scale, clip and sort order; 状态_初始化 is still false
        // during it, so a unit that starts at corpse health drops no head.
        Update();
        Data_主属性.状态_初始化 = true;
    }
    void Update()
    {
        // Health runs first so a death this frame is seen by the state machine, and animation
        // follows the state chosen this frame.
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
        更新_层更新();
    }

    //====================状态====================
    public void 更新_生命值更新()
    {
        if (Data_主属性.抗性_累计力度 > 0)
        {
            // Accumulated impact force decays toward 0 by a fraction deltaTime/3 × game speed each
            // frame; at 60 fps and speed 1 that is about 0.56% per frame.
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0, Time.deltaTime / 3f * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }

        //血量状态
        if (Data_主属性.抗性_生命值_状态 < 4)
        {
            // Damage stages on track 1 overlay the action on track 0. With a maximum of 100: above
            // 66 is hp1, 34 to 66 is hp2, above 0 up to 33 is hp3. Each clip is set only when its
            // stage changes, so it is not restarted every frame, and once stage 4 is reached these
            // checks stop.
            if (Data_主属性.抗性_生命值_状态 != 1 && Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_上限 * 0.66f)
            {
                Data_主属性.抗性_生命值_状态 = 1;
                Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp1", true);
            }
            if (Data_主属性.抗性_生命值_状态 != 2 && Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值_上限 * 0.66f && Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_上限 * 0.33f)
            {
                Data_主属性.抗性_生命值_状态 = 2;
                Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp2", true);
            }
            if (Data_主属性.抗性_生命值_状态 != 3 && Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值_上限 * 0.33f && Data_主属性.抗性_生命值 > 0)
            {
                Data_主属性.抗性_生命值_状态 = 3;
                Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp3", true);
            }
        }
        //血头行为
        if (Data_主属性.抗性_生命值_状态 != 4 &&
            Data_主属性.抗性_生命值 <=
            (Data_主属性.抗性_生命值_上限 - Data_主属性.抗性_生命值_尸体) * 0 + Data_主属性.抗性_生命值_尸体)
        {
            // The condition above reduces to health ≤ 抗性_生命值_尸体, because the first term is
            // multiplied by 0. Stage 4 is entered once, armor health is zeroed and one death
            // variant is chosen.
            Data_主属性.抗性_生命值_状态 = 4;
            Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp4", true);
            Data_主属性.抗性_防具_生命值 = 0;

            // Electric death takes priority over ash death; both spawn remains at body height with
            // this unit's facing and size, then remove the unit at once.
            if (Data_主属性.抗性_电击死亡)
            {
                输出.输出_音效(音效_电击死亡[Random.Range(0, 音效_电击死亡.Count)]);
                GameObject 残骸 = Instantiate(物体_电击死亡,
                    transform.position + new Vector3(0, Data_主属性.判断_高度, 0), Quaternion.identity);
                残骸.transform.localScale =
                    new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
                // The remains object falls back to the unit's ground y.
                残骸.GetComponent<Data_灰烬动画主属性>().属性_落地Y = transform.position.y;

                Destroy(gameObject);
            }
            else
            {
                if (Data_主属性.抗性_灰烬死亡)
                {
                    GameObject 残骸 = Instantiate(物体_灰烬死亡,
                        transform.position + new Vector3(0, Data_主属性.判断_高度, 0), Quaternion.identity);
                    残骸.transform.localScale =
                        new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
                    残骸.GetComponent<Data_灰烬动画主属性>().属性_落地Y = transform.position.y;

                    Destroy(gameObject);
                }
                else if (Data_主属性.状态_初始化)
                {
                    输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);

                    Data_断肢主属性 断肢 = Instantiate(物体_断肢_头部, transform.position, Quaternion.identity)
                        .GetComponent<Data_断肢主属性>();
                    // The head image starts three quarters of the way up the body above its ground
                    // offset.
                    断肢.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + Data_主属性.判断_身高 * 0.75f);
                    断肢.Y落点 = transform.position.y;
                    断肢.尺寸 = Data_主属性.属性_尺寸;
                    断肢.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * 断肢.尺寸, 断肢.尺寸, 断肢.尺寸);
                    // The launch speeds come from this frame's hit and are cleared at the end of
                    // this method.
                    断肢.X速度 = Data_主属性.部件_击飞X;
                    断肢.Y速度 = Data_主属性.部件_击飞Y;
                }
            }
        }
        //尸体
        if (Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值_尸体)
        {
            // Below corpse health the body bleeds 抗性_生命值_尸体/4 per second of game time, so it
            // reaches 0 from the threshold in about 4 seconds.
            Data_主属性.抗性_生命值 -= Data_主属性.抗性_生命值_尸体 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * (1f / 4f);
        }
        if (Data_主属性.抗性_生命值 <= 0)
        {
            // Set every frame once health is gone; the DEATH_END event of that clip destroys the
            // unit.
            Data_主属性.动画_当前动画 = "death";
        }
        // These death flags and launch speeds are cleared every frame, so they only shape a death
        // that happens in the same frame they were set.
        Data_主属性.抗性_电击死亡 = false;
        Data_主属性.抗性_灰烬死亡 = false;
        Data_主属性.部件_击飞X = 0;
        Data_主属性.部件_击飞Y = 0;
    }
    public void 更新_状态更新()
    {
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            // Facing snaps back to the forward direction only in normal states; hit and bhit keep
            // the facing that 事件响应_伤害 turned toward the attacker.
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }

        //硬直间隔
        if (Data_主属性.状态_晕厥 <= 0)
        {
            // Attack and skill timers advance only while not stunned, scaled by the global and
            // attack animation multipliers and game speed.
            if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
            {
                Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
            }
            if (技能_间隔 < 技能_间隔上限)
            {
                技能_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
            }
        }

        //目标清除
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            // A stored target that died, left range, moved behind or was hidden is dropped here,
            // before the state switch reads it.
            Data_主属性.判断_当前目标 = null;
        }

        //状态动画
        if (Data_主属性.状态_晕厥 > 0)
        {
            // A stun overrides any state except death and the two hit reactions; yj turns back to
            // idle once the stun ends.
            if (Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit")
                Data_主属性.动画_当前动画 = "yj";
        }
        else
        {
            if (Data_主属性.动画_当前动画 == "yj")
                Data_主属性.动画_当前动画 = "idle";
        }
        
        // Speed is zeroed each frame and only walking sets it.
        Data_主属性.移动_当前速度 = 0;
        switch (Data_主属性.动画_当前动画)
        {
            case "idle":
                if (Data_主属性.判断_当前目标 != null)
                {
                    //攻击
                    if (!Data_主属性.状态_无法攻击 && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "attack";
                        // The timer restarts near 0 with a jitter of ±0.1 s, so units with the
                        // same stats do not attack in lockstep.
                        Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                    }
                }
                else
                {
                    //移动
                    if (!Data_主属性.状态_无法移动)
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "walk";
                    }
                }
                //技能
                if (!Data_主属性.状态_无法攻击 && 技能_间隔 >= 技能_间隔上限 && 状态_射击)
                {
                    // This check runs after the attack and walk choices, so a ready spell replaces
                    // them in the same frame.
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "spell";
                    技能_间隔 = 0;
                }
                break;
            case "walk":
                if (Data_主属性.状态_无法移动)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }
                else
                {
                    // Walking stops as soon as a melee target exists; idle then starts the attack
                    // when the timer allows.
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "idle";
                    }
                    else
                    {
                        Data_主属性.移动_当前速度 = Data_主属性.移动_移动速度 * Data_主属性.属性_尺寸 * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画;
                        // Movement is along world x in the forward direction, scaled by size, the
                        // animation multipliers and game speed.
                        transform.Translate(new Vector3(Data_主属性.移动_前进方向, 0, 0) * Data_主属性.移动_当前速度 *
                                            Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);

                        //技能
                        if (技能_间隔 >= 技能_间隔上限 && 状态_射击)
                        {
                            // A ready spell also interrupts walking.
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "spell";
                            技能_间隔 = 0;
                        }
                    }
                }
                break;

            case "attack":
                // Otherwise attack lasts until the ATTACK_END event returns the unit to idle.
                if (Data_主属性.状态_无法攻击)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }
                
                break;
            // Death waits for the DEATH_END event.
            case "death": break;
        }
    }
    public void 更新_动画更新()
    {
        //动画设置
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向, 1, 1) * Data_主属性.属性_尺寸;
        // Dividing by this object's y scale keeps the skeleton's world offset at 判断_高度 whatever
        // the unit's size.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);

        //动画
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            // A clip starts only when the wanted state differs from the playing one; other code
            // clears 动画_播放动画 to force a restart of the same state.
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            int 动画编号 = 0;
            switch (Data_主属性.动画_播放动画)
            {
                // Integer Random.Range excludes its upper bound, so the number here is 0 and clip
                // names come out as walk0, attack0 and so on; every other state keeps 0 too.
                case "walk": 动画编号 = Random.Range(0, 1); break;
                case "attack": 动画编号 = Random.Range(0, 1); break;
                case "death": 动画编号 = Random.Range(0, 1); break;
                case "bhit": 动画编号 = Random.Range(0, 1); break;
                case "hit": 动画编号 = Random.Range(0, 1); break;
            }

            bool 循环 = false;
            // Only idle, walk and yj loop; the other clips end through their events.
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "walk" || Data_主属性.动画_播放动画 == "yj") 
                循环 = true;

            TrackEntry 轨道动画 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 动画编号, 循环);
            // Hit reactions and stun blend in over 0.05 s so they show almost at once.
            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj")
                轨道动画.MixDuration = 0.05f;
        }
        //速度调整
        switch (Data_主属性.动画_播放动画)
        {
            // Attack and spell use the attack multiplier and the rest use the movement multiplier;
            // the 0.8–1.2 factor is rolled again every frame.
            case "idle":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f,1.2f);
                break;

            case "walk":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "attack":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;

            case "death":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;

            case "bhit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;

            case "hit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;

            case "yj":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "spell":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
        }
    }
    public void 更新_层更新()
    {
        // Higher units get a lower order and draw behind lower ones; y = 1.5 gives -150.
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    public void 更新_目标集判断()
    {
        // Units in the neutral row never scan.
        if (Data_主属性.判断_行 != 单位_行.中立)
        {
            List<Data_单位主属性> 行集合 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);

            // Cleared before the loop so it is true only if a unit passes the ranged check in this
            // scan.
            状态_射击 = false;
            for (int I = 0; I < 行集合.Count; I++)
            {
                if (行集合[I] != null)
                {
                    // Each passing unit becomes the target in turn; because a new candidate must
                    // be strictly closer than the current one, the scan ends holding the nearest
                    // one in range.
                    if (判断_目标判断(行集合[I]))
                    {
                        Data_主属性.判断_当前目标 = 行集合[I];
                    }
                    if (判断_目标判断_远程(行集合[I]))
                    {
                        状态_射击 = true;
                    }
                }
            }
        }
    }
    bool 判断_目标判断(Data_单位主属性 data) 
    {
        if (!(data.抗性_生命值 > 0)) return false;
        // 判断阵营相反
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;
        //是否能检测
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_近战) return false;
        //位置合法
        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空 || data.判断_碰撞类型 == 单位_碰撞类型.低矮))
            return false;
        //碰撞
        if (Data_主属性.移动_当前方向 > 0)
        {
            // Facing right, the target's x plus its collision radius must reach this unit's x; at
            // x = 5, a target at 4.8 with radius 0.3 gives 5.1 and passes.
            if (!(data.transform.position.x + data.判断_碰撞范围 >= transform.position.x)) return false;
        }
        else
        {
            if (!(data.transform.position.x - data.判断_碰撞范围 <= transform.position.x)) return false;
        }
        //范围内
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸) return false;
        //是否是需要的行
        if (data.判断_行 != Data_主属性.判断_行) return false;

        //AI判断
        if (Data_主属性.判断_当前目标 != null)
        {
            //距离是否更近
            if (data != Data_主属性.判断_当前目标 && 
            !((Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸) <
              (Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) -
               Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸))) return false;
        }

        // A target passes when its edge distance, |dx| − radius × size, is within 攻击_范围 × size.
        // With range 0.5, size 1 and radius 0.3, a unit 0.7 away scores 0.4 and passes. When
        // another target is held, a candidate at an equal distance fails.
        return true;
    }

    /// <summary>
    /// Same checks as melee but without range or nearest rules, so any live, detectable enemy ahead
    /// in the same row counts.
    /// </summary>
    bool 判断_目标判断_远程(Data_单位主属性 data)
    {
        if (!(data.抗性_生命值 > 0)) return false;
        // 判断阵营相反
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;
        //是否能检测
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_近战) return false;
        //位置合法
        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空 || data.判断_碰撞类型 == 单位_碰撞类型.低矮))
            return false;
        //碰撞
        if (Data_主属性.移动_当前方向 > 0)
        {
            if (!(data.transform.position.x + data.判断_碰撞范围 >= transform.position.x)) return false;
        }
        else
        {
            if (!(data.transform.position.x - data.判断_碰撞范围 <= transform.position.x)) return false;
        }
        //是否是需要的行
        if (data.判断_行 != Data_主属性.判断_行) return false;

        return true;
    }
    //====================响应====================
    void 响应_事件响应(Spine.TrackEntry Track, Spine.Event E)
    {
        // Events are told apart by their string payload, not by event name.
        switch (E.String)
        {
            //死亡
            case "DEATH_END":
                Destroy(gameObject);
                break;
            case "DEATH_SOUND":
                输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
                break;
            case "HIT_END": Data_主属性.动画_当前动画 = "idle"; break;
            case "ATTACK_END": Data_主属性.动画_当前动画 = "idle"; break;
            case "SPELL_END": Data_主属性.动画_当前动画 = "idle"; break;

            case "ATTACK":
                // A body at or below corpse health neither strikes nor shoots, even if its clip
                // raises the event.
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    // Rescans at the moment of the blow so the damage goes to the nearest valid
                    // target now, not to the last periodic result.
                    更新_目标集判断();
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        // One roll scales both force and knockback, so they vary together.
                        float 力度浮动 = Random.Range(0.75f, 1.25f);
                        输出.输出_伤害(Data_主属性.判断_当前目标.gameObject, gameObject,
                        (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害,
                        Data_主属性.攻击_力度 * 力度浮动,
                        Data_主属性.攻击_击退 * 力度浮动,
                        Data_主属性.移动_当前方向,
                        伤害_属性类型.物理,
                        伤害_弹药类型.近战,
                        ((Data_主属性.攻击_破甲比例) + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例,
                        Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透);
                        输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    }
                }
                break;
            case "SPELL":
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    输出.输出_音效(音效_射击[Random.Range(0, 音效_射击.Count)]);

                    // The bullet spawns a quarter of the unit's size ahead, in the facing
                    // direction.
                    Data_子弹主属性 子弹 = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.移动_当前方向 * 0.25f * Data_主属性.属性_尺寸, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();

                    子弹.判断_阵营 = Data_主属性.判断_阵营;
                    子弹.判断_主人 = Data_主属性;
                    输出.输出_阵营_子弹(子弹, 子弹.判断_阵营);
                    // The bullet carries twice the melee damage, force and knockback; armor break
                    // and penetration are not doubled.
                    子弹.攻击_伤害 = ((Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害)*2;
                    float 力度浮动 = Random.Range(0.75f, 1.25f);
                    子弹.攻击_击退 = (Data_主属性.攻击_击退 * 力度浮动) * 2;
                    子弹.攻击_力度 = (Data_主属性.攻击_力度 * 力度浮动) * 2;
                    子弹.攻击_破甲比例 = (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例;
                    子弹.攻击_防具穿透 = Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透;
                    子弹.判断_行 = Data_主属性.判断_行;
                    // One health point makes the bullet a single-hit object in the bullet's own
                    // logic.
                    子弹.抗性_生命值 = 1;
                    子弹.抗性_生命值_上限 = 1;
                    子弹.移动_移动方向 = new Vector2(Data_主属性.移动_当前方向, 0);
                    子弹.移动_移动速度 = 9f;
                    子弹.移动_前进方向 = Data_主属性.移动_当前方向;
                    子弹.判断_高度 = 0;
                    子弹.碰撞_碰撞箱上位置 = transform.position.x;
                    // The collision box is anchored at the shooter's x and refreshed before the
                    // bullet's first frame.
                    子弹.更新_碰撞箱更新();
                    子弹.transform.localScale = new Vector3(Data_主属性.移动_当前方向, 1, 1) * Data_主属性.属性_尺寸;
                }
                break;
        }
    }

    public void 事件响应_吸取铁制品()
    {
        // Having its iron pulled away removes the iron tag and armor for good, with no armor drop
        // shown.
        Data_主属性.判断_标签_铁制品 = false;
        Data_主属性.抗性_防具_掉落显示 = false;
        Data_主属性.抗性_防具_生命值 = 0;
    }

    public void 事件响应_伤害(object[] A)
    {
        // A[0] is not read here; indices 1 to 7 hold attacker, damage, force, knockback,
        // direction, damage type and ammo type.
        GameObject 攻击者  = (GameObject)A[1];
        float      攻击伤害= (float)A[2];
        float 基础攻击力度 = (float)A[3];
        float 基础攻击击退 = (float)A[4];
        float 基础攻击方向 = (float)A[5];
        伤害_属性类型 攻击属性 = (伤害_属性类型)A[6];
        伤害_弹药类型 攻击弹药 = (伤害_弹药类型)A[7];

        float 防具额外力度 = 0;
        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            防具额外力度 = Data_主属性.抗性_防具_力度;
        }

        // Force adds up until it passes a threshold. With 抗性_力度 10 and no armor, more than 20
        // gives bhit with knockback ×4, and more than 10 gives hit with knockback ×2. Either one
        // resets the total.
        Data_主属性.抗性_累计力度 += 基础攻击力度;
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具额外力度) * 2)
        {
            输出.输出_击退(gameObject, 基础攻击击退 * 4, 基础攻击方向);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                // A living unit turns to face the attacker; a corpse keeps its facing.
                Data_主属性.移动_当前方向 = -基础攻击方向;
            }
            Data_主属性.抗性_累计力度 = 0;
        }
        // Skipped while already in bhit, so a light hit cannot downgrade a heavy reaction.
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具额外力度) && Data_主属性.动画_当前动画 != "bhit")
        {
            输出.输出_击退(gameObject, 基础攻击击退 * 2, 基础攻击方向);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "hit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -基础攻击方向;
            }
            Data_主属性.抗性_累计力度 = 0;
        }
    }
}
