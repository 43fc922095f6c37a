using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Fresh stand-in scenes holding what a level scene has.</summary>
static class Scene
{
    /// <summary>Only the game manager, the battle not started (game speed 0).</summary>
    public static Manager_游戏管理器 New()
    {
        Engine.Reset();
        Random.InitState(7);
        return new GameObject("Manager_游戏管理器").AddComponent<Manager_游戏管理器>();
    }

    /// <summary>The managers and the main camera, the battle running at game speed 1.</summary>
    public static Manager_游戏管理器 Battle()
    {
        Manager_游戏管理器 gm = New();
        gm.游戏属性_游戏速度 = 1;
        new GameObject("Manager_UI管理器").AddComponent<Manager_UI管理器>();
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<Manager_镜头管理器>();
        return gm;
    }

    /// <summary>The y of lawn row n, as the level lays the rows out.</summary>
    public static float Row(int n) => Level.行Y(n);

    /// <summary>Steps frames until done() holds or the game seconds run out; true when it held.</summary>
    public static bool Until(Func<bool> done, float seconds = 10)
    {
        for (int i = 0; i < seconds / Engine.FrameTime && !done(); i++) Engine.Step();
        return done();
    }

    /// <summary>A live copy of a template at a point (row 1 is y = 2, each row 1.5 lower).</summary>
    public static T Place<T>(T template, float x, float y) where T : Component =>
        Object.Instantiate(template.gameObject, new Vector3(x, y, 0), Quaternion.identity).GetComponent<T>();

    public static GameObject Box(string name, Vector3 at, bool trigger)
    {
        var go = new GameObject(name);
        go.transform.position = at;
        go.AddComponent<BoxCollider2D>().isTrigger = trigger;
        return go;
    }
}
