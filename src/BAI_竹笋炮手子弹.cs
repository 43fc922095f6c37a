/*
 * Drives a straight shot animated with DragonBones. Each physics step it moves along its direction
 * while alive and sets its sorting order from its screen height. OnTriggerEnter2D hits valid 地面 or
 * 低空 units in its row, and while 判断_当前目标 is set, only that unit can be hit. When 抗性_生命值 reaches
 * zero it plays its death animation once, and a frame event named DEATH destroys the object.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class BAI_竹笋炮手子弹 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    // Start is called before the first frame update
    void Start()
    {
        Data_主属性.Data_Arm.animation.Play("zd_stand");

        FixedUpdate();

        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
    }

    void FixedUpdate()
    {
        // Unlike the Spine shots, this offset is not divided by the root's scale.
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100) + 100;

        if (Data_主属性.抗性_生命值 > 0)
        {
            // Moves only while alive, so the death animation plays where the last point was spent.
            this.transform.Translate(Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);
        }

        Data_主属性.更新_碰撞箱更新();

        Data_主属性.碰撞_碰撞箱上位置 = this.transform.position.x;

        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;

                // Re-enabling the collider makes Unity report Enter again for units still
                // overlapping, so they can be hit once the target lock is cleared.
                this.transform.GetComponent<Collider2D>().enabled = false;
                this.transform.GetComponent<Collider2D>().enabled = true;
            }
        }

        if (Data_主属性.抗性_生命值 <= 0 && Data_主属性.状态_命中 == false)
        {
            Data_主属性.状态_命中 = true;

            Data_主属性.Data_Arm.animation.Play("zd_death");
            Data_主属性.Data_Arm.animation.timeScale = 1f;
            // Random spin for the death animation, applied once because 状态_命中 is already set.
            Data_主属性.Data_Arm.transform.Rotate(new Vector3(0, 0, 1) * UnityEngine.Random.Range(0, 360f));
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data_主属性.抗性_生命值 > 0)
        {
            Data_单位主属性 data = collision.GetComponent<Data_单位主属性>();
            if (data != null)
            {
                // With a target locked, contacts with any other unit are ignored.
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (data != Data_主属性.判断_当前目标)
                    {
                        return;
                    }
                }

                if (判断_目标判断(data))
                {
                    // Enter fires once per contact, so each overlap costs one point and hits once.
                    Data_主属性.抗性_生命值 -= 1;

                    float 攻击左右 = 1;
                    if (Data_主属性.移动_移动方向.x < 0)
                    {
                        攻击左右 = -1;
                    }

                    输出.输出_伤害(data.gameObject, this.gameObject, Data_主属性.攻击_伤害, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 攻击左右, 伤害_属性类型.物理, 伤害_弹药类型.射击, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);

                    // 音效_攻击 must hold at least one clip; a sound plays on every hit.
                    输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                }
            }
        }
    }

    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 > 0)
        {
            if (Data_主属性.判断_阵营 != data.判断_阵营)
            {
                if (data.无法检测_真实 == false && data.无法检测_隐形 == false && data.无法检测_远程 == false && data.无法检测_子弹 == false)
                {
                    if (data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空)
                    {
                        if (data.判断_行 == Data_主属性.判断_行)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    private void 响应_事件响应(string type, EventObject 事件对象)
    {
        if (事件对象.name == "DEATH")
        {
            Destroy(this.gameObject);
        }
    }
}
