/*
 * Drives one mushroom unit that produces sun: it reads and writes a shared Data_单位主属性 record,
 * advances timers each frame, and picks a Spine animation from that record's current-animation
 * string. Update runs four steps in order: health, state, animation, then draw layer. Spine
 * animation events fire back into 响应_事件响应, which moves the unit between states, spawns sun objects
 * and finishes growth. Growth goes through three body sizes: each step scales the unit by 1.25 and
 * makes its sun worth more. 事件响应_伤害 builds up hit force, and once it passes a threshold the unit
 * is knocked back and plays a hit animation.
 */
using Spine;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
public class AI_阳光菇 : MonoBehaviour
{

    private void Start()//主
    {

        // On a first run outside sandbox mode, the intro "redy" plays, and its REDY_END event
        // later moves the unit to idle.
        if(Data_主属性.状态_初始化 == false &&Manager_UI管理器.GetManager.沙盒_沙盒模式 == false )
        {
            Data_主属性.动画_当前动画 = "redy";
        }
        else
        {
            Data_主属性.动画_当前动画 = "idle";

            // Body size 2 scales by 1.25 and size 3 by 1.25², so a base size of 1 becomes 1.25 or
            // 1.5625.
            if (属性_体型 == 2)
            {
                属性_目标尺寸 = Data_主属性.属性_尺寸 * 1.25f;
                Data_主属性.属性_尺寸 = 属性_目标尺寸;
            }
            if (属性_体型 == 3)
            {
                属性_目标尺寸 = Data_主属性.属性_尺寸 * 1.25f * 1.25f;
                Data_主属性.属性_尺寸 = 属性_目标尺寸;
            }
        }
        // In sandbox mode during the day, the unit starts asleep right away, because no intro
        // plays whose end event could put it to sleep.
        if (Data_主属性.状态_初始化 == false && Manager_UI管理器.GetManager.沙盒_沙盒模式 == true && Manager_游戏管理器.GetManager.游戏属性_白天 == true)
        {
            Data_主属性.状态_蘑菇睡觉 = true;

            GameObject 效果_睡觉 = Instantiate(物体_睡觉, transform.position, Quaternion.identity);
            效果_睡觉.transform.localScale = new Vector3(Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
            效果_睡觉.GetComponent<Buff_蘑菇睡觉效果>().Data_主属性 = Data_主属性;
        }

        // From here on, every Spine event on this skeleton's animation state is routed to 响应_事件响应.
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;

        // Running Update once applies scale, layer and animation before the first frame. The
        // initialized flag is set last, so the checks above still see the first-run state.
        Update();
        Data_主属性.状态_初始化 = true;

    }

    /// <summary>
    /// The order matters: death and state changes are decided before 更新_动画更新 turns the
    /// current-animation string into a Spine animation.
    /// </summary>
    private void Update()//更新
    {
        更新_生命值更新();


        更新_状态更新();


        更新_动画更新();


        更新_层更新();
    }

    [Header("组件")]
    public Data_单位主属性 Data_主属性;//数据
    /// <summary>
    /// Grows by scaled time and is compared with 成长_间隔上限. It is reset to 0 when a growth starts.
    /// </summary>
    public float 成长_间隔;//成长间隔

    [Header("技能")]
    public float 技能_间隔上限;
    /// <summary>
    /// Fills toward 技能_间隔上限 at the attack animation speed. When full, an idle or "cp" unit casts
    /// "spell".
    /// </summary>
    public float 技能_间隔;
    [Header("物体")]
    public GameObject 物体_阳光;//阳光
    public GameObject 物体_睡觉;

    /// <summary>
    /// True between the CZ_REDY and CZ_OK events. While true, the size eases toward 属性_目标尺寸 every
    /// frame.
    /// </summary>
    public bool 成长_状态;//成长中

    public void 更新_生命值更新()//生命值
    {
        // Accumulated hit force decays toward zero. With game speed 1 and a 0.03 s frame, each
        // frame removes 1% of what is left.
        if (Data_主属性.抗性_累计力度 > 0)
        {
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0, Time.deltaTime / 3f * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }
        if (Data_主属性.抗性_生命值 <= 0)
        {
            Data_主属性.动画_当前动画 = "death";
        }
    }

    [Header("成长")]
    public float 成长_间隔上限 = 100;
    [Header("属性")]
    public int 属性_体型 = 1;



    /// <summary>
    /// The size that growth eases toward. It is set to 1.25 times the current size when a growth
    /// starts.
    /// </summary>
    public float 属性_目标尺寸 = 1;


    public void 更新_状态更新()//状态
    {
        float 游戏速度 = Manager_游戏管理器.GetManager.游戏属性_游戏速度;




        // In these states the unit faces its forward direction again, which undoes a turn-around
        // made by a hit.
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")//行走待机
        {


            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }

        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {

            // The cooldown speeds up or slows down with the global animation multiplier, the
            // attack animation multiplier and the game speed.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * 游戏速度;
        }
        if (技能_间隔 < 技能_间隔上限)
        {
            技能_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * 游戏速度;
        }

        if (成长_间隔 < 成长_间隔上限)
        {
            // A sleeping ("sj") unit does not grow.
            if (Data_主属性.动画_当前动画 != "sj")
            {
                成长_间隔 += Time.deltaTime * Data_主属性.状态_成长速度 * 游戏速度;
            }
        }


        if (Data_主属性.判断_当前目标 != null)
        {
            // The current target is checked again every frame and dropped once it fails the
            // targeting rules.
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }

        }

        // Tracks 2 and 3 hold overlay animations that are picked every frame: size 3 uses "st1",
        // and uses "z1" unless the unit is hit, stunned, dying or casting.
        if (属性_体型 == 3)
        {
            Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "st1", true);
            if (Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit" &&
                Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "yj" &&
                Data_主属性.动画_当前动画 != "spell")
            {
                Data_主属性.Data_Ske.AnimationState.SetAnimation(3, "z1", true);
            }
            else
            {
                Data_主属性.Data_Ske.AnimationState.SetAnimation(3, "z0", true);
            }
        }
        else
        {
            Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "st0", true);
            Data_主属性.Data_Ske.AnimationState.SetAnimation(3, "z0", true);
        }







        if (成长_状态 == true)
        {

            // Eases the size toward the target, closing about five times the scaled frame time of
            // the remaining gap each frame.
            Data_主属性.属性_尺寸 = Mathf.Lerp(Data_主属性.属性_尺寸, 属性_目标尺寸, Time.deltaTime * 游戏速度 * 5);
        }





        // Only idle and "cp" can move to another state here. Other states end through Spine events
        // or the stun check.
        switch (Data_主属性.动画_当前动画)
        {
            case "idle":
                // Sleep has priority over growth and casting.
                if (Data_主属性.状态_蘑菇睡觉)
                {
                    Data_主属性.动画_当前动画 = "sj";
                }
                else if (成长_间隔 >= 成长_间隔上限 && 属性_体型 < 3)
                {
                    if (Data_主属性.动画_当前动画 != "cz")
                    {


                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "cz";


                        成长_间隔 = 0;



                        // The target is taken from the current size, so a unit of size 1.25 grows
                        // toward 1.5625.
                        属性_目标尺寸 = Data_主属性.属性_尺寸 * 1.25f;
                    }
                }
                else if (技能_间隔 >= 技能_间隔上限 && Data_主属性.状态_蘑菇睡觉 == false)
                {

                    // Setting the played animation to "" makes 更新_动画更新 restart the clip even when
                    // the state name is unchanged.
                    if (Data_主属性.动画_当前动画 != "spell")
                    {

                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "spell";
                        技能_间隔 = 0;
                    }

                }

                break;

            case "cp":
                // A unit playing "cp" can also cast once the skill cooldown is full.
                if (技能_间隔 >= 技能_间隔上限 && Data_主属性.动画_当前动画 != "spell")
                {

                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "spell";
                    技能_间隔 = 0;
                }
                break;
            case "death":

                break;

        }


    }

    public void 更新_动画更新()//动画更新
    {

        // The sign of the x scale mirrors the unit toward its facing direction, and the size is
        // applied on all three axes.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);

        // Divides by the y scale so that the skeleton's raised height stays 判断_高度 in world units
        // whatever the size.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);

        // Any remaining stun forces "yj", except over death, hits and growth. When the stun ends,
        // "yj" goes back to idle.
        if (Data_主属性.状态_晕厥 > 0f)
        {
            if (Data_主属性.动画_当前动画 != "death" &&
            Data_主属性.动画_当前动画 != "hit" &&
            Data_主属性.动画_当前动画 != "bhit" &&
            Data_主属性.动画_当前动画 != "cz")
            {
                Data_主属性.动画_当前动画 = "yj";
            }
        }
        else
        {
            if (Data_主属性.动画_当前动画 == "yj")
            {
                Data_主属性.动画_当前动画 = "idle";
            }
        }


        // A new clip is set only when the state changed or the played name was cleared to force a
        // replay.
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;


            // Clip names are the state plus an index. Unity's integer Random.Range excludes its
            // upper bound, so "cp" picks 0 or 1 and the other listed cases give 0.
            int 动画序号 = 0;
            switch (Data_主属性.动画_播放动画)
            {

                case "death":
                    动画序号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "bhit":
                    动画序号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "hit":
                    动画序号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "cp":
                    动画序号 = UnityEngine.Random.Range(0, 2);
                    break;


            }

            bool 循环 = false;
            // Only idle, stun and sleep loop. Other clips end and rely on their end events to
            // change state.
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "yj" || Data_主属性.动画_播放动画 == "sj")
            {
                循环 = true;
            }
            var 动画轨道 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 动画序号.ToString(), 循环);
            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj")
            {
                // Hit and stun clips blend in over 0.05 s, so the reaction shows almost at once.
                动画轨道.MixDuration = 0.05f;
            }

        }
        switch (Data_主属性.动画_播放动画)
        {
            case "idle":
                // The random 0.8–1.2 factor is drawn again every frame, so the playback speed
                // jitters. States not listed here keep the last time scale that was set.
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "redy":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "bhit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "hit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "yj":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "death":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "cp":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "sj":
                // Sleep plays at a fixed speed, without the random factor.
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 1f;
                break;
            case "spell":
                // Casting follows the attack animation multiplier rather than the movement
                // multiplier.
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
        }

    }

    public void 更新_层更新()//层
    {

        // Units lower on screen draw in front. With truncation, y = 2.345 gives order −234 and y =
        // −1.5 gives 150.
        Data_主属性.Data_Ske.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    [Header("音效")]
    public List<AudioClip> 音效_技能 = new List<AudioClip>();
    /// <summary>
    /// Each unit in the row that passes 判断_目标判断 replaces the target. Since a new unit passes only
    /// when it is strictly closer than the current target, the loop ends on the nearest one in
    /// range.
    /// </summary>
    public void 更新_目标集判断()//目标集判断
    {
        if (Data_主属性.判断_行 != 单位_行.中立)
        {

            List<Data_单位主属性> 单位集_行 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            for (int n = 0; n < 单位集_行.Count; n++)
            {
                if (单位集_行[n] != null && 判断_目标判断(单位集_行[n]) == true)
                {
                    Data_主属性.判断_当前目标 = 单位集_行[n];
                }
            }


        }


    }
    private bool 判断_目标判断(Data_单位主属性 data)//目标判断
    {

        // A target must be alive and of another faction, must not be flagged undetectable, and
        // must be a ground, low-air or low unit.
        if (data.抗性_生命值 > 0)
        {
            if (Data_主属性.判断_阵营 != data.判断_阵营)
            {
                bool 排除 = false;
                if (data.无法检测_真实 == true || data.无法检测_隐形 == true || data.无法检测_近战 == true)
                {
                    排除 = true;
                }



                if (data.判断_碰撞类型 == 单位_碰撞类型.地面) { }
                else if (data.判断_碰撞类型 == 单位_碰撞类型.低空 || data.判断_碰撞类型 == 单位_碰撞类型.低矮) { }
                else
                {
                    排除 = true;
                }

                if (排除 == false)
                {
                    // Only units on the facing side count: x at or beyond own x when facing right,
                    // at or before it when facing left.
                    if (Data_主属性.移动_当前方向 > 0)
                    {
                        if (data.transform.position.x >= transform.position.x)
                        {
                            // The gap is measured to the target's edge. For example, own x 0 with
                            // attack range 3 and size 1 accepts a target at x 4 whose radius 0.5
                            // is scaled by size 2, because 4 − 1 = 3 ≤ 3.
                            if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 <= Data_主属性.攻击_范围 * Data_主属性.属性_尺寸)
                            {
                                if (data.判断_行 == Data_主属性.判断_行)
                                {

                                    // When a different target is already held, the candidate wins
                                    // only with a strictly smaller edge gap. The held target
                                    // itself takes the else branch and stays valid while in range.
                                    if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标)
                                    {

                                        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 < Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸)
                                        {


                                            return true;
                                        }
                                        else
                                        {
                                            return false;
                                        }
                                    }
                                    else
                                    {

                                        return true;
                                    }

                                }
                            }

                        }
                    }
                    else
                    {
                        if (data.transform.position.x <= transform.position.x)
                        {
                            if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 <= Data_主属性.攻击_范围 * Data_主属性.属性_尺寸)
                            {
                                if (data.判断_行 == Data_主属性.判断_行)
                                {

                                    if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标)
                                    {

                                        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 < Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸)
                                        {


                                            return true;
                                        }
                                        else
                                        {
                                            return false;
                                        }
                                    }
                                    else
                                    {

                                        return true;
                                    }

                                }
                            }

                        }
                    }
                }
            }
        }


        return false;
    }





    private void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        // Spine events are told apart by their string payload.
        switch (E.String)
        {
            case "DEATH_END":

                Destroy(this.gameObject);

                break;

            case "REDY_END":
                Data_主属性.动画_当前动画 = "idle";
                // Once the intro ends during the day, the unit falls asleep and gets a sleep
                // effect scaled to its size.
                if (Manager_游戏管理器.GetManager.游戏属性_白天)
                {
                    Data_主属性.状态_蘑菇睡觉 = true;
                    GameObject 效果_睡觉 = Instantiate(物体_睡觉, transform.position, Quaternion.identity);
                    效果_睡觉.transform.localScale = new Vector3(Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
                    效果_睡觉.GetComponent<Buff_蘑菇睡觉效果>().Data_主属性 = Data_主属性;
                }

                break;

            case "CZ_REDY":
                成长_状态 = true;

                break;
            case "CZ_OK":

                成长_状态 = false;
                // Growth commits here: the body size goes up and the size snaps to its target.
                // Reaching size 3 doubles health, maximum health and force resistance, and makes
                // the unit a ground collider.
                属性_体型++;
                Data_主属性.属性_尺寸 = 属性_目标尺寸;
                if (属性_体型 == 3)
                {
                    Data_主属性.抗性_生命值 *= 2f;
                    Data_主属性.抗性_生命值_上限 *= 2f;
                    Data_主属性.抗性_力度 *= 2f;
                    Data_主属性.判断_碰撞类型 = 单位_碰撞类型.地面;
                }
                break;
            case "CZ_END":
                Data_主属性.动画_当前动画 = "idle";
                break;

            case "IDLE_END":
                // The integer range 1–9 makes this a 1-in-9 chance at the end of each idle loop to
                // play the "cp" clip.
                if (UnityEngine.Random.Range(1, 10) == 1)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "cp";
                }
                break;
            case "CP_END":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "HIT_END":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "idle";

                break;
            case "ATTACK_END":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "idle";

                break;
            case "SPELL_END":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "SPELL":

                // A random skill sound plays if any are set. Then a sun is spawned three-quarters
                // of the way up the body, above the raised height.
                if (音效_技能.Count > 0)
                {
                    输出.输出_音效(音效_技能[UnityEngine.Random.Range(0, 音效_技能.Count)]);
                }
                GameObject 阳光 = Instantiate(物体_阳光, transform.position + new Vector3(0, Data_主属性.判断_高度 + Data_主属性.判断_身高 * 0.75f * Data_主属性.属性_尺寸, 0), Quaternion.identity);
                Data_阳光 阳光数据 = 阳光.GetComponent<Data_阳光>();

                float 阳光尺寸 = 1;
                // Body sizes 1, 2 and 3 give sun values of 15, 25 and 35 and sun scales of 1, 1.5
                // and 1.8.
                if (属性_体型 == 1)
                {
                    阳光数据.属性_阳光值 = 15;
                    阳光尺寸 = 1;
                }
                if (属性_体型 == 2)
                {
                    阳光数据.属性_阳光值 = 25;
                    阳光尺寸 = 1.5f;
                }
                if (属性_体型 == 3)
                {
                    阳光数据.属性_阳光值 = 35;
                    阳光尺寸 = 1.8f;
                }
                // The sun is thrown up at speed 10 with a random sideways drift of ±4, and it
                // lands back at this unit's y.
                阳光数据.速度_Y速度 = 10;
                阳光数据.速度_X速度 = UnityEngine.Random.Range(-4f, 4f);
                阳光数据.位置_Y落点 = transform.position.y;
                阳光.transform.localScale = new Vector3(阳光尺寸, 阳光尺寸, 阳光尺寸);
                break;
        }
    }
    public void 事件响应_伤害(object[] A)
    {
        // The argument array is read from index 1. Index 0 is not used, and each cast throws if
        // its slot holds another type.
        GameObject 伤害来源 = (GameObject)A[1];
        float 伤害 = (float)A[2];
        float 力度 = (float)A[3];
        float 击退 = (float)A[4];
        float 方向 = (float)A[5];
        伤害_属性类型 属性类型 = (伤害_属性类型)A[6];
        伤害_弹药类型 弹药类型 = (伤害_弹药类型)A[7];


        // Armor adds to the force threshold only while the armor still has health.
        float 防具力度 = 0;
        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            防具力度 = Data_主属性.抗性_防具_力度;
        }

        Data_主属性.抗性_累计力度 += 力度;
        // While asleep, force still adds up but causes no reaction. It then just decays in
        // 更新_生命值更新.
        if (Data_主属性.动画_当前动画 != "sj")
        {
            // Above twice the threshold comes a heavy hit with four times the knockback, and it
            // wakes the unit. For example, resistance 4 with no armor: force 10 is above 8, so the
            // unit takes the heavy hit.
            if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具力度) * 2)
            {

                输出.输出_击退(base.gameObject, 击退 * 4, 方向);
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "bhit";

                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    Data_主属性.移动_当前方向 = -方向;
                }
                Data_主属性.抗性_累计力度 = 0;
                Data_主属性.状态_蘑菇睡觉 = false;

            }
            // Above the threshold alone comes a light hit with twice the knockback: force 6 is
            // above 4 but not above 8. The heavy branch has already reset the accumulated force,
            // so both branches cannot fire on the same call.
            if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 防具力度 && Data_主属性.动画_当前动画 != "bhit" && Data_主属性.动画_当前动画 != "sj")
            {
                输出.输出_击退(base.gameObject, 击退 * 2, 方向);
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "hit";

                // A unit still above the corpse health level turns to face the direction the
                // attack came from.
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    Data_主属性.移动_当前方向 = -方向;
                }
                Data_主属性.抗性_累计力度 = 0;
            }
        }
    }
}
