using DragonBones;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The record every plant and zombie carries. Besides the data its AI reads and writes, it joins the
/// game manager's registry, keeps 判断_行 on the row its y lies in, takes damage, knockback and
/// healing, counts the status timers down with game time and derives the animation rates and
/// flags that the statuses change.
/// </summary>
public class Data_单位主属性 : MonoBehaviour
{
    [Header("组件")]
    public SkeletonAnimation Data_Ske;
    public UnityArmatureComponent Data_Arm;

    [Header("属性")]
    public string 属性_名字 = "";
    public float 属性_尺寸 = 1f;
    public bool 属性_免疫中毒 = false;

    [Header("判断")]
    public int 判断_阵营 = 0;
    // Worked out every frame from the position; row 0 means no row.
    public int 判断_行 = 0;
    public 单位_碰撞类型 判断_碰撞类型 = 单位_碰撞类型.地面;
    public float 判断_碰撞范围 = 0f;
    public float 判断_体型 = 1f;
    public float 判断_身高 = 0f;
    public float 判断_高度 = 0f;
    public Data_单位主属性 判断_当前目标;
    public List<Data_单位主属性> 判断_当前目标集 = new List<Data_单位主属性>();
    public bool 判断_标签_Boss = false;
    public bool 判断_标签_铁制品 = false;
    public bool 判断_标签_障碍物 = false;

    [Header("无法检测")]
    public bool 无法检测_真实 = false;
    public bool 无法检测_隐形 = false;
    public bool 无法检测_近战 = false;
    public bool 无法检测_远程 = false;
    public bool 无法检测_子弹 = false;

    [Header("动画")]
    public string 动画_当前动画 = "";
    public string 动画_播放动画 = "";

    [Header("抗性")]
    public float 抗性_生命值 = 100f;
    public float 抗性_生命值_上限 = 100f;
    public float 抗性_生命值_尸体 = 0f;
    public int 抗性_生命值_状态 = 0;
    public float 抗性_力度 = 0f;
    public float 抗性_累计力度 = 0f;
    public bool 抗性_灰烬死亡 = false;
    public bool 抗性_电击死亡 = false;
    public bool 抗性_状态_免疫冰冻 = false;
    public bool 抗性_状态_免疫流血 = false;

    [Header("防具")]
    public string 抗性_防具 = "";
    public float 抗性_防具_生命值 = 0f;
    public float 抗性_防具_生命值上限 = 0f;
    public int 抗性_防具_生命值状态 = 0;
    public float 抗性_防具_力度 = 0f;
    public bool 抗性_防具_前端保护 = false;
    public bool 抗性_防具_头部保护 = false;
    public bool 抗性_防具_掉落显示 = false;
    public bool 抗性_防具状态_免疫冰冻 = false;
    public bool 抗性_防具状态_免疫流血 = false;

    [Header("攻击")]
    public float 攻击_伤害 = 0f;
    public float 攻击_力度 = 0f;
    public float 攻击_击退 = 0f;
    public float 攻击_破甲比例 = 0f;
    public float 攻击_防具穿透 = 0f;
    public float 攻击_范围 = 0f;
    public float 攻击_间隔 = 0f;
    public float 攻击_间隔上限 = 1f;

    [Header("移动")]
    public float 移动_前进方向 = 1f;
    public float 移动_当前方向 = 1f;
    public float 移动_移动速度 = 0f;
    public float 移动_当前速度 = 0f;
    public float 移动_高度 = 0f;

    [Header("状态")]
    public bool 状态_初始化 = false;
    public bool 状态_蘑菇睡觉 = false;
    public bool 状态_被吞噬 = false;
    public float 状态_防具损坏修正 = 1f;
    public float 状态_短路 = 0f;
    public float 状态_Buff_叶绿素 = 0f;

    [Header("状态计时")]
    public float 状态_晕厥 = 0f;
    public float 状态_冰冻 = 0f;
    public float 状态_深度冰冻 = 0f;
    public float 状态_潮湿 = 0f;
    public float 状态_鬼针草流血 = 0f;
    public float 状态_寒冰豌豆_脆弱冰冻 = 0f;
    public float 状态_受伤 = 0f;
    public float 状态_中毒_除草剂 = 0f;
    public float 状态_水壶 = 0f;
    public float 状态_Buff_绿化带 = 0f;
    public float 状态_Buff_玉米投手黄油 = 0f;
    public float 状态_旗帜 = 0f;

    [Header("状态结果")]
    public float 状态_全局动画 = 1f;
    public float 状态_移动动画 = 1f;
    public float 状态_攻击动画 = 1f;
    public bool 状态_无法攻击 = false;
    public bool 状态_无法移动 = false;
    // No status in src changes the values below.
    public float 状态_修正_攻击伤害 = 1f;
    public float 状态_修正_破甲比例 = 1f;
    public float 状态_修正_防具穿透 = 1f;
    public float 状态_附加_攻击伤害 = 0f;
    public float 状态_附加_破甲比例 = 0f;
    public float 状态_成长速度 = 1f;

    [Header("经验")]
    public int 经验_等级 = 0;
    public float 经验_经验值 = 0f;
    public float 经验_经验获取 = 1f;

    [Header("装备")]
    public string 装备_名字 = "";
    public bool 装备_坚果壳 = false;
    public bool 装备_锯齿叶 = false;
    public bool 装备_绿叶印记 = false;
    public bool 标签_花朵 = false;
    public bool 特性_点燃豌豆 = false;

    [Header("部件")]
    public float 部件_击飞X = 0f;
    public float 部件_击飞Y = 0f;

    private float 击退速度 = 0f;
    private List<Data_单位主属性> 登记行集;

    void Start()
    {
        输出.输出_阵营_单位(this, 判断_阵营);

        Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
        if (管理器 != null)
        {
            管理器.Obj总单位集.Add(this);
            更新_行更新(管理器);
        }
    }

    void Update()
    {
        Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
        if (管理器 == null)
        {
            return;
        }
        float 时间 = Time.deltaTime * 管理器.游戏属性_游戏速度;

        状态_晕厥 = Mathf.Max(状态_晕厥 - 时间, 0f);
        状态_冰冻 = Mathf.Max(状态_冰冻 - 时间, 0f);
        状态_深度冰冻 = Mathf.Max(状态_深度冰冻 - 时间, 0f);
        状态_潮湿 = Mathf.Max(状态_潮湿 - 时间, 0f);
        状态_鬼针草流血 = Mathf.Max(状态_鬼针草流血 - 时间, 0f);
        状态_寒冰豌豆_脆弱冰冻 = Mathf.Max(状态_寒冰豌豆_脆弱冰冻 - 时间, 0f);
        状态_受伤 = Mathf.Max(状态_受伤 - 时间, 0f);
        状态_中毒_除草剂 = Mathf.Max(状态_中毒_除草剂 - 时间, 0f);
        状态_水壶 = Mathf.Max(状态_水壶 - 时间, 0f);
        状态_Buff_绿化带 = Mathf.Max(状态_Buff_绿化带 - 时间, 0f);
        状态_Buff_玉米投手黄油 = Mathf.Max(状态_Buff_玉米投手黄油 - 时间, 0f);
        状态_旗帜 = Mathf.Max(状态_旗帜 - 时间, 0f);

        // Frozen units move, animate and reload at half speed; deep frozen ones stand still, since
        // a rate of zero freezes the AIs; butter stops a unit from moving and attacking. The stun
        // (状态_晕厥) is handled by the AIs themselves.
        状态_全局动画 = 状态_深度冰冻 > 0 ? 0f : 1f;
        状态_移动动画 = 状态_冰冻 > 0 ? 0.5f : 1f;
        状态_攻击动画 = 状态_冰冻 > 0 ? 0.5f : 1f;
        状态_无法移动 = 状态_Buff_玉米投手黄油 > 0;
        状态_无法攻击 = 状态_Buff_玉米投手黄油 > 0;

        if (击退速度 != 0)
        {
            transform.position += new Vector3(击退速度 * 时间, 0, 0);
            击退速度 = Mathf.Lerp(击退速度, 0, 时间 * 10f);
        }

        更新_行更新(管理器);
    }

    void OnDestroy()
    {
        Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
        if (管理器 != null)
        {
            管理器.Obj总单位集.Remove(this);
        }
        if (登记行集 != null)
        {
            登记行集.Remove(this);
        }
    }

    /// <summary>
    /// Takes the row whose line is nearest the unit's y (row 0 outside the lawn) and moves the unit
    /// to that row's list when it changes.
    /// </summary>
    void 更新_行更新(Manager_游戏管理器 管理器)
    {
        int 行 = (int)System.Math.Floor((管理器.首行Y坐标 - transform.position.y) / 管理器.行高 + 0.5f) + 1;
        if (行 < 1 || 行 > 管理器.行数)
        {
            行 = 0;
        }
        List<Data_单位主属性> 行集 = 管理器.单位集_获取(行);
        if (行集 != 登记行集)
        {
            if (登记行集 != null)
            {
                登记行集.Remove(this);
            }
            登记行集 = 行集;
            登记行集.Add(this);
        }
        判断_行 = 行;
    }

    /// <summary>
    /// 0 target, 1 attacker, 2 damage, 3 force, 4 knockback, 5 direction, 6 damage property, 7 ammo
    /// type, 8 破甲比例, 9 防具穿透 (see 输出.输出_伤害). Applied at once, so the one-frame death flags the
    /// attacker sets right after this call meet the lowered health.
    /// </summary>
    public void 事件响应_伤害(object[] A)
    {
        float 伤害 = (float)A[2];

        // A[8] 破甲比例 is the share and A[9] 防具穿透 a flat amount of the damage that pass the
        // armour straight to health (both 0 by default, AI_小鬼僵尸.cs:569); the rest hits the armour
        // first, and what the armour cannot hold goes on to health.
        float 穿透 = Mathf.Min(伤害 * (float)A[8] + (float)A[9], 伤害);
        float 余下 = 伤害 - 穿透;
        if (抗性_防具_生命值 > 0)
        {
            float 防具承受 = Mathf.Min(余下, 抗性_防具_生命值);
            抗性_防具_生命值 -= 防具承受;
            余下 -= 防具承受;
        }
        抗性_生命值 -= 穿透 + 余下;
    }

    /// <summary>
    /// 0 target, 1 knockback speed, 2 direction (see 输出.输出_击退). The unit slides along x in that
    /// direction; the speed runs with game time and dies away.
    /// </summary>
    public void 事件响应_击退(object[] A)
    {
        击退速度 += (float)A[1] * (float)A[2];
    }

    /// <summary>
    /// 0 target, 1 healer, 2 amount (see 输出.输出_治疗).
    /// </summary>
    public void 事件响应_治疗(object[] A)
    {
        抗性_生命值 = Mathf.Min(抗性_生命值 + (float)A[2], 抗性_生命值_上限);
    }
}
