/*
 * Runs a Spine-animated unit as a string-keyed state machine held in Data_主属性.动画_当前动画. Each frame,
 * Update decays accumulated hit force, advances state transitions, restarts the animation when the
 * requested name differs from the one playing, and sets the draw order. A repeating timer and the
 * ATTACK event scan units in the same 判断_行 for the nearest valid target. Spine events then either
 * swallow a target with 判断_体型 of 3 or less, starting a countdown in 吞噬_时间, or deal damage through
 * 输出.输出_伤害. Setting 动画_播放动画 to "" forces the next 更新_动画更新 to restart the animation even when the
 * name is unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

//大嘴花
public class AI_大嘴花 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    [Header("吞噬")]
    public float 吞噬_时间;
    /// <summary>
    /// Increases by one each time a jj countdown finishes and is never lowered here. At 3 or more,
    /// track 1 switches from zt1 to zt2.
    /// </summary>
    public int 吞噬_消化次数;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_咀嚼 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();

    void Start()
    {
        Manager_游戏管理器 manager_游戏管理器 = Manager_游戏管理器.GetManager;
        if (manager_游戏管理器 != null)
        {
            // The first scan waits for the shared 检测单位_时间点, which is then bumped and wrapped, so
            // units started one after another scan at staggered moments. For example, with 0.2 and
            // a deltaTime of 0.016, this unit first scans at 0.2 s and the next one at 0.216 s.
            InvokeRepeating("更新_目标集判断", manager_游戏管理器.检测单位_时间点, manager_游戏管理器.检测单位_时间间隔);
            manager_游戏管理器.检测单位_时间点 += Time.deltaTime;
            if (manager_游戏管理器.检测单位_时间点 > manager_游戏管理器.检测单位_时间上限)
            {
                manager_游戏管理器.检测单位_时间点 = 0;
            }
        }
        // A first start outside sandbox mode plays redy, which the REDY_END event turns into idle;
        // every other start goes straight to idle.
        if (!Data_主属性.状态_初始化 && !Manager_UI管理器.GetManager.沙盒_沙盒模式)
        {
            Data_主属性.动画_当前动画 = "redy";
        }
        else
        {
            Data_主属性.动画_当前动画 = "idle";
        }
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
        // Runs one Update by hand so the chosen animation, scale and sorting order apply before
        // the first frame and before 状态_初始化 becomes true.
        Update();
        Data_主属性.状态_初始化 = true;
    }
    /// <summary>
    /// Order matters: the health step can set death before the state switch reads it, and the
    /// animation step then plays whatever state results.
    /// </summary>
    void Update()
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
            // Decays toward 0 by a fraction of deltaTime/3 × game speed per frame. For example, 9
            // with deltaTime 0.03 at speed 1 becomes 8.91.
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0, Time.deltaTime / 3 * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }
        // Track 1 is chosen from the digestion count alone, independent of the main state on track
        // 0.
        if(吞噬_消化次数 < 3)
        {
            Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "zt1", true).MixDuration = 0;
        }
        else
        {
            Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "zt2", true).MixDuration = 0;
        }
        // Death starts at 0 health, while targeting by other units compares against 抗性_生命值_尸体
        // instead.
        if (Data_主属性.抗性_生命值 <= 0)
        {
            Data_主属性.动画_当前动画 = "death";
        }
    }
    public void 更新_状态更新()
    {
        // Facing follows 移动_前进方向 only in these states, so the direction set by 事件响应_伤害 holds
        // during hit and bhit.
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // Charges toward 攻击_间隔上限 at a rate scaled by animation multipliers and game speed, and
            // stops growing once it reaches the cap.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }
        if (Data_主属性.判断_当前目标 != null)
        {
            // Drops the target as soon as it fails the test, for example because it died, was
            // swallowed, or left the row or range.
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        if (Data_主属性.状态_晕厥 > 0)
        {
            // Stun overrides every state except death, hit and bhit. When stun ends, only yj is
            // turned back into idle.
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
            // idle and cp behave the same: a ready attack with a live target starts attack. The
            // interval then restarts in [-0.1, 0.1) so that units do not attack in lockstep.
            case "idle":
                if (!Data_主属性.状态_无法攻击)
                {
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.动画_当前动画 != "attack")
                        {
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "attack";
                            Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                        }
                    }
                }
                break;
            case "cp":
                if (!Data_主属性.状态_无法攻击)
                {
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.动画_当前动画 != "attack")
                        {
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "attack";
                            Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                        }
                    }
                }
                break;
            case "attack":
                if (Data_主属性.状态_无法攻击)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }
                break;
            case "jj":
                // The 状态_Buff_叶绿素 buff speeds up digestion sixfold. With all other factors at 1, a
                // 12.5 countdown ends in about 2.08 s.
                float 叶绿素_倍率 = 1;
                if (Data_主属性.状态_Buff_叶绿素 > 0)
                {
                    叶绿素_倍率 = 6;
                }
                if (吞噬_时间 > 0)
                {
                    吞噬_时间 -= Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 叶绿素_倍率;
                }
                // The state leaves jj in the same step, so each countdown raises 吞噬_消化次数 exactly
                // once.
                if (吞噬_时间 <= 0 && Data_主属性.动画_当前动画 != "ts")
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "ts";
                    吞噬_消化次数++;
                }
                break;
            case "death":
                break;
        }
    }
    public void 更新_动画更新()
    {
        // The sign of 移动_当前方向 on x mirrors the sprite, and all three axes scale by 属性_尺寸.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);
        // The animation restarts only when the requested name changes, which is why the callers
        // clear 动画_播放动画 to force a replay.
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            // A numeric suffix is appended to the clip name. The int Random.Range excludes its
            // maximum, so Range(0, 1) always gives 0 and Range(0, 3) gives cp0 to cp2; unlisted
            // states use suffix 0, as in idle0 or jj0.
            int 动画_随机 = 0;
            switch (Data_主属性.动画_播放动画)
            {
                case "attack":
                    动画_随机 = Random.Range(0, 1);
                    break;
                case "death":
                    动画_随机 = Random.Range(0, 1);
                    break;
                case "bhit":
                    动画_随机 = Random.Range(0, 1);
                    break;
                case "hit":
                    动画_随机 = Random.Range(0, 1);
                    break;
                case "cp":
                    动画_随机 = Random.Range(0, 3);
                    break;
            }
            bool 循环 = false;
            // Only idle, yj and jj loop. The other clips end and fire the *_END events that choose
            // the next state.
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "yj" || Data_主属性.动画_播放动画 == "jj")
            {
                循环 = true;
            }
            Spine.TrackEntry 动画;
            动画 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 动画_随机, 循环);
            // While digesting, the plain hit clip set just above is replaced on the same track by
            // its jj_ variant.
            if (吞噬_时间 > 0 && Data_主属性.动画_播放动画 == "hit")
            {
                动画 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "jj_hit" + 动画_随机, 循环);
            }
            if (吞噬_时间 > 0 && Data_主属性.动画_播放动画 == "bhit")
            {
                动画 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "jj_bhit" + 动画_随机, 循环);
            }
            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj")
            {
                动画.MixDuration = 0.05f;
            }
        }
        // The time scale is set every frame, so its random factor is re-rolled each frame. Attack
        // and ts use 状态_攻击动画, the rest use 状态_移动动画, and jj has no random factor.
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
            case "jj":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 1;
                break;
            case "death":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "ts":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.7f, 1.1f);
                break;
            case "attack":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.9f, 1.3f);
                break;
        }
    }

    public void 更新_层更新()
    {
        // Lower units get a higher order and draw in front; for example, y = -2.5 gives 250. The
        // cast truncates toward zero.
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    public void 更新_目标集判断()
    {
        if (Data_主属性.判断_行 != 单位_行.中立)
        {
            List<Data_单位主属性> 本行单位集 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            // Each passing unit overwrites the target, and the test rejects any unit not strictly
            // closer than the current one. The result is the nearest reachable unit, with ties
            // kept by the earlier one.
            for (int i = 0; i < 本行单位集.Count; i++)
            {
                if (本行单位集[i] != null)
                {
                    if (判断_目标判断(本行单位集[i]))
                    {
                        Data_主属性.判断_当前目标 = 本行单位集[i];
                    }
                }
            }
        }
    }
    /// <summary>
    /// Rejects corpses, swallowed units, the same 判断_阵营, undetectable units, collision types other
    /// than 地面, 低空 and 低矮, units behind the facing, units out of reach or in another row, and units
    /// not closer than the current target.
    /// </summary>
    bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= data.抗性_生命值_尸体)
        {
            return false;
        }
        if (data.状态_被吞噬)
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
        switch (data.判断_碰撞类型)
        {
            case 单位_碰撞类型.地面:
                break;
            case 单位_碰撞类型.低空:
                break;
            case 单位_碰撞类型.低矮:
                break;
            default:
                return false;
        }
        // A unit counts as behind only when it lies behind this one by more than its unscaled
        // 判断_碰撞范围.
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
        // Measures edge-to-edge distance against this unit's scaled reach. For example, this unit
        // at x 0 and a target at x 3 with 判断_碰撞范围 0.5 and 属性_尺寸 1 gives 2.5, which must not exceed
        // 攻击_范围 × 属性_尺寸.
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸)
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标)
        {
            // Equal distance is rejected, so the current target is kept on a tie.
            if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 >= Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸)
            {
                return false;
            }
        }
        return true;
    }

    void 响应_事件响应(Spine.TrackEntry Track, Spine.Event E)
    {
        // Dispatches on the Spine event's String payload.
        switch (E.String)
        {
            case "DEATH_END":
                // Destroying the object also ends the repeating target scan started in Start.
                Destroy(gameObject);
                break;
            case "REDY_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "ATTACK_SOUND":
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                break;
            case "JJ_SOUND":
                输出.输出_音效(音效_咀嚼[Random.Range(0, 音效_咀嚼.Count)]);
                break;
            case "TS_SOUND":
                输出.输出_音效(音效_吞噬[Random.Range(0, 音效_吞噬.Count)]);
                break;
            case "IDLE_END":
                // Gives a 1-in-10 chance at the end of each idle loop to play cp.
                if (Random.Range(0, 10) == 1)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "cp";
                }
                break;
            case "CP_END":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "HIT_END":
                if (吞噬_时间 > 0)
                {
                    Data_主属性.动画_当前动画 = "jj";
                }
                else
                {
                    Data_主属性.动画_当前动画 = "idle";
                }
                break;
            case "ATTACK_END":
                if (吞噬_时间 > 0)
                {
                    Data_主属性.动画_当前动画 = "jj";
                }
                else
                {
                    Data_主属性.动画_当前动画 = "idle";
                }
                break;
            case "TS_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "ATTACK":
                // Rescans at the impact frame so the hit lands on whatever is nearest at that
                // moment.
                更新_目标集判断();
                if (Data_主属性.判断_当前目标 != null)
                {
                    // A unit with 判断_体型 of 3 or less is swallowed whole: its health drops to 0 and
                    // 状态_被吞噬 excludes it from later targeting. Digestion time follows size: below
                    // 0.5 gives 0.1, below 1 gives 12.5, and anything else up to 3 gives 25.
                    if (Data_主属性.判断_当前目标.判断_体型 <= 3)
                    {
                        Data_主属性.判断_当前目标.抗性_生命值 = 0;
                        Data_主属性.判断_当前目标.状态_被吞噬 = true;
                        Data_主属性.判断_当前目标.状态_初始化 = false;
                        if (Data_主属性.判断_当前目标.判断_体型 < 0.5)
                        {
                            吞噬_时间 = 0.1f;
                        }
                        else if (Data_主属性.判断_当前目标.判断_体型 < 1)
                        {
                            吞噬_时间 = 12.5f;
                        }
                        else
                        {
                            吞噬_时间 = 25;
                        }
                    }
                    else
                    {
                        // One random factor scales both force and knockback; damage is (攻击_伤害 +
                        // 附加) × 修正, with no random factor.
                        float 倍率 = Random.Range(0.75f, 1.25f);
                        输出.输出_伤害(Data_主属性.判断_当前目标.gameObject, gameObject, (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害, Data_主属性.攻击_力度 * 倍率, Data_主属性.攻击_击退 * 倍率, Data_主属性.移动_当前方向,
                        伤害_属性类型.物理,
                        伤害_弹药类型.近战,
                        (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例,
                        Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透
                        );
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Reads a fixed argument layout: the source object at index 1, then damage, force, knockback,
    /// direction, and both damage types at indices 2 to 7. A value of another type makes its cast
    /// throw.
    /// </summary>
    public void 事件响应_伤害(object[] A)
    {
        GameObject 来源对象 = (GameObject)A[1];
        float 伤害 = (float)A[2];
        float 力度 = (float)A[3];
        float 击退 = (float)A[4];
        float 击退_方向 = (float)A[5];
        伤害_属性类型 属性类型 = (伤害_属性类型)A[6];
        伤害_弹药类型 弹药类型 = (伤害_弹药类型)A[7];
        float 护盾_力度 = 0;
        // Armor adds its force threshold only while the armor still has health.
        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            护盾_力度 = Data_主属性.抗性_防具_力度;
        }
        Data_主属性.抗性_累计力度 += 力度;

        // Force above twice the threshold gives bhit with four times the knockback; force above
        // the threshold alone gives hit with twice. For example, with 抗性_力度 5 and no armor, more
        // than 10 gives bhit and more than 5 gives hit.
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 护盾_力度) * 2)
        {
            输出.输出_击退(gameObject, 击退 * 4, 击退_方向);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                // A living unit turns to face against the push direction; a corpse keeps its
                // facing.
                Data_主属性.移动_当前方向 = -击退_方向;
            }
            // Resetting the accumulated force here stops the hit check below from also firing on
            // the same blow.
            Data_主属性.抗性_累计力度 = 0;
        }
        // The bhit exclusion keeps a running bhit from being downgraded to hit.
        if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 护盾_力度 && Data_主属性.动画_当前动画 != "bhit")
        {
            输出.输出_击退(gameObject, 击退 * 2, 击退_方向);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "hit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -击退_方向;
            }
            Data_主属性.抗性_累计力度 = 0;
        }
    }
}
