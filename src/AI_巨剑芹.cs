/*
 * Drives one Spine-animated melee unit through a per-frame, string-keyed animation state machine.
 * Update decays accumulated hit force, switches states, applies the chosen animation and its time
 * scale, and sets the draw order. A repeating scan picks a target from the manager's unit set.
 * Spine animation events raised by the playing clip end states, deal area damage and destroy the
 * unit. 事件响应_伤害 receives incoming hits and can interrupt any state with a hit or bhit reaction.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_巨剑芹 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_轻攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_重攻击 = new List<AudioClip>();
    private void Start()
    {
        var 管理器 = Manager_游戏管理器.GetManager;
        if (管理器 != null)
        {
            // The first scan is delayed by the manager's shared 检测单位_时间点, not by zero. Each unit
            // that starts later reads a larger offset, so the scans of many units fall on
            // different frames.
            InvokeRepeating(nameof(更新_目标集判断), 管理器.检测单位_时间点, 管理器.检测单位_时间间隔);
            // Advances the shared offset for the next unit to start and wraps it to 0 past
            // 检测单位_时间上限. For example, with a limit of 0.5 and frames of about 0.02 s, roughly 25
            // units get distinct offsets before the cycle repeats.
            管理器.检测单位_时间点 += Time.deltaTime;
            if (管理器.检测单位_时间点 > 管理器.检测单位_时间上限)
            {
                管理器.检测单位_时间点 = 0;
            }
        }
        // A unit that is not yet initialised, outside sandbox mode, enters through "redy". Its
        // REDY_END event later moves it to idle. Any other case starts directly in idle.
        if (!Data_主属性.状态_初始化 && !Manager_UI管理器.GetManager.沙盒_沙盒模式)
        {
            Data_主属性.动画_当前动画 = "redy";
        }
        else
        {
            Data_主属性.动画_当前动画 = "idle";
        }
        // Spine events raised by the playing clips are the only source of attack hits and of the
        // transitions out of redy, cp, hit, attack, spell and death.
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
        // Runs one full update immediately, so scale, animation and sorting order are applied
        // before the first rendered frame. This happens before 状态_初始化 is set, so the check above
        // still sees the pre-start value.
        Update();
        Data_主属性.状态_初始化 = true;
    }
    /// <summary>
    /// The order matters. Health sets death before the state switch reads it, the state switch
    /// settles 动画_当前动画 before the animation step applies it, and the sorting order is computed
    /// last.
    /// </summary>
    private void Update()
    {
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
        更新_层更新();
    }
    private void 更新_生命值更新()
    {
        if (Data_主属性.抗性_累计力度 > 0)
        {
            // Exponential decay toward 0. With deltaTime 0.02 and game speed 1, each frame removes
            // 0.02/3 ≈ 0.67% of the value, so 30 becomes about 29.8. Higher game speed decays it
            // faster.
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0, (Time.deltaTime / 3) * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }
        // Death is re-asserted every frame while health is at or below 0. A hit reaction set by
        // 事件响应_伤害 in between is overwritten on the next Update.
        if (Data_主属性.抗性_生命值 <= 0)
        {
            Data_主属性.动画_当前动画 = "death";
        }
    }
    /// <summary>
    /// Chooses the next value of 动画_当前动画 from timers, stun, target validity and the current state.
    /// The actual clip change happens afterwards in 更新_动画更新.
    /// </summary>
    public void 更新_状态更新()
    {
        if (Data_主属性.动画_当前动画 == "idle")
        {
            // While idle, facing is reset each frame to the forward direction. Hit reactions only
            // turn the unit temporarily.
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }
        // The attack cooldown fills in time scaled by the global and attack animation factors and
        // the game speed. It stops once it reaches 攻击_间隔上限.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }
        // The target kept from the last scan is dropped as soon as it fails 判断_目标判断. This happens
        // when it moves out of range, ends up behind the unit or switches row, without waiting for
        // the next scan.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }
        // Stun forces the looping "yj" state unless the unit is dead or mid hit reaction. When the
        // stun value reaches 0, only a unit still in "yj" is returned to idle.
        if (Data_主属性.状态_晕厥 > 0)
        {
            if (Data_主属性.动画_当前动画 != "death")
            {
                if (Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit")
                {
                    Data_主属性.动画_当前动画 = "yj";
                }
            }
        }
        else if (Data_主属性.动画_当前动画 == "yj")
        {
            Data_主属性.动画_当前动画 = "idle";
        }
        switch (Data_主属性.动画_当前动画)
        {
            case "idle":
                // An attack starts from idle or cp only when attacking is allowed, a target exists
                // and the cooldown is full. The cooldown then restarts from 0.
                if (!(Data_主属性.状态_无法攻击 || Data_主属性.判断_当前目标 == null || Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限))
                {
                    if (Data_主属性.动画_当前动画 != "attack")
                    {
                        // Clearing the playing name makes 更新_动画更新 restart the clip even if it has
                        // the same name as the one already playing.
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "attack";
                        Data_主属性.攻击_间隔 = 0;
                        break;
                    }
                }
                break;

            case "cp":
                if (!(Data_主属性.状态_无法攻击 || Data_主属性.判断_当前目标 == null || Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限))
                {
                    if (Data_主属性.动画_当前动画 != "attack")
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "attack";
                        Data_主属性.攻击_间隔 = 0;
                        break;
                    }
                }
                break;
            // An attack in progress is cancelled back to idle when 状态_无法攻击 becomes true. Otherwise
            // it runs until ATTACK_END.
            case "attack":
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
    /// Applies facing and size to the transform every frame. It starts a new Spine clip only when
    /// 动画_当前动画 differs from 动画_播放动画, then sets the playback speed for the current clip.
    /// </summary>
    public void 更新_动画更新()
    {
        // The sign of 移动_当前方向 mirrors the unit horizontally. For example, direction -1 with size
        // 1.5 gives a scale of (-1.5, 1.5, 1.5).
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        // The height offset is divided by this object's vertical scale before it is applied as the
        // skeleton's local position.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            int 动画集_Int = 0;
            switch (Data_主属性.动画_播放动画)
            {
                case "idle":
                    break;
                case "redy":
                    break;
                case "attack":
                    // The integer overload of Random.Range excludes the upper bound, so (0, 1)
                    // always yields 0. Every clip name resolves to the state name plus "0", for
                    // example "attack0".
                    动画集_Int = UnityEngine.Random.Range(0, 1);
                    break;
                case "death":
                    动画集_Int = UnityEngine.Random.Range(0, 1);
                    break;
                case "bhit":
                    动画集_Int = UnityEngine.Random.Range(0, 1);
                    break;
                case "hit":
                    动画集_Int = UnityEngine.Random.Range(0, 1);
                    break;
                case "cp":
                    动画集_Int = UnityEngine.Random.Range(0, 1);
                    break;
                case "yj":
                    break;
                case "spell":
                    break;
            }
            // Only idle and yj loop. Every other clip plays once and relies on its end event to
            // change state.
            bool 动画循环 = false;
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "yj")
            {
                动画循环 = true;
            }
            // Spine's SetAnimation on track 0 replaces whatever is playing there and returns the
            // new TrackEntry, used below to shorten the blend.
            var 当前动画 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 动画集_Int, 动画循环);
            // Hit, stun, attack and spell clips blend in over 0.05 s so that reactions and strikes
            // start almost at once.
            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit")
            {
                当前动画.MixDuration = 0.05f;
            }
            if (Data_主属性.动画_播放动画 == "yj")
            {
                当前动画.MixDuration = 0.05f;
            }
            if (Data_主属性.动画_播放动画 == "attack" || Data_主属性.动画_播放动画 == "spell")
            {
                当前动画.MixDuration = 0.05f;
            }
        }
        // The time scale is recomputed every frame with a fresh random factor between 0.8 and 1.2,
        // so playback speed jitters from frame to frame. The spell state has no case and keeps the
        // last scale set.
        switch (Data_主属性.动画_播放动画)
        {
            case "idle":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "redy":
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
            case "cp":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "death":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            // Only attack uses 状态_攻击动画, matching the factor used to fill the attack cooldown. All
            // other states use 状态_移动动画.
            case "attack":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
        }
    }
    public void 更新_层更新()
    {
        // Lower units draw in front. For example, y = 2.5 gives order -250 and y = -1 gives 100.
        // The int cast truncates toward zero.
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100);
    }
    /// <summary>
    /// Called by InvokeRepeating. It skips the spell state and neutral units, then walks the unit
    /// set returned for this unit's row.
    /// </summary>
    public void 更新_目标集判断()
    {
        if (Data_主属性.动画_当前动画 != "spell" && Data_主属性.判断_行 != 单位_行.中立)
        {
            var 集 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            for (int 集_Int = 0; 集_Int < 集.Count; 集_Int++)
            {
                if (集[集_Int] != null)
                {
                    // Every match overwrites the previous one, so the last unit in the set that
                    // passes the check becomes the target, not the nearest.
                    if (判断_目标判断(集[集_Int]))
                    {
                        Data_主属性.判断_当前目标 = 集[集_Int];
                    }
                }
            }
        }
    }
    /// <summary>
    /// Decides whether a unit may be kept or chosen as a target. It uses the corpse health
    /// threshold, while the hit checks below use 0.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // A unit at or below its corpse health is never a target.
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
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
        {
            return false;
        }
        // Facing right rejects a unit whose x plus its unscaled 判断_碰撞范围 lies left of this unit.
        // Facing left mirrors the test. Units behind the unit are excluded.
        if (Data_主属性.移动_当前方向 > 0)
        {
            if (data.transform.position.x + data.判断_碰撞范围 < transform.position.x)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x - data.判断_碰撞范围 > transform.position.x)
            {
                return false;
            }
        }
        // The gap is measured edge to edge. With own x 0, target x 5, 碰撞范围 1, both sizes 1 and
        // 攻击_范围 3, the gap is 5 - 1 = 4 > 3, so the unit is rejected.
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - (data.判断_碰撞范围 * data.属性_尺寸) > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸)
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
    /// Same test as 判断_目标判断, but with a health threshold of 0. Used for the ATTACK and ATTACK_Q
    /// hits.
    /// </summary>
    private bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= 0)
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
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
        {
            return false;
        }
        if (Data_主属性.移动_当前方向 > 0)
        {
            if (data.transform.position.x + data.判断_碰撞范围 < transform.position.x)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x - data.判断_碰撞范围 > transform.position.x)
            {
                return false;
            }
        }
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - (data.判断_碰撞范围 * data.属性_尺寸) > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸)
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
    /// Mirror of 判断_目标判断_范围 that accepts only units behind this unit. Used by ATTACK_Z_REDY.
    /// </summary>
    private bool 判断_目标判断_范围_后(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= 0)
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
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
        {
            return false;
        }
        // The comparisons are inverted here. Facing right, a unit whose x plus 碰撞范围 lies right of
        // this unit is rejected.
        if (Data_主属性.移动_当前方向 > 0)
        {
            if (data.transform.position.x + data.判断_碰撞范围 > transform.position.x)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x - data.判断_碰撞范围 < transform.position.x)
            {
                return false;
            }
        }
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - (data.判断_碰撞范围 * data.属性_尺寸) > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸)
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
    /// Used by ATTACK_Z. It is identical to 判断_目标判断_范围 except for the doubled reach.
    /// </summary>
    private bool 判断_目标判断_大范围(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= 0)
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
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
        {
            return false;
        }
        if (Data_主属性.移动_当前方向 > 0)
        {
            if (data.transform.position.x + data.判断_碰撞范围 < transform.position.x)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x - data.判断_碰撞范围 > transform.position.x)
            {
                return false;
            }
        }
        // The reach is doubled. With the numbers above, a gap of 4 now passes against 3 × 2 = 6.
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - (data.判断_碰撞范围 * data.属性_尺寸) > Data_主属性.攻击_范围 * 2 * Data_主属性.属性_尺寸)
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
    /// Handles Spine events by their string payload. End events return to idle or destroy the unit,
    /// and the ATTACK events apply area damage to every qualifying unit in this row. Unknown
    /// strings are ignored.
    /// </summary>
    private void 响应_事件响应(Spine.TrackEntry Track, Spine.Event E)
    {
        switch (E.String)
        {
            default:
                break;
            case "DEATH_END":
                Destroy(gameObject);
                break;
            case "REDY_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            // One idle cycle in ten, on average, switches to the one-shot cp clip. Random.Range(0,
            // 10) returns 0 to 9.
            case "IDLE_END":
                if (UnityEngine.Random.Range(0, 10) == 1)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "cp";
                }
                break;
            case "CP_END":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "idle";
                break;
            // After a hit reaction, the cooldown is raised to at least one second of scaled time
            // short of full. For example, with a limit of 3 and a cooldown of 0.5, it becomes 2,
            // so the unit can strike back soon.
            case "HIT_END":
                if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限 - 1)
                {
                    Data_主属性.攻击_间隔 = Data_主属性.攻击_间隔上限 - 1;
                }
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "SPELL_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "ATTACK_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "ATTACK":
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                Manager_镜头管理器.GetManager.震动(0.1f);
                // The unit set is copied into a new list before it is iterated.
                List<Data_单位主属性> 目标集 = new List<Data_单位主属性>();
                if (Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行) != null)
                {
                    目标集.AddRange(Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行));
                }
                for (int 下标 = 0; 下标 < 目标集.Count; 下标++)
                {
                    if (目标集[下标] != null)
                    {
                        if (判断_目标判断_范围(目标集[下标]))
                        {
                            var 修正 = Random.Range(0.75f, 1.25f);
                            // Each target rolls its own 0.75–1.25 factor, which scales force and
                            // knockback but not damage. Flat and bonus damage are added first,
                            // then multiplied by the modifier.
                            输出.输出_伤害(目标集[下标].gameObject, gameObject, (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害, Data_主属性.攻击_力度 * 修正, Data_主属性.攻击_击退 * 修正, Data_主属性.移动_当前方向, 伤害_属性类型.物理, 伤害_弹药类型.爆炸, (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例, Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透);
                            // Sets the 部件_击飞X and 部件_击飞Y values on the hit unit: horizontal 3 in
                            // the facing direction, vertical 1.
                            目标集[下标].部件_击飞X = Data_主属性.移动_当前方向 * 3;
                            目标集[下标].部件_击飞Y = 1;
                        }
                    }
                }
                break;
            // Half damage, force and knockback over the same reach as ATTACK. No 部件_击飞 values are
            // set.
            case "ATTACK_Q":
                输出.输出_音效(音效_轻攻击[Random.Range(0, 音效_轻攻击.Count)]);
                Manager_镜头管理器.GetManager.震动(0.05f);
                List<Data_单位主属性> 目标集_轻 = new List<Data_单位主属性>();
                if (Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行) != null)
                {
                    目标集_轻.AddRange(Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行));
                }
                for (int 下标 = 0; 下标 < 目标集_轻.Count; 下标++)
                {
                    if (目标集_轻[下标] != null)
                    {
                        if (判断_目标判断_范围(目标集_轻[下标]))
                        {
                            var 修正 = Random.Range(0.75f, 1.25f);
                            输出.输出_伤害(目标集_轻[下标].gameObject, gameObject, (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害 * 0.5f, Data_主属性.攻击_力度 * 修正 * 0.5f, Data_主属性.攻击_击退 * 修正 * 0.5f, Data_主属性.移动_当前方向, 伤害_属性类型.物理, 伤害_弹药类型.爆炸, (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例, Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透);
                        }
                    }
                }
                break;
            // Strikes units behind the unit and passes the reversed direction, so hit units are
            // pushed away from its back.
            case "ATTACK_Z_REDY":
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                Manager_镜头管理器.GetManager.震动(0.1f);
                List<Data_单位主属性> 目标集_后 = new List<Data_单位主属性>();
                if (Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行) != null)
                {
                    目标集_后.AddRange(Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行));
                }
                for (int 下标 = 0; 下标 < 目标集_后.Count; 下标++)
                {
                    if (目标集_后[下标] != null)
                    {
                        if (判断_目标判断_范围_后(目标集_后[下标]))
                        {
                            var 修正 = Random.Range(0.75f, 1.25f);
                            输出.输出_伤害(目标集_后[下标].gameObject, gameObject, (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害, Data_主属性.攻击_力度 * 修正, Data_主属性.攻击_击退 * 修正, -Data_主属性.移动_当前方向, 伤害_属性类型.物理, 伤害_弹药类型.爆炸, (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例, Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透);
                            目标集_后[下标].部件_击飞X = Data_主属性.移动_当前方向 * -3;
                            目标集_后[下标].部件_击飞Y = 1;
                        }
                    }
                }
                break;
            // Hits over the doubled reach with 4× damage, 4× force and 8× knockback. It sets 部件_击飞
            // to 8 horizontally and 3 vertically.
            case "ATTACK_Z":
                输出.输出_音效(音效_重攻击[Random.Range(0, 音效_重攻击.Count)]);
                Manager_镜头管理器.GetManager.震动(0.3f);
                List<Data_单位主属性> 目标集_重 = new List<Data_单位主属性>();
                if (Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行) != null)
                {
                    目标集_重.AddRange(Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行));
                }
                for (int 下标 = 0; 下标 < 目标集_重.Count; 下标++)
                {
                    if (目标集_重[下标] != null)
                    {
                        if (判断_目标判断_大范围(目标集_重[下标]))
                        {
                            var 修正 = Random.Range(0.75f, 1.25f);
                            输出.输出_伤害(目标集_重[下标].gameObject, gameObject, (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害 * 4, Data_主属性.攻击_力度 * 修正 * 4, Data_主属性.攻击_击退 * 修正 * 8, Data_主属性.移动_当前方向, 伤害_属性类型.物理, 伤害_弹药类型.爆炸, (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例, Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透);
                            目标集_重[下标].部件_击飞X = Data_主属性.移动_当前方向 * 8;
                            目标集_重[下标].部件_击飞Y = 3;
                        }
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Reads arguments 1 to 7 of the array by position and casts each one. Index 0 is not read
    /// here, and a wrong type at any used index throws an invalid cast exception.
    /// </summary>
    public void 事件响应_伤害(object[] A)
    {
        GameObject 攻击者 = (GameObject)A[1];
        float 伤害 = (float)A[2];
        float 力度 = (float)A[3];
        float 击退 = (float)A[4];
        float 水平 = (float)A[5];
        伤害_属性类型 属性 = (伤害_属性类型)A[6];
        伤害_弹药类型 弹药 = (伤害_弹药类型)A[7];
        // The armour's force value adds to the stagger threshold only while the armour still has
        // health.
        float 伤害_累计力度_防具 = 0;
        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            伤害_累计力度_防具 = Data_主属性.抗性_防具_力度;
        }
        Data_主属性.抗性_累计力度 += 力度;
        // With 抗性_力度 10 and no armour, the threshold is 10. Accumulating more than 20 gives a bhit
        // with 4× knockback and resets the accumulator to 0.
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 伤害_累计力度_防具) * 2)
        {
            输出.输出_击退(gameObject, 击退 * 4, 水平);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -水平;
            }
            Data_主属性.抗性_累计力度 = 0;
        }
        // Between the threshold and twice the threshold, for example 15, a hit with 2× knockback
        // plays, unless a bhit is already running. The reset above normally keeps a bhit from also
        // triggering this branch. Only a unit still above its corpse health turns to face the
        // attacker.
        if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 伤害_累计力度_防具)
        {
            if (Data_主属性.动画_当前动画 != "bhit")
            {
                输出.输出_击退(gameObject, 击退 * 2, 水平);
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "hit";
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    Data_主属性.移动_当前方向 = -水平;
                }
                Data_主属性.抗性_累计力度 = 0;
            }
        }
    }
}
