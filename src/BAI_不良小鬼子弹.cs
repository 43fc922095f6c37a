/*
 * Straight-flying projectile that moves in world space each physics step and ages out after
 * 抗性_生命周期 of scaled game time. It loses one health for each valid enemy it touches. FixedUpdate
 * handles placement, sorting, collider refresh, movement and removal. OnTriggerEnter2D uses
 * 判断_目标判断 to pick targets and sends damage and a random hit sound through 输出.
 */
using System.Collections.Generic;
using UnityEngine;

public class BAI_不良小鬼子弹 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    private void Start()
    {
        Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "zd_idle", true);
        // Running FixedUpdate once places the visual, sorting and collider before the first
        // physics step.
        FixedUpdate();

        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应; // 注册事件。
    }

    private void FixedUpdate()
    {
        // Height is divided by this object's y scale, so at scale 0.5 a height of 1 becomes a
        // local offset of 2.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / this.transform.localScale.y);
        Data_主属性.Data_Ske.GetComponent<MeshRenderer>().sortingOrder = (int)(this.transform.position.y * -100) + 100;

        Data_主属性.更新_碰撞箱更新();
        // The call from Start only marks 碰撞_初始化; every later step records the current x after
        // 更新_碰撞箱更新 runs.
        if (!Data_主属性.碰撞_初始化)
        {
            Data_主属性.碰撞_初始化 = true;
        }
        else
        {
            Data_主属性.碰撞_碰撞箱上位置 = this.transform.position.x;
        }
        if (Data_主属性.抗性_生命值 > 0)
        {
            this.transform.Translate(Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);

            Data_主属性.抗性_生命周期 -= Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
            if (Data_主属性.抗性_生命周期 <= 0)
            {
                // 生命周期结束，死亡。
                Data_主属性.抗性_生命值 = 0;
            }
        }

        // 状态_命中 makes the Destroy call happen once even if health stays at or below zero.
        if (Data_主属性.抗性_生命值 <= 0 && !Data_主属性.状态_命中)
        {
            Data_主属性.状态_命中 = true;
            Destroy(this.gameObject);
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
            if (data != null)
            {
                if (判断_目标判断(data))
                {
                    // 受到伤害。
                    Data_主属性.抗性_生命值 -= 1;

                    // Knockback sign follows travel; an x of exactly 0 counts as forward.
                    float 方向 = 1;
                    if(Data_主属性.移动_移动方向.x < 0)
                    {
                        方向 = -1;
                    }

                    输出.输出_伤害(data.gameObject, this.gameObject,
                        Data_主属性.攻击_伤害, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 方向,
                        伤害_属性类型.物理, 伤害_弹药类型.射击, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);

                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                }
            }
        }
    }

    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // A target must be alive, on another side, detectable, of ground or low-air collision
        // type, and in the same row.
        if (data.抗性_生命值 <= 0) return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;

        if (data.无法检测_真实) return false;
        if (data.无法检测_隐形) return false;
        if (data.无法检测_远程) return false;
        if (data.无法检测_子弹) return false;

        if (data.判断_碰撞类型 != 单位_碰撞类型.平地 && data.判断_碰撞类型 != 单位_碰撞类型.低空) return false;

        if (data.判断_行 != Data_主属性.判断_行) return false;

        return true;
    }

    void 响应_事件响应(Spine.TrackEntry Track, Spine.Event E)
    {
        if (E.String == "DEATH_END")
        {
            Destroy(this.gameObject);
        }
    }
}
