// The assets a Unity build of the game would hold, as blank placeholders built in code: the
// Resources (hero prefabs, the exit arrow, sprites, sound clips) and the pools' prefabs.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Scenes.Register calls Register before any scene; the pools built in BuildFirst and Arena read
/// LevelPrefabs, CountTip and ImgJinBi from here.
/// </summary>
static class Assets
{
    /// <summary>Layer of the hero's hit box "P", which the project's collision matrix keeps off layer 0.</summary>
    public const int HitLayer = 11, EnemyLayer = 12;
    /// <summary>
    /// Order: enemy1-4 at 0-3, PaoDan at 4, EnemyPaoDan at 5, the six XR_DelayDesCol objects at
    /// 6-11 and MaxNuQiTX at 12.
    /// </summary>
    public static readonly List<Transform> LevelPrefabs = new List<Transform>();
    public static Transform CountTip, ImgJinBi;
    static bool registered;

    public static void Register()
    {
        // Without this flag a second call would append the thirteen prefabs to LevelPrefabs again.
        if (registered) return;
        registered = true;
        Physics.IgnoreLayerCollision(HitLayer, 0);
        Engine.Build(() =>
        {
            // 3 weapons by 8 skins make 24 heroes; w = 2, s = 5 registers
            // Prefabs/Player/Player_2_5.
            for (int w = 1; w <= 3; w++)
                for (int s = 1; s <= 8; s++)
                    Resources.Register("Prefabs/Player/Player_" + w + "_" + s, Player(w, s));
            Resources.Register("Prefabs/Game/Arrow_Point_Anim", Obj("Arrow_Point_Anim"));
            for (int i = 1; i <= 3; i++)
            {
                Resources.Register("UI/img_" + i, new Sprite());
                Resources.Register("UI/name_" + i, new Sprite());
            }
            Resources.Register("Sounds/Music", new AudioClip());
            // Ids 0 to 21, matching the "Sounds/" + id path that AudioManager.PlaySound loads.
            for (int i = 0; i <= 21; i++) Resources.Register("Sounds/" + i, new AudioClip());

            for (int k = 1; k <= 4; k++) LevelPrefabs.Add(Enemy(k).transform);
            // LevelPrefabs[^1] is the shell just added. The hero's shell stays on layer 0, and the
            // enemy's shell goes on EnemyLayer.
            LevelPrefabs.Add(Shell("PaoDan", 0).transform);
            Add<XR_PaoDanCol>(LevelPrefabs[^1].gameObject);
            LevelPrefabs.Add(Shell("EnemyPaoDan", EnemyLayer).transform);
            Add<XR_EnemyPaoDanCol>(LevelPrefabs[^1].gameObject);
            foreach (var name in new[] { "Fire", "Boom", "BangBoomLittle", "BangBoomBig", "JB_TX", "ju" })
                LevelPrefabs.Add(Add<XR_DelayDesCol>(Obj(name)).transform);
            LevelPrefabs.Add(Obj("MaxNuQiTX").transform);
            foreach (var prefab in LevelPrefabs) Asset(prefab);

            var tip = Ui("countTip", null);
            Img("bg", tip.transform);
            Txt("count", tip.transform);
            Add<XR_CountTipCol>(tip);
            CountTip = Asset(tip.transform);
            ImgJinBi = Asset(Img("imgJinBi", null).transform);
        });
    }

    static GameObject Player(int weapon, int skin)
    {
        var p = (Obj("Player_" + weapon + "_" + skin, tag: "Player"));
        Body(p, 10);
        // A mass-10 body and a solid 1×2×1 box raised by 1, so the box spans y 0 to 2 from the
        // object's origin.
        Box(p, 1, 2, 1, cy: 1);
        Add<Animator>(p);
        var weaponModel = Obj("Weapon", p.transform, 0, 1, 0.5f);
        // Only weapon 3 gets a Gun/Tong chain with its own Animator.
        if (weapon == 3) Add<Animator>(Obj("Tong", Obj("Gun", weaponModel.transform).transform));
        var fire = Obj("FirePos", p.transform, 0, 1, 1);
        Obj("Muzzle0", fire.transform, 0, 0, 0.5f);
        // The side muzzles sit 0.6 out and turn 15 degrees away from the centre, so the hero has
        // three firing directions.
        Obj("Muzzle1", fire.transform, -0.6f, 0, 0.4f).transform.localRotation = Quaternion.Euler(0, -15, 0);
        Obj("Muzzle2", fire.transform, 0.6f, 0, 0.4f).transform.localRotation = Quaternion.Euler(0, 15, 0);
        // P is a trigger wider than the body box and sits on HitLayer.
        Box(Obj("P", p.transform, tag: "P", layer: HitLayer), 1.6f, 2, 1.6f, true, 1);
        var rage = Obj("NuQiPao", p.transform, 0, 2.5f, 0);
        var max = Obj("MaxTX", p.transform, 0, 1.5f, 0);
        Add<XR_NewPlayerCol>(p, c => { c.FirePos = fire.transform; c.NuQiPao = rage; c.MaxTX = max; });
        return p;
    }

    static GameObject Enemy(int kind)
    {
        var e = (Obj("enemy" + kind, tag: "Enemy", layer: EnemyLayer));
        Body(e, 10);
        Box(e, 1, 2, 1, cy: 1);
        Add<Animator>(e);
        Add<NavMeshAgent>(e);
        // kind runs from 1 to 4 and EnemyKind from 0, hence kind - 1.
        Add<EnemyCol>(e, c => c.enemyKind = (EnemyKind)(kind - 1));
        return e;
    }

    static GameObject Shell(string name, int layer)
    {
        var s = Obj(name, layer: layer);
        Body(s, 1, false);
        Box(s, 0.5f, 0.5f, 0.5f, true);
        return s;
    }
}
