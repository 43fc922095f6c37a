using UnityEngine;

/// <summary>
/// Marks the wearer with 标签_花朵 while this decoration exists and removes it on destroy.
/// </summary>
public class AI_插花 : MonoBehaviour
{
    [Header("组件")]
    public Data_装备主属性 Data_主属性;

    // Start is called before the first frame update
    void Start()
    {
        if (Data_主属性.Data_主属性 != null)
        {
            Data_主属性.Data_主属性.标签_花朵 = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Clearing here assumes no other source set the same flag on this wearer.
    /// </summary>
    public void OnDestroy()
    {
        if (Data_主属性.Data_主属性 != null)
        {
            Data_主属性.Data_主属性.标签_花朵 = false;
        }
    }
}
