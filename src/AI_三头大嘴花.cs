/*
 * Drives a stationary three-headed melee unit that shares one body animation track with three
 * separately animated head tracks. A repeating scan picks a nearest valid enemy for each head: the
 * middle head attacks its own row, and the outer heads prefer the rows on either side but fall
 * back to the middle target. Each frame, Update decays stagger, advances the head cooldowns, and
 * starts a head attack only while the body is idle. It then syncs scale, the body animation and
 * the sorting order. Spine animation events then land the bite, swallow or damage the target and
 * return heads to idle. Incoming hits build up force until the body plays a hit or big-hit
 * reaction.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Rendering;
using Random = UnityEngine.Random;

/// <summary>
/// All state is read from and written to the shared unit data in Data_主属性, which must be assigned
/// before Start runs.
/// </summary>
public class AI_三头大嘴花 : MonoBehaviour
{
    [Header("组件")] public Data_单位主属性 Data_主属性;
    [Header("音效")] public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_咀嚼 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();

    /// <summary>
    /// While this is above zero, hit and big-hit reactions switch to their "jj_" animation
    /// variants.
    /// </summary>
    [Header("吞噬")] public float 吞噬_时间 = 0f;
    public int 吞噬_消化次数 = 0;

    /// <summary>
    /// Per-head state strings used by this class are "null", "idle" and "attack"; a head can start
    /// a new attack only when its string is not "attack".
    /// </summary>
    [Header("状态")] public string 状态_头1;
    public string 状态_头2;
    public string 状态_头3;
    /// <summary>
    /// Set when a head's bite swallowed its target, so the next ATTACK_END event for that head
    /// plays the swallow animation instead of returning to idle.
    /// </summary>
    public bool 状态_头1吞噬 = false;
    public bool 状态_头2吞噬 = false;
    public bool 状态_头3吞噬 = false;
    /// <summary>
    /// Per-head cooldown timers that count up toward 攻击_间隔上限; a head is ready once its timer
    /// reaches that cap.
    /// </summary>
    public float 状态_头1攻击间隔 = 0f;
    public float 状态_头2攻击间隔 = 0f;
    public float 状态_头3攻击间隔 = 0f;
    /// <summary>
    /// True when head 1 or head 3 aimed its current attack at an adjacent row, which decides which
    /// scan is re-run at the moment of impact.
    /// </summary>
    public bool 状态_头1方向 = false;
    public bool 状态_头3方向 = false;
    /// <summary>
    /// Shared gap between head attacks: any head starting an attack sets it to 0.25, and no head
    /// can start another until it counts back to zero.
    /// </summary>
    public float 状态_间隔 = 0f;
    public Data_单位主属性 状态_头1目标 = null;
    public Data_单位主属性 状态_头2目标 = null;
    public Data_单位主属性 状态_头3目标 = null;

    private void Start()
    {
        Manager_游戏管理器 manager = Manager_游戏管理器.GetManager;
        if (manager != null)
        {
            // Staggers target scans across units: each new unit starts its InvokeRepeating at the
            // manager's current offset, then pushes that offset forward, wrapping to zero past the
            // upper limit.
            InvokeRepeating("更新_目标集判断", manager.检测单位_时间点, manager.检测单位_时间间隔);
            manager.检测单位_时间点 += Time.deltaTime;
            if (manager.检测单位_时间点 > manager.检测单位_时间上限)
                manager.检测单位_时间点 = 0f;
        }

        // A fresh unit outside sandbox mode starts in "redy" and waits for the REDY_END event to
        // go idle, while an already initialized unit, or any unit in sandbox mode, starts idle at
        // once.
        if (!Data_主属性.状态_初始化 && !Manager_UI管理器.GetManager.沙盒_沙盒模式) Data_主属性.动画_当前动画 = "redy";
        else Data_主属性.动画_当前动画 = "idle";

        状态_头1 = "null";
        // Tracks 1 to 3 belong to the three heads and start on the "null" animation; track 0 is
        // the body and track 4 is set every frame in 更新_生命值更新.
        Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "null", true).MixDuration = 0.05f;

        状态_头2 = "null";
        Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "null", true).MixDuration = 0.05f;

        状态_头3 = "null";
        Data_主属性.Data_Ske.AnimationState.SetAnimation(3, "null", true).MixDuration = 0.05f;

        // Cooldowns start at the cap, so every head may attack as soon as it has a target and the
        // body is idle.
        状态_头1攻击间隔 = Data_主属性.攻击_间隔上限;
        状态_头2攻击间隔 = Data_主属性.攻击_间隔上限;
        状态_头3攻击间隔 = Data_主属性.攻击_间隔上限;
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
        // Runs one full update immediately so scale, animation and sorting order are applied
        // before the first rendered frame, and only then flags the unit as initialized.
        Update();
        Data_主属性.状态_初始化 = true;
    }

    private void Update()
    {
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
        更新_层更新();
    }

    private void 更新_生命值更新()
    {
        // Decays accumulated hit force toward zero. For example, with force 10, deltaTime 0.03 and
        // game speed 1, the lerp factor is 0.01 and the force drops to 9.9 that frame.
        if (Data_主属性.抗性_累计力度 > 0f)
            Data_主属性.抗性_累计力度 =
                Mathf.Lerp(Data_主属性.抗性_累计力度, 0, Time.deltaTime / 3f * Manager_游戏管理器.GetManager.游戏属性_游戏速度);

        Data_主属性.Data_Ske.AnimationState.SetAnimation(4, "zt2", true);
        // Death is only requested here; the object is destroyed later when the death animation
        // raises DEATH_END.
        if (Data_主属性.抗性_生命值 <= 0f) Data_主属性.动画_当前动画 = "death";
    }

    public void 更新_状态更新()
    {
        // Facing is reset to the forward direction only in these calm states, so the facing set by
        // a hit reaction holds for the duration of hit, big-hit and stun animations.
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        // All cooldowns scale with the global, attack-animation and game-speed multipliers, so
        // slow effects or a paused game also slow the rate of head attacks.
        if (状态_头1攻击间隔 < Data_主属性.攻击_间隔上限)
            状态_头1攻击间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 *
                          Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        if (状态_头2攻击间隔 < Data_主属性.攻击_间隔上限)
            状态_头2攻击间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 *
                          Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        if (状态_头3攻击间隔 < Data_主属性.攻击_间隔上限)
            状态_头3攻击间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 *
                          Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        if (状态_间隔 > 0f)
            状态_间隔 -= Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 *
                      Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        // Drops the main target once it no longer passes the row, range and visibility checks, for
        // example after it dies or moves out of reach.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标)) 
            Data_主属性.判断_当前目标 = null;

        // Stun overrides every body state except death and the two hit reactions, and the body
        // returns to idle once the stun timer is no longer positive.
        if (Data_主属性.状态_晕厥 > 0f)
        {
            if (Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit")
                Data_主属性.动画_当前动画 = "yj";
        }
        else if (Data_主属性.动画_当前动画 == "yj")
        {
            Data_主属性.动画_当前动画 = "idle";
        }

        // Outside idle, every head is put back on the "null" animation and its state string is set
        // to "null", so heads never keep biting during reactions, stun or death.
        if (Data_主属性.动画_当前动画 != "idle")
        {
            if (状态_头1 != "null")
            {
                状态_头1 = "null";
                Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "null", true);
            }

            if (状态_头2 != "null")
            {
                状态_头2 = "null";
                Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "null", true);
            }

            if (状态_头3 != "null")
            {
                状态_头3 = "null";
                Data_主属性.Data_Ske.AnimationState.SetAnimation(3, "null", true);
            }
        }

        switch (Data_主属性.动画_当前动画)
        {
            case "idle":
            {
                if (!Data_主属性.状态_无法攻击)
                {
                    // Heads are checked in order 1, 2, 3, and the first ready head sets the shared
                    // 0.25 gap, so at most one head starts an attack in a given frame.
                    if (状态_头1目标 != null && 状态_头1攻击间隔 >= Data_主属性.攻击_间隔上限 && 状态_间隔 <= 0f && 状态_头1 != "attack")
                    {
                        状态_间隔 = 0.25f;
                        状态_头1 = "attack";
                        // A target in the unit's own row uses the straight bite, and a target in
                        // another row uses the "FX" variant with the direction flag set.
                        if (状态_头1目标.判断_行 == Data_主属性.判断_行)
                        {
                            状态_头1方向 = false;
                            Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "T1attack", false);
                        }
                        else
                        {
                            状态_头1方向 = true;
                            Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "T1attackFX", false);
                        }

                        // Resetting to a small random value around zero, rather than exactly zero,
                        // keeps the three heads' cooldowns from staying in lockstep.
                        状态_头1攻击间隔 = Random.Range(-0.1f, 0.1f);
                    }

                    if (状态_头2目标 != null && 状态_头2攻击间隔 >= Data_主属性.攻击_间隔上限 && 状态_间隔 <= 0f && 状态_头2 != "attack")
                    {
                        状态_间隔 = 0.25f;
                        状态_头2 = "attack";
                        Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "T2attack", false);
                        状态_头2攻击间隔 = Random.Range(-0.1f, 0.1f);
                    }

                    if (状态_头3目标 != null && 状态_头3攻击间隔 >= Data_主属性.攻击_间隔上限 && 状态_间隔 <= 0f && 状态_头3 != "attack")
                    {
                        状态_间隔 = 0.25f;
                        状态_头3 = "attack";

                        if (状态_头3目标.判断_行 == Data_主属性.判断_行)
                        {
                            状态_头3方向 = false;
                            Data_主属性.Data_Ske.AnimationState.SetAnimation(3, "T3attack", false);
                        }
                        else
                        {
                            状态_头3方向 = true;
                            Data_主属性.Data_Ske.AnimationState.SetAnimation(3, "T3attackFX", false);
                        }

                        状态_头3攻击间隔 = Random.Range(-0.1f, 0.1f);
                    }
                }

                break;
            }
        }
    }

    public void 更新_动画更新()
    {
        // The sign of the current direction flips the whole unit horizontally while keeping its
        // size uniform.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        // Lifts the skeleton by the unit's height, divided by this object's y scale so that the
        // offset stays the same after scaling.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);
        // The body animation restarts only when the requested state changes; a hit reaction clears
        // 动画_播放动画 to force a restart even of the same state.
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            int 动画后缀 = 0;
            switch (Data_主属性.动画_播放动画)
            {
                case "attack":
                    // Integer Random.Range excludes the upper bound, so these suffixes are always
                    // 0 (for example "attack0"), while "cp" chooses among "cp0", "cp1" and "cp2".
                    动画后缀 = Random.Range(0, 1);
                    break;
                case "death":
                    动画后缀 = Random.Range(0, 1);
                    break;
                case "bhit":
                    动画后缀 = Random.Range(0, 1);
                    break;
                case "hit":
                    动画后缀 = Random.Range(0, 1);
                    break;
                case "cp":
                    动画后缀 = Random.Range(0, 3);
                    break;
            }

            var 循环判断 = false;
            // Only idle, stun and "jj" loop; every other body state plays once and relies on an
            // end event to leave it.
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "yj" || Data_主属性.动画_播放动画 == "jj") 循环判断 = true;
            var 动画轨道 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 动画后缀, 循环判断);


            // While 吞噬_时间 is positive, the hit animation just started is replaced by its "jj_"
            // version, which keeps the same suffix and loop flag.
            if (吞噬_时间 > 0f && Data_主属性.动画_播放动画 == "hit") 动画轨道 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "jj_hit" + 动画后缀, 循环判断);
            if (吞噬_时间 > 0f && Data_主属性.动画_播放动画 == "bhit") 动画轨道 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "jj_bhit" + 动画后缀, 循环判断);
            // Reactions and stun blend in over 0.05 seconds so they cut in almost immediately.
            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj") 动画轨道.MixDuration = 0.05f;
        }

        // The time scale is recomputed every frame with a fresh random factor, so most states
        // jitter in speed, and "jj" is the only one without jitter.
        switch (Data_主属性.动画_播放动画)
        {
            case "idle":
                // Idle also scales with the attack multiplier because the head attacks play on top
                // of the idle body.
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Data_主属性.状态_攻击动画 *
                                                              Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "redy":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                              Random.Range(0.8f, 1.2f);
                break;
            case "bhit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                              Random.Range(0.8f, 1.2f);
                break;
            case "hit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                              Random.Range(0.8f, 1.2f);
                break;
            case "yj":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                              Random.Range(0.8f, 1.2f);
                break;
            case "cp":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                              Random.Range(0.8f, 1.2f);
                break;
            case "jj":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                              1f;
                break;
            case "death":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                              Random.Range(0.8f, 1.2f);
                break;
            case "ts":
                // Attack-type states use the attack multiplier instead of the movement multiplier.
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                              Random.Range(0.7f, 1.1f);
                break;
            case "attack":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                              Random.Range(0.9f, 1.3f);
                break;
        }
    }

    public void 更新_层更新()
    {
        // Units lower on screen draw in front. For example, y = 1.5 gives sorting order -150, and
        // y = -2 gives 200.
        Data_主属性.Data_Ske.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    /// <summary>
    /// Full rescan called by InvokeRepeating: head 1 takes the nearest target one row below in 判断_行
    /// value, head 3 one row above, and head 2 the main target in the unit's own row.
    /// </summary>
    public void 更新_目标集判断()
    {
        // Units in the neutral row never look for targets and keep whatever head targets they
        // already have.
        if (Data_主属性.判断_行 != 单位_行.中立)
        {
            状态_头1目标 = null;
            状态_头2目标 = null;
            状态_头3目标 = null;
            Manager_游戏管理器 manager = Manager_游戏管理器.GetManager;
            List<Data_单位主属性> Units = new List<Data_单位主属性>();
            // Rows are found by adding or subtracting 1 from the row enum; the null checks skip
            // rows the manager does not return a list for.
            if (manager.单位集_获取(Data_主属性.判断_行) != null) Units.AddRange(manager.单位集_获取(Data_主属性.判断_行));
            if (manager.单位集_获取(Data_主属性.判断_行 + 1) != null) Units.AddRange(manager.单位集_获取(Data_主属性.判断_行 + 1));
            if (manager.单位集_获取(Data_主属性.判断_行 - 1) != null) Units.AddRange(manager.单位集_获取(Data_主属性.判断_行 - 1));
            for (int i = 0; i < Units.Count; i++)
            {
                if (Units[i] != null)
                {
                    // Because each check rejects candidates that are not strictly closer than the
                    // current pick, the loop ends holding the nearest unit for each outer head.
                    if (判断_目标判断_上(Units[i])) 状态_头1目标 = Units[i];
                    if (判断_目标判断_下(Units[i])) 状态_头3目标 = Units[i];
                }
            }

            // The main target is not cleared before this pass, so a still-valid previous target
            // stays unless a strictly closer unit in the same row replaces it.
            Units = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < Units.Count; i++)
            {
                if (Units[i] != null)
                {
                    if (判断_目标判断(Units[i])) Data_主属性.判断_当前目标 = Units[i];
                }
            }

            // The outer heads fall back to the main target when their adjacent rows have nothing
            // in reach.
            状态_头2目标 = Data_主属性.判断_当前目标;
            if (状态_头1目标 == null) 状态_头1目标 = Data_主属性.判断_当前目标;
            if (状态_头3目标 == null) 状态_头3目标 = Data_主属性.判断_当前目标;
        }
    }
    
    /// <summary>
    /// Rescans only the row below for head 1, used when its angled bite lands so that the hit goes
    /// to the nearest unit at that moment.
    /// </summary>
    public void 更新_目标集判断_上()
    {
        if (Data_主属性.判断_行 != 单位_行.中立)
        {
            状态_头1目标 = null;
            Manager_游戏管理器 manager = Manager_游戏管理器.GetManager;
            List<Data_单位主属性> Units = new List<Data_单位主属性>();
            if (manager.单位集_获取(Data_主属性.判断_行 - 1) != null) Units.AddRange(manager.单位集_获取(Data_主属性.判断_行 - 1));
            for (int i = 0; i < Units.Count; i++)
            {
                if (Units[i] != null)
                {
                    if (判断_目标判断_上(Units[i])) 状态_头1目标 = Units[i];
                }
            }
        }
    }
    
    /// <summary>
    /// Rescans only the row above for head 3 at the moment of its angled bite.
    /// </summary>
    public void 更新_目标集判断_下()
    {
        if (Data_主属性.判断_行 != 单位_行.中立)
        {
            状态_头3目标 = null;
            Manager_游戏管理器 manager = Manager_游戏管理器.GetManager;
            List<Data_单位主属性> Units = new List<Data_单位主属性>();
            if (manager.单位集_获取(Data_主属性.判断_行 + 1) != null) Units.AddRange(manager.单位集_获取(Data_主属性.判断_行 + 1));
            for (int i = 0; i < Units.Count; i++)
            {
                if (Units[i] != null)
                {
                    if (判断_目标判断_下(Units[i])) 状态_头3目标 = Units[i];
                }
            }
        }
    }
    
    /// <summary>
    /// Rescans the unit's own row, and then points all three heads at the main target, overwriting
    /// any adjacent-row targets until the next full scan.
    /// </summary>
    public void 更新_目标集判断_中()
    {
        if (Data_主属性.判断_行 != 单位_行.中立)
        {
            状态_头1目标 = null;
            状态_头2目标 = null;
            状态_头3目标 = null;
            Manager_游戏管理器 manager = Manager_游戏管理器.GetManager;
            List<Data_单位主属性> Units = new List<Data_单位主属性>();
            if (manager.单位集_获取(Data_主属性.判断_行) != null) Units.AddRange(manager.单位集_获取(Data_主属性.判断_行));
            for (int i = 0; i < Units.Count; i++)
            {
                if (Units[i] != null)
                {
                    if (判断_目标判断(Units[i])) Data_主属性.判断_当前目标 = Units[i];
                }
            }

            状态_头1目标 = Data_主属性.判断_当前目标;
            状态_头2目标 = Data_主属性.判断_当前目标;
            状态_头3目标 = Data_主属性.判断_当前目标;
        }
    }

    /// <summary>
    /// Tests whether a unit can be the main target: it must be alive, not swallowed, on another
    /// side, detectable, of a ground, low-air or low kind, not behind the unit, within reach, in
    /// the same row, and strictly closer than the current main target.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= data.抗性_生命值_尸体) return false;
        if (data.状态_被吞噬) return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;
        if (data.无法检测_真实) return false;
        if (data.无法检测_隐形) return false;
        if (data.无法检测_近战) return false;
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮) return false;
        // Facing right (direction > 0), a unit is behind when its x plus its collision range is
        // still left of this unit; facing left, the test is mirrored.
        if (Data_主属性.移动_当前方向 > 0)
        {
            if (data.transform.position.x + data.判断_碰撞范围 < transform.position.x) return false;
        }
        else
        {
            if (data.transform.position.x - data.判断_碰撞范围 > transform.position.x) return false;
        }

        // Reach is measured edge to edge. For example, with this unit at x 0, a target at x 3 with
        // range 0.5 and size 1, and attack range 2 with size 1, 3 − 0.5 = 2.5 > 2, so the target
        // is rejected.
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸) return false;
        if (data.判断_行 != Data_主属性.判断_行) return false;
        // Ties count as not closer, so among equally distant units the one found first is kept.
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标 && Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 >= Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸) return false;
        return true;
    }

    /// <summary>
    /// Same filter as 判断_目标判断, but it requires the row one below and compares only against head 1's
    /// current target.
    /// </summary>
    private bool 判断_目标判断_上(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= data.抗性_生命值_尸体) return false;
        if (data.状态_被吞噬) return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;
        if (data.无法检测_真实) return false;
        if (data.无法检测_隐形) return false;
        if (data.无法检测_近战) return false;
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮) return false;
        if (Data_主属性.移动_当前方向 > 0)
        {
            if (data.transform.position.x + data.判断_碰撞范围 < transform.position.x) return false;
        }
        else
        {
            if (data.transform.position.x - data.判断_碰撞范围 > transform.position.x) return false;
        }

        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸) return false;
        if (data.判断_行 != Data_主属性.判断_行 - 1) return false;
        if (状态_头1目标 != null && data != 状态_头1目标 && Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 >= Mathf.Abs(transform.position.x - 状态_头1目标.transform.position.x) - 状态_头1目标.判断_碰撞范围 * 状态_头1目标.属性_尺寸) return false;
        return true;
    }
    
    /// <summary>
    /// Same filter, but it requires the row one above and compares only against head 3's current
    /// target.
    /// </summary>
    private bool 判断_目标判断_下(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= data.抗性_生命值_尸体) return false;
        if (data.状态_被吞噬) return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;
        if (data.无法检测_真实) return false;
        if (data.无法检测_隐形) return false;
        if (data.无法检测_近战) return false;
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮) return false;
        if (Data_主属性.移动_当前方向 > 0)
        {
            if (data.transform.position.x + data.判断_碰撞范围 < transform.position.x) return false;
        }
        else
        {
            if (data.transform.position.x - data.判断_碰撞范围 > transform.position.x) return false;
        }

        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸) return false;
        if (data.判断_行 != Data_主属性.判断_行 + 1) return false;
        if (状态_头3目标 != null && data != 状态_头3目标 && Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 >= Mathf.Abs(transform.position.x - 状态_头3目标.transform.position.x) - 状态_头3目标.判断_碰撞范围 * 状态_头3目标.属性_尺寸) return false;
        return true;
    }

    /// <summary>
    /// Handles Spine animation events by their string payload, which ties the game effects to exact
    /// frames of the animations.
    /// </summary>
    private void 响应_事件响应(Spine.TrackEntry Track, Spine.Event E)
    {
        switch (E.String)
        {
            case "DEATH_END":
                // Destroying the object is the last step of death, after the death animation has
                // reached its end event.
                Destroy(gameObject);
                break;
            case "REDY_END":
                // The end of the spawn animation and of a hit reaction both return the body to
                // idle and restart all three head idle loops.
                Data_主属性.动画_当前动画 = "idle";
                if (状态_头1 != "idle")
                {
                    状态_头1 = "idle";
                    Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "T1idle", true);
                }

                if (状态_头2 != "idle")
                {
                    状态_头2 = "idle";
                    Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "T2idle", true);
                }

                if (状态_头3 != "idle")
                {
                    状态_头3 = "idle";
                    Data_主属性.Data_Ske.AnimationState.SetAnimation(3, "T3idle", true);
                }
                break;

            case "ATTACK_SOUND":
                // Integer Random.Range excludes the count, so any clip in the list can be chosen;
                // the list is indexed directly, so each sound list needs at least one clip.
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                break;
            case "JJ_SOUND":
                输出.输出_音效(音效_咀嚼[Random.Range(0, 音效_咀嚼.Count)]);
                break;
            case "TS_SOUND":
                输出.输出_音效(音效_吞噬[Random.Range(0, 音效_吞噬.Count)]);
                break;
            case "HIT_END":
                Data_主属性.动画_当前动画 = "idle";
                if (状态_头1 != "idle")
                {
                    状态_头1 = "idle";
                    Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "T1idle", true);
                }

                if (状态_头2 != "idle")
                {
                    状态_头2 = "idle";
                    Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "T2idle", true);
                }

                if (状态_头3 != "idle")
                {
                    状态_头3 = "idle";
                    Data_主属性.Data_Ske.AnimationState.SetAnimation(3, "T3idle", true);
                }

                break;

            case "ATTACK_END_T1":
                // After a swallowing bite the head plays its swallow animation. Its state string
                // stays "attack", so this head cannot start a new attack until TS_END_T1 returns
                // it to idle.
                if (状态_头1吞噬)
                {
                    状态_头1吞噬 = false;
                    if (状态_头1 != "ts")
                        Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "T1ts", false);
                }
                else
                {
                    if (状态_头1 != "idle")
                    {
                        状态_头1 = "idle";
                        Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "T1idle", true);
                    }
                }

                break;

            case "ATTACK_END_T2":
                if (状态_头2吞噬)
                {
                    状态_头2吞噬 = false;
                    if (状态_头2 != "ts")
                        Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "T2ts", false);
                }
                else
                {
                    if (状态_头2 != "idle")
                    {
                        状态_头2 = "idle";
                        Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "T2idle", true);
                    }
                }

                break;

            case "ATTACK_END_T3":
                if (状态_头3吞噬)
                {
                    状态_头3吞噬 = false;
                    if (状态_头3 != "ts")
                        Data_主属性.Data_Ske.AnimationState.SetAnimation(3, "T3ts", false);
                }
                else
                {
                    if (状态_头3 != "idle")
                    {
                        状态_头3 = "idle";
                        Data_主属性.Data_Ske.AnimationState.SetAnimation(3, "T3idle", true);
                    }
                }

                break;

            case "TS_END_T1":
                // The end of the swallow animation returns the head to its idle loop and frees it
                // to attack again.
                if (状态_头1 != "idle")
                {
                    状态_头1 = "idle";
                    Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "T1idle", true);
                }

                break;

            case "TS_END_T2":
                if (状态_头2 != "idle")
                {
                    状态_头2 = "idle";
                    Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "T2idle", true);
                }

                break;

            case "TS_END_T3":
                if (状态_头3 != "idle")
                {
                    状态_头3 = "idle";
                    Data_主属性.Data_Ske.AnimationState.SetAnimation(3, "T3idle", true);
                }

                break;

            case "ATTACK_T1":
                // At the moment of impact the target is looked up again, so a unit that moved out
                // of reach during the wind-up is not hit.
                if (状态_头1方向)
                {
                    更新_目标集判断_上();
                }
                else
                {
                    更新_目标集判断_中();
                }

                if (状态_头1目标 != null)
                {
                    // Units of size 3 or less are swallowed whole: their health is set to 0, they
                    // are marked as swallowed so every target check skips them, and their
                    // initialized flag is cleared.
                    if (状态_头1目标.判断_体型 <= 3f)
                    {
                        状态_头1目标.抗性_生命值 = 0f;
                        状态_头1目标.状态_被吞噬 = true;
                        状态_头1目标.状态_初始化 = false;
                        状态_头1吞噬 = true;
                    }
                    else
                    {
                        // Larger units take physical melee damage of (base + bonus) × modifier.
                        // The random factor from 0.75 to 1.25 scales only the force and knockback,
                        // not the damage.
                        var 随机倍率 = Random.Range(0.75f, 1.25f);
                        输出.输出_伤害(状态_头1目标.gameObject, gameObject, (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害, Data_主属性.攻击_力度 * 随机倍率, Data_主属性.攻击_击退 * 随机倍率,
                            Data_主属性.移动_当前方向, 伤害_属性类型.物理, 伤害_弹药类型.近战, (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例,
                            Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透);
                    }
                }

                break;

            case "ATTACK_T2":
                // The middle head always rescans its own row, which through 更新_目标集判断_中 also resets
                // the other two heads' targets to the main target.
                更新_目标集判断_中();
                if (状态_头2目标 != null)
                {
                    if (状态_头2目标.判断_体型 <= 3f)
                    {
                        状态_头2目标.抗性_生命值 = 0f;
                        状态_头2目标.状态_被吞噬 = true;
                        状态_头2目标.状态_初始化 = false;
                        状态_头2吞噬 = true;
                    }
                    else
                    {
                        var 随机倍率 = Random.Range(0.75f, 1.25f);
                        输出.输出_伤害(状态_头2目标.gameObject, gameObject, (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害, Data_主属性.攻击_力度 * 随机倍率, Data_主属性.攻击_击退 * 随机倍率,
                            Data_主属性.移动_当前方向, 伤害_属性类型.物理, 伤害_弹药类型.近战, (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例,
                            Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透);
                    }
                }

                break;

            case "ATTACK_T3":
                if (状态_头3方向)
                {
                    更新_目标集判断_下();
                }
                else
                {
                    更新_目标集判断_中();
                }

                if (状态_头3目标 != null)
                {
                    if (状态_头3目标.判断_体型 <= 3f)
                    {
                        状态_头3目标.抗性_生命值 = 0f;
                        状态_头3目标.状态_被吞噬 = true;
                        状态_头3目标.状态_初始化 = false;
                        状态_头3吞噬 = true;
                    }
                    else
                    {
                        var 随机倍率 = Random.Range(0.75f, 1.25f);
                        输出.输出_伤害(状态_头3目标.gameObject, gameObject, (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害, Data_主属性.攻击_力度 * 随机倍率, Data_主属性.攻击_击退 * 随机倍率,
                            Data_主属性.移动_当前方向, 伤害_属性类型.物理, 伤害_弹药类型.近战, (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例,
                            Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透);
                    }
                }

                break;
        }
    }


    /// <summary>
    /// Receives damage as an object array in which index 0 is not read here, and indexes 1 to 7
    /// hold the source, damage, force, knockback, direction, damage type and ammo type in that
    /// order.
    /// </summary>
    public void 事件响应_伤害(object[] A)
    {
        var 来源 = (GameObject)A[1];
        var 伤害 = (float)A[2];
        var 力度 = (float)A[3];
        var 击退 = (float)A[4];
        var 方向 = (float)A[5];
        var 属性 = (伤害_属性类型)A[6];
        var 弹药 = (伤害_弹药类型)A[7];
        var 防具力度 = 0f;
        // Armor force counts toward the threshold only while the armor still has health left.
        if (Data_主属性.抗性_防具_生命值 > 0) 防具力度 = Data_主属性.抗性_防具_力度;
        Data_主属性.抗性_累计力度 += 力度;
        // Force builds up across hits. For example, with force resistance 10 and no armor, a total
        // above 10 causes a hit, and a total above 20 causes a big hit with double the knockback.
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具力度) * 2)
        {
            输出.输出_击退(gameObject, 击退 * 4, 方向);
            // Clearing the playing animation forces 更新_动画更新 to restart the reaction even if the
            // same reaction is already playing.
            Data_主属性.动画_播放动画 = "";

            Data_主属性.动画_当前动画 = "bhit";
            // A living unit turns to face the attacker, opposite to the hit direction; this facing
            // holds because 更新_状态更新 resets it only in calm states.
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体) Data_主属性.移动_当前方向 = -方向;
            Data_主属性.抗性_累计力度 = 0f;
        }
        else if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 防具力度)
        {
            // A normal hit never interrupts a big hit that is already playing, and in that case
            // the force is kept instead of being reset.
            if (Data_主属性.动画_当前动画 != "bhit")
            {
                输出.输出_击退(gameObject, 击退 * 2, 方向);
                Data_主属性.动画_播放动画 = "";

                Data_主属性.动画_当前动画 = "hit";
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体) Data_主属性.移动_当前方向 = -方向;
                Data_主属性.抗性_累计力度 = 0f;
            }
        }
    }
}
