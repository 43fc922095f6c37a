/*
 * Runs a lobbed projectile drawn with a DragonBones armature. Each physics tick it moves the root,
 * integrates a simulated height under gravity, and spins and raises the armature to match. Damage
 * is dealt only when a unit first enters the trigger. 判断_落地 delays the ground kill until the
 * projectile has come down to height 1. Once 抗性_生命值 is spent, the death animation plays once, and
 * the armature's "DEATH" frame event destroys the object.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
public class BAI_卷心菜投手子弹_旧 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    [Header("判断")]
    public bool 判断_落地;
    private void Start()
    {
        Data_主属性.Data_Arm.animation.Play("zd_stand", -1);
        FixedUpdate();
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
    }

    private void FixedUpdate()
    {
        // Unlike the scaled case, the height is used here as a local offset with no scale
        // correction.
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 100;
        if (Data_主属性.抗性_生命值 > 0)
        {
            Data_主属性.Data_Arm.transform.Rotate(new Vector3(0f, 0f, 1f) * Mathf.Sign(Data_主属性.移动_移动方向.x) * -600f * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
            // The root moves only while hits remain, so a spent projectile stays where it was hit
            // or landed.
            transform.Translate(Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.Self);
            Data_主属性.判断_高度 += Data_主属性.移动_Y速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_速度倍率;
            Data_主属性.移动_Y速度 -= 50 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_速度倍率;
            if (Data_主属性.判断_高度 < 0f)
            {
                Data_主属性.判断_高度 = 0;
                // The kill needs 判断_落地 to be set first. If one tick drops the height from above 1
                // to below 0, it is clamped to 0 and the flag is set below. The still-negative
                // velocity then pushes the height under zero again on the next tick, and that tick
                // kills the projectile.
                if (判断_落地)
                {
                    Data_主属性.抗性_生命值 = 0;
                }
            }
            if (!判断_落地)
            {
                // On first reaching height 1 or less, the collider is cycled so that units already
                // overlapping it produce a fresh OnTriggerEnter2D at the new height.
                if (Data_主属性.判断_高度 <= 1f)
                {
                    判断_落地 = true;
                    transform.GetComponent<Collider2D>().enabled = false;
                    transform.GetComponent<Collider2D>().enabled = true;
                }
            }
        }
        // The box is stretched back over the distance moved since the last tick so fast motion
        // cannot skip targets.
        Data_主属性.更新_碰撞箱更新();

        Data_主属性.碰撞_碰撞箱上位置 = transform.position.x;
        // Entry callbacks never repeat for a unit that is already overlapping, so cycling the
        // collider here lets a still-overlapping unit be tested again.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
            transform.GetComponent<Collider2D>().enabled = false;
            transform.GetComponent<Collider2D>().enabled = true;
        }

        if (Data_主属性.抗性_生命值 <= 0)
        {
            // Guarded by 状态_命中, the sound and the death animation start once; timeScale is set to
            // 1 so the death animation plays at normal speed.
            if (!Data_主属性.状态_命中)
            {
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                Data_主属性.状态_命中 = true;
                Data_主属性.Data_Arm.animation.Play("zd_death", -1);
                Data_主属性.Data_Arm.animation.timeScale = 1;
                Data_主属性.Data_Arm.transform.Rotate(new Vector3(0f, 0f, 1f) * Random.Range(0f, 360f));
            }
        }
    }
    private void Update()
    {
    }
    /// <summary>
    /// This fires once per contact. A unit that enters at the wrong height is retried only after
    /// the collider is cycled.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data_主属性.抗性_生命值 > 0)
        {
            Data_单位主属性 data = collision.GetComponent<Data_单位主属性>();
            // Height overlap here uses 0.5 of slack against the span from base height to base +
            // body height.
            if (data != null && Data_主属性.判断_高度 + 0.5f >= data.判断_高度 && Data_主属性.判断_高度 - 0.5f <= data.判断_高度 + data.判断_身高 && 判断_目标判断(data))
            {
                Data_主属性.抗性_生命值 -= 1;
                float 方向 = 1f;
                if (Data_主属性.移动_移动方向.x < 0)
                {
                    方向 = -1;
                }
                输出.输出_伤害(data.gameObject, gameObject, Data_主属性.攻击_伤害, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 方向, 伤害_属性类型.物理, 伤害_弹药类型.投掷, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);
                if (data.判断_体型 <= 2f)
                {
                    if (!data.抗性_防具_头部保护 || data.抗性_防具_生命值 <= 0)
                    {
                        // A 50 / 体型 percent chance, for example 25% at 体型 2, applies a 4-second 晕厥
                        // to small units whose head is unprotected or whose armor has no health
                        // left.
                        if (Random.Range(0f, 100f) <= 50f / data.判断_体型)
                        {
                            输出.输出_状态(data, "晕厥", 4f);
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
        // Flying units are rejected; only ground, low-air and low collision types qualify.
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

    private void 响应_事件响应(string type, EventObject obj)
    {
        // Only the frame event named "DEATH" removes the object; other frame events are ignored.
        if (obj.name == "DEATH")
        {
            Destroy(gameObject);
        }
    }
}
