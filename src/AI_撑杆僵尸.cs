/*
 * Drives a Spine-animated unit that runs fast while 状态_撑杆 is true, jumps forward when its first
 * target comes within reach, and afterwards walks and attacks like a plain melee unit. Update runs
 * the health, state, animation and sort-order steps in that order, and all of them read and write
 * the shared Data_主属性 component. The state step only chooses 动画_当前动画, and the animation step
 * pushes it to the skeleton when it differs from 动画_播放动画. Target search runs on a repeating timer
 * that the game manager staggers between units. Spine events raised by the clips drive the jump
 * travel, the damage, the sounds and the return to idle, while incoming hits arrive through
 * 事件响应_伤害.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;
using UnityEngine.Rendering;
using Event = Spine.Event;

public class AI_撑杆僵尸 : MonoBehaviour
{
    /// <summary>
    /// Each list is indexed with Random.Range(0, Count). Random.Range(0, 0) returns 0, and indexing
    /// an empty list throws, so a list needs at least one clip before its sound can play.
    /// </summary>
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public List<AudioClip> 音效_跳跃 = new List<AudioClip>();
    public List<AudioClip> 音效_电击死亡 = new List<AudioClip>();

    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    
    [Header("状态")]
    public bool 状态_撑杆 = true;

    [Header("跳跃")]
    public bool 跳跃_跳跃状态;
    public float 跳跃_跳跃距离;

    [Header("物体")]
    public GameObject 物体_断肢_胳膊;
    public GameObject 物体_断肢_头部;
    public GameObject 物体_灰烬死亡;
    public GameObject 物体_电击死亡;

    void Start()
    {
        var manager = Manager_游戏管理器.GetManager;

        if (manager != null)
        {
            // The first delay is the manager's running offset, which grows by one frame's
            // deltaTime for each spawned unit and wraps to 0 past 时间_上限. Searches then start at
            // different times: if the offset is 0.2 and deltaTime is 0.016, the next unit starts
            // at 0.216. Without a manager only the ATTACK event ever searches for targets.
            InvokeRepeating("更新_目标集判断", manager.检测单位_时间点, manager.检测单位_时间间隔);
            manager.检测单位_时间点 += Time.deltaTime;
            if (manager.检测单位_时间点 > manager.检测单位_时间上限)
            {
                manager.检测单位_时间点 = 0;
            }
        }

        Data_主属性.动画_当前动画 = "idle";

        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;

        // One pass runs before 状态_初始化 is set. A unit that spawns below a health threshold
        // therefore moves to the later state silently, with no limb, sound or effect.
        Update();

        Data_主属性.状态_初始化 = true;
    }

    /// <summary>
    /// Health runs first so that a death or the loss of 状态_撑杆 is seen by the state step in the same
    /// frame. The sort order runs last so it uses this frame's final position.
    /// </summary>
    void Update()
    {
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
        更新_层更新();
    }

    public void 更新_生命值更新()
    {
        // The build-up decays toward 0 at a rate of one third per second, scaled by game speed. At
        // speed 1 it halves in about 2.1 seconds, so hits spread far apart rarely stagger.
        if (Data_主属性.抗性_累计力度 > 0)
        {
            Data_主属性.抗性_累计力度 =
                Mathf.Lerp(Data_主属性.抗性_累计力度, 0f, Time.deltaTime / 3f * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }

        // The first threshold lies halfway between the maximum health and the corpse health. For
        // example, a maximum of 270 and a corpse value of 90 give (270 − 90) × 0.5 + 90 = 180.
        // 抗性_生命值_状态 only moves 0 → 1 → 2, so each branch fires once.
        if (Data_主属性.抗性_生命值_状态 == 0 &&
            Data_主属性.抗性_生命值 <= ((Data_主属性.抗性_生命值_上限 - Data_主属性.抗性_生命值_尸体) * 0.5f) +
            Data_主属性.抗性_生命值_尸体)
        {
            Data_主属性.抗性_生命值_状态 = 1;

            // Track 1 holds a looping overlay that plays alongside the body clips on track 0.
            Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp1", true);

            if (Data_主属性.状态_初始化)
            {
                输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);

                var 断肢 = Instantiate(物体_断肢_胳膊, transform.position, Quaternion.identity)
                    .GetComponent<Data_断肢主属性>();
                // The arm appears 30 percent of body height above 判断_高度. It flies off with this
                // frame's 部件_击飞X/Y values, which are zeroed at the end of this method.
                断肢.图像.transform.localPosition =
                    new Vector2(0f, Data_主属性.判断_高度 + (Data_主属性.判断_身高 * 0.3f));
                断肢.Y落点 = transform.position.y;
                断肢.尺寸 = Data_主属性.属性_尺寸;
                断肢.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * 断肢.尺寸, 断肢.尺寸, 断肢.尺寸);
                断肢.X速度 = Data_主属性.部件_击飞X;
                断肢.Y速度 = Data_主属性.部件_击飞Y;
            }
        }

        // The multiplier of 0 reduces this threshold to 抗性_生命值_尸体 itself. Crossing it drops 状态_撑杆
        // and zeroes the armor's health.
        if (Data_主属性.抗性_生命值_状态 == 1 &&
            Data_主属性.抗性_生命值 <= ((Data_主属性.抗性_生命值_上限 - Data_主属性.抗性_生命值_尸体) * 0f) +
            Data_主属性.抗性_生命值_尸体)
        {
            状态_撑杆 = false;
            Data_主属性.抗性_生命值_状态 = 2;

            Data_主属性.Data_Ske.AnimationState.SetAnimation(1, "hp2", true);

            Data_主属性.抗性_防具_生命值 = 0;

            // Electric death takes priority, then ash, then the head. Destroy only takes effect at
            // the end of the frame, so the drain and flag resets below still run this frame.
            if (Data_主属性.抗性_电击死亡)
            {
                输出.输出_音效(音效_电击死亡[Random.Range(0, 音效_电击死亡.Count)]);

                var 死亡特效 = Instantiate(物体_电击死亡,
                    transform.position + new Vector3(0, Data_主属性.判断_高度, 0), Quaternion.identity);
                死亡特效.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸,
                    Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
                死亡特效.GetComponent<Data_灰烬动画主属性>().属性_落地Y = transform.position.y;
                Destroy(gameObject);
            }
            else if (Data_主属性.抗性_灰烬死亡)
            {
                var 死亡特效 = Instantiate(物体_灰烬死亡,
                    transform.position + new Vector3(0, Data_主属性.判断_高度, 0), Quaternion.identity);
                死亡特效.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸,
                    Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
                死亡特效.GetComponent<Data_灰烬动画主属性>().属性_落地Y = transform.position.y;
                Destroy(gameObject);
            }
            else if (Data_主属性.状态_初始化)
            {
                输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);

                var 断肢 = Instantiate(物体_断肢_头部, transform.position, Quaternion.identity)
                    .GetComponent<Data_断肢主属性>();
                断肢.图像.transform.localPosition =
                    new Vector2(0f, Data_主属性.判断_高度 + (Data_主属性.判断_身高 * 0.75f));
                断肢.Y落点 = transform.position.y;
                断肢.尺寸 = Data_主属性.属性_尺寸;
                断肢.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * 断肢.尺寸, 断肢.尺寸, 断肢.尺寸);
                断肢.X速度 = Data_主属性.部件_击飞X;
                断肢.Y速度 = Data_主属性.部件_击飞Y;
            }
        }

        // Below the corpse value, health drains at a quarter of that value per second, scaled by
        // game speed. The drain depends on the corpse value rather than on current health, so it
        // is linear: from 90 it reaches 0 in 4 seconds at speed 1.
        if (Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值_尸体)
        {
            Data_主属性.抗性_生命值 -= (Data_主属性.抗性_生命值_尸体 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度) *
                                 0.25f;
        }

        // The death case in the state step does nothing. The unit stays in death until the
        // DEATH_END event destroys it.
        if (Data_主属性.抗性_生命值 <= 0)
        {
            Data_主属性.动画_当前动画 = "death";
        }

        // These flags and knock values last one frame. A value only matters if this method sees it
        // before clearing it here.
        Data_主属性.抗性_电击死亡 = false;
        Data_主属性.抗性_灰烬死亡 = false;
        Data_主属性.部件_击飞X = 0;
        Data_主属性.部件_击飞Y = 0;
    }

    public void 更新_状态更新()
    {
        // Facing snaps back to the forward direction only in these states. During hit and bhit it
        // keeps the direction set by 事件响应_伤害.
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" ||
            Data_主属性.动画_当前动画 == "attack")
        {
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }

        // The attack timer charges only while the unit is not stunned, scaled by the animation
        // multipliers. When an attack starts, the timer is reset to a value in ±0.1, so attacks
        // drift slightly apart.
        if (Data_主属性.状态_晕厥 <= 0 && Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 *
                                 Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        if (Data_主属性.判断_当前目标 != null)
        {
            // A held target is re-checked every frame. The "closer than current" test is skipped
            // when the candidate is the current target, so the target is kept unless it fails
            // another check.
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }
        }

        // A stun forces yj unless the unit is dying, being hit or in ty. When the stun ends, yj
        // falls back to idle.
        if (Data_主属性.状态_晕厥 > 0)
        {
            if (Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" &&
                Data_主属性.动画_当前动画 != "bhit" && Data_主属性.动画_当前动画 != "cg_hit" &&
                Data_主属性.动画_当前动画 != "cg_bhit" && Data_主属性.动画_当前动画 != "ty")
            {
                Data_主属性.动画_当前动画 = "yj";
            }
        }
        else if (Data_主属性.动画_当前动画 == "yj")
        {
            Data_主属性.动画_当前动画 = "idle";
        }

        // Speed stays 0 unless walk, run or ty sets it this frame.
        Data_主属性.移动_当前速度 = 0;

        switch (Data_主属性.动画_当前动画)
        {
            case "idle":
                // While 状态_撑杆 is true, idle never attacks; it switches to run as soon as the unit
                // can move.
                if (状态_撑杆)
                {
                    if (!Data_主属性.状态_无法移动)
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "run";
                    }
                }
                else
                {
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        // With a target but an uncharged timer, the unit stays in idle until the
                        // timer fills.
                        if (!Data_主属性.状态_无法攻击 && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
                        {
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "attack";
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
                }

                break;
            case "walk":
                if (Data_主属性.状态_无法移动)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }
                else
                {
                    // Reaching a target stops the walk in idle, and the next frame's idle case
                    // starts the attack.
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "idle";
                    }
                    else
                    {
                        Data_主属性.移动_当前速度 = Data_主属性.移动_移动速度 * Data_主属性.属性_尺寸 *
                                            Data_主属性.状态_全局动画 *
                                            Data_主属性.状态_移动动画;
                        transform.Translate(
                            new Vector3(Data_主属性.移动_前进方向, 0, 0) * Data_主属性.移动_当前速度 * Time.deltaTime *
                            Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);
                    }
                }

                break;
            case "run":
                // Losing 状态_撑杆 mid-run, for example from damage, drops the unit back to idle,
                // which then chooses walk or attack.
                if (Data_主属性.状态_无法移动 || !状态_撑杆)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }
                else
                {
                    // A target in range turns run into ty. The ty case stays put until TYWALK_REDY
                    // arms the jump, and only TY_END leaves it.
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "ty";
                    }
                    else
                    {
                        Data_主属性.移动_当前速度 = Data_主属性.移动_移动速度 * 3f * Data_主属性.属性_尺寸 *
                                            Data_主属性.状态_全局动画 *
                                            Data_主属性.状态_移动动画;
                        transform.Translate(
                            new Vector3(Data_主属性.移动_前进方向, 0, 0) * Data_主属性.移动_当前速度 * Time.deltaTime *
                            Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);
                    }
                }

                break;
            case "ty":
                if (跳跃_跳跃状态 && 跳跃_跳跃距离 > 0)
                {
                    // The step is clamped to the remaining distance so the jump never overshoots.
                    // At size 1, all multipliers 1, speed 1 and deltaTime 0.02, each step is 0.1,
                    // so a distance of 5 lasts 50 frames.
                    var 跳跃速度 = 5f * Data_主属性.属性_尺寸 * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画;
                    var 本帧位移 = 跳跃速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;

                    if (本帧位移 > 跳跃_跳跃距离)
                    {
                        本帧位移 = 跳跃_跳跃距离;
                    }

                    跳跃_跳跃距离 = 跳跃_跳跃距离 - 本帧位移;

                    Data_主属性.移动_当前速度 = 跳跃速度;
                    transform.Translate(new Vector3(Data_主属性.移动_前进方向, 0, 0) * 本帧位移, Space.World);
                }

                break;
            case "attack":
                // An attack normally ends through the ATTACK_END event. This branch only cuts it
                // short when attacking becomes blocked.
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
        // A negative direction mirrors the whole unit on x.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸,
            Data_主属性.属性_尺寸);
        // The height offset is divided by this transform's y scale. A scale of 2 with 判断_高度 1
        // gives a local offset of 0.5.
        Data_主属性.Data_Ske.transform.localPosition =
            new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);

        // The clip restarts only when the state changes. Code that sets 动画_播放动画 to "" forces a
        // restart even when the state name is the same.
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;

            // Random.Range on ints excludes the upper bound, so (0, 1) always gives 0 and clip
            // names end in "0", as in "walk0".
            int 动画序号 = 0;

            switch (Data_主属性.动画_播放动画)
            {
                case "walk":
                    动画序号 = Random.Range(0, 1);
                    break;
                case "attack":
                    动画序号 = Random.Range(0, 1);
                    break;
                case "death":
                    动画序号 = Random.Range(0, 1);
                    break;
                case "bhit":
                    动画序号 = Random.Range(0, 1);
                    break;
                case "hit":
                    动画序号 = Random.Range(0, 1);
                    break;
            }

            bool loop = false;

            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "walk" ||
                Data_主属性.动画_播放动画 == "run" || Data_主属性.动画_播放动画 == "yj")
            {
                loop = true;
            }

            // The plain clip is set first. While 状态_撑杆 is true, hit, bhit, idle and yj are
            // replaced on the same track by their cg_ versions, and the returned entry is updated
            // to match.
            var 动画轨道 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, 
                Data_主属性.动画_播放动画 + 动画序号.ToString(),
                loop);

            if (状态_撑杆)
            {
                if (Data_主属性.动画_播放动画 == "hit")
                {
                    动画轨道 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "cg_hit" + 动画序号.ToString(),
                        loop);
                }

                if (Data_主属性.动画_播放动画 == "bhit")
                {
                    动画轨道 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "cg_bhit" + 动画序号.ToString(),
                        loop);
                }

                if (Data_主属性.动画_播放动画 == "idle")
                {
                    动画轨道 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "cg_idle" + 动画序号.ToString(),
                        loop);
                }

                if (Data_主属性.动画_播放动画 == "yj")
                {
                    动画轨道 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, "cg_yj" + 动画序号.ToString(),
                        loop);
                }
            }

            // A 0.05-second mix makes hit, bhit and yj cut in almost at once rather than blending
            // slowly.
            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" ||
                Data_主属性.动画_播放动画 == "yj")
            {
                动画轨道.MixDuration = 0.05f;
            }
        }

        // The time scale is re-rolled every frame within each state's range. Attack scales with
        // 状态_攻击动画 instead of 状态_移动动画. A state not listed here keeps the previous time scale.
        switch (Data_主属性.动画_播放动画)
        {
            case "idle":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 *
                                                          Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                          Random.Range(0.8f, 1.2f);
                break;
            case "walk":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 *
                                                          Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                          Random.Range(0.9f, 1.3f);
                break;
            case "run":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 *
                                                          Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                          Random.Range(0.8f, 1.2f);
                break;
            case "ty":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 *
                                                          Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                          Random.Range(0.8f, 1.2f);
                break;
            case "bhit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 *
                                                          Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                          Random.Range(0.8f, 1.2f);
                break;
            case "hit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 *
                                                          Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                          Random.Range(0.8f, 1.2f);
                break;
            case "yj":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 *
                                                          Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                          Random.Range(0.8f, 1.2f);
                break;
            case "death":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 *
                                                          Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                          Random.Range(0.8f, 1.2f);
                break;
            case "attack":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 *
                                                          Manager_游戏管理器.GetManager.游戏属性_游戏速度 *
                                                          Random.Range(1f, 1.4f);
                break;
        }
    }

    public void 更新_层更新()
    {
        // A lower y gives a higher order, so units nearer the bottom draw in front. At y = −1.5
        // the order is 150, and the cast truncates toward zero.
        Data_主属性.Data_Ske.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    public void 更新_目标集判断()
    {
        // Units in the 中立 row never search.
        if (Data_主属性.判断_行 != 单位_行.中立)
        {
            var 本行单位集 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);

            // Each assignment raises the bar, because later candidates must be strictly closer
            // than the new target. The loop therefore ends on the closest valid unit, taking the
            // first on ties, or keeps the current target if none is closer.
            for (int i = 0; i < 本行单位集.Count; i++)
            {
                if (本行单位集[i] != null)
                {
                    if (判断_目标判断(本行单位集[i]))
                    {
                        Data_主属性.判断_当前目标 = 本行单位集[i];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks run in order, and the first failing check rejects the unit. Distance runs from this
    /// unit's x to the target's near edge, 碰撞范围 × 属性_尺寸.
    /// </summary>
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

        if (状态_撑杆)
        {
            // With 状态_撑杆 true, 低空 units are ignored. Without it, they can be targeted.
            if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
            {
                return false;
            }
        }
        else
        {
            if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 &&
                data.判断_碰撞类型 != 单位_碰撞类型.低矮)
            {
                return false;
            }
        }

        // The facing check lets a target sit up to its unscaled 碰撞范围 behind this unit.
        if (Data_主属性.移动_当前方向 > 0)
        {
            if (data.transform.position.x + data.判断_碰撞范围 < transform.position.x)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x - data.判断_碰撞范围 > transform.position.x)
            {
                return false;
            }
        }

        if (状态_撑杆)
        {
            // With 状态_撑杆 true, the reach is 1.5 × 攻击_范围. Take range 1, size 1, a target 1.9 away
            // with 碰撞范围 0.5: the gap of 1.4 passes here, but it would fail the 1.0 limit that
            // applies afterwards.
            if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 >
                Data_主属性.攻击_范围 * 1.5f * Data_主属性.属性_尺寸)
            {
                return false;
            }

            if (data.判断_行 != Data_主属性.判断_行)
            {
                return false;
            }
        }
        else
        {
            if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 >
                Data_主属性.攻击_范围 * Data_主属性.属性_尺寸)
            {
                return false;
            }

            if (data.判断_行 != Data_主属性.判断_行)
            {
                return false;
            }
        }

        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                // The test uses >=, so a candidate at exactly the same edge distance as the
                // current target does not replace it.
                if (Mathf.Abs(transform.position.x - data.transform.position.x) -
                    data.判断_碰撞范围 * data.属性_尺寸 >=
                    Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) -
                    Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸)
                {
                    return false;
                }
            }
        }

        return true;
    }

    void 响应_事件响应(TrackEntry Track, Event E)
    {
        // Event names come from the skeleton data and must match these strings exactly. An unknown
        // name is ignored.
        switch (E.String)
        {
            case "TYWALK_REDY":
                输出.输出_音效(音效_跳跃[Random.Range(0, 音效_跳跃.Count)]);
                跳跃_跳跃状态 = true;
                // The jump distance is fixed at 5 world units per unit of size, and the ty case
                // consumes it frame by frame.
                跳跃_跳跃距离 = 5f * Data_主属性.属性_尺寸;
                break;
            case "TYWALK_END":
                跳跃_跳跃状态 = false;

                // If the animation ends before the travel is used up, the rest is applied in one
                // jump. The remaining distance is already in world units.
                if (跳跃_跳跃距离 > 0)
                {
                    transform.position += new Vector3(Data_主属性.移动_当前方向 * 跳跃_跳跃距离, 0);
                }

                break;
            case "ATTACK":
                // A unit at or below corpse health still plays the clip but deals no damage.
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    // Targets are searched again right before the hit, so the blow lands on
                    // whoever is closest now. The random multiplier scales force and knockback but
                    // not damage.
                    更新_目标集判断();

                    if (Data_主属性.判断_当前目标 != null)
                    {
                        float 随机倍率 = Random.Range(0.75f, 1.25f);

                        输出.输出_伤害(Data_主属性.判断_当前目标.gameObject, this.gameObject,
                            (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害,
                            Data_主属性.攻击_力度 * 随机倍率, Data_主属性.攻击_击退 * 随机倍率, Data_主属性.移动_当前方向,
                            伤害_属性类型.物理, 伤害_弹药类型.近战,
                            (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例,
                            Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透);

                        输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    }
                }

                break;
            case "ATTACK_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "TY_END":
                Data_主属性.动画_当前动画 = "idle";
                // After the jump 状态_撑杆 never returns, so the unit walks and attacks from now on.
                状态_撑杆 = false;
                break;
            case "HIT_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "DEATH_SOUND":
                输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
                break;
            case "DEATH_END":
                Destroy(gameObject);
                break;
        }
    }

    /// <summary>
    /// The argument array is read by position, with no length or type check, so the sender must
    /// supply floats at indices 2 to 5.
    /// </summary>
    public void 事件响应_伤害(object[] A)
    {
        // The argument layout is set by the sender: indices 3 to 5 are used as force, knockback
        // and direction. 伤害值 is read but not used.
        var 伤害值 = (float)A[2];
        var 力度 = (float)A[3];
        var 击退 = (float)A[4];
        var 击退方向 = (float)A[5];

        float 防具力度 = 0;

        // The armor's force resistance only counts while the armor still has health.
        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            防具力度 = Data_主属性.抗性_防具_力度;
        }

        Data_主属性.抗性_累计力度 += 力度;

        // Force keeps accumulating during ty, but no stagger fires there. The first hit after ty
        // can then trigger one at once.
        if (Data_主属性.动画_当前动画 != "ty")
        {
            // Above twice the resistance, the unit plays bhit with four times the knockback. For
            // example, with 抗性_力度 10 and no armor, a build-up of 25 gives bhit, while 15 gives hit
            // below.
            if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具力度) * 2f)
            {
                输出.输出_击退(this.gameObject, 击退 * 4f, 击退方向);

                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "bhit";

                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    // The unit turns to face where the hit came from, but only while it is above
                    // corpse health.
                    Data_主属性.移动_当前方向 = -击退方向;
                }

                Data_主属性.抗性_累计力度 = 0;
            }

            // This check runs after the bhit branch has reset the build-up to 0, so one hit never
            // triggers both staggers.
            if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 防具力度)
            {
                if (Data_主属性.动画_当前动画 != "bhit")
                {
                    输出.输出_击退(this.gameObject, 击退 * 2f, 击退方向);

                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "hit";

                    if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                    {
                        Data_主属性.移动_当前方向 = -击退方向;
                    }

                    Data_主属性.抗性_累计力度 = 0;
                }
            }
        }
    }
}
