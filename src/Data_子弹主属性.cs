using DragonBones;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Every bullet's data; the bullet's own script moves it and deals its hits.
/// </summary>
public class Data_子弹主属性 : MonoBehaviour
{
    [Header("组件")]
    public SkeletonAnimation Data_Ske;
    public UnityArmatureComponent Data_Arm;
    public BoxCollider2D Data_Col;

    [Header("判断")]
    public int 判断_阵营;
    public int 判断_行;
    public float 判断_高度;
    public Data_单位主属性 判断_主人;
    public Data_单位主属性 判断_当前目标;
    public Data_单位主属性 判断_火焰目标;

    [Header("抗性")]
    public float 抗性_生命值 = 1;
    public float 抗性_生命值_上限 = 1;
    public float 抗性_生命周期;

    [Header("攻击")]
    public float 攻击_伤害;
    public float 攻击_力度;
    public float 攻击_击退;
    public float 攻击_破甲比例;
    public float 攻击_防具穿透;

    [Header("移动")]
    public Vector2 移动_移动方向;
    public float 移动_移动速度;
    public float 移动_速度倍率 = 1;
    public float 移动_Y速度;
    public float 移动_前进方向 = 1;
    public Vector2 移动_目标点;

    [Header("碰撞")]
    public float 碰撞_碰撞箱上位置;
    public float 碰撞_碰撞箱厚度 = 0.3f;
    public bool 碰撞_初始化;

    [Header("状态")]
    public bool 状态_命中;

    /// <summary>
    /// Stretches Data_Col back from the bullet over twice the distance from 碰撞_碰撞箱上位置, plus the
    /// thickness, so the box still covers that path after the bullet's next move and a fast bullet
    /// cannot pass a unit between two steps. The callers store the new x in 碰撞_碰撞箱上位置 after
    /// this call (the Spine bullets keep the shooter's value on their first step).
    /// </summary>
    public void 更新_碰撞箱更新()
    {
        float 长度 = Mathf.Abs(transform.position.x - 碰撞_碰撞箱上位置) * 2;
        Data_Col.size = new Vector2(长度 + 碰撞_碰撞箱厚度, Data_Col.size.y);
        Data_Col.offset = new Vector2(-长度 / 2, Data_Col.offset.y);
    }
}
