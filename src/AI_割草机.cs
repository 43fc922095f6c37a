/*
 * Stands idle until a living, non-Boss unit from another side enters its trigger. It then zeroes
 * that unit's health, turns the unit against its own travel direction and starts driving along
 * 移动_前进方向. Update mirrors the object through its x scale, restarts the Spine loop only when the
 * requested animation changes, and sorts by height on screen.
 */
using UnityEngine;

public class AI_割草机 : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation Data_Ske; // Ske直接读取
    
    public bool 状态_启动;
    public float 属性_停顿;

    // 读取最终结果
    public string 动画_当前动画;    // 用来输入读取动作状态（播放之前）
    public string 动画_播放动画;    // 用来存储动作状态读取动作状态（播放之后）

    public int 判断_阵营 = 1;
    public float 移动_前进方向 = 1;
    public float 属性_速度 = 6; 

    private void Start()
    {
        动画_当前动画 = "idle";
        // Running Update once here applies scale, animation and sorting before the first frame is
        // drawn.
        Update();
    }

    private void Update()
    {
        this.transform.localScale = new Vector3(移动_前进方向, 1, 1);

        // The animation name is compared before this frame's state sets it, so a switch to walk
        // plays on the next frame, as track 0 looping walk0.
        if (动画_当前动画 != 动画_播放动画)
        {
            动画_播放动画 = 动画_当前动画;
            Data_Ske.AnimationState.SetAnimation(0, 动画_播放动画 + "0", true);
        }

        if (状态_启动)
        {
            动画_当前动画 = "walk";

            // Each kill resets the pause to 0.25 s of scaled time, holding speed at 2 while it
            // counts down.
            if (属性_停顿 > 0)
            {
                属性_停顿 -= Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;

                属性_速度 = 2;
                this.transform.Translate(new Vector3(移动_前进方向, 0, 0) * 属性_速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
            }
            else
            {
                // Eases speed back toward 6; at deltaTime 0.02 and game speed 1, t is 0.04, so 2
                // becomes 2.16 that frame.
                属性_速度 = Mathf.Lerp(属性_速度, 6, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 2);
                this.transform.Translate(new Vector3(移动_前进方向, 0, 0) * 属性_速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
            }
        }
        else
        {
            动画_当前动画 = "idle";
        }

        // Lower objects draw in front: y 1.5 gives order -150, y -1 gives 100.
        Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Data_单位主属性 data = collision.GetComponent<Data_单位主属性>();
        if(data != null && !data.判断_标签_Boss && data.抗性_生命值 > 0)
        {
            if(data.判断_阵营 != 判断_阵营)
            {
                状态_启动 = true;
                属性_停顿 = 0.25f;

                data.抗性_生命值 = 0;
                data.移动_当前方向 = -移动_前进方向;
            }
        }
    }
}
