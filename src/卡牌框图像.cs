using UnityEngine;

using UnityEngine.UI;
using Spine.Unity;
using Spine;

/// <summary>
/// Picks the frame sprite by fixed index into everything loaded from the card-frame resources
/// folder, so those indexes depend on the folder's contents and load order.
/// </summary>
public class 卡牌框图像
{
    public static void 输出_图片(卡牌框类型 K, Image S)
    {
        var SS = Resources.LoadAll("UI_卡牌框");
        object[] sA = SS;

        // Starting, plant and mower frames share index 10. Any type not listed leaves the sprite
        // unchanged.
        switch (K)
        {
            case 卡牌框类型.初始:
                S.sprite = (Sprite)sA[10];
                break;
            case 卡牌框类型.植物:
                S.sprite = (Sprite)sA[10];
                break;
            case 卡牌框类型.升级:
                S.sprite = (Sprite)sA[11];
                break;
            case 卡牌框类型.技能:
                S.sprite = (Sprite)sA[12];
                break;
            case 卡牌框类型.装备:
                S.sprite = (Sprite)sA[13];
                break;
            case 卡牌框类型.割草机:
                S.sprite = (Sprite)sA[10];
                break;
        }
    }
}
