using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A banner of Data_刷怪器: shows 文字 (文字_En in English), shrinks from 初始大小 to 结束大小 over
/// 持续时间, then hands 类型 back to the spawner's 事件_提示文字事件 and removes itself.
/// </summary>
public class Data_开始提示文字 : MonoBehaviour
{
    [Header("属性")]
    public string 类型;
    public string 文字;
    public string 文字_En;

    [Header("动画")]
    public float 初始大小 = 1;
    public float 结束大小 = 1;
    public float 持续时间 = 1;
    private float 时间;

    // The spawner fills the fields right after Instantiate, so they are read here, not in Awake.
    void Start()
    {
        Text UI_文字 = gameObject.GetComponentInChildren<Text>();
        UI_文字.text = 文字;
        if (PlayerPrefs.GetInt("设置_英语") == 1)
        {
            UI_文字.text = 文字_En;
        }
    }

    // Counts Time.deltaTime alone: the game speed is set to 1 only at the end of the start chain.
    void Update()
    {
        时间 += Time.deltaTime;
        transform.localScale = new Vector3(1, 1, 1) * Mathf.Lerp(初始大小, 结束大小, 时间 / 持续时间);
        if (时间 >= 持续时间)
        {
            FindObjectOfType<Data_刷怪器>().事件_提示文字事件(类型);
            Destroy(gameObject);
        }
    }
}
