/*
 * Moves a projectile that spins, slides along its movement vector and keeps a separate height that
 * rises and then falls under a constant downward acceleration. A trigger hit on a valid unit in
 * its row deals full damage, may stun small units, and records that unit. When health reaches
 * zero, FixedUpdate plays the death animation and splashes reduced damage on nearby units in this
 * row and the two neighbouring rows. Health reaches zero either from hits or from touching the
 * ground after landing. Every step reads and writes the shared Data_主属性 record, and the object is
 * removed when the animation emits its DEATH event.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class BAI_西瓜投手子弹_旧 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;
    [Header("判断")]
    public bool 判断_落地;
    /// <summary>
    /// Unit struck directly by OnTriggerEnter2D; 判断_目标判断_范围 excludes it so the splash does not hit
    /// it a second time.
    /// </summary>
    public Data_单位主属性 判断_击中目标;

    private void Start()
    {
        Data_主属性.Data_Arm.animation.Play("zd_stand", -1);
        // Runs one physics step at once so the sprite offset, sorting order and collision box are
        // set before the first rendered frame.
        FixedUpdate();
        // The DEATH frame event raised during the death animation is what destroys the object,
        // through 响应_事件响应.
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
    }

    void FixedUpdate()
    {
        // 渲染确认
        Data_主属性.Data_Arm.gameObject.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        // 渲染排序
        Data_主属性.Data_Arm.gameObject.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 100;
        // 判断范围
        if (Data_主属性.抗性_生命值 > 0)
        {
            // 图片旋转
            Data_主属性.Data_Arm.gameObject.transform.Rotate(new Vector3(0, 0, 1) * -600 * (Mathf.Sign(Data_主属性.移动_移动方向.x)) * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
            // 移动
            transform.Translate(Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
            // 高度调整
            Data_主属性.判断_高度 += Data_主属性.移动_Y速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_速度倍率;
            // Constant deceleration of 50 per second, scaled like the movement: at game speed 1,
            // multiplier 1 and a 0.02 s step, the Y speed drops by 1 each step, so the arc peaks
            // and comes back down.
            Data_主属性.移动_Y速度 -= 50 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_速度倍率;
            // Height is clamped at 0. The projectile dies here only if it had already landed; on
            // the first dip below 0 the landing check below latches 判断_落地, and the next dip kills
            // it.
            if (Data_主属性.判断_高度 < 0)
            {
                Data_主属性.判断_高度 = 0;
                if (判断_落地)
                {
                    Data_主属性.抗性_生命值 = 0;
                }
            }
            if (!判断_落地 && Data_主属性.判断_高度 <= 1)
            {
                判断_落地 = true;
                // Turning the collider off and on makes the physics engine report current overlaps
                // as fresh trigger entries, so units already inside the collider get a new chance
                // to be hit.
                transform.GetComponent<Collider2D>().enabled = false;
                transform.GetComponent<Collider2D>().enabled = true;
            }
        }
        // 碰撞箱更新
        Data_主属性.更新_碰撞箱更新();
        Data_主属性.碰撞_碰撞箱上位置 = transform.position.x;
        // 目标
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            // The stored target died, changed camp, hid or left the row; clear it and re-toggle
            // the collider so overlapping units are reported again.
            Data_主属性.判断_当前目标 = null;
            transform.GetComponent<Collider2D>().enabled = false;
            transform.GetComponent<Collider2D>().enabled = true;
        }
        // 死亡
        if (Data_主属性.抗性_生命值 <= 0 && !Data_主属性.状态_命中)
        {
            // 音效_攻击 must hold at least one clip: Random.Range(0, 0) returns 0, and indexing an
            // empty list throws.
            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
            // 物理多功能性
            Data_主属性.状态_命中 = true;
            // 死亡动画
            Data_主属性.Data_Arm.animation.Play("zd_death", -1);
            Data_主属性.Data_Arm.animation.timeScale = 1.0f;
            // 随机旋转
            Data_主属性.Data_Arm.transform.Rotate(new Vector3(0, 0, 1) * Random.Range(0f, 360f));
            // 判断范围
            Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
            // Candidates come from row 判断_行 and rows 判断_行 + 1 and − 1; rows for which 单位集_获取
            // returns null are skipped.
            List<Data_单位主属性> 单位集合;
            单位集合 = new List<Data_单位主属性>();
            if (管理器.单位集_获取(Data_主属性.判断_行) != null)
            {
                单位集合.AddRange(管理器.单位集_获取(Data_主属性.判断_行));
            }
            if (管理器.单位集_获取(Data_主属性.判断_行 + 1) != null)
            {
                单位集合.AddRange(管理器.单位集_获取(Data_主属性.判断_行 + 1));
            }
            if (管理器.单位集_获取(Data_主属性.判断_行 - 1) != null)
            {
                单位集合.AddRange(管理器.单位集_获取(Data_主属性.判断_行 - 1));
            }
            // 循环计数 counts only units that pass the range check, so the damage share falls off by
            // order in the combined list, not by distance.
            int 循环计数; 循环计数 = 0;
            for (int 循环1 = 0; 循环1 < 单位集合.Count; 循环1++)
            {
                if (单位集合[循环1] != null)
                {
                    if (判断_目标判断_范围(单位集合[循环1]))
                    {
                        循环计数++;
                        // 力度波动
                        float 力度波动 = Random.Range(0.75f, 1.25f);
                        // 根据单位数目分配能量
                        if (循环计数 >= 6)
                        {
                            if (循环计数 >= 12)
                            {
                                // The raw x component of the movement vector is passed as the
                                // direction here, not the ±1 used in OnTriggerEnter2D.
                                输出.输出_伤害(单位集合[循环1].gameObject, gameObject, Data_主属性.攻击_伤害 * 0.1f, Data_主属性.攻击_力度 * 力度波动 * 0.5f, Data_主属性.攻击_击退 * 力度波动 * 0.5f,
                                Data_主属性.移动_移动方向.x, 伤害_属性类型.物理, 伤害_弹药类型.投掷, Data_主属性.攻击_破甲比例 * 0.5f, Data_主属性.攻击_防具穿透);
                            }
                            else
                            {
                                输出.输出_伤害(单位集合[循环1].gameObject, gameObject, Data_主属性.攻击_伤害 * 0.2f, Data_主属性.攻击_力度 * 力度波动 * 0.5f, Data_主属性.攻击_击退 * 力度波动 * 0.5f,
                                Data_主属性.移动_移动方向.x, 伤害_属性类型.物理, 伤害_弹药类型.投掷, Data_主属性.攻击_破甲比例 * 0.5f, Data_主属性.攻击_防具穿透);
                            }
                        }
                        else
                        {
                            输出.输出_伤害(单位集合[循环1].gameObject, gameObject, Data_主属性.攻击_伤害 * 0.4f, Data_主属性.攻击_力度 * 力度波动 * 0.5f, Data_主属性.攻击_击退 * 力度波动 * 0.5f,
                                Data_主属性.移动_移动方向.x, 伤害_属性类型.物理, 伤害_弹药类型.投掷, Data_主属性.攻击_破甲比例 * 0.5f, Data_主属性.攻击_防具穿透);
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
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // 碰撞检测
        if (Data_主属性.抗性_生命值 > 0)
        {    // 只对单位检测
            Data_单位主属性 单位判断; 单位判断 = collision.GetComponent<Data_单位主属性>();
            // A hit counts only if the heights overlap within 0.5. For example, a unit at height 0
            // with 身高 2 is hit while the projectile is between heights −0.5 and 2.5.
            if (单位判断 != null)
            {
                // 阵营判断_高度
                if (Data_主属性.判断_高度 + 0.5f >= 单位判断.判断_高度 && Data_主属性.判断_高度 - 0.5f <= 单位判断.判断_高度 + 单位判断.判断_身高)
                {
                    // 阵营判断_范围
                    if (判断_目标判断(单位判断))
                    {
                        // 目标
                        Data_主属性.判断_当前目标 = 单位判断;
                        判断_击中目标 = 单位判断;
                        // 单位生命值操作
                        Data_主属性.抗性_生命值--;
                        // 方向
                        float 方向; 方向 = 1;
                        if (Data_主属性.移动_移动方向.x < 0)
                        {
                            方向 = -1;
                        }
                        输出.输出_伤害(单位判断.gameObject, gameObject, Data_主属性.攻击_伤害, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 方向, 伤害_属性类型.物理,
                        伤害_弹药类型.投掷, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);
                        // Stun is possible only for units with 体型 of 2 or less whose head is
                        // unprotected or whose armour is broken.
                        if (单位判断.判断_体型 <= 2)
                        {
                            // 机率晕厥
                            if (!单位判断.抗性_防具_头部保护 || 单位判断.抗性_防具_生命值 <= 0)
                            {
                                // The chance in percent is 50 / 体型: 体型 1 gives 50 and 体型 2 gives
                                // 25. The stun is passed to 输出_状态 with the value 4.
                                if (Random.Range(0f, 100f) <= 50 / 单位判断.判断_体型)
                                {
                                    输出.输出_状态(单位判断, "晕厥", 4);
                                }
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
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
        {
            return false;
        }
        // 行
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        // A direct-hit target must be alive, in another camp, free of all four 无法检测 flags, of
        // collision type 地面, 低空 or 低矮, and in the same row.
        return true;
    }

    /// <summary>
    /// Splash filter: the same life, camp, visibility and type checks as 判断_目标判断. It also excludes
    /// 判断_击中目标, limits reach to 2 beyond the unit's scaled collision range, and allows a row
    /// difference of at most 1.
    /// </summary>
    private bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        // 生存
        if (!(data.抗性_生命值 > 0))
        {
            return false;
        }
        // 阵营
        if (Data_主属性.判断_阵营 == data.判断_阵营 || data == 判断_击中目标)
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
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 > 2)
        {
            // Example: a projectile at x 5 and a unit at x 7.5 with 判断_碰撞范围 0.4 and 属性_尺寸 1 give
            // 2.5 − 0.4 = 2.1, which is over 2, so the unit is excluded; at x 7.3 the result is
            // 1.9 and the unit is kept.
            return false;
        }
        if (Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1)
        {
            return false;
        }
        return true;
    }

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    /// <summary>
    /// Listener for DragonBones frame events; an event named DEATH removes the projectile.
    /// </summary>
    private void 响应_事件响应(string type, DragonBones.EventObject obj)
    {
        if (obj.name == "DEATH")
        {
            Destroy(gameObject);
        }
    }
}
