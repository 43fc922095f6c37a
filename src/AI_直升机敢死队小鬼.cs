/*
 * Drives one Spine-animated flying unit. Update runs four steps each frame: health checks, a state
 * machine that picks an animation name and moves the unit, applying that animation, and sorting
 * order. Target polling is started through InvokeRepeating, and Spine events end states and fire
 * bullets aimed at the current target. All shared state is kept in Data_主属性. 动画_当前动画 is the
 * requested state and 动画_播放动画 is the last one applied, so clearing the latter forces a replay.
 * 事件响应_伤害 adds up hit force to push the unit into hit or bhit.
 */
using Spine.Unity;
using Spine;
using System.Collections.Generic;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class AI_直升机敢死队小鬼: MonoBehaviour {
	//变量
	public List<GameObject> 物体_碎片 = new List<GameObject>();
	[Header("音效")]
	public List<AudioClip> 音效_攻击 = new List<AudioClip>();
	public List<AudioClip> 音效_死亡 = new List<AudioClip>();
	[Header("组件")]
	public Data_单位主属性 Data_主属性;
	[Header("属性")]
	public float 属性_降落速度;
	[Header("物体")]
	public GameObject 物体_死亡;
	public GameObject 物体_子弹;
	//↓		生命函数
	//↓	Start		开始
	void Start() {
		Manager_游戏管理器 管理器 = Manager_游戏管理器.GetManager;
		if(管理器 != null) {
			// Each unit's first scan starts at the manager's current time point, which is then
			// moved on by one frame's deltaTime and wraps to 0 past its limit. This spreads the
			// scan times of units spawned in turn. With no manager, no polling is scheduled.
			InvokeRepeating("更新_目标集判断",管理器.检测单位_时间点,管理器.检测单位_时间间隔);
			管理器.检测单位_时间点 += Time.deltaTime;
			if(管理器.检测单位_时间点 > 管理器.检测单位_时间上限)
				管理器.检测单位_时间点 = 0;
		}
		Data_主属性.动画_当前动画 = "idle";
		// Track 0 holds the main state, track 1 holds the attack overlay (reset here to a looping
		// "null"), and track 2 holds the health overlay.
		Data_主属性.Data_Ske.AnimationState.SetAnimation(1,"null",true).MixDuration = 0.05f;
		Data_主属性.Data_Ske.AnimationState.Event += 响应_事件响应;
		// One manual Update applies height, scale and animation before 状态_初始化 is set.
		Update();
		Data_主属性.状态_初始化 = true;
	}
	//↓	Update	每帧更新
	void Update() {
		// The order matters: the state step sets the requested animation, and the animation step
		// applies it in the same frame.
		更新_生命值更新();
		更新_状态更新();
		更新_动画更新();
		更新_层更新();
	}
	//↓		生命值更新
	public void 更新_生命值更新() {
		// The 状态 field makes each overlay switch fire only when health crosses half of its
		// maximum. With a maximum of 100, health 51 plays hp1 and health 50 plays hp2.
		if(Data_主属性.抗性_生命值_状态 != 1 && Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_上限 * 0.5f) {
			Data_主属性.抗性_生命值_状态 = 1;
			Data_主属性.Data_Ske.AnimationState.SetAnimation(2,"hp1",true);
		}
		if(Data_主属性.抗性_生命值_状态 != 2 && Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值_上限 * 0.5f) {
			Data_主属性.抗性_生命值_状态 = 2;
			Data_主属性.Data_Ske.AnimationState.SetAnimation(2,"hp2",true);
		}
		// Destroy takes effect at the end of the frame, so the fragment loop below can still read
		// this transform and Data_主属性.
		if(Data_主属性.抗性_生命值 <= 0) {
			输出.输出_音效(音效_死亡[Random.Range(0,音效_死亡.Count)]);
			Instantiate(物体_死亡,transform.position + new Vector3(0,Data_主属性.判断_高度),Quaternion.identity);
			Destroy(gameObject);
			for(int i = 0;i < 物体_碎片.Count;i++) {
				// Integer Random.Range(-2,2) gives -2 to 1, scaled by size. Each fragment's image
				// is raised by hover height plus 0.5 to 2.5 sizes, lands at the unit's ground y
				// and copies the launch speed.
				Data_断肢主属性 碎片 = Instantiate(物体_碎片[i],transform.position + new Vector3(Random.Range(-2,2),0) * Data_主属性.属性_尺寸,Quaternion.identity).GetComponent<Data_断肢主属性>();
				碎片.图像.transform.localPosition = new Vector2(0,Data_主属性.判断_高度 + Random.Range(0.5f,2.5f) * Data_主属性.属性_尺寸);
				碎片.Y落点 = transform.position.y;
				碎片.尺寸 = Data_主属性.属性_尺寸;
				碎片.图像.localScale = new Vector3(Data_主属性.移动_当前方向 * 碎片.尺寸,碎片.尺寸,碎片.尺寸);
				碎片.X速度 = Data_主属性.部件_击飞X;
				碎片.Y速度 = Data_主属性.部件_击飞Y;
			}
		}
		// These are cleared every frame, so fragments get only the launch values set since the
		// last health update.
		Data_主属性.部件_击飞X = 0;
		Data_主属性.部件_击飞Y = 0;
	}
	//↓		状态更新
	public void 更新_状态更新() {
		{
			// Facing follows the forward direction only in these states, so a turn made by damage
			// lasts through hit and bhit.
			if(Data_主属性.动画_当前动画 == "idle" || Data_主属性.动画_当前动画 == "walk" || Data_主属性.动画_当前动画 == "attack") {
				Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
			}
			if(Data_主属性.状态_短路 <= 0) {
				// The cooldown is paused while 状态_短路 is above 0 and stops growing once it reaches
				// the cap.
				if(Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
					Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
			}
			//武器对准目标
			{
				Bone 骨骼_瞄准点 = Data_主属性.Data_Ske.Skeleton.FindBone("wq");
				Bone 骨骼_武器 = Data_主属性.Data_Ske.Skeleton.FindBone("武器");
				// X is multiplied by facing because the skeleton is mirrored by scale. The default
				// aim is 2 sizes forward and 1 down. With a target, the aim runs from the weapon
				// bone at hover height to a point a quarter of the target's 身高 above its height.
				Vector3 瞄准向量 = new Vector3(2 * Data_主属性.属性_尺寸 * Data_主属性.移动_当前方向,-1f);
				if(Data_主属性.判断_当前目标 != null) {
					瞄准向量 = Data_主属性.判断_当前目标.transform.position + new Vector3(0,Data_主属性.判断_当前目标.判断_高度 + Data_主属性.判断_当前目标.判断_身高 * 0.25f * Data_主属性.判断_当前目标.属性_尺寸) - (transform.position + new Vector3(骨骼_武器.X,骨骼_武器.Y + Data_主属性.判断_高度));
				}
				骨骼_瞄准点.X = 瞄准向量.x * Data_主属性.移动_当前方向;
				骨骼_瞄准点.Y = 瞄准向量.y;
			}
			//目标判断
			if(Data_主属性.判断_当前目标 != null) {
				// The target is kept only while it passes the same test used to pick it; the
				// closer-than-current clause never rejects the current target itself.
				if(判断_目标判断(Data_主属性.判断_当前目标)) {
				}
				else {
					Data_主属性.判断_当前目标 = null;
				}
			}
			//状态链
			if(Data_主属性.状态_短路 > 0) {
				if(Data_主属性.动画_当前动画 != "death" && Data_主属性.动画_当前动画 != "hit" && Data_主属性.动画_当前动画 != "bhit") {
					Data_主属性.动画_当前动画 = "yj";
				}
			}
			else {
				if(Data_主属性.动画_当前动画 == "yj")
					Data_主属性.动画_当前动画 = "idle";
			}
			// Collision type comes from height: above 3 is none, 2 to 3 is flying, above 0 is
			// low-air, and 0 is ground. The cruising height of 3 counts as flying.
			if(Data_主属性.判断_高度 > 3) {
				Data_主属性.判断_碰撞类型 = 单位_碰撞类型.无;
			}
			else if(Data_主属性.判断_高度 >= 2) {
				Data_主属性.判断_碰撞类型 = 单位_碰撞类型.飞行;
			}
			else if(Data_主属性.判断_高度 > 0) {
				Data_主属性.判断_碰撞类型 = 单位_碰撞类型.低空;
			}
			else {
				Data_主属性.判断_碰撞类型 = 单位_碰撞类型.地面;
			}
			// While movement is frozen or in yj, the unit drops. Fall speed grows by 10 per second
			// up to 12 and resets to 4 once movement resumes. Starting at 4, after 0.5 s at game
			// speed 1 it is 9.
			if(Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 <= 0 || Data_主属性.动画_当前动画 == "yj") {
				if(Data_主属性.动画_当前动画 != "yj")
					Data_主属性.动画_当前动画 = "ds";
				if(属性_降落速度 < 12) {
					属性_降落速度 += Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 10;
					if(属性_降落速度 > 12)
						属性_降落速度 = 12;
				}
				Data_主属性.判断_高度 -= Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 属性_降落速度;
				if(Data_主属性.判断_高度 < 0)
					Data_主属性.判断_高度 = 0;
			}
			else {
				属性_降落速度 = 4;
			}
			//速度动画
			Data_主属性.移动_当前速度 = 0;
			switch(Data_主属性.动画_当前动画) {
			case "ds":
				// ds goes back to idle once the movement multiplier is positive and the state is
				// not yj.
				if(Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 <= 0 || Data_主属性.动画_当前动画 == "yj") {
				}
				else {
					Data_主属性.动画_当前动画 = "idle";
				}
				break;
			case "walk":
				if(Data_主属性.状态_无法移动) {
					Data_主属性.动画_播放动画 = "";
					Data_主属性.动画_当前动画 = "idle";
				}
				else {
					if(Data_主属性.判断_当前目标 != null) {
						Data_主属性.动画_播放动画 = "";
						Data_主属性.动画_当前动画 = "idle";
					}
					else {
						// Walk and idle both ease height toward 3 at 6 units per second, but only
						// while movement is allowed.
						if(Data_主属性.判断_高度 > 3 && Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 > 0) {
							Data_主属性.判断_高度 -= Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 6;
							if(Data_主属性.判断_高度 < 3)
								Data_主属性.判断_高度 = 3;
						}
						if(Data_主属性.判断_高度 < 3 && Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 > 0) {
							Data_主属性.判断_高度 += Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 6;
							if(Data_主属性.判断_高度 > 3)
								Data_主属性.判断_高度 = 3;
						}
						// Walking moves along world x and ends in idle as soon as a target exists.
						Data_主属性.移动_当前速度 = Data_主属性.移动_移动速度 * Data_主属性.属性_尺寸 * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画;
						transform.Translate(new Vector3(Data_主属性.移动_前进方向,0,0) * Data_主属性.移动_当前速度 * (Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度),Space.World);
					}
				}
				break;
			case "idle":
				if(Data_主属性.判断_当前目标 != null) {
					if(Data_主属性.状态_无法攻击) {
					}
					else {
						if(Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限) {
							// The attack plays on track 1 only, while the requested state stays
							// idle. The random reset of ±0.1 staggers the next shot.
							Data_主属性.Data_Ske.AnimationState.SetAnimation(1,"attack0",false).MixDuration = 0.05f;
							Data_主属性.攻击_间隔 = Random.Range(-0.1f,0.1f);
						}
					}
				}
				else {
					if(Data_主属性.状态_无法移动) {
					}
					else {
						Data_主属性.动画_播放动画 = "";
						Data_主属性.动画_当前动画 = "walk";
					}
				}
				if(Data_主属性.判断_高度 > 3 && Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 > 0) {
					Data_主属性.判断_高度 -= Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 6;
					if(Data_主属性.判断_高度 < 3)
						Data_主属性.判断_高度 = 3;
				}
				if(Data_主属性.判断_高度 < 3 && Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 > 0) {
					Data_主属性.判断_高度 += Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 6;
					if(Data_主属性.判断_高度 > 3)
						Data_主属性.判断_高度 = 3;
				}
				break;
			case "attack":
				if(Data_主属性.状态_无法攻击) {
					Data_主属性.动画_播放动画 = "";
					Data_主属性.动画_当前动画 = "idle";
				}
				break;
			case "death":
				// A dying unit sinks at 10 units per second until it reaches the ground.
				if(Data_主属性.判断_高度 > 0 && Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 > 0) {
					Data_主属性.判断_高度 -= Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 10;
					if(Data_主属性.判断_高度 < 0)
						Data_主属性.判断_高度 = 0;
				}
				break;
			case "hit":
			case "bhit":
			case "yj":
			case "fly":
			default:
				break;
			}
		}
	}
	//↓		动画更新
	public void 更新_动画更新() {
		Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸,Data_主属性.属性_尺寸,Data_主属性.属性_尺寸);
		// Height is divided by the y scale so the skeleton is lifted by world units.
		Data_主属性.Data_Ske.transform.localPosition = new Vector2(0,Data_主属性.判断_高度 / transform.localScale.y);
		// A replay happens only when the requested name differs from the played one; blanking the
		// played name restarts the same state, such as a second hit.
		if(Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画) {
			Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
			int index = 0;
			switch(Data_主属性.动画_播放动画) {
			case "walk":
				// The integer max of Random.Range is exclusive, so index is always 0 and names
				// become "walk0", "hit0" and so on.
				index = Random.Range(0,1);
				break;
			case "attack":
				index = Random.Range(0,1);
				break;
			case "death":
				index = Random.Range(0,1);
				break;
			case "bhit":
				index = Random.Range(0,1);
				break;
			case "hit":
				index = Random.Range(0,1);
				break;
			}
			bool isLoop = false;
			// Only these states loop. The others play once and end through Spine events.
			if(Data_主属性.动画_播放动画 == "idle" || Data_主属性.动画_播放动画 == "walk" || Data_主属性.动画_播放动画 == "yj" || Data_主属性.动画_播放动画 == "fly") {
				isLoop = true;
			}
			// Any state other than idle or walk clears the attack overlay on track 1.
			if(Data_主属性.动画_播放动画 != "idle" && Data_主属性.动画_播放动画 != "walk") {
				Data_主属性.Data_Ske.AnimationState.SetAnimation(1,"null",true)
					.MixDuration = 0.05f;
			}
			TrackEntry trackEntryA = Data_主属性.Data_Ske.AnimationState.SetAnimation(0,Data_主属性.动画_播放动画 + index.ToString(),isLoop);
			if(Data_主属性.动画_播放动画 == "hit" || Data_主属性.动画_播放动画 == "bhit" || Data_主属性.动画_播放动画 == "yj") {
				trackEntryA.MixDuration = 0.05f;
			}
		}
		switch(Data_主属性.动画_播放动画) {
		case "idle":
			// TimeScale is set every frame with random jitter. Attack uses the attack multiplier
			// instead of the movement one.
			Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f,1.2f);
			break;
		case "walk":
			Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(1.1f,1.5f);
			break;
		case "bhit":
			Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f,1.2f);
			break;
		case "hit":
			Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f,1.2f);
			break;
		case "yj":
			Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f,1.2f);
			break;
		case "death":
			Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f,1.2f);
			break;
		case "attack":
			Data_主属性.Data_Ske.AnimationState.TimeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(1.0f,1.4f);
			break;
		}
	}
	//↓		层更新
	public void 更新_层更新() {
		// Lower y draws in front: y 1.5 gives order -150, truncated by the cast.
		Data_主属性.Data_Ske.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
	}
	//↓		更新_目标集判断
	public void 更新_目标集判断() {
		// A neutral row never scans. Each passing candidate overwrites the target, and candidates
		// not closer than the current target fail, so the nearest one wins.
		if(Data_主属性.判断_行 != 单位_行.中立) {
			List<Data_单位主属性> 单位集 = Manager_游戏管理器.GetManager.单位集_获取(Data_主属性.判断_行);
			for(int i = 0;i < 单位集.Count;i++) {
				if(单位集[i] != null) {
					if(判断_目标判断(单位集[i])) {
						Data_主属性.判断_当前目标 = 单位集[i];
					}
				}
			}
		}
	}
	//↓		判断_目标判断
	bool 判断_目标判断(Data_单位主属性 data) {
		{
			// Dead units, same-faction units, undetectable units, ground units and unknown
			// collision types are rejected; only low-air, 低矮 and flying targets pass.
			if(data.抗性_生命值 <= 0) {
				return false;
			}
			if(Data_主属性.判断_阵营 == data.判断_阵营) {
				return false;
			}
			if(data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_近战) {
				return false;
			}
			switch(data.判断_碰撞类型) {
			case 单位_碰撞类型.地面:
				return false;
			case 单位_碰撞类型.低空:
				break;
			case 单位_碰撞类型.低矮:
				break;
			case 单位_碰撞类型.飞行:
				break;
			default:
				return false;
			}
			// The target's far edge, using its unscaled 碰撞范围, must reach more than 2 units ahead
			// in the facing direction.
			if(Data_主属性.移动_当前方向 > 0) {
				if(data.transform.position.x + data.判断_碰撞范围 < transform.position.x + 2) {
					return false;
				}
			}
			else {
				if(data.transform.position.x - data.判断_碰撞范围 > transform.position.x - 2) {
					return false;
				}
			}
			// The edge distance must be within the attack range. With dx 10, 碰撞范围 1, size 1 and
			// attack range 8, the value 9 is more than 8, so the target is rejected.
			if(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 > Data_主属性.攻击_范围 * Data_主属性.属性_尺寸) {
				return false;
			}
			if(data.判断_行 != Data_主属性.判断_行) {
				return false;
			}
			// On an equal distance, the current target is kept.
			if(Data_主属性.判断_当前目标 != null)
				if(data != Data_主属性.判断_当前目标)
					if(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_碰撞范围 * data.属性_尺寸 >= Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_碰撞范围 * Data_主属性.判断_当前目标.属性_尺寸) {
						return false;
					}
			return true;
		}
	}
	//↓		事件响应_事件响应
	void 响应_事件响应(TrackEntry Track,Spine.Event E) {
		// Spine events are matched by their String field. DEATH_END destroys the object, and the
		// two END events return the unit to idle.
		switch(E.String) {
		case "DEATH_END":
			Destroy(gameObject);
			break;
		case "HIT_END":
			Data_主属性.动画_当前动画 = "idle";
			break;
		case "ATTACK_END":
			Data_主属性.动画_当前动画 = "idle";
			Data_主属性.Data_Ske.AnimationState.SetAnimation(1,"null",true).MixDuration = 0.05f;
			break;
		case "ATTACK":
			// The unit rescans before firing. The sound plays even when no target is found.
			更新_目标集判断();
			输出.输出_音效(音效_攻击[Random.Range(0,音效_攻击.Count)]);
			if(Data_主属性.判断_当前目标 != null) {
				Bone 骨骼_开火 = Data_主属性.Data_Ske.Skeleton.FindBone("开火");
				// The fire bone's world position is scaled and mirrored. The bullet sits at the
				// unit's ground y, and its visual height goes into 子弹高度.
				Vector3 开火位置 = transform.position + new Vector3(骨骼_开火.WorldX * Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸,骨骼_开火.WorldY * Data_主属性.属性_尺寸);
				float 子弹高度 = 开火位置.y - transform.position.y + Data_主属性.判断_高度;
				开火位置 = new Vector3(开火位置.x,transform.position.y);
				Data_子弹主属性 当前子弹 = Instantiate(物体_子弹,开火位置,Quaternion.identity).GetComponent<Data_子弹主属性>();
				当前子弹.判断_阵营 = Data_主属性.判断_阵营;
				输出.输出_阵营_子弹(当前子弹,当前子弹.判断_阵营);
				// Added bonuses are applied before multipliers, and knockback and force share one
				// random factor from 0.75 to 1.25.
				当前子弹.攻击_伤害 = (Data_主属性.攻击_伤害 + Data_主属性.状态_附加_攻击伤害) * Data_主属性.状态_修正_攻击伤害;
				float 系数 = Random.Range(0.75f,1.25f);
				当前子弹.攻击_击退 = Data_主属性.攻击_击退 * 系数;
				当前子弹.攻击_力度 = Data_主属性.攻击_力度 * 系数;
				当前子弹.攻击_破甲比例 = (Data_主属性.攻击_破甲比例 + Data_主属性.状态_附加_破甲比例) * Data_主属性.状态_修正_破甲比例;
				当前子弹.攻击_防具穿透 = Data_主属性.攻击_防具穿透 * Data_主属性.状态_修正_防具穿透;
				当前子弹.判断_行 = Data_主属性.判断_行;
				当前子弹.抗性_生命值 = 1;
				当前子弹.抗性_生命值_上限 = 1;
				当前子弹.移动_移动方向 = new Vector2(Data_主属性.移动_当前方向,0);
				当前子弹.判断_高度 = 子弹高度;
				当前子弹.移动_移动速度 = 12;
				// Vertical speed is the height gap divided by flight time, where time is |dx|/12.
				// With an aim height of 1, bullet height 4 and dx 6, time is 0.5 and Y speed is
				// -6.
				当前子弹.移动_Y速度 = (Data_主属性.判断_当前目标.判断_高度 + Data_主属性.判断_当前目标.判断_身高 * 0.25f * Data_主属性.判断_当前目标.属性_尺寸 - 当前子弹.判断_高度) / (Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) / 当前子弹.移动_移动速度);
				// The bullet's up axis is aligned with its velocity.
				当前子弹.Data_Ske.transform.up = new Vector3(当前子弹.移动_移动方向.x * 当前子弹.移动_移动速度,当前子弹.移动_Y速度).normalized;
				当前子弹.移动_前进方向 = Data_主属性.移动_当前方向;
				当前子弹.碰撞_碰撞箱上位置 = transform.position.x;
				当前子弹.更新_碰撞箱更新();
				当前子弹.transform.localScale = new Vector3(1,1,1);
			}
			break;
		}
	}
	/****************************************
	
	
	
										以上是程序内部使用代码
	
	
	
	****************************************/


	//↓		事件响应_伤害
	public void 事件响应_伤害(object[] A) {
		// Argument slots 1 to 7 hold the source, damage, force, knockback, direction x, damage
		// type and ammo type, in that order.
		GameObject 伤害来源 = (GameObject)A[1];
		float 伤害 = (float)A[2];
		float 力度 = (float)A[3];
		float 击退 = (float)A[4];
		float 移动方向_X = (float)A[5];
		伤害_属性类型 属性 = (伤害_属性类型)A[6];
		伤害_弹药类型 弹药 = (伤害_弹药类型)A[7];
		//受击
		float 防具力度 = 0;
		if(Data_主属性.抗性_防具_生命值 > 0) {
			防具力度 = Data_主属性.抗性_防具_力度;
		}
		// Force builds up across hits and is ignored in "ty". Above twice the threshold the unit
		// enters bhit with 4× knockback; above the threshold it enters hit with 2× knockback. With
		// 抗性_力度 5 and no armor, a total of 12 triggers bhit. Each trigger resets the total, and
		// the unit turns toward the attacker unless health is at or below the corpse value.
		Data_主属性.抗性_累计力度 += 力度;
		if(Data_主属性.动画_当前动画 != "ty") {
			if(Data_主属性.抗性_累计力度 > (Data_主属性.抗性_力度 + 防具力度) * 2) {
				输出.输出_击退(gameObject,击退 * 4,移动方向_X);
				Data_主属性.动画_播放动画 = "";
				Data_主属性.动画_当前动画 = "bhit";
				if(Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
					Data_主属性.移动_当前方向 = -移动方向_X;
				Data_主属性.抗性_累计力度 = 0;
			}
			if(Data_主属性.抗性_累计力度 > Data_主属性.抗性_力度 + 防具力度) {
				if(Data_主属性.动画_当前动画 != "bhit") {
					输出.输出_击退(gameObject,击退 * 2,移动方向_X);
					Data_主属性.动画_播放动画 = "";
					Data_主属性.动画_当前动画 = "hit";
					if(Data_主属性.抗性_生命值 > Data_主属性.抗性_生命值_尸体)
						Data_主属性.移动_当前方向 = -移动方向_X;
					Data_主属性.抗性_累计力度 = 0;
				}
			}
		}
	}
}
