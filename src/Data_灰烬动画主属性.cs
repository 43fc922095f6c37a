/*
 * Plays a one-shot Spine animation and drops the object down to a landing height. It reacts to
 * animation events: DEATH_END destroys the object, while KD and GD set an attached light's base
 * brightness to 1 or 0. The light component then scales that value by the global lighting factor.
 */
using DragonBones;
using Spine;
using Spine.Unity;
using UnityEngine;

public class Data_灰烬动画主属性 : MonoBehaviour
{
    [Header("组件")]
    public UnityArmatureComponent Data_Arm;
    public SkeletonAnimation Data_Ske;
    public Data_灯光主属性 Data_Light;

    [Header("属性")]
    public string 属性_初始动画;
    public float 属性_落地Y;

    void Start()
    {
        Data_Ske.AnimationState.Event += 响应_事件响应;
        Data_Ske.AnimationState.SetAnimation(0, 属性_初始动画, false);
    }

    void Update()
    {
        // Playback speed is re-rolled every frame between 0.8 and 1.2 times the game speed, giving
        // a slight jitter.
        Data_Ske.AnimationState.TimeScale = Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        Data_Ske.GetComponent<MeshRenderer>().sortingOrder = (int)(transform.position.y * -100);

        if (transform.position.y > 属性_落地Y)
        {
            // Falls at 10 units per second times game speed; the following check snaps to the
            // landing height so the object never ends below it.
            transform.position = new Vector3(transform.position.x, transform.position.y - Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 10, 0);

            if (transform.position.y < 属性_落地Y)
            {
                transform.position = new Vector3(transform.position.x, 属性_落地Y, 0);
            }
        }
    }

    #region 事件响应
    void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        // Events are matched on their string payload, not on the event's name.
        switch (E.String)
        {
            //死亡动画播放完毕
            case "DEATH_END":
                Destroy(gameObject);
                break;
            case "KD":
                if (Data_Light != null)
                {
                    Data_Light.光照 = 1;
                }
                break;
            case "GD":
                if (Data_Light != null)
                {
                    Data_Light.光照 = 0;
                }
                break;
        }
    }
    #endregion
}
