using DragonBones;
using UnityEngine;
using UnityEngine.Rendering.Universal;

/// <summary>
/// Runs the countdown from day to night; the last instance to wake becomes the shared GetManager.
/// </summary>
public class Data_昼夜控制主属性 : MonoBehaviour
{

    [Header("初始化单例")]
    public static Data_昼夜控制主属性 GetManager;

    public float 时间 = 100;
    public float 时间速度 = 1f;
    public float 黑夜光照系数 = 0.4f;
    public float 黑夜明暗系数 = 0.25f;

    public Light2D 灯光;

    public SpriteRenderer 白天背景;
    public SpriteRenderer 黑夜背景;

    void Awake()
    {
        GetManager = this;
    }

    void Start()
    {

    }

    void Update()
    {
        时间 = 时间 - (时间速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        if (时间 < 0)
        {
            时间 = 0;
        }

        // Over the last 25 units, 白天比例 goes from 1 to 0; for example, at 时间 = 12.5, 白天比例 = 0.5,
        // the light intensity is 0.625 with the default 0.25, and the lighting factor is 0.3.
        if (时间 <= 25)
        {
            float 白天比例 = 时间 / 25;
            白天背景.color = new Color(1, 1, 1, 白天比例);
            黑夜背景.color = new Color(1, 1, 1, 1 - 白天比例);
            灯光.intensity = 黑夜明暗系数 + (1 - 黑夜明暗系数) * 白天比例;

            Manager_游戏管理器.GetManager.游戏属性_光照系数 = 0.1f + 黑夜光照系数 * (1 - 白天比例);

            // Daytime ends at 10, before the fade finishes, and nothing here sets it back to true.
            if (时间 <= 10)
            {
                Manager_游戏管理器.GetManager.游戏属性_白天 = false;
            }
        }
    }
}
