using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the UI state that the spawner and the units read.
/// </summary>
public class Manager_UI管理器 : MonoBehaviour
{
    [Header("初始化单例")]
    public static Manager_UI管理器 GetManager;

    [Header("状态")]
    public bool 沙盒_沙盒模式;
    public bool 状态_开始战斗;

    [Header("被动技能")]
    public bool 被动技能_晋升;
    public bool 被动技能_绿化带;

    [Header("卡牌")]
    public Transform UI_携带卡牌框;

    [Header("关卡进度条")]
    public Transform 关卡进度条_UI;
    public Image 关卡进度条_进度;
    public Transform 关卡进度条_僵尸头;
    public GameObject 关卡进度条_旗帜;

    void Awake()
    {
        GetManager = this;
    }
}
