/*
 * Static helpers that apply faction, damage, knockback, healing, status effects and sound to game
 * objects. Faction setters store the side and move the object onto a physics layer for that side,
 * so side 1 and side 2 units, bullets and melee triggers sit on separate layers; any other side
 * value is ignored. Damage, knockback and healing are delivered by SendMessage with an object
 * array, so the target needs a matching handler method. Status helpers only ever extend a timer.
 * Sound plays on a new tagged object whose volume drops when the same clip is already loud.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class 输出
{
    #region 阵营
    public static void 输出_阵营_单位(Data_单位主属性 目标, int 阵营)
    {
        if (目标 != null)
        {
            switch (阵营)
            {
                case 1:
                    目标.判断_阵营 = 1;
                    目标.gameObject.layer = 6;
                    break;
                case 2:
                    目标.判断_阵营 = 2;
                    目标.gameObject.layer = 10;
                    break;
            }
        }
    }

    public static void 输出_阵营_子弹(Data_子弹主属性 目标, int 阵营)
    {
        if (目标 != null)
        {
            switch (阵营)
            {
                case 1:
                    目标.判断_阵营 = 1;
                    目标.gameObject.layer = 12;
                    break;
                case 2:
                    目标.判断_阵营 = 2;
                    目标.gameObject.layer = 13;
                    break;
            }
        }
    }

    public static void 输出_阵营_近战碰撞(Transform 目标, int 阵营)
    {
        if (目标 != null)
        {
            switch (阵营)
            {
                case 1:
                    目标.gameObject.layer = 15;
                    break;
                case 2:
                    目标.gameObject.layer = 16;
                    break;
            }
        }
    }
    #endregion

    #region 伤害
    public static void 输出_伤害(GameObject 攻击目标, GameObject 攻击者, float 伤害值, float 力度, float 击退, float 方向, 伤害_属性类型 伤害类型_属性类型, 伤害_弹药类型 伤害类型_弹药类型, float 破甲比例, float 防具穿透)
    {
        // Arguments travel in a fixed order; the receiving handler must unpack the array by the
        // same positions.
        攻击目标.SendMessage("事件响应_伤害", new object[] { 攻击目标, 攻击者, 伤害值, 力度, 击退, 方向, 伤害类型_属性类型, 伤害类型_弹药类型, 破甲比例, 防具穿透 });
    }
    #endregion

    #region 击退
    public static void 输出_击退(GameObject 攻击目标, float 击退, float 方向)
    {
        攻击目标.SendMessage("事件响应_击退", new object[] { 攻击目标, 击退, 方向 });
    }
    #endregion

    #region 治疗
    public static void 输出_治疗(GameObject 治疗目标, GameObject 治疗者, float 治疗值)
    {
        // The array has ten slots, like the damage call, but only the first three are filled and
        // the rest stay null.
        object[] 参数 = new object[10];
        参数[0] = 治疗目标;
        参数[1] = 治疗者;
        参数[2] = 治疗值;
        治疗目标.SendMessage("事件响应_治疗", 参数);
    }
    #endregion

    #region 状态应用
    public static void 输出_状态(Data_单位主属性 目标, string 状态, float 状态时间)
    {
        if (目标 != null)
        {
            switch (状态)
            {
                case "冰冻":
                    // Keeps the longer of the current and new durations; for example, with 2
                    // seconds left, a 5-second apply gives 5, while a 1-second apply leaves 2.
                    if (目标.状态_冰冻 < 状态时间)
                    {
                        目标.状态_冰冻 = 状态时间;
                    }
                    break;
                case "深度冰冻":
                    if (目标.状态_深度冰冻 < 状态时间)
                    {
                        目标.状态_深度冰冻 = 状态时间;
                    }
                    break;
                case "潮湿":
                    if (目标.状态_潮湿 < 状态时间)
                    {
                        目标.状态_潮湿 = 状态时间;
                    }
                    break;

                case "鬼针草流血":
                    if (目标.状态_鬼针草流血 < 状态时间)
                    {
                        目标.状态_鬼针草流血 = 状态时间;
                    }
                    break;
                case "寒冰豌豆_脆弱冰冻":
                    if (目标.状态_寒冰豌豆_脆弱冰冻 < 状态时间)
                    {
                        目标.状态_寒冰豌豆_脆弱冰冻 = 状态时间;
                    }
                    break;

                case "受伤":
                    if (目标.状态_受伤 < 状态时间)
                    {
                        目标.状态_受伤 = 状态时间;
                    }
                    break;
                case "晕厥":
                    if (目标.状态_晕厥 < 状态时间)
                    {
                        目标.状态_晕厥 = 状态时间;
                    }
                    break;

                case "中毒_除草剂":
                    // Units immune to poison skip this status entirely.
                    if (目标.属性_免疫中毒 == false)
                    {
                        if (目标.状态_中毒_除草剂 < 状态时间)
                        {
                            目标.状态_中毒_除草剂 = 状态时间;
                        }
                    }
                    break;

                case "水壶":
                    if (目标.状态_水壶 < 状态时间)
                    {
                        目标.状态_水壶 = 状态时间;
                    }
                    break;

                case "绿化带":
                    if (目标.状态_Buff_绿化带 < 状态时间)
                    {
                        目标.状态_Buff_绿化带 = 状态时间;
                    }
                    break;

                case "玉米投手黄油":
                    if (目标.状态_Buff_玉米投手黄油 < 状态时间)
                    {
                        目标.状态_Buff_玉米投手黄油 = 状态时间;
                    }
                    break;

                case "旗帜":
                    if (目标.状态_旗帜 < 状态时间)
                    {
                        目标.状态_旗帜 = 状态时间;
                    }
                    break;
            }
        }
    }
    #endregion

    #region 音效
    public static void 输出_音效(AudioClip 声音)
    {
        if (声音 != null)
        {
            // The search runs before the new object is tagged, so the new sound never counts
            // itself.
            GameObject[] 播放组 = GameObject.FindGameObjectsWithTag("音效");

            GameObject 实例声音 = new GameObject();
            实例声音.tag = "音效";
            AudioSource 实例声音播放 = 实例声音.AddComponent<AudioSource>();
            实例声音播放.volume = 0.5f * PlayerPrefs.GetFloat("设置_音效", 1f);
            实例声音播放.clip = 声音;

            float 同类音效音量 = 0;

            // Sums the volumes of existing copies of this clip. At setting 1, the new sound is
            // halved whenever the running total is at least 1, halved again when it is at least 2,
            // and counting stops at 3. The checks rerun for each matching copy, so halving can
            // repeat: three copies at 0.5 give totals of 0.5, 1.0 and 1.5, halving at the second
            // and third copies to 0.125.
            for (int i = 0; i < 播放组.Length; i++)
            {
                if (播放组[i].GetComponent<AudioSource>().clip == 声音)
                {
                    同类音效音量 = 同类音效音量 + 播放组[i].GetComponent<AudioSource>().volume;


                    if (同类音效音量 >= 1 * PlayerPrefs.GetFloat("设置_音效", 1f))
                    {
                        实例声音播放.volume = 实例声音播放.volume * 0.5f;
                    }
                    if (同类音效音量 >= 2 * PlayerPrefs.GetFloat("设置_音效", 1f))
                    {
                        实例声音播放.volume = 实例声音播放.volume * 0.5f;
                    }
                    if (同类音效音量 >= 3 * PlayerPrefs.GetFloat("设置_音效", 1f))
                    {
                        break;
                    }
                }
            }

            // Plays even when the limit is reached; the object is then destroyed at once,
            // otherwise after the clip's length.
            实例声音播放.Play();

            // The same limit as the loop: three times the volume setting.
            if (同类音效音量 >= 3 * PlayerPrefs.GetFloat("设置_音效", 1f))
            {
                Object.Destroy(实例声音);
            }
            else
            {
                Object.Destroy(实例声音, 实例声音播放.clip.length);
            }
        }
    }
    #endregion
}
