/*
 * Runs a short straight-flying projectile drawn with a Spine skeleton that deals poison damage.
 * Each physics tick it places and sorts the skeleton, updates the collision box and moves the root
 * while 抗性_生命值 remains. OnTriggerEnter2D spends one hit per valid enemy, plays a random attack
 * sound and credits the owner with experience. Once no hits remain, the non-looping death
 * animation starts once, and DEATH_END destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
public class BAI_小喷菇子弹 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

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

        // The first update, called from Start, leaves a creator-set 碰撞_碰撞箱上位置 in place. Later
        // ticks store the x from before this tick's move.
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
        // Checking after the move means a hit in the last callback stops motion and starts the
        // death animation on the next tick.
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
            Data_单位主属性 data = collision.GetComponent<Data_单位主属性>();
            // Any unit with Data_单位主属性 on the touched collider itself is tested. Child colliders
            // are not resolved to a parent here.
            if (data != null && 判断_目标判断(data))
            {
                Data_主属性.抗性_生命值 -= 1;
                float 击退方向 = 1f;
                if (Data_主属性.移动_移动方向.x < 0f)
                {
                    击退方向 = -1;
                }
                // 击退方向 follows the sign of horizontal travel.
                输出.输出_伤害(data.gameObject, gameObject, Data_主属性.攻击_伤害, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 击退方向, 伤害_属性类型.毒性, 伤害_弹药类型.射击, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                if (Data_主属性.判断_主人 != null)
                {
                    Data_主属性.判断_主人.经验_经验值 += Data_主属性.判断_主人.经验_经验获取;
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
        // Ground, low-air and low units qualify; flying units do not.
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        return true;
    }

    private void 响应_事件响应(Spine.TrackEntry Track, Spine.Event E)
    {
        if (E.String == "DEATH_END")
        {
            Destroy(gameObject);
        }
    }
}
