/*
 * Makes a dropped item follow a unit's head bone. Its root slides along the ground toward the
 * bone's x, while its image rises or falls toward the bone's height. While the unit plays xq_idle,
 * the item sits directly under the head and its timer runs down, shrinking it toward 0.2 scale and
 * destroying it at zero. It is also destroyed when the unit is missing or the unit's health
 * reaches 0.
 */
using Spine;
using UnityEngine;

public class Data_铁制品掉落物主属性 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    public SpriteRenderer Data_图像;

    [Header("属性")]
    public float 属性_时间 = 12;
    public float 属性_时间上限 = 12;

    public float 属性_尺寸 = 1;

    public float 属性_高度;
    public float 属性_方向;

    void Start()
    {
        Update();
    }

    void Update()
    {
        if (Data_主属性 != null)
        {
            if (Data_主属性.抗性_生命值 <= 0)
            {
                Destroy(gameObject);
            }

            Vector3 目标位置 = new Vector3(0, 0, 0);

            Bone 当前骨骼 = Data_主属性.Data_Ske.Skeleton.FindBone("头部节点");
            // The bone's x is mirrored by the unit's facing, and both axes are scaled by the
            // unit's size.
            目标位置 = Data_主属性.transform.position + new Vector3(当前骨骼.WorldX * Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, 当前骨骼.WorldY * Data_主属性.属性_尺寸);

            Vector3 速度 = (new Vector3(目标位置.x, Data_主属性.transform.position.y, 0) - transform.position).normalized * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 24;
            Data_图像.transform.position = new Vector3(transform.position.x, transform.position.y + 属性_高度);

            if (属性_高度 > 当前骨骼.WorldY * Data_主属性.属性_尺寸)
            {
                属性_高度 = 属性_高度 - Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 5;
            }
            if (属性_高度 < 当前骨骼.WorldY * Data_主属性.属性_尺寸)
            {
                属性_高度 = 属性_高度 + Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 5;
            }

            // Snaps the height once it is within one frame's step, so it does not oscillate around
            // the target.
            if (Mathf.Abs(属性_高度 - 当前骨骼.WorldY * Data_主属性.属性_尺寸) < Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 5)
            {
                属性_高度 = 当前骨骼.WorldY * Data_主属性.属性_尺寸;
            }

            if (Data_主属性.动画_当前动画 == "xq_idle")
            {
                transform.position = new Vector3(目标位置.x, Data_主属性.transform.position.y, 0);
            }
            else
            {
                transform.Translate(速度);
                if (Vector3.Distance(transform.position, new Vector3(目标位置.x, Data_主属性.transform.position.y, 0)) <= 1.5f)
                {
                    transform.position = new Vector3(目标位置.x, Data_主属性.transform.position.y, 0);
                    属性_高度 = 当前骨骼.WorldY * Data_主属性.属性_尺寸;
                }
            }

            // Scale runs from 1 at full time down to 0.2 at zero; for example, 6 of 12 seconds
            // gives 0.2 + 0.5 * 0.8 = 0.6, and x is flipped by the direction.
            transform.localScale = new Vector3((0.2f + 属性_时间 / 属性_时间上限 * 0.8f) * 属性_方向 * 属性_尺寸, (0.2f + 属性_时间 / 属性_时间上限 * 0.8f) * 属性_尺寸);

            if (Data_主属性.动画_当前动画 == "xq_idle")
            {
                属性_时间 = 属性_时间 - Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
                if (属性_时间 <= 0)
                {
                    Destroy(gameObject);
                }
            }


        }
        else
        {
            Destroy(gameObject);
        }
    }
}
