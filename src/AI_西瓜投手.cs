/*
 * Drives one melon-pitcher unit each frame: it drains accumulated impact force, picks a state from
 * the shared unit data, plays the matching Spine animation and sets draw order. A repeating timer
 * and the throw event refresh the current target by scanning the units in the unit's row. Spine
 * events end one-shot animations and, on "ATTACK", spawn and aim a projectile. Damage arrives
 * through 事件响应_伤害, which can force the "hit" or "bhit" state. Nearly all state lives in Data_主属性,
 * so these methods communicate by reading and writing its fields rather than by calling each
 * other.
 */
using System.Collections.Generic;

using UnityEngine;

public class AI_西瓜投手 : MonoBehaviour {

    [Header("组件")]
    public Data_单位主属性 Data_主属性;

    [Header("物体")]
    public GameObject 物体_子弹;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    // Unity生命周期 >>>

    void Start() {

        // The shared 检测单位_时间点 is used as this unit's first-call delay and then advanced and
        // wrapped at 检测单位_时间上限, so units started one after another get different start delays for
        // their target scans.
        Manager_游戏管理器 游戏管理 = Manager_游戏管理器.GetManager;
        if (游戏管理 != null) {
            // 定时刷新单位集与附近目标
            InvokeRepeating("更新_目标集判断", 游戏管理.检测单位_时间点, 游戏管理.检测单位_时间间隔);
            游戏管理.检测单位_时间点 += Time.deltaTime;
            if (游戏管理.检测单位_时间点 > 游戏管理.检测单位_时间上限) {
                游戏管理.检测单位_时间点 = 0;
            }
        }

        // 初始化待机动画
        if (!Data_主属性.状态_初始化 && !Manager_UI管理器.GetManager.沙盒_沙盒模式) {
            // A unit that has not been initialized, outside sandbox mode, starts on "redy"; its
            // REDY_END event later switches it to "idle".
            Data_主属性.动画_当前动画 = "redy";
        }
        else {
            // Already-initialized units, and all units in sandbox mode, skip "redy" and start on
            // "idle".
            Data_主属性.动画_当前动画 = "idle";
        }

        // 绑定spine事件回调
        Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;

        // 添加动作更新适配
        Update();
        // Update runs once first so the starting animation is applied on the first frame, and the
        // flag is set only after that.
        Data_主属性.状态_初始化 = true;
    }

    /// <summary>
    /// The order matters: health can set "death", the state step reads and changes 动画_当前动画, and the
    /// animation step then plays whatever it ends up as.
    /// </summary>
    void Update() {
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
        更新_层更新();
    }

    // Unity生命周期 <<<

    // 属性更新 >>>

    // 更新伤害累计力度
    private void 更新_生命值更新() {
        // 累计力度缓慢恢复
        if (Data_主属性.抗性_累计力度 > 0) {
            // The Lerp factor is deltaTime/3 times game speed. At 60 fps and speed 1 that is about
            // 0.0056, so a value of 10 drops to about 9.944 in one frame and decays smoothly
            // toward 0.
            Data_主属性.抗性_累计力度 = Mathf.Lerp(Data_主属性.抗性_累计力度, 0, Time.deltaTime / 3f * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }
        // 生命值小于等于0进入死亡
        if (Data_主属性.抗性_生命值 <= 0) {
            Data_主属性.动画_当前动画 = "death";
        }
    }

    // 状态用于检查当前状态执行事件
    public void 更新_状态更新() {

        // 同步动画朝向
        if (Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "attack") {
            Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
        }
        // 攻击间隔自动加法
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限) {
            // The interval only grows while below its upper limit and is scaled by the global and
            // attack animation factors, so slowed or sped-up units attack correspondingly less or
            // more often.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        // 检查当前目标是否仍然有效，无效则清除目标
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标)) {
            // The current target is checked again every frame with the same rules as the scan, so
            // a target that dies, leaves range or becomes undetectable is dropped at once.
            Data_主属性.判断_当前目标 = null;
        }

        // 检查是否晕厥
        if (Data_主属性.状态_晕厥 > 0) {
            if (Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit") {
                // "death", "hit" and "bhit" keep priority over "yj".
                Data_主属性.动画_当前动画 = "yj";
            }
        }
        // 若不在晕厥且目前动画是晕厥，则切换待机
        else if (Data_主属性.动画_当前动画 == "yj") {
            Data_主属性.动画_当前动画 = "idle";
        }

        switch (Data_主属性.动画_当前动画) {
            // 当前是待机
            case "idle":
                // 检查是否可以使用投掷能力
                if (!Data_主属性.状态_无法攻击 && Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.动画_当前动画 != "attack") {
                    // Clearing 动画_播放动画 makes 更新_动画更新 restart the track even if the name compares
                    // equal.
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "attack";
                    // Resetting to a random value between -0.1 and 0.1 instead of 0 adds a small
                    // random variation to the next attack's timing.
                    Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f, 0.1f);
                }
                break;
            // "cp" can be interrupted by an attack under the same conditions as "idle".
            case "cp":
                // 检查是否可以使用投掷能力
                if (!Data_主属性.状态_无法攻击 && Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.动画_当前动画 != "attack") {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "attack";
                    Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f, 0.1f);
                }
                break;
            case "attack":
                // 检查是否处于无法攻击
                if (Data_主属性.状态_无法攻击) {
                    // An attack that becomes blocked returns to "idle"; the projectile spawns only
                    // from the "ATTACK" Spine event, so it never appears.
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "idle";
                }
                break;
            case "death":
                break;
            default:
                break;
        }

    }

    public void 更新_动画更新() {

        // 方向朝向更新
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        // The height offset is divided by this object's y scale, so the skeleton's offset does not
        // grow or shrink with the unit's size.
        Data_主属性.Data_Ske.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 / (this.transform.localScale.y));

        // 播放动作更新
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画) {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;

            // 切换动画
            bool Loop = false;
            int PlayIndex = 0;
            switch (Data_主属性.动画_播放动画) {
                case "attack":
                    // Unity's integer Random.Range excludes the upper bound, so PlayIndex is 0
                    // here and the played track is named like "attack0".
                    PlayIndex = UnityEngine.Random.Range(0, 1);
                    break;
                case "death":
                    PlayIndex = UnityEngine.Random.Range(0, 1);
                    break;
                case "bhit":
                    PlayIndex = UnityEngine.Random.Range(0, 1);
                    break;
                case "hit":
                    PlayIndex = UnityEngine.Random.Range(0, 1);
                    break;
                case "cp":
                    PlayIndex = UnityEngine.Random.Range(0, 1);
                    break;
            }
            // 开启循环
            if (Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "yj") {
                // Only "idle" and "yj" loop; every other animation plays once and relies on its
                // *_END event to move on.
                Loop = true;
            }
            Spine.TrackEntry EventTrack = Data_主属性.Data_Ske.AnimationState.SetAnimation(0, Data_主属性.动画_播放动画 + PlayIndex.ToString(), Loop);
            // 修正动作过渡
            if (Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj") {
                // A short 0.05 s mix makes hit, bhit and yj take over almost immediately instead
                // of blending slowly.
                EventTrack.MixDuration = 0.05f;
            }

        }

        // 速度动画同步更新
        switch (Data_主属性.动画_播放动画) {
            case "idle":
                // TimeScale is recalculated every frame with a fresh factor between 0.8 and 1.2.
                // States without a case, such as "walk", keep the last TimeScale.
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "death":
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
            case "cp":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "redy":
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "attack":
                // Only "attack" uses the attack animation factor; all other listed states use the
                // movement factor.
                Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            default:
                break;
        }
    }

    public void 更新_层更新() {
        // 修正spine动画层级
        Data_主属性.Data_Ske.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100);
    }

    public void 更新_目标集判断() {
        // Units in the neutral row never scan for targets.
        if (Data_主属性.判断_行 != 单位_行.中立) {
            List<Data_单位主属性> 单位集 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < 单位集.Count; i++) {
                if (单位集[i] != null && 判断_目标判断(单位集[i])) {
                    // The candidate check compares against the current target, which changes
                    // inside this loop. Each accepted unit becomes the new standard, so the loop
                    // ends on the closest valid unit and prefers non-obstacles.
                    Data_主属性.判断_当前目标 = 单位集[i];
                }
            }
        }
    }

    private bool 判断_目标判断(Data_单位主属性 data) {
        // 目标无法检测或已成为尸体，则略过
        if (data.无法检测_真实 || data.抗性_生命值 <= data.抗性_生命值_尸体 || data.无法检测_隐形 || data.无法检测_远程) {
            return false;
        }
        // 目标阵营与自身相同，则略过
        if (Data_主属性.判断_阵营 == data.判断_阵营) {
            return false;
        }
        // 目标碰撞类型不为地面、低空、低矮或飞行，则略过
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.飞行) {
            return false;
        }
        // 目标需位于自身朝向一侧
        if (Data_主属性.移动_当前方向 > 0) {
            if (data.transform.position.x < this.transform.position.x) {
                return false;
            }
        }
        else {
            if (data.transform.position.x > this.transform.position.x) {
                return false;
            }
        }
        // 目标距离需在自身攻击范围内
        if (Mathf.Abs(this.transform.position.x - data.transform.position.x) - (data.判断_碰撞范围 * data.属性_尺寸) > (Data_主属性.攻击_范围 * Data_主属性.属性_尺寸)) {
            return false;
        }
        // 目标不在自身所属行
        if (data.判断_行 != Data_主属性.判断_行) {
            return false;
        }
        // 当前目标不为NULL且不是该目标
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标) {
            // 单位1不是障碍物、单位2是障碍物，直接返回真
            if (!data.判断_标签_障碍物 && Data_主属性.判断_当前目标.判断_标签_障碍物) {
                return true;
            }
            // 单位1是障碍物、单位2不是障碍物，直接返回否
            if (data.判断_标签_障碍物 && !Data_主属性.判断_当前目标.判断_标签_障碍物) {
                return false;
            }
            // 目标距离不小于当前目标距离，则略过
            if (Mathf.Abs(this.transform.position.x - data.transform.position.x) - (data.判断_碰撞范围 * data.属性_尺寸) >= Mathf.Abs(this.transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - (Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸)) {
                return false;
            }
        }
        return true;
    }
    // 属性更新 <<<

    // 组件响应 >>>

    private void 响应_事件响应(Spine.TrackEntry Track, Spine.Event E) {
        switch (E.String) {
            case "DEATH_END":
                // The object is removed only when the death animation raises its end event, not
                // when health reaches 0.
                Destroy(this.gameObject);
                break;
            case "REDY_END":
                Data_主属性.动画_当前动画 = "idle";
                break;

            case "CP_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "IDLE_END":
                // The integer range 1..9 gives a 1 in 9 chance at each idle loop end to play "cp".
                if (UnityEngine.Random.Range(1, 10) == 1) {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "cp";
                }
                break;
            case "HIT_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "ATTACK_END":
                Data_主属性.动画_当前动画 = "idle";
                break;
            case "ATTACK":

                Vector3 落点 = Vector3.zero;
                // When there is no target, the default landing point is 10 units ahead on x at y =
                // 0.
                落点.x = this.transform.position.x + Data_主属性.移动_当前方向 * 10;
                // The target is refreshed just before aiming, so the throw uses the closest valid
                // unit at the moment of release.
                更新_目标集判断();

                // The sound list needs at least one clip, because an empty list makes this index
                // fail.
                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);

                Data_子弹主属性 Data_子弹 = Instantiate(物体_子弹, this.transform.position, Quaternion.identity).GetComponent<Data_子弹主属性>();
                Data_子弹.判断_阵营 = Data_主属性.判断_阵营;
                输出.输出_阵营_子弹(Data_子弹, Data_子弹.判断_阵营);
                // 子弹数据基础数值替换
                Data_子弹.攻击_伤害 = (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害;
                // One random factor scales both knockback and impact force, so the two rise and
                // fall together.
                float CombatPower = UnityEngine.Random.Range(0.75f, 1.25f);
                Data_子弹.攻击_击退 = Data_主属性.攻击_击退 * CombatPower;
                Data_子弹.攻击_力度 = Data_主属性.攻击_力度 * CombatPower;
                Data_子弹.攻击_破甲比例 = (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例;
                Data_子弹.攻击_防具穿透 = Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透;
                Data_子弹.判断_行 = Data_主属性.判断_行;
                Data_子弹.抗性_生命值 = 1;
                Data_子弹.抗性_生命值_上限 = 1;
                Data_子弹.移动_移动方向 = new Vector2(Data_主属性.移动_当前方向, 0);
                // 计算投射移动速度与终点位置
                if (Data_主属性.判断_当前目标 != null) {
                    // 计算目标移动量
                    float Cache_移动量 = 0;
                    // With a facing direction of ±1, direction × (speed × -direction) equals
                    // -speed. For speed 2 and height 0, the aim point moves 2 units in the
                    // negative x direction. Height adds 0.25 per unit.
                    Cache_移动量 = Data_主属性.判断_当前目标.移动_当前方向 * (Data_主属性.判断_当前目标.移动_当前速度 * 1 * -Data_主属性.判断_当前目标.移动_当前方向) + Data_主属性.判断_当前目标.判断_高度 * 0.25f;
                    落点 = Data_主属性.判断_当前目标.transform.position;
                    落点.x += Cache_移动量;
                    Data_子弹.判断_当前目标 = Data_主属性.判断_当前目标;
                }
                // The projectile starts 4 size-scaled units above the thrower's own height.
                Data_子弹.判断_高度 = Data_主属性.判断_高度 + 4 * Data_主属性.属性_尺寸;
                Data_子弹.移动_速度倍率 = UnityEngine.Random.Range(0.7f, 1);
                Data_子弹.移动_Y速度 = 25 - Data_子弹.判断_高度;
                // Horizontal speed is proportional to the horizontal distance to the landing
                // point: 6 units with multiplier 0.8 gives 4.8.
                Data_子弹.移动_移动速度 = Mathf.Abs(Data_子弹.transform.position.x - 落点.x) * 1 * Data_子弹.移动_速度倍率;
                Data_子弹.移动_前进方向 = Data_主属性.移动_当前方向;
                Data_子弹.transform.localScale = new Vector3(Data_主属性.移动_当前方向, 1, 1) * Data_主属性.属性_尺寸;
                // The collision position is set before 更新_碰撞箱更新 so the collision box is built from
                // the thrower's x.
                Data_子弹.碰撞_碰撞箱上位置 = this.transform.position.x;
                Data_子弹.更新_碰撞箱更新();

                break;
            default:
                break;
        }
    }
    // 组件响应 <<<

    // 事件响应 >>>

    public void 事件响应_伤害(object[] A) {
        //自身已对该物体造成伤害
        GameObject AttackData = (GameObject)A[1];
        //自身造成的伤害数值
        float AttackHurt = (float)A[2];
        //自身造成的击中力度，用于判断是否被击飞
        float Combat = (float)A[3];
        //自身击退力度，用于计算击退距离
        float Repel = (float)A[4];
        //自身击退方向，用于计算击退方向
        float RepelFace = (float)A[5];
        //伤害包的攻击源属性类型
        伤害_属性类型 AttackPropertyType = (伤害_属性类型)A[6];
        //伤害包的弹药属性类型
        伤害_弹药类型 AmmoPropertyType = (伤害_弹药类型)A[7];

        // Armor adds its force to the thresholds only while its health is above 0.
        float 防具力度 = 0;

        // 检查是否存有防具
        if (Data_主属性.抗性_防具_生命值 > 0) {
            防具力度 = Data_主属性.抗性_防具_力度;
        }

        // 力度累计
        Data_主属性.抗性_累计力度 += Combat;

        // 累计力度大于力度的两倍，判断重创
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具力度) * 2) {
            // Heavy stagger happens above twice the combined force. With force 10 and no armor, an
            // accumulated value of 25 triggers it, and knockback is four times the incoming value.
            输出.输出_击退(this.gameObject, Repel * 4, RepelFace);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "bhit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体) {
                // Facing turns toward the knockback source only while health is above the corpse
                // threshold.
                Data_主属性.移动_当前方向 = -RepelFace;
            }
            // Resetting to 0 keeps the lighter check below from also firing on the same hit.
            Data_主属性.抗性_累计力度 = 0;
        }

        // 累计力度大于力度，判断硬直
        if (Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具力度) && Data_主属性.动画_当前动画 != "bhit") {
            // Light stagger happens above the combined force, for example 15 when force is 10.
            // Knockback is doubled, and the check is skipped while "bhit" is already set.
            输出.输出_击退(this.gameObject, Repel * 2, RepelFace);
            Data_主属性.动画_播放动画 = "";
            Data_主属性.动画_当前动画 = "hit";
            if (Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体) {
                Data_主属性.移动_当前方向 = -RepelFace;
            }
            Data_主属性.抗性_累计力度 = 0;
        }
    }
    // 事件响应 <<<

}
