/*
 * Drives a Spine-animated unit that stays in place and attacks along its row. All state lives on
 * the shared Data_单位主属性 object, and each frame Update runs force decay, state changes, animation
 * playback and draw order in that order, while a staggered repeating scan picks a target. State
 * changes by writing 动画_当前动画, and 更新_动画更新 starts a new clip only when that differs from 动画_播放动画,
 * so clearing the latter forces a restart. Spine events do the rest: ATTACK damages every valid
 * unit in the row, the *_END events return to idle or destroy the object, and 事件响应_伤害 turns
 * incoming force into hit or bhit reactions.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;

public class AI_大喷菇 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;

    [Header("物体")]
    public GameObject 物体_攻击;
    public GameObject 物体_睡觉;
    [Header("音效")]
    public List<AudioClip> 音效_喷射 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    void Start()
    {
        // 检测单位间隔
        Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
        if (管理器 != null)
        {
            // Each unit's first scan starts at the manager's shared time point, which is then
            // pushed forward by one frame's deltaTime, so units spawned together scan on different
            // frames; e.g. time point 0.5 and interval 0.2 give scans 0.5s, 0.7s, 0.9s after
            // Start.
            InvokeRepeating("更新_目标集判断", 管理器.检测单位_时间点, 管理器.检测单位_时间间隔);
            管理器.检测单位_时间点 += Time.deltaTime;
            // 总值上限， 防止时间溢出错误
            if (管理器.检测单位_时间点 > 管理器.检测单位_时间上限)
            {
                // Wrapping to zero keeps the start offset between zero and 检测单位_时间上限.
                管理器.检测单位_时间点 = 0f;
            }
        }

        // The entrance clip redy plays only on first initialization outside sandbox mode; sandbox
        // units and already-initialized data start directly in idle.
        if (!Data_主属性.状态_初始化 && !Manager_UI管理器.GetManager.沙盒_沙盒模式)
        {
            Data_主属性.动画_当前动画 = "redy";
        }
        else
        {
            Data_主属性.动画_当前动画 = "idle";
        }

        // 初始化
        if (!Data_主属性.状态_初始化 && Manager_UI管理器.GetManager.沙盒_沙盒模式 && Manager_游戏管理器.GetManager.游戏属性_白天)
        {
            // With no redy clip in sandbox mode, REDY_END never runs, so daytime sleep is applied
            // here at once and the effect object is handed this unit's data.
            Data_主属性.状态_蘑菇睡觉 = true;
            var Buff = Instantiate(物体_睡觉, transform.position, Quaternion.identity);
            Buff.transform.localScale = new Vector3(Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
            Buff.GetComponent<Buff_蘑菇睡觉效果>().Data_主属性 = Data_主属性;
        }

        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
        // Running one Update now applies mirroring, the starting clip and sort order without
        // waiting a frame; 状态_初始化 is set afterwards so a later Start on the same data skips
        // entrance and sleep setup.
        Update();
        Data_主属性.状态_初始化 = true;
    }

    void Update()
    {
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
        更新_层更新();
    }

    private void 更新_生命值更新()
    {
        // 累计冲击力度
        if (Data_主属性.抗性_累计力度 > 0f)
        {
            // Lerp toward zero shrinks the accumulated force by a fraction each frame: at 60 fps
            // and game speed 1, t is about 0.0056, so about 72% remains after one second.
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0f, (Time.deltaTime / 3f) * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }

        // 死亡
        if (Data_主属性.抗性_生命值 <= 0f)
        {
            // Death only selects the clip; the object is destroyed when that clip raises
            // DEATH_END.
            Data_主属性.动画_当前动画 = "death";
        }
    }

    // 对于行为状态进行更新
    public void 更新_状态更新()
    {
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            // Facing is reset to the forward direction in these states, so a turn caused by a hit
            // lasts only while hit or bhit plays.
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }

        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The cooldown counts up scaled by global animation, attack animation and game speed;
            // an attack can start once it reaches 攻击_间隔上限.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        // 目标失去判断
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            // A target that dies, moves behind, leaves range or changes row is dropped here.
            Data_主属性.判断_当前目标 = null;
        }

        // 状态动画
        if (Data_主属性.状态_晕厥 > 0f)
        {
            // Stun overrides any clip except death and the two hit reactions, which finish first;
            // once 状态_晕厥 is zero a stunned unit returns to idle.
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


        // 动作状态判断
        switch (Data_主属性.动画_当前动画)
        {
            case "idle":

                // 蘑菇睡觉
                if (Data_主属性.状态_蘑菇睡觉)
                {
                    // The sj clip has no case below, so the unit stays in it; within this class
                    // only a bhit in 事件响应_伤害 clears the sleep flag.
                    Data_主属性.动画_当前动画 = "sj";
                    break;
                }

                // 判断目标攻击
                if (!Data_主属性.状态_无法攻击 && Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.动画_当前动画 != "attack")
                {
                    // Clearing the played name forces 更新_动画更新 to restart the clip, and the
                    // cooldown restarts within ±0.1 of zero, which staggers units that became
                    // ready together.
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "attack";
                    Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                }
                break;
            // The idle variant cp can be cut short by an attack under the same conditions as idle.
            case "cp":

                // 判断目标攻击
                if (!Data_主属性.状态_无法攻击 && Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.动画_当前动画 != "attack")
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "attack";
                    Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                }
                break;
            case "attack":

                // 转待机
                if (Data_主属性.状态_无法攻击)
                {
                    // An attack in progress is abandoned when attacking becomes blocked.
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

    // 动画更新更新
    public void 更新_动画更新()
    {
        // 人偶镜像
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        // Dividing the height by the object's y scale keeps the skeleton's visual offset equal to
        // 判断_高度 whatever the unit's size.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);

        // 动画播放
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            int 种类 = 0;
            switch (Data_主属性.动画_播放动画)
            {
                case "attack":
                    // The int overload of Random.Range excludes its upper bound, so 种类 is 0 and
                    // clip names become e.g. "attack0" or "idle0".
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
                case "cp":
                    种类 = Random.Range(0, 1);
                    break;
                default:
                    break;
            }
            bool loop = false;
            // Only idle, yj and sj loop; the other clips play once and rely on their *_END events
            // to change state.
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "yj" || Data_主属性.动画_播放动画 == "sj")
            {
                loop = true;
            }
            var track = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 种类.ToString(), loop);
            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj")
            {
                // A short mix makes hit, bhit and stun reactions cut in almost immediately.
                track.MixDuration = 0.05f;
            }
        }

        // 动画倍速
        switch (Data_主属性.动画_播放动画)
        {
            // TimeScale is recomputed every frame: most clips get a fresh 0.8–1.2 random factor
            // each frame, sj runs at exact speed, and attack uses the attack multiplier instead of
            // the movement one.
            case "redy":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "bhit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "hit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "idle":

                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "yj":

                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "sj":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 1f;
                break;
            case "cp":

                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "death":

                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "attack":

                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            default:
                break;
        }
    }

    public void 更新_层更新()
    {
        // Lower units draw in front: y = 1.5 gives order -150, y = -2 gives 200.
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }


    public void 更新_目标集判断()
    {
        // The scan runs only when the attack is ready and the row is not neutral, and keeps the
        // first valid unit in list order.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.判断_行 != 单位_行.中立)
        {
            var list = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null && 判断_目标判断(list[i]))
                {
                    Data_主属性.判断_当前目标 = list[i];
                    break;
                }
            }
        }
    }


    /// <summary>
    /// A unit is a valid target only if alive, hostile, detectable, of ground, low-air or low
    /// collision type, on the facing side, within reach and in the same row.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // 死亡
        if (data.抗性_生命值 <= 0f)
        {
            return false;
        }

        // 相同阵营
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }

        // 不可判断
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_远程)
        {
            return false;
        }

        // 碰撞类型
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
        {
            return false;
        }

        // 方向确认
        if (Data_主属性.移动_当前方向 > 0)
        {
            // Only units on the facing side count; a unit at exactly the same x passes either
            // branch.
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

        // 距离
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸)
        {
            // Reach subtracts the target's scaled collision radius: gap 5, radius 0.5, size 1
            // leaves 4.5, rejected if range 4 times own size 1 gives 4.
            return false;
        }

        // 行
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }

        return true;
    }

    // 动画事件，伤害
    private void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        // Events are matched on the event's string value set in the Spine clips.
        switch (E.String)
        {
            case "ATTACK":

                // 音效
                输出.输出_音效(音效_喷射[Random.Range(0, 音效_喷射.Count)]);
                // 喷射
                var spore = Instantiate(物体_攻击, transform.position + new Vector3(1 * Data_主属性.属性_尺寸 * Data_主属性.移动_当前方向, 1.3f * Data_主属性.属性_尺寸 + Data_主属性.移动_高度), Quaternion.identity);
                // Copying the unit's scale makes the effect mirror with its facing and size.
                spore.transform.localScale = new Vector3(Data_主属性.transform.localScale.x, Data_主属性.transform.localScale.y);
                Destroy(spore, 2f);

                // 单位碰撞
                List<Data_单位主属性> UnitList = new List<Data_单位主属性>();

                Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
                if (管理器.单位集_获取(Data_主属性.判断_行) != null)
                {
                    // The row's units are copied into a separate list before damage is dealt, and
                    // null entries are skipped below.
                    UnitList.AddRange(管理器.单位集_获取(Data_主属性.判断_行));
                }

                for (int i = 0; i < UnitList.Count; i++)
                {
                    if (UnitList[i] != null)
                    {
                        // Every valid unit in reach is hit, not only the current target; each hit
                        // plays a sound and draws one 0.75–1.25 factor shared by force and
                        // knockback.
                        if (判断_目标判断(UnitList[i]))
                        {
                            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

                            float 力度修正 = Random.Range(0.75f, 1.25f);

                            输出.输出_伤害(UnitList[i].gameObject, gameObject, (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害,
                                       Data_主属性.攻击_力度 * 力度修正, Data_主属性.攻击_击退 * 力度修正, Data_主属性.移动_当前方向, 伤害_属性类型.毒性, 伤害_弹药类型.射击,
                                       (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例, Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透);
                        }
                    }
                }



                break;
            case "DEATH_END":

                Destroy(gameObject);

                break;
            case "HIT_END":

                Data_主属性.动画_当前动画 = "idle";

                break;
            case "IDLE_END":

                // Each idle cycle has a one-in-ten chance to switch to the cp variant.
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
            case "ATTACK_END":

                Data_主属性.动画_当前动画 = "idle";

                break;
            case "REDY_END":

                // The entrance ends in idle, and during the day the sleep state and its effect are
                // applied here.
                Data_主属性.动画_当前动画 = "idle";

                // 白天睡觉
                if (Manager_游戏管理器.GetManager.游戏属性_白天)
                {
                    Data_主属性.状态_蘑菇睡觉 = true;
                    var Buff = Instantiate(物体_睡觉, transform.position, Quaternion.identity);
                    Buff.transform.localScale = new Vector3(Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
                    Buff.GetComponent<Buff_蘑菇睡觉效果>().Data_主属性 = Data_主属性;
                }

                break;
            default:
                break;
        }
    }

    public void 事件响应_伤害(object[] A)
    {
        // Only elements 1, 3, 4 and 5 of the argument array are read, and the casts expect a
        // GameObject and three floats there.
        GameObject 攻击物体 = (GameObject)A[1];
        float 力度 = (float)A[3];
        float 击退 = (float)A[4];
        float 方向 = (float)A[5];
        float 防具力度 = 0f;

        if (Data_主属性.抗性_防具_生命值 > 0f)
        {
            防具力度 = Data_主属性.抗性_防具_力度;
        }

        Data_主属性.抗性_累计力度 += 力度;
        // Force is compared against resistance plus armor force while armor remains: with 10 and
        // 0, an accumulated 25 passes twice the threshold and gives bhit, knockback times four and
        // wake-up.
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具力度) * 2)
        {
            输出.输出_击退(gameObject, 击退 * 4, 方向);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -方向;
            }
            Data_主属性.抗性_累计力度 = 0f;
            Data_主属性.状态_蘑菇睡觉 = false;
        }
        // A total above the threshold once gives hit with double knockback; it is skipped after a
        // bhit, since the total was reset, and while sleeping, so a sleeping unit reacts only to
        // bhit.
        if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 防具力度 && Data_主属性.动画_当前动画 != "bhit"
            && Data_主属性.动画_当前动画 != "sj")
        {
            输出.输出_击退(gameObject, 击退 * 2, 方向);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "hit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -方向;
            }
            Data_主属性.抗性_累计力度 = 0f;
        }
    }
}
