/*
 * Moves a projectile in a straight line and, on trigger entry with a valid enemy in its row, deals
 * a physical hit plus an equal fire hit. It then marks that target for ash death, credits the
 * owner with experience, and burns up to 12 other nearby units in the same row. Each hit takes one
 * point of health. Once health is zero, FixedUpdate plays the death animation once and switches
 * the two lights, and the Spine event DEATH_END destroys the object. All per-projectile state
 * lives in Data_主属性.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class BAI_豌豆射手火焰子弹 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;
    /// <summary>
    /// Optional lights: on death the first is set to 0 and the second to 1; either may be left
    /// null.
    /// </summary>
    public Data_灯光主属性 Data_Light;
    public Data_灯光主属性 Data_Light2;
    [Header("属性")]
    public Data_单位主属性 属性_火焰目标;

    private void Start()
    {
        Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "hzd_idle", true);
        // One immediate step places the skeleton and marks the collision box as initialised, so a
        // 碰撞_碰撞箱上位置 value set before Start survives the first update.
        FixedUpdate();
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;  
    }

    void FixedUpdate()
    {
        // 渲染确认
        Data_主属性.Data_Ske.gameObject.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);
        // 渲染排序
        Data_主属性.Data_Ske.gameObject.GetComponent<MeshRenderer>().sortingOrder = (int)(transform.position.y * -100) + 100;
        // 碰撞箱更新
        Data_主属性.更新_碰撞箱更新();
        // 碰撞箱初始化
        if (!Data_主属性.碰撞_初始化)
        {
            Data_主属性.碰撞_初始化 = true;
        }
        else
        {
            Data_主属性.碰撞_碰撞箱上位置 = transform.position.x;
        }
        // 判断范围
        if (Data_主属性.抗性_生命值 > 0)
        {
            // 移动
            transform.Translate(Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }
        // 死亡
        if (Data_主属性.抗性_生命值 <= 0 && !Data_主属性.状态_命中)
        {
            // 物理多功能性
            Data_主属性.状态_命中 = true;
            // 死亡动画
            Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "hzd_death", false);
            Data_主属性.Data_Ske.AnimationState.TimeScale = 1.0f;
            if (Data_Light != null)
            {
                Data_Light.光照 = 0;
            }
            if (Data_Light2 != null)
            {
                Data_Light2.光照 = 1;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // 碰撞检测
        if (Data_主属性.抗性_生命值 > 0)
        {    // 只对单位检测
            // Unlike BAI_豌豆射手子弹, tagged hitbox colliders are not resolved to their parent; only
            // colliders that carry Data_单位主属性 themselves count.
            Data_单位主属性 单位判断; 单位判断 = collision.GetComponent<Data_单位主属性>();
            if (单位判断 != null)
            {
                // 判定
                if (判断_目标判断(单位判断))
                {
                    // 单位生命值操作
                    Data_主属性.抗性_生命值--;
                    // 击退方向
                    float 击退方向; 击退方向 = 1;
                    if (Data_主属性.移动_移动方向.x < 0)
                    {
                        击退方向 = -1;
                    }
                    // Two damage calls: first a physical shot with full force and knockback, then
                    // fire damage of the same amount with zero force and knockback. For example,
                    // 攻击_伤害 20 deals 20 physical and 20 fire.
                    输出.输出_伤害(单位判断.gameObject, gameObject, Data_主属性.攻击_伤害, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 击退方向, 伤害_属性类型.物理,
                        伤害_弹药类型.射击, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);

                    输出.输出_伤害(单位判断.gameObject, gameObject, Data_主属性.攻击_伤害, 0, 0, 击退方向, 伤害_属性类型.火焰, 伤害_弹药类型.技能,
                        Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);

                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

                    // 死亡灰烬
                    单位判断.抗性_灰烬死亡 = true;

                    // The owner gains experience once per direct hit, not per splashed unit.
                    if (Data_主属性.判断_主人 != null)
                    {
                        Data_主属性.判断_主人.经验_经验值 += Data_主属性.判断_主人.经验_经验获取;
                    }

                    // 范围攻击
                    Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
                    List<Data_单位主属性> 单位集合;
                    单位集合 = new List<Data_单位主属性>();
                    // Splash candidates come only from this projectile's own row.
                    if (管理器.单位集_获取(Data_主属性.判断_行) != null)
                    {
                        单位集合.AddRange(管理器.单位集_获取(Data_主属性.判断_行));
                    }
                    // 循环计数 counts splashed units, and the limit is checked before damage is dealt.
                    // So at most 12 units besides the direct target are burned, each for half of
                    // 攻击_伤害 as fire with no force, and each is marked for ash death.
                    int 循环计数; 循环计数 = 0;
                    for (int 循环1 = 0; 循环1 < 单位集合.Count; 循环1++)
                    {
                        if (单位集合[循环1] != null)
                        {
                            // The direct target is excluded here explicitly, because 判断_目标判断_范围
                            // has no record of it.
                            if (判断_目标判断_范围(单位集合[循环1]) && 单位集合[循环1] != 单位判断)
                            {
                                // 力度判断
                                float 力度波动 = Random.Range(0.75f, 1.25f);
                                if (循环计数 >= 12)
                                {
                                    break;
                                }
                                输出.输出_伤害(单位集合[循环1].gameObject, gameObject, Data_主属性.攻击_伤害 * 0.5f, 0, 0, 击退方向, 伤害_属性类型.火焰, 伤害_弹药类型.技能,
                                Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);
                                // 死亡灰烬
                                单位集合[循环1].抗性_灰烬死亡 = true;
                                循环计数++;
                            }
                        }
                    }
                }
            }
        }
    }
    // 判断_目标
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // 生存
        if (!(data.抗性_生命值 > 0))
        {
            return false;
        }
        // 阵营
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        // 特性_隐身
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_远程 || data.无法检测_子弹)
        {
            return false;
        }
        // 类型
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }
        // 行
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The splash filter also accepts 低矮 units, which the direct-hit filter rejects. It requires x
    /// distance minus 判断_碰撞范围 × 属性_尺寸 to be under 1.25; for example, distance 1.6 with range 0.5
    /// and size 1 gives 1.1, so the unit is kept.
    /// </summary>
    private bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        // 生存
        if (!(data.抗性_生命值 > 0))
        {
            return false;
        }
        // 阵营
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        // 特性_隐身
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_远程 || data.无法检测_子弹)
        {
            return false;
        }
        // 类型
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
        {
            return false;
        }
        // 范围
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 >= 1.25f)
        {
            return false;
        }
        // 判断
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        return true;
    }

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    private void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        // The DEATH_END event from the death animation removes the object.
        if (E.String == "DEATH_END")
        {
            Destroy(gameObject);
        }
    }
}
