/*
 * Runs a unit that strikes with chained lightning. Each frame, Update decays stagger and then
 * drives a string-keyed state machine. 动画_当前动画 is the requested state and 动画_播放动画 is the one
 * playing; clearing the latter forces a replay of the same name. A repeating scan keeps the
 * nearest valid enemy ahead in adjacent rows. The attack animation's "ATTACK" event hits that
 * enemy at full damage, then bounces at half damage through 判断_闪电位置, 判断_闪电行 and 判断_目标集. Incoming
 * hits build stagger that triggers hit or bhit.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;
using UnityEngine.Rendering;

public class AI_闪电芦苇 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;

    /// <summary>
    /// Bounce target picked by 更新_闪电判断. It is cleared before each search and after the first strike
    /// of a chain.
    /// </summary>
    public Data_单位主属性 判断_闪电目标;
    /// <summary>
    /// Origin point and row of the next bounce search, always set to the point last struck.
    /// </summary>
    public Vector3 判断_闪电位置;
    public int 判断_闪电行;

    [Header("物体")]
    public GameObject 物体_闪电;

    public GameObject 物体_闪电球;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    [Header("判断")]
    public List<Data_单位主属性> 判断_目标集 = new List<Data_单位主属性>();

    private void Start()
    {
        var manager = Manager_游戏管理器.GetManager;
        if (manager != null)
        {
            // Every unit takes the manager's current offset as its first scan time, then moves the
            // offset on by one frame's deltaTime and wraps it to 0 past the cap. Units spawned one
            // after another therefore scan on different frames.
            InvokeRepeating("更新_目标集判断", manager.检测单位_时间点, manager.检测单位_时间间隔);
            manager.检测单位_时间点 += Time.deltaTime;
            if (manager.检测单位_时间点 > manager.检测单位_时间上限) manager.检测单位_时间点 = 0;
        }

        // A fresh unit outside sandbox mode plays the "redy" entry animation and, with the
        // promotion passive, gains 30% more experience (10 becomes 13). Units already initialised,
        // or any unit in sandbox mode, start idle.
        if (Data_主属性.状态_初始化 == false && Manager_UI管理器.GetManager.沙盒_沙盒模式 == false)
        {
            Data_主属性.动画_当前动画 = "redy";

            var UI_manager = Manager_UI管理器.GetManager;
            if (UI_manager != null)
                if (UI_manager.被动技能_晋升)
                    Data_主属性.经验_经验获取 *= 1.3f;
        }
        else
        {
            Data_主属性.动画_当前动画 = "idle";
        }

        // Update is called once here so the first animation is applied before the first regular
        // frame.
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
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
        // Stagger eases toward zero. At 60 fps and game speed 1, t is about 0.0056, so roughly
        // 0.56% of the stored stagger goes each frame.
        if (Data_主属性.抗性_累计力度 > 0)
            Data_主属性.抗性_累计力度 =
                Mathf.Lerp(Data_主属性.抗性_累计力度, 0, Time.deltaTime / 3 * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        // Death is requested again every frame while health is at or below zero, overriding any
        // other state. Only the DEATH_END event removes the object.
        if (Data_主属性.抗性_生命值 <= 0)
        {
            Data_主属性.动画_当前动画 = "death";
        }
    }

    public void 更新_状态更新()
    {
        // Facing is reset only in these states, so the facing set by knockback in 事件响应_伤害 lasts
        // through hit and bhit.
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" ||
            Data_主属性.动画_当前动画 == "attack") Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;

        // The cooldown stops growing once it reaches the cap. It is scaled by the global and
        // attack animation multipliers and by game speed.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
            Data_主属性.攻击_间隔 +=
                Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;

        // A target that no longer passes the check is dropped. Because data equals the current
        // target, the closer-candidate comparison is skipped for it.
        if (Data_主属性.判断_当前目标 != null)
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
                Data_主属性.判断_当前目标 = null;

        // Stun shows "yj" unless the unit is dying or in a hit reaction. When the stun runs out,
        // only "yj" is turned back to idle.
        if (Data_主属性.状态_晕厥 > 0)
        {
            if (Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit")
                Data_主属性.动画_当前动画 = "yj";
        }
        else if (Data_主属性.动画_当前动画 == "yj")
        {
            Data_主属性.动画_当前动画 = "idle";
        }

        switch (Data_主属性.动画_当前动画)
        {
            case "idle":
                // An attack can start from idle or from "cp". The cooldown restarts at a random
                // value in ±0.1, which jitters the attack rhythm.
                if (Data_主属性.状态_无法攻击 == false && Data_主属性.判断_当前目标 != null &&
                    Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.动画_当前动画 != "attack")
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "attack";
                    Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f, 0.1f);
                }

                break;
            case "cp":
                if (Data_主属性.状态_无法攻击 == false && Data_主属性.判断_当前目标 != null &&
                    Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.动画_当前动画 != "attack")
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "attack";
                    Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f, 0.1f);
                }

                break;
            case "attack":
                // An attack in progress is cut back to idle as soon as attacking is disabled.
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
        // The sign of the x scale follows facing, which mirrors the unit. The skeleton is lifted
        // by 判断_高度 divided by this object's y scale.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);


        // Playback changes only when the requested state differs from the playing one. The Spine
        // name is the state plus an index. Integer Random.Range excludes its maximum, so "cp"
        // picks cp0 to cp2 and every other state uses 0.
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            var 动画编号 = 0;
            switch (Data_主属性.动画_播放动画)
            {
                case "attack":
                    动画编号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "cp":
                    动画编号 = UnityEngine.Random.Range(0, 3);
                    break;
                case "bhit":
                    动画编号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "hit":
                    动画编号 = UnityEngine.Random.Range(0, 1);
                    break;
            }

            var 动画循环 = false;
            // Only idle and "yj" loop. The other animations end with Spine events that move the
            // state back.
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "yj")
                动画循环 = true;
            var trackEntry = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 动画编号, 动画循环);
            // Hit reactions and stun blend in over only 0.05 s.
            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj")
                trackEntry.MixDuration = 0.05f;
        }

        // The speed is recomputed every frame with a fresh random factor between 0.8 and 1.2.
        // Attack uses the attack multiplier and the other states use the movement multiplier. A
        // state not listed, such as "walk", keeps the last value.
        switch (Data_主属性.动画_播放动画)
        {
            case "idle":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                                UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "cp":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                                UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "redy":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                                UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "bhit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                                UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "hit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                                UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "yj":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                                UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "death":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                                UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "attack":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                                UnityEngine.Random.Range(0.8f, 1.2f);
                break;
        }
    }

    public void 更新_层更新()
    {
        // A lower y sorts in front: y = 1.5 gives order -150. The int cast truncates toward zero.
        Data_主属性.Data_Ske.GetComponent<SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100);
    }

    /// <summary>
    /// Units in the neutral row never scan. Rows r, r+1 and r-1 are merged. Each candidate that
    /// passes is assigned at once and later ones must beat it, so the last assignment is the
    /// nearest.
    /// </summary>
    public void 更新_目标集判断()
    {
        if (Data_主属性.判断_行 != 单位_行.中立)
        {
            var manager = Manager_游戏管理器.GetManager;
            var 单位集 = new List<Data_单位主属性>();
            if (manager.单位集_获取(Data_主属性.判断_行) != null) 单位集.AddRange(manager.单位集_获取(Data_主属性.判断_行));
            if (manager.单位集_获取(Data_主属性.判断_行 + 1) != null) 单位集.AddRange(manager.单位集_获取(Data_主属性.判断_行 + 1));
            if (manager.单位集_获取(Data_主属性.判断_行 - 1) != null) 单位集.AddRange(manager.单位集_获取(Data_主属性.判断_行 - 1));

            for (var i = 0; i < 单位集.Count; i++)
                if (单位集[i] != null)
                    if (判断_目标判断(单位集[i]))
                    {
                        Data_主属性.判断_当前目标 = 单位集[i];
                    }
        }
    }

    /// <summary>
    /// Uses the same row merge around the last strike point. The target is reset first, so a search
    /// with no eligible unhit unit leaves it null and ends the chain.
    /// </summary>
    public void 更新_闪电判断()
    {
        var manager = Manager_游戏管理器.GetManager;
        var 单位集 = new List<Data_单位主属性>();
        if (manager.单位集_获取(判断_闪电行) != null) 单位集.AddRange(manager.单位集_获取(判断_闪电行));
        if (manager.单位集_获取(判断_闪电行 + 1) != null) 单位集.AddRange(manager.单位集_获取(判断_闪电行 + 1));
        if (manager.单位集_获取(判断_闪电行 - 1) != null) 单位集.AddRange(manager.单位集_获取(判断_闪电行 - 1));

        判断_闪电目标 = null;

        for (var i = 0; i < 单位集.Count; i++)
            if (单位集[i] != null)
                if (判断_目标判断_闪电弹射(单位集[i]))
                    判断_闪电目标 = 单位集[i];
    }


    /// <summary>
    /// Rejects units at or below corpse health, same faction, undetectable, with another collision
    /// type, behind the facing direction, or more than one row away. Range is measured to the
    /// target's edge: distance 4 with collision radius 1 and size 1 gives 3, which fails a 2.5 × 1
    /// range.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= data.抗性_生命值_尸体) return false;

        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;

        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_远程) return false;

        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 &&
            data.判断_碰撞类型 != 单位_碰撞类型.飞行) return false;

        if (Data_主属性.移动_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x) return false;
        }
        else
        {
            if (data.transform.position.x > transform.position.x) return false;
        }


        if (Mathf.Abs(transform.position.x - data.transform.position.x) -
            data.判断_碰撞范围 * data.属性_尺寸 > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸 || //在攻击范围内
            Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1) //且行数允许时
            return false;

        // A candidate must beat the current target. A non-obstacle beats an obstacle. Otherwise
        // the candidate's edge distance must be strictly smaller, so on a tie the current target
        // stays.
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标)
        {
            if (data.判断_标签_障碍物 == false && Data_主属性.判断_当前目标.判断_标签_障碍物) return true;
            if (data.判断_标签_障碍物 && Data_主属性.判断_当前目标.判断_标签_障碍物 == false) return false;


            if (Mathf.Abs(transform.position.x - data.transform.position.x) -
                data.判断_碰撞范围 * data.属性_尺寸 >=
                Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) -
                Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸) return false;
        }

        return true;
    }

    /// <summary>
    /// Bounce variant of the check. It uses no facing test and skips units already struck in this
    /// chain.
    /// </summary>
    private bool 判断_目标判断_闪电弹射(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= data.抗性_生命值_尸体) return false;

        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;

        if (判断_目标集.Count > 0)
            for (var i = 0; i < 判断_目标集.Count; i++)
                if (data == 判断_目标集[i])
                    return false;


        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_远程) return false;

        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 &&
            data.判断_碰撞类型 != 单位_碰撞类型.飞行) return false;

        // The bounce range is a fixed 5 from the last strike point and is not scaled by size.
        if (Mathf.Abs(判断_闪电位置.x - data.transform.position.x) -
            data.判断_碰撞范围 * data.属性_尺寸 > 5 || //在攻击范围内
            Mathf.Abs(data.判断_行 - 判断_闪电行) > 1) //且行数允许时
            return false;

        if (判断_闪电目标 != null && data != 判断_闪电目标)
        {
            if (data.判断_标签_障碍物 == false && 判断_闪电目标.判断_标签_障碍物) return true;
            if (data.判断_标签_障碍物 && 判断_闪电目标.判断_标签_障碍物 == false) return false;


            if (Mathf.Abs(判断_闪电位置.x - data.transform.position.x) -
                data.判断_碰撞范围 * data.属性_尺寸 >=
                Mathf.Abs(判断_闪电位置.x - 判断_闪电目标.transform.position.x) -
                判断_闪电目标.判断_碰撞范围 * 判断_闪电目标.属性_尺寸) return false;
        }

        return true;
    }


    /// <summary>
    /// Reacts to Spine events by their string payload, so the timing of state changes lives in the
    /// animation data.
    /// </summary>
    private void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        switch (E.String)
        {
            case "DEATH_END":
                Destroy(gameObject);
                break;
            case "REDY_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "HIT_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "IDLE_END":
                // Integer Random.Range(1, 10) yields 1 to 9, so each idle cycle has a 1 in 9
                // chance of playing "cp".
                if (UnityEngine.Random.Range(1, 10) == 1)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "cp";
                }

                break;
            case "CP_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "ATTACK_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "ATTACK":
                // The target is rescanned at the moment of impact so the strike uses current
                // positions.
                更新_目标集判断();
                if (Data_主属性.判断_当前目标 != null)
                {
                    判断_目标集.Clear();
                    输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                    var nextData = Data_主属性.判断_当前目标;

                    // The bolt starts ahead of and above the unit and aims at a random point
                    // inside the target's body box. Its y scale is distance / 6.85, so a gap of
                    // 13.7 gives a scale of 2. transform.up turns it toward the point.
                    var 闪电特效 = Instantiate(物体_闪电, transform.position + new Vector3(Data_主属性.移动_当前方向 * 0.75f * Data_主属性.属性_尺寸, Data_主属性.判断_高度 + 2.25f * Data_主属性.属性_尺寸, 0),
                        Quaternion.identity);
                    var 目标位置 = nextData.transform.position + new Vector3(0, nextData.判断_高度 + nextData.判断_身高 * 0.5f * nextData.属性_尺寸, 0) +
                                   new Vector3(UnityEngine.Random.Range(-nextData.判断_碰撞范围, nextData.判断_碰撞范围), UnityEngine.Random.Range(-nextData.判断_身高 * 0.5f, nextData.判断_身高 * 0.5f));
                    var 距离 = Vector3.Distance(闪电特效.transform.position, 目标位置);
                    闪电特效.transform.localScale = new Vector3(Data_主属性.属性_尺寸, 距离 / 6.85f, 0);
                    闪电特效.transform.up = (目标位置 - 闪电特效.transform.position).normalized;
                    闪电特效 = Instantiate(物体_闪电球, 目标位置, Quaternion.identity);
                    闪电特效.transform.localScale = new Vector3(Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, 0);
                    float 攻击方向 = 1;
                    if (Data_主属性.移动_当前方向 < 0) 攻击方向 = -1;

                    // The first strike point and row become the origin of the first bounce search.
                    判断_闪电行 = Data_主属性.判断_当前目标.判断_行;
                    判断_闪电位置 = 目标位置;
                    判断_目标集.Add(nextData);
                    输出.输出_伤害(nextData.gameObject, gameObject, (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害,
                        Data_主属性.攻击_力度, Data_主属性.攻击_击退, 攻击方向, 伤害_属性类型.闪电, 伤害_弹药类型.射击,Data_主属性.攻击_破甲比例,Data_主属性.攻击_防具穿透);
                    nextData.抗性_电击死亡 = true;
                    判断_闪电目标 = null;
                    // Allows up to three bounces. The wetness test reads the unit just struck,
                    // before nextData moves on, and i-- makes that bounce not count. The chain
                    // also stops when no unhit unit is within 5.
                    for (var i = 0; i < 3; i++)
                    {
                        更新_闪电判断();
                        if (判断_闪电目标 == null) break;

                        if (nextData.状态_潮湿 > 0) i--;

                        // Each bounce bolt starts at the previous strike point. Bounces deal half
                        // damage.
                        闪电特效 = Instantiate(物体_闪电, 判断_闪电位置, Quaternion.identity);

                        nextData = 判断_闪电目标;

                        目标位置 = nextData.transform.position + new Vector3(0, nextData.判断_高度 + nextData.判断_身高 * 0.5f * nextData.属性_尺寸, 0) +
                                   new Vector3(UnityEngine.Random.Range(-nextData.判断_碰撞范围, nextData.判断_碰撞范围), UnityEngine.Random.Range(-nextData.判断_身高 * 0.5f, nextData.判断_身高 * 0.5f));
                        距离 = Vector3.Distance(闪电特效.transform.position, 目标位置);
                        闪电特效.transform.localScale = new Vector3(Data_主属性.属性_尺寸, 距离 / 6.85f, 0);
                        闪电特效.transform.up = (目标位置 - 闪电特效.transform.position).normalized;
                        闪电特效 = Instantiate(物体_闪电球, 目标位置, Quaternion.identity);

                        攻击方向 = 1;
                        if (Data_主属性.移动_当前方向 < 0) 攻击方向 = -1;

                        判断_闪电行 = nextData.判断_行;
                        判断_闪电位置 = 目标位置;
                        判断_目标集.Add(nextData);
                        输出.输出_伤害(nextData.gameObject, gameObject, (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害 * 0.5f,
                            Data_主属性.攻击_力度, Data_主属性.攻击_击退, 攻击方向, 伤害_属性类型.闪电, 伤害_弹药类型.射击,Data_主属性.攻击_破甲比例,Data_主属性.攻击_防具穿透);
                        nextData.抗性_电击死亡 = true;
                    }
                }

                break;
        }
    }


    /// <summary>
    /// A carries the attacker at index 1, damage at 2, power at 3, knockback at 4, direction at 5,
    /// and damage and ammo types at 6 and 7. Only power, knockback and direction are used here.
    /// </summary>
    public void 事件响应_伤害(object[] A)
    {
        var 攻击者 = (GameObject)A[1];

        var Damage = (float)A[2];
        var Power = (float)A[3];
        var Knock = (float)A[4];
        var Sw = (float)A[5];

        var 属性类型 = (伤害_属性类型)A[6];
        var 弹药类型 = (伤害_弹药类型)A[7];

        var Power_add = 0f;
        // The armour's power adds to the threshold only while the armour still has health.
        if (Data_主属性.抗性_防具_生命值 > 0)
            Power_add = Data_主属性.抗性_防具_力度;

        Data_主属性.抗性_累计力度 += Power;
        // Stagger above twice the threshold gives a heavy reaction with four-times knockback. If
        // still alive, the unit turns to face the direction the hit came from. With a threshold of
        // 10, 25 triggers bhit.
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + Power_add) * 2)
        {
            输出.输出_击退(gameObject, Knock * 4, Sw);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -Sw;
            }

            Data_主属性.抗性_累计力度 = 0;
        }

        // Stagger above the threshold alone gives a light hit with double knockback: 15 against 10
        // triggers hit. After bhit the reset stagger and the state guard stop both reactions on
        // the same call.
        if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + Power_add && Data_主属性.动画_当前动画 != "bhit")
        {
            输出.输出_击退(gameObject, Knock * 2, Sw);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "hit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -Sw;
            }

            Data_主属性.抗性_累计力度 = 0;
        }
    }
}
