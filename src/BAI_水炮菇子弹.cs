/*
 * Drives a lobbed projectile. Each physics step it raises its Spine skeleton by its current
 * height, pulls that height down with gravity, and drifts along its direction. When the height
 * drops below zero, 抗性_生命值 is zeroed, which sends FixedUpdate into a one-time impact branch
 * guarded by 状态_命中. That branch hits every valid unit near the landing point in the same row. The
 * Spine event handler registered in Start destroys the object once the death animation sends
 * DEATH_END.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class BAI_水炮菇子弹 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;

    [Header("判断")]
    public bool 判断_落地 = false;

    [Header("物体")]
    public GameObject 物体_Buff;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();


    // Start is called before the first frame update
    void Start()
    {
        Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "zd_idle", true);

        // Runs one step right away so the skeleton offset and sorting order are already set when
        // the first frame draws.
        FixedUpdate();

        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
    }

    void FixedUpdate()
    {
        // Dividing by the root's y scale makes the skeleton's world offset equal 判断_高度: height 2
        // under scale 0.5 gives local y 4, which is 2 in world units.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / this.transform.localScale.y);
        // Objects lower on screen sort in front: y = 1.5 gives -150 + 100 = -50, and y = -1 gives
        // 200. The int cast truncates toward zero.
        Data_主属性.Data_Ske.GetComponent<MeshRenderer>().sortingOrder = (int)(this.transform.position.y * -100) + 100;

        if (Data_主属性.抗性_生命值 > 0)
        {
            Data_主属性.Data_Ske.transform.up = (Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 + new Vector2(0f, Data_主属性.移动_Y速度)).normalized;
            Data_主属性.判断_高度 += Data_主属性.移动_Y速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_速度倍率;
            // Height moves by the old Y速度 first, then gravity of 50 per second is applied. With
            // Y速度 10, deltaTime 0.02 and both multipliers at 1, height rises 0.2 and Y速度 drops to
            // 9.
            Data_主属性.移动_Y速度 -= 50 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_速度倍率;
            if (Data_主属性.判断_高度 < 0)
            {
                Data_主属性.判断_高度 = 0;
                // Reaching the ground is signalled only by zeroing 抗性_生命值, which sends this same
                // call into the impact branch below.
                Data_主属性.抗性_生命值 = 0;
            }
        }

        Data_主属性.更新_碰撞箱更新();

        Data_主属性.碰撞_碰撞箱上位置 = this.transform.position.x;

        if (Data_主属性.抗性_生命值 > 0)
        {
            this.transform.Translate(Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);
        }
        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;

                // Switching the collider off and on makes Unity drop and re-detect its current
                // overlaps, so trigger contacts start afresh once the stored target is cleared.
                this.transform.GetComponent<Collider2D>().enabled = false;
                this.transform.GetComponent<Collider2D>().enabled = true;
            }
        }

        if (Data_主属性.抗性_生命值 <= 0 && Data_主属性.状态_命中 == false)
        {
            Data_主属性.状态_命中 = true;

            // 音效_攻击 must hold at least one clip. The integer Range excludes its upper bound, so
            // each clip is equally likely.
            输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);

            Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "zd_death", false);
            Data_主属性.Data_Ske.AnimationState.TimeScale = 1f;
            Data_主属性.Data_Ske.transform.transform.up = Vector3.zero;

            Manager_游戏管理器 管理_当前 = Manager_游戏管理器.GetManager;

            List<Data_单位主属性> 单位全部 = new List<Data_单位主属性>();

            if (管理_当前.单位集_获取(Data_主属性.判断_行) != null)
            {
                单位全部.AddRange(管理_当前.单位集_获取(Data_主属性.判断_行));
            }

            bool 冰冻判断 = false;

            // If any unit anywhere in the row is 冰冻, even one out of reach, every unit hit below
            // also receives 冰冻.
            for (int i = 0; i < 单位全部.Count; i++)
            {
                if (单位全部[i] != null)
                {
                    if (单位全部[i].状态_冰冻 > 0)
                    {
                        冰冻判断 = true;

                        break;
                    }
                }
            }

            int 伤害计数 = 0;

            for (int i = 0; i < 单位全部.Count; i++)
            {
                if (单位全部[i] != null)
                {
                    if (判断_目标判断(单位全部[i]))
                    {
                        float 攻击左右 = 1;
                        if (Data_主属性.移动_移动方向.x < 0)
                        {
                            攻击左右 = -1;
                        }

                        float 伤害倍率 = UnityEngine.Random.Range(0.75f, 1.25f);
                        float 衰减倍率 = 1f;
                        // Only the first 12 units hit take damage. From the 13th on, damage is
                        // multiplied by 0, while force, knockback and statuses still apply.
                        if (伤害计数 >= 12)
                        {
                            衰减倍率 = 0;
                        }

                        输出.输出_伤害(单位全部[i].gameObject, this.gameObject, Data_主属性.攻击_伤害 * 衰减倍率, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 攻击左右, 伤害_属性类型.水流, 伤害_弹药类型.投掷, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);

                        伤害计数++;

                        // This check runs before 输出_状态 below, so the effect object is spawned only
                        // for a unit not yet 潮湿. Units that are already wet just get the status
                        // call again.
                        if (单位全部[i].状态_潮湿 <= 0)
                        {
                            GameObject 潮湿效果_1 = Instantiate(物体_Buff, 单位全部[i].transform.position, Quaternion.identity);

                            潮湿效果_1.GetComponent<Buff_水炮菇潮湿效果>().Data_主属性 = 单位全部[i];
                        }
                        输出.输出_状态(单位全部[i], "潮湿", 10);

                        if (冰冻判断 == true)
                        {
                            输出.输出_状态(单位全部[i], "冰冻", 10);
                        }
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Accepts a unit that is alive, on another 阵营, has none of the four 无法检测 flags, is 地面, 低空 or
    /// 低矮, and is in this row. Its edge must also lie within 1.5 horizontally: a distance of 1.9
    /// with 判断_碰撞范围 0.5 and 尺寸 1 gives 1.4 and passes, while a distance of 2 gives 1.5 and fails.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 > 0)
        {
            if (Data_主属性.判断_阵营 != data.判断_阵营)
            {
                if (data.无法检测_真实 == false && data.无法检测_隐形 == false && data.无法检测_远程 == false && data.无法检测_子弹 == false)
                {
                    if (data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空 || data.判断_碰撞类型 == 单位_碰撞类型.低矮)
                    {
                        if (Mathf.Abs(this.transform.position.x - data.transform.position.x) - (data.判断_碰撞范围 * data.属性_尺寸) < 1.5f)
                        {
                            if (data.判断_行 == Data_主属性.判断_行)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    private void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        // Matches on the Spine event's String payload, not its name.
        if (E.String == "DEATH_END")
        {
            Destroy(this.gameObject);
        }
    }
}
