/*
 * Moves a projectile in a straight line each physics step. On trigger entry it either damages a
 * valid enemy in its row, or, on touching a same-camp unit with 特性_点燃豌豆, replaces itself with a
 * copy of 物体_火焰子弹 that inherits its stats. Each damaging hit takes one point of the projectile's
 * health and adds the owner's 经验_经验获取 to its 经验_经验值. Once health is zero, FixedUpdate plays the
 * death animation once, guarded by 状态_命中, and the Spine event DEATH_END destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class BAI_豌豆射手子弹 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;
    [Header("物体")]
    public GameObject 物体_火焰子弹;

    private void Start()
    {
        Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "zd_idle", true);
        // One step at once sets the skeleton offset and sorting before the first frame; this first
        // call only marks the collision box as initialised.
        FixedUpdate();
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;  
    }

    /// <summary>
    /// The skeleton offset is divided by localScale.y because the child's local position is scaled
    /// by the parent: at scale 2 and height 1 the local offset is 0.5, which is 1 in world units.
    /// </summary>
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
            Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "zd_death", false);
            Data_主属性.Data_Ske.AnimationState.TimeScale = 1.0f;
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
            Data_单位主属性 单位判断;
            // Colliders tagged 子弹碰撞 carry no unit data of their own; the unit is read from their
            // parent transform.
            if (collision.tag == "子弹碰撞")
            {
                单位判断 = collision.transform.parent.GetComponent<Data_单位主属性>();
            }
            else
            {
                单位判断 = collision.GetComponent<Data_单位主属性>();
            }
            // Conversion needs a same-camp igniting unit whose health is above its corpse
            // threshold and which is not already stored in 判断_火焰目标. The spawned projectile stores
            // the igniting unit there, so that projectile is not converted again by the same unit.
            if (单位判断 != null)
            {
                // 多功能性
                if (单位判断.特性_点燃豌豆 && 单位判断.判断_阵营 == Data_主属性.判断_阵营 &&
                    单位判断.抗性_生命值 > 单位判断.抗性_生命值_尸体 && Data_主属性.判断_火焰目标 != 单位判断)
                {
                    // 发射火焰豌豆
                    Data_子弹主属性 火焰子弹 = Instantiate(物体_火焰子弹, transform.position, Quaternion.identity).GetComponent<Data_子弹主属性>();
                    // If the spawned object lacks Data_子弹主属性, nothing is copied, but this
                    // projectile is still destroyed below.
                    if (火焰子弹 != null)
                    {
                        // 陷阱战
                        火焰子弹.判断_阵营 = Data_主属性.判断_阵营;
                        火焰子弹.判断_主人 = Data_主属性.判断_主人;
                        // Camp and owner are set first so that 输出_阵营_子弹 receives the final camp.
                        输出.输出_阵营_子弹(火焰子弹,火焰子弹.判断_阵营);
                        // 攻击搜索 兼容
                        火焰子弹.攻击_伤害 = Data_主属性.攻击_伤害;
                        火焰子弹.攻击_击退 = Data_主属性.攻击_击退;
                        火焰子弹.攻击_力度 = Data_主属性.攻击_力度;
                        火焰子弹.攻击_破甲比例 = Data_主属性.攻击_破甲比例;
                        火焰子弹.攻击_防具穿透 = Data_主属性.攻击_防具穿透;
                        // 基本参数
                        火焰子弹.判断_行 = Data_主属性.判断_行;
                        // Remaining health is carried over, so hits left on this projectile stay
                        // available after conversion.
                        火焰子弹.抗性_生命值 = Data_主属性.抗性_生命值;
                        火焰子弹.抗性_生命值_上限 = Data_主属性.抗性_生命值_上限;
                        // 移动
                        火焰子弹.移动_移动方向 = Data_主属性.移动_移动方向;
                        火焰子弹.移动_移动速度 = Data_主属性.移动_移动速度;
                        火焰子弹.移动_前进方向 = Data_主属性.移动_前进方向;
                        火焰子弹.判断_高度 = Data_主属性.判断_高度;
                        火焰子弹.transform.localScale = Data_主属性.transform.localScale;
                        // 碰撞箱
                        火焰子弹.碰撞_碰撞箱上位置 = transform.position.x;
                        火焰子弹.更新_碰撞箱更新();
                        // 目标记录
                        火焰子弹.判断_火焰目标 = 单位判断;
                    }
                    // Return at once: the converting projectile deals no damage itself.
                    Destroy(gameObject);
                    return;
                }
                if (判断_目标判断(单位判断))
                {
                    // 单位生命值操作
                    Data_主属性.抗性_生命值--;
                    // 方向
                    float 方向 = 1;
                    if (Data_主属性.移动_移动方向.x < 0)
                    {
                        方向 = -1;
                    }
                    输出.输出_伤害(单位判断.gameObject, gameObject, Data_主属性.攻击_伤害, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 方向, 伤害_属性类型.物理,
                        伤害_弹药类型.射击, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);
                    // An empty 音效_攻击 list makes this index throw.
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    // The owner gains experience for each damaging hit; without an owner, nothing
                    // is awarded.
                    if (Data_主属性.判断_主人 != null)
                    {
                        Data_主属性.判断_主人.经验_经验值 += Data_主属性.判断_主人.经验_经验获取;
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
        // Unlike the filter in BAI_西瓜投手子弹_旧, only 地面 and 低空 units pass; 低矮 units are ignored.
        return true;
    }

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    private void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        // The Spine event string DEATH_END from the death animation removes the object.
        if (E.String == "DEATH_END")
        {
            Destroy(gameObject);
        }
    }
}
