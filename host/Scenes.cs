// The scenes a Unity build of the game would hold, as blank placeholders built in code: the first
// scene (the loader, the UI canvas with every panel, the audio manager and the UI pools), the level
// scenes LV_1..LV_10 and LV1..LV30, and the EasyTouch demo scene. The editor wiring of buttons that
// the scripts do not set themselves is done here, as a scene holds it.
using System.Linq;
using HedgehogTeam.EasyTouch;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Register maps each scene name to a builder, and each builder makes its whole scene in code.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Program loads First when it is given no scene name.
    /// </summary>
    public const string First = "Loading", Demo = "EasyTouchDemo";

    public static void Register()
    {
        // Assets comes first because BuildFirst's pools and Arena's ObjPool read its prefabs.
        Assets.Register();
        Engine.RegisterScene(First, BuildFirst);
        // lv copies n for each lambda. C# shares one for-loop variable, so capturing n would give
        // every LV_ scene the final value 11 and every LV scene 31.
        for (int n = 1; n <= 10; n++) { int lv = n; Engine.RegisterScene("LV_" + n, () => BuildSmallLevel(lv)); }
        for (int n = 1; n <= 30; n++) { int lv = n; Engine.RegisterScene("LV" + n, () => BuildLevel(lv)); }
        Engine.RegisterScene(Demo, BuildDemo);
    }

    static void BuildFirst()
    {
        // AudioManager and Canvas are the only objects in any scene given DontDes.
        var audio = Obj("AudioManager");
        Add<AudioManager>(audio);
        Add<DontDes>(audio);

        var canvas = Obj("Canvas");
        // Every panel below is a child of Canvas, which is where Commands.Show looks for panels.
        Add<DontDes>(canvas);
        var c = canvas.transform;
        // There are two UI pools: UIPool holds the count tip and Pool holds the imgJinBi image.
        Add<SpawnPool>(Obj("UIPool", c), p => { p.poolName = "UIPool"; p.prefabs.Add(Assets.CountTip); });
        Add<SpawnPool>(Obj("Pool", c), p => { p.poolName = "Pool"; p.prefabs.Add(Assets.ImgJinBi); });

        var red = Ui("RedPacketPanel", c);
        Add<RedPacketPanelCol>(red, p =>
        {
            p.btnOpen = Btn("btnOpen", red.transform);
            p.btnClose = Btn("btnClose", red.transform);
            p.RedPacketTypes = Ui("RedPacketTypes", red.transform).transform;
            Children(p.RedPacketTypes, "newPeople", "level", "fail");
        });
        var opened = Ui("OpendRedPacketPanel", c);
        Add<OpendRedPacketPanelCol>(opened, p =>
        {
            p.RedPacketTypes = Ui("RedPacketTypes", opened.transform).transform;
            Children(p.RedPacketTypes, "newPeople", "level", "fail");
            p.txtMoney = Txt("txtMoney", opened.transform);
            p.btnClose = Btn("btnClose", opened.transform);
        });
        // TXJLPanel starts hidden. Its closeBtn hides it, and TiXianPanel's btnTXJL shows it.
        var record = Ui("TXJLPanel", c, false);
        Btn("closeBtn", record.transform).onClick.AddListener(() => record.SetActive(false));
        var withdraw = Ui("TiXianPanel", c);
        var tiXian = Add<TiXianPanelCol>(withdraw, p =>
        {
            p.btnTXJL = Btn("btnTXJL", withdraw.transform);
            p.btnTX = Btn("btnTX", withdraw.transform);
            p.TXJLPanel = record;
            p.imgChoose = Img("imgChoose", withdraw.transform);
            p.TXJEBtns = Ui("TXJEBtns", withdraw.transform).transform;
            p.txtHBMoney = Txt("txtHBMoney", withdraw.transform);
            p.txtCanTXMoney = Txt("txtCanTXMoney", withdraw.transform);
            p.btnTXJL.onClick.AddListener(() => record.SetActive(true));
            Btn("closeBtn", withdraw.transform).onClick.AddListener(() => withdraw.SetActive(false));
        });
        // Four buttons, amount0 to amount3, call ChooseTXMoneyBtnClick with 0 to 3; index is
        // copied for the same reason as lv above.
        for (int i = 0; i < 4; i++)
        {
            int index = i;
            var amount = Btn("amount" + i, tiXian.TXJEBtns);
            Txt("txtMoney", amount.transform);
            amount.onClick.AddListener(() => tiXian.ChooseTXMoneyBtnClick(index));
        }

        // Of these seven panels, only MainPanel starts active.
        var main = Ui("MainPanel", c);
        var game = Ui("GamePanel", c, false);
        var pause = Ui("PausePanel", c, false);
        var pass = Ui("PassPanel", c, false);
        var revive = Ui("RevivePanel", c, false);
        var skin = Ui("SkinPanel", c, false);
        var weapon = Ui("WeaponPanel", c, false);

        // XR_MainPanel is handed the six other panels here rather than finding them in the
        // hierarchy.
        var mainPanel = Add<XR_MainPanel>(main, p =>
        {
            var t = main.transform;
            p.coinCountTxt = Txt("coinCountTxt", t);
            p.soundBtn = Btn("soundBtn", t);
            Children(p.soundBtn.transform, "soundOn", "soundOff");
            p.skinBtn = Btn("skinBtn", t);
            p.startBtn = Btn("startBtn", t);
            p.changeWeaponBtn = Btn("changeWeaponBtn", t);
            p.btnLingHB = Btn("btnLingHB", t);
            p.btnTX = Btn("btnTX", t);
            p.jindu = Img("jindu", t);
            p.lvTips = LvTips(t);
            p.imgHB = Ui("imgHB", t);
            p.shouzhiAnimator = Add<Animator>(Ui("shouzhi", t));
            p.skinPanel = skin; p.gamePanel = game; p.pausePanel = pause; p.passPanel = pass;
            p.revivePanel = revive; p.changWeaponPanel = weapon;
        });
        mainPanel.startBtn.onClick.AddListener(mainPanel.StartGame);
        mainPanel.btnTX.onClick.AddListener(() => withdraw.SetActive(true));
        // btnTX and btnLingHB both just show TiXianPanel.
        mainPanel.btnLingHB.onClick.AddListener(() => withdraw.SetActive(true));

        Add<XR_GamePanel>(game, p =>
        {
            var t = game.transform;
            p.lvTips = LvTips(t);
            // currentScoreTxt starts as "0", so Show lists it before any score exists.
            p.currentScoreTxt = Txt("currentScoreTxt", t, "0");
            p.coinCountTxt = Txt("coinCountTxt", t);
            p.jindu = Img("jindu", t);
            p.strongBtn = Btn("strongBtn", t);
            p.stopBtn = Btn("stopBtn", t);
            // The five tips start hidden. The round text sits three levels down, under
            // roundTip/box/count.
            p.clearTip = Ui("clearTip", t, false);
            Ui("bg", p.clearTip.transform);
            Children(Ui("msg", p.clearTip.transform).transform, "firstLevels", "laterLevels");
            p.roundTip = Ui("roundTip", t, false);
            Children(p.roundTip.transform, "bg", "title");
            Txt("round", Ui("count", Ui("box", p.roundTip.transform).transform).transform);
            p.lianjiTip = Ui("lianjiTip", t, false);
            Children(p.lianjiTip.transform, "bg", "title");
            Txt("combo", p.lianjiTip.transform);
            p.sizeTip = Ui("sizeTip", t, false);
            p.leadTip = Ui("leadTip", t, false);
            p.imgHB = Ui("imgHB", t);
            // Three hidden arrow tips, arrowTip0 to arrowTip2, each with EnemyDirectTipCol, are
            // handed over as a list.
            p.arrowTips = Enumerable.Range(0, 3).Select(i => Add<EnemyDirectTipCol>(Ui("arrowTip" + i, t, false)).transform).ToList();
        });

        Add<XR_PausePanel>(pause, p =>
        {
            p.backBtn = Btn("backBtn", pause.transform);
            p.reStartBtn = Btn("reStartBtn", pause.transform);
            p.gameBtn = Btn("gameBtn", pause.transform);
        });

        Add<XR_PassPanel>(pass, p =>
        {
            var t = pass.transform;
            p.lvTips = LvTips(t);
            // Three stars, star0 to star2, all start active.
            p.stars = Enumerable.Range(0, 3).Select(i => Ui("star" + i, t)).ToArray();
            p.currentScoreTxt = Txt("currentScoreTxt", t);
            p.coinCountTxt = Txt("coinCountTxt", t);
            p.prizeCountTxt = Txt("prizeCountTxt", t);
            p.jindu = Img("jindu", t);
            p.scoreJindu = Img("scoreJindu", t);
            p.getCoinByAdsBtn = Btn("getCoinByAdsBtn", t);
            p.nextGameBtn = Btn("nextGameBtn", t);
        });

        Add<XR_RevivePanel>(revive, p =>
        {
            p.reviveBtn = Btn("reviveBtn", revive.transform);
            p.giveUpBtn = Btn("giveUpBtn", revive.transform);
            p.imgQuan = Img("imgQuan", revive.transform).transform;
            p.JiShiTxt = Txt("JiShiTxt", revive.transform);
        });

        var skinPanel = Add<XR_SKinPanel>(skin, p =>
        {
            var t = skin.transform;
            p.buySkinBtn = Btn("buySkinBtn", t);
            p.getCoinBtn = Btn("getCoinBtn", t);
            p.backBtn = Btn("backBtn", t);
            p.coinCount = Txt("coinCount", t);
            p.priceTxt = Txt("priceTxt", t);
            p.skinList = Ui("skinList", t).transform;
            p.chooseImg = Img("chooseImg", t).transform;
            // The tip text is set first and then hidden on the next line.
            p.tipTxt = Txt("tipTxt", t, "not enough coins").transform;
            p.tipTxt.gameObject.SetActive(false);
            p.coinImg = Img("coinImg", t).transform;
            p.skinPos = Ui("skinPos", t).transform;
        });
        // Eight skin buttons, skin0 to skin7, match the eight skins per weapon in Assets. Each
        // knows its id and the panel and gets a model slot in skinPos.
        for (int i = 0; i < 8; i++)
        {
            int id = i;
            var item = Btn("skin" + i, skinPanel.skinList).gameObject;
            Children(item.transform, "icon", "lock");
            Add<XR_SkinBtnItems>(item, s => { s.itemId = id; s.skinPanel = skinPanel; });
            Ui("model" + i, skinPanel.skinPos);
        }

        Add<XR_ChangeWeaponPanel>(weapon, p =>
        {
            p.backBtn = Btn("backBtn", weapon.transform);
            p.changeBtn = Btn("changeBtn", weapon.transform);
            // Two weapon slots, each with highlight, img and name children.
            p.weaponBtns = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                p.weaponBtns[i] = Ui("weapon" + i, weapon.transform).transform;
                Ui("highlight", p.weaponBtns[i].transform);
                Img("img", p.weaponBtns[i].transform);
                Img("name", p.weaponBtns[i].transform);
            }
        });

        // The loader comes last, after the canvas, the audio manager and the pools exist.
        Add<XR_GameLoder>(Obj("GameLoder"));
    }

    /// <summary>Levels 1-10: one arena and one wave.</summary>
    static void BuildSmallLevel(int n)
    {
        // The arena runs from z -5 to 16, with the wave at 12, the coins at 13 and the exit at 14.
        // Formation kind n - 1 gives LV_1 Zhen.enemy1, and LV_5 (4 % 4) enemy1 again.
        Arena(-5, 16);
        Formation("BoShu_1", PiShu.diyi, n - 1, 12);
        Gold("Gold1", 13);
        Pickups();
        Exit(14);
    }

    /// <summary>LV1..LV30 (levels 11-40): areas 2 and 3 across bridges, opened by the bridge
    /// markers, or, for every third one, a big level whose waves 2 and 3 come in one arena.</summary>
    static void BuildLevel(int n)
    {
        // n = 3, 6, ..., 30 gives ten big levels. Their three formations, at z 12, 20 and 26,
        // share one 40-long arena, with the exit at 30.
        if (n % 3 == 0)
        {
            Arena(-5, 35);
            // Kinds n, n+1 and n+2 are taken mod 4, so LV3 gets enemy4, enemy1 and enemy2.
            Formation("BoShu_1", PiShu.diyi, n, 12);
            Formation("BoShu_2", PiShu.dier, n + 1, 20);
            Formation("BoShu_3", PiShu.disan, n + 2, 26);
            Gold("Gold1", 16);
            Pickups();
            Exit(30);
            return;
        }
        // Three 14-wide areas are joined by 3-wide bridges: -5..16, bridge 16..25, 25..41, bridge
        // 41..50, 50..75.
        Arena(-5, 16);
        Ground(3, 16, 25);
        Ground(14, 25, 41);
        Ground(3, 41, 50);
        Ground(14, 50, 75);
        // There is one wave per area, at z 12, 37 and 62. All three keep the tag BoShu_1, unlike
        // the big level's BoShu_1 to BoShu_3.
        Formation("BoShu_1", PiShu.diyi, n, 12);
        Formation("BoShu_1", PiShu.dier, n + 1, 37);
        Formation("BoShu_1", PiShu.disan, n + 2, 62);
        // Coins lie in each area, two units past that area's wave.
        Gold("Gold1", 14);
        Gold("Gold2", 39);
        Gold("Gold3", 64);
        // The bridge markers are 14-wide triggers: QiaoTri2 across the first bridge at z 22 and
        // QiaoTri3 across the second at 47.
        Box(Obj("QiaoTri2", null, 0, 0, 22, "QiaoTri2"), 14, 2, 1, true, 1);
        Box(Obj("QiaoTri3", null, 0, 0, 47, "QiaoTri3"), 14, 2, 1, true, 1);
        Pickups();
        Exit(70);
    }

    /// <summary>
    /// Every level scene gets one PlayerPos at the origin, a main camera and an ObjPool holding all
    /// thirteen LevelPrefabs.
    /// </summary>
    static void Arena(float fromZ, float toZ)
    {
        Ground(14, fromZ, toZ);
        Obj("PlayerPos");
        Add<Camera>(Obj("Main Camera", tag: "MainCamera"));
        Add<SpawnPool>(Obj("ObjPool"), p => { p.poolName = "ObjPool"; p.prefabs.AddRange(Assets.LevelPrefabs); });
    }

    /// <summary>
    /// The box is placed at y -0.5 and is 1 high, so the floor's top is at y 0. Ground(14, -5, 16)
    /// centres at z 5.5 and is 21 long.
    /// </summary>
    static void Ground(float width, float fromZ, float toZ) => Box(Obj("Ground", null, 0, -0.5f, (fromZ + toZ) / 2), width, 1, toZ - fromZ);

    static void Formation(string tag, PiShu wave, int kind, float z)
    {
        var f = Obj("Formation", null, 0, 0, z, tag);
        // Three points at x -3, 0 and 3.
        for (int i = -1; i <= 1; i++) Obj("point", f.transform, i * 3, 0, 0);
        // kind % 4 wraps any level number onto the four Zhen values; for example, 9 gives enemy2.
        Add<XR_ZhenXingCol>(f, c => { c.piShu = wave; c.ZhenKind = (Zhen)(kind % 4); });
    }

    static void Gold(string tag, float z)
    {
        var g = Obj(tag, null, 0, 0, z, tag);
        // Three coins at x -2, 0 and 2, each created inactive, tagged JinBi and made a trigger.
        for (int i = -1; i <= 1; i++) Box(Obj("JinBi", g.transform, i * 2, 0, 0, "JinBi", false), 1, 1, 1, true, 0.5f);
    }

    /// <summary>
    /// Exit also adds the level's XR_GameCol. Each level builder calls Exit exactly once, so each
    /// level scene has one XR_GameCol.
    /// </summary>
    static void Exit(float z)
    {
        var exit = Obj("PassArea", null, 0, 0, z, "PassArea");
        Box(exit, 4, 2, 2, true, 1);
        // The effect child starts hidden.
        Obj("effect", exit.transform, active: false);
        Add<XR_PassAreaCol>(exit);
        Add<XR_GameCol>(Obj("GameCol"));
    }

    /// <summary>The red packet, the box and the three traps, each with its floor button.</summary>
    static void Pickups()
    {
        // The red packet sits at (-4, 0, 8) and the box at (0, 0, 5); both are 1-unit triggers.
        Box(Obj("HB", null, -4, 0, 8, "HB"), 1, 1, 1, true, 0.5f);
        Box(Obj("Box", null, 0, 0, 5, "Box"), 1, 1, 1, true, 0.5f);
        Trap(XianJing.Quantao, 4, 4, t => { Children(t, "base", "ring"); Obj("swing", t, 0, 1, 0); });
        Trap(XianJing.Shitou, -4, 4, t =>
        {
            Obj("base", t);
            // The holder spans y 4.75 to 5.25. The rock's box, raised by 1, runs from 5.25 to
            // 7.25, so under gravity the rock rests on the holder.
            Box(Obj("holder", t, 0, 5, 0), 3, 0.5f, 3);
            Obj("shadow", t);
            var rock = Obj("rock", t, 0, 5.25f, 0);
            Body(rock, 20);
            Box(rock, 2, 2, 2, cy: 1);
            Add<XR_LuoShiCol>(rock);
        });
        Trap(XianJing.Tanchuang, 4, 14, t =>
        {
            Obj("base", t);
            // The board is a thin trigger 0.2 high, raised 0.1, so it spans y 0 to 0.2.
            var board = Obj("board", t, 0, 0.1f, 0);
            Box(board, 3, 0.2f, 3, true);
            Add<XR_TanChuangCol>(board);
        });
    }

    /// <summary>
    /// The trap is a 6×2×6 trigger named after its type, such as QuantaoTrap, and its parts are
    /// built before XR_XianJingCol is added. Its button sits 5 units nearer the start, so the trap
    /// at z 4 has its button at -1.
    /// </summary>
    static void Trap(XianJing type, float x, float z, System.Action<Transform> parts)
    {
        var trap = Obj(type + "Trap", null, x, 0, z);
        Box(trap, 6, 2, 6, true, 1);
        Add<Animator>(trap);
        parts(trap.transform);
        Add<XR_XianJingCol>(trap, c => c.type = type);
        var button = Obj(type + "Button", null, x, 0, z - 5);
        Box(button, 2, 0.5f, 2, true, 0.25f);
        // The button holds the trap object and its type.
        Add<XR_XianJingBtnCol>(button, c => { c.currentType = type; c.xianJing = trap; });
    }

    /// <summary>The EasyTouch demo: cubes on layers 8-10 before the main camera, one cube more
    /// before each of cameras 2 and 3, and the objects that the demo's toggles call.</summary>
    static void BuildDemo()
    {
        // The main camera is at z -10, and the cubes are at x -3, 0 and 3 on layers 8, 9 and 10.
        Add<Camera>(Obj("Main Camera", null, 0, 0, -10, "MainCamera"));
        for (int i = 0; i < 3; i++)
        {
            var cube = Obj("Cube", null, i * 3 - 3, 0, 0, layer: 8 + i);
            Box(cube, 1, 1, 1);
            Add<MeshRenderer>(cube);
        }
        var cams = new Camera[2];
        for (int i = 0; i < 2; i++)
        {
            // Camera2 is at x 100 and Camera3 at x 200, each with a layer-8 cube at its x, 3 units
            // up.
            cams[i] = Add<Camera>(Obj("Camera" + (i + 2), null, 100 * (i + 1), 0, -10));
            var cube = Obj("Cube", null, 100 * (i + 1), 3, 0, layer: 8);
            Box(cube, 1, 1, 1);
            Add<MeshRenderer>(cube);
        }
        Add<CubeSelect>(Obj("CubeSelect"));
        var ui = Obj("UI");
        // cam2 is Camera2 and cam3 is Camera3.
        Add<MultiCameraUI>(ui, m => { m.cam2 = cams[0]; m.cam3 = cams[1]; });
        Add<MultiLayerUI>(ui);
        Add<LoadExamples>(ui);
    }
}
