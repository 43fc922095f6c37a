using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide values every unit reads (speed, daylight, scan timing) and the unit registry: all
/// units, and the units of each lawn row. Row 1 is the top row; row 0 holds units outside the rows.
/// </summary>
public class Manager_游戏管理器 : MonoBehaviour
{
    [Header("初始化单例")]
    public static Manager_游戏管理器 GetManager;

    [Header("游戏属性")]
    // 0 until the "植物" banner of Data_刷怪器 starts the battle at 1.
    public float 游戏属性_游戏速度 = 0f;
    public bool 游戏属性_白天 = true;
    // The daytime value; Data_昼夜控制主属性 raises it as night falls.
    public float 游戏属性_光照系数 = 0.1f;

    [Header("检测单位")]
    public float 检测单位_时间点 = 0f;
    public float 检测单位_时间间隔 = 0.1f;
    public float 检测单位_时间上限 = 0.1f;

    [Header("草坪行")]
    public int 行数 = 5;
    // Row 1's line is at 首行Y坐标, each next row 行高 lower; Data_单位主属性 takes the nearest line.
    public float 首行Y坐标 = 2f;
    public float 行高 = 1.5f;

    [Header("单位集")]
    public List<Data_单位主属性> Obj总单位集 = new List<Data_单位主属性>();
    private List<List<Data_单位主属性>> 行单位集 = new List<List<Data_单位主属性>>();

    void Awake()
    {
        GetManager = this;
        for (int i = 0; i <= 行数; i++)
        {
            行单位集.Add(new List<Data_单位主属性>());
        }
    }

    /// <summary>
    /// The units of row 行, with row 0 for units outside the rows; null for a row the lawn does not have.
    /// </summary>
    public List<Data_单位主属性> 单位集_获取(int 行)
    {
        if (行 < 0 || 行 >= 行单位集.Count)
        {
            return null;
        }
        return 行单位集[行];
    }
}
