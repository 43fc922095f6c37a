/*
 * Controls a lobbing shooter unit whose state is shared with its Data_单位主属性 component. Each frame,
 * Update decays accumulated hit force, drives a state machine keyed on the 动画_当前动画 string, plays
 * the Spine animation for that state, and sets the draw order. A repeating timed scan picks an
 * enemy on the same row. Spine animation events move states back to idle, destroy the object at
 * the end of death, and fire a projectile on "ATTACK". Clearing 动画_播放动画 forces the current
 * animation to restart.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;

public class AI_卷心菜投手 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    [Header("物体")]
    public GameObject 物体_子弹;
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    private void Start()
    {
        Manager_游戏管理器 gameManager = Manager_游戏管理器.GetManager;
        if (gameManager != null)
        {
            // The first scan is delayed by the manager's shared 检测单位_时间点, which is then advanced
            // by the frame delta and wrapped to 0 past 检测单位_时间上限. Units started in the same frame
            // therefore get increasing delays, so their scans fall on different frames.
            InvokeRepeating("更新_目标集判断", gameManager.检测单位_时间点, gameManager.检测单位_时间间隔);
            gameManager.检测单位_时间点 += Time.deltaTime;
            if (gameManager.检测单位_时间点 > gameManager.检测单位_时间上限)
            {
                gameManager.检测单位_时间点 = 0;
            }
        }
        //初始化_动画
        if (!Data_主属性.状态_初始化 && !Manager_UI管理器.GetManager.沙盒_沙盒模式)
        {
            Data_主属性.动画_当前动画 = "redy";
        }
        else
        {
            Data_主属性.动画_当前动画 = "idle";
        }
        //动画事件_注册
        Data_主属性.Data_Ske.AnimationState.Event += new Spine.AnimationState.TrackEntryEventDelegate(响应_事件响应);
        //初始化_用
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
        //抗性_力度累计计算
        if (Data_主属性.抗性_累计力度 > 0)
        {
            // Lerp with t = deltaTime/3 × game speed. At 60 fps and speed 1, t ≈ 0.0056, so 10
            // becomes about 9.944 after one frame. The value shrinks gradually instead of dropping
            // to zero.
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0f, Time.deltaTime / 3f * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }
        //死亡判断
        if (Data_主属性.抗性_生命值 <= 0)
        {
            // This is re-set every frame, so a hit or bhit requested by the damage handler is
            // overwritten before the next animation update.
            Data_主属性.动画_当前动画 = "death";
        }
    }
    public void 更新_状态更新()
    {
        //执行_方向识别
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            // Facing follows 移动_前进方向 only in these states. During hit or bhit, the reversed facing
            // set by the damage handler stays.
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }
        //攻速_逻辑
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The cooldown grows with scaled time only while below the cap. An attack resets it to
            // a small random value, so attack cycles vary slightly.
            Data_主属性.攻击_间隔 += Time.deltaTime
                * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画
                * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }
        //目标重判断
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }
        //判断_晕厥动画
        if (Data_主属性.状态_晕厥 > 0)
        {
            // Stun overrides every state except death and the hit reactions. When stun ends, "yj"
            // returns to idle.
            if (Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit")
            {
                Data_主属性.动画_当前动画 = "yj";
            }
        }
        else if (Data_主属性.动画_当前动画 == "yj")
        {
            Data_主属性.动画_当前动画 = "idle";
        }
        //单位_各动画逻辑
        switch (Data_主属性.动画_当前动画)
        {
            //待机-动画
            case "idle":
                if (!Data_主属性.状态_无法攻击 && Data_主属性.判断_当前目标 != null
                    && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
                {
                    if(Data_主属性.动画_当前动画 != "attack") 
                    {
                        // Clearing the played name makes 更新_动画更新 call SetAnimation even if the
                        // name did not change.
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "attack";
                        Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                        break;
                    }
                }
                break;
            //残破-动画
            case "cp":
                // "cp" is the idle variant picked randomly on IDLE_END, and it can start an attack
                // just as idle does.
                if (!Data_主属性.状态_无法攻击 && Data_主属性.判断_当前目标 != null
                    && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.动画_当前动画 != "attack")
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "attack";
                    Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                    break;
                }
                break;
            //攻击-动画
            case "attack":
                // If attacking becomes blocked mid-attack, the unit returns to idle.
                if (Data_主属性.状态_无法攻击)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }
                break;
            //死亡-动画
            case "death":

                break;
        }
    }
    public void 更新_动画更新()
    {
        //方向
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        //位置
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);
        //动画
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            //随机动画
            int 动画后缀 = 0;
            // Random.Range with ints excludes the upper bound. Range(0,1) is always 0, so the clip
            // is "attack0". Range(0,2) gives "cp0" or "cp1".
            switch (Data_主属性.动画_播放动画)
            {
                case "attack": 动画后缀 = Random.Range(0, 1); break;
                case "death": 动画后缀 = Random.Range(0, 1); break;
                case "bhit": 动画后缀 = Random.Range(0, 1); break;
                case "hit": 动画后缀 = Random.Range(0, 1); break;
                case "cp": 动画后缀 = Random.Range(0, 2); break;
            }
            //循环判断
            bool Loop = false;
            // Only idle and yj loop. Other animations play once and depend on their *_END events
            // to change state.
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "yj")
            {
                Loop = true;
            }
            //动画
            
            TrackEntry trackEntry = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 动画后缀, Loop);
            //特殊动画_混合片段
            if(Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit"
                || Data_主属性.动画_播放动画 == "yj")
            {
                // A 0.05 s mix makes hit reactions and stun switch in almost at once.
                trackEntry.MixDuration = 0.05f;
            }
        }
        //动画_速率
        switch (Data_主属性.动画_播放动画)
        {
            case "idle": Data_主属性.Data_Ske.AnimationState.TimeScale =
                     Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度
                     * Random.Range(0.8f, 1.2f); break;
            case "cp": Data_主属性.Data_Ske.AnimationState.TimeScale =
                     Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画
                     * Manager_游戏管理器.GetManager.游戏属性_游戏速度
                     * Random.Range(0.8f, 1.2f); break;
            case "redy": Data_主属性.Data_Ske.AnimationState.TimeScale =
                     Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画
                     * Manager_游戏管理器.GetManager.游戏属性_游戏速度
                     * Random.Range(0.8f, 1.2f); break;
            case "attack": Data_主属性.Data_Ske.AnimationState.TimeScale =
                    Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画
                    * Manager_游戏管理器.GetManager.游戏属性_游戏速度
                    * Random.Range(0.8f, 1.2f); break;
            case "death": Data_主属性.Data_Ske.AnimationState.TimeScale =
                    Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画
                    * Manager_游戏管理器.GetManager.游戏属性_游戏速度
                    * Random.Range(0.8f, 1.2f); break;
            case "hit": Data_主属性.Data_Ske.AnimationState.TimeScale =
                    Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画
                    * Manager_游戏管理器.GetManager.游戏属性_游戏速度
                    * Random.Range(0.8f, 1.2f); break;
            case "bhit": Data_主属性.Data_Ske.AnimationState.TimeScale =
                    Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画
                    * Manager_游戏管理器.GetManager.游戏属性_游戏速度
                    * Random.Range(0.8f, 1.2f); break;
            case "yj": Data_主属性.Data_Ske.AnimationState.TimeScale =
                    Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画
                    * Manager_游戏管理器.GetManager.游戏属性_游戏速度
                    * Random.Range(0.8f, 1.2f); break;
        }
    }
    public void 更新_层更新()
    {
        // The order is -100 × y, truncated toward zero. At y = 1.5 it is -150, and at y = -2 it is
        // 200, so units lower on screen draw in front.
        Data_主属性.Data_Ske.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    /// <summary>
    /// Each unit that passes the test becomes the current target, so later candidates are compared
    /// against it. After the loop, the target is the best one by the selection rules. Units on the
    /// neutral row never scan.
    /// </summary>
    public void 更新_目标集判断()
    {
        //目标_地面
        if (Data_主属性.判断_行 != 单位_行.中立)
        {
            List<Data_单位主属性> units = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < units.Count; i++)
            {
                if (units[i] != null && 判断_目标判断(units[i]))
                {
                    Data_主属性.判断_当前目标 = units[i];
                }
            }
        }
    }
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        //死亡目标不可选
        if (data.抗性_生命值 <= data.抗性_生命值_尸体)
        {
            return false;
        }
        //自身阵营的不可选
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        //不可检测
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_远程)
        {
            return false;
        }
        //不能作为近战目标
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空
            && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.飞行)
        {
            return false;
        }
        //背目标不可选
        {
            //后方目标不可选
            if (Data_主属性.移动_当前方向 > 0)
            {
                if (data.transform.position.x < transform.position.x)
                {
                    return false;
                }
            }
            else
            {
                if (data.transform.position.x > transform.position.x)
                {
                    return false;
                }
            }
        }
        //距离判断
        if (!(Mathf.Abs(transform.position.x - data.transform.position.x)
            - data.判断_碰撞范围 * data.属性_尺寸 <= Data_主属性.攻击_范围 * Data_主属性.属性_尺寸)
            || data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        //选取策略
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标)
        {
            //第一优先的策略——障碍判断
            if (!data.判断_标签_障碍物 && Data_主属性.判断_当前目标.判断_标签_障碍物)
            {
                return true;
            }
            else if (data.判断_标签_障碍物 && !Data_主属性.判断_当前目标.判断_标签_障碍物)
            {
                return false;
            }
            //第二优先的策略——距离最近
            if (Mathf.Abs(transform.position.x - data.transform.position.x)
                - data.判断_碰撞范围 * data.属性_尺寸
                >= Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x)
                - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸)
            {
                return false;
            }
        }
        return true;
    }
    private void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        switch (E.String)
        {
            // Destroying the object here ends the death state, which itself does nothing in the
            // update switch.
            case "DEATH_END": Destroy(gameObject); break;
            case "REDY_END": Data_主属性.动画_当前动画 = "idle"; break;
            case "CP_END": Data_主属性.动画_当前动画 = "idle"; break;
            case "IDLE_END":
                // Random.Range(1,10) returns 1–9, so there is a 1 in 9 chance to play the cp
                // variant.
                if (Random.Range(1, 10) == 1)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "cp";
                }
                break;
            case "HIT_END": Data_主属性.动画_当前动画 = "idle"; break;
            case "ATTACK_END": Data_主属性.动画_当前动画 = "idle"; break;
            case "ATTACK":
                //位置
                float 落点X = transform.position.x + Data_主属性.移动_当前方向 * 10;
                //子弹_目标判断
                更新_目标集判断();
                //音效
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                //生成子弹
                Data_子弹主属性 子弹_主属性 = Instantiate(物体_子弹, transform.position, Quaternion.identity).GetComponent<Data_子弹主属性>();
                //变动基本属性
                子弹_主属性.判断_阵营 = Data_主属性.判断_阵营;
                输出.输出_阵营_子弹(子弹_主属性, 子弹_主属性.判断_阵营);
                // For example, (20 + 5) × 1.2 gives a damage of 30.
                子弹_主属性.攻击_伤害 = (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害;
                // One random factor scales both knockback and force, so the two vary together.
                float 子弹_击退倍率 = Random.Range(0.75f, 1.25f);
                子弹_主属性.攻击_击退 = Data_主属性.攻击_击退 * 子弹_击退倍率;
                子弹_主属性.攻击_力度 = Data_主属性.攻击_力度 * 子弹_击退倍率;
                子弹_主属性.攻击_破甲比例 = (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例;
                子弹_主属性.攻击_防具穿透 = Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透;
                子弹_主属性.判断_行 = Data_主属性.判断_行;
                //子弹血量
                子弹_主属性.抗性_生命值 = 1;
                子弹_主属性.抗性_生命值_上限 = 1;
                //单位_方向
                子弹_主属性.移动_移动方向 = new Vector2(Data_主属性.移动_当前方向, 0);
                //子弹_瞄准一段距离
                if (Data_主属性.判断_当前目标 != null)
                {
                    //目标_速率向量
                    float Target_SpeedVector_X = 0;
                    // With facing ±1, dir × (speed × -dir) equals -speed. For speed 2 and height
                    // 4, the offset is -2 + 1 = -1, so the landing point is 1 unit left of the
                    // target.
                    Target_SpeedVector_X = Data_主属性.判断_当前目标.移动_当前方向 
                        * ((Data_主属性.判断_当前目标.移动_当前速度) * 1
                        * (-Data_主属性.判断_当前目标.移动_当前方向)) 
                        + Data_主属性.判断_当前目标.判断_高度 * 0.25f;
                    //目标_未来位置
                    落点X = Data_主属性.判断_当前目标.transform.position.x
                        + Target_SpeedVector_X;

                    子弹_主属性.判断_当前目标 = Data_主属性.判断_当前目标;
                }
                //子弹_高度
                子弹_主属性.判断_高度 = Data_主属性.判断_高度 + 4f * Data_主属性.属性_尺寸;
                //子弹_Y轴_速度
                子弹_主属性.移动_速度倍率 = Random.Range(0.7f, 1.0f);
                // A higher launch gets a smaller Y speed. For example, height 4 gives 21.
                子弹_主属性.移动_Y速度 = 25 - 子弹_主属性.判断_高度;
                // The horizontal speed scales with distance to the landing point. Distance 8 with
                // factor 0.8 gives 6.4.
                子弹_主属性.移动_移动速度 = Mathf.Abs(子弹_主属性.transform.position.x - 落点X) * 1 * 子弹_主属性.移动_速度倍率;
                子弹_主属性.移动_前进方向 = Data_主属性.移动_当前方向;
                //子弹_方向
                子弹_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向, 1f, 1f) * Data_主属性.属性_尺寸;
                //碰撞
                子弹_主属性.碰撞_碰撞箱上位置 = transform.position.x;
                // The collision box is set up only after 碰撞_碰撞箱上位置 has been set to the shooter's
                // x.
                子弹_主属性.更新_碰撞箱更新();
                break;
        }
    }
    public void 事件响应_伤害(object[] A)
    {
        // A[0] is not read. Entries 1–7 must hold these exact types, or the casts throw.
        GameObject attack = (GameObject)A[1];
        float attack_Damage = (float)A[2];
        float attack_Strength = (float)A[3];
        float attack_Knockback = (float)A[4];
        float attack_Direction = (float)A[5];
        伤害_属性类型 Type_ = (伤害_属性类型)A[6];
        伤害_弹药类型 BulletType = (伤害_弹药类型)A[7];
        //伤害_判断
        float 防具保护 = 0;
        // Armor force adds to resistance only while the armor has health left.
        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            防具保护 = Data_主属性.抗性_防具_力度;
        }
        //受击_力度
        Data_主属性.抗性_累计力度 += attack_Strength;
        //判断_倍数力度
        if(Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具保护) * 2)
        {
            输出.输出_击退(gameObject, attack_Knockback * 4, attack_Direction);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            //判断_方向
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -attack_Direction;
            }
            Data_主属性.抗性_累计力度 = 0;
        }
        //判断_普通
        if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度+防具保护 && Data_主属性.动画_当前动画 != "bhit")
        {
            输出.输出_击退(gameObject, attack_Knockback*2, attack_Direction);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "hit";
            //判断_方向
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -attack_Direction;
            }
            Data_主属性.抗性_累计力度 = 0;
        }
    }
}
