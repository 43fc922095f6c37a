/*
 * Keeps an equipment object on its unit's position. It destroys itself when the unit is gone or
 * the unit's equipped name no longer matches its own.
 */
using UnityEngine;

public class Data_装备主属性 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;

    [Header("属性")]
    public string 属性_名字;

    void Start()
    {

    }

    void Update()
    {
        if (Data_主属性 == null)
        {
            Destroy(gameObject);
            return;
        }
        if (Data_主属性.装备_名字 != 属性_名字)
        {
            Destroy(gameObject);
            return;
        }

        transform.position = Data_主属性.transform.position;
    }
}
