using UnityEngine;

// 动画控制组件
public class Data_动画控制 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Removes the whole object. It is a public method with no caller in this class.
    /// </summary>
    public void 动画结束()
    {
        Destroy(this.gameObject);
    }
}
