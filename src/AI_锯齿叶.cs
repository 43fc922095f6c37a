using UnityEngine;

/// <summary>
/// Sets 装备_锯齿叶 on the wearer while this decoration exists and clears it on destroy.
/// </summary>
public class AI_锯齿叶 : MonoBehaviour
{
    [Header("组件")]
    public Data_装备主属性 Data_主属性;

    // Start is called before the first frame update
    void Start()
    {
        if (Data_主属性.Data_主属性 != null)
        {
            Data_主属性.Data_主属性.装备_锯齿叶 = true;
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
            Data_主属性.Data_主属性.装备_锯齿叶 = false;
        }
    }
}
