/*
 * Runs one sun-producing unit each frame on the shared Data_单位主属性 record. Update always runs four
 * steps in order: resistance decay and the death check, timers and the state switch, Spine
 * animation playback, then draw order. Other code requests an animation by writing 动画_当前动画.
 * 更新_动画更新 starts it when it differs from 动画_播放动画, so clearing 动画_播放动画 forces a restart. Spine
 * events then drive the state changes and spawn the sun object, and 事件响应_伤害 turns accumulated hit
 * force into hit or bhit reactions.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;

public class AI_向日葵: MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    [Header("技能")]
    public float 技能_间隔上限;
    public float 技能_间隔;
    [Header("物体")]
    public GameObject 物体_阳光;
    [Header("音效")]
    public List<AudioClip> 音效_技能 = new();

    private void Start()
    {
        // A unit that is not yet initialised plays the one-shot "redy" entrance, outside sandbox
        // mode. A unit that is already initialised, or one in sandbox mode, goes straight to
        // looping idle.
        if (Data_主属性.状态_初始化 == false && Manager_UI管理器.GetManager.沙盒_沙盒模式 == false)
        {
            Data_主属性.动画_当前动画 = "redy";
        }
        else
        {
            Data_主属性.动画_当前动画 = "idle";
        }
        // Every Spine event on this skeleton is routed to 响应_事件响应, which is where animation-end
        // transitions and the sun spawn happen.
        Data_主属性.Data_Ske.AnimationState.Event += delegate (TrackEntry Track, Spine.Event E) { 响应_事件响应(Track, E); };
        // Calling Update once here applies the first animation, scale and sorting order before the
        // first rendered frame.
        Update();
        Data_主属性.状态_初始化 = true;
    }
    private void Update()
    {
        // The order matters because 更新_动画更新 reads the 动画_当前动画 value that the two earlier steps may
        // have just set.
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
        更新_层更新();
    }
    public void 更新_生命值更新()
    {
        if (Data_主属性.抗性_累计力度 > 0)
        {
            // Lerp toward 0 scales the value by (1 - t) each frame. For example, at 60 fps and
            // speed 1, t ≈ 0.0167/3 ≈ 0.0056, so an accumulated force of 30 drops to about 29.83
            // after one frame.
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0, Time.deltaTime / 3 * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }

        if (Data_主属性.抗性_生命值 <= 0)
        {
            // This is re-applied every frame while health is at or below 0, so later steps cannot
            // keep the unit out of "death".
            Data_主属性.动画_当前动画 = "death";
        }
    }
    public void 更新_状态更新()
    {
        float 游戏速度 = Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            // The facing direction is only reset to the forward direction in these states, so a
            // facing flip set by a hit persists until the unit returns to one of them.
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }
        // Both timers scale with global animation speed, attack animation speed and game speed, so
        // slowed or paused units charge more slowly or not at all.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限) { Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * 游戏速度; }
        if (技能_间隔 < 技能_间隔上限) { 技能_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * 游戏速度; }
        if (Data_主属性.判断_当前目标 != null)
        {
            // A stored target is dropped as soon as it fails any targeting rule, for example dying
            // or leaving range.
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        switch (Data_主属性.动画_当前动画)
        {
            case "idle":
                // The spell only starts from idle or cp, so hits, stun or death postpone it until
                // the unit is back in one of those states. The timer restarts from 0.
                if (技能_间隔 >= 技能_间隔上限 && Data_主属性.动画_当前动画 != "spell")
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "spell";
                    技能_间隔 = 0;
                }
                break;
            case "cp":
                if (技能_间隔 >= 技能_间隔上限 && Data_主属性.动画_当前动画 != "spell")
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "spell";
                    技能_间隔 = 0;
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
        // The x scale carries the facing sign, so 移动_当前方向 = -1 mirrors the skeleton.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        // The skeleton's y offset is 判断_高度 divided by this object's y scale. For example, a height
        // of 2 at scale 2 gives a local offset of 1.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / this.transform.localScale.y);

        if (Data_主属性.状态_晕厥 > 0)
        {
            // Stun shows "yj" unless a death or hit reaction is playing, and when stun ends "yj"
            // falls back to idle.
            if (Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit")
            {
                Data_主属性.动画_当前动画 = "yj";
            }
        }
        else
        {
            if (Data_主属性.动画_当前动画 == "yj")
            {
                Data_主属性.动画_当前动画 = "idle";
            }
        }

        // A new animation is set only when the requested name differs from the playing one. This
        // is why callers clear 动画_播放动画 when they want the same animation to restart.
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            int 动画后缀 = 0;
            switch (Data_主属性.动画_播放动画)
            {
                case "death":
                    // The integer overload excludes the maximum, so Range(0, 1) gives suffix 0
                    // ("death0"), while the cp case Range(0, 2) picks "cp0" or "cp1".
                    动画后缀 = UnityEngine.Random.Range(0, 1);
                    break;
                case "bhit":
                    动画后缀 = UnityEngine.Random.Range(0, 1);
                    break;
                case "hit":
                    动画后缀 = UnityEngine.Random.Range(0, 1);
                    break;
                case "cp":
                    动画后缀 = UnityEngine.Random.Range(0, 2);
                    break;
                default:
                    break;
            }
            bool 循环判断 = false;
            // Only idle and yj loop. Every other animation plays once and relies on its end event
            // to switch back.
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "yj") { 循环判断 = true; }
            Spine.TrackEntry 动画_运行 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 动画后缀.ToString(), 循环判断);
            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj")
            {
                // Hit and stun reactions crossfade over only 0.05 s, so they cut in almost
                // immediately.
                动画_运行.MixDuration = 0.05f;
            }
        }

        // The time scale is re-rolled between 0.8 and 1.2 on every frame, which varies the speed
        // of each unit's playback. Spell uses the attack multiplier, and the other states use the
        // move multiplier.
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
            case "spell":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            default:
                break;
        }
    }
    public void 更新_层更新()
    {
        // Higher y gives a lower sorting order. For example, y = 1.5 gives -150 and y = -1 gives
        // 100, so units lower on screen draw in front.
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100f);
    }
    public void 更新_目标集判断()
    {
        // Units in row 中立 never search for a target.
        if (Data_主属性.判断_行 != 单位_行.中立)
        {
            List<Data_单位主属性> 遍历之前的集合 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            for (int 遍历下标 = 0; 遍历下标 < 遍历之前的集合.Count; 遍历下标++)
            {
                if (遍历之前的集合[遍历下标] != null)
                {
                    if (判断_目标判断(遍历之前的集合[遍历下标]) == true)
                    {
                        // Each candidate that passes replaces the current target. Because 判断_目标判断
                        // rejects anyone not strictly nearer than the current target, the loop
                        // ends on the nearest valid enemy.
                        Data_主属性.判断_当前目标 = 遍历之前的集合[遍历下标];
                    }
                }
            }
        }
    }
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= 0) { return false; }  //目标必须生命值大于0
        if (Data_主属性.判断_阵营 == data.判断_阵营) { return false; } //目标必须是敌人
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_近战) { return false; } //目标必须可以被检测
        if (data.判断_碰撞类型 != 单位_碰撞类型.全域 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮) { return false; } //目标的碰撞类型必须对应
        if (Data_主属性.移动_当前方向 > 0)
        {
            if (data.transform.position.x < this.transform.position.x) { return false; } //判断射击方向
        }
        else
        {
            if (data.transform.position.x > this.transform.position.x) { return false; } //判断射击方向
        }
        // Distance is measured to the target's collision edge. With self at x 0, 攻击_范围 5 and 属性_尺寸
        // 1, an enemy at x 6 with 判断_碰撞范围 1.5 and size 1 gives 4.5, which is within range.
        if (Mathf.Abs(this.transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸) { return false; } //判定是否处于射击范围
        if (data.判断_行 != Data_主属性.判断_行) { return false; } //判断目标所在的判断区域

        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                // When the candidate's edge distance ties the current target's, the candidate is
                // rejected, so the existing target is kept.
                if (Mathf.Abs(this.transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 >= Mathf.Abs(this.transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸) { return false; } //判断目标的优劣
            }
        }

        return true;
    }
    private void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        switch (E.String)
        {
            case "DEATH_END"://死亡动画结束事件
                Destroy(this.gameObject);
                break;
            case "REDY_END"://准备动画结束事件
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "IDLE_END"://待机动画结束事件
                // Integer Range(1, 10) yields 1 to 9, so each idle cycle has a 1 in 9 chance to
                // switch to the cp animation.
                if (UnityEngine.Random.Range(1, 10) == 1)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "cp";
                }
                break;
            case "CP_END"://唱歌动画结束事件
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "HIT_END"://HIT动画结束事件
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "ATTACK_END"://攻击动画结束事件
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "SPELL_END"://技能动画结束事件
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "SPELL"://技能释放事件
                if (音效_技能.Count > 0)
                {
                    // A clip is only picked when the list is non-empty, which avoids indexing an
                    // empty list.
                    输出.输出_音效(音效_技能[UnityEngine.Random.Range(0, 音效_技能.Count)]);
                }
                // The sun spawns above the unit at 判断_高度 plus three quarters of the scaled 判断_身高.
                // It is launched upward at speed 10 with a random sideways speed, and its landing
                // y is the unit's own y.
                GameObject 阳光 = Instantiate(物体_阳光, this.transform.position + new Vector3(0f, Data_主属性.判断_高度 + Data_主属性.判断_身高 * 0.75f * Data_主属性.属性_尺寸, 0f), Quaternion.identity);
                Data_阳光 阳光属性 = 阳光.GetComponent<Data_阳光>();
                阳光属性.属性_阳光值 = 25;
                阳光属性.速度_Y速度 = 10f;
                阳光属性.速度_X速度 = UnityEngine.Random.Range(-4f, 4f);
                阳光属性.位置_Y落点 = this.transform.position.y;
                阳光.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                break;
            default:
                break;
        }

    }
    /// <summary>
    /// A carries hit data by position: A[3] is the added force, A[4] the knockback strength and
    /// A[5] the hit direction, each cast to float.
    /// </summary>
    public void 事件响应_伤害(object[] A)
    {
        float 防盾 = 0f;
        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            // Armour adds its 力度 to both thresholds only while the armour still has health.
            防盾 = Data_主属性.抗性_防具_力度;
        }
        Data_主属性.抗性_累计力度 += (float)A[3];
        // With 力度 10 and armour 力度 5, the thresholds are 15 for hit and 30 for bhit. An
        // accumulated 35 triggers bhit with 4× knockback and resets the total to 0.
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防盾) * 2)
        {
            输出.输出_击退(this.gameObject, (float)A[4] * 4, (float)A[5]);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                // The unit turns to face against the hit direction only while its health is above
                // the corpse threshold.
                Data_主属性.移动_当前方向 = -(float)A[5];
            }
            Data_主属性.抗性_累计力度 = 0;
        }

        if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 防盾)
        {
            // An accumulated 20 in that example exceeds 15 but not 30, giving hit with 2×
            // knockback. This is skipped while bhit is already playing, and after a bhit reset the
            // total is 0, so both never fire on the same hit.
            if (Data_主属性.动画_当前动画 != "bhit")
            {
                输出.输出_击退(this.gameObject, (float)A[4] * 2, (float)A[5]);
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "hit";
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    Data_主属性.移动_当前方向 = -(float)A[5];
                }
                Data_主属性.抗性_累计力度 = 0;
            }
        }
    }
}
