/*
 * Keeps a damp marker at mid-body height of its unit, including any lift, while 状态_潮湿 is positive.
 * Otherwise it destroys itself.
 */
using UnityEngine;

public class Buff_水炮菇潮湿效果 : MonoBehaviour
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
            if (Data_主属性.状态_潮湿 > 0)
            {
                // Half of the scaled height plus the lift.
                transform.position = Data_主属性.transform.position + new Vector3(0, Data_主属性.判断_身高 * 0.5f * Data_主属性.属性_尺寸 + Data_主属性.判断_高度);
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
