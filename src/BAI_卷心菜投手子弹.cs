/*
 * Runs a lobbed projectile drawn with a Spine skeleton. Each physics tick it lifts the skeleton by
 * a simulated height under gravity, spins it and moves the root along 移动_移动方向, and it damages and
 * may stun matching units it overlaps. All state is kept on the shared Data_子弹主属性, where 抗性_生命值
 * counts the hits left. When that count reaches zero, through a hit or by touching the ground, the
 * death animation plays once, and the DEATH_END animation event then destroys the object.
 */
using DragonBones;
using Spine;
using System.Collections.Generic;
using UnityEngine;
public class BAI_卷心菜投手子弹 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    [Header("判断")]
    public bool 判断_落地;
    private void Start()
    {
        Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "zd_idle", true);
        // Running one tick here places the skeleton and sets its sorting order before the first
        // frame is drawn.
        FixedUpdate();
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
    }

    private void FixedUpdate()
    {
        // Dividing by the root's y scale compensates for that scale, so a scaled root still shows
        // the skeleton at 判断_高度.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);
        // Lower objects draw in front: y = 2 gives -200 + 100 = -100, and y = -1 gives 200.
        Data_主属性.Data_Ske.GetComponent<MeshRenderer>().sortingOrder = (int)(transform.position.y * -100) + 100;
        if (Data_主属性.抗性_生命值 > 0)
        {
            Data_主属性.Data_Ske.transform.Rotate(new Vector3(0f, 0f, 1f) * Mathf.Sign(Data_主属性.移动_移动方向.x) * -900f * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
            // Height moves before the velocity loses 50 per second, and both steps are scaled by
            // game speed and 移动_速度倍率. Falling below zero clamps the height and spends every
            // remaining hit, so landing ends the flight.
            Data_主属性.判断_高度 += Data_主属性.移动_Y速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_速度倍率;
            Data_主属性.移动_Y速度 -= 50 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_速度倍率;
            if (Data_主属性.判断_高度 < 0f)
            {
                Data_主属性.判断_高度 = 0;
                Data_主属性.抗性_生命值 = 0;
            }
        }

        Data_主属性.更新_碰撞箱更新();

        // This runs after 更新_碰撞箱更新, so that call still sees the value stored on the previous tick.
        Data_主属性.碰撞_碰撞箱上位置 = transform.position.x;

        if (Data_主属性.抗性_生命值 > 0)
        {
            transform.Translate(Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.Self);
        }
        // Toggling the collider off and on makes Unity treat its current overlaps as new contacts
        // once the old target stops qualifying.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
            transform.GetComponent<Collider2D>().enabled = false;
            transform.GetComponent<Collider2D>().enabled = true;
        }

        if (Data_主属性.抗性_生命值 <= 0)
        {
            // 状态_命中 makes the sound, the non-looping death animation and the random tilt happen
            // only once.
            if (!Data_主属性.状态_命中)
            {
                Data_主属性.状态_命中 = true;
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "zd_death", false);
                Data_主属性.Data_Ske.AnimationState.TimeScale = 1;
                Data_主属性.Data_Ske.transform.Rotate(new Vector3(0f, 0f, 1f) * Random.Range(0f, 360f));
            }
        }
    }
    private void Update()
    {
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (Data_主属性.抗性_生命值 > 0)
        {
            Data_单位主属性 data = collision.GetComponent<Data_单位主属性>();
            // The projectile's height must lie within one unit of the unit's span: with base 0 and
            // 身高 3, heights from -1 to 4 count.
            if (data != null && Data_主属性.判断_高度 + 1 >= data.判断_高度 && Data_主属性.判断_高度 - 1 <= data.判断_高度 + data.判断_身高 && 判断_目标判断(data))
            {
                Data_主属性.抗性_生命值 -= 1;
                float 攻击左右 = 1f;
                if (Data_主属性.移动_移动方向.x < 0)
                {
                    攻击左右 = -1;
                }
                输出.输出_伤害(data.gameObject, gameObject, Data_主属性.攻击_伤害, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 攻击左右, 伤害_属性类型.物理, 伤害_弹药类型.投掷, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);
                if (data.判断_体型 <= 2f)
                {
                    if (!data.抗性_防具_头部保护 || data.抗性_防具_生命值 <= 0)
                    {
                        // The stun chance in percent is 40 divided by 体型, so 体型 1 gives 40% and 体型
                        // 2 gives 20%, for 3 seconds. It is skipped for 体型 above 2 and for units
                        // whose head armor still has health.
                        if (Random.Range(0f, 100f) <= 40f / data.判断_体型)
                        {
                            输出.输出_状态(data, "晕厥", 3f);
                        }
                    }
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
        // Flying units are accepted here, along with ground, low-air and low units.
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.飞行)
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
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
}
