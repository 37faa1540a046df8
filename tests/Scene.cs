using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The scene helper of every test: a fresh world, objects built as a scene is, and frames.</summary>
public abstract class Scene
{
    protected Scene() => Engine.Reset();

    protected static GameObject Obj(string name, Transform parent = null, bool active = true, params Type[] components) =>
        Scenes.Obj(name, parent, active, components);

    protected static T Add<T>(string name, Transform parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

    /// <summary>An object with a box collider at a world position.</summary>
    protected static GameObject Box(string name, Vector3 position, string tag = "Untagged", Transform parent = null)
    {
        var g = Obj(name, parent, true, typeof(BoxCollider));
        g.transform.position = position;
        g.tag = tag;
        return g;
    }

    /// <summary>The main camera at a position, looking along +z; the centre of its screen is Centre.</summary>
    protected static Camera MainCamera(Vector3 position, Transform parent = null)
    {
        var cam = Obj("Main Camera", parent, true, typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = position;
        return cam.GetComponent<Camera>();
    }

    protected static readonly Vector2 Centre = new Vector2(540, 960);

    protected static GameManager Session() => Scenes.Session();
    protected static bool Completed(GameManager gm) => gm.pnLevelComplete.activeSelf;
    protected static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }
    protected static void Run(float seconds) => Engine.Run(seconds);
}
