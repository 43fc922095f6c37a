/*
 * Runs one unit's behaviour by reading and writing the shared Data_主属性 component. Update runs four
 * steps in a fixed order: health, state, animation and draw order. A repeating scan set up in
 * Start picks a target, and the state step turns a full attack timer plus a target into "attack".
 * Spine animation events drive the other transitions: end events return the unit to idle, "ATTACK"
 * spawns and configures a bullet, and "DEATH_END" destroys the object. 事件响应_伤害 adds up incoming
 * force and pushes the unit into "hit" or "bhit".
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using System.Collections.Generic;

public class AI_竹筒炮手 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    [Header("物体")]
    public GameObject 物体_子弹;
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    void Start()
    {

        // 游戏管理器_更新
        Manager_游戏管理器 manager = Manager_游戏管理器.GetManager;
        if (manager != null)
        {
            // The first scan is delayed by the manager's shared time point, which then moves on by
            // one frame delta and wraps to 0 past its limit. This spreads the scans of new units
            // over different frames. For example, a limit of 0.5, a point of 0.49 and a delta of
            // 0.02 give 0.51, which resets to 0.
            InvokeRepeating("更新_目标集判断", manager.检测单位_时间点, manager.检测单位_时间间隔);
            manager.检测单位_时间点 += Time.deltaTime;
            if (manager.检测单位_时间点 > manager.检测单位_时间上限)
            {
                manager.检测单位_时间点 = 0;
            }
        }

        // 判断_初始化
        if (!Data_主属性.状态_初始化 && !Manager_UI管理器.GetManager.沙盒_沙盒模式)
        {
            // Outside sandbox mode, a unit that has not yet initialised starts in "redy", and the
            // REDY_END event moves it to idle. An initialised unit, or any unit in sandbox mode,
            // starts idle.
            Data_主属性.动画_当前动画 = "redy";
        }
        else
        {
            Data_主属性.动画_当前动画 = "idle";
        }

        // 响应_事件响应
        Data_主属性.Data_Ske.AnimationState.Event += new Spine.AnimationState.TrackEntryEventDelegate(响应_事件响应);
        // 具体_更新位置
        Update();
        // 状态_初始化
        Data_主属性.状态_初始化 = true;
    }
    /// <summary>
    /// The order matters. The health step can force "death" before the state switch runs, and the
    /// state step sets 动画_当前动画 before the animation step compares it with 动画_播放动画.
    /// </summary>
    void Update()
    {
        // 响应_状态管理器
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
        更新_层更新();
    }
    void 更新_生命值更新()
    {
        // 具体_抗性力度修正
        if (Data_主属性.抗性_累计力度 > 0)
        {
            // Lerp toward 0 by deltaTime/3 × game speed each frame. At 60 fps and speed 1 the
            // factor is about 0.0056, so stored force decays by roughly 0.56% per frame.
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0f, (Time.deltaTime / 3) * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }

        // 状态_状态判断
        if (Data_主属性.抗性_生命值 <= 0)
        {
            // This is re-applied every frame while health is at or below 0, so it overrides any
            // other state. The "death" case below does nothing, and the unit waits for DEATH_END.
            Data_主属性.动画_当前动画 = "death";
        }
    }
    public void 更新_状态更新()
    {
        // 判断_碰撞类型
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            // Facing returns to the forward direction only in these states, so a reversed facing
            // set by a hit lasts through "hit" and "bhit".
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }

        // 判断_间隔增加
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The timer grows by scaled time until it reaches the cap, and can pass the cap by up
            // to one frame's step.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        // 判断_目标判断
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            // A target that no longer passes 判断_目标判断 (dead, out of range or in another row) is
            // dropped, and the next scan must find a new one.
            Data_主属性.判断_当前目标 = null;
        }

        // 状态_晕厥管理
        if (Data_主属性.状态_晕厥 > 0)
        {
            if (Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit")
            {
                // Stun overrides every state except death and the two hit reactions. When stun
                // ends, only "yj" falls back to idle.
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

        //状态_状态判断
        switch (Data_主属性.动画_当前动画)
        {

            case "idle":

                if (Data_主属性.状态_无法攻击 == false && Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.动画_当前动画 != "attack")
                {
                    // Clearing 动画_播放动画 forces the animation step to call SetAnimation again.
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "attack";
                    // The timer restarts at a random value between -0.1 and 0.1 so that units with
                    // the same cap drift apart. For example, a cap of 2 and a start of -0.08 gives
                    // 2.08 seconds at unit speed.
                    Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                    break;
                }

                break;
            case "cp":
                if (Data_主属性.状态_无法攻击 == false && Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.动画_当前动画 != "attack")
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "attack";
                    Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                    break;
                }
                break;
            case "attack":
                // 状态_无法攻击
                if (Data_主属性.状态_无法攻击 == true)
                {
                    Data_主属性.动画_播放动画 = "";
                    // An attack that becomes blocked part-way is cut back to idle.
                    Data_主属性.动画_当前动画 = "idle";
                }
                break;
            case "death":

                break;
        }
    }
    public void 更新_动画更新()
    {
        // 具体_尺寸修正
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, 1 * Data_主属性.属性_尺寸,1 * Data_主属性.属性_尺寸);

        // 具体_位置修正
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / (this.transform.localScale.y));

        // 动画_当前播放判断
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            // The value is copied first so that the clip is not restarted on later frames.
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            // 动画_当前动画判断
            int 序号 = 0;
            // The clip name is the state plus an index. Integer Random.Range excludes its upper
            // bound, so Range(0,1) always gives "attack0", while "cp" gives "cp0" or "cp1". States
            // not listed use index 0, for example "idle0".
            switch (Data_主属性.动画_播放动画)
            {
                case "attack":
                    序号 = Random.Range(0, 1);
                    break;
                case "death":
                    序号 = Random.Range(0, 1);
                    break;
                case "bhit":
                    序号 = Random.Range(0, 1);
                    break;
                case "hit":
                    序号 = Random.Range(0, 1);
                    break;
                case "cp":
                    序号 = Random.Range(0, 2);
                    break;
            }

            // 循环开关
            bool 循环 = false;
            // Only idle and yj loop. Every other clip plays once and depends on its end event to
            // leave the state.
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "yj" )
            {
                循环 = true;
            }
            var trackEntry = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 序号.ToString(), 循环);
            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj")
            {
                // A 0.05 s mix makes hit reactions and stun show almost at once.
                trackEntry.MixDuration = 0.05f;
            }

        }

        // 具体_播放速度
        switch (Data_主属性.动画_播放动画)
        {
            // TimeScale is set every frame with a fresh 0.8–1.2 jitter. Attack uses the attack
            // multiplier and the other listed states use the move multiplier. A state not listed
            // here, such as "walk", keeps the previous TimeScale.
            case "idle":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "cp":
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
            case "death":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "attack":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
        }
    }
    public void 更新_层更新()
    {
        // 层_具体修正
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100);
    }
    /// <summary>
    /// Runs at the InvokeRepeating interval and scans only when the attack timer is full and the
    /// row is not neutral. It takes the first unit in list order that passes, not the nearest one.
    /// </summary>
    public void 更新_目标集判断()
    {
        // 判断_间隔判断
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
        {
            if (Data_主属性.判断_行 != 单位_行.中立)
            {
                List<Data_单位主属性> 单位集 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
                for (int 序号 = 0; 序号 < 单位集.Count; 序号++)
                {
                    // 判断_目标判断
                    if (单位集[序号] != null && 判断_目标判断(单位集[序号]))
                    {
                        Data_主属性.判断_当前目标 = 单位集[序号];
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Checks run in this order: alive, other faction, detectable, collision type, in front, in
    /// range, same row. For the range check, with our x at 0, target x at 5, target collision range
    /// 1 at size 1, and our range 4 at size 1: 5 - 1 = 4 ≤ 4, so it passes.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // 判断_存活判断
        if (!(data.抗性_生命值 > 0))
        {
            return false;
        }

        // 判断_阵营判断
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }

        // 目标_隐形判断
        if (data.无法检测_真实 == true || data.无法检测_隐形 == true || data.无法检测_远程 == true)
        {
            return false;
        }

        // 目标_碰撞判断
        if (data.判断_碰撞类型 != 单位_碰撞类型.陆地 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
        {
            return false;
        }

        // 目标_移动方向判断
        if (Data_主属性.移动_当前方向 > 0)
        {
            // Facing right requires the target at or to the right; facing left requires it at or
            // to the left. A target at exactly the same x passes either way.
            if (!(data.transform.position.x >= this.transform.position.x))
                return false;
        }
        else
        {
            if (!(data.transform.position.x <= this.transform.position.x))
                return false;
        }

        // 目标_范围判断
        if (!(Mathf.Abs(this.transform.position.x - data.transform.position.x) - (data.判断_碰撞范围 * data.属性_尺寸) <= (Data_主属性.攻击_范围 * Data_主属性.属性_尺寸)))
        {
            return false;
        }
        // 目标_行判断
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        return true;
    }
    void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        switch (E.String)
        {
            case "DEATH_END":
                Destroy(this.gameObject);
                break;

            case "REDY_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "HIT_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "IDLE_END":
                // Integer Range(1,10) gives 1 to 9, so each IDLE_END has a 1 in 9 chance to play
                // "cp".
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
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                // The bullet spawns 1.75 × size ahead in the facing direction. For example, size 2
                // and facing -1 give 3.5 units to the left.
                Data_子弹主属性 子弹 = Instantiate(物体_子弹, this.transform.position + new Vector3(Data_主属性.移动_当前方向 * 1.75f * Data_主属性.属性_尺寸, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
                // 具体_子弹鉴定
                子弹.判断_阵营 = Data_主属性.判断_阵营;
                子弹.判断_主人 = Data_主属性;
                输出.输出_阵营_子弹(子弹, 子弹.判断_阵营);
                // 具体_伤害
                子弹.攻击_伤害 = (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害;
                // One shared factor between 0.75 and 1.25 scales both knockback and force, so they
                // vary together. Damage is not scaled by it.
                float 浮动 = Random.Range(0.75f, 1.25f);
                子弹.攻击_击退 = Data_主属性.攻击_击退 * 浮动;
                子弹.攻击_力度 = Data_主属性.攻击_力度 * 浮动;
                子弹.攻击_破甲比例 = (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例;
                子弹.攻击_防具穿透 = Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透;
                // 具体_行判断
                子弹.判断_行 = Data_主属性.判断_行;
                子弹.抗性_生命值 = 1;
                子弹.抗性_生命值_上限 = 1;
                // 具体_移动
                子弹.移动_移动方向 = new Vector2(Data_主属性.移动_当前方向, 0);
                子弹.移动_移动速度 = 18;
                子弹.移动_前进方向 = Data_主属性.移动_当前方向;
                // 具体_碰撞
                子弹.判断_高度 = Data_主属性.判断_高度 + 1.5f * Data_主属性.属性_尺寸;
                子弹.transform.localScale = new Vector3(Data_主属性.移动_当前方向, 1, 1) * Data_主属性.属性_尺寸;
                // The collision reference x sits 0.75 behind the unit against its facing, and it
                // is not scaled by size. 更新_碰撞箱更新 runs after all fields are set.
                子弹.碰撞_碰撞箱上位置 = this.transform.position.x - (Data_主属性.移动_当前方向 * 0.75f);
                子弹.更新_碰撞箱更新();
                break;

        }
    }
    public void 事件响应_伤害(object[] A)
    {
        GameObject 来源 = (GameObject)A[1]; float Value = (float)A[2]; float Power = (float)A[3]; float 击退 = (float)A[4]; float 方向 = (float)A[5]; 伤害_属性类型 属性类型 = (伤害_属性类型)A[6]; 伤害_弹药类型 弹药类型 = (伤害_弹药类型)A[7];
        float 防具额外力度 = 0;
        // Armour adds its own force resistance only while the armour still has health.
        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            防具额外力度 = Data_主属性.抗性_防具_力度;
        }
        // 具体_累计受力判断
        Data_主属性.抗性_累计力度 += Power;
        // There are two thresholds. Force above twice the total resistance gives "bhit" with 4×
        // knockback; force above it once gives "hit" with 2× knockback. With resistance 10 and no
        // armour, an accumulated 25 gives bhit and 15 gives hit. Both reset the total to 0, while
        // smaller amounts stay and decay in the health step.
        if (Data_主属性.抗性_累计力度 > ((Data_主属性.抗性_力度 + 防具额外力度) * 2))
        {
            输出.输出_击退(this.gameObject, 击退 * 4, 方向);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                // The unit turns to face the side the hit came from, but only while its health is
                // above the corpse threshold.
                Data_主属性.移动_当前方向 = -方向;
            }
            Data_主属性.抗性_累计力度 = 0;
            return;
        }
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具额外力度))
        {
            // A lighter hit does not interrupt "bhit", and in that case the accumulated force is
            // kept.
            if (Data_主属性.动画_当前动画 != "bhit")
            {
                输出.输出_击退(this.gameObject, 击退 * 2, 方向);
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "hit";
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    Data_主属性.移动_当前方向 = -方向;
                }
                Data_主属性.抗性_累计力度 = 0;
                return;
            }
        }
    }
}
