/*
 * Runs a level's enemy waves frame by frame. A countdown (波数_时间) runs between waves, then a
 * spawning phase releases each of up to ten enemy types on its own per-wave delay until that
 * wave's counts are used up. Start places a progress-bar flag for each huge-wave entry, and Update
 * eases the bar, the zombie head and the current flag toward the fraction of waves reached. Every
 * per-wave list is indexed by 波数 - 1, so wherever one is read it must hold an entry for the
 * current wave. Spawn points are drawn without repeat from a pool that is refilled from 位置_刷怪点配置
 * whenever it empties.
 */
using System.Collections.Generic;
using UnityEngine;

public class Data_刷怪器 : MonoBehaviour
{

    #region 参数
    [Header("物体")]
    public GameObject 物体_敌人1;
    public GameObject 物体_敌人2;
    public GameObject 物体_敌人3;
    public GameObject 物体_敌人4;
    public GameObject 物体_敌人5;
    public GameObject 物体_敌人6;
    public GameObject 物体_敌人7;
    public GameObject 物体_敌人8;
    public GameObject 物体_敌人9;
    public GameObject 物体_敌人10;

    [Header("位置")]
    public List<Transform> 位置_刷怪点配置 = new List<Transform>();
    /// <summary>
    /// Working pool of unused spawn points. Entries are removed as they are used, and the pool is
    /// refilled from the config list once it is empty.
    /// </summary>
    public List<Transform> 位置_刷怪点 = new List<Transform>();
    [Header("数量")]
    public List<int> 数量1 = new List<int>();
    public List<int> 数量2 = new List<int>();
    public List<int> 数量3 = new List<int>();
    public List<int> 数量4 = new List<int>();
    public List<int> 数量5 = new List<int>();
    public List<int> 数量6 = new List<int>();
    public List<int> 数量7 = new List<int>();
    public List<int> 数量8 = new List<int>();
    public List<int> 数量9 = new List<int>();
    public List<int> 数量10 = new List<int>();
    [Header("刷怪时间")]
    public List<float> 刷怪时间_敌人1 = new List<float>();
    public List<float> 刷怪时间_敌人2 = new List<float>();
    public List<float> 刷怪时间_敌人3 = new List<float>();
    public List<float> 刷怪时间_敌人4 = new List<float>();
    public List<float> 刷怪时间_敌人5 = new List<float>();
    public List<float> 刷怪时间_敌人6 = new List<float>();
    public List<float> 刷怪时间_敌人7 = new List<float>();
    public List<float> 刷怪时间_敌人8 = new List<float>();
    public List<float> 刷怪时间_敌人9 = new List<float>();
    public List<float> 刷怪时间_敌人10 = new List<float>();
    /// <summary>
    /// Live countdowns, one per type. They are loaded at wave start and after each spawn, and are
    /// decremented by scaled time only during the spawning phase.
    /// </summary>
    private float 刷怪时间1;
    private float 刷怪时间2;
    private float 刷怪时间3;
    private float 刷怪时间4;
    private float 刷怪时间5;
    private float 刷怪时间6;
    private float 刷怪时间7;
    private float 刷怪时间8;
    private float 刷怪时间9;
    private float 刷怪时间10;
    [Header("时间点")]
    public List<bool> 时间点_一大波攻势 = new List<bool>();
    public List<bool> 时间点_最后一波 = new List<bool>();
    public List<bool> 时间点_变化黑夜 = new List<bool>();
    /// <summary>
    /// Flag currently raised on the progress bar. Update lerps its y toward 35 from the 20 that
    /// Start gives it.
    /// </summary>
    public Transform 时间点_旗帜;
    /// <summary>
    /// Sibling index, under the progress bar's first child, of the next flag to raise. It advances
    /// by one per huge wave, so flags are picked in sibling order starting from the configured
    /// value.
    /// </summary>
    public int 时间点_旗帜编号;
    [Header("波数")]
    public int 波数;
    public int 波数_上限;
    /// <summary>
    /// Countdown to the next wave, in seconds scaled by game speed. The default of 40 is the wait
    /// before wave 1.
    /// </summary>
    public float 波数_时间 = 40;
    /// <summary>
    /// Element N - 1 is the gap after wave N. It is not read after the last wave.
    /// </summary>
    public List<float> 波数_每波时间 = new List<float>();
    [Header("状态")]
    public bool 状态_刷怪状态;
    public float 状态_初始刷怪时间;

    #endregion
    void Start()
    {
        事件_重置刷怪点();
        Manager_UI管理器 manager = Manager_UI管理器.GetManager;
        if (manager.关卡进度条_UI != null && 波数_上限 > 0)
        {
            for (int i = 0; i < 时间点_一大波攻势.Count; i++)
            {
                if (时间点_一大波攻势[i])
                {
                    GameObject 旗帜 = Instantiate(manager.关卡进度条_旗帜, manager.关卡进度条_UI.transform.position, Quaternion.identity);
                    旗帜.transform.SetParent(manager.关卡进度条_UI.GetChild(0));
                    // The flag for huge-wave entry i sits where the bar will be after wave i + 1.
                    // Example: 波数_上限 = 10 and i = 4 give 进度 0.5 and x = 130 - 120 + 10 = 20. That
                    // is 10 units right of where the head sits at the same fraction; the head runs
                    // from x 130 at 0 to -110 at full.
                    float 进度 = (i + 1f) / 波数_上限;
                    旗帜.transform.localPosition = new Vector2(130 - (进度 * 240f) + 10, 20);
                    旗帜.transform.localScale = new Vector3(1, 1, 1);
                }
            }
        }
    }
    void Update()
    {
        Manager_UI管理器 Manager_UI管理器 = Manager_UI管理器.GetManager;
        float 游戏速度 = Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        // With no configured spawn points, the spawner removes itself.
        if (位置_刷怪点配置.Count > 0)
        {
            if (波数_上限 > 0)
            {
                // The bar is shown only once wave 1 has begun.
                if (波数 > 0 && Manager_UI管理器.关卡进度条_UI != null)
                {
                    Manager_UI管理器.关卡进度条_UI.gameObject.SetActive(true);
                    float 进度 = ((float)波数 / 波数_上限);
                    Vector2 僵尸头位置 = new Vector2(130 - (进度 * 240f), Manager_UI管理器.关卡进度条_僵尸头.localPosition.y);
                    // Each frame this closes deltaTime * 0.5 of the remaining gap, about 0.8% at
                    // 60 fps. The bar eases toward the target instead of jumping.
                    Manager_UI管理器.关卡进度条_进度.fillAmount = Mathf.Lerp(Manager_UI管理器.关卡进度条_进度.fillAmount, 进度, Time.deltaTime * 0.5f);
                    Manager_UI管理器.关卡进度条_僵尸头.localPosition = Vector2.Lerp(Manager_UI管理器.关卡进度条_僵尸头.localPosition, 僵尸头位置, Time.deltaTime * 0.5f);
                    if (时间点_旗帜 != null)
                    {
                        时间点_旗帜.localPosition = Vector2.Lerp(时间点_旗帜.localPosition, new Vector2(时间点_旗帜.localPosition.x, 35), Time.deltaTime * 0.5f);
                    }
                }
                if (波数 <= 波数_上限)
                {
                    if (!状态_刷怪状态)
                    {
                        // The countdown is frozen during spawning, so it stays at or below 0 for
                        // the whole spawning phase.
                        波数_时间 -= Time.deltaTime * 游戏速度;
                    }

                    // Once the wave has spawned all its units and no more than 波数/10 attacking
                    // faction-2 units remain, the wait is cut to 1 second. Example: in the gap
                    // after wave 12 this triggers when at most 1 such unit is alive.
                    if (波数 > 0 && !判断_刷怪状态判断() && !判断_敌人存活判断() && 波数_时间 > 1)
                    {
                        波数_时间 = 1;
                    }

                    // At zero, the not-spawning state starts the next wave; the spawning state
                    // continues the current wave or ends it.
                    if (波数_时间 <= 0f)
                    {
                        if (!状态_刷怪状态)
                        {
                            // After the last wave ends, 波数 equals 波数_上限, so this branch stays idle
                            // with the countdown at or below 0.
                            if (波数 < 波数_上限)
                            {
                                波数++;
                                if (波数 == 1)
                                {
                                    输出.输出_音效((AudioClip)Resources.Load("音效_UI_僵尸波第一波"));
                                }
                                // On a huge wave, the notice is shown and the flag child at
                                // 时间点_旗帜编号 becomes the one that Update raises.
                                if (时间点_一大波攻势[波数 - 1] && Manager_UI管理器.关卡进度条_UI.GetChild(0).GetChild(时间点_旗帜编号) != null)
                                {
                                    事件_提示文字事件("一大波僵尸");
                                    时间点_旗帜 = Manager_UI管理器.关卡进度条_UI.GetChild(0).GetChild(时间点_旗帜编号);
                                    时间点_旗帜编号++;
                                }

                                if (时间点_变化黑夜[波数 - 1])
                                {
                                    // Only the speed is set here; nothing in this file sets it
                                    // back.
                                    Data_昼夜控制主属性.GetManager.时间速度 = 0.5f;
                                }
                                if (波数 > 波数_上限)
                                {
                                    return;
                                }
                                else
                                {
                                    // A new list discards any leftover points, so every configured
                                    // point is available again at each wave start.
                                    位置_刷怪点 = new List<Transform>();
                                    事件_重置刷怪点();
                                }

                                // Each type's first unit waits that type's delay for this wave. A
                                // type with an empty list keeps its countdown at 0 and can spawn
                                // at once.
                                if (刷怪时间_敌人1.Count > 0)
                                {
                                    刷怪时间1 = 刷怪时间_敌人1[波数 - 1];
                                }
                                if (刷怪时间_敌人2.Count > 0)
                                {
                                    刷怪时间2 = 刷怪时间_敌人2[波数 - 1];
                                }
                                if (刷怪时间_敌人3.Count > 0)
                                {
                                    刷怪时间3 = 刷怪时间_敌人3[波数 - 1];
                                }
                                if (刷怪时间_敌人4.Count > 0)
                                {
                                    刷怪时间4 = 刷怪时间_敌人4[波数 - 1];
                                }
                                if (刷怪时间_敌人5.Count > 0)
                                {
                                    刷怪时间5 = 刷怪时间_敌人5[波数 - 1];
                                }
                                if (刷怪时间_敌人6.Count > 0)
                                {
                                    刷怪时间6 = 刷怪时间_敌人6[波数 - 1];
                                }
                                if (刷怪时间_敌人7.Count > 0)
                                {
                                    刷怪时间7 = 刷怪时间_敌人7[波数 - 1];
                                }
                                if (刷怪时间_敌人8.Count > 0)
                                {
                                    刷怪时间8 = 刷怪时间_敌人8[波数 - 1];
                                }
                                if (刷怪时间_敌人9.Count > 0)
                                {
                                    刷怪时间9 = 刷怪时间_敌人9[波数 - 1];
                                }
                                if (刷怪时间_敌人10.Count > 0)
                                {
                                    刷怪时间10 = 刷怪时间_敌人10[波数 - 1];
                                }
                                状态_刷怪状态 = true;
                            }
                        }
                        else
                        {
                            // Spawning continues while any type still has units left. Each
                            // countdown stops decreasing once it reaches 0 or below.
                            if (判断_刷怪状态判断())
                            {
                                if (刷怪时间1 > 0)
                                {
                                    刷怪时间1 -= Time.deltaTime * 游戏速度;
                                }
                                if (刷怪时间2 > 0)
                                {
                                    刷怪时间2 -= Time.deltaTime * 游戏速度;
                                }
                                if (刷怪时间3 > 0)
                                {
                                    刷怪时间3 -= Time.deltaTime * 游戏速度;
                                }
                                if (刷怪时间4 > 0)
                                {
                                    刷怪时间4 -= Time.deltaTime * 游戏速度;
                                }
                                if (刷怪时间5 > 0)
                                {
                                    刷怪时间5 -= Time.deltaTime * 游戏速度;
                                }
                                if (刷怪时间6 > 0)
                                {
                                    刷怪时间6 -= Time.deltaTime * 游戏速度;
                                }
                                if (刷怪时间7 > 0)
                                {
                                    刷怪时间7 -= Time.deltaTime * 游戏速度;
                                }
                                if (刷怪时间8 > 0)
                                {
                                    刷怪时间8 -= Time.deltaTime * 游戏速度;
                                }
                                if (刷怪时间9 > 0)
                                {
                                    刷怪时间9 -= Time.deltaTime * 游戏速度;
                                }
                                if (刷怪时间10 > 0)
                                {
                                    刷怪时间10 -= Time.deltaTime * 游戏速度;
                                }
                                更新_刷怪();
                            }
                            else
                            {
                                // All counts for this wave are used up. Spawning ends and the gap
                                // after this wave is loaded, except after the last wave.
                                状态_刷怪状态 = false;
                                if (波数 < 波数_上限)
                                {
                                    波数_时间 = 波数_每波时间[波数 - 1];
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// True while any enemy type with a prefab still has units left to spawn in the current wave. It
    /// requires 波数 ≥ 1.
    /// </summary>
    bool 判断_刷怪状态判断()
    {
        // An empty count list marks the type as absent. A non-empty count list must reach index 波数
        // - 1.
        if (物体_敌人1 != null && 数量1.Count > 0 && 数量1[波数 - 1] > 0)
        {
            return true;
        }
        if (物体_敌人2 != null && 数量2.Count > 0 && 数量2[波数 - 1] > 0)
        {
            return true;
        }
        if (物体_敌人3 != null && 数量3.Count > 0 && 数量3[波数 - 1] > 0)
        {
            return true;
        }
        if (物体_敌人4 != null && 数量4.Count > 0 && 数量4[波数 - 1] > 0)
        {
            return true;
        }

        if (物体_敌人5 != null && 数量5.Count > 0 && 数量5[波数 - 1] > 0)
        {
            return true;
        }
        if (物体_敌人6 != null && 数量6.Count > 0 && 数量6[波数 - 1] > 0)
        {
            return true;
        }
        if (物体_敌人7 != null && 数量7.Count > 0 && 数量7[波数 - 1] > 0)
        {
            return true;
        }
        if (物体_敌人8 != null && 数量8.Count > 0 && 数量8[波数 - 1] > 0)
        {
            return true;
        }

        if (物体_敌人9 != null && 数量9.Count > 0 && 数量9[波数 - 1] > 0)
        {
            return true;
        }
        if (物体_敌人10 != null && 数量10.Count > 0 && 数量10[波数 - 1] > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Spawns at most one unit per type per call, for each type whose countdown has expired and
    /// whose count is still positive; several types can spawn in the same frame. This reads 数量N[波数
    /// - 1] without a Count check, so every assigned prefab needs a count entry for the current
    /// wave.
    /// </summary>
    void 更新_刷怪()
    {
        if (物体_敌人1 != null && 数量1[波数 - 1] > 0 && 刷怪时间1 <= 0f)
        {
            // The point is removed after use, so points are not reused until the pool empties and
            // refills. Two types that spawn in one frame therefore land on different points,
            // unless a refill happens between them.
            Transform 位置 = 位置_刷怪点[Random.Range(0, 位置_刷怪点.Count)];
            // Random.Range with int arguments excludes the upper bound, so the x offset is 0 or 1.
            // The y position is lowered by 0.52.
            Instantiate(物体_敌人1, 位置.position + new Vector3(Random.Range(0, 2), -0.52f, 0), Quaternion.identity);

            数量1[波数 - 1]--;
            位置_刷怪点.Remove(位置);
            事件_重置刷怪点();
            // Restarts the delay for this type's next unit, or sets it to 0 when the type has no
            // delay list.
            刷怪时间1 = 刷怪时间_敌人1.Count > 0 ? 刷怪时间_敌人1[波数 - 1] : 0;
        }
        if (物体_敌人2 != null && 数量2[波数 - 1] > 0 && 刷怪时间2 <= 0f)
        {
            Transform 位置 = 位置_刷怪点[Random.Range(0, 位置_刷怪点.Count)];
            Instantiate(物体_敌人2, 位置.position + new Vector3(Random.Range(0, 2), -0.52f, 0), Quaternion.identity);

            数量2[波数 - 1]--;
            位置_刷怪点.Remove(位置);
            事件_重置刷怪点();
            刷怪时间2 = 刷怪时间_敌人2.Count > 0 ? 刷怪时间_敌人2[波数 - 1] : 0;
        }
        if (物体_敌人3 != null && 数量3[波数 - 1] > 0 && 刷怪时间3 <= 0f)
        {
            Transform 位置 = 位置_刷怪点[Random.Range(0, 位置_刷怪点.Count)];
            Instantiate(物体_敌人3, 位置.position + new Vector3(Random.Range(0, 2), -0.52f, 0), Quaternion.identity);

            数量3[波数 - 1]--;
            位置_刷怪点.Remove(位置);
            事件_重置刷怪点();
            刷怪时间3 = 刷怪时间_敌人3.Count > 0 ? 刷怪时间_敌人3[波数 - 1] : 0;
        }
        if (物体_敌人4 != null && 数量4[波数 - 1] > 0 && 刷怪时间4 <= 0f)
        {
            Transform 位置 = 位置_刷怪点[Random.Range(0, 位置_刷怪点.Count)];
            Instantiate(物体_敌人4, 位置.position + new Vector3(Random.Range(0, 2), -0.52f, 0), Quaternion.identity);

            数量4[波数 - 1]--;
            位置_刷怪点.Remove(位置);
            事件_重置刷怪点();
            刷怪时间4 = 刷怪时间_敌人4.Count > 0 ? 刷怪时间_敌人4[波数 - 1] : 0;
        }
        if (物体_敌人5 != null && 数量5[波数 - 1] > 0 && 刷怪时间5 <= 0f)
        {
            Transform 位置 = 位置_刷怪点[Random.Range(0, 位置_刷怪点.Count)];
            Instantiate(物体_敌人5, 位置.position + new Vector3(Random.Range(0, 2), -0.52f, 0), Quaternion.identity);

            数量5[波数 - 1]--;
            位置_刷怪点.Remove(位置);
            事件_重置刷怪点();
            刷怪时间5 = 刷怪时间_敌人5.Count > 0 ? 刷怪时间_敌人5[波数 - 1] : 0;
        }
        if (物体_敌人6 != null && 数量6[波数 - 1] > 0 && 刷怪时间6 <= 0f)
        {
            Transform 位置 = 位置_刷怪点[Random.Range(0, 位置_刷怪点.Count)];
            Instantiate(物体_敌人6, 位置.position + new Vector3(Random.Range(0, 2), -0.52f, 0), Quaternion.identity);

            数量6[波数 - 1]--;
            位置_刷怪点.Remove(位置);
            事件_重置刷怪点();
            刷怪时间6 = 刷怪时间_敌人6.Count > 0 ? 刷怪时间_敌人6[波数 - 1] : 0;
        }
        if (物体_敌人7 != null && 数量7[波数 - 1] > 0 && 刷怪时间7 <= 0f)
        {
            Transform 位置 = 位置_刷怪点[Random.Range(0, 位置_刷怪点.Count)];
            Instantiate(物体_敌人7, 位置.position + new Vector3(Random.Range(0, 2), -0.52f, 0), Quaternion.identity);

            数量7[波数 - 1]--;
            位置_刷怪点.Remove(位置);
            事件_重置刷怪点();
            刷怪时间7 = 刷怪时间_敌人7.Count > 0 ? 刷怪时间_敌人7[波数 - 1] : 0;
        }
        if (物体_敌人8 != null && 数量8[波数 - 1] > 0 && 刷怪时间8 <= 0f)
        {
            Transform 位置 = 位置_刷怪点[Random.Range(0, 位置_刷怪点.Count)];
            Instantiate(物体_敌人8, 位置.position + new Vector3(Random.Range(0, 2), -0.52f, 0), Quaternion.identity);

            数量8[波数 - 1]--;
            位置_刷怪点.Remove(位置);
            事件_重置刷怪点();
            刷怪时间8 = 刷怪时间_敌人8.Count > 0 ? 刷怪时间_敌人8[波数 - 1] : 0;
        }
        if (物体_敌人9 != null && 数量9[波数 - 1] > 0 && 刷怪时间9 <= 0f)
        {
            Transform 位置 = 位置_刷怪点[Random.Range(0, 位置_刷怪点.Count)];
            Instantiate(物体_敌人9, 位置.position + new Vector3(Random.Range(0, 2), -0.52f, 0), Quaternion.identity);

            数量9[波数 - 1]--;
            位置_刷怪点.Remove(位置);
            事件_重置刷怪点();
            刷怪时间9 = 刷怪时间_敌人9.Count > 0 ? 刷怪时间_敌人9[波数 - 1] : 0;
        }
        if (物体_敌人10 != null && 数量10[波数 - 1] > 0 && 刷怪时间10 <= 0f)
        {
            Transform 位置 = 位置_刷怪点[Random.Range(0, 位置_刷怪点.Count)];
            Instantiate(物体_敌人10, 位置.position + new Vector3(Random.Range(0, 2), -0.52f, 0), Quaternion.identity);

            数量10[波数 - 1]--;
            位置_刷怪点.Remove(位置);
            事件_重置刷怪点();
            刷怪时间10 = 刷怪时间_敌人10.Count > 0 ? 刷怪时间_敌人10[波数 - 1] : 0;
        }
    }



    /// <summary>
    /// Refills only when the pool is empty. Calling it after every removal keeps the pool non-empty
    /// as long as the config list has entries.
    /// </summary>
    void 事件_重置刷怪点()
    {
        if (位置_刷怪点.Count <= 0)
        {
            位置_刷怪点.AddRange(位置_刷怪点配置);
        }
    }
    /// <summary>
    /// Builds text prompts keyed by 类型. The start sequence runs 开始战斗 → 准备 → 安放 → 植物: each branch
    /// spawns a text object and stores the following key in its 类型. The 植物 branch spawns nothing
    /// and starts the battle instead, and keys matching no branch, such as 无, do nothing.
    /// </summary>
    public void 事件_提示文字事件(string 类型)
    {
        if (类型 == "开始战斗")
        {
            输出.输出_音效((AudioClip)Resources.Load("音效_UI_准备安放植物"));
            var Obj = Instantiate((GameObject)Resources.Load("Obj_开始提示文字"), Vector3.zero + new Vector3(-2f, 2.5f, 0f), Quaternion.identity);
            var Data = Obj.GetComponent<Data_开始提示文字>();
            Data.类型 = "准备";
            Data.文字 = "准备~";
            Data.文字_En = "Ready~";
            Data.初始大小 = 5f;
            Data.结束大小 = 1.25f;
            Data.持续时间 = 0.3f;
        }
        else if (类型 == "准备")
        {
            var Obj = Instantiate((GameObject)Resources.Load("Obj_开始提示文字"), Vector3.zero + new Vector3(-2f, 2.5f, 0f), Quaternion.identity);
            var Data = Obj.GetComponent<Data_开始提示文字>();
            Data.类型 = "安放";
            Data.文字 = "安放~";
            Data.文字_En = "Set~";
            Data.初始大小 = 5f;
            Data.结束大小 = 1.25f;
            Data.持续时间 = 0.3f;
        }
        else if (类型 == "安放")
        {
            var Obj = Instantiate((GameObject)Resources.Load("Obj_开始提示文字"), Vector3.zero + new Vector3(-2f, 2.5f, 0f), Quaternion.identity);
            var Data = Obj.GetComponent<Data_开始提示文字>();
            Data.类型 = "植物";
            Data.文字 = "植物！";
            Data.文字_En = "PLANT! ";
            Data.初始大小 = 5f;
            Data.结束大小 = 1.25f;
            Data.持续时间 = 1f;
        }
        else if (类型 == "植物")
        {
            Manager_UI管理器 Manager_UI管理器 = Manager_UI管理器.GetManager;
            Manager_UI管理器.状态_开始战斗 = true;
            // Sets the game speed to 1, which scales both the wave countdown and the spawn delays
            // in Update.
            Manager_游戏管理器.GetManager.游戏属性_游戏速度 = 1f;
            // Moves every carried card to the battle frame, so each child must carry a Data_UI_卡牌
            // component. The two card names in the switch also turn on matching passive skills.
            for (int i = 0; i < Manager_UI管理器.UI_携带卡牌框.childCount; i++)
            {
                Data_UI_卡牌 Data = Manager_UI管理器.UI_携带卡牌框.GetChild(i).GetComponent<Data_UI_卡牌>();
                Data.属性_携带卡牌框 = false;
                Data.属性_战斗卡牌框 = true;
                switch (Data.属性_单位名字)
                {
                    case "绿化带":
                        Manager_UI管理器.被动技能_绿化带 = true;
                        break;
                    case "晋升":
                        Manager_UI管理器.被动技能_晋升 = true;
                        break;
                }
            }
        }
        else if (类型 == "一大波僵尸")
        {
            输出.输出_音效((AudioClip)Resources.Load("音效_UI_一大波警告"));
            var Obj = Instantiate((GameObject)Resources.Load("Obj_开始提示文字"), Vector3.zero + new Vector3(-2f, 2.5f, 0f), Quaternion.identity);
            var Data = Obj.GetComponent<Data_开始提示文字>();
            // This follow-up key selects the branch below, which may add the final-wave text.
            Data.类型 = "一大波僵尸结束";
            Data.文字 = "一大波僵尸正在接近！";
            Data.文字_En = "A HUGE WAVE OF ZOMBIES IS APPROACHING!";
            Data.初始大小 = 5f;
            Data.结束大小 = 0.75f;
            Data.持续时间 = 3f;
        }
        else if (类型 == "一大波僵尸结束")
        {
            输出.输出_音效((AudioClip)Resources.Load("音效_UI_僵尸波一大波"));
            // Reads the final-wave flag for the current wave, so it needs 波数 ≥ 1 and a list at
            // least that long.
            if (时间点_最后一波[波数 - 1])
            {
                var Obj = Instantiate((GameObject)Resources.Load("Obj_开始提示文字"), Vector3.zero + new Vector3(-2f, 2.5f, 0f), Quaternion.identity);
                var Data = Obj.GetComponent<Data_开始提示文字>();
                Data.类型 = "无";
                Data.文字 = "最后一波！";
                Data.文字_En = "FINAL WAVE!";
                Data.初始大小 = 5f;
                Data.结束大小 = 0.9f;
                Data.持续时间 = 3f;
            }
        }
    }

    /// <summary>
    /// True when more than 波数/10 units are active in faction 2 and able to attack. With integer
    /// division, that is more than 0 for waves 1–9 and more than 1 for waves 10–19.
    /// </summary>
    bool 判断_敌人存活判断()
    {
        int 存活数 = 0;
        int 存活上限 = 波数 / 10;
        List<Data_单位主属性> 总单位集 = Manager_游戏管理器.GetManager.Obj总单位集;
        for (int i = 0; i < 总单位集.Count; i++)
        {
            if (总单位集[i] != null && 总单位集[i].判断_阵营 == 2 && !总单位集[i].状态_无法攻击)
            {
                存活数++;
                // Returns as soon as the count passes the threshold, without scanning the
                // remaining units.
                if (存活数 > 存活上限)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// True when any non-null faction-2 unit exists, whatever its attack state. 判断_敌人存活判断 differs:
    /// it skips units that cannot attack and uses a threshold that grows with the wave.
    /// </summary>
    bool 判断_敌人存活判断_胜利()
    {

        List<Data_单位主属性> 总单位集 = Manager_游戏管理器.GetManager.Obj总单位集;
        for (int i = 0; i < 总单位集.Count; i++)
        {
            if (总单位集[i] != null)
            {
                if (总单位集[i].判断_阵营 == 2)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
