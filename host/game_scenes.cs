// The game's scenes, built in code from the project's own classes as Unity's scene files would
// hold them: each object, its components, and the values that the scene sets.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Holds one builder per scene; game_host hands build to PlayerLoop.LevelBuilder, so PlayerLoop
/// calls it with the name of each scene it loads.
/// </summary>
public static class game_scenes
{
    /// <summary>
    /// Each known name builds the objects of that scene, and help reuses the battlefield builder.
    /// An unknown name is only logged, so nothing is built and nothing throws.
    /// </summary>
    public static void build(string name)
    {
        switch (name)
        {
            // logo and loading need no wiring: each is one root object carrying its component,
            // with that component's field defaults.
            case "logo": obj("logo").AddComponent<logo>(); break;
            case "loading": obj("loading").AddComponent<loading>(); break;
            case "help": help(); break;
            case "mainbar": mainbar(); break;
            case "battlefield": battlefield(false); break;
            default: Debug.Log("no scene " + name); break;
        }
    }

    /// <summary>
    /// Every object of every scene is made here. A parent makes it a child and puts it at the
    /// parent's origin, because localPosition is set after the parenting. With no parent it stays a
    /// root object. Passing active false gives objects that start hidden.
    /// </summary>
    static GameObject obj(string name, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        if (parent)
        {
            o.transform.parent = parent.transform;
            o.transform.localPosition = Vector3.zero;
        }
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// The label gets its own child object of parent, named as given, and the UILabel component is
    /// returned rather than the object.
    /// </summary>
    static UILabel label(string name, GameObject parent) => obj(name, parent).AddComponent<UILabel>();

    /// <summary>
    /// The button is a child object carrying a ui_message that holds the receiver, the message name
    /// and an int value. The shop buttons pass their index 0 to 8 as that value; all other buttons
    /// leave it at 0.
    /// </summary>
    static GameObject button(string name, GameObject target, string message, GameObject parent, int value = 0)
    {
        var b = obj(name, parent);
        var m = b.AddComponent<ui_message>();
        m.target = target;
        m.message_name = message;
        m.values = value;
        return b;
    }

    /// <summary>
    /// An object holding nothing but a ParticleEmitter. It serves for the hit and explosion
    /// effects, the ship smoke and the turret root.
    /// </summary>
    static GameObject emitter(string name, GameObject parent)
    {
        var o = obj(name, parent);
        o.AddComponent<ParticleEmitter>();
        return o;
    }

    /// <summary>
    /// Reads an array of T from the data folder beside the program, found through
    /// AppContext.BaseDirectory rather than the working directory. A missing file throws from
    /// File.ReadAllText. IncludeFields makes System.Text.Json fill public fields too, which it
    /// otherwise skips, and names must match with their case, as the default options require.
    /// </summary>
    static T[] table<T>(string file) =>
        JsonSerializer.Deserialize<T[]>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", file)),
            new JsonSerializerOptions { IncludeFields = true });

    /// <summary>
    /// Every call makes a new ship_data object filled from ship_info.json. mainbar and battlefield
    /// each call it, so help, by way of battlefield, also gets one.
    /// </summary>
    static ship_data ship_table()
    {
        var data = obj("ship_data").AddComponent<ship_data>();
        data.dx = table<ship_info>("ship_info.json");
        return data;
    }

    /// <summary>
    /// The help scene is the whole battlefield with inhelp set, plus a help component and a
    /// separate music_script object holding an AudioSource.
    /// </summary>
    static void help()
    {
        battlefield(true);
        var help = obj("help").AddComponent<help>();
        // Range(1, 7) yields 1 to 7, so the help component holds seven pages, help_page_1 to
        // help_page_7. All are children of it and all start inactive.
        help.help_all = Enumerable.Range(1, 7).Select(i => obj("help_page_" + i, help.gameObject, false)).ToArray();
        obj("music_script").AddComponent<AudioSource>();
    }

    /// <summary>
    /// The order is needed: the ui_ buttons are made from mainbar's methods before find looks them
    /// up, and the stage and mission buttons exist before labels and marks are hung under them. The
    /// config, free coin, in-app purchase and house ad objects follow.
    /// </summary>
    static void mainbar()
    {
        var data = ship_table();
        var menu = obj("mainbar").AddComponent<mainbar>();
        var panel = menu.gameObject;
        menu.ship_data = data;
        menu.cam = obj("cam");
        menu.cam.AddComponent<Camera>();
        menu.cam.transform.position = new Vector3(0, 6, -20);
        // Nine camera stops 20 apart along x: 0, 20, 40 and so on up to 160.
        menu.cam_pos_x = Enumerable.Range(0, 9).Select(i => i * 20f).ToArray();
        menu.no_audio = new AudioClip("no_audio");
        obj("ui_root").AddComponent<UICamera>();
        // Each public UILabel field of mainbar gets a child label of the panel named after the
        // field, so a new public label field is wired with no change here. GetFields returns only
        // public fields, so a private one stays unset.
        foreach (var field in typeof(mainbar).GetFields().Where(f => f.FieldType == typeof(UILabel)))
            field.SetValue(menu, label(field.Name, panel));
        menu.rating_bar = obj("rating_bar");
        menu.dangban1 = obj("dangban1");
        menu.dangban2 = obj("dangban2");
        menu.state_bar = obj("state_bar");
        menu.mission_bar = obj("mission_bar");
        // Only these four bars get a TweenPosition; rating_bar gets none.
        foreach (var bar in new[] { menu.dangban1, menu.dangban2, menu.state_bar, menu.mission_bar }) bar.AddComponent<TweenPosition>();
        // Each public method of mainbar whose name starts with ui_ gets a button of the same name
        // that sends that name to the panel. The parent is chosen by prefix or suffix:
        // ui_mission_03 goes under mission_bar, ui_stage_ names under state_bar, names ending in
        // _rating under rating_bar, and the rest under the panel.
        foreach (var handler in typeof(mainbar).GetMethods().Where(m => m.Name.StartsWith("ui_")))
        {
            string name = handler.Name;
            var parent = name.StartsWith("ui_mission_") ? menu.mission_bar : name.StartsWith("ui_stage_") ? menu.state_bar
                : name.EndsWith("_rating") ? menu.rating_bar : panel;
            button(name, panel, name, parent);
        }
        // Matches the exact name over all scene objects, and with duplicates the first one
        // SceneObjects yields wins. First throws InvalidOperationException when nothing matches,
        // so each name looked up here needs a public ui_ method of that name on mainbar.
        GameObject find(string name) => PlayerLoop.SceneObjects.First(o => o.name == name);
        // The three sprites go onto the buttons themselves, not onto new child objects.
        menu.music_spirte = find("ui_music").AddComponent<UISprite>();
        menu.sound_spirte = find("ui_sound").AddComponent<UISprite>();
        menu.shadow_spirte = find("ui_shadow").AddComponent<UISprite>();
        menu.speed_button = find("ui_upgrade_speed");
        menu.armor_button = find("ui_upgrade_armor");
        menu.damage_button = find("ui_upgrade_damage");
        menu.reload_button = find("ui_upgrade_reload");
        menu.ship_back_button = find("ui_ship_back");
        menu.ship_buy_button = find("ui_buy_ship");
        menu.speed_bar = obj("speed_bar", panel);
        menu.armor_bar = obj("armor_bar", panel);
        menu.damage_bar = obj("damage_bar", panel);
        menu.reload_bar = obj("reload_bar", panel);
        menu.ship_upgrade_button = obj("ship_upgrade_button", panel);
        menu.ship_upgrade_bar = obj("ship_upgrade_bar", panel);
        menu.ship_lock = obj("ship_lock", panel);
        menu.ship_price_bar = obj("ship_price_bar", panel);
        // "ui_stage_0" + i gives ui_stage_01 to ui_stage_06. Each of these stage buttons gets a
        // child label, and all six labels are named stage_complete.
        menu.stage_complete = Enumerable.Range(1, 6).Select(i => label("stage_complete", find("ui_stage_0" + i))).ToArray();
        // {i:00} pads to two digits, giving ui_mission_01 to ui_mission_12. Each mission button
        // gets a child named lock and another named complete. They are kept by reference because a
        // find by those shared names would only reach the first one.
        menu.mission_lock = Enumerable.Range(1, 12).Select(i => obj("lock", find($"ui_mission_{i:00}"))).ToArray();
        menu.mission_complete = Enumerable.Range(1, 12).Select(i => obj("complete", find($"ui_mission_{i:00}"))).ToArray();

        // The menu gets its own config_contrl, with a new music object and a new light. The
        // battlefield builds another config_contrl that reuses its existing music object instead.
        var config = obj("config_contrl").AddComponent<config_contrl>();
        config.audiosource = obj("music").AddComponent<AudioSource>();
        config.lights = obj("light").AddComponent<Light>();

        var free = obj("free_coin_con").AddComponent<free_coin_con>();
        free.mainbar = menu;
        free.next_time_uilabel = label("next_time_uilabel", free.gameObject);
        // The button is named ui_free_coin_0 but sends ui_free_coin, and it sends it to the
        // free_coin_con object rather than to the mainbar panel.
        free.free_coin_button = button("ui_free_coin_0", free.gameObject, "ui_free_coin", free.gameObject);
        label("free_coin_label", free.free_coin_button);

        var iab = obj("iab_con").AddComponent<iab_con>();
        iab.mainbar = menu;
        // Any non-empty key is enough for the GoogleIAB stub's init to report billing as
        // supported.
        iab.product_key = "placeholder-product-key";
        // Nine ids in order. The shop button ui_do_iap_i carries value i, the same position as its
        // id here, so ids 6 to 8 are the one_ products whose buttons are kept below.
        iab.iab_id = new[] { "pack_0", "pack_1", "pack_2", "pack_3", "pack_4", "pack_5", "one_2499", "one_9999", "one_19999" };
        iab.iab_button = obj("iab_button");
        var shop = obj("shop");
        // Nine buttons under shop, all sending ui_do_iap to the iab_con object and told apart only
        // by their value, 0 to 8.
        for (int i = 0; i < 9; i++) button("ui_do_iap_" + i, iab.gameObject, "ui_do_iap", shop, i);
        iab.button_one_2499 = find("ui_do_iap_6");
        iab.button_one_9999 = find("ui_do_iap_7");
        iab.button_one_19999 = find("ui_do_iap_8");

        // The house ad hangs before its own camera: the ad in the middle of the screen, its close
        // button near the top right corner (screen point 1152, 648 at 1280 x 720).
        var ad_camera = obj("ad_camera");
        // At y 100 the ad camera and its plane sit well above the menu camera, which is at y 6.
        ad_camera.transform.position = new Vector3(0, 100, 0);
        ad_camera.AddComponent<Camera>();
        var ad = ad_camera.AddComponent<lduniad>();
        // The plane starts inactive, 10 along z from the unrotated camera, which puts it at world
        // (0, 100, 10). Its close button is therefore inactive in hierarchy until the plane is
        // shown.
        ad.ad_plane = obj("ad_plane", ad_camera, false);
        ad.ad_plane.transform.localPosition = new Vector3(0, 0, 10);
        ad.ad_plane.AddComponent<Collider>().radius = 3;
        ad.ad_plane.AddComponent<Renderer>();
        ad.close_button = obj("close_button", ad.ad_plane);
        // Unlike the plane, the button is placed in world space: 4.1 right of and 2.3 above the
        // camera, at z 5, which is 5 nearer the camera than the plane.
        ad.close_button.transform.position = new Vector3(4.1f, 102.3f, 5);
        ad.close_button.AddComponent<Collider>().radius = 0.4f;
    }

    /// <summary>
    /// Ship prefabs are built after the shield prefab because every ship keeps a reference to that
    /// one shield. help passes inhelp true; the battlefield scene passes false.
    /// </summary>
    static void battlefield(bool inhelp)
    {
        var data = ship_table();
        var game = obj("ingame").AddComponent<ingame>();
        var root = game.gameObject;
        game.inhelp = inhelp;
        game.mission_uilabel = label("mission_uilabel", root);
        game.music = obj("music", root);
        game.music.AddComponent<AudioSource>();
        game.win_audio = new AudioClip("win_audio");
        game.lose_audio = new AudioClip("lose_audio");
        game.report_sound = new AudioClip("report_sound");
        game.score_bar_tween = obj("score_bar", root).AddComponent<TweenPosition>();
        game.uibar_tween = obj("uibar", root).AddComponent<TweenPosition>();
        game.final_score_bar_tween = obj("final_score_bar", root).AddComponent<TweenPosition>();
        // The report and each of its parts start hidden under the final score bar.
        game.report = obj("report", game.final_score_bar_tween.gameObject, false);
        game.ship_killed = obj("ship_killed", game.report, false);
        game.ship_killed_uilabel = label("ship_killed_uilabel", game.ship_killed);
        game.rewards = obj("rewards", game.report, false);
        game.rewards_uilabel = label("rewards_uilabel", game.rewards);
        game.money_mark = obj("money_mark", game.report, false);
        game.win_mark = obj("win_mark", game.report, false);
        game.lose_mark = obj("lose_mark", game.report, false);
        // The fire, missile, shield and quit buttons hang under this hidden object. Because
        // game_host.click only finds objects that are active in hierarchy, none of them can be
        // clicked until button_all is switched on.
        game.button_all = obj("button_all", root, false);

        var born = obj("ship_born").AddComponent<ship_born>();
        game.ship_born = born;
        born.ship_data = data;
        born.stage_info = table<stage_info>("stage_info.json");
        var sheild = sheild_prefab();
        // Select with an index gives each ship its row number as its id, so ship_2 is built from
        // row 2 of ship_info.json.
        born.ship_all = data.dx.Select((ship, id) => ship_prefab(ship, id, sheild)).ToArray();
        // Range(1, 8) passes ids 1 to 8 to aircraft_prefab, giving aircraft_1 to aircraft_8.
        born.aircraft_all = Enumerable.Range(1, 8).Select(aircraft_prefab).ToArray();

        var camera = obj("Main Camera");
        // Camera.main looks for this tag in Unity.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 3, -8);
        camera.AddComponent<Camera>();
        var cam = camera.AddComponent<cam_con>();
        cam.ship_born = born;
        cam.skybox_all = new[] { new Material { name = "sky_day" }, new Material { name = "sky_dusk" } };
        // The fire, missile and shield buttons send to the camera that holds cam_con, while quit
        // sends ui_quit to the ingame root.
        cam.button_fire = button("button_fire", camera, "do_fire", game.button_all);
        cam.button_missile = button("button_missile", camera, "do_missile", game.button_all);
        cam.button_sheild = button("button_sheild", camera, "do_sheild", game.button_all);
        cam.sheild_count_uilabel = label("sheild_count_uilabel", cam.button_sheild);
        button("button_quit", root, "ui_quit", game.button_all);
        camera.AddComponent<MouseOrbit>();
        var marks = camera.AddComponent<mark_con>();
        marks.enemy_mark = PlayerLoop.MakePrefab(obj("enemy_mark"));
        marks.enemy_air_mark = PlayerLoop.MakePrefab(obj("enemy_air_mark"));
        marks.player_air_mark = PlayerLoop.MakePrefab(obj("player_air_mark"));
        // boss_mark stays a plain child of the camera, while the other three marks go through
        // MakePrefab.
        marks.boss_mark = obj("boss_mark", camera);

        var explo = obj("explo");
        explo.tag = "explo";
        var effects = explo.AddComponent<explosion_manager>();
        effects.hit_sheild = emitter("hit_sheild", explo);
        effects.hit_small = emitter("hit_small", explo);
        effects.explosion_small = emitter("explosion_small", explo);
        effects.explosion_big = emitter("explosion_big", explo);
        effects.explosion_mid = emitter("explosion_mid", explo);
        effects.smoke_big = emitter("smoke_big", explo);
        effects.spark = emitter("spark", explo);
        // The two smoke trails differ only in force, 8 for the big one and 4 for the small one.
        effects.smoke_trail = smoke_trail("smoke_trail", explo, 8);
        effects.smoke_trail_small = smoke_trail("smoke_trail_small", explo, 4);
        effects.hitsound = new AudioClip("hitsound");
        effects.hitSound_b = new AudioClip("hitsound_b");
        effects.sheildsound = new AudioClip("sheildsound");

        var config = obj("config_contrl").AddComponent<config_contrl>();
        // Reuses the AudioSource already on the music object instead of adding a new one.
        config.audiosource = game.music.GetComponent<AudioSource>();
        config.lights = obj("light").AddComponent<Light>();
    }

    /// <summary>
    /// The object gets a Rigidbody, smork_trail and a TrailRenderer, and the TrailRenderer is the
    /// one handed to smork_trail.
    /// </summary>
    static GameObject smoke_trail(string name, GameObject parent, float force)
    {
        var o = obj(name, parent);
        o.AddComponent<Rigidbody>();
        var smoke = o.AddComponent<smork_trail>();
        smoke.force = force;
        smoke.trailRenderer = o.AddComponent<TrailRenderer>();
        return o;
    }

    static GameObject sheild_prefab()
    {
        var sheild = obj("sheild").AddComponent<sheild_con>();
        sheild.sheild_obj = obj("sheild_obj", sheild.gameObject);
        // The shield body sits 5 along x from the shield root.
        sheild.sheild_obj.transform.localPosition = new Vector3(5, 0, 0);
        return PlayerLoop.MakePrefab(sheild.gameObject);
    }

    /// <summary>A ship with its turrets (one a gun, each holding its shell), missile, smoke and
    /// shield; its stats are those of the ship table.</summary>
    static GameObject ship_prefab(ship_info info, int id, GameObject sheild)
    {
        var ship = obj("ship_" + id);
        ship.tag = "Player";
        // The collider grows by 0.5 for each row: row 0 has radius 4 and row 3 has radius 5.5.
        // Every ship prefab is tagged Player.
        ship.AddComponent<Collider>().radius = 4 + id * 0.5f;
        var con = ship.AddComponent<ship_con>();
        var hp = ship.AddComponent<hp_con>();
        ship.AddComponent<ai_con>();
        ship.AddComponent<uLink.NetworkView>();
        con.max_ship_speed = info.ship_speed;
        con.ship_armor = info.ship_armor;
        con.ship_damage = info.ship_damage;
        con.ship_reload = info.ship_reload;
        con.missile_count = info.ship_missile_count;
        con.sheild_count = info.ship_sheild_count;
        con.sheild = sheild;
        hp.smork_small = emitter("smork_small", ship);
        hp.smork_big = emitter("smork_big", ship);
        con.paotai_root = emitter("paotai_root", ship);
        con.paotai_root.transform.localPosition = new Vector3(0, 1.5f, 0);
        // Makes ship_fire_count turrets, 2 apart along z starting at 3, so three turrets sit at z
        // 3, 1 and -1. A count of 0 or less makes none. Each turret holds a paodan shell with
        // speed 50.
        for (int i = 0; i < info.ship_fire_count; i++)
        {
            var turret = obj("paotai_" + i, con.paotai_root);
            turret.transform.localPosition = new Vector3(0, 0, 3 - 2 * i);
            shell("paodan", turret, 50);
        }
        // The missile is a shell at half the turret shell speed, 25, and it starts hidden.
        con.missile = shell("missile", ship, 25);
        con.missile.SetActive(false);
        return PlayerLoop.MakePrefab(ship);
    }

    static GameObject shell(string name, GameObject parent, float speed)
    {
        var shell = obj(name, parent);
        shell.AddComponent<Collider>().radius = 0.5f;
        shell.AddComponent<paodan_con>().speed = speed;
        return shell;
    }

    /// <summary>
    /// damage and max_hp grow with id: id 1 gives 5 and 50, id 8 gives 12 and 120. speed and rot
    /// are the same for every aircraft.
    /// </summary>
    static GameObject aircraft_prefab(int id)
    {
        var air = obj("aircraft_" + id);
        air.tag = "air";
        air.AddComponent<Collider>().radius = 1.5f;
        var ai = air.AddComponent<air_ai>();
        ai.damage = 4 + id;
        ai.speed = 12;
        ai.max_hp = 40 + 10 * id;
        ai.rot = 1.5f;
        ai.weapon_fire = new[] { obj("weapon_fire_0", air), obj("weapon_fire_1", air) };
        foreach (var weapon in ai.weapon_fire)
        {
            weapon.AddComponent<Renderer>();
            weapon.AddComponent<ParticleEmitter>();
        }
        ai.body = obj("body", air);
        ai.body.AddComponent<AudioSource>();
        return PlayerLoop.MakePrefab(air);
    }
}
