using UnityEngine;

/// <summary>
/// A card under Manager_UI管理器.UI_携带卡牌框; the spawner switches it from carry to battle mode.
/// </summary>
public class Data_UI_卡牌 : MonoBehaviour
{
    [Header("属性")]
    public string 属性_单位名字;
    public bool 属性_携带卡牌框;
    public bool 属性_战斗卡牌框;
}
