/*
 * Drives a stationary blocking unit that shows damage stages, reacts to stun and to impact force,
 * and dies. Update runs the health, state, animation and sort-order steps on the shared
 * Data_单位主属性. Its 动画_当前动画 names the wanted clip on track 0, and track 2 carries a looping hp
 * overlay. Spine events bring cp and hit back to idle and destroy the object after death, and
 * 事件响应_伤害 turns accumulated force into hit or bhit.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class AI_坚果墙 : MonoBehaviour
{
    #region 组件
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    #endregion

    #region 生命周期

    void Start()
    {
        if (Data_主属性.状态_初始化 == false && !Manager_UI管理器.GetManager.沙盒_沙盒模式)
        {
            Data_主属性.动画_当前动画 = "redy";
        }
        else
        {
            Data_主属性.动画_当前动画 = "idle";
        }

        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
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

    #endregion

    #region 功能函数

    public void 更新_生命值更新()
    {
        // The accumulated force decays toward 0 by a Lerp fraction of deltaTime / 3 × game speed.
        // At 0.02 s and speed 1, a value of 30 drops by about 0.2.
        if (Data_主属性.抗性_累计力度 > 0)
        {
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0, Time.deltaTime / 3 * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }

        //生命值情况
        if (Data_主属性.抗性_生命值_状态 != 1 && Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_上限 * 0.66f)
        {
            // Health above 66%, from 33 to 66%, and above 0 up to 33% of the maximum selects hp1,
            // hp2 or hp3 on track 2. The state number stops the overlay from restarting every
            // frame. For example, a maximum of 300 and health 150 selects hp2.
            Data_主属性.抗性_生命值_状态 = 1;
            Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "hp1", true);
        }
        if (Data_主属性.抗性_生命值_状态 != 2 && Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值_上限 * 0.66f && Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_上限 * 0.33f)
        {
            Data_主属性.抗性_生命值_状态 = 2;
            Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "hp2", true);
        }
        if (Data_主属性.抗性_生命值_状态 != 3 && Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值_上限 * 0.33f && Data_主属性.抗性_生命值 > 0)
        {
            Data_主属性.抗性_生命值_状态 = 3;
            Data_主属性.Data_Ske.AnimationState.SetAnimation(2, "hp3", true);
        }
        //死亡情况
        if (Data_主属性.抗性_生命值 <= 0)
        {
            // death is requested every frame while health is 0 or less, and the DEATH_END event
            // destroys the object.
            Data_主属性.动画_当前动画 = "death";
        }
    }

    public void 更新_状态更新()
    {
        float 状态_全局速度 = Manager_游戏管理器.GetManager.游戏属性_游戏速度;

        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            // A hit may turn the unit toward the source, and returning to idle restores 移动_前进方向.
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }

        // 行为更新
        if (Data_主属性.判断_当前目标 != null)
        {
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }
        }

        switch (Data_主属性.动画_当前动画)
        {
            case "idle":
                break;
            case "death":
                break;
        }
    }

    public void 更新_动画更新()
    {
        // 朝向更新
        transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        // 高度更新
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / transform.localScale.y);

        //状态优先

        if (Data_主属性.状态_晕厥 > 0)
        {
            // Stun replaces every clip except death, hit and bhit with the looping yj; when the
            // stun ends, only yj goes back to idle.
            if (Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit")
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

        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;

            // The integer Random.Range(0, 1) gives 0, so clip names end in 0, such as hit0.
            int 动画编号 = 0;
            switch (Data_主属性.动画_播放动画)
            {
                case "death":
                    动画编号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "bhit":
                    动画编号 = UnityEngine.Random.Range(0, 1);
                    break;
                case "hit":
                    动画编号 = UnityEngine.Random.Range(0, 1);
                    break;
            }

            bool 动画循环 = false;
            if (Data_主属性.动画_播放动画 == "idle" || 
                Data_主属性.动画_播放动画 == "walk"|| 
                Data_主属性.动画_播放动画 == "yj")
            {
                动画循环 = true;
            }

            TrackEntry trackEntry = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 动画编号.ToString(), 动画循环);
            // hit, bhit and yj blend in over 0.05 s, so reactions show almost at once.
            if (Data_主属性.动画_播放动画 == "hit"||Data_主属性.动画_播放动画 == "bhit"||Data_主属性.动画_播放动画 == "yj")
            {
                trackEntry.MixDuration = 0.05f;
            }
        }

        // The time scale is set every frame with random 0.8–1.2 jitter; spell uses 状态_攻击动画 in
        // place of 状态_移动动画.
        switch (Data_主属性.动画_播放动画)
        {
            case "idle":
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
            case "spell":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            default:
                break;
        }
    }

    public void 更新_层更新()
    {
        // The extra -1 sorts this unit just behind other units at the same y, so y 1.0 gives -101.
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100) - 1;
    }

    public void 更新_目标集判断()
    {
        if (Data_主属性.判断_行 != 单位_行.中立)
        {
            List<Data_单位主属性> 单位集_行 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < 单位集_行.Count; i++)
            {
                if (单位集_行[i] != null)
                {
                    if (判断_目标判断(单位集_行[i]))
                    {
                        Data_主属性.判断_当前目标 = 单位集_行[i];
                    }
                }
            }
        }
    }

    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (!(data.抗性_生命值 > 0))
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data.无法检测_真实 == true || data.无法检测_隐形 == true || data.无法检测_近战 == true)
        {
            return false;
        }
        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空 || data.判断_碰撞类型 == 单位_碰撞类型.低矮))
        {
            return false;
        }
        // Only units at or ahead of the facing qualify: facing right, a unit with a smaller x is
        // rejected.
        if (Data_主属性.移动_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x > transform.position.x)
            {
                return false;
            }
        }
        if (!(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 <= Data_主属性.攻击_范围 * Data_主属性.属性_尺寸 && data.判断_行 == Data_主属性.判断_行))
        {
            return false;
        }
        // A unit other than the current target replaces it only if it is strictly closer by edge
        // distance.
        if (Data_主属性.判断_当前目标 != null && (data != Data_主属性.判断_当前目标) && !(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 < Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸))
        {
            return false;
        }
        return true;
    }

    #endregion

    #region 功能函数

    /// <summary>
    /// Clearing 动画_播放动画 before setting the new name forces 更新_动画更新 to restart the clip.
    /// </summary>
    private void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        switch (E.String)
        {
            case "DEATH_END":
                Destroy(gameObject);
                break;
            case "REDY_END":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "IDLE_END":
                // Random.Range(1, 6) returns 1 to 5, so each IDLE_END has a one-in-five chance of
                // playing cp.
                if (UnityEngine.Random.Range(1, 6) == 1)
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
            default:
                break;
        }
    }

    /// <summary>
    /// Reads its arguments by position from index 1 (伤害来源) to index 7 (伤害弹药), and each unboxing
    /// cast throws if an element has a different type. Health is not changed here; only impact
    /// force is tracked.
    /// </summary>
    public void 事件响应_伤害(object[] A)
    {
        GameObject 伤害来源 = (GameObject)A[1];
        float 伤害 = (float)A[2];
        float 力度 = (float)A[3];
        float 击退 = (float)A[4];
        float 伤害X向 = (float)A[5];
        伤害_属性类型 伤害属性 = (伤害_属性类型)A[6];
        伤害_弹药类型 伤害弹药 = (伤害_弹药类型)A[7];

        // Armour force counts toward the thresholds only while the armour still has health.
        float 防具力度 = 0;
        if (Data_主属性.抗性_防具_生命值 > 0)
        {
            防具力度 = Data_主属性.抗性_防具_力度;
        }
        Data_主属性.抗性_累计力度 += 力度;
        // Going above twice the threshold plays bhit with 4× knockback. For example, 抗性_力度 10 plus
        // active armour force 5 gives a threshold of 15, so 35 triggers bhit and 20 triggers hit.
        // A unit still above its corpse health turns to face opposite 伤害X向, and the accumulator
        // resets.
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具力度) * 2)
        {
            输出.输出_击退(gameObject, 击退 * 4, 伤害X向);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -伤害X向;
            }
            Data_主属性.抗性_累计力度 = 0;
        }
        // Because the bhit branch resets the accumulator, this branch cannot also fire on the same
        // call. It applies 2× knockback and is skipped while bhit is requested.
        if (Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 防具力度)
        {
            if (Data_主属性.动画_当前动画 != "bhit")
            {
                输出.输出_击退(gameObject, 击退 * 2, 伤害X向);
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "hit";
                if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    Data_主属性.移动_当前方向 = -伤害X向;
                }
                Data_主属性.抗性_累计力度 = 0;
            }
        }
    }
    #endregion
}
