/// <summary>
/// What a unit counts as when others pick targets.
/// </summary>
public enum 单位_碰撞类型
{
    地面 = 0,
    低空,
    低矮,
    飞行,
    无,
    伏地,

    // Each of these stands in its scan exactly where the other scans test 地面 (the comments by 平地
    // say "ground", by 正常 "normal"), so they are 地面 itself; only 伏地 ("prone") is named beside
    // ground as a kind of its own (BAI_保龄球僵尸子弹). No switch holds two of them.
    正常 = 地面,
    平地 = 地面,
    任意 = 地面,
    全域 = 地面,
    地上 = 地面,
    基本 = 地面,
    陆地 = 地面,
    近战 = 地面,
    远程 = 地面,
}
