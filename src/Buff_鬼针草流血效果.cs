/*
 * Pins a bleed visual to its unit while 状态_鬼针草流血 is positive and toggles the child from the
 * effects setting. When the status ends or the unit is null, it destroys itself.
 */
using UnityEngine;

public class Buff_鬼针草流血效果 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    void Start()
    {
        
    }
    void Update()
    {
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
            if (Data_主属性.状态_鬼针草流血 > 0)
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
