using UnityEngine;

/// <summary>
/// Shakes the main camera. The shake fades out over 震动_持续时间 of Time.deltaTime (the game speed
/// does not slow it) and leaves the camera where it stood before the first of overlapping shakes.
/// </summary>
public class Manager_镜头管理器 : MonoBehaviour
{
    [Header("初始化单例")]
    public static Manager_镜头管理器 GetManager;

    [Header("震动")]
    public float 震动_持续时间 = 0.3f;
    private float 震动_强度;
    private float 震动_剩余时间;
    private Vector3 震动_原位置;

    void Awake()
    {
        GetManager = this;
    }

    public void 震动(float 强度)
    {
        if (震动_剩余时间 <= 0)
        {
            震动_原位置 = Camera.main.transform.position;
        }
        震动_强度 = 强度;
        震动_剩余时间 = 震动_持续时间;
    }

    void Update()
    {
        if (震动_剩余时间 > 0)
        {
            震动_剩余时间 -= Time.deltaTime;
            // The offset shrinks with the time left, and the last step puts the camera back.
            Vector3 偏移 = Vector3.zero;
            if (震动_剩余时间 > 0)
            {
                float 幅度 = 震动_强度 * 震动_剩余时间 / 震动_持续时间;
                偏移 = new Vector3(Random.Range(-幅度, 幅度), Random.Range(-幅度, 幅度), 0);
            }
            Camera.main.transform.position = 震动_原位置 + 偏移;
        }
    }
}
