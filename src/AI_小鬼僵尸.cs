/*
 * Drives one melee walker unit whose state lives in the shared Data_主属性 component. Each frame
 * Update runs, in this order, the health stages, a state machine keyed on the string 动画_当前动画, the
 * push of that state to the Spine skeleton, and the draw order. 动画_当前动画 is the requested state and
 * 动画_播放动画 is what is playing, so blanking 动画_播放动画 forces a restart. Targets come from a staggered
 * repeating scan and a rescan at each ATTACK event. Spine events deal damage and end states, and
 * incoming hits arrive through 事件响应_伤害.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using Spine;
using Spine.Unity;

public class AI_小鬼僵尸 : MonoBehaviour
{

    #region 组件
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    #endregion


    #region 音效
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public List<AudioClip> 音效_电击死亡 = new List<AudioClip>();
    #endregion


    #region 物体
    [Header("物体")]
    public GameObject 物体_断肢_胳膊;
    public GameObject 物体_断肢_头部;
    public GameObject 物体_灰烬死亡;
    public GameObject 物体_电击死亡;
    #endregion


    //首帧启动 Start() 
    private void Start()
    {
        // Each unit starts its repeating scan at the manager's shared time point, which is then
        // nudged by one frame and wrapped to 0 past 检测单位_时间上限, so units spawned together scan on
        // different frames.
        Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
        if (管理器 != null)
        {
            //调用 更新_目标集判断 在 时刻检测单位_时间点( 第一次 )，重复调用，间隔是 检测单位_间隔时间；
            InvokeRepeating("更新_目标集判断", 管理器.检测单位_时间点, 管理器.检测单位_时间间隔);
            //时间微调
            管理器.检测单位_时间点 += Time.deltaTime;
            //初始化时间点
            if (管理器.检测单位_时间点 > 管理器.检测单位_时间上限){ 管理器.检测单位_时间点 = 0f; }
        }
     
        // Setting this differs from the empty 动画_播放动画, so the first 更新_动画更新 starts an idle clip.
        Data_主属性.动画_当前动画 = "idle";
        //注册_事件
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;

        // One update runs while 状态_初始化 is still false, so a unit spawned with low health reaches
        // its health stage without spawning limbs or playing sounds. Electric and ash deaths are
        // not gated by this flag.
        Update();
        Data_主属性.状态_初始化 = true;

    }


    //每帧 Update()
    private void Update()
    {
        
        // Health runs first so that a death or stage change is visible to the state machine in the
        // same frame.
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
        更新_层更新();
    }


    /// /// 功能执行
    #region 生命值更新
    public void 更新_生命值更新()
    {
        //累计力度减少，慢慢摊平
        if (Data_主属性.抗性_累计力度 > 0)
        {
            // Accumulated force eases toward 0 by a fraction dt/3 times game speed per frame, so a
            // unit stops staggering if hits stop coming.
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0, Time.deltaTime / 3f * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }

        //登记0-1
        if (Data_主属性.抗性_生命值_状态 == 0 && Data_主属性.抗性_生命值 <= (Data_主属性.抗性_生命值_上限 - Data_主属性.抗性_生命值_尸体) * 0.5f + Data_主属性.抗性_生命值_尸体)
        {
            // Stage 1 sits halfway between 上限 and 尸体. For example, 上限 100 and 尸体 20 give (80 ×
            // 0.5) + 20 = 60. The state check makes each stage fire once.
            Data_主属性.抗性_生命值_状态 = 1;
            // The hp clips play looped on track 1 and overlay the body clip on track 0.
            Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp1", true);
            if (Data_主属性.状态_初始化)
            {
                //音效
                输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
                Data_断肢主属性 断肢 = Instantiate(物体_断肢_胳膊, transform.position, Quaternion.identity).GetComponent<Data_断肢主属性>();
                // The arm starts a quarter of the body height above the unit's height offset. Its
                // scale sign follows the facing, so it mirrors with the body.
                断肢.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + Data_主属性.判断_身高 * 0.25f);
                断肢.Y落点 = transform.position.y;
                断肢.尺寸 = Data_主属性.属性_尺寸;
                断肢.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * 断肢.尺寸, 断肢.尺寸, 断肢.尺寸);
                // Launch speeds are set by others for this frame only and are cleared at the end
                // of this method.
                断肢.X速度 = Data_主属性.部件_击飞X;
                断肢.Y速度 = Data_主属性.部件_击飞Y;
            }
        }

        //登记1-2
        if (Data_主属性.抗性_生命值_状态 == 1 && Data_主属性.抗性_生命值 <= (Data_主属性.抗性_生命值_上限 - Data_主属性.抗性_生命值_尸体) * 0f + Data_主属性.抗性_生命值_尸体)
        {
            // Stage 2 threshold is exactly 尸体, because the multiplier is 0. Below it the unit
            // counts as a corpse, and its armor health is zeroed so armor no longer adds
            // resistance.
            Data_主属性.抗性_生命值_状态 = 2;
            Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp2", true);      
            Data_主属性.抗性_防具_生命值 = 0;
            // The death kind flags are checked electric first, then ash, then the head drop.
            // Electric and ash replace the unit with an effect object and destroy it at once.
            if (Data_主属性.抗性_电击死亡)
            {
                //音效
                输出.输出_音效(音效_电击死亡[Random.Range(0, 音效_电击死亡.Count)]);
                GameObject 死亡特效 = Instantiate(物体_电击死亡, transform.position + new Vector3(0,Data_主属性.判断_高度,0), Quaternion.identity);
                死亡特效.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
                // The effect is told the ground Y so it can land at the unit's feet rather than at
                // the raised spawn point.
                死亡特效.GetComponent<Data_灰烬动画主属性>().属性_落地Y = transform.position.y;
                Destroy(gameObject);
            }
            else
            {
                if (Data_主属性.抗性_灰烬死亡)
                {
                    GameObject 死亡特效 = Instantiate(物体_灰烬死亡, transform.position + new Vector3(0, Data_主属性.判断_高度, 0), Quaternion.identity);
                    死亡特效.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
                    死亡特效.GetComponent<Data_灰烬动画主属性>().属性_落地Y = transform.position.y;
                    Destroy(gameObject);
                }
                else
                {
                    if (Data_主属性.状态_初始化)
                    {
                        //音效
                        输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
                        Data_断肢主属性 断肢 = Instantiate(物体_断肢_头部, transform.position, Quaternion.identity).GetComponent<Data_断肢主属性>();
                        // The head spawns at half body height, higher than the arm at a quarter.
                        断肢.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + Data_主属性.判断_身高 * 0.5f);
                        断肢.Y落点 = transform.position.y;
                        断肢.尺寸 = Data_主属性.属性_尺寸;
                        断肢.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * 断肢.尺寸, 断肢.尺寸, 断肢.尺寸);
                        断肢.X速度 = Data_主属性.部件_击飞X;
                        断肢.Y速度 = Data_主属性.部件_击飞Y;
                    }
                }
            }
        }

        //生命值缓降
        if (Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值_尸体)
        {
            // A corpse drains a quarter of 尸体 per second at game speed 1. For example, 尸体 20
            // drains 5 per second and reaches 0 after 4 seconds, which starts death.
            Data_主属性.抗性_生命值 -= Data_主属性.抗性_生命值_尸体 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 0.25f;
        }

        //登记_死亡
        if (Data_主属性.抗性_生命值 <= 0)
        {
            Data_主属性.动画_当前动画 = "death";
        }

        // These flags and speeds only count if a threshold is crossed in the same frame's health
        // update. They reset every frame.
        Data_主属性.抗性_电击死亡 = false;
        Data_主属性.抗性_灰烬死亡 = false;
        Data_主属性.部件_击飞X = 0f;
        Data_主属性.部件_击飞Y = 0f;

    }



    #endregion


    #region 状态更新
    public void 更新_状态更新()
    {

        //方向逻辑
        if (Data_主属性.动画_当前动画 == "walk"|| Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            // Facing follows the walk direction only in normal states. During hit, bhit, yj or
            // death it keeps the value set by knockback turning.
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }

        //时间
        if (Data_主属性.状态_晕厥 <= 0 && Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The attack cooldown stops while stunned and scales with global, attack and game
            // speed. It stops growing once it reaches 攻击_间隔上限.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        //目标判断
        if (Data_主属性.判断_当前目标 != null && 判断_目标判断(Data_主属性.判断_当前目标) == false)
        {
            // The current target is rechecked each frame, so a target that dies, hides, leaves
            // range, or is no longer nearest under 判断_目标判断 is dropped.
            Data_主属性.判断_当前目标 = null;
        }

        //击晕处理
        if (Data_主属性.状态_晕厥 > 0)
        {
            // Stun does not override death or hit reactions. It takes over only after they return
            // to idle.
            if (Data_主属性.动画_当前动画 != "death"&& Data_主属性.动画_当前动画 != "hit"&& Data_主属性.动画_当前动画 != "bhit")
            {
                Data_主属性.动画_当前动画 = "yj";
            }
        }
        else
        {
            if (Data_主属性.动画_当前动画 == "yj")
            {
                // On recovery the unit goes to idle, and the idle case below decides between
                // walking and attacking.
                Data_主属性.动画_当前动画 = "idle";
            }
            
        }

        //操作
        Data_主属性.移动_当前速度 = 0;
        // Speed is zeroed first, so only the walk branch ever reports a nonzero speed.
        switch (Data_主属性.动画_当前动画)
        {
            //待机
            case "idle":
                //出现目标
                if (Data_主属性.判断_当前目标 != null)
                {
                    //出现目标，开始攻击条件判断
                    if (Data_主属性.状态_无法攻击 == false && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
                    {
                        //攻击1
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "attack";
                        // The cooldown restarts near 0 with ±0.1 jitter, so neighbouring units
                        // drift out of sync.
                        Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                    }
                }
                else
                {
                    //无法移动
                    if (Data_主属性.状态_无法移动 == false)
                    {
                        //行走
                        Data_主属性.动画_播放动画 = "";
                        // Blanking 动画_播放动画 makes 更新_动画更新 restart the clip even if the name
                        // matches.
                        Data_主属性.动画_当前动画 = "walk";
                    }
                }
                break;

            //行走
            case "walk":
                if (Data_主属性.状态_无法移动 == true)
                {
                    //停止移动
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }
                else
                {
                    //出现目标
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        Data_主属性.动画_播放动画 = "";
                        // Finding a target stops the walk. Attacking waits for the idle case on a
                        // later frame.
                        Data_主属性.动画_当前动画 = "idle";
                    }
                    else
                    {
                        //速度
                        Data_主属性.移动_当前速度 = Data_主属性.移动_移动速度 * Data_主属性.属性_尺寸 * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画;
                        //移动
                        gameObject.transform.Translate(new Vector3(Data_主属性.移动_前进方向, 0, 0) * Data_主属性.移动_当前速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);
                    }
                }
                break;

            //攻击
            case "attack":
                if (Data_主属性.状态_无法攻击)
                {
                    //停止移动
                    Data_主属性.动画_播放动画 = "";
                    // An attack in progress is abandoned when attacks are blocked. Otherwise it
                    // ends only through the ATTACK_END event.
                    Data_主属性.动画_当前动画 = "idle";
                }
                break;

            //死亡
            case "death":
                break;

            //眩晕
            case "yj":
                break;

            //共性部分
            default:
                break;
                
        }

    }

    #endregion


    #region 动画更新
    public void 更新_动画更新()
    {

        //运行动画时，方向的最终变更赋值
        //方向
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        //高度（单独对spine部分进行偏移，并除以自身的缩放倍数，来保障键位不会受到境像的影响
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);

        //动画启动
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            // The clip name is the state plus a variant number. walk and attack pick 0 to 2 with
            // integer Random.Range (upper bound excluded), death, hit and bhit always get 0, and
            // idle and yj keep 0.
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            int 种类 = 0;
            switch (Data_主属性.动画_播放动画)
            {
                case "walk":
                    种类 = Random.Range(0, 3);
                    break;

                case "attack":
                    种类 = Random.Range(0, 3);
                    break;

                case "death":
                    种类 = Random.Range(0, 1);
                    break;
                case "bhit":
                    种类 = Random.Range(0, 1);
                    break;
                case "hit":
                    种类 = Random.Range(0, 1);
                    break;
            }
            bool 循环 = false;
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "walk" || Data_主属性.动画_播放动画 == "yj")
            {
                循环 = true;
            }
            // Only idle, walk and yj loop. The other clips rely on their end events to return to
            // idle.
            TrackEntry entry = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 种类.ToString(), 循环);
            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj")
            {
                // Hit reactions get a short blend so they snap in quickly.
                entry.MixDuration = 0.05f;
            }
        }

        switch (Data_主属性.动画_播放动画)
        {
            //待机
            case "idle":
                // Every state re-rolls a 0.8 to 1.2 jitter each frame, so playback speed flickers
                // around the product of the factors. Only attack uses 状态_攻击动画 instead of 状态_移动动画.
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;


            //行走
            case "walk":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;

            //受击
            case "bhit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            //受击
            case "hit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            //受击
            case "yj":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            //死亡
            case "death":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            //攻击
            case "attack":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
        }
    }
    #endregion


    #region 层更新
    public void 更新_层更新()
    {

        //层级
        Data_主属性.Data_Ske.GetComponent<SortingGroup>().sortingOrder = (int)(gameObject.transform.position.y * -100f);

    }

    #endregion


    #region 目标集更新
    public void 更新_目标集判断()
    {

        //滤仓逻辑集合
        if (Data_主属性.判断_行 != 单位_行.中立)
        {
            // Neutral-row units never scan. Every other unit checks the list for its row and skips
            // destroyed entries.
            if (Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行) is var list)
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] == null)
                    {
                        continue;
                    }
                    //每个目标都要进行自我目标判断
                    if (判断_目标判断(list[i]) == true)
                    {
                        // The last candidate to pass wins. Because 判断_目标判断 rejects anything not
                        // strictly nearer than the current target, the target only moves closer
                        // during the loop.
                        Data_主属性.判断_当前目标 = list[i];
                    }
                }
        }
    }
    #endregion


    #region 目标判断
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        //判断是否生存

        if (data.抗性_生命值 <= 0)
        {
            return false;
        }

        //判断阵营-同阵营不处理
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            // Units of the same 判断_阵营 are ignored, even when they share a row.
            return false;
        }
        //判断可检测
        if (data.无法检测_真实 == true || data.无法检测_隐形 == true || data.无法检测_近战 == true)
        {
            return false;
        }

        //判断可攻击_空间-远程不打无法近战
        if (data.判断_碰撞类型 != 单位_碰撞类型.基本 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
        {
            return false;
        }

        //判断方向
        if (Data_主属性.移动_当前方向 > 0)
        {
            // When facing right, a target is rejected only if its right edge (x + 碰撞范围, unscaled)
            // lies behind the unit. Mirrored logic applies when facing left.
            if (data.transform.position.x + data.判断_碰撞范围 < gameObject.transform.position.x)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x - data.判断_碰撞范围 > gameObject.transform.position.x)
            {
                return false;
            }
        }


        //判断距离与行列
        if (Mathf.Abs(gameObject.transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸
            <= Data_主属性.攻击_范围 * Data_主属性.属性_尺寸 && data.判断_行 == Data_主属性.判断_行);
        else
        {
            return false;
        }


        //寻最近距离
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标&&!(Mathf.Abs(gameObject.transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸
            < Mathf.Abs(gameObject.transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸))
        {
            return false;
        }

        //判断结束
        return true;
    }
    #endregion


    #region 响应事件
    //事件响应第一步：记住把事件的方法注册到spine中：Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
    private void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        //攻击逻辑
        switch (E.String)
        {
            case "ATTACK":
                // Corpses whose attack clip still fires ATTACK deal no damage. The rescan picks
                // the nearest valid target at the moment of impact.
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    //重新判断
                    更新_目标集判断();
                    //探测到目标时触发
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        //输出伤害
                        float 力度浮动 = Random.Range(0.75f, 1.25f);
                        输出.输出_伤害(Data_主属性.判断_当前目标.gameObject, gameObject, (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害, Data_主属性.攻击_力度 * 力度浮动, Data_主属性.攻击_击退 * 力度浮动, Data_主属性.移动_当前方向, 伤害_属性类型.物理, 伤害_弹药类型.近战, (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例, Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透);
                        输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    }
                }
                break;

            case "ATTACK_END":
                //回归状态
                Data_主属性.动画_当前动画 = "idle";
                break;

            case "HIT_END":
                //回归状态
                Data_主属性.动画_当前动画 = "idle";
                break;

            case "DEATH_SOUND":
                //倒地音效
                输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
                break;

            case "DEATH_END":
                //死后消失
                Destroy(gameObject);
                break;

            default:
                break;
        }

    }
    #endregion


    #region 特殊情况处理
    //特殊情况1：响应伤害
    //0目标, 1攻击者, 2伤害, 3力度, 4击退, 5方向, 6属性类型, 7弹药类型, 8破甲比例=0, 9防具穿透=0默认值, 10击退点默认值
    public void 事件响应_伤害(object[] A)
    {
        GameObject 攻击者 = (GameObject)A[1];
        float 伤害 = (float)A[2];
        float 力度 = (float)A[3];
        float 击退 = (float)A[4];
        float 方向 = (float)A[5];
        伤害_属性类型 属性类型 = (伤害_属性类型)A[6];
        伤害_弹药类型 弹药类型 = (伤害_弹药类型)A[7];

        //防具拟合程序
        float 防具力度 = 0;
        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            // Armor adds its resistance only while armor health is above 0. Stage 2 zeroes armor
            // health.
            防具力度 = Data_主属性.抗性_防具_力度;
        }
        //累计力度
        Data_主属性.抗性_累计力度 += 力度;
        //抵御效能 * 2 触发
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具力度) * 2f)
        {
            //输出击退
            输出.输出_击退(gameObject, 击退 * 4f, 方向);
            //动画直接播放
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            //受击转向
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                // A living unit turns toward the incoming direction. A corpse keeps its facing.
                Data_主属性.移动_当前方向 = -方向;
            }
            //累计重置
            Data_主属性.抗性_累计力度 = 0;
        }
        //抵御效能触发
        if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 防具力度 && Data_主属性.动画_当前动画 != "bhit")
        {
            //输出击退
            输出.输出_击退(gameObject, 击退 * 2f, 方向);
            //动画直接播放
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "hit";
            //受击转向
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -方向;
            }
            //累计重置
            Data_主属性.抗性_累计力度 = 0;
        }
    }
    #endregion

}
