/*
 * Drives one stationary mushroom unit that lobs bullets at the best enemy in its own row. Unity
 * calls Start once and then Update every frame, which runs force decay, the state machine,
 * animation playback and draw order, in that order, while a repeating timer rescans targets
 * separately. All state lives in the shared Data_主属性 component. 更新_状态更新 writes the wanted clip
 * name to 动画_当前动画, and 更新_动画更新 starts that clip when it differs from 动画_播放动画. Spine events passed
 * to 响应_事件响应 then advance the state, fire the bullet or destroy the object, and 事件响应_伤害 turns
 * incoming force into staggers.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_水炮菇 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
	[Header("物体")]
	public GameObject 物体_子弹;
	public GameObject 物体_睡觉;
	[Header("音效")]
	public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    void Start()
    {
        // The first scan delay is the manager's shared 检测单位_时间点. That value then moves on by one
        // frame time and wraps to 0 past 检测单位_时间上限, so units spawned together scan on different
        // frames.
        Manager_游戏管理器 _管理器 = Manager_游戏管理器.GetManager;
        if (_管理器 != null)
        {
            InvokeRepeating("更新_目标集判断", _管理器.检测单位_时间点, _管理器.检测单位_时间间隔);
            _管理器.检测单位_时间点 += Time.deltaTime;

            if (_管理器.检测单位_时间点 > _管理器.检测单位_时间上限)
            {
                _管理器.检测单位_时间点 = 0;
            }
        }

        // A unit not yet initialized outside sandbox mode enters with the "redy" clip, and
        // REDY_END handles daytime sleep for it later. Units in sandbox mode, or already
        // initialized, start in "idle".
        if (!Data_主属性.状态_初始化 && !Manager_UI管理器.GetManager.沙盒_沙盒模式)
        {
            Data_主属性.动画_当前动画 = "redy";
        }
        else
        {
            Data_主属性.动画_当前动画 = "idle";
        }

		// In sandbox mode during daytime no "redy" clip plays, so sleep starts here. The spawned
		// sleep object is scaled to the unit and given this unit's data.
		if (!Data_主属性.状态_初始化 && Manager_UI管理器.GetManager.沙盒_沙盒模式 && Manager_游戏管理器.GetManager.游戏属性_白天)
		{
            Data_主属性.状态_蘑菇睡觉 = true;

            GameObject _睡觉 = Instantiate(物体_睡觉, transform.position, Quaternion.identity);

            _睡觉.transform.localScale = new Vector3(Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);

            _睡觉.GetComponent<Buff_蘑菇睡觉效果>().Data_主属性 = Data_主属性;
        }

        // Subscribing before the direct Update call lets events from the first SetAnimation reach
        // 响应_事件响应.
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;

        // One Update here applies clip, facing and sorting before the first rendered frame.
        Update();

        // Set last, so the checks above still see the pre-Start value.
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
        // Accumulated force eases toward 0 by a fraction deltaTime/3 × game speed each frame,
        // about 0.56% per frame at 60 fps and speed 1. Hits must therefore land close together to
        // reach a stagger threshold.
        if (Data_主属性.抗性_累计力度 > 0)
        {
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0, Time.deltaTime / 3 * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }

        // Health at or below 0 switches to "death", and that clip's DEATH_END event destroys the
        // object.
        if (Data_主属性.抗性_生命值 <= 0)
        {
            Data_主属性.动画_当前动画 = "death";
        }
    }

    public void 更新_状态更新()
    {
        // Facing returns to 前进方向 in calm states, which undoes the turn a hit makes in 事件响应_伤害 once
        // the hit clip has ended.
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }

        // The cooldown counts up toward 攻击_间隔上限, scaled by the global and attack animation
        // multipliers and by game speed, so a slowed unit reloads more slowly.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        if (Data_主属性.判断_当前目标 != null)
        {
            // Drops a held target that has died, left range, turned undetectable or fallen behind.
            // 判断_目标判断 returns true for the current target itself while it still qualifies.
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }
        }

        // Stun forces "yj" except over death and hit clips, and the unit goes back to idle once
        // 状态_晕厥 reaches 0.
        if (Data_主属性.状态_晕厥 > 0)
        {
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
                // A sleeping mushroom never attacks from idle; it switches to the looping "sj"
                // clip instead.
                if (Data_主属性.状态_蘑菇睡觉)
                {
                    Data_主属性.动画_当前动画 = "sj";
                }
                else
                {
                    if (!Data_主属性.状态_无法攻击)
                    {
                        if (Data_主属性.判断_当前目标 != null)
                        {
                            if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
                            {
                                if (Data_主属性.动画_当前动画 != "attack")
                                {
                                    // Clearing 动画_播放动画 makes 更新_动画更新 restart the clip even when
                                    // the name is unchanged. The cooldown restarts near 0 with
                                    // ±0.1 jitter, so units with the same cooldown drift apart.
                                    Data_主属性.动画_播放动画 = "";
                                    Data_主属性.动画_当前动画 = "attack";
                                    Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                                }
                            }
                        }
                    }
                }
                break;
            // The "cp" idle variant can be cut into an attack under the same conditions as idle.
            case "cp":
				if (!Data_主属性.状态_无法攻击)
				{
					if (Data_主属性.判断_当前目标 != null)
					{
						if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
						{
							if (Data_主属性.动画_当前动画 != "attack")
							{
								Data_主属性.动画_播放动画 = "";
								Data_主属性.动画_当前动画 = "attack";
								Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
							}
						}
					}
				}
                break;
            case "attack":
                // A running attack is cancelled back to idle as soon as 状态_无法攻击 becomes true.
                if (Data_主属性.状态_无法攻击)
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
        // A negative 移动_当前方向 mirrors the unit on x, and 属性_尺寸 scales all three axes.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);

        // The skeleton is raised by 判断_高度 divided by the y scale. For example, height 2 at scale 2
        // gives a local offset of 1.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);

        // A clip starts only when the wanted name changes, or when 动画_播放动画 was cleared to force a
        // restart.
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;

            int _动画ID = 0;

            switch (Data_主属性.动画_播放动画)
            {
                case "idle":

                    break;
                case "cp":
                    _动画ID = Random.Range(0, 1);
                    break;
                case "attack":
                    _动画ID = Random.Range(0, 1);
                    break;
                case "death":
                    _动画ID = Random.Range(0, 1);
                    break;
                case "bhit":
                    _动画ID = Random.Range(0, 1);
                    break;
                case "hit":
                    _动画ID = Random.Range(0, 1);
                    break;
                case "yj":

                    break;
                case "redy":

                    break;
                case "sj":

                    break;
            }

            // The clip name is the state name with _动画ID appended, so "idle" plays "idle0". Only
            // idle, yj and sj loop; the other clips end with events such as ATTACK_END that move
            // the state on.
            bool _是否循环 = false;

            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "yj" || Data_主属性.动画_播放动画 == "sj")
            {
                _是否循环 = true;
            }

            Spine.TrackEntry _动画 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + _动画ID, _是否循环);

            // Hit and stun clips blend in over 0.05 s, so the reaction shows almost at once.
            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj")
            {
                _动画.MixDuration = 0.05f;
            }
        }
        // Playback speed is recomputed every frame. It multiplies the global multiplier, the
        // attack multiplier for "attack" or the move multiplier otherwise, game speed, and a
        // 0.8–1.2 jitter; only "sj" has no jitter.
        switch (Data_主属性.动画_播放动画)
        {
            case "idle":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "cp":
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
            case "yj":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "redy":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "sj":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * (1);
                break;
        }
    }

    public void 更新_层更新()
    {
        // Lower y gives a higher sortingOrder, so units nearer the bottom draw in front. For
        // example, y 2.5 gives −250 and y −1 gives 100, and the cast truncates toward zero.
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }



    /// <summary>
    /// Every candidate that passes 判断_目标判断 overwrites 判断_当前目标. Because that check rejects
    /// candidates no better than the held target, the loop ends holding the best one. Units in the
    /// neutral row never scan.
    /// </summary>
    public void 更新_目标集判断()
    {
        if (Data_主属性.判断_行 != 单位_行.中立)
        {
            List<Data_单位主属性> _单位目录 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < _单位目录.Count; i++)
            {
                if(_单位目录[i] != null)
                {
                    if(判断_目标判断(_单位目录[i]))
                    {
                        Data_主属性.判断_当前目标 = _单位目录[i];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns whether data may be targeted at all and, when a different target is already held,
    /// whether data beats it.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= data.抗性_生命值_尸体)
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

        switch (data.判断_碰撞类型)
        {
            case 单位_碰撞类型.正常:

                break;
            case 单位_碰撞类型.低空:

                break;
            case 单位_碰撞类型.低矮:

                break;
            default:
                return false;
        }

        // Only units on the facing side count, and an equal x passes in either direction.
        if (Data_主属性.移动_当前方向 > 0)
        {
            if (!(data.transform.position.x >= transform.position.x))
            {
                return false;
            }
        }
        else
        {
            if (!(data.transform.position.x <= transform.position.x))
            {
                return false;
            }
        }


        // Range is measured to the candidate's edge: the x distance minus its scaled 判断_碰撞范围,
        // compared with 攻击_范围 × own size. For example, dx 12 with 碰撞范围 1, both sizes 1 and range
        // 11 gives 11 ≤ 11, which is in range.
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 <= Data_主属性.攻击_范围 * Data_主属性.属性_尺寸)
        {
            if(data.判断_行 == Data_主属性.判断_行)
            {
                if(Data_主属性.判断_当前目标 != null)
                {
                    if (data != Data_主属性.判断_当前目标)
                    {
                        // A non-obstacle beats an obstacle outright, and an obstacle never
                        // replaces a non-obstacle. Between two of the same kind the strictly
                        // nearer edge wins, so a tie keeps the current target.
                        if (!data.判断_标签_障碍物)
                        {
                            if (Data_主属性.判断_当前目标.判断_标签_障碍物)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (!Data_主属性.判断_当前目标.判断_标签_障碍物)
                            {
                                return false;
                            }

                        }


                        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 <
                            Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸)
                        {

                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }
        return false;
    }

    void 响应_事件响应(Spine.TrackEntry Track, Spine.Event E)
    {
        // Events are matched on their String payload.
        switch (E.String)
        {
            case "DEATH_END":
                Destroy(gameObject);
                break;
            case "REDY_END":
                Data_主属性.动画_当前动画 = "idle";

                // Leaving the ready clip in daytime puts the mushroom to sleep, the same way Start
                // does in sandbox mode.
                if (Manager_游戏管理器.GetManager.游戏属性_白天)
                {
                    Data_主属性.状态_蘑菇睡觉 = true;

                    GameObject _睡觉 = Instantiate(物体_睡觉, transform.position, Quaternion.identity);

                    _睡觉.transform.localScale = new Vector3(Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);

                    _睡觉.GetComponent<Buff_蘑菇睡觉效果>().Data_主属性 = Data_主属性;
                }
                break;
            case "CP_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "IDLE_END":
                // Integer Random.Range excludes its upper bound, so this draws from 1–9. That
                // gives about an 11% chance per idle cycle of a forced restart into "cp".
                if (Random.Range(1, 10) == 1)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "cp";
                }
                break;
            case "HIT_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "ATTACK_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "ATTACK":
                // With no target, the landing point defaults to 10 units ahead.
                float _特效落点 = transform.position.x + Data_主属性.移动_当前方向 * 10;
                //每次攻击时进行一次目标检测
                更新_目标集判断();

                // 音效_攻击 needs at least one clip; the integer Range can pick any index in it.
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

                Data_子弹主属性 _子弹物体 = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.移动_当前方向 * 1 * Data_主属性.属性_尺寸, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();

                _子弹物体.判断_阵营 = Data_主属性.判断_阵营;

                输出.输出_阵营_子弹(_子弹物体, _子弹物体.判断_阵营);

                _子弹物体.攻击_伤害 = (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害)* Data_主属性.状态_修正_攻击伤害;
                // Knockback and force share one random factor, so a stronger shot also pushes
                // harder.
                float _随机力度 = Random.Range(0.75f, 1.25f);
                _子弹物体.攻击_击退 = Data_主属性.攻击_击退 * _随机力度;
                _子弹物体.攻击_力度 = Data_主属性.攻击_力度 * _随机力度;
                _子弹物体.攻击_破甲比例 = (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例;
                _子弹物体.攻击_防具穿透 = Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透;

                _子弹物体.判断_行 = Data_主属性.判断_行;

                _子弹物体.抗性_生命值 = 1;
                _子弹物体.抗性_生命值_上限 = 1;

                _子弹物体.移动_移动方向 = new Vector2(Data_主属性.移动_当前方向, 0);

                if (Data_主属性.判断_当前目标 != null)
                {
                    float _落点偏移 = 0f;
                    // When the target's 移动_当前方向 is ±1, the first term reduces to minus its
                    // 移动_当前速度. A quarter of its 判断_高度 is then added.
                    _落点偏移 = Data_主属性.判断_当前目标.移动_当前方向 * (Data_主属性.判断_当前目标.移动_当前速度 * 1 * -Data_主属性.判断_当前目标.移动_当前方向) + Data_主属性.判断_当前目标.判断_高度 * 0.25f;
                    _特效落点 = Data_主属性.判断_当前目标.transform.position.x + _落点偏移;

                    _子弹物体.判断_当前目标 = Data_主属性.判断_当前目标;
                }

                // The bullet starts 4 size units above the mushroom's height, and 移动_Y速度 is 25
                // minus that height. For example, height 0 at size 1 gives 4 and 21.
                _子弹物体.判断_高度 = Data_主属性.判断_高度 + 4 * Data_主属性.属性_尺寸;
                _子弹物体.移动_速度倍率 = Random.Range(0.7f, 1f);

                _子弹物体.移动_Y速度 = 25 - _子弹物体.判断_高度 ;
                // Horizontal speed is the x distance to the landing point times a 0.7–1 factor.
                // For example, 10 units at 0.8 gives 8.
                _子弹物体.移动_移动速度 = Mathf.Abs(_子弹物体.transform.position.x - _特效落点) * 1 * _子弹物体.移动_速度倍率;

                _子弹物体.移动_前进方向 = Data_主属性.移动_当前方向;

                _子弹物体.transform.localScale = new Vector3(Data_主属性.移动_当前方向, 1, 1) * Data_主属性.属性_尺寸;

                _子弹物体.碰撞_碰撞箱上位置 = transform.position.x;
                _子弹物体.更新_碰撞箱更新();
                break;
        }
    }


	/// <summary>
	/// Arguments are read from A by position 1–7. Each cast needs the exact boxed type, so a boxed
	/// double or int in a float slot throws InvalidCastException.
	/// </summary>
	public void 事件响应_伤害(object[] A)
    {
		GameObject _发起 = (GameObject)A[1];
		float _伤害 = (float)A[2];
		float _力度 = (float)A[3];
		float _击退 = (float)A[4];
		float _击退方向 = (float)A[5];
		伤害_属性类型 _类型 = (伤害_属性类型)A[6];
		伤害_弹药类型 _弹药 = (伤害_弹药类型)A[7];

		float _防具力度 = 0f;
        // Armor force is added to the threshold only while 抗性_防具_生命值 is above 0.
        if(Data_主属性.抗性_防具_生命值 > 0)
        {
            _防具力度 = Data_主属性.抗性_防具_力度;
        }

		Data_主属性.抗性_累计力度 += _力度;

		// Force above twice the threshold gives "bhit" with 4× knockback, and force above the
		// threshold gives "hit" with 2×. For example, with 抗性_力度 10 and no armor, a total of 15 is
		// a hit and 25 is a bhit. Either result resets the total to 0.
		if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + _防具力度) * 2)
		{
			输出.输出_击退(gameObject, _击退 * 4, _击退方向);

			Data_主属性.动画_播放动画 = "";
			Data_主属性.动画_当前动画 = "bhit";

            // A unit still above its corpse threshold turns to face the hit's source; 更新_状态更新
            // restores its facing later.
            if(Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
				Data_主属性.移动_当前方向 = -_击退方向;
			}

			Data_主属性.抗性_累计力度 = 0;

            // Only the heavy hit wakes a sleeping mushroom.
            Data_主属性.状态_蘑菇睡觉 = false;
		}
		else if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + _防具力度)
		{
			// A light hit never interrupts a bhit clip, and force keeps accumulating while that
			// clip plays.
			if (Data_主属性.动画_当前动画 != "bhit")
            {
				输出.输出_击退(gameObject, _击退 * 2, _击退方向);

				Data_主属性.动画_播放动画 = "";
				Data_主属性.动画_当前动画 = "hit";

                if(Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
					Data_主属性.移动_当前方向 = -_击退方向;
				}
				

				Data_主属性.抗性_累计力度 = 0;
			}
		}


	}
}
