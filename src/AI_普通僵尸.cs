/*
 * Drives one melee unit each frame through four steps in a fixed order: health and armor stages,
 * the behaviour state machine, Spine animation playback, then draw order. All state lives on the
 * shared Data_主属性 component. Other code writes damage, stun and one-frame death flags into it.
 * This class turns them into stage animations on Spine tracks 1 and 2, falling parts, death
 * effects and destruction. Targets come from a staggered repeating scan of the manager's unit list
 * for this row, and damage is dealt only when the attack animation fires its ATTACK event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using Spine;
using Spine.Unity;

public class AI_普通僵尸 : MonoBehaviour 
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    /// <summary>
    /// Optional; every use is null-checked. Armor stages swap its 属性_铁制品图像 among the three 图像_防具
    /// sprites.
    /// </summary>
    public Data_铁制品主属性 Data_铁制品;
    [Header("图像")]
    public Sprite 图像_防具1;
    public Sprite 图像_防具2;
    public Sprite 图像_防具3;
    [Header("物体")]
    public GameObject 物体_断肢_胳膊;
    public GameObject 物体_断肢_头部;
    public GameObject 物体_断肢_防具;
    public GameObject 物体_灰烬死亡;
    public GameObject 物体_电击死亡;
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>(); 
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_防具 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 =new List<AudioClip>(); 
    public List<AudioClip> 音效_电击死亡 = new List<AudioClip>();

    void Start ()
    {

        Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
        if (管理器 != null)
        {
            // Starts the target scan at the manager's shared time offset and repeats it at the
            // manager's interval. The offset then advances by one frame's delta and wraps to 0
            // past 检测单位_时间上限, so units spawned in different frames scan at staggered moments.
            InvokeRepeating(nameof(更新_目标集判断), 管理器.检测单位_时间点, 管理器.检测单位_时间间隔);

            管理器.检测单位_时间点 += Time.deltaTime;
            if (管理器.检测单位_时间点 > 管理器.检测单位_时间上限) { 管理器.检测单位_时间点 = 0; }

        }
        Data_主属性.动画_当前动画 = "idle";
        // Spine events such as the attack hit and the end of death reach 响应_事件响应 through this
        // handler.
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
        // Runs one full frame while 状态_初始化 is still false. A unit created already damaged thus
        // reaches its health stage, armor stage and animation without spawning parts or playing
        // part sounds. The flag is set only after this call.
        Update();
        

        Data_主属性.状态_初始化 = true;

    }
    /// <summary>
    /// Health runs first so that a stage change or death this frame is seen by the state machine,
    /// and the animation step then plays that choice.
    /// </summary>
    void Update ()
    {
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
        更新_层更新();
    }



    public void 更新_生命值更新()
    {
        if (Data_主属性.抗性_累计力度 > 0)
        {
            // Accumulated hit force decays toward 0 with t = deltaTime / 3 × game speed. At 60 fps
            // and speed 1 that removes about 0.56% per frame, so the stagger thresholds in 事件响应_伤害
            // are reached only by hits that land close together.
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0, Time.deltaTime / 3 * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }

        if (Data_主属性.抗性_生命值_状态 == 0)
        {
            // The stage 1 threshold is the midpoint between the maximum and the corpse value: with
            // 上限 100 and 尸体 20 it is (100 − 20) × 0.5 + 20 = 60. Track 1 carries the damage stage
            // animation, separate from the body animation on track 0.
            if(Data_主属性.抗性_生命值 <= (Data_主属性.抗性_生命值_上限 - Data_主属性.抗性_生命值_尸体) * 0.5f + Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.抗性_生命值_状态 = 1;
                Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp1", true);

                if(Data_主属性.状态_初始化)
                {
                    输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
                    // The arm part starts at 30% of body height above 判断_高度. It is mirrored by
                    // facing and flies off with this frame's 部件_击飞 velocity.
                    Data_断肢主属性 _断肢 = Instantiate(物体_断肢_胳膊, transform.position, Quaternion.identity).GetComponent<Data_断肢主属性>();
                    _断肢.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + Data_主属性.判断_身高 * 0.3f);
                    _断肢.Y落点 = transform.position.y;
                    _断肢.尺寸 = Data_主属性.属性_尺寸;
                    _断肢.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * _断肢.尺寸, _断肢.尺寸, _断肢.尺寸);
                    _断肢.X速度 = Data_主属性.部件_击飞X;
                    _断肢.Y速度 = Data_主属性.部件_击飞Y;
                }
            }
        }

        // This is a plain if rather than else if. A single large hit can move the stage from 0 to
        // 1 to 2 within one call, dropping both the arm and the head in the same frame.
        if (Data_主属性.抗性_生命值_状态 == 1)
        {
            // The 0f multiplier makes this threshold equal to 抗性_生命值_尸体 itself, which is 20 in the
            // example above.
            if (Data_主属性.抗性_生命值 <= (Data_主属性.抗性_生命值_上限 - Data_主属性.抗性_生命值_尸体) * 0f + Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.抗性_生命值_状态 = 2;
                Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp2", true);

                // Zeroing armor health here lets the armor block later in this same call move the
                // armor to state 4 and drop it.
                Data_主属性.抗性_防具_生命值 = 0;

                // Electric death takes priority over ash death. Both replace the unit with an
                // effect that lands at the unit's current y, and neither drops a head.
                if (Data_主属性.抗性_电击死亡)
                {
                    输出.输出_音效(音效_电击死亡[Random.Range(0, 音效_电击死亡.Count)]);
                    GameObject 死亡特效 = Instantiate(物体_电击死亡, transform.position + new Vector3(0, Data_主属性.判断_高度, 0), Quaternion.identity);      
                    死亡特效.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);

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
                            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
                            Data_断肢主属性 _断肢 = Instantiate(物体_断肢_头部, transform.position, Quaternion.identity).GetComponent<Data_断肢主属性>();
                            _断肢.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + Data_主属性.判断_身高 * 0.75f);
                            _断肢.Y落点 = transform.position.y;
                            _断肢.尺寸 = Data_主属性.属性_尺寸;
                            _断肢.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * _断肢.尺寸, _断肢.尺寸, _断肢.尺寸);
                            _断肢.X速度 = Data_主属性.部件_击飞X;
                            _断肢.Y速度 = Data_主属性.部件_击飞Y;
                        }
                    }


                }


            }
        }

        // Below the corpse threshold, health drains on its own at 25% of 尸体 per scaled second.
        // From 尸体 it reaches 0 in about 4 seconds at game speed 1, and then the death animation is
        // requested.
        if (Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值_尸体)
        {
            Data_主属性.抗性_生命值 -= Data_主属性.抗性_生命值_尸体 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 0.25f;
        }

        if (Data_主属性.抗性_生命值 <= 0)
        {
            Data_主属性.动画_当前动画 = "death";
        }


        // Armor has four states: above 66% of the cap, (33%, 66%], (0, 33%], and ≤ 0. Each !=
        // guard makes the track 2 animation, 状态_防具损坏修正 and sprite change only on entering a state.
        // With 上限 300, a value of 250 is state 1, 150 is state 2, 60 is state 3 and 0 is state 4.
        // Armor strings other than the two cases do nothing.
        if (Data_主属性.抗性_防具 != null)
        {
            switch (Data_主属性.抗性_防具)
            {
                case "路障":
                    {
                        if (Data_主属性.抗性_防具_生命值状态 != 1)
                        {
                            if (Data_主属性.抗性_防具_生命值 > Data_主属性.抗性_防具_生命值上限 * 0.66f)
                            {
                                Data_主属性.抗性_防具_生命值状态 = 1;
                                Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "lz1", true);
                                Data_主属性.状态_防具损坏修正 = 1f;
                                if(Data_铁制品!= null) { Data_铁制品.属性_铁制品图像 = 图像_防具1; }
                            }
                        }
                        if (Data_主属性.抗性_防具_生命值状态 != 2)
                        {
                            if (Data_主属性.抗性_防具_生命值 <= Data_主属性.抗性_防具_生命值上限 * 0.66f && Data_主属性.抗性_防具_生命值 > Data_主属性.抗性_防具_生命值上限 * 0.33f)
                            {
                                Data_主属性.抗性_防具_生命值状态 = 2;
                                Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "lz2", true);
                                Data_主属性.状态_防具损坏修正 = 0.5f;
                                if (Data_铁制品 != null) { Data_铁制品.属性_铁制品图像 = 图像_防具2; }
                            }
                        }
                        if (Data_主属性.抗性_防具_生命值状态 != 3)
                        {
                            if (Data_主属性.抗性_防具_生命值 <= Data_主属性.抗性_防具_生命值上限 * 0.33f && Data_主属性.抗性_防具_生命值 > 0f)
                            {
                                Data_主属性.抗性_防具_生命值状态 = 3;
                                Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "lz3", true);
                                Data_主属性.状态_防具损坏修正 = 0.25f;
                                if (Data_铁制品 != null) { Data_铁制品.属性_铁制品图像 = 图像_防具3; }
                            }
                        }
                        if (Data_主属性.抗性_防具_生命值状态 != 4)
                        {
                            if (Data_主属性.抗性_防具_生命值 <= 0f)
                            {
                                Data_主属性.抗性_防具_生命值状态 = 4;
                                Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "null", true);
                                // The falling armor part is shown only after initialization and
                                // while 抗性_防具_掉落显示 holds. 事件响应_吸取铁制品 clears that flag to remove
                                // armor without a drop.
                                if(Data_主属性.状态_初始化 && Data_主属性.抗性_防具_掉落显示)
                                {
                                    输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
                                    Data_断肢主属性 _断肢 = Instantiate(物体_断肢_防具, transform.position, Quaternion.identity).GetComponent<Data_断肢主属性>();
                                    _断肢.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + Data_主属性.判断_身高 * 0.9f);
                                    _断肢.Y落点 = transform.position.y;
                                    _断肢.尺寸 = Data_主属性.属性_尺寸;
                                    _断肢.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * _断肢.尺寸, _断肢.尺寸, _断肢.尺寸);
                                    // This armor flies off at 75% of the knock-off velocity, while
                                    // the 铁桶 case uses 50%.
                                    _断肢.X速度 = Data_主属性.部件_击飞X * 0.75f;
                                    _断肢.Y速度 = Data_主属性.部件_击飞Y * 0.75f;
                                }

                            }
                        }
                        break;
                    }
                case "铁桶":
                    {
                        if (Data_主属性.抗性_防具_生命值状态 != 1)
                        {
                            if (Data_主属性.抗性_防具_生命值 > Data_主属性.抗性_防具_生命值上限 * 0.66f)
                            {
                                Data_主属性.抗性_防具_生命值状态 = 1;
                                Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "tt1", true);
                                Data_主属性.状态_防具损坏修正 = 1f;
                                if (Data_铁制品 != null) { Data_铁制品.属性_铁制品图像 = 图像_防具1; }
                            }
                        }
                        if (Data_主属性.抗性_防具_生命值状态 != 2)
                        {
                            if (Data_主属性.抗性_防具_生命值 <= Data_主属性.抗性_防具_生命值上限 * 0.66f && Data_主属性.抗性_防具_生命值 > Data_主属性.抗性_防具_生命值上限 * 0.33f)
                            {
                                Data_主属性.抗性_防具_生命值状态 = 2;
                                Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "tt2", true);
                                Data_主属性.状态_防具损坏修正 = 0.5f;
                                if (Data_铁制品 != null) { Data_铁制品.属性_铁制品图像 = 图像_防具2; }
                            }
                        }
                        if (Data_主属性.抗性_防具_生命值状态 != 3)
                        {
                            if (Data_主属性.抗性_防具_生命值 <= Data_主属性.抗性_防具_生命值上限 * 0.33f && Data_主属性.抗性_防具_生命值 > 0f)
                            {
                                Data_主属性.抗性_防具_生命值状态 = 3;
                                Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "tt3", true);
                                Data_主属性.状态_防具损坏修正 = 0.25f;
                                if (Data_铁制品 != null) { Data_铁制品.属性_铁制品图像 = 图像_防具3; }
                            }
                        }
                        if (Data_主属性.抗性_防具_生命值状态 != 4)
                        {
                            if (Data_主属性.抗性_防具_生命值 <= 0f)
                            {
                                // Losing this armor also clears the unit's 铁制品 tag and marks the
                                // Data_铁制品 component as no longer present.
                                if (Data_铁制品 != null) { Data_铁制品.属性_铁制品存在 = false; }
                                Data_主属性.判断_标签_铁制品 = false;
                                Data_主属性.抗性_防具_生命值状态 = 4;
                                Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "null", true);
                                if (Data_主属性.状态_初始化 && Data_主属性.抗性_防具_掉落显示)
                                {
                                    输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
                                    Data_断肢主属性 _断肢 = Instantiate(物体_断肢_防具, transform.position, Quaternion.identity).GetComponent<Data_断肢主属性>();
                                    _断肢.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + Data_主属性.判断_身高 * 0.9f);
                                    _断肢.Y落点 = transform.position.y;
                                    _断肢.尺寸 = Data_主属性.属性_尺寸;
                                    _断肢.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * _断肢.尺寸, _断肢.尺寸, _断肢.尺寸);
                                    _断肢.X速度 = Data_主属性.部件_击飞X * 0.5f;
                                    _断肢.Y速度 = Data_主属性.部件_击飞Y * 0.5f;
                                }
                            }
                        }
                        break;
                    }
            }

 

        }

        // The death-type flags and the knock-off velocity are one-frame inputs. Whatever set them
        // before this call affects only this frame's stage change, and then they are cleared.
        Data_主属性.抗性_电击死亡 = false;
        Data_主属性.抗性_灰烬死亡 = false;

        Data_主属性.部件_击飞X = 0;
        Data_主属性.部件_击飞Y = 0;

    }

    public void 更新_状态更新()
    {
        // Facing follows 前进方向 only in these three states, so a facing flipped by a hit reaction is
        // kept until the unit returns to idle.
        if(Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }

        // The attack cooldown counts up, scaled by the animation multipliers and game speed, and
        // pauses while 状态_晕厥 is positive.
        if (Data_主属性.状态_晕厥 <= 0 && Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限) { Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度; }

        // The current target is re-validated every frame. A target that dies, moves out of range
        // or changes row is dropped at once.
        if (Data_主属性.判断_当前目标 != null && 判断_目标判断(Data_主属性.判断_当前目标) == false) { Data_主属性.判断_当前目标 = null; }



        // Stun shows yj but does not interrupt death or either hit reaction. When the stun ends,
        // yj returns to idle so a new decision is made.
        if (Data_主属性.状态_晕厥 > 0)
        {
            if (Data_主属性.动画_当前动画 != "death")
            {
                if (Data_主属性.动画_当前动画 != "hit")
                {
                    if (Data_主属性.动画_当前动画 != "bhit")
                    {
                        Data_主属性.动画_当前动画 = "yj";
                    }
                }
            }
        }
        else
        {
            if (Data_主属性.动画_当前动画 == "yj")
            {
                Data_主属性.动画_当前动画 = "idle";
            }
        }


        // Speed is zeroed each frame and only the walk case sets it, so every other state stands
        // still.
        Data_主属性.移动_当前速度 = 0;

        // idle is the decision state that picks walk, attack or idle. Setting 动画_播放动画 to empty
        // forces 更新_动画更新 to call SetAnimation again even when the name is unchanged. attack and
        // the hit reactions return to idle through Spine end events in 响应_事件响应.
        switch (Data_主属性.动画_当前动画) 
        {
            case "idle":
                {
                    if (Data_主属性.判断_当前目标 == null)
                    {
                        if (Data_主属性.状态_无法移动)
                        {
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "idle";
                        }
                        else
                        {
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "walk";
                        }
                    }
                    else 
                    {
                        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.状态_无法攻击 == false) 
                        {
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "attack";

                            // Restarting the cooldown at a random value in [−0.1, 0.1) jitters the
                            // timing of the next attack.
                            Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                        } 
                        else 
                        {
                            if (Data_主属性.状态_无法移动)
                            {
                                Data_主属性.动画_播放动画 = "";
                                Data_主属性.动画_当前动画 = "idle";
                            }
                            else
                            {
                                Data_主属性.动画_播放动画 = "";
                                Data_主属性.动画_当前动画 = "walk";
                            }
                        }
                    }
                    break;
                }
            case "walk":
                {
                    if (Data_主属性.状态_无法移动)
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "idle";
                    }
                    else if (Data_主属性.判断_当前目标 == null)
                    {
                        // Walk speed scales with unit size and the two animation multipliers. For
                        // example, 移动速度 0.5 at size 1.2 with multipliers of 1 gives 0.6 units per
                        // second before game speed is applied.
                        Data_主属性.移动_当前速度 = Data_主属性.移动_移动速度 * Data_主属性.属性_尺寸 * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画;

                        transform.Translate(new Vector3(Data_主属性.移动_前进方向, 0, 0) * Data_主属性.移动_当前速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
                    }
                    else
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "idle";
                    }


                    break;
                }
            case "attack":
                {
                    if (Data_主属性.状态_无法攻击)
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "idle";
                    }
                    break;
                }
            case "death":
                {

                    break;
                }
        }
    }
    public void 更新_动画更新()
    {
        // The sign of the x scale mirrors the body to face 移动_当前方向. For example, direction −1 at
        // size 1.2 gives (−1.2, 1.2, 1.2).
        Data_主属性.transform.localScale = new Vector3 (Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        Data_主属性.Data_Ske.transform.localPosition = new Vector2 (0, Data_主属性.判断_高度 / transform.localScale.y);

        // SetAnimation runs only when the requested name differs from the one playing. The clip
        // name is the state name plus a variant index: walk0 to walk2 (the integer Random.Range
        // excludes 3), attack0, and always 0 for idle and yj.
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;

            int 种类 = 0;

            switch (Data_主属性.动画_播放动画 )
            {
                case "walk": { 种类 = Random.Range(0, 3); break; }
                case "attack": { 种类 = Random.Range(0, 1); break; }
                case "death": { 种类 = Random.Range(0, 1); break; }
                case "bhit": { 种类 = Random.Range(0, 1); break; }
                case "hit": { 种类 = Random.Range(0, 1); break; }
                
            }

            bool loop = false;

            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "walk" || Data_主属性.动画_播放动画 == "yj") { loop = true; }

            TrackEntry _track = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 种类, loop);

            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 =="bhit" || Data_主属性.动画_播放动画 == "yj") 
            { 
                // A 0.05 s mix makes the reactions snap in instead of blending slowly from the
                // previous clip.
                _track.MixDuration = 0.05f; 
            }
        }

        // TimeScale is recomputed every frame with a fresh random factor, so playback speed
        // jitters around the product of the multipliers and game speed. attack uses the attack
        // multiplier and a faster range.
        switch (Data_主属性.动画_播放动画)
        {
            case "idle":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                    break;
                }
            case "walk":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(1.1f, 1.5f);
                    break;
                }
            case "bhit":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                    break;
                }
            case "hit":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                    break;
                }
            case "yj":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                    break;
                }
            case "death":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                    break;
                }
            case "attack":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(1f, 1.4f);
                    break;
                }
        }

    }
    public void 更新_层更新()
    {
        // Lower y draws in front: y = −2.35 gives order 235 and y = 1.2 gives −120. The int cast
        // truncates toward zero.
        Data_主属性.Data_Ske.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }


    public void 更新_目标集判断()
    {
        // Units in the 中立 row never acquire targets here.
        if (Data_主属性.判断_行 == 单位_行.中立) { return; }
        List<Data_单位主属性> _集 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
        // Every candidate that passes 判断_目标判断 overwrites the target. That check rejects anything
        // not strictly nearer than the current target, so the loop ends holding the nearest valid
        // unit, and the current target itself passes.
        for(int i=0;i<_集.Count;i++)
        {
            if (_集[i] == null) { continue; }
            if (判断_目标判断(_集[i]) == false) { continue; }

            Data_主属性.判断_当前目标 = _集[i];
        }

    }



    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // Rejects dead units, units of the same 判断_阵营, units with any 无法检测 flag set, and collision
        // types other than 低空, 低矮 and 任意.
        if (data.抗性_生命值 <= 0) { return false; }
        if (Data_主属性.判断_阵营 == data.判断_阵营) { return false; }

        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_近战) { return false; }
        switch (data.判断_碰撞类型)
        {
            case 单位_碰撞类型.低空:
            case 单位_碰撞类型.低矮:
            case 单位_碰撞类型.任意:
                break;
            default:
                {
                    return false;
                }
        }

        // When facing right, this rejects targets whose right edge is behind this unit's x; when
        // facing left, it rejects targets whose left edge is ahead of it. The edge uses the
        // unscaled 碰撞范围.
        if(Data_主属性.移动_当前方向 > 0) 
        {
            if(data.transform.position.x + data.判断_碰撞范围 < transform.position.x) { return false; }
        }
        else
        {
            if(data.transform.position.x - data.判断_碰撞范围 > transform.position.x) { return false; }
        }

        // The gap is the x distance minus the target's scaled radius. For example, units 1.0 apart
        // with radius 0.3 at size 1 give a gap of 0.7, which fails an 攻击_范围 of 0.5 at size 1.
        if(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸) { return false; }
        if (data.判断_行 != Data_主属性.判断_行) { return false; }

        // A different unit passes only if its gap is strictly smaller than the current target's
        // gap, so an equal gap keeps the existing target.
        if (Data_主属性.判断_当前目标 != null)
        {
            if(data != Data_主属性.判断_当前目标) 
            {
                if(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 < Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸)
                {

                }
                else
                {
                    return false;
                }
            }
 
        }

        return true;
    }

    private void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        // Matches the event's string payload, not the event's name.
        switch (E.String)
        {
            case "DEATH_END":
                {
                    Destroy(gameObject);
                    break;
                }
            case "DEATH_SOUND":
                {
                    输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
                    break;
                }
            // Both end events hand control back to idle, which 更新_状态更新 turns into the next
            // decision.
            case "HIT_END":
                {
                    Data_主属性.动画_当前动画 = "idle";
                    break;
                }
            case "ATTACK_END":
                {
                    Data_主属性.动画_当前动画 = "idle";

                    break;
                }
            case "ATTACK":
                {
                    // A unit at or below the corpse threshold still plays the attack but deals
                    // nothing. The targets are rescanned at the moment of the hit, so damage goes
                    // to the nearest valid unit at that instant.
                    if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                    {
                        更新_目标集判断();
                        if (Data_主属性.判断_当前目标 != null)
                        {
                            // One random factor in [0.75, 1.25] scales both force and knockback,
                            // so they vary together. Damage, armor-break ratio and penetration
                            // each combine the base, additive and multiplier values.
                            float 力度浮动 = Random.Range(0.75f, 1.25f);

                            输出.输出_伤害(Data_主属性.判断_当前目标.gameObject, gameObject, (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害, Data_主属性.攻击_力度 * 力度浮动, Data_主属性.攻击_击退 * 力度浮动, Data_主属性.移动_当前方向, 伤害_属性类型.物理, 伤害_弹药类型.近战, (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例, Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透);
                            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                        }
                    }

                    break;
                }
        }
    }



    public void 事件响应_吸取铁制品()
    {
        // The zeroed armor health is picked up by the next 更新_生命值更新. With 掉落显示 false, the armor is
        // removed without a falling part.
        Data_主属性.判断_标签_铁制品 = false;
        Data_主属性.抗性_防具_掉落显示 = false;
        Data_主属性.抗性_防具_生命值 = 0;
    }

    public void 事件响应_伤害(object [] A)
    {
        // Payload slots 1 to 7 are cast to a GameObject, four floats and the two damage enums;
        // slot 0 is not read here. A slot holding another type throws InvalidCastException.
        GameObject 单位_攻击者 = (GameObject)A[1];

        float 伤害_量 = (float)A[2];
        float 伤害_力度 = (float)A[3];
        float 伤害_击退 = (float)A[4];
        float 伤害_方向 = (float)A[5];
        伤害_属性类型 伤害_属性 = (伤害_属性类型)A[6];
        伤害_弹药类型 伤害_弹药 = (伤害_弹药类型)A[7];

        float 防具抗性 = 0;

        // While the armor has health, its 抗性_防具_力度 raises both stagger thresholds. The armor sound
        // plays for 正常 damage or 射击 ammo.
        if(Data_主属性.抗性_防具_生命值 > 0)
        {
            防具抗性 = Data_主属性.抗性_防具_力度;

            if (伤害_属性 == 伤害_属性类型.正常 || 伤害_弹药 == 伤害_弹药类型.射击)
            {
                if (音效_防具.Count > 0) { 输出.输出_音效(音效_防具[Random.Range(0, 音效_防具.Count)]); }
            }

        }

        Data_主属性.抗性_累计力度 += 伤害_力度;

        // There are two thresholds on accumulated force. With 抗性_力度 10 and armor 5, a total above
        // 30 gives bhit with 4× knockback, and a total above 15 gives hit with 2× knockback.
        // Resetting to 0 after bhit also keeps the second check from firing in the same call.
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具抗性) * 2)
        {
            输出.输出_击退(gameObject, 伤害_击退 * 4 , 伤害_方向);

            Data_主属性.动画_播放动画 = "" ;
            Data_主属性.动画_当前动画 = "bhit";


            // Only a unit above the corpse threshold turns to face against the damage direction.
            // 更新_状态更新 keeps that facing until the unit is back in idle.
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                Data_主属性.移动_当前方向 = -伤害_方向;



            Data_主属性.抗性_累计力度 = 0;
        }

        // The bhit check also stops a smaller hit from replacing a larger reaction that is already
        // playing.
        if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 防具抗性 && Data_主属性.动画_当前动画 != "bhit") {

            输出.输出_击退(gameObject, 伤害_击退 * 2, 伤害_方向);

            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "hit";


            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                Data_主属性.移动_当前方向 = -伤害_方向;


            Data_主属性.抗性_累计力度 = 0;
        }




    }

}
