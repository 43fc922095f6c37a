/*
 * Rolling projectile that moves in world space and spins its Spine visual against its travel
 * direction. It damages valid ground, prone or low enemies in its row, and each hit also sets the
 * target's 部件_击飞 values. When its health reaches zero in a physics step, it spawns four fragment
 * prefabs at offsets scaled by its y scale and destroys itself in that same step.
 */
using System.Collections.Generic;
using UnityEngine;

public class BAI_保龄球僵尸子弹 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;

    /// <summary>
    /// Each fragment prefab must carry a Data_断肢主属性 component, because it is read right after
    /// instantiation.
    /// </summary>
    [Header("物体")]
    public GameObject 物体_碎片1;
    public GameObject 物体_碎片2;
    public GameObject 物体_碎片3;
    public GameObject 物体_碎片4;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    private void Start()
    {
        Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "zd_idle", true);
        FixedUpdate();

        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应; // 注册事件。
    }

    private void FixedUpdate()
    {
        // The visual sits 0.5 above the root plus the current height, not scaled like height in
        // other projectiles.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, 0.5f + Data_主属性.判断_高度);
        Data_主属性.Data_Ske.GetComponent<MeshRenderer>().sortingOrder = (int)(this.transform.position.y * -100) + 100;

        Data_主属性.更新_碰撞箱更新();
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
            // Moving right spins clockwise at 400 degrees per second at game speed 1; moving left
            // reverses it, and an x of 0 counts as right.
            Data_主属性.Data_Ske.transform.Rotate(new Vector3(0, 0, 1) * Mathf.Sign(Data_主属性.移动_移动方向.x) * -400 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);
        }

        // No 状态_命中 guard is needed because the object is destroyed within this same block.
        if (Data_主属性.抗性_生命值 <= 0)
        {
            // 分碎。
            var 碎片1 = Instantiate(物体_碎片1, this.transform.position, Quaternion.identity).GetComponent<Data_断肢主属性>();
            // The four offsets are top-left (-0.5, 1), top-right (0.5, 1), bottom-left (-0.5, 0)
            // and bottom-right (0.5, 0), all times y scale; at scale 0.8 the top-left is (-0.4,
            // 0.8).
            碎片1.图像.localPosition = new Vector2(-0.5f * this.transform.localScale.y, 1 * this.transform.localScale.y);
            // Each fragment gets the ball's current y as Y落点 and its y scale as 尺寸.
            碎片1.Y落点 = this.transform.position.y;
            碎片1.尺寸 = this.transform.localScale.y;
            碎片1.图像.localScale = this.transform.localScale;

            var 碎片2 = Instantiate(物体_碎片2, this.transform.position, Quaternion.identity).GetComponent<Data_断肢主属性>();
            碎片2.图像.localPosition = new Vector2(0.5f * this.transform.localScale.y, 1 * this.transform.localScale.y);
            碎片2.Y落点 = this.transform.position.y;
            碎片2.尺寸 = this.transform.localScale.y;
            碎片2.图像.localScale = this.transform.localScale;

            var 碎片3 = Instantiate(物体_碎片3, this.transform.position, Quaternion.identity).GetComponent<Data_断肢主属性>();
            碎片3.图像.localPosition = new Vector2(-0.5f * this.transform.localScale.y, 0 * this.transform.localScale.y);
            碎片3.Y落点 = this.transform.position.y;
            碎片3.尺寸 = this.transform.localScale.y;
            碎片3.图像.localScale = this.transform.localScale;

            var 碎片4 = Instantiate(物体_碎片4, this.transform.position, Quaternion.identity).GetComponent<Data_断肢主属性>();
            碎片4.图像.localPosition = new Vector2(0.5f * this.transform.localScale.y, 0 * this.transform.localScale.y);
            碎片4.Y落点 = this.transform.position.y;
            碎片4.尺寸 = this.transform.localScale.y;
            碎片4.图像.localScale = this.transform.localScale;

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

                    // The sign of the travel x picks the knockback side; an x of 0 gives 1.
                    float 方向 = 1;
                    if(Data_主属性.移动_移动方向.x < 0)
                    {
                        方向 = -1;
                    }

                    输出.输出_伤害(data.gameObject, this.gameObject,
                        Data_主属性.攻击_伤害, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 方向,
                        伤害_属性类型.物理, 伤害_弹药类型.射击, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);

                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    // Launch values are set after damage: travel direction (1, 0) gives 击飞X 4,
                    // (-1, 0) gives -4, and 击飞Y is always 1.
                    data.部件_击飞X = Data_主属性.移动_移动方向.x * 4;
                    data.部件_击飞Y = 1;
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

        // Unlike flying targets, only ground, prone and low collision types can be struck.
        if (data.判断_碰撞类型 != 单位_碰撞类型.平地 && data.判断_碰撞类型 != 单位_碰撞类型.伏地 && data.判断_碰撞类型 != 单位_碰撞类型.低矮) return false;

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
