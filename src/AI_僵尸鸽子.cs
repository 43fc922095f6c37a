/*
 * Drives one flying unit through its whole life by reading and writing the shared Data_单位主属性
 * instance every frame: death handling first, then a state machine keyed on animation names, then
 * Spine playback and draw order. Start staggers a repeating target scan on the game manager's
 * shared timer and subscribes to Spine animation events. The unit cruises at height 2.5 while it
 * has no target, drops to the ground once a target is found, and attacks only from the ground.
 * Spine events end attack and hit states, play wing sounds, deal damage at the ATTACK key and
 * destroy the object at DEATH_END.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;

public class AI_僵尸鸽子 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;

    [Header("属性")]
    public float 属性_降落速度;

    [Header("物体")]
    public GameObject 物体_死亡;
    public GameObject 物体_灰烬死亡;
    public GameObject 物体_电击死亡;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();
    public List<AudioClip> 音效_翅膀 = new List<AudioClip>();
    public List<AudioClip> 音效_电击死亡 = new List<AudioClip>();

    ////////////////////

    void Start()
    {
        // 获取游戏管理器
        Manager_游戏管理器 _管理器 = Manager_游戏管理器.GetManager;

        // The first scan is delayed by the manager's shared 检测单位_时间点, which then grows by one
        // frame's deltaTime and wraps to 0 past 时间上限, so units spawned together scan on different
        // frames; e.g. 0.02 plus a 0.016 frame gives the next unit a 0.036 delay.
        if (_管理器 != null)
        {
            // 开始目标集计时
            InvokeRepeating("更新_目标集判断", _管理器.检测单位_时间点, _管理器.检测单位_时间间隔);

            // 计算经过时间
            _管理器.检测单位_时间点 += Time.deltaTime;

            if (_管理器.检测单位_时间点 > _管理器.检测单位_时间上限)
            {
                _管理器.检测单位_时间点 = 0;
            }
        }

        // 更新动画 >>>>>>>>>>

        Data_主属性.动画_当前动画 = "fly";

        // Event keys from the skeleton reach 响应_事件响应, which ends the attack and hit states and
        // applies damage, so the state machine relies on this subscription.
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;

        // <<<<<<<<<< 更新动画

        Update();

        Data_主属性.状态_初始化 = true;
    }

    ////////////////////

    void Update()
    {
        // Health runs first so a fatal hit sets "death" before the state switch and animation
        // update read 动画_当前动画 in the same frame.
        更新_生命值更新();

        更新_状态更新();

        更新_动画更新();

        更新_层更新();
    }

    ////////////////////

    public void 更新_生命值更新()
    {
        // 生命值为0时切换至死亡状态
        if (Data_主属性.抗性_生命值 <= 0)
        {
            // 抗性_生命值_状态 moves from 0 to 1 once, so sounds and remnants spawn a single time, while
            // "death" is still forced on every later frame.
            if (Data_主属性.抗性_生命值_状态 == 0)
            {
                Data_主属性.抗性_生命值_状态 = 1;

                // Electric and ash deaths destroy the object at once, but Destroy takes effect
                // after this frame, so execution still falls through to spawn the common 物体_死亡
                // remnant below.
                if (Data_主属性.抗性_电击死亡)
                {
                    // 播放死亡音效
                    输出.输出_音效(音效_电击死亡[UnityEngine.Random.Range(0, 音效_电击死亡.Count)]);

                    // 创建单位死亡后残留
                    GameObject _单位死亡对象 = Object.Instantiate(物体_电击死亡, transform.position + new Vector3(0, Data_主属性.判断_高度, 0), Quaternion.identity);

                    // The remnant's x scale carries the facing sign, so it mirrors the way the
                    // unit was facing.
                    _单位死亡对象.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);

                    // The remnant is spawned at the unit's visual height, so it is also handed the
                    // unit's ground-line y.
                    _单位死亡对象.GetComponent<Data_灰烬动画主属性>().属性_落地Y = transform.position.y;

                    // 移除该单位
                    Object.Destroy(gameObject);
                }
                else if (Data_主属性.抗性_灰烬死亡)
                {
                    // 创建单位死亡后残留
                    GameObject _单位死亡对象 = Object.Instantiate(物体_灰烬死亡, transform.position + new Vector3(0, Data_主属性.判断_高度, 0), Quaternion.identity);

                    _单位死亡对象.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);

                    _单位死亡对象.GetComponent<Data_灰烬动画主属性>().属性_落地Y = transform.position.y;

                    // 移除该单位
                    Object.Destroy(gameObject);
                }
                else
                {
                    // 播放死亡音效
                    输出.输出_音效(音效_死亡[UnityEngine.Random.Range(0, 音效_死亡.Count)]);
                }

                // 创建单位死亡后残留
                Object.Instantiate(物体_死亡, transform.position + new Vector3(0, (Data_主属性.判断_高度 + (Data_主属性.判断_身高 * 0.5f)) * Data_主属性.属性_尺寸, 0), Quaternion.identity).transform.localScale = new Vector3(Data_主属性.属性_尺寸 * Data_主属性.移动_当前方向, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
            }

            // Reasserted each frame so no later branch can pull a dead unit out of the death
            // state.
            Data_主属性.动画_当前动画 = "death";
        }
    }

    /// <summary>
    /// Runs the per-frame state machine: facing, attack cooldown, target validity, stun, height
    /// band, falling and per-state movement.
    /// </summary>
    public void 更新_状态更新()
    {
        // 当处于空闲、飞行或攻击时更新朝向
        if (Data_主属性.动画_当前动画 == "fly" ||  Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack") Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;

        // 刷新攻击发起时间
        if (Data_主属性.状态_晕厥 <= 0 && Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限) Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;

        // 如果有攻击目标则对其判断
        if (Data_主属性.判断_当前目标 != null)
        {
            // A target that moved out of range, died or changed row is dropped here, so the idle
            // and fly branches below fall back to moving.
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }

        // 如果单位状态为瘟疫关键眩晕
        if (Data_主属性.状态_晕厥 > 0)
        {
            // Stun shows as "yj" but never overrides death or the two hit animations; leaving stun
            // returns to idle.
            if (Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit") Data_主属性.动画_当前动画 = "yj";
        }
        else if (Data_主属性.动画_当前动画 == "yj")
        {
            Data_主属性.动画_当前动画 = "idle";
        }

        // 判断当前高度 >>>>>>>>>>

        if (Data_主属性.判断_高度 > 3)
        {
            // Height bands set the collision type: above 3 none, 2 to 3 flying, between 0 and 2
            // low air, 0 ground; cruising at 2.5 counts as flying and a descent through 1.5 counts
            // as low air.
            Data_主属性.判断_碰撞类型 = 单位_碰撞类型.无;
        }
        else if (Data_主属性.判断_高度 >= 2)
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

        // <<<<<<<<<< 判断当前高度

        // 控制单位高度 >>>>>>>>>>

        if (Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 <= 0 || Data_主属性.动画_当前动画 == "yj")
        {
            // When movement is frozen (the animation multipliers multiply to zero or less) or
            // stunned, the unit falls with speed growing 10 per second up to 12; from 4 at game
            // speed 1 it reaches 9 after 0.5 s.
            if (属性_降落速度 < 12)
            {
                属性_降落速度 += Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 10;

                if (属性_降落速度 > 12)
                {
                    属性_降落速度 = 12;
                }
            }

            // Height is clamped at 0 so a long fall cannot put the skeleton below the ground line.
            Data_主属性.判断_高度 -= Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 属性_降落速度;

            if (Data_主属性.判断_高度 < 0)
            {
                Data_主属性.判断_高度 = 0;
            }
        }
        else
        {
            // Any normal frame resets the fall speed, so each new fall starts slow at 4.
            属性_降落速度 = 4;
        }

        // <<<<<<<<<< 控制单位高度

        // 限制距离参数 >>>>>>>>>>

        Data_主属性.移动_当前速度 = 0;

        // Speed was just zeroed, so only the fly branch with movement allowed reports a non-zero
        // 移动_当前速度.
        switch (Data_主属性.动画_当前动画)
        {
            case "idle":
                // 切换战斗状态
                if (Data_主属性.判断_当前目标 != null)
                {
                    // 判断高度已至地面则可以发起攻击 >>>>>>>>>>

                    if (Data_主属性.状态_无法攻击 == false && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.判断_高度 <= 0)
                    {
                        // Clearing 动画_播放动画 forces 更新_动画更新 to restart the clip even when the name
                        // is unchanged.
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "attack";
                        // The cooldown restarts at a random value near zero, spreading out the
                        // timing of later attacks.
                        Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f, 0.1f);
                    }

                    // <<<<<<<<<< 判断高度已至地面则可以发起攻击
                }

                // 切换移动状态
                else if (Data_主属性.状态_无法移动 == false)
                {
                    Data_主属性.动画_播放动画 = "";
                    // With no target and movement allowed, idle goes back to flying.
                    Data_主属性.动画_当前动画 = "fly";
                }

                break;
            // With a target the unit descends 10 per second and stops moving forward; once at
            // height 0 it turns idle, where the attack check can fire.
            case "fly":
                // 切换战斗状态
                if (Data_主属性.判断_当前目标 != null)
                {
                    // 判断高度不是贴地则未降至地面 >>>>>>>>>>

                    if (Data_主属性.判断_高度 > 0)
                    {
                        if (Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 > 0)
                        {
                            Data_主属性.判断_高度 -= Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 10;

                            if (Data_主属性.判断_高度 < 0)
                            {
                                Data_主属性.判断_高度 = 0;
                            }
                        }
                    }
                    else
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "idle";
                    }

                    // <<<<<<<<<< 判断高度不是贴地则未降至地面
                }

                // 切换移动状态
                else
                {
                    // 至高度为2.5时保持不变化
                    if (Data_主属性.判断_高度 > 2.5f)
                    {
                        // Without a target the height is pulled toward 2.5 from either side and
                        // clamped so it never overshoots; from 3.0 a 0.02 s frame at speed 1 gives
                        // 2.8.
                        if (Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 > 0)
                        {
                            Data_主属性.判断_高度 -= Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 10;

                            if (Data_主属性.判断_高度 < 2.5f)
                            {
                                Data_主属性.判断_高度 = 2.5f;
                            }
                        }
                    }
                    if (Data_主属性.判断_高度 < 2.5f)
                    {
                        if (Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 > 0)
                        {
                            Data_主属性.判断_高度 += Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 10;

                            if (Data_主属性.判断_高度 > 2.5f)
                            {
                                Data_主属性.判断_高度 = 2.5f;
                            }
                        }
                    }

                    if (Data_主属性.状态_无法移动 == false)
                    {
                        // Speed scales with unit size and the animation multipliers; Translate
                        // moves along the forward direction in the object's local space, scaled by
                        // game speed.
                        Data_主属性.移动_当前速度 = Data_主属性.移动_移动速度 * Data_主属性.属性_尺寸 * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画;

                        transform.Translate(new UnityEngine.Vector3(Data_主属性.移动_前进方向, 0, 0) * Data_主属性.移动_当前速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
                    }
                    else
                    {
                        Data_主属性.移动_当前速度 = 0;
                    }
                }

                break;
            // An attack runs until the ATTACK_END event sets idle; this branch only cuts it short
            // when attacking is blocked.
            case "attack":
                // 切换移动状态
                if (Data_主属性.状态_无法攻击 == true)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }

                break;
            // A dead unit drops to the ground at 10 per second while the death clip plays.
            case "death":
                // 判断高度不是贴地则未降至地面 >>>>>>>>>>

                if (Data_主属性.判断_高度 > 0)
                {
                    if (Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 > 0)
                    {
                        Data_主属性.判断_高度 -= Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 10;

                        if (Data_主属性.判断_高度 < 0)
                        {
                            Data_主属性.判断_高度 = 0;
                        }
                    }
                }

                // <<<<<<<<<< 判断高度不是贴地则未降至地面

                break;
        }

        // <<<<<<<<<< 限制距离参数
    }

    public void 更新_动画更新()
    {
        // 应用显示方向与比例
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        // The skeleton is lifted by the height divided by this object's y scale, so the scaled
        // parent does not multiply the lift.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);

        // 按动画种类更新动画 >>>>>>>>>>

        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;

            int _样式 = 0;

            switch (Data_主属性.动画_播放动画)
            {
                case "walk":
                    // The int overload of Random.Range excludes its maximum, so 样式 is always 0 and
                    // clips resolve to names such as "attack0" or "fly0".
                    _样式 = UnityEngine.Random.Range(0, 1);
                    break;
                case "attack":
                    _样式 = UnityEngine.Random.Range(0, 1);
                    break;
                case "death":
                    _样式 = UnityEngine.Random.Range(0, 1);
                    break;
                case "bhit":
                    _样式 = UnityEngine.Random.Range(0, 1);
                    break;
                case "hit":
                    _样式 = UnityEngine.Random.Range(0, 1);
                    break;
            }

            bool _循环 = false;

            // Idle, walk, stun and fly loop; the others play once so their end events can fire and
            // change state.
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "walk" || Data_主属性.动画_播放动画 == "yj" || Data_主属性.动画_播放动画 == "fly") _循环 = true;

            var _track = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + _样式, _循环);

            // Hit and stun clips use a 0.05 s blend so the reaction shows almost at once.
            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj") _track.MixDuration = 0.05f;
        }

        // <<<<<<<<<< 按动画种类更新动画

        // 按动画种类设置速度 >>>>>>>>>>

        switch (Data_主属性.动画_播放动画)
        {
            // Time scale is recomputed every frame with a fresh random factor, so playback speed
            // jitters within the range; only attack uses the attack multiplier instead of the move
            // multiplier.
            case "idle":
                // 应用播放速度
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "fly":
                // 应用播放速度
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(1.1f, 1.5f);
                break;
            case "bhit":
                // 应用播放速度
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "hit":
                // 应用播放速度
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "yj":
                // 应用播放速度
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "death":
                // 应用播放速度
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "attack":
                // 应用播放速度
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(1f, 1.4f);
                break;
        }

        // <<<<<<<<<< 按动画种类设置速度
    }

    public void 更新_层更新()
    {
        // Sorting order is -100 times y, so units lower on screen draw in front; y -2 gives 200
        // and y 1 gives -100.
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    ////////////////////

    public void 更新_目标集判断()
    {
        // 判断为最左端单位则使其发起战斗
        if (Data_主属性.判断_行 != 单位_行.中立)
        {
            // Neutral-row units never scan; others read only units registered for their own row.
            List<Data_单位主属性> _单位集 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);

            for (int p = 0; p < _单位集.Count; p++)
            {
                if (_单位集[p] != null)
                {
                    // Each accepted unit becomes the current target, and since 判断_目标判断 rejects any
                    // other unit that is not strictly closer, the loop ends on the closest valid
                    // unit.
                    if (判断_目标判断(_单位集[p]) == true)
                    {
                        Data_主属性.判断_当前目标 = _单位集[p];
                    }
                }
            }
        }
    }

    // 单位目标判断
    bool 判断_目标判断(Data_单位主属性 data)
    {
        // Dead units, allies and units flagged undetectable are rejected first.
        if (data.抗性_生命值 <= 0) return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;

        if (data.无法检测_真实 == true || data.无法检测_隐形 == true || data.无法检测_近战 == true) return false;

        // Only ground, low-air and low units can be hit; flying targets are out of reach for this
        // melee attack.
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮) return false;

        // Units whose collision edge lies behind the facing direction are skipped; facing
        // positive, a unit at x 4 with range 0.5 is behind a unit at x 5.
        if (Data_主属性.移动_当前方向 > 0)
        {
            if (data.transform.position.x + data.判断_碰撞范围 < transform.position.x) return false;
        }
        else
        {
            if (data.transform.position.x - data.判断_碰撞范围 > transform.position.x) return false;
        }

        // 判断距离
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - (data.判断_碰撞范围 * data.属性_尺寸) > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸) return false;
        // Range is measured to the target's scaled collision edge; with attack range 1, size 1,
        // target range 0.5 and a 1.4 gap, the edge distance 0.9 passes.
        if (data.判断_行 != Data_主属性.判断_行) return false;

        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                // A different candidate must be strictly closer by edge distance than the current
                // target, so on ties the current target stays.
                if (Mathf.Abs(transform.position.x - data.transform.position.x) - (data.判断_碰撞范围 * data.属性_尺寸) >= Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - (Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸)) return false;
            }
        }

        return true;
    }

    ////////////////////////////////////////

    private void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        // Handles string-tagged Spine events; unknown keys do nothing.
        switch (E.String)
        {
            case "DEATH_END":
                // The object is destroyed only when the death clip signals its end.
                Destroy(this.gameObject);

                break;
            case "CB":
                // 播放翅膀音效
                输出.输出_音效(音效_翅膀[UnityEngine.Random.Range(0, 音效_翅膀.Count)]);
                break;
            case "HIT_END":
                // Hit and attack clips return to idle only through these events.
                Data_主属性.动画_当前动画 = "idle";

                break;
            case "ATTACK_END":
                Data_主属性.动画_当前动画 = "idle";

                break;
            case "ATTACK":
                // 判断目标生命未至锤击倾向值
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    // 检测攻击目标并对其造成伤害
                    更新_目标集判断();

                    // The scan reruns just before damage so the hit lands on the nearest valid
                    // unit at that moment, and is skipped once the unit's own health has fallen to
                    // the corpse threshold.
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        // One random strength in 0.75 to 1.25 scales force and knockback together
                        // but leaves damage unchanged.
                        float _强度 = UnityEngine.Random.Range(0.75f, 1.25f);

                        输出.输出_伤害(Data_主属性.判断_当前目标.gameObject, gameObject, (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害, Data_主属性.攻击_力度 * _强度, Data_主属性.攻击_击退 * _强度, Data_主属性.移动_当前方向, 伤害_属性类型.物理, 伤害_弹药类型.近战, (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例, Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透);

                        // 播放攻击音效
                        输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                    }
                }

                break;
        }
    }
}
