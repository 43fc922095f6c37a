/*
 * Follows the unit while 状态_蘑菇睡觉 is true, and destroys itself once it is false or the unit is
 * null.
 */
using UnityEngine;

public class Buff_蘑菇睡觉效果 : MonoBehaviour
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
            if (Data_主属性.状态_蘑菇睡觉)
            {
                transform.position = Data_主属性.transform.position;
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
