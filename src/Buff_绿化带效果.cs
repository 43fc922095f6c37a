/*
 * Pins a greenbelt visual to its unit while 状态_Buff_绿化带 is positive, and the effects setting
 * toggles the visual's first child. When the status ends or the unit is null, the object destroys
 * itself.
 */
using UnityEngine;

public class Buff_绿化带效果 : MonoBehaviour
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
            if (Data_主属性.状态_Buff_绿化带 > 0)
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
