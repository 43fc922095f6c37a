/*
 * Animates a thrown-off piece: the root drifts sideways while the child image arcs up, falls under
 * gravity and spins, all scaled by the game speed. Each landing clamps the image to the floor
 * height plus its thickness and gives a smaller bounce, 3 and then 1.5. After the first landing
 * the lifetime drains and sideways speed eases to zero. The sprite fades once the lifetime drops
 * to 1, and the object is destroyed at 0.
 */
using UnityEngine;

public class Data_断肢主属性 : MonoBehaviour
{

    public Transform 图像;
    public float 尺寸;

    public float Y落点;
    public float Y速度;
    public float Y厚度;

    public float X速度;

    public float R速度;

    private float 生命周期 = 2;

    public int 落地次数;

    void Start()
    {
        Y速度 = Y速度 + Random.Range(3f, 5f);
        X速度 = X速度 + Random.Range(-4f, 4f);
        R速度 = R速度 + Random.Range(-1f, 1f);

        // Keeps only the sign of the randomised spin and replaces its size with roughly 200 to 400
        // degrees per second.
        if (R速度 > 0)
        {
            R速度 = Random.Range(200, 400);
        }
        else
        {
            R速度 = Random.Range(-200, -400);
        }
    }

    void Update()
    {
        // Lower positions draw in front; for example, y = 2 gives (int)(-200) + 100 = -100.
        图像.GetComponent<SpriteRenderer>().sortingOrder = (int)(transform.position.y * -100) + 100;

        transform.Translate(new Vector2(X速度, 0) * 尺寸 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        图像.Translate(new Vector2(0, Y速度) * 尺寸 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);
        图像.Rotate(new Vector3(0, 0, R速度) * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);

        Y速度 = Y速度 - 20 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        R速度 = Mathf.Lerp(R速度, 0f, Time.deltaTime * 3);


        if (落地次数 > 0)
        {
            生命周期 -= 1.5f * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
            X速度 = Mathf.Lerp(X速度, 0, Time.deltaTime * 4);
        }
        if (生命周期 <= 1)
        {
            图像.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 生命周期);
        }

        if (生命周期 <= 0)
        {
            Destroy(gameObject);
        }

        if (图像.position.y < Y落点 + Y厚度 * 尺寸)
        {
            图像.position = new Vector2(图像.position.x, Y落点 + Y厚度 * 尺寸);
            落地次数 += 1;
            if (落地次数 == 1)
            {
                Y速度 = 3;
            }
            if (落地次数 == 2)
            {
                Y速度 = 1.5f;
            }
        }
    }
}
