/*
 * A falling projectile flies in an arc and explodes with an area effect when it lands. Each
 * FixedUpdate raises the Spine skeleton by the stored height, sets its draw order and, while life
 * is above zero, moves it sideways and applies gravity to its vertical speed. When the height
 * drops below zero, life is set to 0. In that same step the projectile moves to 移动_目标点 and
 * damages, stuns and butters every unit that passes 判断_目标判断. It then spawns the explosion and
 * destroys itself. All motion state lives in the shared Data_主属性.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

public class BAI_黄油大炮子弹 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;
    [Header("判断")]
    public bool 判断_落地;
    [Header("物体")]
    public GameObject 物体_爆炸;
    public GameObject 物体_Buff;
    private void Start()
    {
        Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "zd_idle", true);

        // Runs one step at once so the height offset and sorting order are applied before the
        // first physics tick.
        FixedUpdate();

        // A DEATH_END animation event also removes the projectile.
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
    }

    void FixedUpdate()
    {
        // The offset is divided by the root's Y scale so the visible lift stays in world units
        // when the root is scaled.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);

        // Lower objects draw in front: at y = 2 the order is 2 * -100 + 100 = -100, and at y = -1
        // it is 200.
        Data_主属性.Data_Ske.GetComponent<MeshRenderer>().sortingOrder = (int)(transform.position.y * -100) + 100;


        //弹道逻辑
        if (Data_主属性.抗性_生命值 > 0)
        {
            // Points the sprite along the combined ground and vertical velocity, so it tilts down
            // as it falls.
            Data_主属性.Data_Ske.transform.up = (Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 + new Vector2(0, Data_主属性.移动_Y速度)).normalized;

            // Height is updated before the speed is reduced. With Y speed 10, deltaTime 0.02 and
            // both multipliers at 1, height gains 0.2 and the speed drops by 0.5 to 9.5.
            Data_主属性.判断_高度 += Data_主属性.移动_Y速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_速度倍率;
            Data_主属性.移动_Y速度 -= 25 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_速度倍率;

            // Landing clamps the height to zero and zeroes life, which sets off the explosion
            // block later in this same step.
            if (Data_主属性.判断_高度 < 0)
            {
                Data_主属性.判断_高度 = 0;
                Data_主属性.抗性_生命值 = 0;
            }
        }
        // Life is checked again here so horizontal travel stops in the step where landing zeroed
        // it.
        if (Data_主属性.抗性_生命值 > 0)
        {
            transform.Translate(Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);
        }

        //目标
        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;

                // Toggling the collider makes the physics engine report overlapping colliders
                // again on its next step.
                transform.GetComponent<Collider2D>().enabled = false;
                transform.GetComponent<Collider2D>().enabled = true;
            }
        }

        if (Data_主属性.抗性_生命值 <= 0)
        {
            // 状态_命中 is checked before the explosion runs.
            if (Data_主属性.状态_命中 == false)
            {
                // The blast is centred on the aim point, not on where the arc touched down.
                transform.position = Data_主属性.移动_目标点;

                Manager_镜头管理器.GetManager.震动(0.4f);

                Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
                // Units from groups 1 to 6 are merged into one list, and any group that returns
                // null is skipped.
                List<Data_单位主属性> 单位集 = new List<Data_单位主属性>();

                if (管理器.单位集_获取(1) != null)
                {
                    单位集.AddRange(管理器.单位集_获取(1));
                }
                if (管理器.单位集_获取(2) != null)
                {
                    单位集.AddRange(管理器.单位集_获取(2));
                }
                if (管理器.单位集_获取(3) != null)
                {
                    单位集.AddRange(管理器.单位集_获取(3));
                }
                if (管理器.单位集_获取(4) != null)
                {
                    单位集.AddRange(管理器.单位集_获取(4));
                }
                if (管理器.单位集_获取(5) != null)
                {
                    单位集.AddRange(管理器.单位集_获取(5));
                }
                if (管理器.单位集_获取(6) != null)
                {
                    单位集.AddRange(管理器.单位集_获取(6));
                }

                for (int i = 0; i < 单位集.Count; i++)
                {
                    if (单位集[i] != null)
                    {
                        if (判断_目标判断(单位集[i]) == true)
                        {
                            float 击退方向;
                            // Knockback pushes away from the blast: a unit to the right gets +1,
                            // and one level with it or to the left gets -1.
                            if (单位集[i].transform.position.x > transform.position.x) 击退方向 = 1; else 击退方向 = -1;
                            Random.Range(0.75f, 1.25f);
                            输出.输出_伤害(单位集[i].gameObject, gameObject, Data_主属性.攻击_伤害, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 击退方向, 伤害_属性类型.物理, 伤害_弹药类型.爆炸, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);

                            输出.输出_状态(单位集[i], "晕厥", 4);

                            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

                            // A butter marker is spawned only when the unit has no butter status
                            // yet, so repeated hits do not stack markers.
                            if (单位集[i].状态_Buff_玉米投手黄油 <= 0)
                            {
                                Vector3 Pos = new Vector3(0, 0, 0);
                                // Without a 头部节点 bone, the marker goes at 0.8 of body height,
                                // shifted 0.25 toward the facing side. The bone's X is mirrored
                                // when the unit faces left.
                                Bone 头部节点 = 单位集[i].Data_Ske.Skeleton.FindBone("头部节点");
                                if (头部节点 == null)
                                {
                                    Pos = 单位集[i].transform.position + new Vector3(单位集[i].移动_当前方向 * 0.25f * 单位集[i].属性_尺寸, 单位集[i].判断_身高 * 0.8f * 单位集[i].属性_尺寸 + 单位集[i].判断_高度);
                                }
                                else//头部
                                {
                                    if (单位集[i].移动_当前方向 > 0)
                                    {
                                        Pos = 单位集[i].transform.position + new Vector3((头部节点.WorldX + 单位集[i].移动_当前方向 * 0.25f) * 单位集[i].属性_尺寸, 头部节点.WorldY * 单位集[i].属性_尺寸 + 单位集[i].判断_高度);
                                    }
                                    else
                                    {
                                        Pos = 单位集[i].transform.position + new Vector3((-头部节点.WorldX + 单位集[i].移动_当前方向 * 0.25f) * 单位集[i].属性_尺寸, 头部节点.WorldY * 单位集[i].属性_尺寸 + 单位集[i].判断_高度);
                                    }
                                }

                                GameObject 标记物体 = Instantiate(物体_Buff, Pos, Quaternion.identity);

                                // The X scale is negated against the facing direction so the
                                // marker mirrors with the unit.
                                标记物体.transform.localScale = new Vector3(单位集[i].移动_当前方向 * -1 * 单位集[i].属性_尺寸, 单位集[i].属性_尺寸, 单位集[i].属性_尺寸);

                                Buff_玉米投手黄油效果 黄油效果 = 标记物体.GetComponent<Buff_玉米投手黄油效果>();
                                黄油效果.Data_主属性 = 单位集[i];
                                // Parenting to the unit's first child makes the marker move with
                                // it.
                                黄油效果.transform.SetParent(单位集[i].transform.GetChild(0));
                            }

                            // This runs after the marker check, so every hit unit receives the
                            // status even when it already had one.
                            输出.输出_状态(单位集[i], "玉米投手黄油", 7);
                        }
                    }
                }

                输出.输出_音效(音效_爆炸[Random.Range(0, 音效_爆炸.Count)]);

                Data_主属性.状态_命中 = true;
                Instantiate(物体_爆炸, transform.position, Quaternion.identity);
                // Destroy only takes effect at the end of the frame, so the return stops the rest
                // of this step.
                Destroy(gameObject);
                return;
            }
        }
    }
    void Update()
    {

    }
    /// <summary>
    /// A unit is rejected if it is dead, on the same side, flagged undetectable, or not
    /// 远程/低空/低矮/飞行. It is also rejected if it is more than 4 away vertically, or more than 4 away
    /// horizontally after subtracting its collision reach. For example, dx 5 with reach 0.5 × size
    /// 2 gives 4, which still counts.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= 0)//当前目标死亡 目标丢失
        {
            return false;
        }
        else
        {
            if (Data_主属性.判断_阵营 == data.判断_阵营)
            {
                return false;
            }

            if (data.无法检测_真实 == true || data.无法检测_隐形 == true || data.无法检测_远程 == true)
            {
                return false;
            }

            if (data.判断_碰撞类型 != 单位_碰撞类型.远程 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.飞行)
            {
                return false;
            }

            if (Mathf.Abs(transform.position.x - data.transform.position.x) - (data.判断_碰撞范围 * data.属性_尺寸) > 4 || Mathf.Abs(transform.position.y - data.transform.position.y) > 4)
            {
                return false;
            }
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
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_爆炸 = new List<AudioClip>();
}
