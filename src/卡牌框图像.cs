/*
 * Sets a UI image to one sprite from everything loaded under UI_卡牌框, picking a fixed index by card
 * frame type.
 */
using UnityEngine;

using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class 卡牌框图像
{
    public static void 输出_图片(卡牌框类型 类型, Image 图像)
    {
        object[] 卡牌框资源 = Resources.LoadAll("UI_卡牌框");

        // 初始, 植物 and 割草机 share index 10, and any other value leaves the sprite unchanged.
        switch (类型)
        {
            case 卡牌框类型.初始:
                图像.sprite = (Sprite)卡牌框资源[10];
                break;
            case 卡牌框类型.植物:
                图像.sprite = (Sprite)卡牌框资源[10];
                break;
            case 卡牌框类型.升级:
                图像.sprite = (Sprite)卡牌框资源[11];
                break;
            case 卡牌框类型.技能:
                图像.sprite = (Sprite)卡牌框资源[12];
                break;
            case 卡牌框类型.装备:
                图像.sprite = (Sprite)卡牌框资源[13];
                break;
            case 卡牌框类型.割草机:
                图像.sprite = (Sprite)卡牌框资源[10];
                break;
        }
    }
}
