/*
 * Drives one melee unit's behaviour as a string-keyed animation state machine over the shared
 * Data_单位主属性 record. Each frame, Update decays stagger and checks death, picks the next state,
 * restarts the Spine clip when that state changes, and sets draw order. Target scans run on a
 * repeating timer from Start and again on each ATTACK event. Spine events are where damage is
 * dealt and where finished clips hand control back to idle. 事件响应_伤害 takes incoming hits and can
 * interrupt any state with hit or bhit. Two strings are compared to detect a state change: 动画_当前动画
 * is the wanted state and 动画_播放动画 is the one playing.
 */
using Spine;
using System.Collections.Generic;
using UnityEngine;
using AnimationState = Spine.AnimationState;

public class AI_菜问 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_上勾拳 = new List<AudioClip>();

    void Start()
    {
        // Each unit delays its first scan by the manager's running 检测单位_时间点, which grows by one
        // frame's deltaTime per spawned unit and wraps to 0 past 检测单位_时间上限. This spreads the
        // repeating scans of many units over different frames.
        Manager_游戏管理器 Manager = Manager_游戏管理器.GetManager;
        if (Manager != null)
        {
            InvokeRepeating("更新_目标集判断", Manager.检测单位_时间点, Manager.检测单位_时间间隔);
            Manager.检测单位_时间点 += Time.deltaTime;
            if (Manager.检测单位_时间点 > Manager.检测单位_时间上限)
            {
                Manager.检测单位_时间点 = 0;
            }
        }
        // Outside sandbox mode, a unit that has not been initialised starts in "redy", and the
        // REDY_END event later moves it to idle. Otherwise it starts directly in idle.
        if (!Data_主属性.状态_初始化 && !Manager_UI管理器.GetManager.沙盒_沙盒模式)
        {
            Data_主属性.动画_当前动画 = "redy";
        }
        else
        {
            Data_主属性.动画_当前动画 = "idle";
        }
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
        // Running one Update here applies the first state, scale and clip right away. 状态_初始化 is
        // set only after that call.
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
    void 更新_生命值更新()
    {
        if (Data_主属性.抗性_累计力度 > 0)
        {
            // Stagger force decays toward 0 by a fraction of deltaTime/3 times game speed each
            // frame. For example, 10 with deltaTime 0.03 at speed 1 moves by 1% to 9.9.
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0, (Time.deltaTime / 3) * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }
        if (Data_主属性.抗性_生命值 <= 0)
        {
            Data_主属性.动画_当前动画 = "death";
        }
    }
    public void 更新_状态更新()
    {
        // While idle, facing returns to the unit's forward direction. Attacks below override this
        // toward the target.
        if (Data_主属性.动画_当前动画 == "idle")
        {
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The attack cooldown fills in scaled time, so slowed global or attack animation
            // speeds also slow how often the unit can attack.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }
        // The kept target is revalidated every frame, so a target that dies, leaves range or
        // changes row is dropped before the switch uses it.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        // Stun forces the looping "yj" state unless the unit is dying or reacting to a hit. When
        // stun reaches 0, "yj" falls back to idle.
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
                if (Data_主属性.状态_无法攻击 == false && Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
                {
                    // The finisher "spell" is chosen when one hit's base damage covers the
                    // target's life above its corpse threshold. For example, life 30, corpse 0 and
                    // damage 40 gives 30 <= 40, so spell; life 50 gives attack.
                    if (Data_主属性.判断_当前目标.抗性_生命值 - Data_主属性.判断_当前目标.抗性_生命值_尸体 <= Data_主属性.攻击_伤害)
                    {
                        if (Data_主属性.动画_当前动画 != "spell")
                        {
                            if (Data_主属性.判断_当前目标.transform.position.x > transform.position.x)
                            {
                                Data_主属性.移动_当前方向 = 1;
                            }
                            else
                            {
                                Data_主属性.移动_当前方向 = -1;
                            }
                            // Clearing the playing name makes 更新_动画更新 see a mismatch and restart
                            // the clip, even when the new state has the same name as the old one.
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "spell";
                            Data_主属性.攻击_间隔 = 0;
                        }
                    }
                    else
                    {
                        if (Data_主属性.动画_当前动画 != "attack")
                        {
                            if (Data_主属性.判断_当前目标.transform.position.x > transform.position.x)
                            {
                                Data_主属性.移动_当前方向 = 1;
                            }
                            else
                            {
                                Data_主属性.移动_当前方向 = -1;
                            }
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "attack";
                            Data_主属性.攻击_间隔 = 0;
                        }
                    }
                }
                break;
            case "cp":
                // During the idle gesture the unit can still start an attack.
                if (Data_主属性.状态_无法攻击 == false && Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
                {
                    if (Data_主属性.判断_当前目标.抗性_生命值 - Data_主属性.判断_当前目标.抗性_生命值_尸体 <= Data_主属性.攻击_伤害)
                    {
                        if (Data_主属性.动画_当前动画 != "spell")
                        {
                            if (Data_主属性.判断_当前目标.transform.position.x > transform.position.x)
                            {
                                Data_主属性.移动_当前方向 = 1;
                            }
                            else
                            {
                                Data_主属性.移动_当前方向 = -1;
                            }
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "spell";
                            Data_主属性.攻击_间隔 = 0;
                        }
                    }
                    else
                    {
                        if (Data_主属性.动画_当前动画 != "attack")
                        {
                            if (Data_主属性.判断_当前目标.transform.position.x > transform.position.x)
                            {
                                Data_主属性.移动_当前方向 = 1;
                            }
                            else
                            {
                                Data_主属性.移动_当前方向 = -1;
                            }
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "attack";
                            Data_主属性.攻击_间隔 = 0;
                        }
                    }
                }
                break;
            case "attack":
                // An attack already under way is cut back to idle once 状态_无法攻击 is set.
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
    public void 更新_动画更新()
    {
        // The sign of 移动_当前方向 mirrors the whole unit horizontally, while 属性_尺寸 scales it evenly.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            // The Spine clip name is the state plus a variant number, such as "attack0". The int
            // overload of Random.Range excludes its maximum, so (0, 1) gives 0 and "cp" picks
            // "cp0" or "cp1". States not listed, such as idle, use variant 0.
            int 动画编号 = 0;
            switch (Data_主属性.动画_播放动画)
            {
                case "attack":
                    {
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
                        动画编号 = Random.Range(0, 2);
                        break;
                    }
            }
            // Only idle and yj loop. Every other clip plays once and relies on its *_END event to
            // move the state on.
            bool 动画循环 = false;
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "yj")
            {
                动画循环 = true;
            }
            TrackEntry Track = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 动画编号.ToString(), 动画循环);
            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj" || 
                Data_主属性.动画_播放动画 == "attack" || Data_主属性.动画_播放动画 == "spell")
            {
                // Reaction and attack clips blend in over 0.05 s so they start almost instantly.
                Track.MixDuration = 0.05f;
            }
        }
        // Playback speed is recomputed every frame with a fresh random jitter. Attack and spell
        // use the attack multiplier and a faster 1.2 to 1.4 range, and all other states use the
        // move multiplier with 0.8 to 1.2.
        switch (Data_主属性.动画_播放动画)
        {
            case "idle":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                    break;
                }
            case "redy":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                    break;
                }
            case "bhit":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                    break;
                }
            case "hit":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                    break;
                }
            case "yj":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                    break;
                }
            case "cp":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                    break;
                }
            case "death":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                    break;
                }
            case "attack":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(1.2f, 1.4f);
                    break;
                }
            case "spell":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(1.2f, 1.4f);
                    break;
                }
        }
    }
    public void 更新_层更新()
    {
        // A lower y position gives a higher sorting order, so units nearer the bottom draw in
        // front. For example, y = 2.5 gives -250 and y = -1 gives 100.
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    public void 更新_目标集判断()
    {
        // No scan runs during "spell", so the finisher keeps the target it was started on.
        // Neutral-row units never scan.
        if (Data_主属性.动画_当前动画 != "spell" && Data_主属性.判断_行 != 单位_行.中立)
        {
            List<Data_单位主属性> 集 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            // Each accepted candidate becomes the current target, and 判断_目标判断 accepts a new
            // candidate only if it is strictly closer than the current one. After the loop, the
            // target is the nearest valid enemy, and the earlier one wins a tie.
            for (int i = 0; i < 集.Count; i++)
            {
                if (集[i] != null && 判断_目标判断(集[i]))
                {
                    Data_主属性.判断_当前目标 = 集[i];
                }
            }
        }
    }
    /// <summary>
    /// Returns whether data may be this unit's target. Rejects corpses, same-camp units,
    /// undetectable units, unsuitable collision types, units out of range, units on another row,
    /// and units not closer than the current target.
    /// </summary>
    bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= data.抗性_生命值_尸体)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_近战)
        {
            return false;
        }
        // Only ground, low-air and low units can be hit in melee.
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
        {
            return false;
        }
        // Distance is measured to the target's edge, which is the centre gap minus its scaled
        // collision radius. For example, a gap of 3 with radius 0.5 at size 1 gives 2.5, which
        // exceeds a range of 2 at size 1, so the candidate is rejected.
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸 || data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        // The current target passes this step itself, so it is kept while still valid.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 >=
                    Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸)
                {
                    return false;
                }
            }
        }
        return true;
    }

    void 响应_事件响应(TrackEntry Track, global::Spine.Event E)
    {
        // Dispatches on the string carried by Spine events in the clips. The *_END events move the
        // state machine on, and ATTACK and SPELL deal the hits.
        switch (E.String)
        {
            case "DEATH_END":
                {
                    // The unit's GameObject is removed only when the death clip signals its end.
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
                    // Random.Range(0, 10) yields 0 to 9, so each idle cycle has a 1 in 10 chance
                    // to play the "cp" gesture.
                    if (Random.Range(0, 10) == 1)
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "cp";
                    }
                    break;
                }
            case "CP_END":
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                    break;
                }
            case "HIT_END":
                {
                    Data_主属性.动画_当前动画 = "idle";
                    break;
                }
            case "SPELL_END":
                {
                    Data_主属性.动画_当前动画 = "idle";
                    break;
                }
            case "ATTACK_END":
                {
                    Data_主属性.动画_当前动画 = "idle";
                    break;
                }
            case "ATTACK":
                {
                    // Targets are rescanned at the hit frame, so the swing lands on the nearest
                    // valid enemy at that moment rather than the one chosen at wind-up.
                    更新_目标集判断();
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        // If the target became killable during the swing, the swing turns into the
                        // spell finisher and this event deals no damage.
                        if (Data_主属性.判断_当前目标.抗性_生命值 - Data_主属性.判断_当前目标.抗性_生命值_尸体 <= Data_主属性.攻击_伤害)
                        {
                            if (Data_主属性.动画_当前动画 != "spell")
                            {
                                if (Data_主属性.判断_当前目标.transform.position.x > transform.position.x)
                                {
                                    Data_主属性.移动_当前方向 = 1;
                                }
                                else
                                {
                                    Data_主属性.移动_当前方向 = -1;
                                }
                                Data_主属性.动画_播放动画 = "";
                                Data_主属性.动画_当前动画 = "spell";
                                Data_主属性.攻击_间隔 = 0;
                            }
                        }
                        else
                        {
                            float 力度修正 = Random.Range(0.75f, 1.25f);
                            float 击退系数 = 1;
                            // Knockback is dropped when the target's edge is beyond 75% of the
                            // reach. For example, a range of 2 at size 1 gives a threshold of 1.5.
                            if (Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸 > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸 * 0.75f)
                            {
                                击退系数 = 0;
                            }
                            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                            输出.输出_伤害(Data_主属性.判断_当前目标.gameObject, gameObject, (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害, Data_主属性.攻击_力度 * 力度修正, Data_主属性.攻击_击退 * 力度修正 * 击退系数, Data_主属性.移动_当前方向, 伤害_属性类型.物理, 伤害_弹药类型.近战, (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例, Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透);
                        }
                    }
                    break;
                }
            case "SPELL":
                {
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        float 力度修正 = Random.Range(0.75f, 1.25f);
                        输出.输出_音效(音效_上勾拳[Random.Range(0, 音效_上勾拳.Count)]);
                        输出.输出_伤害(Data_主属性.判断_当前目标.gameObject, gameObject, (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害, Data_主属性.攻击_力度 * 力度修正 * 6, Data_主属性.攻击_击退 * 力度修正 * 6, Data_主属性.移动_当前方向, 伤害_属性类型.物理, 伤害_弹药类型.近战, (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例, Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透);
                        // The finisher hits with 6 times the force and knockback. It then sets the
                        // target's life to 0 and its launch values to 16 along facing and 8
                        // upward.
                        Data_主属性.判断_当前目标.抗性_生命值 = 0;
                        Data_主属性.判断_当前目标.部件_击飞X = Data_主属性.移动_当前方向 * 16;
                        Data_主属性.判断_当前目标.部件_击飞Y = 8;
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// A[0] is not read here. Elements 1 to 7 must be boxed as exactly GameObject, float, float,
    /// float, float, 伤害_属性类型 and 伤害_弹药类型, or the unboxing casts throw.
    /// </summary>
    public void 事件响应_伤害(object[] A)
    {
        GameObject 攻击者 = (GameObject)A[1];
        float 伤害 = (float)A[2];
        float 力度 = (float)A[3];
        float 击退 = (float)A[4];
        float 方向 = (float)A[5];
        伤害_属性类型 属性类型 = (伤害_属性类型)A[6];
        伤害_弹药类型 弹药类型 = (伤害_弹药类型)A[7];
        float 防具力度 = 0;
        // Armour adds its force resistance only while armour life remains.
        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            防具力度 = Data_主属性.抗性_防具_力度;
        }
        Data_主属性.抗性_累计力度 += 力度;
        // Force above twice the threshold causes a heavy reaction "bhit" with 4 times the
        // knockback. For example, a threshold of 5 and no armour means accumulated 12 > 10 gives
        // bhit, while 7 gives the lighter hit.
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具力度) * 2)
        {
            输出.输出_击退(gameObject, 击退 * 4, 方向);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                // A living unit turns to face the attacker, opposite the hit's direction.
                Data_主属性.移动_当前方向 = 0 - 方向;
            }
            // Resetting the force to 0 makes the lighter check below fail on the same call.
            Data_主属性.抗性_累计力度 = 0;
        }
        if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 防具力度)
        {
            // A heavy reaction already playing is not downgraded to "hit".
            if (Data_主属性.动画_当前动画 != "bhit")
            {
                输出.输出_击退(gameObject, 击退 * 2, 方向);
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "hit";
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    Data_主属性.移动_当前方向 = 0 - 方向;
                }
                Data_主属性.抗性_累计力度 = 0;
            }
        }
    }
}
