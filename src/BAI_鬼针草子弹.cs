/*
 * Moves a projectile in a straight line using a DragonBones armature. On trigger entry with a
 * valid enemy in its row, it loses one health and works out whether the target's armour blocks the
 * shot. It then applies or renews a bleed status unless immunity or blocking armour prevents it,
 * and deals damage raised by the target's missing health while the target is bleeding. At zero
 * health, FixedUpdate starts the death animation once, and the DEATH frame event destroys the
 * object.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class BAI_鬼针草子弹 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;
    [Header("物体")]
    public GameObject 物体_Buff;

    private void Start()
    {
        Data_主属性.Data_Arm.animation.Play("zd_stand", -1);
        // One immediate step positions the sprite and collision box before the first frame.
        FixedUpdate();
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
    }

    void FixedUpdate()
    {
        // 渲染确认
        Data_主属性.Data_Arm.gameObject.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        // 渲染排序
        Data_主属性.Data_Arm.gameObject.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 100;

        if (Data_主属性.抗性_生命值 > 0)
        {
            // 移动
            transform.Translate(Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }

        // 碰撞箱更新
        Data_主属性.更新_碰撞箱更新();
        Data_主属性.碰撞_碰撞箱上位置 = transform.position.x;
        // 死亡
        if (Data_主属性.抗性_生命值 <= 0 && !Data_主属性.状态_命中)
        {
            // 物理多功能性
            Data_主属性.状态_命中 = true;
            // 死亡动画
            Data_主属性.Data_Arm.animation.Play("zd_death", -1);
            Data_主属性.Data_Arm.animation.timeScale = 1.0f;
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
            if (单位判断 != null)
            {
                // 判定
                if (判断_目标判断(单位判断))
                {
                    // 单位生命值操作
                    Data_主属性.抗性_生命值--;

                    // 防弹窗口
                    bool 伤害阻挡 = false;
                    // Any armour with health blocks by default. Armour with 前端保护 but without 头部保护
                    // is bypassed when the bullet's x direction matches the unit's 移动_当前方向
                    // (positive with positive, or non-positive with negative); for example, a unit
                    // with direction 1 hit by a bullet moving with x > 0.
                    if (单位判断.抗性_防具_生命值 > 0)
                    {
                        伤害阻挡 = true;
                        if (单位判断.抗性_防具_前端保护 && !单位判断.抗性_防具_头部保护)
                        {
                            Data_子弹主属性 子弹判断; 子弹判断 = transform.GetComponent<Data_子弹主属性>();
                            if (单位判断.移动_当前方向 > 0)
                            {
                                if (子弹判断 != null && 子弹判断.移动_移动方向.x > 0)
                                {
                                    伤害阻挡 = false;
                                }
                            } else if (子弹判断 != null && 子弹判断.移动_移动方向.x < 0) {
                                伤害阻挡 = false;
                            }
                        }
                    }

                    // 流血_buff
                    if (!单位判断.抗性_状态_免疫流血)
                    {
                        // Bleed is applied when the shot is not blocked, or when it is blocked but
                        // the armour is not immune to bleeding.
                        if (!伤害阻挡 || (伤害阻挡 && !单位判断.抗性_防具状态_免疫流血))
                        {
                            // 鬼针草流血
                            if (单位判断.状态_鬼针草流血 <= 0)
                            {
                                Buff_鬼针草流血效果 状态; 状态 = Instantiate(物体_Buff,
                                    单位判断.transform.position, Quaternion.identity).GetComponent<Buff_鬼针草流血效果>();
                                状态.Data_主属性 = 单位判断;
                            }
                            输出.输出_状态(单位判断, "鬼针草流血", 8);
                        }
                    }

                    // 鬼针草流血伤害
                    float 流血; 流血 = 0;
                    if (单位判断.状态_鬼针草流血 > 0)
                    {
                        // The bonus is 3 × (上限 − 生命值) / 上限 × 10, evaluated left to right. With
                        // floating-point fields, 上限 200 and 生命值 150 give 150 / 200 × 10 = 7.5, and
                        // a unit at full health gets 0.
                        流血 = 3 * (单位判断.抗性_生命值_上限 - 单位判断.抗性_生命值) / (单位判断.抗性_生命值_上限) * 10;
                    }
                    

                    // 方向
                    float 方向; 方向 = 1;
                    if (Data_主属性.移动_移动方向.x < 0)
                    {
                        方向 = -1;
                    }

                    // The bleed bonus is added to the base damage within this single physical
                    // shot.
                    输出.输出_伤害(单位判断.gameObject, gameObject, Data_主属性.攻击_伤害 + 流血, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 方向, 伤害_属性类型.物理,
                        伤害_弹药类型.射击, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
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

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    /// <summary>
    /// A DEATH frame event from the armature removes the projectile.
    /// </summary>
    private void 响应_事件响应(string type, DragonBones.EventObject obj)
    {
        if (obj.name == "DEATH")
        {
            Destroy(gameObject);
        }
    }
}
