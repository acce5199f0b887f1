/*
 * Parses a map of 1 or 2 and a level from 1 up, stores them in MyDefine and builds the scene. It
 * then steps frames of 1/30 s until the game quits, the level is won or lost, or 200 game seconds
 * pass. Finally it prints the outcome and the time, score, life and enemy count. It returns 2 on
 * bad arguments and 0 otherwise.
 */
using System;
using UnityEngine;

/// <summary>
/// The start: does the host's part for one battle level. Usage: play MAP LEVEL (MAP 1 or 2, LEVEL 1 up).
/// </summary>
public class Program
{
    public static int Main(string[] args)
    {
        int map = 0;
        int level = 0;
        if (args.Length != 2 || !int.TryParse(args[0], out map) || !int.TryParse(args[1], out level) || map < 1 || map > 2 || level < 1)
        {
            Console.WriteLine("usage: dotnet run --project play -- MAP LEVEL   (MAP 1 or 2, LEVEL 1 up)");
            return 2;
        }
        MyDefine.mapID = map;
        MyDefine.nowLevel = level;
        Level theLevel = BattleScene.Build();
        // Each Run call advances exactly one frame, so the exit checks happen between frames.
        while (!Engine.hasQuit && !theLevel.isLevelUp && !MyDefine.isStoped && Time.time < 200)
        {
            Engine.Run(1 / 30f, 1 / 30f);
        }

        // Quit is checked first, so a level that quits reports that, whatever the other flags say.
        if (Engine.hasQuit)
        {
            Console.WriteLine("The level quit at once: the check in Level.Start refused MyDefine's strings.");
        }
        else if (theLevel.isLevelUp)
        {
            Console.WriteLine("The level was won.");
        }
        else if (MyDefine.isStoped)
        {
            Console.WriteLine("The level was lost.");
        }
        else
        {
            Console.WriteLine("200 game seconds passed.");
        }
        Console.WriteLine("time: " + theLevel.theTimeLabel.text + ", score: " + GameObject.Find("Score").GetComponent<UILabel>().text + ", life: " + theLevel.lifeLeft + ", enemies: " + theLevel.enemyNumTotalNow);
        return 0;
    }
}
