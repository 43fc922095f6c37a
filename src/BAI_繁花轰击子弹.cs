/*
 * Moves a bombard projectile straight at the unit stored as its current target, which this class
 * only reads. Each physics step it re-checks that target; once it is gone or no longer valid,
 * health drops to 0 and the death animation plays while the bullet drifts to the last recorded
 * point. A DEATH frame event destroys it.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;
using DragonBones;

public class BAI_繁花轰击子弹 : MonoBehaviour
{
    [Header("组件")]
    //公共属性
    public Data_子弹主属性 Data_主属性;
    //独立属性
    public UnityEngine.Transform Data_目标;
    public Vector3 Data_移动目标;

    private void Start()
    {
        Data_主属性.Data_Arm.animation.Play("zd_stand");//播放动画

        // One immediate step sets height, sorting and direction before the first physics tick.
        FixedUpdate();

        //事件响应侦听
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
    }
    private void FixedUpdate()
    {
        //位移修正
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        //层级修正
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 100;

        // Destination and direction follow the target only while it passes the check, so once dead
        // the bullet keeps its last heading.
        if (Data_主属性.抗性_生命值 > 0)
        {
            if (Data_主属性.判断_当前目标 != null)
            {
                if (判断_目标判断(Data_主属性.判断_当前目标))
                {
                    Data_移动目标 = Data_主属性.判断_当前目标.transform.position;
                    Data_主属性.移动_移动方向 = (Data_移动目标 - transform.position).normalized;
                }
                else
                {
                    Data_主属性.抗性_生命值 = 0;//目标不行
                }
            }
            else
            {
                Data_主属性.抗性_生命值 = 0;//目标都没了,炸了
            }
        }

        //修正坐标
        if (Vector3.Distance(transform.position, Data_移动目标) < Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_移动速度)
        {
            // Snap onto the point when closer than one step, so a dead bullet comes to rest on the
            // target's last recorded position.
            transform.position = Data_移动目标;
        }
        else
        {
            transform.Translate(Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }

        Data_主属性.更新_碰撞箱更新();
        Data_主属性.碰撞_碰撞箱上位置 = transform.position.x;

        //死亡
        if (Data_主属性.抗性_生命值 <= 0 && Data_主属性.状态_命中 == false)
        {
            Data_主属性.状态_命中 = true;
            Data_主属性.Data_Arm.animation.Play("zd_death");//播放动画
            Data_主属性.Data_Arm.animation.timeScale = 1f;

            Data_主属性.Data_Arm.transform.Rotate(new Vector3(0, 0, 1f) * UnityEngine.Random.Range(0, 360f));
        }
    }

    private void Update()
    {

    }

    private void 响应_事件响应(string type, EventObject obj)
    {
        if (obj.name == "DEATH")
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Only the tracked target counts as a hit, so other enemies in the path are ignored; damage
    /// uses the stats already stored in the bullet data, not the owner's, and each hit costs one
    /// health.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data_主属性.抗性_生命值 > 0)
        {
            Data_单位主属性 士兵 = collision.GetComponent<Data_单位主属性>();
            if (士兵 != null)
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
                    输出.输出_伤害(士兵.gameObject, gameObject, Data_主属性.攻击_伤害, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 方向, 伤害_属性类型.魔法, 伤害_弹药类型.射击, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                }
            }
        }
    }
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    /// <summary>
    /// Rejects corpses (health at or below the corpse threshold), allies, any unit other than the
    /// current target, units with an undetectable flag, and collision types other than normal or
    /// low-air.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        //伤害单位最基本判断
        if (data.抗性_生命值 <= data.抗性_生命值_尸体)
        {
            return false;
        }
        //不是目标主体
        if (Data_主属性.判断_阵营 == data.判断_阵营 || Data_主属性.判断_当前目标 != data)
        {
            return false;
        }
        if ( data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_远程 || data.无法检测_子弹)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.正常 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }
        return true;
    }
}
