/*
 * Thrown projectile that homes horizontally on a fixed 移动_目标点 while a separate height rises and
 * falls under a gravity of 50. Both are scaled by game speed, and the height also by 移动_速度倍率.
 * Falling below zero height kills it. That plays a hit sound and the death animation, and may
 * spawn a pigeon unit at the target point that takes this projectile's side and forward direction.
 * Spine's DEATH_END event removes the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class BAI_养鸽僵尸面包屑 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;

    [Header("物体")]
    public GameObject 物体_僵尸鸽子;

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
            // The spin is 900 degrees per second against travel, making the arc visibly tumble.
            Data_主属性.Data_Ske.transform.Rotate(new Vector3(0, 0, 1) * Mathf.Sign(Data_主属性.移动_移动方向.x) * -900 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);

            // Height moves with the old velocity before gravity applies; at Y速度 10, deltaTime 0.02
            // and multipliers 1, height gains 0.2 and velocity drops to 9.
            Data_主属性.判断_高度 += Data_主属性.移动_Y速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_速度倍率;
            Data_主属性.移动_Y速度 -= 50 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_速度倍率;

            if (Data_主属性.判断_高度 < 0)
            {
                // 高度过低，死亡。
                Data_主属性.判断_高度 = 0;
                Data_主属性.抗性_生命值 = 0;
            }
        }

        if (Data_主属性.抗性_生命值 > 0)
        {
            // Direction is recomputed toward the target every step, so the path bends onto it.
            Data_主属性.移动_移动方向 = (Vector2)((Vector3)Data_主属性.移动_目标点 - this.transform.position).normalized;
            this.transform.Translate(Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);

            // Snapping when within one step's travel stops it overshooting and jittering across
            // the target.
            if (Vector3.Distance(this.transform.position, Data_主属性.移动_目标点) <= (Data_主属性.移动_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度))
            {
                this.transform.position = Data_主属性.移动_目标点;
            }
        }

        if (Data_主属性.抗性_生命值 <= 0 && !Data_主属性.状态_命中)
        {
            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

            Data_主属性.状态_命中 = true;
            Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "zd_death", false);

            // 养鸽僵尸不同——有上限限制
            int 数量 = GameObject.FindGameObjectsWithTag("僵尸鸽子").Length;
            // A pigeon spawns only while fewer than 60 objects tagged 僵尸鸽子 exist; otherwise the
            // crumb just dies.
            if (数量 < 60)
            {
                // The pigeon appears at the target point, not where the crumb landed.
                var 鸽子 = Instantiate(物体_僵尸鸽子, Data_主属性.移动_目标点, Quaternion.identity).GetComponent<Data_单位主属性>();

                鸽子.判断_阵营 = Data_主属性.判断_阵营;
                鸽子.移动_前进方向 = Data_主属性.移动_前进方向;
            }
        }
    }

    private void Update()
    {
    }

    void 响应_事件响应(Spine.TrackEntry Track, Spine.Event E)
    {
        if (E.String == "DEATH_END")
        {
            Destroy(this.gameObject);
        }
    }
}
