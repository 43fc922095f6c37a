/*
 * Moves a guard projectile that circles a point above an anchor transform until a repeating scan,
 * scheduled in Start, picks an enemy from its owner's row or the neighbouring rows; FixedUpdate
 * then homes on that unit. Each qualifying trigger contact costs one health, and at zero the death
 * animation plays until its DEATH frame event destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;
using DragonBones;

public class BAI_繁花守卫子弹 : MonoBehaviour
{
    [Header("组件")]
    //公共属性
    public Data_子弹主属性 Data_主属性;
    //独立属性
    public UnityEngine.Transform Data_目标;
    public Vector3 Data_移动目标;

    [Header("状态")]
    public 繁花守卫子弹状态 状态_子弹状态 = 繁花守卫子弹状态.环绕;//状态
    //状态判断
    public enum 繁花守卫子弹状态
    {
        环绕 = 0,//常规见到敌人,或是没有目标
        追踪,//见到敌人,强行修正
    }
    private void Start()
    {
        Manager_游戏管理器 管理 = Manager_游戏管理器.GetManager;
        if (管理 != null)
        {
            // The first scan waits for the manager's shared offset, which then grows by one
            // frame's delta and wraps to 0 past its limit, so bullets spawned together scan at
            // staggered times.
            InvokeRepeating("更新_目标集判断", 管理.检测单位_时间点, 管理.检测单位_时间间隔);
            管理.检测单位_时间点 += Time.deltaTime;
            if (管理.检测单位_时间点 > 管理.检测单位_时间上限)
            {
                管理.检测单位_时间点 = 0;
            }
        }

        Data_主属性.Data_Arm.animation.Play("zd_stand");//播放动画

        // One immediate step places, sorts and aims the skeleton before the first physics tick.
        FixedUpdate();

        //事件响应侦听
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
    }
    private void FixedUpdate()
    {
        // Sorting order is 100 minus 100 × world y, so y = 2 gives -100 and y = -1 gives 200,
        // drawing lower bullets in front; the spin is 200 degrees per second times game speed.
        float 旋转方向 = 1f;
        // Losing the owner kills the bullet; otherwise the owner's forward direction signs the
        // spin.
        if(Data_主属性.判断_主人 == null)
        {
            Data_主属性.抗性_生命值 = 0;
        }
        else
        {
            旋转方向 = Data_主属性.判断_主人.移动_前进方向;
        }
        //位移修正
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        //层级修正
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 100;
        //旋转
        Data_主属性.Data_Arm.transform.Rotate(new Vector3(0, 0, 1f)* 旋转方向 * -200 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);

        if (Data_主属性.抗性_生命值 > 0)
        {
            if (Data_主属性.判断_当前目标 != null)
            {
                状态_子弹状态 = 繁花守卫子弹状态.追踪;
                Data_移动目标 = Data_主属性.判断_当前目标.transform.position;
                Data_主属性.移动_移动方向 = (Data_移动目标 - transform.position).normalized;
            }
            else
            {
                状态_子弹状态 = 繁花守卫子弹状态.环绕;
                if (Data_目标 != null)
                {
                    Data_移动目标 = Data_目标.transform.position + (Data_目标.transform.up * 1.75f);
                    Data_主属性.移动_移动方向 = (Data_移动目标 - transform.position).normalized;
                }
            }
        }

        //修正坐标
        if (Vector3.Distance(transform.position, Data_移动目标) < Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Data_主属性.移动_移动速度)
        {
            // Snap when closer than one step (speed × game speed × delta): speed 10 at delta 0.02
            // gives a 0.2 step, so within 0.2 units the bullet lands exactly instead of
            // overshooting.
            transform.position = Data_移动目标;
        }
        else
        {
            transform.Translate(Data_主属性.移动_移动方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }

        // The collider is stretched back over the ground covered since last frame so that fast
        // shots can't skip an enemy.
        Data_主属性.更新_碰撞箱更新();
        // Stored after the collider update, so during that update the field still holds the
        // previous step's x.
        Data_主属性.碰撞_碰撞箱上位置 = transform.position.x;

        //死亡
        if (Data_主属性.抗性_生命值 <= 0 && Data_主属性.状态_命中 == false)
        {
            // The hit flag makes this run once; movement above continues until the object is
            // destroyed.
            Data_主属性.状态_命中 = true;
            Data_主属性.Data_Arm.animation.Play("zd_death");//播放动画
            Data_主属性.Data_Arm.animation.timeScale = 1f;

            Data_主属性.Data_Arm.transform.Rotate(new Vector3(0, 0, 1f) * UnityEngine.Random.Range(0, 360f));
        }
    }

    private void Update()
    {

    }

    /// <summary>
    /// Clears the target, then feeds every unit of the owner's row and the rows above and below
    /// through the target check; since that check compares against the current holder, the loop
    /// keeps a running best. Example: total max health 300, 500, 500 at edge distances 3, 2, 1 ends
    /// on the third. Without an owner or in a neutral row nothing changes.
    /// </summary>
    public void 更新_目标集判断()
    {
        if (Data_主属性.判断_主人 != null)
        {
            if (Data_主属性.判断_主人.判断_行 != 单位_行.中立)
            {
                Data_主属性.判断_当前目标 = null;
                Manager_游戏管理器 管理 = Manager_游戏管理器.GetManager;
                List<Data_单位主属性> 单位集 = new List<Data_单位主属性>();
                if (管理.单位集_获取(Data_主属性.判断_主人.判断_行) != null)
                {
                    单位集.AddRange(管理.单位集_获取(Data_主属性.判断_主人.判断_行));
                }
                if (管理.单位集_获取(Data_主属性.判断_主人.判断_行 + 1) != null)
                {
                    单位集.AddRange(管理.单位集_获取(Data_主属性.判断_主人.判断_行 + 1));
                }
                if (管理.单位集_获取(Data_主属性.判断_主人.判断_行 - 1) != null)
                {
                    单位集.AddRange(管理.单位集_获取(Data_主属性.判断_主人.判断_行 - 1));
                }
                for (int i = 0; i < 单位集.Count; i++)
                {
                    if (单位集[i] != null)
                    {
                        if (判断_目标判断(单位集[i]))
                        {
                            Data_主属性.判断_当前目标 = 单位集[i];
                        }
                    }
                }
            }
        }
    }

    private void 响应_事件响应(string type, EventObject 事件)
    {
        if (事件.name == "DEATH")
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Stats are copied from the owner at impact, and knockback and force share one random factor
    /// in [0.5, 1.5]. Because the check ranks against the tracked target, a weaker enemy touched on
    /// the way is passed through.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data_主属性.抗性_生命值 > 0)
        {
            Data_单位主属性 士兵 = collision.GetComponent<Data_单位主属性>();
            if (士兵 != null)
            {
                if (判断_目标判断(士兵))
                {
                    if (Data_主属性.判断_主人 != null)
                    {
                        Data_主属性.攻击_伤害 = Data_主属性.判断_主人.攻击_伤害 * Data_主属性.判断_主人.状态_修正_攻击伤害;
                        float 修正 = UnityEngine.Random.Range(0.5f, 1.5f);
                        Data_主属性.攻击_击退 = Data_主属性.判断_主人.攻击_击退 * 修正;
                        Data_主属性.攻击_力度 = Data_主属性.判断_主人.攻击_力度 * 修正;
                        Data_主属性.攻击_破甲比例 = Data_主属性.判断_主人.攻击_破甲比例 * Data_主属性.判断_主人.状态_修正_破甲比例;
                        Data_主属性.攻击_防具穿透 = Data_主属性.判断_主人.攻击_防具穿透 * Data_主属性.判断_主人.状态_修正_防具穿透;
                        //数据判断
                        Data_主属性.抗性_生命值 -= 1f;
                        float 方向 = 1;
                        if (Data_主属性.移动_移动方向.x < 0)
                        {
                            方向 = -1;
                        }
                        输出.输出_伤害(士兵.gameObject, gameObject, Data_主属性.攻击_伤害, Data_主属性.攻击_力度, Data_主属性.攻击_击退, 方向, 伤害_属性类型.魔法, 伤害_弹药类型.射击, Data_主属性.攻击_破甲比例, Data_主属性.攻击_防具穿透);
                        // A random clip is picked, so the list needs at least one entry.
                        输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    }
                }
            }
        }
    }
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    /// <summary>
    /// True for a live enemy with no undetectable flag, normal or low-air collision, an edge
    /// distance (x gap to the owner minus range × size) of at most 4.5, and a row within one of the
    /// owner's; e.g. x gap 5, range 0.5, size 1 gives 4.5, just in. Against a different current
    /// target it also needs a larger total max health, or an equal one strictly nearer.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        //伤害单位最基本判断
        if (data.抗性_生命值 > data.抗性_生命值_尸体)
        {
            if (Data_主属性.判断_阵营 != data.判断_阵营)
            {
                //特殊类型不算
                if (data.无法检测_真实 == false && data.无法检测_隐形 == false && data.无法检测_远程 == false && data.无法检测_子弹 == false)
                {
                    if (data.判断_碰撞类型 == 单位_碰撞类型.正常 || data.判断_碰撞类型 == 单位_碰撞类型.低空)
                    {
                        if (Mathf.Abs(Data_主属性.判断_主人.transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 <= 4.5f)
                        {
                            if (Mathf.Abs(data.判断_行 - Data_主属性.判断_主人.判断_行) <= 1)//每次造成伤害前都要检测判断,以免被移走防止平A特效在随意乱放
                            {


                                if (Data_主属性.判断_当前目标 != null)
                                {
                                    if (data != Data_主属性.判断_当前目标)
                                    {

                                        if (data.抗性_生命值_上限 + data.抗性_防具_生命值上限 > Data_主属性.判断_当前目标.抗性_生命值_上限 + Data_主属性.判断_当前目标.抗性_防具_生命值上限)
                                        {
                                            return true;
                                        }
                                        if (data.抗性_生命值_上限 + data.抗性_防具_生命值上限 < Data_主属性.判断_当前目标.抗性_生命值_上限 + Data_主属性.判断_当前目标.抗性_防具_生命值上限)
                                        {
                                            return false;
                                        }
                                        if (Mathf.Abs(Data_主属性.判断_主人.transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 >= Mathf.Abs(Data_主属性.判断_主人.transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸)
                                        {
                                            return false;
                                        }
                                    }

                                }
                                return true;
                            }

                        }
                    }
                }
            }
        }
        return false;
    }
}
