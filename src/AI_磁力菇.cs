/*
 * Drives a Spine-animated unit that strips iron items from enemy units and pulls them in as drops.
 * It keeps a string animation state in the shared Data_单位主属性. Start schedules 更新_目标集判断 on a
 * staggered repeating timer that picks the nearest valid target. Update runs health, state,
 * animation and sorting in that fixed order every frame. 更新_状态更新 moves the unit between states by
 * writing 动画_当前动画, 更新_动画更新 plays that state once it differs from 动画_播放动画, and Spine events sent to
 * 响应_事件响应 advance the states that end with a clip. Damage arrives through 事件响应_伤害 as an object
 * array and can push the unit into hit states.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using static 伤害_属性类型;

public class AI_磁力菇 : MonoBehaviour
{
    [Header("组件")]
    // 主组件
    public Data_单位主属性 Data_主属性;
    /// <summary>
    /// The drop currently being pulled or held. It is set when a pull starts and compares equal to
    /// null once the drop's GameObject is destroyed. That null is what returns xq and xq_idle to
    /// idle and lets idle start another pull.
    /// </summary>
    public Data_铁制品掉落物主属性 Data_铁制品;
    [Header("属性")]
    public float 属性_铁制品方向;
    [Header("物体")]
    public GameObject 物体_睡觉;
    void Start()
    {
        Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
        if (管理器 != null)
        {
            // Each instance starts its repeating scan at the manager's shared offset, then
            // advances that offset by one frame's time and wraps it to 0 past the limit. Units
            // created one after another therefore scan at staggered moments instead of on the same
            // frame.
            InvokeRepeating("更新_目标集判断", 管理器.检测单位_时间点, 管理器.检测单位_时间间隔);
            管理器.检测单位_时间点 += Time.deltaTime;
            if (管理器.检测单位_时间点 > 管理器.检测单位_时间上限)
            {
                管理器.检测单位_时间点 = 0;
            }
        }
        // 判断_动画播放
        if (!Data_主属性.状态_初始化 && !Manager_UI管理器.GetManager.沙盒_沙盒模式)
        {
            // A new unit outside sandbox mode first plays the entrance clip, and its REDY_END
            // event later switches it to idle and applies daytime sleep. Initialized units and
            // sandbox placements go straight to idle.
            Data_主属性.动画_当前动画 = "redy";
        }
        else
        {
            Data_主属性.动画_当前动画 = "idle";
        }
        // Sandbox placements skip the entrance clip, so the daytime sleep that REDY_END would
        // apply is applied here instead.
        if (!Data_主属性.状态_初始化 && Manager_UI管理器.GetManager.沙盒_沙盒模式 && Manager_游戏管理器.GetManager.游戏属性_白天)
        {
            Data_主属性.状态_蘑菇睡觉 = true;
            GameObject Obj_Buff = Instantiate(物体_睡觉, transform.position, Quaternion.identity);
            Obj_Buff.transform.localScale = new Vector3(Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
            Obj_Buff.GetComponent<Buff_蘑菇睡觉效果>().Data_主属性 = Data_主属性;
        }

        // 注册动画事件响应
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;

        // Running one update now sets scale, sorting and the first clip before the first frame
        // renders. 状态_初始化 is set only afterwards, so the branches above treat the unit as new
        // exactly once.
        Update();
        // 标记植物已经完成初始化
        Data_主属性.状态_初始化 = true;
    }
    /// <summary>
    /// The order matters: health can force death, state logic then reacts to the current animation,
    /// and 更新_动画更新 plays whichever state was chosen in the same frame.
    /// </summary>
    void Update()
    {
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
        更新_层更新();
    }
    void 更新_生命值更新()
    {
        // 累计力度优化
        if (Data_主属性.抗性_累计力度 > 0)
        {
            // Accumulated force decays toward 0 instead of resetting, by a fraction of deltaTime /
            // 3 scaled by game speed. For example, 12 with a 0.03 s frame at speed 1 gives t =
            // 0.01 and leaves 11.88.
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0, Time.deltaTime / 3 * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }
        // 死亡判断
        if (Data_主属性.抗性_生命值 <= 0)
        {
            // Death is reasserted every frame while health is at or below 0, until DEATH_END
            // destroys the object.
            Data_主属性.动画_当前动画 = "death";
        }
    }
    public void 更新_状态更新()
    {
        // 更新朝向
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "xq_idle")
        {
            // Facing follows the walking direction only in these resting states, so turns made for
            // a pull, a hit or the ct pairing last while those clips play.
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }



        // 判断_攻击更新
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // Charges toward its limit, with global animation speed, attack animation speed and
            // game speed as factors.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }
        // The stored target is revalidated every frame. 判断_目标判断 lets the current target itself
        // through its nearest-first test, so the target is dropped only when it dies, changes
        // camp, hides, loses its iron or leaves range.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }

        
    // Stun overrides every state except death, the two hit states and the pull clips, so a pull
    // already under way is not broken by stun.
    if (Data_主属性.状态_晕厥 > 0)
        {
            // 晕厥时忽视死亡判断
            if (Data_主属性.动画_当前动画 != "death" &&
                Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit" &&
                Data_主属性.动画_当前动画 != "xq" && Data_主属性.动画_当前动画 != "xq_end")
            {
                Data_主属性.动画_当前动画 = "yj";
            }
        }
        else
        {
            if (Data_主属性.动画_当前动画 == "yj")
            {
                // 当目标从晕厥状态恢复健康状态时, 强制转为 空闲动画
                Data_主属性.动画_当前动画 = "idle";
            }
        }


        // Each case reacts to the state already chosen. The idle and cp cases can both launch a
        // pull, and the other cases wait on the drop or on Spine events.
        switch (Data_主属性.动画_当前动画)
        {
            case "idle":

                // A sleeping unit only switches to the sleep loop. Nothing below runs until
                // 状态_蘑菇睡觉 is cleared, which a heavy hit in 事件响应_伤害 does.
                if (!Data_主属性.状态_蘑菇睡觉)
                {
                    // While a drop is still held, idle becomes the holding loop and no new pull is
                    // started.
                    if (Data_铁制品 != null && Data_主属性.动画_当前动画 != "xq_idle")
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "xq_idle";
                    }
                    else if (!Data_主属性.状态_无法攻击 && Data_主属性.判断_当前目标 != null)
                    {
                        // Assumes the target's skeleton has the bone named by 属性_铁制品位置; 判断_目标判断
                        // has already required this component.
                        Data_铁制品主属性 铁制品主属性 = Data_主属性.判断_当前目标.GetComponent<Data_铁制品主属性>();

                        // The target is told by message to give up its iron before the drop is
                        // spawned from it.
                        Data_主属性.判断_当前目标.SendMessage("事件响应_吸取铁制品");
                        Vector3 异体坐标 = new Vector3(0, 0, 0);
                        Spine.Bone 寻找骨骼 = Data_主属性.判断_当前目标.Data_Ske.Skeleton.FindBone(铁制品主属性.属性_铁制品位置);
                        // Only the bone's X, mirrored by the target's facing, is used for the spawn
                        // point. Its Y goes into 属性_高度 instead, so the drop starts at the
                        // target's ground position and carries its height on its own.
                        异体坐标 = Data_主属性.判断_当前目标.transform.position + new Vector3(寻找骨骼.WorldX * Data_主属性.判断_当前目标.移动_当前方向 * Data_主属性.判断_当前目标.属性_尺寸, 0);
                        // The drop prefab is loaded from Resources by name each time a pull
                        // starts.
                        GameObject 铁制品 = Instantiate(Resources.Load("Obj_铁制品") as GameObject, 异体坐标, Quaternion.identity);
                        Data_铁制品掉落物主属性 掉落物 = 铁制品.GetComponent<Data_铁制品掉落物主属性>();
                        Data_铁制品 = 掉落物;
                        掉落物.Data_主属性 = Data_主属性;
                        //绑定数据（主要用于死亡索引）
                        掉落物.Data_图像.sprite = 铁制品主属性.属性_铁制品图像;
                        // Direction, height and size copy the target's facing, scaled bone height
                        // and scale, so the drop starts out matching how the item looked on the
                        // target.
                        掉落物.属性_方向 = Data_主属性.判断_当前目标.移动_当前方向;
                        掉落物.属性_高度 = 寻找骨骼.WorldY * Data_主属性.判断_当前目标.属性_尺寸;
                        掉落物.属性_尺寸 = Data_主属性.判断_当前目标.属性_尺寸;

                        // The sign depends only on which side of this unit the drop spawned; a
                        // drop at exactly the same x counts as left (-1).
                        if (铁制品.transform.position.x > transform.position.x)
                        {
                            属性_铁制品方向 = 1;
                        }
                        else
                        {
                            属性_铁制品方向 = -1;
                        }
                        // Clearing 动画_播放动画 makes 更新_动画更新 restart the clip even if the state name
                        // already matched.
                        if (Data_主属性.动画_当前动画 != "xq")
                        {
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "xq";
                            Data_主属性.移动_当前方向 = 属性_铁制品方向;
                            // The unit turns to face the drop, and one random suction clip plays
                            // per pull.
                            输出.输出_音效(音效_吸取[UnityEngine.Random.Range(0, 音效_吸取.Count)]);
                        }
                    }
                }
                else
                {
                    // sj is the looping sleep state and keeps this branch closed until the unit is
                    // woken.
                    Data_主属性.动画_当前动画 = "sj";
                }

                break;
            // Repeats the idle pull launch, including the bone-based spawn point, without the
            // held-drop and sleep checks.
            case "cp":

                if (!Data_主属性.状态_无法攻击 && Data_主属性.判断_当前目标 != null)
                {
                    Data_铁制品主属性 铁制品主属性 = Data_主属性.判断_当前目标.GetComponent<Data_铁制品主属性>();

                    Data_主属性.判断_当前目标.SendMessage("事件响应_吸取铁制品");
                    Vector3 异体坐标 = new Vector3(0, 0, 0);
                    Spine.Bone 寻找骨骼 = Data_主属性.判断_当前目标.Data_Ske.Skeleton.FindBone(铁制品主属性.属性_铁制品位置);
                    异体坐标 = Data_主属性.判断_当前目标.transform.position + new Vector3(寻找骨骼.WorldX * Data_主属性.判断_当前目标.移动_当前方向 * Data_主属性.判断_当前目标.属性_尺寸, 0);
                    GameObject 铁制品 = Instantiate(Resources.Load("Obj_铁制品") as GameObject, 异体坐标, Quaternion.identity);
                    Data_铁制品掉落物主属性 掉落物 = 铁制品.GetComponent<Data_铁制品掉落物主属性>();
                    Data_铁制品 = 掉落物;
                    掉落物.Data_主属性 = Data_主属性;
                    //绑定数据（主要用于死亡索引）
                    掉落物.Data_图像.sprite = 铁制品主属性.属性_铁制品图像;
                    掉落物.属性_方向 = Data_主属性.判断_当前目标.移动_当前方向;
                    掉落物.属性_高度 = 寻找骨骼.WorldY * Data_主属性.判断_当前目标.属性_尺寸;


                    掉落物.属性_尺寸 = Data_主属性.判断_当前目标.属性_尺寸;

                    if (铁制品.transform.position.x > transform.position.x)
                    {
                        属性_铁制品方向 = 1;
                    }
                    else
                    {
                        属性_铁制品方向 = -1;
                    }
                    if (Data_主属性.动画_当前动画 != "xq")
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "xq";
                        Data_主属性.移动_当前方向 = 属性_铁制品方向;
                        输出.输出_音效(音效_吸取[UnityEngine.Random.Range(0, 音效_吸取.Count)]);
                    }
                }

                break;
            // xq loops until the drop arrives; if the drop vanishes mid-pull, the unit returns to
            // idle.
            case "xq":

                if (Data_铁制品 != null)
                {
                    Spine.Bone 头部节点 = Data_主属性.Data_Ske.Skeleton.FindBone("头部节点");
                    // Only the x of the head bone's world point is kept, and y is this unit's own
                    // ground level. For example, a unit at x 0 facing +1 with size 1 and head
                    // WorldX 0.4 gets a check point at x 0.4, so a drop at that ground y and x 0.7
                    // is 0.3 away and ends the pull.
                    Vector3 异体坐标 = new Vector3((Data_主属性.transform.position + new Vector3(头部节点.WorldX * Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, 头部节点.WorldY * Data_主属性.属性_尺寸)).x, Data_主属性.transform.position.y, 0);
                    if (Vector3.Distance(异体坐标, Data_铁制品.transform.position) < 0.5f)
                    {
                        if (Data_主属性.动画_当前动画 != "xq_end")
                        {
                            Data_主属性.动画_播放动画 = "";
                            // xq_end plays once, and its XQ_END event moves the unit to xq_idle,
                            // where it holds the drop.
                            Data_主属性.动画_当前动画 = "xq_end";
                            输出.输出_音效(音效_吸中[UnityEngine.Random.Range(0, 音效_吸中.Count)]);
                        }
                    }
                }
                else
                {
                    if (Data_主属性.动画_当前动画 != "idle")
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "idle";
                    }
                }

                break;
            case "xq_idle":
                // Holding ends only when the drop object is gone.
                if (Data_铁制品 == null && Data_主属性.动画_当前动画 != "idle")
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }

                break;
            case "death":

                break;
            default:

                break;
        }
    }
    /// <summary>
    /// Mirrors the unit by putting the facing sign into the x scale. It lifts the skeleton by 判断_高度
    /// divided by the y scale, so the lift in world units equals 判断_高度 at any size. It starts a new
    /// clip only when the requested state differs from the playing one, and sets the time scale
    /// every frame.
    /// </summary>
    public void 更新_动画更新()
    {
        // 更新目标朝向
        Data_主属性.transform.localScale = new Vector3((this.Data_主属性.移动_当前方向 * this.Data_主属性.属性_尺寸), this.Data_主属性.属性_尺寸, this.Data_主属性.属性_尺寸);
        // 设置骨骼高度偏移
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);

        // 更新动画
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画) // 判断_动画播放
        {
            // Recording the state before SetAnimation means a clip starts once per change; callers
            // clear 动画_播放动画 to force a restart.
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;

            // Clip names are the state plus a number, as in idle0 or cp1. Random.Range with ints
            // excludes its upper bound, so the cases using (0, 1) give 0, cp gives 0 or 1, and
            // every other state uses 0.
            int 动画编号 = 0;
            switch (Data_主属性.动画_播放动画)
            {
                case "attack":
                    // 随机攻击动画
                    动画编号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "death":
                    // 随机死亡动画
                    动画编号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "bhit":
                    // 随机受击动画
                    动画编号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "hit":
                    // 随机受击动画
                    动画编号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "cp":
                    // 随机吸取动画
                    动画编号 = UnityEngine.Random.Range(0, 2);
                    break;
            }
            // Only idle, yj, xq, xq_idle and sj loop. Every other clip plays once and relies on
            // its end event to move the state on.
            bool 循环 = false;
            // 循环播放动画
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "yj" ||
                Data_主属性.动画_播放动画 == "xq" || Data_主属性.动画_播放动画 == "xq_idle" || 
                Data_主属性.动画_播放动画 == "sj" )
            {
                循环 = true;
            }
            // SetAnimation replaces whatever plays on track 0.
            Spine.TrackEntry 轨道动画 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 动画编号.ToString(), 循环);
            // 特殊效果
            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" ||
                Data_主属性.动画_播放动画 == "yj" || Data_主属性.动画_播放动画 == "xq_end")
            {
                // A 0.05 s mix makes hits, stun and the end of a pull snap in instead of blending
                // slowly.
                轨道动画.MixDuration = 0.05f;
            }
        }
        // The random 0.8 to 1.2 factor is drawn anew every frame, while ct uses a fixed 1.0.
        // States not listed, such as walk or attack, keep the scale last set.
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
            case "sj":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "xq":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "xq_idle":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "xq_end":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "cp":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "ct":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 1.0f;
                break;
            case "death":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
        }
    }
    public void 更新_层更新()
    {
        // Lower units draw in front: y 1.25 gives order -125 and y -2 gives 200. The int cast
        // truncates, so units within 0.01 of each other in y can share an order.
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    /// <summary>
    /// Runs on the InvokeRepeating timer rather than every frame, and only in idle or cp, so no new
    /// target is picked while the unit is pulling, holding, sleeping or hit.
    /// </summary>
    public void 更新_目标集判断()
    {
        if (Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "cp")
        {
            if (Data_主属性.判断_行 != 单位_行.中立)
            {
                Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
                List<Data_单位主属性> 目标集总 = new List<Data_单位主属性>();
                // Collects units from this row and up to two rows on each side through enum
                // arithmetic on 单位_行. Rows for which the manager returns null are skipped.
                if (管理器.单位集_获取(Data_主属性.判断_行) != null) 目标集总.AddRange(管理器.单位集_获取(Data_主属性.判断_行));
                if (管理器.单位集_获取(Data_主属性.判断_行 + 1) != null) 目标集总.AddRange(管理器.单位集_获取(Data_主属性.判断_行 + 1));
                if (管理器.单位集_获取(Data_主属性.判断_行 + 2) != null) 目标集总.AddRange(管理器.单位集_获取(Data_主属性.判断_行 + 2));
                if (管理器.单位集_获取(Data_主属性.判断_行 - 1) != null) 目标集总.AddRange(管理器.单位集_获取(Data_主属性.判断_行 - 1));
                if (管理器.单位集_获取(Data_主属性.判断_行 - 2) != null) 目标集总.AddRange(管理器.单位集_获取(Data_主属性.判断_行 - 2));
                // 判断_目标判断 rejects any candidate that is not strictly closer than the stored
                // target, so each acceptance narrows the choice and the loop ends on the nearest
                // valid unit. If none passes, the previous target stays.
                for (int i = 0; i < 目标集总.Count; i++)
                {
                    if (目标集总[i] != null && 判断_目标判断(目标集总[i]))
                    {
                        Data_主属性.判断_当前目标 = 目标集总[i];
                    }
                }
            }
        }
    }
    /// <summary>
    /// Accepts a unit as a pull target by applying its rules in order: alive, other camp,
    /// detectable, tagged as iron with a Data_铁制品主属性 whose iron is still present, collidable, in
    /// range and within two rows, then nearest first.
    /// </summary>
    bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= 0) return false; // 生命值不足舍弃

        if (Data_主属性.判断_阵营 == data.判断_阵营) return false; // 阵营优先舍弃

        if (data.无法检测_真实 || data.无法检测_隐形) return false; // 无法检测舍弃

        if (!data.判断_标签_铁制品) return false;

        Data_铁制品主属性 主属性 = data.GetComponent<Data_铁制品主属性>();

        if (主属性 == null) return false;

        // The range test takes the horizontal gap, subtracts the target's scaled collision radius,
        // and compares the result with attack range times size. At x 0 with range 5 and size 1, a
        // target at x 6 with radius 1.5 and size 1 gives 4.5 and passes. The nearest test compares
        // that same edge gap with the current target's.
        if (!主属性.属性_铁制品存在) return false;

        // 防止有铁制品矿工挖掘苗， 再把苗吸引过去挖
        if (data.判断_碰撞类型 == 单位_碰撞类型.无) return false;

        // 第一目标次优先
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸 || Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 2) return false; // 范围优先舍弃
        // 最近目标优先
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标 && Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 >= Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸) return false; // 最近目标优先舍弃

        return true;
    }
    /// <summary>
    /// Finds a partner for the ct interaction: same camp, named 磁力菇, idle, not this unit,
    /// collidable, in the same row, and within 4 times this unit's size measured to the partner's
    /// collision edge. Its nearest test compares against 判断_当前目标, as the pull filter does.
    /// </summary>
    bool 判断_目标判断_磁力菇(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= 0) return false; // 生命值不足舍弃

        if (Data_主属性.判断_阵营 != data.判断_阵营) return false; // 非同阵营舍弃

        if (data.无法检测_真实 || data.无法检测_隐形) return false; // 无法检测舍弃

        if (data.属性_名字 != "磁力菇" || data.动画_当前动画 != "idle" || data == Data_主属性) return false;

        // 防止有铁制品矿工挖掘苗， 再把苗吸引过去挖
        if (data.判断_碰撞类型 == 单位_碰撞类型.无) return false;

        // 第一目标次优先
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 > 4 * Data_主属性.属性_尺寸 || data.判断_行 != Data_主属性.判断_行) return false; // 范围优先舍弃
        // 最近目标优先
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标 && Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 >= Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸) return false; // 最近目标优先舍弃

        return true;
    }
    /// <summary>
    /// Spine events fired at the ends of clips drive the state changes here. Events are matched by
    /// their string payload, and any other string is ignored.
    /// </summary>
    void 响应_事件响应(Spine.TrackEntry Track, Spine.Event E)
    {
        switch (E.String)
        {
            case "DEATH_END":
                // Destroying the GameObject also ends its InvokeRepeating scan.
                Destroy(gameObject);
                break;
            case "REDY_END":
                Data_主属性.动画_当前动画 = "idle";
                // A new unit falls asleep here in daytime, spawning the sleep effect scaled to its
                // size.
                if (Manager_游戏管理器.GetManager.游戏属性_白天)
                {
                    Data_主属性.状态_蘑菇睡觉 = true;
                    GameObject Obj_Buff = Instantiate(物体_睡觉, transform.position, Quaternion.identity);
                    Obj_Buff.transform.localScale = new Vector3(Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
                    Obj_Buff.GetComponent<Buff_蘑菇睡觉效果>().Data_主属性 = Data_主属性;
                }
                break;
            case "XQ_END":
                Data_主属性.动画_当前动画 = "xq_idle";
                break;
            case "IDLE_END":
                // At each idle loop end, Range(0, 10) equals 1 one time in ten, and half of those
                // cases look for a partner. So about 1 in 20 idle loops tries the ct pairing, and
                // cp plays on another 1 in 20 and whenever no partner is found.
                if (UnityEngine.Random.Range(0, 10) == 1)
                {
                    if (UnityEngine.Random.Range(0,2) == 1)
                    {
                        // 查询同一行是否有可互动的磁力菇
                        Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
                        List<Data_单位主属性> 目标集总 = new List<Data_单位主属性>();
                        if (管理器.单位集_获取(Data_主属性.判断_行) != null) 目标集总.AddRange(管理器.单位集_获取(Data_主属性.判断_行));
                        Data_单位主属性 目标 = null;
                        for (int i = 0; i < 目标集总.Count; i++)
                        {
                            if (目标集总[i] != null && 判断_目标判断_磁力菇(目标集总[i]))
                            {
                                目标 = 目标集总[i];
                            }
                        }
                        // Both units turn to face each other and restart into ct together; the
                        // partner's state is written directly into its data.
                        if (目标 != null)
                        {
                            // 寻入目标
                            if (目标.transform.position.x > transform.position.x)
                            {
                                目标.移动_当前方向 = -1;
                                Data_主属性.移动_当前方向 = 1;
                            }
                            else
                            {
                                目标.移动_当前方向 = 1;
                                Data_主属性.移动_当前方向 = -1;
                            }
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "ct";
                            目标.动画_播放动画 = "";
                            目标.动画_当前动画 = "ct";
                        }
                        else
                        {
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "cp";
                        }
                    }
                    else
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "cp";
                    }
                }
                break;
            case "CP_END":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "HIT_END":
                // Hit and attack clips return to idle without clearing 动画_播放动画, because the state
                // name changes anyway.
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "ATTACK_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
        }
    }
    /// <summary>
    /// Reads fixed positions 1 to 7 of A and leaves index 0 unread. A boxed value of another type
    /// makes its cast throw, and an array shorter than 8 throws on indexing.
    /// </summary>
    public void 事件响应_伤害(object[] A)
    {
        GameObject 施加_攻击者 = (GameObject)A[1]; // 施加_攻击者
        float 施加_伤害 = (float)A[2]; // 施加_伤害
        float 施加_力度 = (float)A[3]; // 施加_力度
        float 施加_击退力度 = (float)A[4]; // 施加_击退力度
        float 施加_击退方向 = (float)A[5]; // 施加_击退方向
        伤害_属性类型 施加_属性 = (伤害_属性类型)A[6]; // 施加_属性
        伤害_弹药类型 施加_弹药 = (伤害_弹药类型)A[7]; // 施加_弹药
        // 当植物的防具生命值为 0 时防具属性失效
        float 扣除力度 = 0;
        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            扣除力度 = Data_主属性.抗性_防具_力度;
        }
        // 累计受到的力度
        Data_主属性.抗性_累计力度 += 施加_力度;
        // 动画触发
        if (Data_主属性.动画_当前动画 != "xq" && Data_主属性.动画_当前动画 != "xq_end")
        {
            // Force is checked in two tiers. Above twice the threshold gives a heavy hit with 4×
            // knockback, and above the threshold gives a light hit with 2×. With 抗性_力度 10 and
            // active armor force 5, the threshold is 15, so 20 accumulated gives hit and 31 gives
            // bhit. Pull states are exempt from both tiers.
            if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 扣除力度) * 2)
            {
                输出.输出_击退(gameObject, 施加_击退力度 * 4, 施加_击退方向);
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "bhit";
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    // The unit turns against the knockback direction, toward the blow, unless its
                    // health is at or below the corpse threshold.
                    Data_主属性.移动_当前方向 = -施加_击退方向;
                }
                // Resetting the accumulation also keeps the light-hit test below from firing in
                // the same call, and the next line wakes a sleeping unit.
                Data_主属性.抗性_累计力度 = 0;
                Data_主属性.状态_蘑菇睡觉 = false;
            }
            // A sleeping unit ignores light hits; only the heavy tier above can wake it.
            if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 扣除力度 && Data_主属性.动画_当前动画 != "bhit" && Data_主属性.动画_当前动画 != "sj")
            {
                输出.输出_击退(gameObject, 施加_击退力度 * 2, 施加_击退方向);
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "hit";
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    Data_主属性.移动_当前方向 = -施加_击退方向;
                }
                Data_主属性.抗性_累计力度 = 0;
            }
        }

    }

    /// <summary>
    /// Random clips for the start of a pull and the drop's arrival. Each list needs at least one
    /// clip, since an empty list makes the index in 更新_状态更新 out of range.
    /// </summary>
    [Header("音效")]
    public List<AudioClip> 音效_吸取 = new List<AudioClip>();
    public List<AudioClip> 音效_吸中 = new List<AudioClip>();
}
