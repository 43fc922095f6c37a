/*
 * Moves a cursor sprite to the mouse's world position. When a collider tagged 地图格子 lies under the
 * cursor, it snaps a second grid highlight onto that tile's position.
 */
using UnityEngine;

public class Data_瞄准器 : MonoBehaviour
{
    public SpriteRenderer 图像_瞄准器;
    public SpriteRenderer 图像_格子瞄准器;

    void Start()
    {

    }

    void Update()
    {
        Vector3 鼠标位置 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        鼠标位置.z = 0;
        图像_瞄准器.transform.position = 鼠标位置;

        Collider2D[] 光标下碰撞体 = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        if (光标下碰撞体.Length != 0)
        {
            for (int i = 0; i < 光标下碰撞体.Length; i++)
            {
                if (光标下碰撞体[i].gameObject.tag == "地图格子")
                {
                    图像_格子瞄准器.enabled = true;
                    图像_格子瞄准器.transform.position = 光标下碰撞体[i].transform.position;
                }
            }
        }
        // The grid highlight keeps its last tile until the cursor is more than 3 units away from
        // it, and then hides.
        if (Vector3.Distance(图像_瞄准器.transform.position, 图像_格子瞄准器.transform.position) > 3)
        {
            图像_格子瞄准器.enabled = false;
        }
    }
}
