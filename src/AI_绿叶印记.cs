/*
 * Sets the 装备_绿叶印记 flag on the linked unit data in Start and clears it in OnDestroy, skipping both
 * when no unit data is linked.
 */
using UnityEngine;

public class AI_绿叶印记 : MonoBehaviour
{
    [Header("组件")]
    public Data_装备主属性 Data_主属性;

    void Start()
    {
        if (Data_主属性.Data_主属性 != null)
        {
            Data_主属性.Data_主属性.装备_绿叶印记 = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnDestroy()
    {
        if (Data_主属性.Data_主属性 != null)
        {
            Data_主属性.Data_主属性.装备_绿叶印记 = false;
        }
    }
}
