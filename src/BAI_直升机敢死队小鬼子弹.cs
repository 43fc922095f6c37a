/*
 * Projectile that travels in world space while its height changes at a constant 移动_Y速度, with no
 * gravity, and dies once the height goes below zero. While alive it can hit on every physics step
 * it overlaps a valid enemy whose height band is close enough. Each hit costs one health. On death
 * it plays a sound and the death animation, turns off the bullet light, lights the explosion, and
 * waits for Spine's DEATH_END event to destroy itself. A stored 判断_当前目标 that stops passing 判断_目标判断
 * is cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class BAI_直升机敢死队小鬼子弹 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;

    [Header("灯光")]
    public Data_灯光主属性 灯光_子弹灯光;

    public Data_灯光主属性 灯光_爆炸灯光;

    [Header("判断")]
    public bool 判断_落地;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    // Start is called before the first frame update
    void Start()
    {
        Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "zd_idle", true);
        FixedUpdate();

        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应; // 注册事件。
    }

    private void FixedUpdate()
    {
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / this.transform.localScale.y);
        Data_主属性.Data_Ske.GetComponent<MeshRenderer>().sortingOrder = (int)(this.transform.position.y * -100) + 100;

        if (Data_主属性.抗性_生命值 > 0)
        {
            // The check runs before the height update, so a negative height is caught one step
            // late and clamped to 0.
            if (Data_主属性.判断_高度 < 0)
            {
                // 高度过低，死亡。
                Data_主属性.判断_高度 = 0;
                Data_主属性.抗性_生命值 = 0;
            }
            else
            {
                Data_主属性.判断_高度 += Data_主属性.移动_Y速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
            }
        }

        Data_主属性.更新_碰撞箱更新();
        // The x position is recorded every step, including the first call from Start.
        Data_主属性.碰撞_碰撞箱上位置 = this.transform.position.x;

        if (Data_主属性.抗性_生命值 > 0)
        {
            this.transform.Translate(Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);
        }

        // 判断目标是否仍有效。
        if (Data_主属性.判断_当前目标 != null)
        {
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                // 清空目标。
                Data_主属性.判断_当前目标 = null;
                // Disabling and re-enabling the collider resets its contacts, so Unity reports
                // current overlaps again.
                this.transform.GetComponent<Collider2D>().enabled = false;
                this.transform.GetComponent<Collider2D>().enabled = true;
            }
        }

        if (Data_主属性.抗性_生命值 <= 0 && !Data_主属性.状态_命中)
        {
            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

            Data_主属性.状态_命中 = true;
            Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "zd_death", false);

            // Resets the animation speed so the death animation plays at normal rate.
            Data_主属性.Data_Ske.AnimationState.TimeScale = 1;
            灯光_子弹灯光.光照 = 0;
            灯光_爆炸灯光.光照 = 2;
        }
    }

    private void LateUpdate()
    {
    }

    private void Update()
    {
    }


    private void OnTriggerStay2D(Collider2D collision)
    {
        if (Data_主属性.抗性_生命值 > 0)
        {
            Data_单位主属性 data = collision.GetComponent<Data_单位主属性>();
            if (data != null)
            {
                // The bullet must be within 0.5 of the target's band; a target at height 0 with 身高
                // 2 accepts bullet heights from -0.5 to 2.5.
                if (Data_主属性.判断_高度 + 0.5f >= data.判断_高度 &&
                    Data_主属性.判断_高度 - 0.5f <= data.判断_高度 + data.判断_身高 &&
                    判断_目标判断(data))
                {
                    // 受到伤害。
                    Data_主属性.抗性_生命值 -= 1;

                    float 方向 = 1;
                    if(Data_主属性.移动_移动方向.x < 0)
                    {
                        方向 = -1;
                    }

                    // Damage here is energy-typed, while knockback still follows the travel sign.
                    输出.输出_伤害(data.gameObject, this.gameObject,
                        Data_主属性.攻击_伤害, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 方向,
                        伤害_属性类型.能量, 伤害_弹药类型.射击, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);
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

        // Flying targets are accepted here, along with ground, low-air and low types.
        if (data.判断_碰撞类型 != 单位_碰撞类型.平地 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.飞行) return false;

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
