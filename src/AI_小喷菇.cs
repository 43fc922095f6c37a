/*
 * Drives one shooter unit each frame: it decays stagger, picks the animation state, plays it on a
 * Spine skeleton and sorts it by height. Every value lives on the shared Data_主属性 record, so the
 * methods talk to each other only through its fields. 更新_目标集判断 runs on a timer and picks a target;
 * the state update starts an attack when the attack interval is full; the skeleton's ATTACK event
 * then spawns the bullet. Other Spine events (REDY_END, ATTACK_END and so on) move the state on.
 * 事件响应_伤害 adds up incoming force and forces hit or bhit states.
 */
using System.Collections.Generic;
using System;

using UnityEngine;
using UnityEngine.UI;

using Spine;
using Spine.Unity;
using Random = UnityEngine.Random;

// 单位_小喷菇
public class AI_小喷菇 : MonoBehaviour {
    [Header("组件")]
    public Data_单位主属性 Data_主属性;

    [Header("物体")]
    public GameObject 物体_子弹;

    /// <summary>
    /// Prefab spawned as the sleep effect in daytime, both in sandbox start and after REDY_END.
    /// Each copy gets this unit's Data_主属性.
    /// </summary>
    public GameObject 物体_睡觉;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    void Start() {
        // 添加定时器
        Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
        if (管理器 != null) {
            // 设置定时器
            InvokeRepeating("更新_目标集判断", 管理器.检测单位_时间点, 管理器.检测单位_时间间隔);
            // 更新检测单位的时间点
            管理器.检测单位_时间点 += Time.deltaTime;
            if (管理器.检测单位_时间点 > 管理器.检测单位_时间上限) {
                管理器.检测单位_时间点 = 0;
            }
        }

        // 设置初始动画
        if (Data_主属性.状态_初始化 == false && Manager_UI管理器.GetManager.沙盒_沙盒模式 == false) {
            Data_主属性.动画_当前动画 = "redy";
        } else {
            Data_主属性.动画_当前动画 = "idle";
        }

        // 沙盒模式
        if (Data_主属性.状态_初始化 == false && Manager_UI管理器.GetManager.沙盒_沙盒模式 == true && Manager_游戏管理器.GetManager.游戏属性_白天) {
            // 睡觉
            Data_主属性.状态_蘑菇睡觉 = true;
            // 睡觉特效
            GameObject 效果_睡觉 = Instantiate(物体_睡觉, transform.position, Quaternion.identity);
            效果_睡觉.transform.localScale = new Vector3(
                Data_主属性.属性_尺寸,
                Data_主属性.属性_尺寸,
                Data_主属性.属性_尺寸
            );
            // 接入数据
            效果_睡觉.GetComponent<Buff_蘑菇睡觉效果>().Data_主属性 = Data_主属性;
        }

        // 响应事件
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;

        // 开始执行
        Update();
        Data_主属性.状态_初始化 = true;
    }

    void Update() {
        // Order matters: death and stun are decided before the animation update reads 动画_当前动画 in
        // the same frame.
        更新_生命值更新();
        更新_状态更新();
        // Scales x by facing times size, so a negative 移动_当前方向 mirrors the sprite. It also starts
        // a new Spine animation whenever the wanted state differs from the playing one.
        更新_动画更新();
        // Sorting order is -100 × y, truncated. For example y = -2.35 gives 235, so units lower on
        // screen draw in front.
        更新_层更新();
    }

    // 单位_生命值更新
    private void 更新_生命值更新() {
        // 累计力度衰减
        if (Data_主属性.抗性_累计力度 > 0) {
            // Lerp toward 0 with t = deltaTime/3 × game speed drops about a third of the stored
            // force per second at speed 1. The value only nears zero and never reaches it exactly.
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0, (Time.deltaTime / 3) * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }
        // 死亡判断
        if (Data_主属性.抗性_生命值 <= 0) {
            // This is set again every frame while HP is at or below 0, so no other state can hold
            // once the unit is dead.
            Data_主属性.动画_当前动画 = "death";
        }
    }

    // 单位_状态更新
    public void 更新_状态更新() {
        // 更新移动方向
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack") {
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }

        // 攻击检测
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限) {
            // The interval grows until it reaches 攻击_间隔上限. Global and attack animation multipliers
            // and game speed all scale how fast the next shot becomes ready.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;//攻击间隔 + 攻击间隔修正
        }

        // 目标判断
        if (Data_主属性.判断_当前目标 != null) {
            // The target is checked again every frame, so it is dropped as soon as it dies, moves
            // out of range or turns undetectable.
            if (判断_目标判断(Data_主属性.判断_当前目标) == false) {
                Data_主属性.判断_当前目标 = null;
            }
        }

        // 眩晕判断
        if (Data_主属性.状态_晕厥 > 0) {
            // Stun overrides any state except death and the two hit reactions, which keep playing
            // until their own end events.
            if (Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit") {
                Data_主属性.动画_当前动画 = "yj";
            }
        } else {
            if (Data_主属性.动画_当前动画 == "yj") {
                Data_主属性.动画_当前动画 = "idle";
            }
        }

        // 状态检测
        switch (Data_主属性.动画_当前动画) {
            case "idle":
                // A sleeping unit stays in the looping sj state and never attacks from idle.
                if (Data_主属性.状态_蘑菇睡觉) {
                    Data_主属性.动画_当前动画 = "sj";
                } else {
                    if (!Data_主属性.状态_无法攻击 && Data_主属性.判断_当前目标 != null) {
                        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.动画_当前动画 != "attack") {
                            // Clearing 动画_播放动画 forces the animation update to restart the clip
                            // even when the state name is unchanged.
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "attack";
                            // The interval restarts at a random value in [-0.1, 0.1], so units
                            // placed together drift out of step.
                            Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                        }
                    }
                }

                break;

            case "cp":
                // A unit can fire straight out of its cp idle variant without going back to idle
                // first.
                if (Data_主属性.判断_当前目标 != null) {
                    if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.动画_当前动画 != "attack") {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "attack";
                        Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                    }
                }

                break;
            case "attack":
                // An attack already in progress is cut back to idle if attacking becomes disabled.
                if (Data_主属性.状态_无法攻击) {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }

                break;
            case "death":
                //isDead
                break;
        }
    }

    // 单位_动画更新
    public void 更新_动画更新() {
        // 更新方向、大小
        Data_主属性.transform.localScale = new Vector3(
            Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸,
            Data_主属性.属性_尺寸,
            Data_主属性.属性_尺寸
        );

        // 保持画面整齐
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(
            0,
            Data_主属性.判断_高度 / transform.localScale.y
        );

        // 更新动画
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画) {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            // Variant index added to the clip name. Random.Range with int arguments excludes the
            // maximum, so (0, 1) always gives 0 and (0, 2) gives 0 or 1. For example "cp" plays
            // "cp0" or "cp1", and states not listed play "<state>0".
            int 输出_种类 = 0;
            switch (Data_主属性.动画_播放动画) {
                case "attack":
                    输出_种类 = UnityEngine.Random.Range(0, 1);
                    break;
                case "death":
                    输出_种类 = UnityEngine.Random.Range(0, 1);
                    break;
                case "bhit":
                    输出_种类 = UnityEngine.Random.Range(0, 1);
                    break;
                case "hit":
                    输出_种类 = UnityEngine.Random.Range(0, 1);
                    break;
                case "cp":
                    输出_种类 = UnityEngine.Random.Range(0, 2);
                    break;
            }
            // 循环播放
            bool 循环 = false;
            // Only idle, stun and sleep loop. Every other clip ends and relies on its *_END event
            // to move the state on.
            if (Data_主属性.动画_播放动画 == "idle"
                || Data_主属性.动画_播放动画 == "yj"
                || Data_主属性.动画_播放动画 == "sj"
            ) {
                循环 = true;
            }
            // 播放动画
            TrackEntry trackEntry = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 输出_种类, 循环);
            // Hit and stun clips blend in over a short 0.05 s mix so the reaction shows at once.
            if (Data_主属性.动画_播放动画 == "hit"
                || Data_主属性.动画_播放动画 == "bhit"
                || Data_主属性.动画_播放动画 == "yj"
            ) {
                trackEntry.MixDuration = 0.05f;
            }
        }
        // TimeScale is set again every frame, with a new random 0.8–1.2 factor each time. Sleep
        // uses a fixed factor, attack uses the attack multiplier instead of the move multiplier,
        // and a state not listed keeps the last TimeScale.
        switch (Data_主属性.动画_播放动画) {
            case "idle":
                // 动画速度更新
                Data_主属性.Data_Ske.AnimationState.TimeScale =
                    Data_主属性.状态_全局动画 *
                    Data_主属性.状态_移动动画 *
                    Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                    UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "yj":
                // 动画速度更新
                Data_主属性.Data_Ske.AnimationState.TimeScale =
                    Data_主属性.状态_全局动画 *
                    Data_主属性.状态_移动动画 *
                    Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                    UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "bhit":
                // 动画速度更新
                Data_主属性.Data_Ske.AnimationState.TimeScale =
                    Data_主属性.状态_全局动画 *
                    Data_主属性.状态_移动动画 *
                    Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                    UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "hit":
                // 动画速度更新
                Data_主属性.Data_Ske.AnimationState.TimeScale =
                    Data_主属性.状态_全局动画 *
                    Data_主属性.状态_移动动画 *
                    Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                    UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "cp":
                // 动画速度更新
                Data_主属性.Data_Ske.AnimationState.TimeScale =
                    Data_主属性.状态_全局动画 *
                    Data_主属性.状态_移动动画 *
                    Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                    UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "sj":
                // 动画速度更新
                Data_主属性.Data_Ske.AnimationState.TimeScale =
                    Data_主属性.状态_全局动画 *
                    Data_主属性.状态_移动动画 *
                    Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                    1;
                break;
            case "death":
                // 动画速度更新
                Data_主属性.Data_Ske.AnimationState.TimeScale =
                    Data_主属性.状态_全局动画 *
                    Data_主属性.状态_移动动画 *
                    Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                    UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "attack":
                // 动画速度更新
                Data_主属性.Data_Ske.AnimationState.TimeScale =
                    Data_主属性.状态_全局动画 *
                    Data_主属性.状态_攻击动画 *
                    Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                    UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "redy":
                // 动画速度更新
                Data_主属性.Data_Ske.AnimationState.TimeScale =
                    Data_主属性.状态_全局动画 *
                    Data_主属性.状态_移动动画 *
                    Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                    UnityEngine.Random.Range(0.8f, 1.2f);
                break;
        }
    }

    // 单位_层更新
    public void 更新_层更新() {
        // 层替换
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    public void 更新_目标集判断() {
        // 检测目标
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.判断_行 != 单位_行.中立) {
            List<Data_单位主属性> 单位集_行 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < 单位集_行.Count; i++) {
                if (单位集_行[i] != null) {
                    // The first unit in the manager's row list that passes the check wins. If none
                    // passes, the current target is left as it is.
                    if (判断_目标判断(单位集_行[i])) {
                        // 切换目标
                        Data_主属性.判断_当前目标 = 单位集_行[i];
                        return;
                    }
                }
            }
        }
    }

    private bool 判断_目标判断(Data_单位主属性 data) {
        // 设置目标
        if (data.抗性_生命值 <= 0) {
            return false;
        }

        // 阵营判断
        if (Data_主属性.判断_阵营 == data.判断_阵营) {
            return false;
        }

        // 隐身判断
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_远程) {// 不是可以检测的目标体
            return false;
        }

        // 物理判断
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮) {
            return false;
        }

        // 方向判断
        if (Data_主属性.移动_当前方向 > 0) {
            // Only targets in front count. A target at exactly the same x passes in either facing.
            if (data.transform.position.x < transform.position.x) {
                return false;
            }
        } else {
            if (data.transform.position.x > transform.position.x) {
                return false;
            }
        }

        // 范围判断
        if (
            // 自身到具体距离
            Mathf.Abs(transform.position.x - data.transform.position.x)
            // 目标判断范围
            - (data.判断_碰撞范围 * data.属性_尺寸)
            // 目标攻击范围
            > (Data_主属性.攻击_范围 * Data_主属性.属性_尺寸)
        ) {
            return false;
        }

        // 行判断
        if (data.判断_行 != Data_主属性.判断_行) {
            return false;
        }

        // 判靶通过
        return true;
    }

    // 单位_事件响应
    private void 响应_事件响应(TrackEntry Track, Spine.Event E) {
        // Events are matched by the event's String value, not its name.
        switch (E.String) {
            case "DEATH_END":
                // 销毁对象
                Destroy(gameObject);
                break;
            case "REDY_END":
                Data_主属性.动画_当前动画 = "idle";
                if (Manager_游戏管理器.GetManager.游戏属性_白天) {
                    // 睡觉
                    Data_主属性.状态_蘑菇睡觉 = true;
                    // 睡觉特效
                    GameObject 效果_睡觉 = Instantiate(物体_睡觉, transform.position, Quaternion.identity);
                    效果_睡觉.transform.localScale = new Vector3(
                        Data_主属性.属性_尺寸,
                        Data_主属性.属性_尺寸,
                        Data_主属性.属性_尺寸
                    );
                    // 接入数据
                    效果_睡觉.GetComponent<Buff_蘑菇睡觉效果>().Data_主属性 = Data_主属性;
                }
                break;
            case "IDLE_END":
                // Range(0, 10) gives 0–9, so each idle cycle has a 1-in-10 chance to switch to the
                // cp variant.
                if (UnityEngine.Random.Range(0, 10) == 1) {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "cp";
                }
                break;
            case "CP_END":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "HIT_END":
                // 状态调整
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "ATTACK_END":
                // 状态调整
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "ATTACK":
                // 攻击输出
                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                // The bullet spawns 0.5 × size ahead of the unit in its facing direction.
                Data_子弹主属性 Data_子弹 = UnityEngine.Object.Instantiate(物体_子弹, transform.position + new Vector3(
                    Data_主属性.移动_当前方向 * 0.5f * Data_主属性.属性_尺寸, 0, 0), Quaternion.identity)
                    .GetComponent<Data_子弹主属性>();

                // 移动攻击判断
                Data_子弹.判断_阵营 = Data_主属性.判断_阵营;

                Data_子弹.判断_主人 = Data_主属性;
                输出.输出_阵营_子弹(Data_子弹, Data_子弹.判断_阵营);

                // Flat bonus first, then the multiplier. For example (10 + 2) × 1.5 = 18.
                Data_子弹.攻击_伤害 = (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害;

                // One random factor scales both knockback and force, so they vary together between
                // 75% and 125%.
                float 攻击浮动 = Random.Range(0.75f, 1.25f);
                Data_子弹.攻击_击退 = Data_主属性.攻击_击退 * 攻击浮动;
                Data_子弹.攻击_力度 = Data_主属性.攻击_力度 * 攻击浮动;

                Data_子弹.攻击_破甲比例 = (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例;
                Data_子弹.攻击_防具穿透 = Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透;

                Data_子弹.判断_行 = Data_主属性.判断_行;

                Data_子弹.抗性_生命值 = 1;
                Data_子弹.抗性_生命值_上限 = 1;

                Data_子弹.移动_移动方向 = new Vector2(Data_主属性.移动_当前方向, 0);

                Data_子弹.移动_移动速度 = 12;
                Data_子弹.移动_前进方向 = Data_主属性.移动_当前方向;
                // 高度
                Data_子弹.判断_高度 = (Data_主属性.判断_高度 + 0.2f * Data_主属性.属性_尺寸);
                Data_子弹.transform.localScale = new Vector3(Data_主属性.移动_当前方向, 1, 1) * Data_主属性.属性_尺寸;
                Data_子弹.碰撞_碰撞箱上位置 = transform.position.x;
                // Collision box data is refreshed only after position x and height are set.
                Data_子弹.更新_碰撞箱更新();
                break;
        }
    }

    // 单位_触发事件触发
    public void 事件响应_伤害(object[] A) {
        // Slot 0 of the argument array is not read. The unboxing casts need exactly these boxed
        // types (float, not double or int) or they throw.
        GameObject 伤害来源 = (GameObject)A[1];
        float 伤害 = (float)A[2];
        float 力度 = (float)A[3];
        float 击退 = (float)A[4];
        float 方向 = (float)A[5];
        伤害_属性类型 属性类型 = (伤害_属性类型)A[6];
        伤害_弹药类型 弹药类型 = (伤害_弹药类型)A[7];

        // Armor adds to stagger resistance only while armor HP is above zero.
        float 防具力度 = 0;
        if (Data_主属性.抗性_防具_生命值 > 0) {
            防具力度 = Data_主属性.抗性_防具_力度;
        }

        Data_主属性.抗性_累计力度 += 力度;
        // Force past twice the threshold knocks the unit down. For example resistance 10 and no
        // armor: a total of 25 gives bhit, 15 gives hit.
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具力度) * 2) {
            输出.输出_击退(gameObject, 击退 * 4, 方向);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            // 击飞后如果不死则翻身
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体) {
                Data_主属性.移动_当前方向 = -方向;
            }
            Data_主属性.抗性_累计力度 = 0;
            // Only a knockdown wakes a sleeping unit.
            Data_主属性.状态_蘑菇睡觉 = false;
        }
        // After a knockdown the total was just reset to 0, so this lighter check normally fails in
        // the same call.
        if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 防具力度) {
            // A plain hit does not interrupt a knockdown or sleep, so sleeping units take no hit
            // stagger.
            if (Data_主属性.动画_当前动画 != "bhit" && Data_主属性.动画_当前动画 != "sj") {
                输出.输出_击退(gameObject, 击退 * 2, 方向);
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "hit";
                // 击打后如果不死则翻身
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体) {
                    Data_主属性.移动_当前方向 = -方向;
                }
                Data_主属性.抗性_累计力度 = 0;
            }
        }
    }
}
