/*
 * Drives one DragonBones-animated unit that stands in place, picks enemies in its own row and
 * fires straight horizontal bullets at them. Start staggers a repeating target scan and hooks
 * frame events. Every frame, Update runs the health, state, animation and sort-order steps in that
 * order, and all of them read and write the shared Data_主属性. The state machine works on the string
 * 动画_当前动画, and 更新_动画更新 plays that state whenever it differs from 动画_播放动画. The frame events ATTACK
 * and the *_END events spawn the bullet and send the unit back to stand.
 */
using System;
using System.Collections.Generic;
using DragonBones;//龙骨
using UnityEngine;
using UnityEngine.Rendering;


public class AI_鬼针草 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;

    [Header("物体")]
    public GameObject 物体_子弹;

   

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();




   

    void Start()
    {
        //关键技能
        Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
        if (管理器 != null)
        {
            // The first delay comes from the manager's shared 检测单位_时间点. Each starting unit then
            // pushes that value on by one frame and wraps it to 0 once it passes 检测单位_时间上限, so
            // units spread their scans over time instead of all scanning on the same frame. With
            // no manager there is no scanning at all.
            InvokeRepeating("更新_目标集判断", 管理器.检测单位_时间点, 管理器.检测单位_时间间隔);
            管理器.检测单位_时间点 += Time.deltaTime;
            if (管理器.检测单位_时间点 > 管理器.检测单位_时间上限)
            {
                管理器.检测单位_时间点 = 0.0f;
            }
        }

        //触发判定
        if (Data_主属性.状态_初始化 == false && Manager_UI管理器.GetManager.沙盒_沙盒模式 == false)

        {
            // Only a first start outside sandbox mode plays redy, and its REDY_END event leads to
            // stand. A unit whose data is already initialized, or any unit in sandbox mode, starts
            // directly in stand.
            Data_主属性.动画_当前动画 = "redy";
            Manager_UI管理器 UI = Manager_UI管理器.GetManager;
            if (UI != null)
            {
                if (UI.被动技能_晋升)
                {
                    // With the 被动技能_晋升 passive, experience gain is multiplied by 1.3, so 10
                    // becomes 13. This happens only on a first start outside sandbox mode.
                    Data_主属性.经验_经验获取 *= 1.3f;
                }
            }

        }
        else
        {
            Data_主属性.动画_当前动画 = "stand";
        }

        //其他识别
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, this.响应_事件响应);

        //初始化
        Update();
        // The manual Update call just above applies scale, animation and sort order before the
        // first rendered frame. The flag is set after it so that later starts skip redy.
        Data_主属性.状态_初始化 = true;

    }

    /// <summary>
    /// Order matters: the health step may set death before the state step reads the animation, and
    /// the animation step then plays whatever the state step chose in the same frame.
    /// </summary>
    void Update()
    {
        //生命值

        更新_生命值更新();

        //判定方向

        更新_状态更新();

        //动画

        更新_动画更新();

        //层级

        更新_层更新();


    }

    private void 更新_生命值更新()
    {
        // At zero or less health the unit switches to death; the DEATH frame event later destroys
        // the object.
        if (Data_主属性.抗性_生命值 <= 0.0f)
        {
            Data_主属性.动画_当前动画 = "death";
        }
    }

    public void 更新_状态更新()
    {
        // In the neutral states the unit faces its forward direction again, which undoes a turn
        // made by a hit.
        if (Data_主属性.动画_当前动画 == "stand" || Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }

        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The cooldown grows with scaled time. For example, deltaTime 0.02, both animation
            // factors at 1 and game speed 2 add 0.04 per frame. It stops growing once it reaches
            // 攻击_间隔上限.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        if (Data_主属性.判断_当前目标 != null)
        {
            // The held target is rechecked every frame and dropped as soon as it fails any rule of
            // 判断_目标判断.
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }

        // Stun overrides any state except death, hit and bhit. When stun reaches zero, the unit
        // leaves yj for stand.
        if (Data_主属性.状态_晕厥 > 0)
        {
            if (Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit")
            {
                Data_主属性.动画_当前动画 = "yj";

            }
        }
        else if (Data_主属性.动画_当前动画 == "yj")
        {
            Data_主属性.动画_当前动画 = "stand";
        }


        switch (Data_主属性.动画_当前动画)
        {
            case "stand":
                // An attack starts only from stand, with a target held and a full cooldown.
                // Clearing 动画_播放动画 makes 更新_动画更新 restart the clip.
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
                    {
                        if (Data_主属性.动画_当前动画 != "attack")
                        {
                            Data_主属性.动画_播放动画 = "";

                            Data_主属性.动画_当前动画 = "attack";
                        }

                    }
                }

                break;
            case "attack":
                // An attack in progress is sent back to stand while 状态_无法攻击 is set.
                if (Data_主属性.状态_无法攻击)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "stand";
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
        // A negative 移动_当前方向 mirrors the unit on x, and all axes are scaled by 属性_尺寸.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.移动_高度);

        // A clip starts only when the wanted state differs from the one playing. Setting 动画_播放动画
        // to an empty string is how other code forces a replay.
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;

            int 种类 = 0;
            if (Data_主属性.动画_播放动画 == "attack")
            {
                // Random.Range with integers excludes its upper bound, so 种类 is 0 and the clip
                // name becomes, for example, attack0.
                种类 = UnityEngine.Random.Range(0, 1);
            }

            Data_主属性.Data_Arm.animation.FadeIn(Data_主属性.动画_播放动画 + 种类, -1, -1, 0, null, DragonBones.AnimationFadeOutMode.SameLayerAndGroup);
        }

        // Playback speed is set every frame. attack uses 状态_攻击动画, and the other listed states use
        // 状态_移动动画, each multiplied by a fresh random factor between 0.8 and 1.2.
        switch (Data_主属性.动画_播放动画)
        {

            case "stand":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "redy":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "bhit":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "hit":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "yj":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "death":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "attack":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;



        }
    }

    public void 更新_层更新()
    {
        // Higher units get a lower order, so lower ones draw in front: y = 2.5 gives -250 and y =
        // -1 gives 100.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100);
    }
    public void 更新_目标集判断()
    {
        // The scan runs only when the cooldown is full and the row is not neutral. It takes the
        // first entry in the manager's list for this row that passes 判断_目标判断.
        if ((Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限) && (Data_主属性.判断_行 != 单位_行.中立))
        {
            List<Data_单位主属性> DataList = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);

            for (int i = 0; i < DataList.Count; i++)
            {
                if (DataList[i] != null)
                {
                    if (判断_目标判断(DataList[i]))
                    {
                        Data_主属性.判断_当前目标 = DataList[i];
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A unit counts as a target only if it is alive, belongs to another 判断_阵营, has none of the
    /// three 无法检测 flags, is ground or low-air, lies on the side this unit faces, and is in the same
    /// row and within range.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        //存活
        if (!(data.抗性_生命值 > 0.0f)) { return false; }

        //阵营
        if (Data_主属性.判断_阵营 == data.判断_阵营) { return false; }

        //种类
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_远程) { return false; }

        //碰撞类型
        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空))
        {
            return false;
        }

        //类型
        if (Data_主属性.移动_当前方向 > 0.0f)//攻击方向向右
        {
            // Facing right accepts targets at the same x or further right; facing otherwise
            // accepts the same x or further left.
            if (!(data.transform.position.x >= this.transform.position.x))
            {
                return false;
            }
        }
        else
        {
            if (!(data.transform.position.x <= this.transform.position.x))
            {
                return false;
            }
        }
        //完整检测
        if (!(Mathf.Abs(this.transform.position.x - data.transform.position.x) - (data.判断_碰撞范围 * data.属性_尺寸) <= Data_主属性.攻击_范围 * Data_主属性.属性_尺寸 && data.判断_行 == Data_主属性.判断_行))
        {
            // Range counts the target's scaled 判断_碰撞范围 as extra reach. For example, dx 3 minus 0.5
            // × 1 gives 2.5, which fails against 攻击_范围 2 × 属性_尺寸 1.2 = 2.4.
            return false;
        }


        return true;
    }

    private void 响应_事件响应(string type, EventObject 事件)
    {
        // These are DragonBones frame events: DEATH destroys the unit, the *_END events return it
        // to stand, and ATTACK fires.
        switch (事件.name)
        {
            case "DEATH":
                Destroy(this.gameObject);
                break;
            case "REDY_END":
                Data_主属性.动画_当前动画 = "stand";
                break;
            case "HIT_END":
                Data_主属性.动画_当前动画 = "stand";
                break;
            case "ATTACK_END":
                Data_主属性.动画_当前动画 = "stand";
                break;
            case "ATTACK":
                {
                    //创建
                    Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f, 0.1f);
                    // The cooldown was just reset to a random value in [-0.1, 0.1], so the next
                    // shot comes slightly earlier or later. A random clip from 音效_攻击 is played.
                    输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);

                    // The bullet spawns 0.75 units ahead in the facing direction and carries the
                    // owner's faction and a reference to its owner.
                    Data_子弹主属性 子弹 = Instantiate(物体_子弹, this.transform.position + new Vector3(Data_主属性.移动_当前方向 * 0.75f, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();

                    子弹.判断_阵营 = Data_主属性.判断_阵营;
                    子弹.判断_主人 = Data_主属性;
                    输出.输出_阵营_子弹(子弹, 子弹.判断_阵营);

                    // Damage is (base + additive) × multiplier, for example (10 + 2) × 1.5 = 18. A
                    // single random factor in [0.5, 3.0] scales both knockback and force.
                    子弹.攻击_伤害 = (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害;
                    float 力度浮动 = UnityEngine.Random.Range(0.5f, 3.0f);
                    子弹.攻击_击退 = Data_主属性.攻击_击退 * 力度浮动;
                    子弹.攻击_力度 = Data_主属性.攻击_力度 * 力度浮动;
                    子弹.攻击_破甲比例 = (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例;
                    子弹.攻击_防具穿透 = Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透;
                    子弹.判断_行 = Data_主属性.判断_行;
                    子弹.抗性_生命值 = 子弹.抗性_生命值_上限 = 1;
                    // The bullet flies horizontally in the facing direction at speed 12 and height
                    // 0.35, has 1 health, and is mirrored like the unit.
                    子弹.移动_移动方向 = new Vector2(Data_主属性.移动_当前方向, 0);
                    子弹.移动_移动速度 = 12;
                    子弹.判断_高度 = 0.35f;
                    子弹.碰撞_碰撞箱上位置 = (子弹.transform.position.x);

                    子弹.transform.localScale = new Vector3(Data_主属性.移动_当前方向, 1, 1);
                    break;
                }





        }

    }

    //***********************************************************************************************************



    public void 事件响应_伤害(object[] A)
    {
        // A is read by position from index 1 to 7; index 0 is not read here.
        GameObject 伤害源物体 = (GameObject)A[1];
        float 攻击伤害 = (float)A[2];
        float 攻击力度 = (float)A[3];
        float 攻击击退 = (float)A[4];
        float 攻击方向 = (float)A[5];
        伤害_属性类型 属性类型 = (伤害_属性类型)A[6];
        伤害_弹药类型 弹药类型 = (伤害_弹药类型)A[7];

        // Intact armor lowers the incoming force by 抗性_防具_力度 before both thresholds are checked.
        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            攻击力度 -= Data_主属性.抗性_防具_力度;
        }

        // Force above 抗性_力度 plays hit and turns the unit to 攻击方向. Force above twice that plays
        // bhit instead, turning to -攻击方向 while health is above the corpse threshold. With 抗性_力度
        // 10, force 15 gives hit, while force 25 passes both checks and ends in bhit.
        if (攻击力度 > Data_主属性.抗性_力度 && Data_主属性.动画_当前动画 != "bhit")
        {
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "hit";

            Data_主属性.移动_当前方向 = 攻击方向;


        }
        if (攻击力度 > Data_主属性.抗性_力度 * 2)
        {
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -攻击方向;
            }

        }
    }



}
