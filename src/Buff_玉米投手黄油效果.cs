/*
 * Clears the butter status once the unit's life reaches its corpse threshold. The marker is
 * removed the next frame when the status is no longer positive.
 */
using UnityEngine;

public class Buff_玉米投手黄油效果 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    void Start()
    {

    }
    void Update()
    {
        if (Data_主属性 != null)
        {
            if (Data_主属性.状态_Buff_玉米投手黄油 > 0)
            {
                if (Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值_尸体)
                {
                    Data_主属性.状态_Buff_玉米投手黄油 = 0;
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
