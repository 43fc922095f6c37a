/*
 * Moves a straight Spine shot each physics step while alive, and on trigger contact hits one valid
 * unit, flings it, then runs a splash over the rest of the row. Each direct hit spends one point
 * of 抗性_生命值, so a shot with more points explodes once per hit. At zero the shot stops and plays
 * its death animation once with a random spin, and is destroyed when that animation sends
 * DEATH_END.
 */
using Spine;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Straight explosive shot: deals full damage and knockback to the unit it hits, then a splash of a
/// quarter of the force and knockback, without damage, to nearby lane units.
/// </summary>
public class BAI_竹筒炮手子弹 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    // Start is called before the first frame update
    void Start()
    {
        Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "zd_idle", true);

        FixedUpdate();

        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
    }

    void FixedUpdate()
    {
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / this.transform.localScale.y);
        Data_主属性.Data_Ske.GetComponent<MeshRenderer>().sortingOrder = (int)(this.transform.position.y * -100) + 100;

        Data_主属性.更新_碰撞箱更新();

        // The call made from Start only sets 碰撞_初始化, so 碰撞_碰撞箱上位置 is first written on the next
        // physics step.
        if (Data_主属性.碰撞_初始化 == false)
        {
            Data_主属性.碰撞_初始化 = true;
        }
        else
        {
            Data_主属性.碰撞_碰撞箱上位置 = this.transform.position.x;
        }

        // There is no height arc here: 判断_高度 only offsets the skeleton, and the shot flies level.
        if (Data_主属性.抗性_生命值 > 0)
        {
            this.transform.Translate(Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);
        }
        if (Data_主属性.抗性_生命值 <= 0 && Data_主属性.状态_命中 == false)
        {
            Data_主属性.状态_命中 = true;

            Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "zd_death", false);
            Data_主属性.Data_Ske.AnimationState.TimeScale = 1f;
            // Applied once, since 状态_命中 is set just before.
            Data_主属性.Data_Ske.transform.Rotate(new Vector3(0, 0, 1) * UnityEngine.Random.Range(0, 360f));
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data_主属性.抗性_生命值 > 0)
        {
            Data_单位主属性 data = collision.GetComponent<Data_单位主属性>();
            if (data != null)
            {
                if (判断_目标判断(data))
                {
                    Data_主属性.抗性_生命值 -= 1;

                    float 攻击左右 = 1;
                    if (Data_主属性.移动_移动方向.x < 0)
                    {
                        攻击左右 = -1;
                    }

                    输出.输出_伤害(data.gameObject, this.gameObject, Data_主属性.攻击_伤害, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 攻击左右, 伤害_属性类型.物理, 伤害_弹药类型.爆炸, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);

                    输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);

                    // Fling values on the struck unit: 8 times the x direction and 3 upward, so a
                    // shot with direction x of -1 gives (-8, 3).
                    data.部件_击飞X = Data_主属性.移动_移动方向.x * 8;
                    data.部件_击飞Y = 3;

                    {
                        Manager_游戏管理器 管理_当前 = Manager_游戏管理器.GetManager;

                        // Elements are copied into a local list, so the loop works on the row as
                        // it stood at impact.
                        List<Data_单位主属性> 单位全部 = new List<Data_单位主属性>();

                        if (管理_当前.单位集_获取(Data_主属性.判断_行) != null)
                        {
                            单位全部.AddRange(管理_当前.单位集_获取(Data_主属性.判断_行));
                        }

                        for (int i = 0; i < 单位全部.Count; i++)
                        {
                            if (单位全部[i] != null)
                            {
                                // The struck unit is skipped because it already took the full hit.
                                // Distance is measured from the shot's position at impact.
                                if (判断_目标判断_范围(单位全部[i]) && 单位全部[i] != data)
                                {
                                    攻击左右 = 1;
                                    if (Data_主属性.移动_移动方向.x < 0)
                                    {
                                        攻击左右 = -1;
                                    }

                                    float 伤害倍率 = UnityEngine.Random.Range(0.75f, 1.25f);

                                    输出.输出_伤害(单位全部[i].gameObject, this.gameObject, 0, Data_主属性.攻击_力度 * 0.25f, Data_主属性.攻击_击退 * 0.25f, 攻击左右, 伤害_属性类型.物理, 伤害_弹药类型.爆炸, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 > 0)
        {
            if (Data_主属性.判断_阵营 != data.判断_阵营)
            {
                if (data.无法检测_真实 == false && data.无法检测_隐形 == false && data.无法检测_远程 == false && data.无法检测_子弹 == false)
                {
                    // Direct hits take only 地面 or 低空 units, so a 低矮 unit can be reached only by
                    // the splash filter below.
                    if (data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空)
                    {
                        if (data.判断_行 == Data_主属性.判断_行)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    private bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        if (data.抗性_生命值 > 0)
        {
            if (Data_主属性.判断_阵营 != data.判断_阵营)
            {
                if (data.无法检测_真实 == false && data.无法检测_隐形 == false && data.无法检测_远程 == false && data.无法检测_子弹 == false)
                {
                    if (data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空 || data.判断_碰撞类型 == 单位_碰撞类型.低矮)
                    {
                        // The unit's edge must be within 1.25: a distance of 1.5 with 判断_碰撞范围 0.4
                        // and 尺寸 1 gives 1.1 and passes.
                        if (Mathf.Abs(this.transform.position.x - data.transform.position.x) - (data.判断_碰撞范围 * data.属性_尺寸) < 1.25f)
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
