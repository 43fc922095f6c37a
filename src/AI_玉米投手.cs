/*
 * Runs a thrower unit on a Spine skeleton. Each frame, Update decays stagger, picks the overlay
 * track, moves a string state machine held in 动画_当前动画, plays the matching animation and sets the
 * draw order. Targets come from a repeating scan started in Start and from a rescan on each ATTACK
 * event, and every candidate goes through 判断_目标判断, which also ranks it against the current target.
 * Spine events move the unit along: ATTACK_REDY decides whether the next throw is heavy, ATTACK
 * spawns and sets up the projectile, and the *_END events return the unit to idle or destroy it.
 * Hits arrive in 事件响应_伤害 as an object array and can force the hit or bhit state.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_玉米投手 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    [Header("状态")]
    public bool 状态_投掷黄油;
    public bool 状态_投掷完毕;
    [Header("物体")]
    public GameObject 物体_子弹;
    public GameObject 物体_大子弹;
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    void Start()
    {
        Manager_游戏管理器 G管理器 = Manager_游戏管理器.GetManager;

        if (G管理器!=null)
        {
            // The first scan waits the manager's shared 检测单位_时间点. That value then grows by one
            // frame's deltaTime and wraps to 0 past 检测单位_时间上限, so units started one after another
            // get different first delays.
            InvokeRepeating(nameof(更新_目标集判断), G管理器.检测单位_时间点, G管理器.检测单位_时间间隔);
            G管理器.检测单位_时间点 += Time.deltaTime;
            if (G管理器.检测单位_时间点 > G管理器.检测单位_时间上限)
            {
                G管理器.检测单位_时间点 = 0;
            }
        }

        //启动
        if(Data_主属性.状态_初始化 || Manager_UI管理器.GetManager.沙盒_沙盒模式)
        {
            // A unit already marked initialised, or any unit in sandbox mode, starts idle.
            // Otherwise "redy" plays until its REDY_END event switches the unit to idle.
            Data_主属性.动画_当前动画 = "idle";
        }
        else
        {
            Data_主属性.动画_当前动画 = "redy";
        }

        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;

        // One manual Update applies scale, animation, overlay and sort order right away instead of
        // waiting for the first regular frame.
        Update();

        // This is set after the check above has read the old value, so any later Start on the same
        // data takes the idle branch.
        Data_主属性.状态_初始化 = true;

    }

    private void Update()
    {
        // The order matters: the health step can set "death" before the state step's switch runs,
        // and the animation step then plays whatever the state step chose.
        更新_生命值更新();

        更新_状态更新();

        更新_动画更新();

        更新_层更新();
    }

    private void 更新_生命值更新()
    {
        if (Data_主属性.抗性_累计力度 > 0)
        {
            // This is a Lerp toward 0 with t = deltaTime / 3 × game speed. At 60 fps and speed 1,
            // t ≈ 0.0056, so about 72% of the stagger is left after one second.
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0, Time.deltaTime / 3 * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }

        if (Data_主属性.抗性_生命值 <= 0)
        {
            Data_主属性.动画_当前动画 = "death";
        }

        if (Data_主属性.动画_当前动画=="attack")
        {
            if (状态_投掷完毕)
            {
                // Track 2 is an overlay. It shows "nullzd" after a heavy throw until ATTACK_TZ_END
                // clears 状态_投掷完毕, "hy" while a heavy throw is pending, and "null" otherwise.
                Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "nullzd", true);
            }
            else if (状态_投掷黄油)
            {
                Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "hy", true);
            }
            else
            {
                Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "null", true);
            }
        }
        else
        {
            Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "null", true);
        }
    }

    //状态
    public void 更新_状态更新()
    {

        //转向
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            // Facing snaps back to 移动_前进方向 only in these states. During hit, bhit or yj, the
            // direction set by the damage handler is kept.
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }

        //攻击
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The attack timer grows by deltaTime scaled by the global and attack animation rates
            // and the game speed, and it stops once it reaches the cap.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        if (Data_主属性.判断_当前目标 != null)
        {
            // Checking the current target against itself skips the ranking branch, so only the
            // basic checks can drop it.
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }
        }

        //眩晕
        if (Data_主属性.状态_晕厥 > 0)
        {
            // Stun overrides every state except death and the two hit reactions. When stun ends, a
            // stunned unit goes back to idle.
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

        switch (Data_主属性.动画_当前动画)
        {
            case "idle":
                if (Data_主属性.状态_无法攻击 == false && Data_主属性.判断_当前目标!=null && Data_主属性.攻击_间隔>= Data_主属性.攻击_间隔上限 && Data_主属性.动画_当前动画!="attack")
                {
                    // Clearing 动画_播放动画 makes 更新_动画更新 restart the animation even when the name is
                    // unchanged.
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "attack";
                    // The timer restarts at a random value in [-0.1, 0.1], so the next attack
                    // waits roughly the cap, give or take 0.1.
                    Data_主属性.攻击_间隔 = Random.Range(-0.1f,0.1f);
                }
                break;
            case "attack":
                // A unit that becomes unable to attack in the middle of a throw drops to idle at
                // once.
                if (Data_主属性.状态_无法攻击 == true)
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
        //应用尺寸
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);

        //补偿尺寸
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / this.transform.localScale.y);

        //应用动画
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;

            int 种类 = 0;

            switch (Data_主属性.动画_播放动画)
            {
                case "attack":
                    // With int arguments, Unity's Random.Range excludes the upper bound, so 种类 is
                    // always 0 and the clip played is the name plus "0", for example "attack0" or
                    // "idle0".
                    种类 = Random.Range(0, 1);
                    break;
                case "death":
                    种类 = Random.Range(0, 1);
                    break;
                case "bhit":
                    种类 = Random.Range(0, 1);
                    break;
                case "hit":
                    种类 = Random.Range(0, 1);
                    break;
            }

            bool 循环 = false;

            // Only idle and stun loop. Every other clip plays once and relies on its end event to
            // move the unit on.
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "yj")
            {
                循环 = true;
            }


            var track = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 种类.ToString(), 循环);

            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj")
            {
                track.MixDuration = 0.05f;
            }
        }

        // The time scale is rerolled every frame with ±20% jitter. Attack uses the attack rate and
        // the other states use the move rate.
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
        // Higher Y draws further back. For example, y = 1.5 gives order -150 and y = -2 gives 200.
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100);
    }

    public void 更新_目标集判断()
    {
        // Units in the neutral row never scan. Each candidate that passes becomes the current
        // target, so later candidates must outrank it, and the loop ends on the best one.
        if (Data_主属性.判断_行 != 单位_行.中立)
        {
            List<Data_单位主属性> 获取集 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < 获取集.Count; i++)
            {
                if (获取集[i] != null && 判断_目标判断(获取集[i]))
                {
                    Data_主属性.判断_当前目标 = 获取集[i];
                }
            }
        }
    }

    //目标判断
    bool 判断_目标判断(Data_单位主属性 data)
    {
        //基础属性

        if (data.抗性_生命值 <= data.抗性_生命值_尸体) {
            // A unit at or below its corpse threshold counts as dead.
            return false;
        }

        if (Data_主属性.判断_阵营 == data.判断_阵营) {
            return false;
        }

        //兼容碰撞
        if (data.无法检测_真实 == true || data.无法检测_隐形 == true || data.无法检测_远程 == true)
        {
            return false;
        }

        //兼容碰撞
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.飞行)
        {
            return false;
        }

        //仅检测前方
        if (Data_主属性.移动_当前方向 > 0)
        {
            // Only units on the facing side are accepted, and a unit at exactly the same X passes
            // in either direction.
            if (data.transform.position.x < this.transform.position.x)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x > this.transform.position.x)
            {
                return false;
            }
        }

        //仅检测碰撞体范围内、仅检测行一致的单位
        if (Mathf.Abs(this.transform.position.x - data.transform.position.x) - (data.判断_碰撞范围 * data.属性_尺寸) > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸 || data.判断_行 != Data_主属性.判断_行)
        {
            // Range is measured to the target's collider edge: |dx| − 碰撞范围 × 尺寸. For example, dx 8
            // with a collider of 1 at scale 1 gives 7, which fails against 攻击_范围 5 at scale 1.
            return false;
        }

        //仅检测优先级
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标)
        {
            // Ranking: a non-obstacle replaces an obstacle, an obstacle never replaces a
            // non-obstacle, and otherwise the nearer edge wins, with ties keeping the current
            // target.
            if (data.判断_标签_障碍物 == false && Data_主属性.判断_当前目标.判断_标签_障碍物 == true)
            {
                return true;
            }
            else if (data.判断_标签_障碍物 == true && Data_主属性.判断_当前目标.判断_标签_障碍物 == false)
            {
                return false;
            }
            else if (Mathf.Abs(this.transform.position.x - data.transform.position.x) - (data.判断_碰撞范围 * data.属性_尺寸) >= Mathf.Abs(this.transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - (Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸))
            {
                return false;
            }
        }

        //返回
        return true;
    }

    private void 响应_事件响应(Spine.TrackEntry Track, Spine.Event E)
    {
        // Events are matched on the string payload that Spine carries with each event.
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

            case "ATTACK_END":
                Data_主属性.动画_当前动画 = "idle";
                break;

            case "ATTACK_TZ_END":
                状态_投掷完毕 = false;
                break;

            case "ATTACK_REDY":
                状态_投掷完毕 = false;
                // The int overload returns 0 to 99, and 26 of those values are ≤ 25, giving a 26%
                // chance of a heavy throw.
                if (Random.Range(0,100)<=25)
                {
                    状态_投掷黄油 = true;
                }
                else
                {
                    状态_投掷黄油 = false;
                }
                break;

            case "ATTACK":
                // Without a target, the shot lands 10 units ahead. The rescan below may set a
                // target, which then replaces this landing point.
                float 落点X = transform.position.x + Data_主属性.移动_当前方向*10;

                //获取目标
                更新_目标集判断();

                //物品
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

                GameObject 物体_子弹_创建 = null;

                //创建
                //物品创建
                if (状态_投掷黄油)
                {
                    物体_子弹_创建 = Instantiate(物体_大子弹, this.transform.position, Quaternion.identity);
                }
                else
                {
                    物体_子弹_创建 = Instantiate(物体_子弹, this.transform.position, Quaternion.identity);
                }

                //数据
                Data_子弹主属性 T子弹 = 物体_子弹_创建.GetComponent<Data_子弹主属性>();

                //基础属性
                T子弹.判断_阵营 = Data_主属性.判断_阵营;

                //其它
                输出.输出_阵营_子弹(T子弹, T子弹.判断_阵营);

                if (状态_投掷黄油)
                {
                    // The heavy shot deals 2.5x damage and 3x knockback and force. One random
                    // factor 力度浮动 scales knockback and force together.
                    T子弹.攻击_伤害 = ((Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害) * 2.5f;
                    float 力度浮动 = UnityEngine.Random.Range(0.75f, 1.25f);
                    T子弹.攻击_击退 = Data_主属性.攻击_击退 * 力度浮动 * 3;
                    T子弹.攻击_力度 = Data_主属性.攻击_力度 * 力度浮动 * 3;
                    T子弹.攻击_破甲比例 = (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例;
                    // These flags make the overlay show "nullzd" until ATTACK_TZ_END, and the next
                    // throw rolls again at ATTACK_REDY.
                    状态_投掷完毕 = true;
                    状态_投掷黄油 = false;
                    Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "nullzd", true);
                }
                else
                {
                    // For example, base 20, bonus 5 and modifier 1.2 give 30 damage, and the heavy
                    // branch would give 75.
                    T子弹.攻击_伤害 = (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害;
                    float 力度浮动 = UnityEngine.Random.Range(0.75f, 1.25f);
                    T子弹.攻击_击退 = Data_主属性.攻击_击退 * 力度浮动;
                    T子弹.攻击_力度 = Data_主属性.攻击_力度 * 力度浮动;
                    T子弹.攻击_破甲比例 = (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例;
                }

                T子弹.攻击_防具穿透 = Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透;

                T子弹.判断_行 = Data_主属性.判断_行;

                T子弹.抗性_生命值 = 1;
                T子弹.抗性_生命值_上限 = 1;

                //移动
                T子弹.移动_移动方向 = new Vector2(Data_主属性.移动_当前方向, 0);
                if (Data_主属性.判断_当前目标 != null)
                {
                    float 瞄准修正 = 0;

                    // When the target's direction is ±1, the product dir × (speed × −dir) is just
                    // −speed. So speed 2 and height 4 give −2 + 1 = −1, landing one unit below the
                    // target's X.
                    瞄准修正 = Data_主属性.判断_当前目标.移动_当前方向 * ((Data_主属性.判断_当前目标.移动_当前速度 * 1f) * -Data_主属性.判断_当前目标.移动_当前方向) + Data_主属性.判断_当前目标.判断_高度 * 0.25f;

                    //获取坐标
                    落点X = Data_主属性.判断_当前目标.transform.position.x + 瞄准修正;

                    //获取目标
                    T子弹.判断_当前目标 = Data_主属性.判断_当前目标;
                }

                // The projectile starts 4 × 尺寸 above the thrower, and its Y speed is 25 minus that
                // height. It spawns at the thrower's position, so its horizontal speed is the
                // distance to the landing point times a 0.7–1 factor. For example, distance 6 with
                // factor 0.8 gives 4.8.
                T子弹.判断_高度 = Data_主属性.判断_高度 + 4 * Data_主属性.属性_尺寸;
                T子弹.移动_速度倍率 = Random.Range(0.7f, 1f);
                T子弹.移动_Y速度 = 25 - T子弹.判断_高度;
                T子弹.移动_移动速度 = Mathf.Abs(T子弹.transform.position.x - 落点X) * 1f * T子弹.移动_速度倍率;
                T子弹.移动_前进方向 = Data_主属性.移动_当前方向;

                //设置侧面
                T子弹.transform.localScale = new Vector3(Data_主属性.移动_当前方向, 1, 1) * Data_主属性.属性_尺寸;

                T子弹.碰撞_碰撞箱上位置 = transform.position.x;
                T子弹.更新_碰撞箱更新();

                break;
        }
    }

    public void 事件响应_伤害(object[] A)
    {
        // The payload is positional: index 1 is the attacker, then damage, force, knockback,
        // direction and two enum types at 6 and 7. Unboxing to float throws if a slot holds any
        // other boxed type.
        GameObject A_攻击者 = (GameObject)A[1];
        float 伤害_量 = (float)A[2];

        float 伤害_力度 = (float)A[3];
        float 伤害_击退_最终 = (float)A[4];

        float 伤害_方向 = (float)A[5];

        伤害_属性类型 伤害_属性_N = (伤害_属性类型)A[6];
        伤害_弹药类型 伤害_弹药_N = (伤害_弹药类型)A[7];

        //防具
        float 防具力度 = 0;
        // Armour adds its force threshold only while the armour has health left.
        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            防具力度 = Data_主属性.抗性_防具_力度;
        }

        Data_主属性.抗性_累计力度 = Data_主属性.抗性_累计力度 + 伤害_力度;

        //击退
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具力度) * 2)
        {
            输出.输出_击退(this.gameObject, 伤害_击退_最终 * 4, 伤害_方向);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            if (Data_主属性.抗性_生命值>Data_主属性.抗性_生命值_尸体)
            {
                // The unit turns to face away from the damage direction, but only while it is
                // still alive.
                Data_主属性.移动_当前方向 = -伤害_方向;
            }
            Data_主属性.抗性_累计力度 = 0;

        }

        //受击
        if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 防具力度)
        {
            // A hit never interrupts a running bhit, and in that case the stagger is not reset.
            if (Data_主属性.动画_当前动画 != "bhit")
            {
                输出.输出_击退(this.gameObject, 伤害_击退_最终 * 2, 伤害_方向);
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "hit";
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    Data_主属性.移动_当前方向 = -伤害_方向;
                }
                Data_主属性.抗性_累计力度 = 0;
            }
        }
    }
}
