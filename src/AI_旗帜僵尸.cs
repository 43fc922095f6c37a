/*
 * Drives one Spine-animated melee unit each frame: health and armor thresholds pick overlay
 * animations and spawn dropped parts, a state machine over 动画_当前动画 chooses idle, walk, attack, yj,
 * hit, bhit or death, and the chosen name is turned into a Spine animation with a per-frame time
 * scale. Every piece of state lives on the shared Data_主属性 component, so the order in Update
 * matters: 更新_生命值更新 may force "death" before 更新_状态更新 and 更新_动画更新 read it. A repeating timer
 * rescans targets and applies the "旗帜" status to nearby allied units. Spine events end hits and
 * attacks, deal damage and destroy the object, and external callers push hits in through 事件响应_伤害.
 */
using Spine;
using System.Collections.Generic;
using UnityEngine;

public class AI_旗帜僵尸 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    /// <summary>
    /// Optional; when it is assigned, each armor stage change swaps its 属性_铁制品图像 to the matching
    /// sprite below.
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
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public List<AudioClip> 音效_电击死亡 = new List<AudioClip>();

    void Start()
    {
        Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
        if (管理器 != null)
        {
            // The first scan is delayed by the manager's shared 检测单位_时间点, which is then advanced
            // by one frame and wrapped to 0 past 检测单位_时间上限, so units spawned in sequence start
            // their repeating scans at staggered offsets instead of all on the same frame.
            InvokeRepeating("更新_目标集判断", 管理器.检测单位_时间点, 管理器.检测单位_时间间隔);
            管理器.检测单位_时间点 += Time.deltaTime;
            if (管理器.检测单位_时间点 > 管理器.检测单位_时间上限) 管理器.检测单位_时间点 = 0;
        }

        //Animator
        Data_主属性.动画_当前动画 = "idle";
        // Spine events drive the non-looping states back to idle, trigger the damage hit and end
        // death, so the subscription must exist before the first animation is set.
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
        // One Update runs while 状态_初始化 is still false, so a unit spawned already below a health or
        // armor threshold gets the matching overlay animation without spawning limbs, armor drops
        // or sounds.
        Update();

        Data_主属性.状态_初始化 = true;
    }

    void Update()
    {
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
        更新_层更新();
    }

    public void 更新_生命值更新()
    {
        // Accumulated knockback force decays toward 0 with Lerp factor deltaTime/3 times game
        // speed; e.g. at 0.02 s and speed 1 the factor is about 0.0067, so 30 becomes about 29.8
        // that frame.
        if (Data_主属性.抗性_累计力度 > 0) Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0, Time.deltaTime / 3f * Manager_游戏管理器.GetManager.游戏属性_游戏速度);

        // Health stage 0 to 1 fires at the midpoint between the corpse threshold and maximum; e.g.
        // 上限 270 and 尸体 90 give (270-90)*0.5+90 = 180.
        if (Data_主属性.抗性_生命值_状态 == 0 && Data_主属性.抗性_生命值 <= (Data_主属性.抗性_生命值_上限 - Data_主属性.抗性_生命值_尸体) * 0.5f + Data_主属性.抗性_生命值_尸体)
        {
            Data_主属性.抗性_生命值_状态 = 1;
            Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp1", true);

            // Skipped during the first Update from Start, so only damage taken after spawn
            // produces a visible arm.
            if (Data_主属性.状态_初始化)
            {
                输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
                Data_断肢主属性 断肢 = Instantiate(物体_断肢_胳膊, transform.position, Quaternion.identity).GetComponent<Data_断肢主属性>();
                断肢.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + Data_主属性.判断_身高 * 0.3f);
                断肢.Y落点 = transform.position.y;
                断肢.尺寸 = Data_主属性.属性_尺寸;
                断肢.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * 断肢.尺寸, 断肢.尺寸, 断肢.尺寸);
            }
        }
        // The "* 0" makes this threshold exactly 抗性_生命值_尸体 (90 in the example above); reaching it
        // also zeroes armor health so the armor switch below drops to stage 4.
        if (Data_主属性.抗性_生命值_状态 == 1 && Data_主属性.抗性_生命值 <= (Data_主属性.抗性_生命值_上限 - Data_主属性.抗性_生命值_尸体) * 0 + Data_主属性.抗性_生命值_尸体)
        {
            Data_主属性.抗性_生命值_状态 = 2;
            Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp2", true);
            Data_主属性.抗性_防具_生命值 = 0;

            // Electric death takes precedence over ash death, and both replace the unit with a
            // prefab and destroy it immediately instead of playing the death animation.
            if (Data_主属性.抗性_电击死亡)
            {
                输出.输出_音效(音效_电击死亡[Random.Range(0, 音效_电击死亡.Count)]);
                GameObject 当前尸体 = Instantiate(物体_电击死亡, transform.position + new Vector3(0, Data_主属性.判断_高度, 0), Quaternion.identity);
                当前尸体.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
                当前尸体.GetComponent<Data_灰烬动画主属性>().属性_落地Y = transform.position.y;
                Destroy(gameObject);
            }
            else if (Data_主属性.抗性_灰烬死亡)
            {
                GameObject 当前尸体 = Instantiate(物体_灰烬死亡, transform.position + new Vector3(0, Data_主属性.判断_高度, 0), Quaternion.identity);
                当前尸体.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
                当前尸体.GetComponent<Data_灰烬动画主属性>().属性_落地Y = transform.position.y;
                Destroy(gameObject);
            }
            else if (Data_主属性.状态_初始化)
            {
                输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
                Data_断肢主属性 断肢 = Instantiate(物体_断肢_头部, transform.position, Quaternion.identity).GetComponent<Data_断肢主属性>();
                断肢.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + Data_主属性.判断_身高 * 0.75f);
                断肢.Y落点 = transform.position.y;
                断肢.尺寸 = Data_主属性.属性_尺寸;
                断肢.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * 断肢.尺寸, 断肢.尺寸, 断肢.尺寸);
            }
        }

        // Below the corpse threshold health drains on its own by a quarter of 尸体 per second at
        // speed 1; from 90 it reaches 0 after about 4 seconds, which forces the death animation
        // below.
        if (Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值_尸体)
        {
            Data_主属性.抗性_生命值 -= Data_主属性.抗性_生命值_尸体 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 0.25f;
        }

        if (Data_主属性.抗性_生命值 <= 0)
        {
            Data_主属性.动画_当前动画 = "death";
        }

        // The armor stage is tracked in 抗性_防具_生命值状态 (1 above 66 %, 2 down to 33 %, 3 above 0, 4 at
        // or below 0); each branch runs only when the stage differs, so the Spine track 2
        // animation, 状态_防具损坏修正 and sprite are set once per transition. E.g. a maximum of 300 gives
        // bands above 198, above 99, above 0.
        if (Data_主属性.抗性_防具 != null)
        {
            switch (Data_主属性.抗性_防具)
            {
                case "路障":
                    if (Data_主属性.抗性_防具_生命值状态 != 1 && Data_主属性.抗性_防具_生命值 > Data_主属性.抗性_防具_生命值上限 * 0.66f)
                    {
                        Data_主属性.抗性_防具_生命值状态 = 1;
                        Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "lz1", true);
                        Data_主属性.状态_防具损坏修正 = 1;
                        if (Data_铁制品 != null)
                        {
                            Data_铁制品.属性_铁制品图像 = 图像_防具1;
                        }
                    }
                    if (Data_主属性.抗性_防具_生命值状态 != 2 && Data_主属性.抗性_防具_生命值 <= Data_主属性.抗性_防具_生命值上限 * 0.66f && Data_主属性.抗性_防具_生命值 > Data_主属性.抗性_防具_生命值上限 * 0.33f)
                    {
                        Data_主属性.抗性_防具_生命值状态 = 2;
                        Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "lz2", true);
                        Data_主属性.状态_防具损坏修正 = 0.5f;
                        if (Data_铁制品 != null)
                        {
                            Data_铁制品.属性_铁制品图像 = 图像_防具2;
                        }
                    }
                    if (Data_主属性.抗性_防具_生命值状态 != 3 && Data_主属性.抗性_防具_生命值 <= Data_主属性.抗性_防具_生命值上限 * 0.33f && Data_主属性.抗性_防具_生命值 > 0)
                    {
                        Data_主属性.抗性_防具_生命值状态 = 3;
                        Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "lz3", true);
                        Data_主属性.状态_防具损坏修正 = 0.25f;
                        if (Data_铁制品 != null)
                        {
                            Data_铁制品.属性_铁制品图像 = 图像_防具3;
                        }
                    }
                    if (Data_主属性.抗性_防具_生命值状态 != 4 && Data_主属性.抗性_防具_生命值 <= 0)
                    {
                        Data_主属性.抗性_防具_生命值状态 = 4;
                        Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "null", true);

                        // 抗性_防具_掉落显示 is cleared by 事件响应_吸取铁制品, which removes the armor without
                        // spawning a falling piece.
                        if (Data_主属性.状态_初始化 && Data_主属性.抗性_防具_掉落显示)
                        {
                            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
                            Data_断肢主属性 防具 = Instantiate(物体_断肢_防具, transform.position, Quaternion.identity).GetComponent<Data_断肢主属性>();
                            防具.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + Data_主属性.判断_身高 * 0.9f);
                            防具.Y落点 = transform.position.y;
                            防具.尺寸 = Data_主属性.属性_尺寸;
                            防具.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * 防具.尺寸, 防具.尺寸, 防具.尺寸);
                            // The dropped armor is launched with the knock-away velocity stored on
                            // Data_主属性; those fields are zeroed at the end of this method, so only
                            // a value set in the same frame has effect.
                            防具.X速度 = Data_主属性.部件_击飞X;
                            防具.Y速度 = Data_主属性.部件_击飞Y;
                        }
                    }
                    break;
                case "铁桶":
                    if (Data_主属性.抗性_防具_生命值状态 != 1 && Data_主属性.抗性_防具_生命值 > Data_主属性.抗性_防具_生命值上限 * 0.66f)
                    {
                        Data_主属性.抗性_防具_生命值状态 = 1;
                        Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "tt1", true);
                        Data_主属性.状态_防具损坏修正 = 1;
                        if (Data_铁制品 != null)
                        {
                            Data_铁制品.属性_铁制品图像 = 图像_防具1;
                        }
                    }
                    if (Data_主属性.抗性_防具_生命值状态 != 2 && Data_主属性.抗性_防具_生命值 <= Data_主属性.抗性_防具_生命值上限 * 0.66f && Data_主属性.抗性_防具_生命值 > Data_主属性.抗性_防具_生命值上限 * 0.33f)
                    {
                        Data_主属性.抗性_防具_生命值状态 = 2;
                        Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "tt2", true);
                        Data_主属性.状态_防具损坏修正 = 0.5f;
                        if (Data_铁制品 != null)
                        {
                            Data_铁制品.属性_铁制品图像 = 图像_防具2;
                        }
                    }
                    if (Data_主属性.抗性_防具_生命值状态 != 3 && Data_主属性.抗性_防具_生命值 <= Data_主属性.抗性_防具_生命值上限 * 0.33f && Data_主属性.抗性_防具_生命值 > 0)
                    {
                        Data_主属性.抗性_防具_生命值状态 = 3;
                        Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "tt3", true);
                        Data_主属性.状态_防具损坏修正 = 0.25f;
                        if (Data_铁制品 != null)
                        {
                            Data_铁制品.属性_铁制品图像 = 图像_防具3;
                        }
                    }
                    if (Data_主属性.抗性_防具_生命值状态 != 4 && Data_主属性.抗性_防具_生命值 <= 0)
                    {
                        Data_主属性.抗性_防具_生命值状态 = 4;
                        Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "null", true);

                        if (Data_主属性.状态_初始化 && Data_主属性.抗性_防具_掉落显示)
                        {
                            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
                            Data_断肢主属性 防具 = Instantiate(物体_断肢_防具, transform.position, Quaternion.identity).GetComponent<Data_断肢主属性>();
                            防具.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + Data_主属性.判断_身高 * 0.9f);
                            防具.Y落点 = transform.position.y;
                            防具.尺寸 = Data_主属性.属性_尺寸;
                            防具.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * 防具.尺寸, 防具.尺寸, 防具.尺寸);
                            防具.X速度 = Data_主属性.部件_击飞X;
                            防具.Y速度 = Data_主属性.部件_击飞Y;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        // Death-type flags and knock-away values are cleared every frame, so they count only if
        // set before this method runs in the frame where health crosses the corpse threshold.
        Data_主属性.抗性_电击死亡 = false;
        Data_主属性.抗性_灰烬死亡 = false;
        Data_主属性.部件_击飞X = 0;
        Data_主属性.部件_击飞Y = 0;
    }
    public void 更新_状态更新()
    {
        //速度
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            // Facing follows the walking direction only in these states; during hit, bhit or yj
            // the facing set by 事件响应_伤害 is kept.
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }

        //攻击判断
        if (Data_主属性.状态_晕厥 <= 0 && Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The attack cooldown fills by scaled time and stops at 攻击_间隔上限; it does not advance
            // while 状态_晕厥 is positive.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        //目标判断
        if (Data_主属性.判断_当前目标 != null && 判断_目标判断(Data_主属性.判断_当前目标) == false) Data_主属性.判断_当前目标 = null;

        // A positive 状态_晕厥 overrides every state except death and the two hit reactions; once it
        // runs out, "yj" returns to idle.
        if (Data_主属性.状态_晕厥 > 0)
        {
            if (Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit")
            {
                Data_主属性.动画_当前动画 = "yj";
            }
        }
        else if (Data_主属性.动画_当前动画 == "yj")
        {
            Data_主属性.动画_当前动画 = "idle";
        }

        // Speed is reset each frame and only the walk branch sets it, so every other state stands
        // still.
        Data_主属性.移动_当前速度 = 0;
        switch (Data_主属性.动画_当前动画)
        {
            case "idle":
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (Data_主属性.状态_无法攻击 == false && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
                    {
                        // Clearing 动画_播放动画 forces 更新_动画更新 to restart the Spine animation even if
                        // the name matches the one playing.
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "attack";

                        // The cooldown restarts at a random value in -0.1 to 0.1, spreading out
                        // the attack timing of units that became ready together.
                        Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                    }
                }
                else
                {
                    if (Data_主属性.状态_无法移动 == false)
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "walk";
                    }
                }
                break;
            case "walk":
                if (Data_主属性.状态_无法移动)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                    break;
                }
                if (Data_主属性.判断_当前目标 != null)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                    break;
                }

                // Movement speed scales with unit size and both animation multipliers; Translate
                // moves along x in the 前进方向 sign.
                Data_主属性.移动_当前速度 = Data_主属性.移动_移动速度 * Data_主属性.属性_尺寸 * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画;
                transform.Translate(new Vector3(Data_主属性.移动_前进方向, 0, 0) * Data_主属性.移动_当前速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
                break;
            case "attack":
                if (Data_主属性.状态_无法攻击)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }
                break;
            case "death":
                break;
        }
    }
    public void 更新_动画更新()
    {
        // Size is applied to the Data_主属性 transform with the x scale signed by facing, which
        // mirrors the skeleton.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        // The skeleton's local y is divided by the object's own y scale so that 判断_高度 comes out in
        // world units after parent scaling.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);

        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            int 序号 = 0;
            // Random.Range with ints excludes the maximum, so walk picks 0 to 2 and the other
            // cases always give 0; idle and yj keep 0.
            switch (Data_主属性.动画_播放动画)
            {
                case "walk":
                    序号 = Random.Range(0, 3);
                    break;
                case "attack":
                    序号 = Random.Range(0, 1);
                    break;
                case "death":
                    序号 = Random.Range(0, 1);
                    break;
                case "bhit":
                    序号 = Random.Range(0, 1);
                    break;
                case "hit":
                    序号 = Random.Range(0, 1);
                    break;
                default:
                    break;
            }

            bool 循环 = false;
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "walk" || Data_主属性.动画_播放动画 == "yj")
            {
                循环 = true;
            }

            // The Spine animation name is the state plus the index, e.g. "walk" with 2 gives
            // "walk2" and "idle" gives "idle0".
            Spine.TrackEntry 动画轨道 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 序号.ToString(), 循环);
            // Hit reactions and yj blend in over 0.05 s so they cut in almost instantly.
            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj")
            {
                动画轨道.MixDuration = 0.05f;
            }
        }

        // The time scale is recomputed every frame, including a fresh random factor, from the
        // global, movement or attack multiplier and game speed.
        switch (Data_主属性.动画_播放动画)
        {
            case "idle":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "walk":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(1.1f, 1.5f);
                break;
            case "bhit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "hit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "yj":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "death":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "attack":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(1.0f, 1.4f);
                break;
            default:
                break;
        }
    }
    public void 更新_层更新()
    {
        //层级更新
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    public void 更新_目标集判断()
    {
        // Neutral-row units neither look for targets nor apply the "旗帜" status.
        if (Data_主属性.判断_行 != 单位_行.中立)
        {
            List<Data_单位主属性> 单位集 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            // Every valid unit in the row is assigned in turn, but 判断_目标判断 rejects any unit that
            // is not strictly closer than the current target, so the loop ends holding the nearest
            // one by edge distance.
            for (int i = 0; i < 单位集.Count; i++)
            {
                if (单位集[i] != null && 判断_目标判断(单位集[i]))
                {
                    Data_主属性.判断_当前目标 = 单位集[i];
                }
            }

            //旗帜强化
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
                单位集 = new List<Data_单位主属性>();
                // Units from rows 1 to 6 are merged into one list; null row lists are skipped.
                if (管理器.单位集_获取(1) != null) 单位集.AddRange(管理器.单位集_获取(1));
                if (管理器.单位集_获取(2) != null) 单位集.AddRange(管理器.单位集_获取(2));
                if (管理器.单位集_获取(3) != null) 单位集.AddRange(管理器.单位集_获取(3));
                if (管理器.单位集_获取(4) != null) 单位集.AddRange(管理器.单位集_获取(4));
                if (管理器.单位集_获取(5) != null) 单位集.AddRange(管理器.单位集_获取(5));
                if (管理器.单位集_获取(6) != null) 单位集.AddRange(管理器.单位集_获取(6));
                for (int i = 0; i < 单位集.Count; i++)
                {
                    if (单位集[i] != null && 判断_目标判断_旗帜(单位集[i]))
                    {
                        // Each allied unit that passes the name filter gets 输出.输出_状态 with "旗帜" and
                        // 3 on every scan.
                        输出.输出_状态(单位集[i], "旗帜", 3);
                    }
                }
            }
        }
    }

    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= 0) return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_近战) return false;
        // Only ground, low-air and low-profile collision types can be targeted.
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮) return false;
        // The target's edge must be level with or ahead of this unit on its facing side; facing
        // right, its x plus 判断_碰撞范围 must be at least this unit's x.
        if(Data_主属性.移动_当前方向 > 0)
        {
            if (!(data.transform.position.x + data.判断_碰撞范围 >= transform.position.x)) return false;
        }
        else
        {
            if (!(data.transform.position.x - data.判断_碰撞范围 <= transform.position.x)) return false;
        }
        // Edge distance must be within the scaled attack range; e.g. dx 1.2, 碰撞范围 0.3, 尺寸 1 and
        // 攻击_范围 1 give 0.9 ≤ 1, which passes.
        if (!(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 <= Data_主属性.攻击_范围 * Data_主属性.属性_尺寸)) return false;
        if (data.判断_行 != Data_主属性.判断_行) return false;
        // The current target itself skips this comparison, so on a tie in distance it is kept.
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标)
        {
            if (!(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 < Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸)) return false;
        }
        return true;
    }
    private bool 判断_目标判断_旗帜(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= 0) return false;
        if (Data_主属性.判断_阵营 != data.判断_阵营) return false;

        // Same-camp units with one of these four 属性_名字 values qualify.
        if (data.属性_名字 != "普通僵尸" && data.属性_名字 != "路障僵尸" && data.属性_名字 != "铁桶僵尸" && data.属性_名字 != "旗帜僵尸") return false;

        return true;
    }

    private void 响应_事件响应(Spine.TrackEntry Track, Spine.Event E)
    {
        // Event names are compared through E.String, the event's string value, not its name.
        switch (E.String)
        {
            case "HIT_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "DEATH_END":
                Destroy(gameObject);
                break;
            case "DEATH_SOUND":
                输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
                break;
            case "ATTACK_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "ATTACK":
                // A unit at or below the corpse threshold plays out the attack without dealing
                // damage.
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    // The target is rescanned at the hit frame, so a unit that died or moved out
                    // of range since the attack began is not hit.
                    更新_目标集判断();
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        // One random factor in 0.75 to 1.25 scales both force and knockback;
                        // damage is (攻击_伤害 + 附加) × 修正, e.g. (100 + 20) × 1.5 = 180.
                        float 系数 = Random.Range(0.75f, 1.25f);
                        输出.输出_伤害(Data_主属性.判断_当前目标.gameObject, gameObject, (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害, Data_主属性.攻击_力度 * 系数, Data_主属性.攻击_击退 * 系数, Data_主属性.移动_当前方向, 伤害_属性类型.物理, 伤害_弹药类型.近战, (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例, Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透);

                        输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    }
                }
                break;
            default:
                break;
        }
    }

    public void 事件响应_吸取铁制品()
    {
        // Zeroing armor health lets the next 更新_生命值更新 move the armor to stage 4, and clearing 掉落显示
        // suppresses the falling armor piece.
        Data_主属性.判断_标签_铁制品 = false;
        Data_主属性.抗性_防具_掉落显示 = false;
        Data_主属性.抗性_防具_生命值 = 0;
    }
    public void 事件响应_伤害(object[] A)
    {
        // Elements 1 to 7 of A are read with direct casts, so each must hold exactly the expected
        // type (boxed float for indices 2 to 5) or an InvalidCastException is thrown.
        GameObject 来源 = (GameObject)A[1];
        float 伤害 = (float)A[2];
        float 力度 = (float)A[3];
        float 击退 = (float)A[4];
        float X方向 = (float)A[5];
        伤害_属性类型 属性 = (伤害_属性类型)A[6];
        伤害_弹药类型 弹药 = (伤害_弹药类型)A[7];

        float 防具力度 = 0;
        // Intact armor adds 抗性_防具_力度 to the stagger thresholds below.
        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            防具力度 = Data_主属性.抗性_防具_力度;
            if (属性 == 伤害_属性类型.物理 || 弹药 == 伤害_弹药类型.射击)
            {
                if (音效_防具.Count > 0)
                {
                    输出.输出_音效(音效_防具[Random.Range(0, 音效_防具.Count)]);
                }
            }
        }

        // Force accumulates across hits (and decays in 更新_生命值更新); e.g. 抗性_力度 10 and armor force 5
        // give a bhit above 30 with 4× knockback and a hit above 15 with 2×.
        Data_主属性.抗性_累计力度 += 力度;
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具力度) * 2)
        {
            输出.输出_击退(gameObject, 击退 * 4, X方向);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            // The unit turns to face the source, opposite the hit direction, only while above the
            // corpse threshold.
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体) Data_主属性.移动_当前方向 = -X方向;
            Data_主属性.抗性_累计力度 = 0f;
        }
        else if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 防具力度)
        {
            // An ongoing bhit is not downgraded to hit, and the accumulated force is kept until a
            // later hit passes a threshold.
            if (Data_主属性.动画_当前动画 != "bhit")
            {
                输出.输出_击退(gameObject, 击退 * 2, X方向);
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "hit";
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体) Data_主属性.移动_当前方向 = -X方向;
                Data_主属性.抗性_累计力度 = 0f;
            }
        }
    }
}
