/*
 * Runs one melee unit each frame. Update calls the health, state, animation and sorting steps in
 * that order, and all of them read and write the shared Data_主属性 component. 动画_当前动画 is the
 * requested state: the state step picks transitions from it, and the animation step restarts the
 * Spine track only when it differs from 动画_播放动画, which is why other code clears 动画_播放动画 to force a
 * replay. Target scans run on a repeating timer and again on every ATTACK event. Spine events end
 * hit, attack and spell states, deal damage, spawn projectiles and destroy the object after death,
 * while 事件响应_伤害 turns incoming force into knockback and hit states.
 */
using EasyConditions;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using SC;
using UnityEngine;
using UnityEngine.Rendering;

public class AI_养鸽僵尸 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性 = null;

    [Header("技能")]
    public float 技能_间隔 = 0f;
    public float 技能_间隔上限;

    [Header("物体")]
    public GameObject 物体_断肢_胳膊 = null;
    public GameObject 物体_断肢_头部 = null;

    /// <summary>
    /// Prefab spawned six times per SPELL event; it must carry a Data_子弹主属性 component.
    /// </summary>
    public GameObject 物体_面包屑 = null;

    /// <summary>
    /// Both death prefabs must carry Data_灰烬动画主属性, because each death branch sets its 属性_落地Y.
    /// </summary>
    public GameObject 物体_灰烬死亡 = null;
    public GameObject 物体_电击死亡 = null;

    void Start()
    {
        #region 组件
        if (Manager_游戏管理器.GetManager != null)
        {
            // Staggers each unit's scan start by the manager's shared 检测单位_时间点, which grows by one
            // frame's deltaTime per unit and wraps to 0 past 检测单位_时间上限; e.g. three units starting
            // in one 0.02 s frame from 0 get offsets 0, 0.02 and 0.04.
            InvokeRepeating("更新_目标集判断", Manager_游戏管理器.GetManager.检测单位_时间点, Manager_游戏管理器.GetManager.检测单位_时间间隔);
            Manager_游戏管理器.GetManager.检测单位_时间点 += Time.deltaTime;
            if (Manager_游戏管理器.GetManager.检测单位_时间点 > Manager_游戏管理器.GetManager.检测单位_时间上限)
            {
                Manager_游戏管理器.GetManager.检测单位_时间点 = 0f;
            }
        }
        #endregion

        #region 初始化
        // Starting in idle lets the first state step choose between walk and attack.
        Data_主属性.动画_当前动画 = "idle";
        // Spine events from the skeleton drive attacks, spells, hit recovery and removal after
        // death.
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
        #endregion

        // This first pass runs before 状态_初始化 is set, so a health stage crossed here switches
        // overlay animations without spawning limb pieces or playing their sounds.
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

    #region 更新   
    /// <summary>
    /// Decays accumulated force, advances the health stage 0→1→2 at fixed thresholds, drains health
    /// below the corpse level, flags death, then clears the per-frame hit flags.
    /// </summary>
    public void 更新_生命值更新()
    {
        #region 抗性
        if (Data_主属性.抗性_累计力度 > 0f)
        {
            // Lerp with t = deltaTime/3 × game speed; at 60 fps and speed 1 that removes about
            // 0.56% per frame, leaving roughly 72% after one second.
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0f, Time.deltaTime / 3f * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }
        // Stage 1 fires halfway between the corpse level and full health; e.g. 上限 100 and 尸体 20
        // give (80 × 0.5) + 20 = 60.
        if (Data_主属性.抗性_生命值_状态 == 0 && Data_主属性.抗性_生命值 <= (Data_主属性.抗性_生命值_上限 - Data_主属性.抗性_生命值_尸体) * 0.5f + Data_主属性.抗性_生命值_尸体)
        {
            Data_主属性.抗性_生命值_状态 = 1;
            // Track 1 overlays the body animation on track 0 and loops.
            Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp1", true);
            if (Data_主属性.状态_初始化)
            {
                输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
                // The arm piece starts 0.3 of 身高 above 判断_高度, lands at the unit's ground y,
                // mirrors its facing and flies with this frame's 部件_击飞X/Y.
                Data_断肢主属性 data_断肢 = Object.Instantiate(物体_断肢_胳膊, transform.position, Quaternion.identity).GetComponent<Data_断肢主属性>();
                data_断肢.图像.transform.localPosition = new Vector2(0f, Data_主属性.判断_高度 + Data_主属性.判断_身高 * 0.3f);
                data_断肢.Y落点 = transform.position.y;
                data_断肢.尺寸 = Data_主属性.属性_尺寸;
                data_断肢.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * data_断肢.尺寸, data_断肢.尺寸, data_断肢.尺寸);
                data_断肢.X速度 = Data_主属性.部件_击飞X;
                data_断肢.Y速度 = Data_主属性.部件_击飞Y;
            }
        }

        // The span term is multiplied by 0, so this threshold is exactly 抗性_生命值_尸体. Because the
        // blocks run in sequence, one hit from 100 to 10 sets stage 1 and then stage 2 in the same
        // call, spawning both pieces.
        if (Data_主属性.抗性_生命值_状态 == 1 && Data_主属性.抗性_生命值 <= (Data_主属性.抗性_生命值_上限 - Data_主属性.抗性_生命值_尸体) * 0f + Data_主属性.抗性_生命值_尸体)
        {
            Data_主属性.抗性_生命值_状态 = 2;
            Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp2", true);
            Data_主属性.抗性_防具_生命值 = 0f;
            // Electric death is checked first, so it wins if both death flags are set; Destroy
            // takes effect at the end of the frame, so the rest of this Update still runs.
            if (Data_主属性.抗性_电击死亡)
            {
                输出.输出_音效(音效_电击死亡[Random.Range(0, 音效_电击死亡.Count)]);
                GameObject 死亡动画 = Object.Instantiate(物体_电击死亡, transform.position + new Vector3(0f, Data_主属性.判断_高度, 0f), Quaternion.identity);
                死亡动画.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
                死亡动画.GetComponent<Data_灰烬动画主属性>().属性_落地Y = transform.position.y;

                Destroy(this.gameObject);

            }
            else if (Data_主属性.抗性_灰烬死亡)
            {
                GameObject 死亡动画 = Object.Instantiate(物体_灰烬死亡, transform.position + new Vector3(0f, Data_主属性.判断_高度, 0f), Quaternion.identity);
                死亡动画.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
                死亡动画.GetComponent<Data_灰烬动画主属性>().属性_落地Y = transform.position.y;

                Destroy(this.gameObject);

            }
            else
            {
                if (Data_主属性.状态_初始化)
                {
                    输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
                    // The head piece starts higher than the arm, at 0.75 of 身高.
                    Data_断肢主属性 data_断肢 = Object.Instantiate(物体_断肢_头部, transform.position, Quaternion.identity).GetComponent<Data_断肢主属性>();
                    data_断肢.图像.transform.localPosition = new Vector2(0f, Data_主属性.判断_高度 + Data_主属性.判断_身高 * 0.75f);
                    data_断肢.Y落点 = transform.position.y;
                    data_断肢.尺寸 = Data_主属性.属性_尺寸;
                    data_断肢.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * data_断肢.尺寸, data_断肢.尺寸, data_断肢.尺寸);
                    data_断肢.X速度 = Data_主属性.部件_击飞X;
                    data_断肢.Y速度 = Data_主属性.部件_击飞Y;
                }
            }
        }

        // At or below the corpse level, health drains by a quarter of 尸体 per second of game time;
        // from exactly 20 it reaches 0 after 4 seconds at speed 1.
        if (Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值_尸体)
        {
            Data_主属性.抗性_生命值 -= Data_主属性.抗性_生命值_尸体 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 0.25f;

        }

        if (Data_主属性.抗性_生命值 <= 0f)
        {
            // "death" has no exit in the state step; the DEATH_END event destroys the object.
            Data_主属性.动画_当前动画 = "death";
        }
        #endregion
        #region 重置
        // These flags and knock-back velocities count only for the frame in which they were set,
        // since every pass clears them here.
        Data_主属性.抗性_电击死亡 = false;
        Data_主属性.抗性_灰烬死亡 = false;
        Data_主属性.部件_击飞X = 0f;
        Data_主属性.部件_击飞Y = 0f;
        #endregion
    }
    public void 更新_状态更新()
    {
        #region 状态
        // Facing is reset to 前进方向 only in these states, so the flip that a hit applies lasts until
        // the unit returns to one of them.
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }

        // Both cooldowns charge only while not stunned, scaled by the global and attack animation
        // multipliers and game speed.
        if (Data_主属性.状态_晕厥 <= 0f)
        {
            if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
            {
                Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
            }
            if (技能_间隔 < 技能_间隔上限)
            {
                技能_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
            }
        }

        if (Data_主属性.判断_当前目标 != null)
        {
            // The current target is rechecked every frame; the closer-than test is skipped for it
            // because it equals 判断_当前目标.
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }
        }

        if (Data_主属性.状态_晕厥 > 0f)
        {
            // Stun replaces any state except death and the two hit reactions; once it ends, "yj"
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
        #endregion
        // Speed is zeroed every frame and set again only in walk.
        Data_主属性.移动_当前速度 = 0f;
        switch (Data_主属性.动画_当前动画)
        {
            case "idle":
                #region 待机
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (!Data_主属性.状态_无法攻击 && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
                    {
                        // Clearing 动画_播放动画 makes the animation step replay the clip even if the
                        // name repeats.
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "attack";
                        // The random reset makes the next attack come up to 0.1 s sooner or later
                        // than a full interval.
                        Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                    }
                }
                else
                {
                    if (!Data_主属性.状态_无法移动)
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "walk";
                    }
                }
                #endregion
                break;
            case "walk":
                #region 前进
                // Walk gives way to idle when movement is blocked or a target exists; idle then
                // decides on attacking next frame.
                if (Data_主属性.状态_无法移动)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                    break;
                }
                if (Data_主属性.判断_当前目标 != null)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                    break;
                }

                if (技能_间隔 >= 技能_间隔上限)
                {
                    // Units in the 中立 row never cast.
                    if (Data_主属性.判断_行 != 单位_行.中立)
                    {
                        if (!Data_主属性.状态_无法攻击)
                        {
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "spell";
                            技能_间隔 = 0f;
                            break;
                        }
                    }
                }

                // E.g. 移动速度 1, 尺寸 1.2 and all multipliers 1 move the unit 1.2 units per second
                // along 前进方向.
                Data_主属性.移动_当前速度 = Data_主属性.移动_移动速度 * Data_主属性.属性_尺寸 * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画;
                transform.Translate(new Vector3(Data_主属性.移动_前进方向, 0f, 0f) * Data_主属性.移动_当前速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
                #endregion
                break;
            case "attack":
                #region 攻击
                // Otherwise attack stays active until the ATTACK_END event returns it to idle.
                if (Data_主属性.状态_无法攻击)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }

        
                #endregion
                break;
            case "death":
                break;
        }
    }
    public void 更新_动画更新()
    {
        #region 图像
        // A negative 移动_当前方向 mirrors the unit horizontally.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        // The height offset is divided by this object's y scale; e.g. 判断_高度 0.5 with scale 2 gives
        // a local offset of 0.25.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0f, Data_主属性.判断_高度 / transform.localScale.y);
        #endregion
        #region 状态
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            int 动画后缀 = 0;
            switch (Data_主属性.动画_播放动画)
            {
                case "walk":
                    // Random.Range with int arguments excludes the maximum, so 动画后缀 is always 0 and
                    // the clip played is the name followed by 0.
                    动画后缀 = Random.Range(0, 1);
                    break;
                case "attack":
                    动画后缀 = Random.Range(0, 1);
                    break;
                case "death":
                    动画后缀 = Random.Range(0, 1);
                    break;
                case "bhit":
                    动画后缀 = Random.Range(0, 1);
                    break;
                case "hit":
                    动画后缀 = Random.Range(0, 1);
                    break;
            }
            bool loop = false;
            // Only idle, walk and yj loop; the one-shot clips rely on their END events to return
            // to idle.
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "walk" || Data_主属性.动画_播放动画 == "yj")
            {
                loop = true;
            }

            // Clip names are the state plus the suffix, e.g. "walk0"; states without a case, such
            // as idle and spell, also get suffix 0.
            var trackEntry = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 动画后缀.ToString(), loop);

            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj")
            {
                // A 0.05 s mix makes hit and stun reactions show almost at once.
                trackEntry.MixDuration = 0.05f;
            }
        }

        // TimeScale is recomputed every frame with a fresh random factor, so playback speed
        // jitters within each range; attack and spell use the attack multiplier instead of the
        // movement one.
        switch (Data_主属性.动画_播放动画)
        {
            case "idle":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "walk":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(1.1f, 1.5f);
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
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(1f, 1.4f);
                break;
            case "spell":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(1f, 1.4f);
                break;
        }
        #endregion
    }
    public void 更新_层更新()
    {
        // Lower units draw in front; e.g. y 1.23 gives order -123, with the cast truncating toward
        // zero.
        Data_主属性.Data_Ske.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100f);
    }
    #endregion

    #region 判断
    /// <summary>
    /// The whole row list is scanned, and each accepted unit replaces the target. Once a target is
    /// set, later candidates must be strictly closer, so the result is the nearest valid unit, or
    /// the earlier one on a tie. If no unit passes, the target is left unchanged.
    /// </summary>
    public void 更新_目标集判断()
    {
        if (Data_主属性.判断_行 != 单位_行.中立)
        {
            List<Data_单位主属性> list = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    if (判断_目标判断(list[i]))
                    {
                        Data_主属性.判断_当前目标 = list[i];
                    }
                }
            }
        }
    }
    /// <summary>
    /// Accepts a unit that is alive, on the other side, detectable, of a ground-like collision
    /// type, ahead of or overlapping this unit, within attack range and in the same row. Once a
    /// target exists, a different unit must also be strictly closer than it.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= 0)
            return false;

        if (Data_主属性.判断_阵营 == data.判断_阵营)
            return false;

        // Any one of the three detection flags excludes the unit.
        if ((data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_近战))
            return false;

        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
            return false;

        if (Data_主属性.移动_当前方向 > 0)
        {
            // A unit whose far edge, measured with an unscaled 判断_碰撞范围, still reaches this x
            // counts as ahead.
            if (!(data.transform.position.x + data.判断_碰撞范围 >= transform.position.x))
                return false;
        }
        else
        {
            if (!(data.transform.position.x - data.判断_碰撞范围 <= transform.position.x))
                return false;
        }

        // Measures edge to edge; e.g. distance 3 with 碰撞范围 0.5 and size 2 leaves a gap of 2, which
        // fails against 攻击_范围 1.5 × 尺寸 1.2 = 1.8.
        if (!(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 <= Data_主属性.攻击_范围 * Data_主属性.属性_尺寸))
            return false;

        if (data.判断_行 != Data_主属性.判断_行)
            return false;

        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                // Distances compare the same edge-adjusted gap used in the range check.
                if (!(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 < Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸))
                    return false;
            }
        }
        return true;
    }
    #endregion
    #region 响应      
    void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        // Dispatches on the event's string payload; unknown strings are ignored.
        switch (E.String)
        {
            case "DEATH_END":
                Destroy(gameObject);
                break;
            case "DEATH_SOUND":
                #region 音效
                输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
                #endregion
                break;
            case "HIT_END":
                // The END events return to idle so the state step can choose the next action.
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "SPELL_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "ATTACK_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "SPELL":
                // Casting needs health above the corpse level and stage 0, so a unit that has lost
                // its arm never spawns projectiles.
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体 && Data_主属性.抗性_生命值_状态 == 0)
                {
                    List<float> 列表_高度 = new List<float>();
                    // Collects the distinct heights of 地图格子 colliders in a 10×6 box centred 1 unit
                    // above the unit, each lowered by 0.52; duplicates are matched by exact float
                    // equality.
                    Collider2D[] 碰撞体集 = Physics2D.OverlapBoxAll(transform.position + new Vector3(0f, 1f), new Vector2(10f, 6f), 0f);
                    for (int i = 0; i < 碰撞体集.Length; i++)
                    {
                        if (碰撞体集[i].tag == "地图格子")
                        {
                            bool 高度未记录 = true;
                            if (列表_高度.Count > 0)
                            {
                                for (int a = 0; a < 列表_高度.Count; a++)
                                {
                                    if (列表_高度[a] == 碰撞体集[i].transform.position.y - 0.52f)
                                    {
                                        高度未记录 = false;
                                    }
                                }
                            }
                            if (高度未记录)
                            {
                                列表_高度.Add(碰撞体集[i].transform.position.y - 0.52f);
                            }
                        }
                    }
                    if (列表_高度.Count > 0)
                    {
                        // Starts at a random height and cycles through the list; e.g. two heights
                        // starting at index 1 give 1, 0, 1, 0, 1, 0.
                        int 高度下标 = Random.Range(0, 列表_高度.Count);
                        for (int i = 0; i < 6; i++)
                        {
                            // Each landing point lies within ±4 units in x, just below the chosen
                            // height.
                            Vector3 目标 = new Vector2(Random.Range(transform.position.x - 4f, transform.position.x + 4f), 列表_高度[高度下标] - 0.01f);
                            高度下标 += 1;
                            if (高度下标 >= 列表_高度.Count)
                            {
                                高度下标 = 0;
                            }
                            Data_子弹主属性 子弹 = Object.Instantiate(物体_面包屑, transform.position, Quaternion.identity).GetComponent<Data_子弹主属性>();
                            子弹.移动_目标点 = 目标;
                            子弹.判断_阵营 = Data_主属性.判断_阵营;
                            子弹.移动_前进方向 = Data_主属性.移动_前进方向;
                            子弹.判断_行 = Data_主属性.判断_行;
                            子弹.抗性_生命值 = 1f;
                            子弹.抗性_生命值_上限 = 1f;
                            子弹.判断_高度 = 3f;
                            子弹.移动_移动方向 = (目标 - 子弹.transform.position).normalized;
                            // With 判断_高度 3 the divisor is 1.06, so a 5.3-unit throw gets speed 5;
                            // the vertical speed is 25 − 3 = 22.
                            子弹.移动_移动速度 = Vector3.Distance(子弹.transform.position, 目标) / (1f + 子弹.判断_高度 / 50f);
                            子弹.移动_速度倍率 = Random.Range(0.7f, 1f);
                            子弹.移动_Y速度 = 25f - 子弹.判断_高度;
                        }
                    }
                }
                break;
            case "ATTACK":
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    // Rescanning here makes the hit land on the nearest valid target at the moment
                    // of the event.
                    更新_目标集判断();
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        // One random factor scales both force and knockback, so they vary
                        // together.
                        float 随机倍率 = Random.Range(0.75f, 1.25f);
                        输出.输出_伤害(Data_主属性.判断_当前目标.gameObject, gameObject, (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害, Data_主属性.攻击_力度 * 随机倍率, Data_主属性.攻击_击退 * 随机倍率, Data_主属性.移动_当前方向, 伤害_属性类型.物理, 伤害_弹药类型.近战, (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例, Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透);
                        输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

                    }
                }
                break;
        }
    }
    /// <summary>
    /// Expects the source at index 1 and the floats and damage types at indices 2 to 7; wrong types
    /// throw on the casts.
    /// </summary>
    public void 事件响应_伤害(object[] A)
    {
        GameObject 来源 = (GameObject)A[1];
        float 伤害 = (float)A[2];
        float 力度 = (float)A[3];
        float 击退 = (float)A[4];
        float 方向 = (float)A[5];
        伤害_属性类型 属性类型 = (伤害_属性类型)A[6];
        伤害_弹药类型 弹药类型 = (伤害_弹药类型)A[7];

        float 防具力度 = 0f;
        // Armor adds its force threshold only while armor health remains.
        if (Data_主属性.抗性_防具_生命值 > 0f)
        {
            防具力度 = Data_主属性.抗性_防具_力度;
        }
        Data_主属性.抗性_累计力度 += 力度;
        // E.g. 抗性_力度 10 with no armor: accumulated force above 20 triggers bhit with 4× knockback,
        // and above 10 triggers hit with 2×.
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具力度) * 2f)
        {
            输出.输出_击退(gameObject, 击退 * 4f, 方向);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            // A corpse-level unit keeps its facing when knocked back.
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -方向;
            }
            Data_主属性.抗性_累计力度 = 0f;
        }
        // After a bhit the accumulator is 0, so this fails; during a running bhit, a hit does not
        // override it, and the accumulator keeps its value.
        if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 防具力度)
        {
            if (Data_主属性.动画_当前动画 != "bhit")
            {
                输出.输出_击退(gameObject, 击退 * 2f, 方向);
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
    #endregion
    #region 音效
    /// <summary>
    /// A list is picked from at random each time it plays, so it must be non-empty by then or the
    /// index throws.
    /// </summary>
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public List<AudioClip> 音效_电击死亡 = new List<AudioClip>();
    #endregion

}
