/*
 * Runs a straight-flying projectile drawn with a Spine skeleton that deals cold damage and freezes
 * what it hits. Each physics tick it places and sorts the skeleton, updates the collision box and
 * moves the root while 抗性_生命值 remains. On contact it first checks whether it has touched a
 * friendly unit with 特性_点燃豌豆, and if so it turns into a fire projectile. Otherwise it damages an
 * enemy, grants the owner experience and applies freezing according to the target's armor. The
 * death animation starts once, and DEATH_END destroys the object.
 */
using Spine;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
public class BAI_寒冰豌豆子弹 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    /// <summary>
    /// A freeze sound is drawn from this list only when the target was not already frozen.
    /// </summary>
    public List<AudioClip> 音效_冰冻 = new List<AudioClip>();

    [Header("状态")]
    public bool 状态_脆弱;

    [Header("物体")]
    public GameObject 物体_火焰子弹;
    private void Start()
    {
        Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "zd_idle", true);
        FixedUpdate();
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
    }

    private void FixedUpdate()
    {
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);
        Data_主属性.Data_Ske.GetComponent<MeshRenderer>().sortingOrder = (int)(transform.position.y * -100) + 100;

        Data_主属性.更新_碰撞箱更新();

        // The very first update, which Start triggers, keeps whatever 碰撞_碰撞箱上位置 the creator
        // assigned. Every later tick records the pre-move x.
        if (!Data_主属性.碰撞_初始化)
        {
            Data_主属性.碰撞_初始化 = true;
        }
        else
        {
            Data_主属性.碰撞_碰撞箱上位置 = transform.position.x;
        }

        if (Data_主属性.抗性_生命值 > 0)
        {
            transform.Translate(Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.Self);
        }
        if (Data_主属性.抗性_生命值 <= 0)
        {
            if (!Data_主属性.状态_命中)
            {
                Data_主属性.状态_命中 = true;
                Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "zd_death", false);
                Data_主属性.Data_Ske.AnimationState.TimeScale = 1;
            }
        }
    }
    private void Update()
    {
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data_主属性.抗性_生命值 > 0)
        {
            Data_单位主属性 data;
            // A collider tagged "子弹碰撞" is a child hit box, so the unit data is read from its
            // parent.
            if (collision.tag == "子弹碰撞")
            {
                data = collision.transform.parent.GetComponent<Data_单位主属性>();
            }
            else
            {
                data = collision.GetComponent<Data_单位主属性>();
            }
            if (data != null)
            {
                // Conversion needs an ally with 特性_点燃豌豆, whose health is above its corpse
                // threshold, and which is not the unit that produced this projectile. This test
                // runs before any enemy check.
                if (data.特性_点燃豌豆 && data.判断_阵营 == Data_主属性.判断_阵营 && data.抗性_生命值 > data.抗性_生命值_尸体
                    && Data_主属性.判断_火焰目标 != data)
                {
                    // The replacement starts at this position and copies camp, owner, damage, row,
                    // remaining hits, movement, height and scale.
                    var 火焰子弹物体 = Instantiate(物体_火焰子弹, transform.position, Quaternion.identity);
                    var 创建_子弹 = 火焰子弹物体.GetComponent<Data_子弹主属性>();
                    if (创建_子弹 != null)
                    {
                        创建_子弹.判断_阵营 = Data_主属性.判断_阵营;
                        创建_子弹.判断_主人 = Data_主属性.判断_主人;
                        输出.输出_阵营_子弹(创建_子弹, 创建_子弹.判断_阵营);
                        创建_子弹.攻击_伤害 = Data_主属性.攻击_伤害;
                        创建_子弹.攻击_击退 = Data_主属性.攻击_击退;
                        创建_子弹.攻击_力度 = Data_主属性.攻击_力度;
                        创建_子弹.攻击_破甲比例 = Data_主属性.攻击_破甲比例;
                        创建_子弹.攻击_防具穿透 = Data_主属性.攻击_防具穿透;
                        创建_子弹.判断_行 = Data_主属性.判断_行;
                        // Remaining hits carry over, so a converted projectile has exactly as many
                        // hits left as the snow pea did.
                        创建_子弹.抗性_生命值 = Data_主属性.抗性_生命值;
                        创建_子弹.抗性_生命值_上限 = Data_主属性.抗性_生命值_上限;
                        创建_子弹.移动_移动方向 = Data_主属性.移动_移动方向;
                        创建_子弹.移动_移动速度 = Data_主属性.移动_移动速度;
                        创建_子弹.移动_前进方向 = Data_主属性.移动_前进方向;
                        创建_子弹.判断_高度 = Data_主属性.判断_高度;
                        创建_子弹.transform.localScale = Data_主属性.transform.localScale;
                        // Seeding the box position with the current x and updating at once makes
                        // the new box start where this one is.
                        创建_子弹.碰撞_碰撞箱上位置 = transform.position.x;
                        创建_子弹.更新_碰撞箱更新();
                        // Recording the igniting unit on the new projectile lets it recognise that
                        // unit by 判断_火焰目标.
                        创建_子弹.判断_火焰目标 = data;
                    }
                    // The snow pea is destroyed even if the spawned object lacks Data_子弹主属性, so no
                    // replacement carries on.
                    Destroy(gameObject);
                    return;
                }
                if (判断_目标判断(data))
                {
                    Data_主属性.抗性_生命值 -= 1;
                    float 击退方向 = 1f;
                    if (Data_主属性.移动_移动方向.x < 0)
                    {
                        击退方向 = -1;
                    }
                    输出.输出_伤害(data.gameObject, gameObject, Data_主属性.攻击_伤害, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 击退方向, 伤害_属性类型.寒冰, 伤害_弹药类型.射击, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    if (Data_主属性.判断_主人 != null)
                    {
                        // Each successful hit adds the owner's 经验_经验获取 to its 经验_经验值, when an
                        // owner is set.
                        Data_主属性.判断_主人.经验_经验值 += Data_主属性.判断_主人.经验_经验获取;
                    }
                    bool 判断前伞;
                    判断前伞 = false;
                    // 判断前伞 is true only for live front armor that is not head armor, with the
                    // projectile's travel sign matching the unit's 移动_当前方向. For example, both
                    // positive, or the unit at 0 or below with the projectile moving left.
                    if (data.抗性_防具_生命值 > 0 && data.抗性_防具_前端保护 && !data.抗性_防具_头部保护)
                    {
                        if (data.移动_当前方向 > 0f)
                        {
                            if (击退方向 > 0f)
                            {
                                判断前伞 = true;
                            }
                        }
                        else
                        {
                            if (击退方向 < 0f)
                            {
                                判断前伞 = true;
                            }
                        }
                    }
                    if (!data.抗性_状态_免疫冰冻)
                    {
                        // When the target's live armor resists freezing, the 10-second freeze and
                        // the fragile status apply only if 判断前伞 holds. Otherwise the target is
                        // frozen directly.
                        if (data.抗性_防具_生命值 > 0 && data.抗性_防具状态_免疫冰冻)
                        {
                            if (判断前伞)
                            {
                                if (data.状态_冰冻 <= 0f)
                                {
                                    输出.输出_音效(音效_冰冻[Random.Range(0, 音效_冰冻.Count)]);
                                }
                                输出.输出_状态(data, "冰冻", 10f);
                                if (状态_脆弱)
                                {
                                    输出.输出_状态(data, "脆弱", 10f);
                                    return;
                                }
                            }
                        }
                        else
                        {
                            if (data.状态_冰冻 <= 0f)
                            {
                                输出.输出_音效(音效_冰冻[Random.Range(0, 音效_冰冻.Count)]);
                            }
                            输出.输出_状态(data, "冰冻", 10f);
                            if (状态_脆弱)
                            {
                                输出.输出_状态(data, "寒冰豌豆_脆弱冰冻", 10f);
                            }
                        }
                    }
                }
            }
        }
    }

    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= 0)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_远程 || data.无法检测_子弹)
        {
            return false;
        }
        // Only ground and low-air units qualify here; low and flying units are passed over.
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        return true;
    }

    private void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        if (E.String == "DEATH_END")
        {
            Destroy(gameObject);
        }
    }
}
