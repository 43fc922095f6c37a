using UnityEngine;

public class Data_动画结束销毁 : MonoBehaviour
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
    /// Destroys the whole object. It is a public method with no caller in this class.
    /// </summary>
    public void 动画结束()
    {
        Destroy(this.gameObject);
    }
}
