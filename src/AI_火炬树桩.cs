/*
 * Runs a Spine-animated unit that has a flame loop on track 2 and body animations on track 0.
 * Start picks an intro "redy" state with the light at 0 unless the data is already initialised or
 * sandbox mode is on, subscribes to Spine events, and runs one Update at once. Each frame decays
 * accumulated force, enters death at zero health, drops targets that no longer qualify, plays the
 * current animation name and sets the sort order. Spine events move states on, and damage calls
 * add force that can trigger knockback with hit or bhit.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_火炬树桩 : MonoBehaviour
{
    [Header ("组件")]
    public Data_单位主属性 Data_主属性;
    public Data_灯光主属性 Data_Light;

    [Header ("属性")]
    public int 属性_火焰状态;


    //主属性

    private void Start ()
    {
        if ( Data_主属性.状态_初始化 == false && Manager_UI管理器.GetManager.沙盒_沙盒模式 == false )
        {
            Data_主属性.动画_当前动画 = "redy";
            if ( Data_Light != null )
            {
                Data_Light.光照 = 0f;
            }
        }
        else
        {
            Data_主属性.动画_当前动画 = "idle";
        }
        // Starts the looping "hy0" flame only if it is not already marked as playing.
        if ( 属性_火焰状态 != 1 )
        {
            Data_主属性.Data_Ske.AnimationState.SetAnimation ( 2, "hy0", true );
            属性_火焰状态 = 1;
        }

        // Later state changes out of redy, cp, hit and death come only through this handler.
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
        // Calling Update here applies scale, sort order and the chosen clip right away instead of
        // waiting for the first frame. The flag is set afterwards, so any later Start on the same
        // data skips the intro.
        Update ();
        Data_主属性.状态_初始化 = true;
    }
    private void Update ()
    {
        更新_生命值更新 ();
        更新_状态更新 ();
        更新_动画更新 ();
        更新_层更新 ();
    }

    public void 更新_生命值更新 ()
    {
        if ( Data_主属性.抗性_累计力度 > 0f )
        {
            // Lerp clamps t to 1, so this decays toward zero. At 60 fps and speed 1, t is about
            // 0.0056, removing about 0.56% per frame. If deltaTime times speed reaches 3, the
            // force drops to 0 at once.
            Data_主属性.抗性_累计力度 = Mathf.Lerp ( Data_主属性.抗性_累计力度, 0f, Time.deltaTime / 3f * Manager_游戏管理器.GetManager.游戏属性_游戏速度 );
        }


        // This is checked every frame, so "death" overrides any other state while health is at or
        // below 0.
        if ( Data_主属性.抗性_生命值 <= 0f )
        {
            if ( 属性_火焰状态 != 3 )
            {
                Data_主属性.Data_Ske.AnimationState.SetAnimation ( 2, "hy2", true );
                属性_火焰状态 = 3;
            }
            Data_主属性.动画_当前动画 = "death";
        }
    }
    public void 更新_状态更新 ()
    {
        var GaneSpeed = Manager_游戏管理器.GetManager.游戏属性_游戏速度;

        // Only these states snap facing back to the forward direction. After hit or bhit, the
        // facing set by damage stays until the unit returns to idle.
        if ( Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack" )
        {
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }

        // When the current target is tested against itself, the closer-than-current check is
        // skipped. So only range, side, faction and visibility can clear it.
        if ( Data_主属性.判断_当前目标 != null && 判断_目标判断 ( Data_主属性.判断_当前目标 ) == false )
        {
            Data_主属性.判断_当前目标 = null;
        }


        switch ( Data_主属性.动画_当前动画 )
        {
            case "idle":

                break;
            case "death":

                break;

            default:
                break;
        }
    }
    public void 更新_动画更新 ()
    {
        // The sign of the x scale mirrors the unit. For example, direction -1 and size 2 give (-2,
        // 2, 2).
        Data_主属性.transform.localScale = new Vector3 ( Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸 );
        // Height is divided by this object's y scale. With height 1 and scale 2, the local offset
        // is 0.5.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2 ( 0, Data_主属性.判断_高度 / transform.localScale.y );


        // Stun replaces any state except death, hit and bhit. When stun ends, "yj" falls back to
        // "idle".
        if ( Data_主属性.状态_晕厥 > 0f )
        {
            if ( Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit" )
            {
                Data_主属性.动画_当前动画 = "yj";
            }
        }
        else
        {
            if ( Data_主属性.动画_当前动画 == "yj" )
            {
                Data_主属性.动画_当前动画 = "idle";
            }
        }

        // A clip is set only when the name changes. Resetting the playing name to "" elsewhere
        // forces the same name to restart.
        if ( Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画 )
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;

            int Index = 0;
            switch ( Data_主属性.动画_播放动画 )
            {

                case "death":
                    // The int overload of Random.Range excludes the maximum, so Index is 0 and the
                    // clip becomes, for example, "death0".
                    Index = UnityEngine.Random.Range ( 0, 1 );
                    break;
                case "bhit":
                    Index = UnityEngine.Random.Range ( 0, 1 );
                    break;
                case "hit":
                    Index = UnityEngine.Random.Range ( 0, 1 );
                    break;
            }

            // Clips that are not looping play once, and these states rely on their END events to
            // leave.
            bool 循环 = false;
            if ( Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "walk" || Data_主属性.动画_播放动画 == "yj" )
            {
                循环 = true;
            }

            Spine.TrackEntry Track = Data_主属性.Data_Ske.AnimationState.SetAnimation ( 0, Data_主属性.动画_播放动画 + Index, 循环 );

            if ( Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj" )
            {
                // The short mix makes hit and stun reactions cut in almost at once.
                Track.MixDuration = 0.05f;
            }
        }

        // TimeScale is recomputed every frame with a new random factor from 0.8 to 1.2. "spell"
        // uses the attack multiplier. Names not listed here keep the previous scale.
        switch ( Data_主属性.动画_播放动画 )
        {

            case "idle":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range ( 0.8f, 1.2f );
                break;
            case "redy":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range ( 0.8f, 1.2f );
                break;
            case "bhit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range ( 0.8f, 1.2f );
                break;
            case "hit":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range ( 0.8f, 1.2f );
                break;
            case "yj":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range ( 0.8f, 1.2f );
                break;
            case "death":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range ( 0.8f, 1.2f );
                break;
            case "cp":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range ( 0.8f, 1.2f );
                break;
            case "spell":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range ( 0.8f, 1.2f );
                break;
        }
    }

    public void 更新_层更新 ()
    {
        // A lower y gives a higher order, so the unit is drawn in front. For example, y = 1.5
        // gives -151 and y = -2 gives 199.
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup> ().sortingOrder = ( int ) ( transform.position.y * -100f ) - 1;
    }
    /// <summary>
    /// Each unit that passes replaces the target. Because the test rejects units not strictly
    /// closer than the current target, the loop ends on the nearest valid unit in the list.
    /// </summary>
    public void 更新_目标集判断 ()
    {
        if ( Data_主属性.判断_行 != 单位_行.中立 )
        {
            List<Data_单位主属性> 单位集 = Manager_游戏管理器.GetManager.单位集_获取 ( Data_主属性.判断_行 );
            for ( int i = 0; i < 单位集.Count; i++ )
            {
                if ( 单位集[ i ] != null && 判断_目标判断 ( 单位集[ i ] ) )
                {
                    Data_主属性.判断_当前目标 = 单位集[ i ];
                }
            }
        }
    }
    private bool 判断_目标判断 ( Data_单位主属性 data )
    {
        if ( data.抗性_生命值 <= 0f )
        {
            return false;
        }
        if ( Data_主属性.判断_阵营 == data.判断_阵营 )
        {
            return false;
        }

        if ( data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_近战 )
        {
            return false;
        }

        if ( data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 )
        {
            return false;
        }

        // Only units on the facing side qualify. A direction of 0 counts as facing left.
        if ( Data_主属性.移动_当前方向 > 0f )
        {
            if ( data.transform.position.x < transform.position.x )
            {
                return false;
            }
        }
        else
        {
            if ( data.transform.position.x > transform.position.x )
            {
                return false;
            }
        }

        // Distance is measured to the target's edge. For example, dx 5 and radius 1 at size 1 give
        // 4, which is rejected if range times size is 3.
        if ( Mathf.Abs ( transform.position.x - data.transform.position.x ) - data.判断_碰撞范围 * data.属性_尺寸 > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸 || data.判断_行 != Data_主属性.判断_行 )
        {
            return false;
        }

        if ( Data_主属性.判断_当前目标 != null )
        {
            if ( data != Data_主属性.判断_当前目标 )
            {
                // Another unit must be strictly closer than the current target, so ties keep the
                // current target.
                if ( Mathf.Abs ( transform.position.x - data.transform.position.x ) - data.判断_碰撞范围 * data.属性_尺寸 >= Mathf.Abs ( transform.position.x - Data_主属性.判断_当前目标.transform.position.x ) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸 )
                {
                    return false;
                }
            }
        }

        return true;
    }



    //事件处理
    private void 响应_事件响应 ( Spine.TrackEntry Track, Spine.Event E )
    {
        switch ( E.String )
        {
            case "DEATH_END":
                // The whole object is removed once the death clip signals its end.
                Destroy ( base.gameObject );
                break;
            case "REDY":
                if ( Data_Light != null )
                {
                    Data_Light.光照 = 1f;
                }
                break;
            case "REDY_END":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "IDLE_END":
                // The int Range(1, 6) yields 1 to 5, so "cp" is chosen on about one idle end in
                // five.
                if ( UnityEngine.Random.Range ( 1, 6 ) == 1 )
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
        }
    }

    //事件响应
    public void 事件响应_伤害 ( object[] A )
    {
        // Element 0 of A is not read here, and Attacker, Damage, Property and Ammunition are
        // not used below. The casts throw if an element has a different type.
        GameObject Attacker = ( GameObject ) A[ 1 ];                //攻击者
        float Damage = ( float ) A[ 2 ];                            //伤害
        float Force = ( float ) A[ 3 ];                             //力度
        float KnockBack = ( float ) A[ 4 ];                         //击退力度
        float AttackD = ( float ) A[ 5 ];                           //攻击方向
        伤害_属性类型 Property = ( 伤害_属性类型 ) A[ 6 ];          //属性类型
        伤害_弹药类型 Ammunition = ( 伤害_弹药类型 ) A[ 7 ];        //弹药类型


        // Armor adds its force resistance only while armor health is above 0.
        float Defence = 0;
        if ( Data_主属性.抗性_防具_生命值 > 0f )
        {
            Defence = Data_主属性.抗性_防具_力度;
        }


        Data_主属性.抗性_累计力度 += Force;
        // Two thresholds apply. With 力度 10 and no armor, an accumulated force of 25 exceeds 20,
        // giving bhit and knockback ×4. A force of 15 gives hit and knockback ×2.
        if ( Data_主属性.抗性_累计力度 > ( Data_主属性.抗性_力度 + Defence ) * 2f )
        {
            输出.输出_击退 ( base.gameObject, KnockBack * 4f, AttackD );
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            // The unit turns to face the attacker only while health is above the corpse threshold.
            if ( Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体 )
            {
                Data_主属性.移动_当前方向 = -AttackD;
            }
            // The reset to 0 also keeps the hit check below from firing on the same call.
            Data_主属性.抗性_累计力度 = 0f;
        }
        if ( Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + Defence && Data_主属性.动画_当前动画 != "bhit" )
        {
            输出.输出_击退 ( base.gameObject, KnockBack * 2f, AttackD );
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "hit";
            if ( Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体 )
            {
                Data_主属性.移动_当前方向 = -AttackD;
            }
            Data_主属性.抗性_累计力度 = 0f;
        }
    }
}
