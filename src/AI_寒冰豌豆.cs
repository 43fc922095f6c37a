/*
 * Runs one stationary shooter unit in Unity and keeps all its state in the shared Data_主属性
 * component. Each frame, Update runs five steps in a fixed order: health, level, state machine,
 * animation and draw layer. A timer started in Start calls 更新_目标集判断 on a staggered schedule to
 * pick a target. The state machine only changes the 动画_当前动画 string, and 更新_动画更新 turns a change of
 * that string into a Spine SetAnimation call. Spine animation events fed to 响应_事件响应 end states,
 * fire bullets or destroy the object, and 事件响应_伤害 takes hits from outside through an object array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using AnimationState = Spine.AnimationState;

public class AI_寒冰豌豆 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    /// <summary>
    /// Hidden while 经验_等级 is 0; otherwise it shows the sprite for levels 1 to 4.
    /// </summary>
    public SpriteRenderer Data_等级;

    [Header("图像")]
    public Sprite 图像_1级;
    public Sprite 图像_2级;
    public Sprite 图像_3级;
    public Sprite 图像_4级;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_升级 = new List<AudioClip>();

    [Header("物体")]
    public GameObject 物体_子弹;
    public GameObject 物体_升级;
    // Start is called before the first frame update
    void Start()
    {
        // Each unit starts its repeating target scan at the manager's current 检测单位_时间点, then
        // advances that shared value by one frame and wraps it to 0 past 检测单位_时间上限, which staggers
        // scans across units.
        Manager_游戏管理器 管理器_游戏 = Manager_游戏管理器.GetManager;
        if (管理器_游戏 != null)
        {
            InvokeRepeating("更新_目标集判断", 管理器_游戏.检测单位_时间点, 管理器_游戏.检测单位_时间间隔);
            管理器_游戏.检测单位_时间点 = 管理器_游戏.检测单位_时间点 + Time.deltaTime;
            if (管理器_游戏.检测单位_时间点 > 管理器_游戏.检测单位_时间上限)
            {
                管理器_游戏.检测单位_时间点 = 0;
            }
        }

        // A unit that is not yet initialised and not in sandbox mode plays the "redy" entry
        // animation first; REDY_END then moves it to idle.
        if (Data_主属性.状态_初始化 == false && Manager_UI管理器.GetManager.沙盒_沙盒模式 == false)
        {
            Data_主属性.动画_当前动画 = "redy";
        }else{
            Data_主属性.动画_当前动画 = "idle";
        }

        // The event handler is subscribed before the manual Update call, so events from the first
        // SetAnimation are caught.
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
        Update();
        Data_主属性.状态_初始化 = true;
    }

    // Update is called once per frame
    void Update()
    {
        更新_生命值更新();
        更新_等级更新();
        更新_状态更新();
        更新_动画更新();
        更新_层更新();
    }

    void 更新_等级更新()
    {
        // The checks run in sequence and each one sees the level set by the one before, so a jump
        // from 0 to 600 experience climbs two levels in one call and plays two upgrade sounds.
        if (Data_主属性.经验_等级 == 0 && Data_主属性.经验_经验值 >= 250)
        {
            Data_主属性.经验_等级 = 1;
            输出.输出_音效(音效_升级[UnityEngine.Random.Range(0, 音效_升级.Count)]);
        }

         if (Data_主属性.经验_等级 == 1 && Data_主属性.经验_经验值 >= 500)
        {
            Data_主属性.经验_等级 = 2;
            输出.输出_音效(音效_升级[UnityEngine.Random.Range(0, 音效_升级.Count)]);
        }

         if (Data_主属性.经验_等级 == 2 && Data_主属性.经验_经验值 >= 1000)
        {
            Data_主属性.经验_等级 = 3;
            输出.输出_音效(音效_升级[UnityEngine.Random.Range(0, 音效_升级.Count)]);
        }

         if (Data_主属性.经验_等级 == 3 && Data_主属性.经验_经验值 >= 2000)
        {
            Data_主属性.经验_等级 = 4;
            输出.输出_音效(音效_升级[UnityEngine.Random.Range(0, 音效_升级.Count)]);
        }

        if(Data_主属性.经验_等级 == 0)
        {
            Data_等级.gameObject.SetActive(false);
        }else{
            Data_等级.gameObject.SetActive(true);
        }

        if(Data_主属性.经验_等级 == 1)
        {
            Data_等级.sprite = 图像_1级;
        }

        if(Data_主属性.经验_等级 == 2)
        {
            Data_等级.sprite = 图像_2级;
        }

        if(Data_主属性.经验_等级 == 3)
        {
            Data_等级.sprite = 图像_3级;
        }

        if(Data_主属性.经验_等级 == 4)
        {
            Data_等级.sprite = 图像_4级;
        }

    }
    void 更新_生命值更新()
    {
        if (Data_主属性.抗性_累计力度 > 0)
        {
            // Lerp moves the accumulated force a fraction deltaTime/3 × game speed toward 0 each
            // frame; at deltaTime 0.02 and speed 1 a value of 30 drops to about 29.8.
            Data_主属性.抗性_累计力度 = Mathf.Lerp (Data_主属性.抗性_累计力度, 0 , Time.deltaTime/3 * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }

        if (Data_主属性.抗性_生命值 <= 0)
        {
            Data_主属性.动画_当前动画 = "death";
        }
    }


        public void 更新_状态更新()
    {

        if(Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack")
        {
            // Returning to walk, idle or attack resets facing to 移动_前进方向, which undoes the turn
            // toward a shooter made in 事件响应_伤害.
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }


        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The attack timer charges faster or slower with the global and attack animation
            // multipliers and the game speed, so a slowed unit also fires less often.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        if(Data_主属性.判断_当前目标 != null)
        {
            // An existing target is checked again every frame and dropped once it fails; a new one
            // is only found by the periodic scan.
            if(判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }

        if(Data_主属性.状态_晕厥 > 0)
        {
            // Stun shows "yj" unless death or a hit reaction is playing; those animations finish
            // first, and the stun takes over on a later frame while 状态_晕厥 is still above 0.
            if(Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit")
            {
                Data_主属性.动画_当前动画 = "yj";
            }
            
        }else{
            if(Data_主属性.动画_当前动画 == "yj")
            {
                Data_主属性.动画_当前动画 = "idle";
            }
        }

        //开始判断
        switch (Data_主属性.动画_当前动画)
        {

            case "idle":
                {
                    if (Data_主属性.状态_无法攻击 == false && Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.动画_当前动画 != "attack")
                    {
                        // Clearing 动画_播放动画 makes 更新_动画更新 restart the animation even when the name
                        // has not changed.
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "attack";
                        //进入攻击状态
                        Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f,0.1f);
                        break;
                    }
                    break;
                }
            // The idle variant "cp" can also start an attack, so the random idle flourish does not
            // delay firing.
            case "cp":
                {
                    if (Data_主属性.状态_无法攻击 == false && Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限  && Data_主属性.动画_当前动画 != "attack")
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "attack";
                        //进入攻击状态
                        Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f,0.1f);
                        break;
                    }
                              
                    break;
                }
            case "attack":
                {
                    if(Data_主属性.状态_无法攻击)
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
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向*Data_主属性.属性_尺寸,Data_主属性.属性_尺寸,Data_主属性.属性_尺寸);
        // The skeleton's vertical offset is divided by this object's y scale so that 判断_高度 keeps
        // the same world height at any 属性_尺寸.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0,Data_主属性.判断_高度 / transform.localScale.y);


        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画 )
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            
            int 型号 = 0;


            //开始判断
            switch (Data_主属性.动画_播放动画)
            {
                case "attack":
                    {
                        // With int bounds the upper limit is exclusive, so Range(0,1) gives 0 and
                        // the Spine animation played is e.g. "attack0"; "cp" picks among cp0, cp1
                        // and cp2.
                        型号 = UnityEngine.Random.Range(0,1);
                        break;
                    }
                case "death":
                    {
                        型号 = UnityEngine.Random.Range(0,1);
                        break;
                    }
                case "bhit":
                    {
                        型号 = UnityEngine.Random.Range(0,1);
                        break;
                    }
                    case "hit":
                    {
                        型号 = UnityEngine.Random.Range(0,1);
                        break;
                    }
                case "cp":
                    {
                        型号 = UnityEngine.Random.Range(0,3);
                        break;
                    }
            }
            bool 是否循环 = false;
            // Only idle and yj loop; every other animation plays once and relies on its _END event
            // to move the state on.
            if(Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "yj"){
                是否循环 = true;
            }
            TrackEntry 动画轨道 = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画+型号, 是否循环);
            if(Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj")
            {
                // A 0.05 s mix lets hit, bhit and stun reactions cut in almost at once instead of
                // blending slowly.
                动画轨道.MixDuration = 0.05f; 
            }
        }


        //开始判断
        switch (Data_主属性.动画_播放动画)
        {
            case "idle":
                {
                    // TimeScale is set every frame, and the random 0.8 to 1.2 factor is drawn
                    // again each frame, so playback speed jitters; only attack uses 状态_攻击动画, and
                    // the other states use 状态_移动动画.
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f,1.2f);
                    break;
                }
            case "cp":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f,1.2f);

                    break;
                }
            case "attack":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f,1.2f);

                        break;
                }
            case "death":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f,1.2f);

                    break;
                }
            case "redy":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f,1.2f);

                    break;
                }
            case "bhit":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f,1.2f);

                    break;
                }
            case "hit":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f,1.2f);

                    break;
                }
            case "yj":
                {
                    Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f,1.2f);

                    break;
                }
        }

    }

    public void 更新_层更新()
    {
        // Lower units draw in front: y = 2.35 gives order -235, and y = 1.0 gives -100. The cast
        // truncates toward zero.
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

     public void 更新_目标集判断()
    {
        // The scan only runs while an attack is ready and the unit is not in the 中立 row, and it
        // keeps the first unit in the list that passes.
        if(Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.判断_行 != 单位_行.中立)
        {
            List<Data_单位主属性> 单位集 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);

            for(int I = 0;I < 单位集.Count;I++)
            {
                if(单位集[I] != null)
                {
                    if(判断_目标判断(单位集[I]) == true)
                {
                    Data_主属性.判断_当前目标 = 单位集[I];
                    break;
                }
                }
                
            }
        }
    }

    /// <summary>
    /// A unit qualifies as a target only if it passes every check in turn: it is alive, is in
    /// another 阵营, has no 无法检测 flag, has one of the three listed collision types, is in front of
    /// the shooter, is within range and is in the same row.
    /// </summary>
    bool 判断_目标判断(Data_单位主属性 data)
    {
        if(data.抗性_生命值 <= 0){
            return false;
        }

           if(Data_主属性.判断_阵营 == data.判断_阵营)
        {
            //如果阵营一样，取消
            return false;
        }

        //开始判断
        if(data.无法检测_真实 == true || data.无法检测_隐形 == true || data.无法检测_远程 == true)
        {
            //如果无法被敌人检测
            return false;
        }
        if(data.判断_碰撞类型 != 单位_碰撞类型.地上 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
        {
            //如果无法被敌人检测
            return false;
        }


        // The target must be on the side this unit faces: to the right when 移动_当前方向 is positive,
        // to the left otherwise.
        if(Data_主属性.移动_当前方向 > 0 && data.transform.position.x < transform.position.x)
        {
            return false;
        }

        if(Data_主属性.移动_当前方向 <= 0 && data.transform.position.x > transform.position.x)
        {
            return false;
        }

        // Range is measured from the target's scaled collision edge; at a distance of 5, 碰撞范围 0.5,
        // attack range 4 and both sizes 1, the result is 5 − 0.5 = 4.5 > 4, so the target is
        // rejected.
        if(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸)
        {
            //如果射程太小
            return false;
        }

        if(data.判断_行 != Data_主属性.判断_行)
        {
            //如果不同行
            return false;
        }

        return true;
    }

    void 响应_事件响应(TrackEntry Track, Spine.Event E)
    {
        // The handler dispatches on the event's String value, so the Spine event names in the
        // animation must carry these strings.
        switch(E.String)
        {
            case "DEATH_END":
                {
                    Destroy(gameObject);
                    break;
                }
            case "IDLE_END":
                {
                    // Random.Range(1,10) returns 1 to 9, so each finished idle loop has a 1 in 9
                    // chance to play "cp".
                    if(UnityEngine.Random.Range(1,10) == 1){
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "cp";
                    }
                    break;
                }
                    case "CP_END":
                    {
                        Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                        break;
                    }
            case "REDY_END":
                {
                    Data_主属性.动画_当前动画 = "idle";
                    break;
                }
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
                    //先设置音效
                    输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);

                    //生成子弹
                    GameObject 子弹 = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.移动_当前方向 * 1.25f * Data_主属性.属性_尺寸,0,0), Quaternion.identity);

                    //获取子弹
                    Data_子弹主属性 子弹属性 = 子弹.GetComponent<Data_子弹主属性>();
                    // At level 4 the bullet gets 状态_脆弱, but only if it carries a BAI_寒冰豌豆子弹
                    // component.
                    if(Data_主属性.经验_等级 == 4)
                    {
                        BAI_寒冰豌豆子弹 控制 = 子弹.GetComponent<BAI_寒冰豌豆子弹>();
                        if(控制 != null)
                        {
                            控制.状态_脆弱 = true;
                        }
                        
                    }
                    子弹属性.判断_阵营 = Data_主属性.判断_阵营;
                    子弹属性.判断_主人 = 
                    Data_主属性;
                    输出.输出_阵营_子弹(子弹属性,子弹属性.判断_阵营);

                    // The additive bonus is applied before the multiplier: base 20, bonus 5 and
                    // modifier 1.2 give 30 damage.
                    子弹属性.攻击_伤害 = (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害;
                    //允许强度有1/4的波动
                    float 强度 = UnityEngine.Random.Range(0.75f,1.25f);
                    // One random roll scales both knockback and force, so the two values vary
                    // together.
                    子弹属性.攻击_击退 = Data_主属性.攻击_击退 * 强度;
                    子弹属性.攻击_力度 = Data_主属性.攻击_力度 * 强度;
                    子弹属性.攻击_破甲比例 = (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例;
                    子弹属性.攻击_防具穿透 = Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透;
                    子弹属性.判断_行 = Data_主属性.判断_行;

                    //子弹数值
                    子弹属性.抗性_生命值 = 1;
                    子弹属性.抗性_生命值_上限 = 1;
                    子弹属性.移动_移动方向 = new Vector2(Data_主属性.移动_当前方向,0);
                    子弹属性.移动_移动速度 = 12;
                    子弹属性.移动_前进方向 = Data_主属性.移动_当前方向;
                    // The bullet spawns 1.25 × 属性_尺寸 ahead of the unit and the same height above
                    // it, and its scale is mirrored to the facing direction.
                    子弹属性.判断_高度 = Data_主属性.判断_高度 + 1.25f * Data_主属性.属性_尺寸;
                    子弹.transform.localScale = new Vector3(Data_主属性.移动_当前方向,1,1) * Data_主属性.属性_尺寸;

                    //碰撞箱
                    子弹属性.碰撞_碰撞箱上位置 = transform.position.x;
                    // The collision box is refreshed right after its x position is set, so it
                    // matches the spawn point at once.
                    子弹属性.更新_碰撞箱更新();
                    break;
                }
        }
    }

        /// <summary>
        /// Expects indices 1 to 7 in the order cast below; each float must be boxed as a float,
        /// since unboxing a boxed double or int to float throws InvalidCastException.
        /// </summary>
        public void 事件响应_伤害(object[] A)
    {
        //外部调用
        GameObject 子弹物体 = (GameObject)A[1] ;
        float 子弹伤害 = (float)A[2] ;                               //伤害
        float 子弹强度 = (float)A[3] ;                               //强度
        float 子弹击退 = (float)A[4] ;                               //击退
        float 子弹方向 = (float)A[5] ;                               //方向
        伤害_属性类型 属性类型 = (伤害_属性类型)A[6] ;
        伤害_弹药类型 弹药类型 = (伤害_弹药类型)A[7];

        float 防具力度 = 0;

        // Armour force only adds to resistance while armour health is above 0.
        if(Data_主属性.抗性_防具_生命值 > 0)
        {
            防具力度 = Data_主属性.抗性_防具_力度;
        }

        Data_主属性.抗性_累计力度 += 子弹强度;

        // Force builds up across hits: with 抗性_力度 10 and no armour, a total above 20 causes a
        // heavy "bhit" with ×4 knockback, and a total above 10 causes a "hit" with ×2 knockback.
        if(Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具力度) * 2)
        {
                输出.输出_击退(gameObject,子弹击退 * 4,子弹方向);
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "bhit";

                // The unit turns to face the shooter only while its health is above the 抗性_生命值_尸体
                // value.
                if(Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
                {
                    Data_主属性.移动_当前方向 = -子弹方向;
                }

                // Resetting the total to 0 here means the lighter hit check below fails on the
                // same call.
                Data_主属性.抗性_累计力度 = 0;
        }

        if(Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 防具力度 && Data_主属性.动画_当前动画 != "bhit")
        {
            输出.输出_击退(gameObject,子弹击退 * 2,子弹方向);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "hit";

            if(Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
            {
                Data_主属性.移动_当前方向 = -子弹方向;
            }

            Data_主属性.抗性_累计力度 = 0;
        }    
    }


}
