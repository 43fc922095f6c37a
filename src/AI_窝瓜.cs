/*
 * Runs a unit that waits, winds up, leaps at its nearest valid enemy in the same row, and lands
 * with a splash hit that damages and stuns nearby enemies before setting its own health to zero.
 * Each frame, Update runs health, state, animation and sorting in that order, and target scanning
 * runs on a staggered InvokeRepeating timer. The state string 动画_当前动画 on the shared Data_单位主属性
 * links the parts. The state logic and the Spine animation events write it, and 更新_动画更新 starts a
 * new clip whenever it differs from 动画_播放动画.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using Spine;
using Spine.Unity;

public class AI_窝瓜 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    /// <summary>
    /// Picked at random on each ATTACK event; the index range is 0 to Count, exclusive.
    /// </summary>
    public List<AudioClip> 音效_命中 = new List<AudioClip>();
    [Header("属性")]
    public Vector3 属性_目标点;
    public Vector3 属性_移动方向;
    /// <summary>
    /// Horizontal speed in units per second. ATTACK_REDY sets it to 1.1 × the distance to the
    /// target point.
    /// </summary>
    public float 属性_移动速度;
    /// <summary>
    /// Vertical speed added to 判断_高度 during "jump". It starts at 20 and gravity lowers it each
    /// frame.
    /// </summary>
    public float 属性_Y速度;
    private void Start()
    {
        Manager_游戏管理器 GM = Manager_游戏管理器.GetManager;
        if (GM != null)
        {
            // The first call is delayed by the shared 检测单位_时间点. That value is then nudged forward
            // and wrapped to 0 past 检测单位_时间上限, so units spawned together scan on different frames.
            InvokeRepeating("更新_目标集判断", GM.检测单位_时间点, GM.检测单位_时间间隔);
            GM.检测单位_时间点 += Time.deltaTime;
            if (GM.检测单位_时间点 > GM.检测单位_时间上限)
            {
                GM.检测单位_时间点 = 0;
            }
        }
        // A fresh unit outside sandbox mode opens with "redy", whose REDY_END event moves it to
        // idle. An already initialized unit, or any unit in sandbox, starts idle.
        if (!Data_主属性.状态_初始化 && !Manager_UI管理器.GetManager.沙盒_沙盒模式)
        {
            Data_主属性.动画_当前动画 = "redy";
        }
        else
        {
            Data_主属性.动画_当前动画 = "idle";
        }
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
        // Running one Update here applies scale, height offset, the first clip and the sorting
        // order before the first rendered frame.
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
        // Fires only once the unit is idle with zero health and has no target or cannot attack. It
        // then starts a jump whose horizontal motion reuses whatever 属性_移动方向 and 属性_移动速度 last
        // held.
        if (Data_主属性.抗性_生命值 <= 0)
        {
            if (Data_主属性.动画_当前动画 == "idle")
            {
                if (Data_主属性.判断_当前目标 == null || Data_主属性.状态_无法攻击)
                {
                    Data_主属性.动画_当前动画 = "jump";
                    属性_Y速度 = 20;
                    属性_目标点 = transform.position;
                }
            }
        }
    }
    public void 更新_状态更新()
    {
        if (Data_主属性.动画_当前动画 == "idle")
        {
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }
        // Drops a target that has died, moved out of reach, changed row or become undetectable, so
        // idle cannot wind up against it.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        // Height decides the collision class: 2 or more is 飞行, above 0 is 低空, and 0 or less is 地面.
        // For example, a height of 1.5 during a jump gives 低空.
        if (Data_主属性.判断_高度 >= 2)
        {
            Data_主属性.判断_碰撞类型 = 单位_碰撞类型.飞行;
        }
        else if (Data_主属性.判断_高度 > 0)
        {
            Data_主属性.判断_碰撞类型 = 单位_碰撞类型.低空;
        }
        else
        {
            Data_主属性.判断_碰撞类型 = 单位_碰撞类型.地面;
        }
        switch (Data_主属性.动画_当前动画)
        {
            case "idle":
                if (Data_主属性.状态_无法攻击 == false)
                {
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        if (Data_主属性.动画_当前动画 != "attack_redy")
                        {
                            // Clearing 动画_播放动画 makes 更新_动画更新 see a mismatch and restart the clip,
                            // even if the names had matched.
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "attack_redy";
                        }
                    }
                }
                break;
            case "jump":
                transform.Translate(属性_移动方向 * 属性_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);
                // Gravity is 40 per second while rising and 120 while falling. Example at game
                // speed 1: 20 units per second up reaches zero after 0.5 s at a height of 5, then
                // falls back in about 0.29 s.
                Data_主属性.判断_高度 += 属性_Y速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
                if (属性_Y速度 < 0)
                {
                    属性_Y速度 -= Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 120;
                }
                else
                {
                    属性_Y速度 -= Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 40;
                }
                // Landing clamps the height to 0 and switches to "attack", whose ATTACK event
                // deals the splash damage.
                if (Data_主属性.判断_高度 <= 0)
                {
                    Data_主属性.判断_高度 = 0;
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "attack";
                }
                break;
            case "death":
                break;
            case "attack_redy":
                if (Data_主属性.状态_无法攻击)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }
                break;
        }
    }
    public void 更新_动画更新()
    {
        // A 移动_当前方向 of -1 makes the x scale negative, which mirrors the sprite.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        // The height is divided by this object's y scale. For example, a height 4 at scale 2 gives
        // a local offset of 2.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            int 播放段落 = 0;
            switch (Data_主属性.动画_播放动画)
            {
                case "attack":
                    // The int overload of Random.Range excludes its maximum, so these always give
                    // 0 and "attack" plays the clip "attack0".
                    播放段落 = UnityEngine.Random.Range(0, 1);
                    break;
                case "death":
                    播放段落 = UnityEngine.Random.Range(0, 1);
                    break;
                case "bhit":
                    播放段落 = UnityEngine.Random.Range(0, 1);
                    break;
                case "hit":
                    播放段落 = UnityEngine.Random.Range(0, 1);
                    break;
            }
            bool isLoop = false;
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "yj")
            {
                isLoop = true;
            }
            TrackEntry 动画轨道 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 播放段落, isLoop);
            if (Data_主属性.动画_播放动画 == "jump" || Data_主属性.动画_播放动画 == "attack")
            {
                // A short 0.05 s mix makes the jump and landing clips replace the previous pose
                // almost at once.
                动画轨道.MixDuration = 0.05f;
            }
        }
        // The speed is re-rolled every frame between 0.8 and 1.2 times the product. States without
        // a case here, such as "jump", keep the last time scale that was set.
        switch (Data_主属性.动画_播放动画)
        {
            case "idle":
                Data_主属性.Data_Ske.AnimationState.TimeScale
                    = Data_主属性.状态_全局动画
                    * Data_主属性.状态_移动动画
                    * Manager_游戏管理器.GetManager.游戏属性_游戏速度
                    * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "death":
                Data_主属性.Data_Ske.AnimationState.TimeScale 
                    = Data_主属性.状态_全局动画
                    * Data_主属性.状态_移动动画
                    * Manager_游戏管理器.GetManager.游戏属性_游戏速度
                    * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "attack":
                Data_主属性.Data_Ske.AnimationState.TimeScale
                    = Data_主属性.状态_全局动画
                    * Data_主属性.状态_攻击动画
                    * Manager_游戏管理器.GetManager.游戏属性_游戏速度
                    * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "attack_redy":
                Data_主属性.Data_Ske.AnimationState.TimeScale
                    = Data_主属性.状态_全局动画
                    * Data_主属性.状态_攻击动画
                    * Manager_游戏管理器.GetManager.游戏属性_游戏速度
                    * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "redy":
                Data_主属性.Data_Ske.AnimationState.TimeScale
                    = Data_主属性.状态_全局动画
                    * Data_主属性.状态_移动动画
                    * Manager_游戏管理器.GetManager.游戏属性_游戏速度
                    * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
        }
    }
    public void 更新_层更新()
    {
        // Lower units get higher sorting orders and draw in front. For example, y = 1.5 gives -150
        // and y = -2 gives 200, with the cast truncating toward zero.
        Data_主属性.Data_Ske.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    /// <summary>
    /// Assigns every candidate that passes 判断_目标判断. That check rejects anyone not strictly nearer
    /// than the current target, so the loop ends on the nearest valid unit, with ties keeping the
    /// earlier one.
    /// </summary>
    public void 更新_目标集判断()
    {
        if (Data_主属性.判断_行 != 单位_行.中立)
        {
            List<Data_单位主属性> DataList = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < DataList.Count; i++)
            {
                if (DataList[i] != null)
                {
                    if (判断_目标判断(DataList[i]))
                    {
                        Data_主属性.判断_当前目标 = DataList[i];
                    }
                }
            }
        }
    }
    private bool 判断_目标判断(Data_单位主属性 data)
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
        // Compares the edge distance with the reach. For example, dx = 5 minus a target radius of
        // 0.5 × size 2 gives 4. That exceeds an attack range of 3 × own size 1, so the unit is
        // rejected.
        if (Mathf.Abs(transform.position.x - data.transform.position.x)
            - data.判断_碰撞范围 * data.属性_尺寸 > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸)
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        // The current target itself skips this comparison, so it stays valid until another unit is
        // strictly closer by edge distance.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                if (Mathf.Abs(transform.position.x - data.transform.position.x)
                    - data.判断_碰撞范围 * data.属性_尺寸 >=
                    Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x)
                    - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸)
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Uses the same filters as 判断_目标判断 but with a fixed reach of 1.5 × own size and no
    /// nearest-only rule. Every unit caught in the landing radius qualifies.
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
        if (Mathf.Abs(transform.position.x - data.transform.position.x)
            - data.判断_碰撞范围 * data.属性_尺寸 > 1.5f * Data_主属性.属性_尺寸)
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        return true;
    }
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
            case "ATTACK_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            // Starts the leap toward the target's position, or toward its own position when there
            // is no target. In that case normalized gives a zero direction and the speed is 0.
            case "ATTACK_REDY":
                Data_主属性.动画_当前动画 = "jump";
                属性_Y速度 = 20;
                属性_目标点 = transform.position;
                if (Data_主属性.判断_当前目标 != null)
                {
                    属性_目标点 = Data_主属性.判断_当前目标.transform.position;
                }
                属性_移动方向 = (属性_目标点 - transform.position).normalized;
                属性_移动速度 = Vector3.Distance(transform.position, 属性_目标点) * 1.1f;
                // The facing is left unchanged when the leap is purely vertical (x == 0).
                if (属性_移动方向.x > 0)
                {
                    Data_主属性.移动_当前方向 = 1;
                }
                if (属性_移动方向.x < 0)
                {
                    Data_主属性.移动_当前方向 = -1;
                }
                break;
            case "ATTACK":
                输出.输出_音效(音效_命中[Random.Range(0, 音效_命中.Count)]);
                Manager_镜头管理器.GetManager.震动(0.3f);
                List<Data_单位主属性> DataList = new List<Data_单位主属性>();
                Manager_游戏管理器 GM = Manager_游戏管理器.GetManager;
                if (GM.单位集_获取(Data_主属性.判断_行) != null)
                {
                    DataList.AddRange(GM.单位集_获取(Data_主属性.判断_行));
                }
                for (int i = 0; i < DataList.Count; i++)
                {
                    if (DataList[i] != null)
                    {
                        if (判断_目标判断_范围(DataList[i]))
                        {
                            float 方向 = 1;
                            // A target at exactly the same x is pushed in the -1 direction.
                            if (DataList[i].transform.position.x > transform.position.x)
                            {
                                方向 = 1;
                            }
                            else
                            {
                                方向 = -1;
                            }
                            // One random factor per target scales both force and knockback, so
                            // they vary together between 75% and 125%.
                            float 修正 = Random.Range(0.75f, 1.25f);
                            输出.输出_伤害(
                                DataList[i].gameObject,
                                gameObject,
                                    (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害)
                                    * Data_主属性.状态_修正_攻击伤害,
                                Data_主属性.攻击_力度 * 修正,
                                Data_主属性.攻击_击退 * 修正,
                                方向,
                                伤害_属性类型.物理,
                                伤害_弹药类型.爆炸,
                                    (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例)
                                    * Data_主属性.状态_修正_破甲比例,
                                    Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透
                                );
                            输出.输出_状态(DataList[i], "晕厥", 4);
                        }
                    }
                }
                // Setting its own health to zero hands control to 更新_生命值更新 once ATTACK_END returns
                // the unit to idle.
                Data_主属性.抗性_生命值 = 0;
                break;
        }
    }
}
