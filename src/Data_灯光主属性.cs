/*
 * Sets a 2D light's brightness each frame to its base value times the game manager's lighting
 * factor, or times 0.25 when no manager exists.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class Data_灯光主属性 : MonoBehaviour
{
    public Light2D Data_Light;
    public float 光照;

    void Start()
    {
        Update();
    }

    void Update()
    {
        if (Manager_游戏管理器.GetManager != null)
        {
            Data_Light.intensity = 光照 * Manager_游戏管理器.GetManager.游戏属性_光照系数;
        }
        else
        {
            Data_Light.intensity = 光照 * 0.25f;
        }
    }
}
