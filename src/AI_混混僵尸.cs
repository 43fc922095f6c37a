/*
 * Drives one melee zombie unit each frame: it decays stagger, maps health to damage overlays and
 * death effects, runs a walk/idle/attack/stun state machine, plays the matching Spine animation
 * and sets draw order from its y position. All state lives on the shared Data_主属性 component, so
 * other code can change it between frames. 更新_状态更新 writes 动画_当前动画, and 更新_动画更新 plays it when it
 * differs from 动画_播放动画, so clearing 动画_播放动画 forces a replay. Target search runs on a staggered
 * timer and again at each ATTACK event. Spine events end attacks and hits, apply damage and
 * destroy the unit.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class AI_混混僵尸 : MonoBehaviour
{


    /// <summary>
    /// Every method here reads and writes this component, including the health, target, animation
    /// and movement fields that the damage handler changes.
    /// </summary>
    [Header("组件")]                                //单位主属性
    public Data_单位主属性 Data_主属性;

    //----------------------初始化启动----------------------
    void Start()
    {
        #region 游戏速度
        // Each unit starts its repeating scan at the manager's current time point and then pushes
        // that point forward by one frame, wrapping to 0 past the upper limit, so units spread
        // their scans over different frames.
        Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
        if (管理器 != null)
        {
            InvokeRepeating(nameof(更新_目标集判断), 管理器.检测单位_时间点, 管理器.检测单位_时间间隔);

            管理器.检测单位_时间点 += Time.deltaTime;
            if (管理器.检测单位_时间点 > 管理器.检测单位_时间上限)
            {
                管理器.检测单位_时间点 = 0;
            }
        }
        #endregion

        Data_主属性.动画_当前动画 = "idle";

        // Only a unit that has not been initialized before spawns its companion, placed 3 units
        // behind it (opposite 前进方向), with the same direction and camp, and set to follow this
        // unit's data.
        if (!Data_主属性.状态_初始化)
        {

            GameObject 小鬼 = Instantiate(物体_不良小鬼, transform.position + new Vector3((-Data_主属性.移动_前进方向) * 3, 0, 0), Quaternion.identity);

            Data_单位主属性 小鬼属性 = 小鬼.GetComponent<Data_单位主属性>();
            AI_不良小鬼 AI = 小鬼.GetComponent<AI_不良小鬼>();

            小鬼属性.移动_前进方向 = Data_主属性.移动_前进方向;
            小鬼属性.判断_阵营 = Data_主属性.判断_阵营;
            AI.Data_跟随目标 = Data_主属性;
            AI.状态_跟随 = true;

        }


        // Spine animation events (attack hit, hit end, death end) drive the transitions that the
        // state machine does not make itself.
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;

        // One immediate update puts the animation, scale and draw order in place before the first
        // frame. 状态_初始化 is still false during this call, so a fresh unit that is already at corpse
        // health spawns no head.
        Update();

        Data_主属性.状态_初始化 = true;
    }
    #region 执行函数组 Update更新
    //----------------------执行函数组 Update更新----------------------
    void Update()
    {
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
        更新_层更新();
    }

    //----------函数体方法----------

    public void 更新_生命值更新()
    {

        // Lerp toward 0 removes a fraction deltaTime/3 × game speed each frame. For example, 6
        // with deltaTime 0.02 at speed 1 becomes about 5.96.
        if (Data_主属性.抗性_累计力度 > 0) //每秒减少一定的力度, 使得力度无法一次性累计很多
        {
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0, (Time.deltaTime / 3) * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }

        // Overlay bands on track 1 change only before death (state 4). With a cap of 300, the
        // bands are above 198 (hp1), 99 to 198 (hp2) and 0 to 99 (hp3). The != checks stop the
        // same animation from restarting each frame.
        if (Data_主属性.抗性_生命值_状态 < 4)
        {
            if (Data_主属性.抗性_生命值_状态 != 1 && Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_上限 * 0.66f)
            {
                Data_主属性.抗性_生命值_状态 = 1;
                Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp1", true);
            }
            if (Data_主属性.抗性_生命值_状态 != 2 && Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值_上限 * 0.66f && Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_上限 * 0.33f)
            {
                Data_主属性.抗性_生命值_状态 = 2;
                Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp2", true);
            }
            if (Data_主属性.抗性_生命值_状态 != 3 && Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值_上限 * 0.33f && Data_主属性.抗性_生命值 > 0)
            {
                Data_主属性.抗性_生命值_状态 = 3;
                Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp3", true);
            }
        }

        // The right side reduces to 抗性_生命值_尸体, because the first term is multiplied by 0. Setting
        // state 4 makes this block run once, at the first frame health reaches corpse level.
        if (Data_主属性.抗性_生命值_状态 != 4 && Data_主属性.抗性_生命值 <= (Data_主属性.抗性_生命值_上限 - Data_主属性.抗性_生命值_尸体) * 0 + Data_主属性.抗性_生命值_尸体)
        {
            Data_主属性.抗性_生命值_状态 = 4;

            Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp4", true);

            Data_主属性.抗性_防具_生命值 = 0;

            // The death-type flags are cleared at the end of every call, so only a flag set since
            // the previous update counts. Electric and ash deaths replace the unit with an effect
            // object that lands at the current y.
            if (Data_主属性.抗性_电击死亡)
            {
                输出.输出_音效(音效_电击死亡[Random.Range(0, 音效_电击死亡.Count)]);

                GameObject 电击尸体 = Instantiate(物体_电击死亡, transform.position + new Vector3(0, Data_主属性.判断_高度, 0), Quaternion.identity);
                电击尸体.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
                电击尸体.GetComponent<Data_灰烬动画主属性>().属性_落地Y = transform.position.y;
                Destroy(this.gameObject);
            }
            else if (Data_主属性.抗性_灰烬死亡)
            {
                GameObject 灰烬尸体 = Instantiate(物体_灰烬死亡, transform.position + new Vector3(0, Data_主属性.判断_高度, 0), Quaternion.identity);
                灰烬尸体.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
                灰烬尸体.GetComponent<Data_灰烬动画主属性>().属性_落地Y = transform.position.y;
                Destroy(this.gameObject);
            }
            else if (Data_主属性.状态_初始化)
            {
                // Random.Range(0, Count) picks an index from 0 to Count-1, so each sound list used
                // here needs at least one clip.
                输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);

                GameObject 头部 = Instantiate(物体_断肢_头部, transform.position, Quaternion.identity);

                Data_断肢主属性 断肢 = 头部.GetComponent<Data_断肢主属性>();
                断肢.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + Data_主属性.判断_身高 * 0.75f);
                断肢.Y落点 = transform.position.y;
                断肢.尺寸 = Data_主属性.属性_尺寸;
                断肢.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * 断肢.尺寸, 断肢.尺寸, 断肢.尺寸);
                // The head flies off with the knockback velocities stored this frame, which are
                // reset to 0 below.
                断肢.X速度 = Data_主属性.部件_击飞X;
                断肢.Y速度 = Data_主属性.部件_击飞Y;
            }
        }

        if (Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值_尸体)
        {
            // Below corpse health, health drains by a quarter of the corpse value per second at
            // speed 1. Starting from exactly the corpse value, it reaches 0 in about 4 seconds,
            // and the unit then switches to "death".
            Data_主属性.抗性_生命值 -= Data_主属性.抗性_生命值_尸体 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 0.25f;
        }

        if (Data_主属性.抗性_生命值 <= 0)
        {
            Data_主属性.动画_当前动画 = "death";
        }

        Data_主属性.抗性_电击死亡 = false;
        Data_主属性.抗性_灰烬死亡 = false;

        Data_主属性.部件_击飞X = 0;
        Data_主属性.部件_击飞Y = 0;

    }

    public void 更新_状态更新()
    {
        // hit and bhit are left out, so the facing toward the attacker set by the damage handler
        // holds until the unit returns to idle.
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }

        // The cooldown fills only when the unit is not stunned, scaled by the global and attack
        // animation multipliers and the game speed.
        if (Data_主属性.状态_晕厥 <= 0f && Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        if (Data_主属性.判断_当前目标 != null)
        {
            // The current target passes its own check while it stays valid, so this only drops
            // targets that died, left range or became undetectable.
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }
        }

        if (Data_主属性.状态_晕厥 > 0)
        {
            // A stun does not cut into death or hit animations. It takes over once they end, and
            // ending the stun returns the unit to idle.
            if (Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit")
            {
                Data_主属性.动画_当前动画 = "yj";
            }
        }
        else if (Data_主属性.动画_当前动画 == "yj")
        {
            Data_主属性.动画_当前动画 = "idle";
        }



        #region 状态机

        // Speed is cleared each frame, so only the walk branch below leaves a nonzero value. Units
        // in hit, bhit or yj stand still.
        Data_主属性.移动_当前速度 = 0;

        switch (Data_主属性.动画_当前动画)
        {
            case "idle":

                if (Data_主属性.判断_当前目标 != null)
                {
                    if (!Data_主属性.状态_无法攻击 && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
                    {
                        // Clearing 动画_播放动画 makes 更新_动画更新 restart the clip even if the name
                        // matches.
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "attack";
                        // The cooldown restarts at a random value between -0.1 and 0.1, which
                        // shifts each next attack by up to 0.1 seconds of cooldown.
                        Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                    }
                }
                else
                {
                    if (!Data_主属性.状态_无法移动)
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "walk";
                    }
                }

                break;

            case "death":

                break;

            case "attack":

                // An attack normally ends through the ATTACK_END event. This branch only aborts it
                // when attacking becomes blocked.
                if (Data_主属性.状态_无法攻击)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }

                break;

            case "walk":

                if (Data_主属性.状态_无法移动)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }
                else if (Data_主属性.判断_当前目标 != null)
                {

                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }
                else
                {
                    // Walking speed scales with unit size and both animation multipliers, and
                    // movement follows 前进方向 on x only, in world space.
                    Data_主属性.移动_当前速度 = Data_主属性.移动_移动速度 * Data_主属性.属性_尺寸 * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画;

                    transform.Translate(new Vector3(Data_主属性.移动_前进方向, 0, 0) * Data_主属性.移动_当前速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);
                }

                break;

            
        }

        #endregion

    }

    public void 更新_动画更新()
    {

        // The sign of the x scale flips the whole unit to face 移动_当前方向.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);

        // The offset is divided by this transform's y scale, so the skeleton sits 判断_高度 above the
        // root under that scale.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);

        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            {
                Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
                int 动画_编号 = 0;
                // Clip names are the state plus a number. walk picks walk0, walk1 or walk2, while
                // every other state always gets 0 (for example idle0 or yj0).
                switch (Data_主属性.动画_播放动画)
                {
                    case "idle":
                        break;
                    case "walk":
                        动画_编号 = Random.Range(0, 3);
                        break;
                    case "attack":
                        动画_编号 = Random.Range(0, 1);
                        break;
                    case "death":
                        动画_编号 = Random.Range(0, 1);
                        break;
                    case "hit":
                        动画_编号 = Random.Range(0, 1);
                        break;
                    case "bhit":
                        动画_编号 = Random.Range(0, 1);
                        break;
                }


                // Only idle, walk and yj loop. The other clips play once and rely on their end
                // events to return to idle.
                bool 动画_循环 = false;
                if (Data_主属性.动画_播放动画 == "idle" ||
                    Data_主属性.动画_播放动画 == "walk" ||
                    Data_主属性.动画_播放动画 == "yj")
                {
                    动画_循环 = true;
                }
                TrackEntry trackEntry = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 动画_编号.ToString(), 动画_循环);
                if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj")
                {
                    // A short 0.05 s blend makes hit and stun reactions snap in.
                    trackEntry.MixDuration = 0.05f;
                }
            }
        }



        #region 状态机

        switch (Data_主属性.动画_播放动画)
        {
            case "idle":
                // The animation speed gets a new random factor between 0.8 and 1.2 every frame.
                // This AnimationState also plays the track-1 health overlay, so the overlay
                // follows the same speed.
                Data_主属性.Data_Ske.AnimationState.TimeScale = (Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度) * Random.Range(0.8f, 1.2f);
                break;

            case "walk":
                Data_主属性.Data_Ske.AnimationState.TimeScale = (Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度) * Random.Range(0.8f, 1.2f);

                break;

            case "bhit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = (Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度) * Random.Range(0.8f, 1.2f);
                break;

            case "hit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = (Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度) * Random.Range(0.8f, 1.2f);
                break;

            case "yj":
                Data_主属性.Data_Ske.AnimationState.TimeScale = (Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度) * Random.Range(0.8f, 1.2f);
                break;

            case "death":
                Data_主属性.Data_Ske.AnimationState.TimeScale = (Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度) * Random.Range(0.8f, 1.2f);
                break;

            case "attack":
                // Attack playback uses the attack multiplier instead of the movement one, matching
                // how the cooldown fills.
                Data_主属性.Data_Ske.AnimationState.TimeScale = (Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度) * Random.Range(0.8f, 1.2f);

                break;




        }
        #endregion
    }

    public void 更新_层更新()
    {
        // A lower y gives a higher order, so units nearer the bottom draw in front. For example, y
        // = 1.234 gives -123.
        Data_主属性.Data_Ske.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }



    #endregion

    #region 函数组 判断
    //----------------------函数组 判断----------------------
    //---
    public void 更新_目标集判断()
    {
        // Units in the 除去自己 row never search for targets.
        if (Data_主属性.判断_行 != 单位_行.除去自己)
        {
            List<Data_单位主属性> 目标集 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < 目标集.Count; i++)
            {
                if (目标集[i] != null)
                {
                    // 判断_目标判断 rejects any candidate that is not strictly closer than the current
                    // target, so after the loop the nearest valid unit in the row is the target.
                    if (判断_目标判断(目标集[i]))
                    {
                        Data_主属性.判断_当前目标 = 目标集[i];
                    }
                }
            }
        }
    }
    //---
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= 0)
        {
            return false;
        }

        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }

        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_近战)
        {
            return false;
        }

        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
        {
            return false;
        }

        // A target counts as in front if its collision edge reaches the unit's x on the facing
        // side. This edge uses 碰撞范围 without scaling by size.
        if (Data_主属性.移动_当前方向 > 0)
        {
            if (!(data.transform.position.x + data.判断_碰撞范围 >= transform.position.x))
            {
                return false;
            }
        }
        else
        {
            if (!(data.transform.position.x - data.判断_碰撞范围 <= transform.position.x))
            {
                return false;
            }
        }

        // Edge distance must fit within the scaled attack range. For example, a gap of 2 with 碰撞范围
        // 0.5 at size 1 gives 1.5, and range 1 at size 1.2 allows 1.2, so that candidate is
        // rejected.
        if (!(Mathf.Abs((transform.position.x) - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 <= Data_主属性.攻击_范围 * Data_主属性.属性_尺寸))
        {
            return false;
        }

        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }

        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                // On a tie the current target is kept, because the candidate must be strictly
                // closer.
                if (!(Mathf.Abs((transform.position.x) - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 < Mathf.Abs((transform.position.x) - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸))
                {
                    return false;
                }
            }
        }






        return true;
    }



    #endregion
    #region 函数组 输出
    //----------------------函数组 输出----------------------
    public void 事件响应_吸取铁制品()
    {
        // Removes the metal armor at once by zeroing its health and turning off its drop display.
        Data_主属性.判断_标签_铁制品 = false;
        Data_主属性.抗性_防具_掉落显示 = false;
        Data_主属性.抗性_防具_生命值 = 0;
    }
    #endregion
    #region 函数组 输入输出
    //----------------------函数组 输入输出----------------------
    public void 事件响应_伤害(object[] A)
    {
        // The argument array is read by position from index 1 to 7, and the casts require exactly
        // these types.
        GameObject 攻击者 = (GameObject)A[1];
        float 伤害 = (float)A[2];
        float 当前力度 = (float)A[3];
        float 打击范围 = (float)A[4];
        float 当前方向 = (float)A[5];
        伤害_属性类型 伤害_属性 = (伤害_属性类型)A[6];
        伤害_弹药类型 伤害_弹药 = (伤害_弹药类型)A[7];

        float 附加抗性 = 0;

        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            // While armor has health, its 抗性_防具_力度 adds to the stagger resistance.
            附加抗性 = Data_主属性.抗性_防具_力度;
        }


        Data_主属性.抗性_累计力度 += 当前力度;


        // Force above twice the resistance causes a big stagger (bhit) with 4× knockback. For
        // example, with resistance 10, a single 12 causes a hit, and reaching 21 causes a bhit.
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 附加抗性) * 2)
        {
            输出.输出_击退(gameObject, 打击范围 * 4, 当前方向);

            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";

            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                // Above corpse health, the unit turns to face the attacker, opposite the hit
                // direction.
                Data_主属性.移动_当前方向 = -当前方向;
            }

            Data_主属性.抗性_累计力度 = 0;
        }

        // After a bhit the force was just reset to 0, so this lighter hit check normally fails in
        // the same call. An ongoing bhit is never downgraded to a hit.
        if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 附加抗性)
        {
            if (Data_主属性.动画_当前动画 != "bhit")
            {
                输出.输出_击退(gameObject, 打击范围 * 2, 当前方向);

                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "hit";

                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    Data_主属性.移动_当前方向 = -当前方向;
                }
                Data_主属性.抗性_累计力度 = 0;
            }
        }

    }
    #endregion
    #region 函数组 事件响应
    //----------------------函数组 事件响应----------------------
    private void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        string 动画_事件 = E.String;

        switch (动画_事件)
        {
            case "ATTACK_REDY":
                输出.输出_音效(音效_抡棍子[Random.Range(0, 音效_抡棍子.Count)]);
                break;
            case "ATTACK":
                // Units at corpse health deal no damage. A fresh scan right before the hit picks
                // the nearest valid target at that moment.
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    更新_目标集判断();
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        // One random roll between 0.75 and 1.25 scales both the force and the
                        // knockback. The damage is (base + bonus) × modifier.
                        float 当前力度 = Random.Range(0.75f, 1.25f);
                        输出.输出_伤害(Data_主属性.判断_当前目标.gameObject, gameObject, (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害, Data_主属性.攻击_力度 * 当前力度, Data_主属性.攻击_击退 * 当前力度, Data_主属性.移动_当前方向, 伤害_属性类型.物理, 伤害_弹药类型.近战
                        , (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例, Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透);
                        输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    }
                }
                break;
            // These end events are the normal way attack, hit and bhit return to idle.
            case "ATTACK_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "HIT_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "GX_SOUND":
                输出.输出_音效(音效_跪下[Random.Range(0, 音效_跪下.Count)]);
                break;
            case "DEATH_SOUND":
                输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
                break;
            case "DEATH_END":
                Destroy(this.gameObject);
                break;
        }

    }

    #endregion










    /// <summary>
    /// Each sound list is picked from at random, so any list that is used must hold at least one
    /// clip.
    /// </summary>
    [Header("音效")]                                //音效
    public List<AudioClip> 音效_抡棍子 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_跪下 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public List<AudioClip> 音效_电击死亡 = new List<AudioClip>();

    [Header("物体")]                                //物体

    public GameObject 物体_断肢_头部;
    public GameObject 物体_灰烬死亡;
    public GameObject 物体_电击死亡;

    /// <summary>
    /// This is the prefab for the companion spawned behind the unit on first start, which follows
    /// this unit's data.
    /// </summary>
    public GameObject 物体_不良小鬼;

}
