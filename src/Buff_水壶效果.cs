/*
 * Keeps a watering-can visual on its unit's position while 状态_水壶 is above zero. It removes itself
 * when the status ends or the unit reference is null.
 */
using UnityEngine;

public class Buff_水壶效果 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    void Start()
    {
        
    }
    void Update()
    {
        // An effects setting of 1, which is also the default, shows the visual child.
        if (PlayerPrefs.GetInt("设置_显示效果", 1) == 1)
        {
            transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }

        if (Data_主属性 != null)
        {
            if (Data_主属性.状态_水壶 > 0)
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
