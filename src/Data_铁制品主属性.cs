using UnityEngine;

/// <summary>
/// Holds only data: whether an iron item exists, its position key and its sprite.
/// </summary>
public class Data_铁制品主属性 : MonoBehaviour
{
    [Header("属性")]
    public bool 属性_铁制品存在;
    public string 属性_铁制品位置;
    public Sprite 属性_铁制品图像;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
