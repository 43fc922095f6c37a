/*
 * Simulates a lobbed projectile drawn by a Spine skeleton: FixedUpdate lifts and drops a separate
 * height value under constant gravity while moving the body horizontally, and a trigger overlap at
 * a matching height deals full damage to a unit in the same row. Landing sets health to 0 and each
 * direct hit takes one; at 0 the death block plays a sound and splashes reduced damage over nearby
 * units, choosing flying or ground victims by what was struck. A DEATH_END Spine event destroys
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;

public class BAI_西瓜投手子弹 : MonoBehaviour
{
    [Header("组件")]
    //公共属性
    public Data_子弹主属性 Data_主属性;

    [Header("判断")]
    //进入状态
    public bool 判断_落地;

    /// <summary>
    /// Unit last struck directly; it decides whether the splash hits flying or ground units and is
    /// itself left out of the splash. Separate from the target held in the bullet data.
    /// </summary>
    public Data_单位主属性 判断_当前目标;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    private void Start()
    {
        Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "zd_idle", true);
        // One immediate step positions and sorts the skeleton before the first physics tick.
        FixedUpdate();

        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
    }
    /// <summary>
    /// The skeleton's local y is height divided by the object's y scale, so its world offset equals
    /// the height at any scale; height 2 at scale 0.5 sets local y 4.
    /// </summary>
    private void FixedUpdate()
    {
        //位移修正
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);
        //层级修正
        Data_主属性.Data_Ske.GetComponent<MeshRenderer>().sortingOrder = (int)(transform.position.y * -100) + 100;
        // Spin (500 degrees per second, against the sign of horizontal movement), lift and fall
        // only while alive, so a dead bullet stays at its last height.
        if (Data_主属性.抗性_生命值 > 0)
        {
            //旋转
            Data_主属性.Data_Ske.transform.Rotate(new Vector3(0, 0, 1f) * Mathf.Sign(Data_主属性.移动_移动方向.x) * -500 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
            //推动高度
            Data_主属性.判断_高度 += Data_主属性.移动_Y速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_速度倍率;
            // Gravity of 50 units per second squared, scaled like the height step. At speed and
            // rate 1, a Y speed of 20 climbs for 0.4 s to about 4 units and drops below 0 near 0.8
            // s, where height is clamped and health set to 0.
            Data_主属性.移动_Y速度 -= 50 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_速度倍率;
            if (Data_主属性.判断_高度 < 0)
            {
                Data_主属性.判断_高度 = 0;
                Data_主属性.抗性_生命值 = 0;
            }
        }

        Data_主属性.更新_碰撞箱更新();

        Data_主属性.碰撞_碰撞箱上位置 = transform.position.x;

        // Horizontal travel also stops at death, so the splash is centred where the bullet ended.
        if (Data_主属性.抗性_生命值 > 0)
        {
            //位移修正
            transform.Translate(Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }
        // If the target held in the bullet data becomes invalid, it is cleared and the collider
        // toggled off and on to reset its contacts.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
                transform.GetComponent<Collider2D>().enabled = false;
                transform.GetComponent<Collider2D>().enabled = true;
            }
        }

        //死亡
        if (Data_主属性.抗性_生命值 <= 0 && Data_主属性.状态_命中 == false)
        {
            // The hit flag limits the sound, animation and splash to a single run.
            Data_主属性.状态_命中 = true;

            //播放声音
            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

            Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "zd_death", false);
            Data_主属性.Data_Ske.AnimationState.TimeScale = 1f;

            Manager_游戏管理器 管理 = Manager_游戏管理器.GetManager;

            // Counts splash victims: from the 13th on, damage is multiplied by 0 while force and
            // knockback still apply, e.g. 15 units in range leave 3 hit for no damage.
            int 数量 = 0;

            List<Data_单位主属性> 单位集 = new List<Data_单位主属性>();
            if (管理.单位集_获取(Data_主属性.判断_行) != null)
            {
                单位集.AddRange(管理.单位集_获取(Data_主属性.判断_行));
            }
            if (管理.单位集_获取(Data_主属性.判断_行 + 1) != null)
            {
                单位集.AddRange(管理.单位集_获取(Data_主属性.判断_行 + 1));
            }
            if (管理.单位集_获取(Data_主属性.判断_行 - 1) != null)
            {
                单位集.AddRange(管理.单位集_获取(Data_主属性.判断_行 - 1));
            }

            // A flying direct victim splashes only flying units; any other victim, or none as
            // after landing, splashes normal, low-air and low units. Splash deals 30% damage and
            // 25% force and knockback as physical thrown damage.
            if (判断_当前目标 != null)
            {
                if (判断_当前目标.判断_碰撞类型 == 单位_碰撞类型.飞行)
                {
                    for (int i = 0; i < 单位集.Count; i++)
                    {
                        if (单位集[i] != null)
                        {
                            if (判断_目标判断_范围_飞行(单位集[i]))
                            {

                                float 倍率 = 1;
                                if (数量 >= 12)
                                {
                                   倍率 = 0;
                                }
                                //数据判断
                                float 方向 = 1;
                                if (Data_主属性.移动_移动方向.x < 0)
                                {
                                    方向 = -1;
                                }
                                输出.输出_伤害(单位集[i].gameObject, gameObject, Data_主属性.攻击_伤害 * 0.3f * 倍率, Data_主属性.攻击_力度 * 0.25f, Data_主属性.攻击_击退 * 0.25f, 方向, 伤害_属性类型.物理, 伤害_弹药类型.投掷, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);
                                数量++;
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < 单位集.Count; i++)
                    {
                        if (单位集[i] != null)
                        {
                            if (判断_目标判断_范围(单位集[i]))
                            {

                                float 倍率 = 1;
                                if (数量 >= 12)
                                {
                                    倍率 = 0;
                                }
                                //数据判断
                                float 方向 = 1;
                                if (Data_主属性.移动_移动方向.x < 0)
                                {
                                    方向 = -1;
                                }
                                输出.输出_伤害(单位集[i].gameObject, gameObject, Data_主属性.攻击_伤害 * 0.3f * 倍率, Data_主属性.攻击_力度 * 0.25f, Data_主属性.攻击_击退 * 0.25f, 方向, 伤害_属性类型.物理, 伤害_弹药类型.投掷, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);
                                数量++;
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < 单位集.Count; i++)
                {
                    if (单位集[i] != null)
                    {
                        if (判断_目标判断_范围(单位集[i]))
                        {

                            float 倍率 = 1;
                            if (数量 >= 12)
                            {
                                倍率 = 0;
                            }
                            //数据判断
                            float 方向 = 1;
                            if (Data_主属性.移动_移动方向.x < 0)
                            {
                                方向 = -1;
                            }
                            输出.输出_伤害(单位集[i].gameObject, gameObject, Data_主属性.攻击_伤害 * 0.3f * 倍率, Data_主属性.攻击_力度 * 0.25f, Data_主属性.攻击_击退 * 0.25f, 方向, 伤害_属性类型.物理, 伤害_弹药类型.投掷, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);
                            数量++;
                        }
                    }
                }
            }
        }
    }

    private void Update()
    {

    }
    /// <summary>
    /// Vertical overlap uses a 1-unit margin: a unit at height 0 with body height 2 is hit while
    /// the bullet's height lies in [-1, 3]. This runs on every step of an overlap, so each
    /// qualifying step costs one health and deals full damage until health reaches 0.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (Data_主属性.抗性_生命值 > 0)
        {
            Data_单位主属性 士兵 = collision.GetComponent<Data_单位主属性>();
            if (士兵 != null)
            {
                if (Data_主属性.判断_高度 + 1 >= 士兵.判断_高度 && Data_主属性.判断_高度 - 1 <= 士兵.判断_高度 + 士兵.判断_身高)
                {
                    if (判断_目标判断(士兵))
                    {
                        //数据判断
                        Data_主属性.抗性_生命值 -= 1f;
                        float 方向 = 1;
                        if (Data_主属性.移动_移动方向.x < 0)
                        {
                            方向 = -1;
                        }
                        输出.输出_伤害(士兵.gameObject, gameObject, Data_主属性.攻击_伤害, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 方向, 伤害_属性类型.物理, 伤害_弹药类型.投掷, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);
                        // Units of body type 2 or less with no head protection or broken armor may
                        // be stunned for 3 with a 40 / body-type percent chance: type 1 gives 40%,
                        // type 2 gives 20%, type 0.5 gives 80%.
                        if (士兵.判断_体型 <= 2f)
                        {
                            if (士兵.抗性_防具_头部保护 == false || 士兵.抗性_防具_生命值 <= 0)
                            {
                                //晕厥
                                if (UnityEngine.Random.Range(0f, 100f) <= 40f / (士兵.判断_体型))
                                {
                                    输出.输出_状态(士兵, "晕厥", 3f);
                                }
                            }

                        }
                        // Recorded after the hit so the splash skips this unit and picks flying or
                        // ground victims by its type.
                        判断_当前目标 = 士兵;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Direct-hit check: health above 0, enemy camp, no undetectable flag, normal, low-air, low or
    /// flying collision, and exactly the bullet's row.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        //伤害单位最基本判断
        //尸体就不算了
        if (data.抗性_生命值 <= 0)
        {
            return false;
        }
        //不是攻击目标的排除
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        //特殊类型不算
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_远程 || data.无法检测_子弹)
        {
            return false;
        }
        //附带特别检测
        if (data.判断_碰撞类型 == 单位_碰撞类型.正常 || data.判断_碰撞类型 == 单位_碰撞类型.低空 || data.判断_碰撞类型 == 单位_碰撞类型.低矮 || data.判断_碰撞类型 == 单位_碰撞类型.飞行)
        {
        }
        else
        {
            return false;
        }
        //行数不一样的情况
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Ground splash check: excludes the directly hit unit and flying units, allows rows within
    /// one, and needs an edge distance (x gap minus range × size) under 2.5; gap 3, range 0.5, size
    /// 1 gives 2.5, which is out.
    /// </summary>
    private bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        //伤害单位最基本判断
        //尸体就不算了
        if (data.抗性_生命值 <= 0)
        {
            return false;
        }
        //不是攻击目标的排除
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data == 判断_当前目标)
        {
            return false;
        }
        //特殊类型不算
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_远程 || data.无法检测_子弹)
        {
            return false;
        }
        //附带特别检测
        if (data.判断_碰撞类型 == 单位_碰撞类型.正常 || data.判断_碰撞类型 == 单位_碰撞类型.低空 || data.判断_碰撞类型 == 单位_碰撞类型.低矮)
        {
        }
        else
        {
            return false;
        }
        if (Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1)
        {
            return false;
        }
        //直线距离也不能太远,几乎隔着一部分
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 >= 2.5f)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Same as the ground splash check except that only flying units qualify.
    /// </summary>
    private bool 判断_目标判断_范围_飞行(Data_单位主属性 data)
    {
        //伤害单位最基本判断
        //尸体就不算了
        if (data.抗性_生命值 <= 0)
        {
            return false;
        }
        //不是攻击目标的排除
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data == 判断_当前目标)
        {
            return false;
        }
        //特殊类型不算
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_远程 || data.无法检测_子弹)
        {
            return false;
        }
        //附带特别检测
        if (data.判断_碰撞类型 == 单位_碰撞类型.飞行)
        {
        }
        else
        {
            return false;
        }
        if (Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1)
        {
            return false;
        }
        //直线距离也不能太远,几乎隔着一部分
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 >= 2.5f)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Destroys the bullet when a Spine event carries the string DEATH_END.
    /// </summary>
    private void 响应_事件响应(Spine.TrackEntry Track, Spine.Event E)
    {
        if (E.String == "DEATH_END")
        {
            Destroy(gameObject);
        }
    }
}
