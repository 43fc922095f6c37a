/*
 * Drives a spinning lobbed shot that damages enemy units it overlaps in flight. It also marks each
 * unit it hits with the 玉米投手黄油 status, attaching a buff object near the unit's head the first
 * time. Flight, ground contact and hit spending work through the shared 抗性_生命值 count: once that
 * reaches zero, FixedUpdate plays a sound and destroys the object directly.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class BAI_玉米投手黄油子弹 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;

    [Header("判断")]
    public bool 判断_落地 = false;

    [Header("物体")]
    public GameObject 物体_Buff;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    // Start is called before the first frame update
    void Start()
    {
        Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "hy_zd_idle", true);

        FixedUpdate();

        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
    }

    void FixedUpdate()
    {
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / this.transform.localScale.y);
        Data_主属性.Data_Ske.GetComponent<MeshRenderer>().sortingOrder = (int)(this.transform.position.y * -100) + 100;

        if (Data_主属性.抗性_生命值 > 0)
        {
            // Spins 900 degrees per second times game speed, clockwise for x ≥ 0 because
            // Mathf.Sign(0) is 1.
            Data_主属性.Data_Ske.transform.Rotate(new Vector3(0, 0, 1) * Mathf.Sign(Data_主属性.移动_移动方向.x) * -900 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.Self);
            Data_主属性.判断_高度 += Data_主属性.移动_Y速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_速度倍率;
            // Gravity of 50 per second, applied after the height step uses the old Y速度.
            Data_主属性.移动_Y速度 -= 50 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_速度倍率;
            if (Data_主属性.判断_高度 < 0)
            {
                Data_主属性.判断_高度 = 0;
                // Ground contact is signalled only by zeroing 抗性_生命值, which stops movement and
                // triggers the destroy branch.
                Data_主属性.抗性_生命值 = 0;
            }
        }

        Data_主属性.更新_碰撞箱更新();

        // The call made from Start only sets 碰撞_初始化, so 碰撞_碰撞箱上位置 is first written on the next
        // physics step.
        if (Data_主属性.碰撞_初始化 == false)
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
            // 音效_攻击 must not be empty, since a random index into it is read.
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
        // Runs every physics step per overlapping collider. Once the last point is spent, this
        // check blocks further hits in the same step.
        if (Data_主属性.抗性_生命值 > 0)
        {
            Data_单位主属性 data = collision.GetComponent<Data_单位主属性>();
            if (data != null)
            {
                // Bullet height must lie within 1 of the unit's vertical span: a unit at height 0
                // with 判断_身高 2 accepts heights from -1 to 3.
                if (Data_主属性.判断_高度 + 1 >= data.判断_高度 && Data_主属性.判断_高度 - 1 <= (data.判断_高度 + data.判断_身高))
                {
                    if(判断_目标判断(data))
                    {
                        Data_主属性.抗性_生命值 -= 1;

                        float 攻击左右 = 1;
                        if (Data_主属性.移动_移动方向.x < 0)
                        {
                            攻击左右 = -1;
                        }

                        输出.输出_伤害(data.gameObject, this.gameObject, Data_主属性.攻击_伤害, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 攻击左右, 伤害_属性类型.物理, 伤害_弹药类型.投掷, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);

                        // Only a unit without the 玉米投手黄油 status gets a new buff object. The status
                        // call at the end still runs on every hit, including repeat hits.
                        if (data.状态_Buff_玉米投手黄油 <= 0)
                        {
                            Vector3 Buff特效_位置 = new Vector3(0, 0, 0);

                            // Requires data.Data_Ske to be set, since the head bone is looked up
                            // by name in that unit's Spine skeleton.
                            var 骨骼_头部 = data.Data_Ske.Skeleton.FindBone("头部节点");

                            if (骨骼_头部 == null)
                            {
                                // Fallback when there is no such bone: a point 0.8 of the unit's
                                // height up and 0.25 ahead. For example, 方向 1, 尺寸 1, 身高 2 and 高度 0
                                // give an offset of (0.25, 1.6).
                                Buff特效_位置 = data.transform.position + new Vector3(data.移动_当前方向 * 0.25f * data.属性_尺寸, data.判断_身高 * 0.8f * data.属性_尺寸 + data.判断_高度, 0f);
                            }
                            else
                            {
                                if (data.移动_当前方向 > 0)
                                {
                                    Buff特效_位置 = data.transform.position + new Vector3((骨骼_头部.WorldX + data.移动_当前方向 * 0.25f) * data.属性_尺寸, (骨骼_头部.WorldY * data.属性_尺寸) + data.判断_高度);
                                }
                                else
                                {
                                    // When 移动_当前方向 is not positive, the bone's X is negated before
                                    // adding the 0.25 lead: WorldX 0.3 with 方向 -1 and 尺寸 1 gives
                                    // -0.3 - 0.25 = -0.55.
                                    Buff特效_位置 = data.transform.position + new Vector3((-骨骼_头部.WorldX + data.移动_当前方向 * 0.25f) * data.属性_尺寸, (骨骼_头部.WorldY * data.属性_尺寸) + data.判断_高度);
                                }
                            }

                            GameObject 物体_黄油炸弹 = Instantiate(物体_Buff, Buff特效_位置, Quaternion.identity);
                            // X scale is minus 方向 times 尺寸, so the effect is mirrored against the
                            // unit's facing and sized with the unit.
                            物体_黄油炸弹.transform.localScale = new Vector3(data.移动_当前方向 * -1 * data.属性_尺寸, data.属性_尺寸, data.属性_尺寸);

                            Buff_玉米投手黄油效果 脚本_黄油炸弹 = 物体_黄油炸弹.GetComponent<Buff_玉米投手黄油效果>();
                            脚本_黄油炸弹.Data_主属性 = data;
                            // Parented to the unit's first child, which must exist, so the effect
                            // follows it. SetParent keeps the world position computed above.
                            脚本_黄油炸弹.transform.SetParent(data.transform.GetChild(0));
                        }

                        输出.输出_状态(data, "玉米投手黄油", 7);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Requires the same row, a living unit of another 阵营, no 无法检测 flag, and type 地面, 低空, 低矮 or 飞行.
    /// Contact itself comes from the trigger overlap.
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
