using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds the level, presses its start button and runs the frame loop for the game
/// seconds given on the command line (default 60), printing each second the wave and every row's
/// units (class, x, health) and mowers.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        int seconds = args.Length > 0 && int.TryParse(args[0], out int s) && s > 0 ? s : 60;
        Level level = Level.Build();
        level.开始();
        for (int t = 1; t <= seconds; t++)
        {
            Engine.Run(1);
            var 刷怪器 = level.刷怪器;
            string 战斗 = !level.UI.状态_开始战斗 ? "get ready"
                : 刷怪器.状态_刷怪状态 ? "zombies coming"
                : 刷怪器.波数 < 刷怪器.波数_上限 ? $"next wave in {刷怪器.波数_时间:0.0}s" : "final wave";
            Console.WriteLine($"{t,3}s  wave {刷怪器.波数}/{刷怪器.波数_上限}  {战斗}");
            for (int 行 = 1; 行 <= level.游戏.行数; 行++)
            {
                var 单位 = level.行单位(行).Select(u =>
                    $"{u.gameObject.name.Replace("(Clone)", "")} x={u.transform.position.x:0.0} hp={u.抗性_生命值:0}");
                var 割草机 = level.割草机[行 - 1];
                if (割草机 != null)
                    单位 = 单位.Prepend($"AI_割草机 x={割草机.transform.position.x:0.0}{(割草机.状态_启动 ? " running" : "")}");
                Console.WriteLine($"      row {行}: {(单位.Any() ? string.Join(" | ", 单位) : "-")}");
            }
        }
        return 0;
    }
}
