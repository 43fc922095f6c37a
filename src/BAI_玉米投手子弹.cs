/*
 * Drives a spinning lobbed shot that falls under gravity and damages enemy units it overlaps in
 * flight. OnTriggerStay2D spends one point of 抗性_生命值 per hit. Once that reaches zero, either from
 * hits or from dropping below height 0, FixedUpdate stops the motion, plays an impact sound and
 * destroys the object directly, with no death animation.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class BAI_玉米投手子弹 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;

    [Header("判断")]
    public bool 判断_落地 = false;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    // Start is called before the first frame update
    void Start()
    {
        Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "zd_idle", true);

        FixedUpdate();

        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
    }

    void FixedUpdate()
    {
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / this.transform.localScale.y);
        Data_主属性.Data_Ske.GetComponent<MeshRenderer>().sortingOrder = (int)(this.transform.position.y * -100) + 100;

        if (Data_主属性.抗性_生命值 > 0)
        {
            // Spins at 900 degrees per second times game speed, clockwise when moving right.
            // Mathf.Sign returns 1 for 0, so a zero x also spins clockwise. At deltaTime 0.02 and
            // speed 1 that is 18 degrees per step.
            Data_主属性.Data_Ske.transform.Rotate(new Vector3(0, 0, 1) * Mathf.Sign(Data_主属性.移动_移动方向.x) * -900 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.Self);
            Data_主属性.判断_高度 += Data_主属性.移动_Y速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_速度倍率;
            Data_主属性.移动_Y速度 -= 50 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_速度倍率;
            if (Data_主属性.判断_高度 < 0)
            {
                Data_主属性.判断_高度 = 0;
                // Zeroing 抗性_生命值 on the ground also halts the horizontal move and leads to the
                // destroy branch below.
                Data_主属性.抗性_生命值 = 0;
            }
        }

        Data_主属性.更新_碰撞箱更新();

        Data_主属性.碰撞_碰撞箱上位置 = this.transform.position.x;

        if (Data_主属性.抗性_生命值 > 0)
        {
            this.transform.Translate(Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);
        }
        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;

                this.transform.GetComponent<Collider2D>().enabled = false;
                this.transform.GetComponent<Collider2D>().enabled = true;
            }
        }

        if (Data_主属性.抗性_生命值 <= 0 && Data_主属性.状态_命中 == false)
        {
            // 音效_攻击 must hold at least one clip, since a random index into it is read here.
            输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);

            Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // Runs every physics step for each overlapping collider. This check stops further hits
        // once the last point is spent, even within the same step.
        if (Data_主属性.抗性_生命值 > 0)
        {
            Data_单位主属性 data = collision.GetComponent<Data_单位主属性>();
            if (data != null)
            {
                // Vertical overlap with a margin of 1 on each side: a unit at height 0 with 判断_身高
                // 2 accepts bullet heights from -1 to 3.
                if (Data_主属性.判断_高度 + 1 >= data.判断_高度 && Data_主属性.判断_高度 - 1 <= (data.判断_高度 + data.判断_身高))
                {
                    if(判断_目标判断(data))
                    {
                        // 抗性_生命值 counts the hits left. A unit that is still overlapping is hit
                        // again on later steps while points remain.
                        Data_主属性.抗性_生命值 -= 1;

                        float 攻击左右 = 1;
                        if (Data_主属性.移动_移动方向.x < 0)
                        {
                            攻击左右 = -1;
                        }

                        输出.输出_伤害(data.gameObject, this.gameObject, Data_主属性.攻击_伤害, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 攻击左右, 伤害_属性类型.物理, 伤害_弹药类型.投掷, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Requires the same row, a living unit of another 阵营, no 无法检测 flag, and type 地面, 低空, 低矮 or 飞行.
    /// There is no distance test; contact comes from the trigger overlap.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 > 0)
        {
            if (Data_主属性.判断_阵营 != data.判断_阵营)
            {
                if (data.无法检测_真实 == false && data.无法检测_隐形 == false && data.无法检测_远程 == false && data.无法检测_子弹 == false)
                {
                    if (data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空 || data.判断_碰撞类型 == 单位_碰撞类型.低矮 || data.判断_碰撞类型 == 单位_碰撞类型.飞行)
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

    private void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        if (E.String == "DEATH_END")
        {
            Destroy(this.gameObject);
        }
    }
}
