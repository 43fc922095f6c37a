/*
 * Drives a single shooting plant unit each frame: it levels up from experience, decays stagger,
 * runs an animation-state machine, and fires bullets when its Spine animation raises attack
 * events. Update runs health, level, state, animation and sorting in that order, so a state chosen
 * in the state step is applied to the skeleton in the same frame. Target search runs on a
 * staggered repeating timer, and each frame the state step drops the target if it stops
 * qualifying. Spine events end one-shot animations and spawn bullets. 事件响应_伤害 turns accumulated
 * hit force into hit or heavy-hit reactions.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;

public class AI_双重豌豆 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    public SpriteRenderer Data_等级;

    [Header("图像")]
    public Sprite 图像_1级;
    public Sprite 图像_2级;
    public Sprite 图像_3级;
    public Sprite 图像_4级;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_升级 = new List<AudioClip>();

    [Header("物体")]
    public GameObject 物体_子弹;
    public GameObject 物体_大子弹;
    public GameObject 物体_升级;

    private void Start()
    {
        Manager_游戏管理器 Temp_管理器 = Manager_游戏管理器.GetManager;

        if (Temp_管理器 != null)
        {
            // The first call time comes from a value shared on the manager, and each new unit then
            // advances it by one frame's delta. Units spawned on different frames therefore scan
            // at offset times instead of together.
            InvokeRepeating("更新_目标集判断", Temp_管理器.检测单位_时间点, Temp_管理器.检测单位_时间间隔);

            Temp_管理器.检测单位_时间点 += Time.deltaTime;

            // Wrap the shared offset back to 0 so that start delays stay below the manager's upper
            // limit.
            if (Temp_管理器.检测单位_时间点 > Temp_管理器.检测单位_时间上限)
            {
                Temp_管理器.检测单位_时间点 = 0;
            }
        }

        // A fresh unit outside sandbox mode first plays "redy", and the REDY_END event later
        // switches it to idle. An already initialized unit, or one in sandbox mode, starts idle at
        // once.
        if (Data_主属性.状态_初始化 == false)
        {
            if (Manager_UI管理器.GetManager.沙盒_沙盒模式 == true)
            {
                Data_主属性.动画_当前动画 = "idle";
            }
            else
            {
                Data_主属性.动画_当前动画 = "redy";
            }
        }
        else
        {
            Data_主属性.动画_当前动画 = "idle";
        }

        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;

        // Running one Update here applies the chosen animation and scale before the first rendered
        // frame. This happens before 状态_初始化 is set.
        Update();

        Data_主属性.状态_初始化 = true;
    }

    void Update()
    {
        更新_生命值更新();
        更新_等级更新();
        更新_状态更新();
        更新_动画更新();
        更新_层更新();
    }

    void 更新_等级更新()
    {
        // These checks are sequential ifs rather than else-ifs, so one call can climb several
        // levels. For example, level 0 with 600 experience becomes level 1 and then level 2, and
        // the level-up sound plays twice. The thresholds are 250, 500, 1000 and 2000.
        if (Data_主属性.经验_等级 == 0)
        {
            if (Data_主属性.经验_经验值 >= 250)
            {
                Data_主属性.经验_等级 = 1;

                输出.输出_音效(音效_升级[Random.Range(0, 音效_升级.Count)]);
            }
        }

        if (Data_主属性.经验_等级 == 1)
        {
            if (Data_主属性.经验_经验值 >= 500)
            {
                Data_主属性.经验_等级 = 2;

                输出.输出_音效(音效_升级[Random.Range(0, 音效_升级.Count)]);
            }
        }

        if (Data_主属性.经验_等级 == 2)
        {
            if (Data_主属性.经验_经验值 >= 1000)
            {
                Data_主属性.经验_等级 = 3;

                输出.输出_音效(音效_升级[Random.Range(0, 音效_升级.Count)]);
            }
        }

        if (Data_主属性.经验_等级 == 3)
        {
            if (Data_主属性.经验_经验值 >= 2000)
            {
                Data_主属性.经验_等级 = 4;

                输出.输出_音效(音效_升级[Random.Range(0, 音效_升级.Count)]);
            }
        }

        // The level badge is hidden at level 0 and shows the sprite for levels 1 to 4.
        if (Data_主属性.经验_等级 == 0)
        {
            Data_等级.gameObject.SetActive(false);
        }
        else
        {
            Data_等级.gameObject.SetActive(true);
        }

        if (Data_主属性.经验_等级 == 1)
        {
            Data_等级.sprite = 图像_1级;
        }

        if (Data_主属性.经验_等级 == 2)
        {
            Data_等级.sprite = 图像_2级;
        }

        if (Data_主属性.经验_等级 == 3)
        {
            Data_等级.sprite = 图像_3级;
        }

        if (Data_主属性.经验_等级 == 4)
        {
            Data_等级.sprite = 图像_4级;
        }
    }

    void 更新_生命值更新()
    {
        if (Data_主属性.抗性_累计力度 > 0)
        {
            // The accumulated stagger force decays exponentially toward 0 with a factor of
            // deltaTime/3 times game speed. At 60 fps and speed 1, each frame removes about 0.56%
            // of what remains.
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0, Time.deltaTime / 3.0f * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }

        // The death animation is then kept by the state step, and the DEATH_END event destroys the
        // object.
        if (Data_主属性.抗性_生命值 <= 0)
        {
            Data_主属性.动画_当前动画 = "death";
        }
    }

    public void 更新_状态更新()
    {
        // In these states the facing is reset to the forward direction. A facing flip from a hit
        // reaction therefore lasts only while a hit or stun animation plays.
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }

        // The attack cooldown fills with time scaled by global animation speed, attack animation
        // speed and game speed. An attack becomes possible once it reaches 攻击_间隔上限.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        // Re-checking the target every frame clears targets that died, left range or changed row
        // between the timed scans.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }

        if (Data_主属性.状态_晕厥 > 0)
        {
            // Stun overrides any state except death and the two hit reactions. When the stun ends,
            // only the "yj" state goes back to idle.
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
                if (!Data_主属性.状态_无法攻击 && Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.动画_当前动画 != "attack")
                {
                    // Clearing the playing name makes the animation step call SetAnimation even if
                    // the name matches. The cooldown restarts at a random value within ±0.1 so
                    // that units fire slightly out of step.
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "attack";
                    Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                }

                break;
            case "cp":
                if (!Data_主属性.状态_无法攻击 && Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.动画_当前动画 != "attack")
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "attack";
                    Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                }

                break;
            case "attack":
                // If attacking becomes impossible mid-swing, the attack is cancelled straight back
                // to idle.
                if (Data_主属性.状态_无法攻击 == true)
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

    public void 更新_动画更新()
    {
        // The x scale carries the facing sign, so negative direction mirrors the whole unit.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        // The height is divided by the unit's scale so that the skeleton's local offset gives the
        // intended world height.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);

        // A new animation starts only when the requested state differs from what is playing.
        // Writers clear 动画_播放动画 to force a restart.
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;

            int Temp_动画序号 = 0;

            switch (Data_主属性.动画_播放动画)
            {
                case "attack":
                    // The clip name is state plus an index, for example "attack0". For "cp" the
                    // index is 0 to 2, giving "cp0" to "cp2".
                    Temp_动画序号 = Random.Range(0, 1);

                    break;
                case "death":
                    Temp_动画序号 = Random.Range(0, 1);

                    break;
                case "bhit":
                    Temp_动画序号 = Random.Range(0, 1);

                    break;
                case "hit":
                    Temp_动画序号 = Random.Range(0, 1);

                    break;
                case "cp":
                    Temp_动画序号 = Random.Range(0, 3);

                    break;
                default:
                    break;
            }

            bool Temp_Loop = false;

            // Only idle and stun loop. Other clips play once and rely on their *_END events to
            // change state.
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "yj")
            {
                Temp_Loop = true;
            }

            TrackEntry Temp_动画轨道 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + Temp_动画序号, Temp_Loop);

            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj")
            {
                // Hit and stun clips blend in over 0.05 s so the reaction reads immediately.
                Temp_动画轨道.MixDuration = 0.05f;
            }
        }

        switch (Data_主属性.动画_播放动画)
        {
            case "idle":

                // The time scale is recomputed every frame with a fresh random factor from 0.8 to
                // 1.2. Attack uses the attack speed modifier, and the other states use the
                // movement modifier.
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);

                break;
            case "redy":

                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);

                break;
            case "attack":

                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);

                break;
            case "death":

                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);

                break;
            case "bhit":

                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);

                break;
            case "hit":

                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);

                break;
            case "cp":

                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);

                break;
            case "ja":

                // "ja" runs at a fixed factor of 1.0 instead of a random one.
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 1.0f;

                break;
            case "yj":

                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);

                break;
            default:
                break;
        }
    }

    public void 更新_层更新()
    {
        // Units lower on screen draw on top. For example, y = 1.234 gives sorting order -123,
        // since the cast truncates.
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100.0f);
    }

    public void 更新_目标集判断()
    {
        // Scanning happens only when the attack is ready and the unit is not in the neutral row.
        // The manager's list for this row is searched.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.判断_行 != 单位_行.中立)
        {
            List<Data_单位主属性> Temp_单位集 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);

            for (int i = 0; i < Temp_单位集.Count; i++)
            {
                if (Temp_单位集[i] != null && 判断_目标判断(Temp_单位集[i]))
                {
                    // The first qualifying unit in list order is taken, which is not necessarily
                    // the nearest. If none qualifies, the previous target is left unchanged.
                    Data_主属性.判断_当前目标 = Temp_单位集[i];

                    return;
                }
            }
        }
    }

    bool 判断_目标判断(Data_单位主属性 data)
    {
        // A target must be alive, on another faction, detectable, and on the ground, low-air or
        // low collision layer.
        if (data.抗性_生命值 <= 0)
        {
            return false;
        }

        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }

        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_远程)
        {
            return false;
        }

        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
        {
            return false;
        }

        // The target must be ahead of the unit's current facing. A target at exactly the same x
        // passes either way.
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

        // The distance counts to the target's scaled edge rather than its centre. For example,
        // with distance 5, target radius 0.5, range 4 and size 1, 5 − 0.5 = 4.5 > 4, so the target
        // is rejected.
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - (data.判断_碰撞范围 * data.属性_尺寸) > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸)
        {
            return false;
        }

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

                // Destroying the object when the death clip ends removes the unit.
                Destroy(gameObject);

                break;
            case "REDY_END":

                Data_主属性.动画_当前动画 = "idle";

                break;
            case "IDLE_END":

                // Random.Range with ints excludes the upper bound, so each completed idle cycle
                // has a 1-in-9 chance to play a "cp" variant.
                if (Random.Range(1, 10) == 1)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "cp";
                }

                break;
            case "ATTACK":

                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

                GameObject Temp_子弹物体 = null;

                if (Data_主属性.经验_等级 == 4)
                {
                    // The bullet spawns 1.25 scaled units ahead of the plant in its facing
                    // direction. Level 4 uses the big bullet prefab.
                    Temp_子弹物体 = Instantiate(物体_大子弹, transform.position + new Vector3(Data_主属性.移动_当前方向 * 1.25f * Data_主属性.属性_尺寸, 0, 0), Quaternion.identity);
                }
                else
                {
                    Temp_子弹物体 = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.移动_当前方向 * 1.25f * Data_主属性.属性_尺寸, 0, 0), Quaternion.identity);
                }

                Data_子弹主属性 Temp_子弹 = Temp_子弹物体.GetComponent<Data_子弹主属性>();

                Temp_子弹.判断_阵营 = Data_主属性.判断_阵营;
                Temp_子弹.判断_主人 = Data_主属性;

                输出.输出_阵营_子弹(Temp_子弹, Temp_子弹.判断_阵营);

                // The damage is (base + bonus) × modifier. For example, (10 + 2) × 1.5 = 18.
                Temp_子弹.攻击_伤害 = (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害;

                // One random factor from 0.75 to 1.25 scales both knockback and force, so they
                // vary together.
                float Temp_力度增量 = Random.Range(0.75f, 1.25f);

                if (Data_主属性.经验_等级 == 4)
                {
                    Temp_子弹.攻击_击退 = Data_主属性.攻击_击退 * Temp_力度增量 * 2;
                    Temp_子弹.攻击_力度 = Data_主属性.攻击_力度 * Temp_力度增量 * 2;
                    // At level 4, knockback and force are doubled and armour-break gains a flat
                    // 0.15, added after the modifier.
                    Temp_子弹.攻击_破甲比例 = (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例 + 0.15f;
                }
                else
                {
                    Temp_子弹.攻击_击退 = Data_主属性.攻击_击退 * Temp_力度增量;
                    Temp_子弹.攻击_力度 = Data_主属性.攻击_力度 * Temp_力度增量;
                    Temp_子弹.攻击_破甲比例 = (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例;
                }

                Temp_子弹.攻击_防具穿透 = Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透;

                Temp_子弹.判断_行 = Data_主属性.判断_行;
                // Health of 1 is given to the bullet.
                Temp_子弹.抗性_生命值 = 1;
                Temp_子弹.抗性_生命值_上限 = 1;
                Temp_子弹.移动_移动方向 = new Vector2(Data_主属性.移动_当前方向, 0);

                if (Data_主属性.经验_等级 == 4)
                {
                    // Level 4 bullets travel at 18 instead of 12.
                    Temp_子弹.移动_移动速度 = 18;
                }
                else
                {
                    Temp_子弹.移动_移动速度 = 12;
                }

                Temp_子弹.移动_前进方向 = Data_主属性.移动_当前方向;
                Temp_子弹.判断_高度 = Data_主属性.判断_高度 + 1.25f * Data_主属性.属性_尺寸;
                Temp_子弹.transform.localScale = new Vector3(Data_主属性.移动_当前方向, 1, 1) * Data_主属性.属性_尺寸;

                // The collision box anchor is set to the shooter's x before 更新_碰撞箱更新 recalculates
                // the box from it.
                Temp_子弹.碰撞_碰撞箱上位置 = transform.position.x;
                Temp_子弹.更新_碰撞箱更新();

                break;
            case "ATTACK_END":

                Data_主属性.动画_当前动画 = "idle";

                break;
            case "HIT_END":

                Data_主属性.动画_当前动画 = "idle";

                break;
            case "CP_END":

                // Clearing the playing name forces the idle clip to restart after the "cp"
                // variant.
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "idle";

                break;
            default:
                break;
        }
    }

    public void 事件响应_伤害(object[] A)
    {
        // Argument layout: [1] attacker, [2] damage, [3] force, [4] knockback, [5] direction,
        // [6] damage attribute, [7] ammo type. Index 0 is not read here.
        GameObject Temp_攻击者 = (GameObject)A[1];

        float Temp_伤害值 = (float)A[2];

        float Temp_力度 = (float)A[3];

        float Temp_击退 = (float)A[4];

        float Temp_方向 = (float)A[5];

        伤害_属性类型 Temp_属性类型 = (伤害_属性类型)A[6];

        伤害_弹药类型 Temp_弹药类型 = (伤害_弹药类型)A[7];

        float Temp_防具力度 = 0;

        // Armour adds its force resistance only while the armour still has health.
        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            Temp_防具力度 = Data_主属性.抗性_防具_力度;
        }

        Data_主属性.抗性_累计力度 += Temp_力度;

        // A heavy hit triggers when accumulated force exceeds twice the total resistance. For
        // example, with resistance 10 and armour 5, accumulated force of 35 is over 30, so "bhit"
        // plays with 4× knockback. A value of 20 exceeds only 15 and gives "hit" with 2×
        // knockback.
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + Temp_防具力度) * 2)
        {
            输出.输出_击退(gameObject, Temp_击退 * 4, Temp_方向);

            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";

            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                // While the unit is above its corpse health, it turns to face the attacker by
                // taking the negated hit direction.
                Data_主属性.移动_当前方向 = -Temp_方向;
            }

            // Resetting to 0 here means the lighter check below cannot also fire for the same hit.
            Data_主属性.抗性_累计力度 = 0;
        }

        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + Temp_防具力度))
        {
            // A normal hit never interrupts a heavy-hit animation already playing.
            if (Data_主属性.动画_当前动画 != "bhit")
            {
                输出.输出_击退(gameObject, Temp_击退 * 2, Temp_方向);

                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "hit";

                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    Data_主属性.移动_当前方向 = -Temp_方向;
                }

                Data_主属性.抗性_累计力度 = 0;
            }
        }
    }
}
