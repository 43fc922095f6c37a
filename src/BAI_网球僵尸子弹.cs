/*
 * Ball projectile animated through a DragonBones armature. It spins 600 degrees per second against
 * its travel direction and moves in world space. It loses one health for each valid ground or
 * low-air enemy it touches in its row. At zero health it plays zd_death once at normal speed with
 * a random extra rotation. It is destroyed when the armature raises a frame event named DEATH. It
 * has no lifetime timer, so it flies on until health is gone.
 */
using System.Collections.Generic;
using UnityEngine;

public class BAI_网球僵尸子弹 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    private void Start()
    {
        Data_主属性.Data_Arm.animation.Play("zd_stand", -1);
        // Running FixedUpdate once places and sorts the armature before the first physics step.
        FixedUpdate();

        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
    }

    private void FixedUpdate()
    {
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        // Sorting uses the armature's SortingGroup: y 2 gives -100, and the +100 keeps it ahead of
        // objects on the same line sorted without it.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100) + 100;

        if (Data_主属性.抗性_生命值 > 0)
        {
            // Moving right turns clockwise; an x of exactly 0 also counts as right.
            Data_主属性.Data_Arm.transform.Rotate(new Vector3(0, 0, 1) * Mathf.Sign(Data_主属性.移动_移动方向.x) * -600 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);

            this.transform.Translate(Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);
        }

        // The collider is stretched backwards over the distance moved since the last step.
        Data_主属性.更新_碰撞箱更新();
        // The x position is recorded every step, including the first call from Start.
        Data_主属性.碰撞_碰撞箱上位置 = this.transform.position.x;

        // 状态_命中 keeps the death animation and random turn from restarting on later steps.
        if (Data_主属性.抗性_生命值 <= 0 && !Data_主属性.状态_命中)
        {
            Data_主属性.状态_命中 = true;
            Data_主属性.Data_Arm.animation.Play("zd_death", -1);
            Data_主属性.Data_Arm.animation.timeScale = 1;
            // A random turn from 0 to 360 degrees varies how each death animation looks.
            Data_主属性.Data_Arm.transform.Rotate(new Vector3(0, 0, 1) * Random.Range(0f, 360f));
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
        if (data.抗性_生命值 <= 0) return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;

        if (data.无法检测_真实) return false;
        if (data.无法检测_隐形) return false;
        if (data.无法检测_远程) return false;
        if (data.无法检测_子弹) return false;

        // Only ground and low-air collision types can be struck.
        if (data.判断_碰撞类型 != 单位_碰撞类型.平地 && data.判断_碰撞类型 != 单位_碰撞类型.低空) return false;

        if (data.判断_行 != Data_主属性.判断_行) return false;

        return true;
    }

    /// <summary>
    /// Registered for frameEvent in Start; only an event named DEATH destroys the ball.
    /// </summary>
    void 响应_事件响应(string type, DragonBones.EventObject 事件)
    {
        if (事件.name == "DEATH")
        {
            Destroy(this.gameObject);
        }
    }
}
