using UnityEngine;

/// <summary>
/// A sun thrown by a producer: it flies with 速度_X速度 / 速度_Y速度 under the same gravity of 20 as
/// Data_断肢主属性 and stays where it lands on 位置_Y落点.
/// </summary>
public class Data_阳光 : MonoBehaviour
{
    [Header("属性")]
    public int 属性_阳光值 = 25;

    [Header("速度")]
    public float 速度_X速度;
    public float 速度_Y速度;

    [Header("位置")]
    public float 位置_Y落点;

    private bool 状态_落地;

    void Update()
    {
        if (状态_落地)
        {
            return;
        }
        float 时间 = Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        transform.Translate(new Vector2(速度_X速度, 速度_Y速度) * 时间);
        速度_Y速度 = 速度_Y速度 - 20 * 时间;

        if (transform.position.y < 位置_Y落点)
        {
            transform.position = new Vector3(transform.position.x, 位置_Y落点, transform.position.z);
            状态_落地 = true;
        }
    }
}
