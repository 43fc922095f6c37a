/*
 * Spins its transform 80 degrees per second times game speed, signed by the assigned unit's
 * forward direction, and stays still while no unit is assigned.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using DragonBones;

public class BAI_繁花守卫子弹支点 : MonoBehaviour
{
    [Header("组件")]
    //公共属性
    public Data_单位主属性 Data_主属性;

    private void Start()
    {
        
    }

    private void Update()
    {
        if(Data_主属性 != null)
        {
            transform.Rotate(new Vector3(0, 0, 1f) * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * (-80f) * Data_主属性.移动_前进方向);
        }
    }
}
