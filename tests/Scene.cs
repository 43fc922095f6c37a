using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh stand-in scene holding what every level scene has: the game manager.</summary>
static class Scene
{
    public static Manager_游戏管理器 New()
    {
        Engine.Reset();
        Random.InitState(7);
        return new GameObject("Manager_游戏管理器").AddComponent<Manager_游戏管理器>();
    }

    public static GameObject Box(string name, Vector3 at, bool trigger)
    {
        var go = new GameObject(name);
        go.transform.position = at;
        go.AddComponent<BoxCollider2D>().isTrigger = trigger;
        return go;
    }
}
