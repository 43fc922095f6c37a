/*
 * Runs a one-shot unit that plays its "redy" animation once. On that animation's ATTACK event, it
 * changes every sleeping same-side unit in its row and range to bhit and clears their sleep flag.
 * The unit is destroyed as soon as its health reaches 0. Update runs the same four steps, in the
 * same order, as other units on the shared Data_单位主属性 record.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;

public class AI_咖啡豆 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new();

    private void Start()
    {
        // This unit always starts with "redy", with no sandbox or initialisation check.
        Data_主属性.动画_当前动画 = "redy";
        Data_主属性.Data_Ske.AnimationState.Event += delegate (TrackEntry Track, Spine.Event E) { 响应_事件响应(Track, E); };
        Update();
        Data_主属性.状态_初始化 = true;
    }
    private void Update()
    {
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
        更新_层更新();
    }
    private void 更新_生命值更新()
    {
        if (Data_主属性.抗性_累计力度 > 0)
        {
            // Resistance decays at the same rate as other units, about 0.56% per frame at 60 fps
            // and speed 1.
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0f, Time.deltaTime / 3 * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }

        if (Data_主属性.抗性_生命值 <= 0)
        {
            // The object is removed at once, with no death animation.
            Destroy(this.gameObject);
        }
    }
    public void 更新_状态更新()
    {
        switch (Data_主属性.动画_当前动画)
        {
            case "redy":
                // Facing only follows the forward direction during "redy".
                Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
                break;
            default:
                break;
        }
    }
    public void 更新_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / this.transform.localScale.y);

        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            int 动画后缀 = 0;
            switch (Data_主属性.动画_播放动画)
            {
                case "redy":
                    动画后缀 = UnityEngine.Random.Range(0, 1);
                    break;
                default:
                    break;
            }
            bool 循环判断 = false;
            // Nothing loops, so "redy0" plays once and the unit's work ends with its events.
            Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + 动画后缀.ToString(), 循环判断);
        }

        switch (Data_主属性.动画_播放动画)
        {
            case "redy":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            default:
                break;
        }
    }
    public void 更新_层更新()
    {
        // The +5 places this unit in front of other units standing at the same y.
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100f) + 5;
    }
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= 0) { return false; }  //目标必须生命值大于0
        // Unlike an enemy-targeting check, this one accepts only units on its own side.
        if (Data_主属性.判断_阵营 != data.判断_阵营) { return false; } //目标必须是朋友
        if (data.无法检测_真实 || data.无法检测_隐形) { return false; } //目标必须可以被检测
        if (data.状态_蘑菇睡觉 == false) { return false; } //目标必须睡着
        if (Mathf.Abs(this.transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸) { return false; } //判定是否处于射击范围
        if (data.判断_行 != Data_主属性.判断_行) { return false; } //判断目标所在的判断区域
        return true;
    }
    private void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        switch (E.String)
        {
            case "DEATH_END"://死亡动画结束事件
                Destroy(this.gameObject);
                break;
            case "ATTACK":
                Manager_游戏管理器 游戏管理器 = Manager_游戏管理器.GetManager;
                if (音效_攻击.Count > 0) { 输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]); }
                List<Data_单位主属性> 遍历之前的集合_友方 = new List<Data_单位主属性>();
                // AddRange copies the row's units into a new list before the loop, and the null
                // check skips rows with no list.
                if (游戏管理器.单位集_获取(Data_主属性.判断_行) != null) { 遍历之前的集合_友方.AddRange(游戏管理器.单位集_获取(Data_主属性.判断_行)); }
                for (int 遍历下标_友方 = 0; 遍历下标_友方 < 遍历之前的集合_友方.Count; 遍历下标_友方++)
                {
                    if (遍历之前的集合_友方[遍历下标_友方] != null)
                    {
                        if (判断_目标判断(遍历之前的集合_友方[遍历下标_友方]) == true)
                        {
                            // Clearing 动画_播放动画 makes the woken unit restart bhit even if it was
                            // already playing it.
                            遍历之前的集合_友方[遍历下标_友方].动画_播放动画 = "";
                            遍历之前的集合_友方[遍历下标_友方].动画_当前动画 = "bhit";
                            遍历之前的集合_友方[遍历下标_友方].状态_蘑菇睡觉 = false;
                        }
                    }
                }
                break;
            default:
                break;
        }

    }
}
