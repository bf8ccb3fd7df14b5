// The host's helpers for building placeholder scenes and prefabs in code (scene files are not
// written here): blank objects with the components and references that the scripts reach.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each helper returns what it made, so calls can nest, as in Img("bg", t).transform.
/// </summary>
static class Build
{
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = null, bool active = true, int layer = 0)
    {
        var g = new GameObject(name);
        // Passing false for worldPositionStays keeps x, y and z local to the parent.
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, z);
        if (tag != null) g.tag = tag;
        g.layer = layer;
        // Activation comes last, so an inactive object is still fully named, tagged and layered.
        g.SetActive(active);
        return g;
    }

    public static T Add<T>(GameObject g, Action<T> setup = null) where T : Component
    {
        T c = g.AddComponent<T>();
        // setup runs straight after AddComponent, before the caller gets the component.
        setup?.Invoke(c);
        return c;
    }

    /// <summary>
    /// Only the y centre is offset. The trap buttons' sy = 0.5 with cy = 0.25 gives a box spanning
    /// y 0 to 0.5.
    /// </summary>
    public static BoxCollider Box(GameObject g, float sx, float sy, float sz, bool trigger = false, float cy = 0) =>
        Add<BoxCollider>(g, b => { b.size = new Vector3(sx, sy, sz); b.center = new Vector3(0, cy, 0); b.isTrigger = trigger; });

    public static Rigidbody Body(GameObject g, float mass, bool gravity = true) =>
        Add<Rigidbody>(g, r => { r.mass = mass; r.useGravity = gravity; });

    public static GameObject Ui(string name, Transform parent, bool active = true, float x = 0, float y = 0)
    {
        var g = new GameObject(name, typeof(RectTransform));
        // A null parent leaves the object at the root.
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// The text defaults to empty, and Commands.Show lists only texts that are not empty.
    /// </summary>
    public static Text Txt(string name, Transform parent, string text = "") => Add<Text>(Ui(name, parent), t => t.text = text);
    public static Image Img(string name, Transform parent, bool active = true) => Add<Image>(Ui(name, parent, active));
    public static Button Btn(string name, Transform parent, bool active = true) => Add<Button>(Ui(name, parent, active));

    /// <summary>A level strip slot: 0 upcoming, 1 passed, 2 current, 3 the number.</summary>
    public static Transform[] LvTips(Transform parent)
    {
        // Three slots, lvTip0 to lvTip2, each with its children made in the index order given
        // above.
        var tips = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            var tip = Ui("lvTip" + i, parent);
            Ui("upcoming", tip.transform); Ui("passed", tip.transform); Ui("current", tip.transform);
            Txt("num", tip.transform);
            tips[i] = tip.transform;
        }
        return tips;
    }

    public static void Children(Transform parent, params string[] names)
    {
        // These are bare RectTransform objects with no other components.
        foreach (var n in names) Ui(n, parent);
    }

    /// <summary>
    /// Forwards to Engine.MakeAsset and keeps the argument's type.
    /// </summary>
    public static T Asset<T>(T o) where T : UnityEngine.Object => Engine.MakeAsset(o);
}
