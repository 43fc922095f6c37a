using System;
using System.Collections.Generic;
using DragonBones;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Builds the prefab templates that a Unity project keeps as assets: a unit is a root with its
/// Data_单位主属性, a box collider and its AI, and a child holding the skeleton; a bullet is a root with
/// its Data_子弹主属性, a trigger box and its script. Whatever a template's scripts leave empty is filled
/// the plainest way (blank sprites and sounds, empty effect objects), as placeholder art.
/// Templates take no part in the frame loop; Instantiate makes the live copies.
/// </summary>
public static class Prefabs
{
    public static readonly AudioClip 空音效 = new AudioClip { name = "空音效" };
    static GameObject 空物体;

    /// <summary>An empty effect template, for prefab fields whose object only has to appear.</summary>
    public static GameObject 空效果
    {
        get
        {
            if (空物体 == null) using (Engine.Prefab()) 空物体 = new GameObject("空效果");
            return 空物体;
        }
    }

    /// <summary>A limb that flies off a zombie: Data_断肢主属性 with its sprite as the 图像 child.</summary>
    public static GameObject 断肢()
    {
        using (Engine.Prefab())
        {
            var root = new GameObject("断肢");
            var 断肢 = root.AddComponent<Data_断肢主属性>();
            断肢.尺寸 = 1;
            断肢.图像 = new GameObject("图像").transform;
            断肢.图像.SetParent(root.transform);
            断肢.图像.gameObject.AddComponent<SpriteRenderer>();
            return root;
        }
    }

    /// <summary>An ash or electrocuted corpse: Data_灰烬动画主属性 playing "death" of its placeholder skeleton.</summary>
    public static GameObject 灰烬()
    {
        using (Engine.Prefab())
        {
            var root = new GameObject("灰烬");
            var 灰烬 = root.AddComponent<Data_灰烬动画主属性>();
            灰烬.属性_初始动画 = "death";
            var 图像 = new GameObject("图像");
            图像.transform.SetParent(root.transform);
            图像.AddComponent<MeshRenderer>();
            灰烬.Data_Ske = 图像.AddComponent<SkeletonAnimation>();
            灰烬.Data_Ske.skeletonDataAsset = "Data_灰烬动画主属性";
            return root;
        }
    }

    /// <summary>
    /// A unit template of camp 阵营 whose skeleton plays Art/Spine/&lt;skeleton&gt;.json (or, for
    /// DragonBones units, Art/DragonBones/&lt;skeleton&gt;.json).
    /// </summary>
    public static T Unit<T>(string skeleton, int 阵营, bool dragonBones = false) where T : MonoBehaviour
    {
        using (Engine.Prefab())
        {
            var root = new GameObject(typeof(T).Name);
            var unit = root.AddComponent<Data_单位主属性>();
            unit.判断_阵营 = 阵营;
            unit.属性_名字 = typeof(T).Name.Replace("AI_", "");
            root.AddComponent<BoxCollider2D>();
            root.AddComponent<SortingGroup>();
            var 图像 = new GameObject("图像");
            图像.transform.SetParent(root.transform);
            图像.AddComponent<SortingGroup>();
            图像.AddComponent<MeshRenderer>();
            if (dragonBones) 图像.AddComponent<UnityArmatureComponent>().dragonBonesJSON = skeleton;
            else 图像.AddComponent<SkeletonAnimation>().skeletonDataAsset = skeleton;
            unit.Data_Ske = 图像.GetComponent<SkeletonAnimation>();
            unit.Data_Arm = 图像.GetComponent<UnityArmatureComponent>();
            T ai = root.AddComponent<T>();
            Fill(ai);
            return ai;
        }
    }

    /// <summary>A bullet template: Data_子弹主属性 with a trigger box, a skeleton child and its script.</summary>
    public static T Bullet<T>(string skeleton, bool dragonBones = false) where T : MonoBehaviour
    {
        using (Engine.Prefab())
        {
            var root = new GameObject(typeof(T).Name);
            var data = root.AddComponent<Data_子弹主属性>();
            var box = root.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(0.3f, 0.3f);
            data.Data_Col = box;
            var 图像 = new GameObject("图像");
            图像.transform.SetParent(root.transform);
            图像.AddComponent<SortingGroup>();
            图像.AddComponent<MeshRenderer>();
            if (dragonBones) data.Data_Arm = 图像.AddComponent<UnityArmatureComponent>();
            else data.Data_Ske = 图像.AddComponent<SkeletonAnimation>();
            if (dragonBones) data.Data_Arm.dragonBonesJSON = skeleton;
            else data.Data_Ske.skeletonDataAsset = skeleton;
            T script = root.AddComponent<T>();
            Fill(script);
            return script;
        }
    }

    /// <summary>
    /// Fills the empty public fields of a template's script by their type: its own data component,
    /// skeleton and collider, a blank sound, sprite or sprite renderer, a child transform, limbs and
    /// corpses for the 物体_断肢… and ash or electrocution fields, and the empty effect for other prefab
    /// fields. Fields that are already set are kept.
    /// </summary>
    public static void Fill(MonoBehaviour script)
    {
        GameObject root = script.gameObject;
        using var 模板 = Engine.Prefab();
        foreach (var f in script.GetType().GetFields())
        {
            object value = f.GetValue(script);
            Type t = f.FieldType;
            if (t == typeof(List<AudioClip>))
            {
                var list = (List<AudioClip>)value;
                if (list.Count == 0) list.Add(空音效);
                continue;
            }
            if (value is UnityEngine.Object o && o != null) continue;
            if (t == typeof(Data_单位主属性)) f.SetValue(script, root.GetComponent<Data_单位主属性>());
            else if (t == typeof(Data_子弹主属性)) f.SetValue(script, root.GetComponent<Data_子弹主属性>());
            else if (t == typeof(SkeletonAnimation)) f.SetValue(script, root.GetComponentInChildren<SkeletonAnimation>());
            else if (t == typeof(UnityArmatureComponent)) f.SetValue(script, root.GetComponentInChildren<UnityArmatureComponent>());
            else if (t == typeof(Collider2D) || t == typeof(BoxCollider2D)) f.SetValue(script, root.GetComponent<BoxCollider2D>());
            else if (t == typeof(AudioClip)) f.SetValue(script, 空音效);
            else if (t == typeof(Sprite)) f.SetValue(script, new Sprite { name = f.Name });
            else if (t == typeof(SpriteRenderer)) f.SetValue(script, Child(root, f.Name).AddComponent<SpriteRenderer>());
            else if (t == typeof(Transform)) f.SetValue(script, Child(root, f.Name).transform);
            else if (t == typeof(GameObject) && f.Name.StartsWith("物体_断肢")) f.SetValue(script, 断肢());
            else if (t == typeof(GameObject) && (f.Name.Contains("灰烬") || f.Name.Contains("电击死亡"))) f.SetValue(script, 灰烬());
            else if (t == typeof(GameObject)) f.SetValue(script, 空效果);
        }
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }
}
