/*
 * Tracks which units are inside a melee trigger. Each entering unit is added to the owner's
 * current target collection and removed again on exit.
 */
using System.Collections.Generic;
using UnityEngine;

public class Data_近战碰撞主属性 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;

    void Start()
    {

    }

    void Update()
    {

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Data_单位主属性 碰撞对象 = collision.GetComponent<Data_单位主属性>();

        // Colliders without a unit component are ignored.
        if (碰撞对象 != null)
        {
            Data_主属性.判断_当前目标集.Add(碰撞对象);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        Data_单位主属性 碰撞对象 = collision.GetComponent<Data_单位主属性>();

        if (碰撞对象 != null)
        {
            Data_主属性.判断_当前目标集.Remove(碰撞对象);
        }
    }
}
