/*
 * Drives the battlefield scene through game_test: each test puts a mission into ingame's static
 * fields, starts the scene with preference strings, advances time with run commands, then checks
 * positions, hit points, labels and the printed log in text. The helpers below query the running
 * scene, so they only make sense after battle has started it. They find the player's ship through
 * the camera, enemy ships by tag and layer 9, and loose projectiles by name, root placement and
 * layer. shell_at clones an enemy's first shell so a test can put a motionless projectile of
 * either side where it wants a hit.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// start, run, obj, label, find and text are used unqualified here and come from the game_test
/// base.
/// </summary>
public class battle_test : game_test
{
    /// <summary>A mission as the menu starts it, run past ingame's two seconds of ads to the
    /// fleet's arrival.</summary>
    void battle(int stage, int mission, int ship, params string[] prefs)
    {
        // The mission travels in ingame's statics rather than through start, so these are set
        // before the scene loads; the quitting test later expects is_mission to be false again.
        ingame.is_mission = true;
        (ingame.cur_stage, ingame.cur_mission, ingame.player_ship_id) = (stage, mission, ship);
        // Caller prefs go after the defaults, and the camera test passes "control float 0.5" after
        // the default "control float 1" and expects the 0.5 factor, so a later entry for the same
        // key must win.
        start("battlefield", new[] { "help int 1", "control float 1" }.Concat(prefs).ToArray());
        run("wait 2.2");
    }

    /// <summary>
    /// Goes through the camera's ship_con, so it returns whichever ship cam_con currently holds.
    /// </summary>
    static ship_con player => find<cam_con>().ship_con;

    /// <summary>
    /// All ships share the "Player" tag and layer 9 picks the enemy side; a ship that dies is
    /// retagged "dead", which is why the wave test sees two ships here after the first is killed.
    /// </summary>
    static GameObject[] enemies => GameObject.FindGameObjectsWithTag("Player").Where(o => o.layer == 9).ToArray();

    /// <summary>
    /// Root-level and active only, so inactive templates such as the weapon test's ammo, or
    /// same-named objects held as children, are not counted.
    /// </summary>
    static GameObject[] shells(string name, int layer) =>
        PlayerLoop.SceneObjects.Where(o => o.name == name && o.transform.parent == null && o.layer == layer && o.activeSelf).ToArray();

    /// <summary>
    /// Reads the live particle count of the named object's emitter, which the tests use to count
    /// one-shot effects such as hits and explosions.
    /// </summary>
    static int particles(string name) => obj(name).GetComponent<ParticleEmitter>().particleCount;

    /// <summary>A shell of the given side, still, at a point.</summary>
    static GameObject shell_at(Vector3 at, int layer, int damage)
    {
        // Needs at least one live enemy, since the prefab is taken from enemies[0]'s paodan_all.
        var shell = (GameObject)Object.Instantiate(enemies[0].GetComponent<ship_con>().paodan_all[0], at, Quaternion.identity);
        // Assigning the layer after cloning decides the shell's side: 8 for the player's, 9 for
        // the enemy's.
        shell.layer = layer;
        shell.SetActive(true);
        var con = shell.GetComponent<paodan_con>();
        (con.damage, con.speed) = (damage, 0);
        return shell;
    }

    [Fact]
    public void a_mission_spawns_its_first_wave_and_the_players_upgraded_ship_with_its_aircraft_and_buttons()
    {
        // Ship 3 at speed level 2 and armor level 1 is expected to reach max speed 3.4 × 1.14 ≈
        // 3.876 and 695 max hp; mission 1 of stage 0 is a three-ship mission, hence "0 / 3".
        battle(0, 1, 3, "shiplv3speed int 2", "shiplv3armor int 1");
        Assert.Equal("0 / 3", label("mission_uilabel"));
        Assert.Single(enemies);
        Assert.Equal(8, player.gameObject.layer);
        Assert.Equal(3.4f * 1.14f, player.max_ship_speed, 3);
        Assert.Equal(695, player.hp_con.max_hp);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("air").Count(a => a.layer == 8));
        Assert.True(obj("button_fire").activeInHierarchy && obj("button_missile").activeInHierarchy && obj("button_sheild").activeInHierarchy);
        Assert.Equal("2", label("sheild_count_uilabel"));
    }

    [Fact]
    public void solve_ai_picks_the_fleet_by_stage_and_mission_with_a_boss_on_missions_6_and_12()
    {
        battle(0, 1, 0);
        var born = find<ship_born>();
        // Traced expectations: (0,1) gives three ships of id 0; (1,4) gives 3 + 4/3 + 1 = 5 with
        // integer division, ids 1 to 2; (5,9) gives 9 with ids 6 to 8; (0,6) gives 7 ending in
        // boss id 4, and (5,12) ends in id 8.
        Assert.Equal(new[] { 0, 0, 0 }, born.solve_ai(0, 1));
        var middle = born.solve_ai(1, 4);
        Assert.Equal(3 + 4 / 3 + 1, middle.Length);
        Assert.All(middle, id => Assert.InRange(id, 1, 2));
        var late = born.solve_ai(5, 9);
        Assert.Equal(5 + 3 + 1, late.Length);
        Assert.All(late, id => Assert.InRange(id, 6, 8));
        var boss = born.solve_ai(0, 6);
        Assert.Equal(3 + 2 + 1 + 1, boss.Length);
        Assert.Equal(4, boss.Last());
        Assert.Equal(8, born.solve_ai(5, 12).Last());
    }

    [Fact]
    public void the_keyboard_steers_fires_and_shields_on_windows_and_touch_steers_and_aims_elsewhere()
    {
        battle(0, 1, 0);
        // On the default platform the Vertical axis drives forward, space fires two player-side
        // shells from ship 0, and q raises the shield.
        run("axis Vertical 1", "wait 3", "key space", "wait 0.5");
        Assert.True(player.transform.position.z > 1);
        Assert.Equal(2, shells("paodan", 8).Length);
        run("key q", "wait 0.1");
        Assert.True(player.in_sheild);

        // Calling battle again restarts the scene, so the Android half starts from the same fresh
        // state.
        battle(0, 1, 0);
        // On Android space fires nothing; the drag from (300,300) up to (300,500) is expected to
        // drive the ship forward, and the separate touch at x 1000 to turn on aiming.
        run("platform Android", "key space", "touch 300 300 Began", "wait 0.04", "touch 300 500 Moved", "touch 1000 300 Began", "wait 0.04");
        Assert.Empty(shells("paodan", 8));
        Assert.True(find<cam_con>().aim);
        run("wait 3");
        Assert.True(player.transform.position.z > 1);
    }

    [Fact]
    public void the_fire_missile_and_shield_buttons_wait_out_their_cooldowns()
    {
        battle(0, 1, 0);
        // After one click each, all three buttons hide and ship 0's shield count goes from its
        // stock to "0".
        run("click button_fire", "click button_missile", "click button_sheild");
        Assert.False(obj("button_fire").activeSelf || obj("button_missile").activeSelf || obj("button_sheild").activeSelf);
        Assert.Equal("0", label("sheild_count_uilabel"));
        // Fire comes back by 1.1 s, missile by about 4.1 s, while shield stays hidden after 7.1 s
        // because no charges are left.
        run("wait 1.1");
        Assert.True(obj("button_fire").activeSelf);
        Assert.False(obj("button_missile").activeSelf);
        run("wait 3");
        Assert.True(obj("button_missile").activeSelf);
        run("wait 3");
        Assert.False(obj("button_sheild").activeSelf);
    }

    [Fact]
    public void ships_sail_and_turn_bob_aim_their_turrets_and_fire_a_shell_from_each_turret()
    {
        battle(0, 1, 2);
        var me = player;
        // Mouse X is held for only 0.1 s so the camera swings once, giving the turrets a new
        // heading to follow.
        run("axis Horizontal 1", "axis Mouse X 1", "wait 0.1", "axis Mouse X 0");
        for (int i = 0; i < 60; i++)
        {
            run("wait 0.1");
            // Six seconds of bobbing must keep the hull's height between -0.111 and 0.011.
            Assert.InRange(me.transform.position.y, -0.111f, 0.011f);
        }
        Assert.True(me.ship_cur_speed > 0.5f && me.transform.forward.x > 0.1f);
        // Turrets are compared with the camera's forward flattened to the water plane, within
        // about 8 degrees (dot product above 0.99).
        Vector3 aim = Camera.main.transform.forward;
        aim.y = 0;
        Assert.All(me.paotai_all, turret => Assert.True(Vector3.Dot(turret.transform.forward, aim.normalized) > 0.99f));
        run("key space", "wait 0.5");
        // Ship 2's muzzle emitter on paotai_root is expected to hold three particles after one
        // volley, one per turret.
        Assert.Equal(3, me.paotai_root.GetComponent<ParticleEmitter>().particleCount);
    }

    [Fact]
    public void missiles_home_on_enemies_the_shield_lasts_five_seconds_and_a_dead_ship_sinks()
    {
        battle(0, 1, 2);
        var target = enemies[0];
        run("click button_missile", "wait 0.2");
        var missiles = shells("missile", 8);
        // Ship 2's missile salvo is three missiles, all locked on the only enemy.
        Assert.Equal(3, missiles.Length);
        Assert.All(missiles, m => Assert.Same(target, m.GetComponent<paodan_con>().target));
        run("wait 1");
        // A missile may already have hit and been destroyed, which Unity's object truthiness
        // reports as false, so only surviving ones must point within about 18 degrees of the
        // target.
        Assert.Contains(missiles, m => !m || Vector3.Dot(m.transform.forward, (target.transform.position - m.transform.position).normalized) > 0.95f);

        // The shield must still hold at 4.9 s and be gone, with its clone hidden, by 5.1 s.
        run("click button_sheild", "wait 4.9");
        Assert.True(player.in_sheild && player.sheild_clone.activeSelf);
        run("wait 0.2");
        Assert.False(player.in_sheild || player.sheild_clone.activeSelf);

        target.GetComponent<hp_con>().GetDamage(1000);
        float y = target.transform.position.y;
        run("wait 1");
        // A dead ship must sink more than 0.15 units within a second.
        Assert.True(target.transform.position.y < y - 0.15f);
    }

    [Fact]
    public void shells_fly_on_and_vanish_under_water_or_after_their_lifetime_and_homing_shells_turn()
    {
        battle(0, 1, 0);
        run("key space", "wait 0.2");
        var fired = shells("paodan", 8);
        var start = fired.Select(s => s.transform.position).ToArray();
        run("wait 1");
        // Each shell that still exists must have flown between 49 and 66 units in that second,
        // which bounds its speed.
        Assert.All(fired.Zip(start), p => Assert.True(!p.First || Vector3.Distance(p.First.transform.position, p.Second) is > 49 and < 66));

        // Pointing down from height 50 at speed 10, this shell crosses the water line after about
        // 5 s, within the 5.3 s waited below, and must be gone.
        var sinking = shell_at(new Vector3(0, 50, 0), 8, 0);
        sinking.GetComponent<paodan_con>().speed = 10;
        sinking.transform.forward = new Vector3(0, -1, 0);
        var homing = shell_at(new Vector3(0, 50, 0), 8, 0);
        homing.GetComponent<paodan_con>().speed = 10;
        homing.GetComponent<paodan_con>().target = enemies[0];
        run("wait 1");
        Vector3 to_target = (enemies[0].transform.position - homing.transform.position).normalized;
        // After one second the homing shell must face its target within about 25 degrees (dot
        // product above 0.9).
        Assert.True(Vector3.Dot(homing.transform.forward, to_target) > 0.9f);
        run("wait 4.3");
        Assert.False(sinking);
        // By now the volley fired earlier has flown about 6.5 s and must have ended its lifetime.
        Assert.All(fired, s => Assert.False(s));
    }

    [Fact]
    public void a_shell_from_the_other_side_hurts_a_ship_through_its_smoke_bands_to_its_death()
    {
        battle(0, 1, 0);
        var enemy = enemies[0];
        var hp = enemy.GetComponent<hp_con>();
        // A same-side shell (layer 9 on an enemy) must leave hp at 60 and survive.
        var own = shell_at(enemy.transform.position, 9, 50);
        run("wait 0.1");
        Assert.Equal(60, hp.cur_hp);
        Assert.True(own);

        var shot = shell_at(enemy.transform.position, 8, 15);
        run("wait 0.1");
        // The player-side shell takes 15 of 60 hp and is destroyed, leaving one small explosion.
        Assert.Equal(45, hp.cur_hp);
        Assert.False(shot);
        Assert.Equal(1, particles("explosion_small"));
        // Smoke bands as traced: none at 45 hp, small smoke at 35, only big smoke at 15, and death
        // at 0.
        Assert.False(hp.smork_small.GetComponent<ParticleEmitter>().emit || hp.smork_big.GetComponent<ParticleEmitter>().emit);
        hp.GetDamage(10);
        Assert.True(hp.smork_small.GetComponent<ParticleEmitter>().emit);
        hp.GetDamage(20);
        Assert.True(hp.smork_big.GetComponent<ParticleEmitter>().emit && !hp.smork_small.GetComponent<ParticleEmitter>().emit);
        hp.GetDamage(15);
        // Death retags the ship "dead", turns its collider off, counts a kill in the mission label
        // and leaves a loose explosion_mid.
        Assert.Equal("dead", enemy.tag);
        Assert.False(enemy.GetComponent<Collider>().enabled);
        Assert.Equal("1 / 3", label("mission_uilabel"));
        Assert.Contains(PlayerLoop.SceneObjects, o => o.name == "explosion_mid" && o.activeSelf && o.transform.parent == null);
    }

    [Fact]
    public void a_shield_stops_a_shell_and_shows_the_shield_hit()
    {
        battle(0, 1, 0);
        run("key q", "wait 0.1");
        // With the shield up, a 50-damage enemy shell must leave ship 0 at 300 hp and be spent on
        // the shield, shown by one hit_sheild particle.
        var shot = shell_at(player.transform.position, 9, 50);
        run("wait 0.1");
        Assert.Equal(300, player.hp_con.cur_hp);
        Assert.False(shot);
        Assert.Equal(1, particles("hit_sheild"));
    }

    [Fact]
    public void enemy_ai_aims_at_the_player_heads_for_it_within_50_units_and_fires_by_chance()
    {
        battle(0, 1, 0);
        var enemy = enemies[0];
        var ai = enemy.GetComponent<ai_con>();
        Assert.Equal(1, ai.ai_level);
        // At level 65 attack_chance comes out 0.9 − 65/72 ≈ −0.0028, below zero, so no enemy shell
        // should appear in the next half second.
        ai.ai_level = 65;
        // At (150,0,150) the enemy is about 212 units from the player's start, beyond 50, so it
        // must not be heading straight for the player.
        enemy.transform.position = new Vector3(150, 0, 150);
        for (int i = 0; i < 5; i++) ai.ai();
        Assert.Equal(0.9f - 65f / 72, ai.attack_chance, 4);
        Assert.True(Vector3.Dot(ai.ship_dir, new Vector3(-0.7f, 0, -0.7f)) < 0.99f);
        run("wait 0.5");
        Assert.Empty(shells("paodan", 9));

        ai.ai_level = 1;
        // At (24,0,32) the distance is 40 (a 3-4-5 triangle), inside 50, so ship_dir must point
        // along (-0.6,0,-0.8) back towards the player's start; level 1 gives a chance of 0.9 −
        // 1/72 ≈ 0.886, and it is expected to fire.
        enemy.transform.position = new Vector3(24, 0, 32);
        for (int i = 0; i < 5; i++) ai.ai();
        Assert.True(Vector3.Dot(ai.ship_dir, new Vector3(-0.6f, 0, -0.8f)) > 0.99f);
        run("wait 0.5");
        Assert.NotEmpty(shells("paodan", 9));
        Assert.True(Vector3.Dot(enemy.GetComponent<ship_con>().cam_dir, (player.transform.position - enemy.transform.position).normalized) > 0.99f);
    }

    [Fact]
    public void aircraft_chase_the_nearest_enemy_strafe_it_die_and_return_to_their_mother()
    {
        battle(0, 1, 3);
        var enemy = enemies[0];
        var air = GameObject.FindGameObjectsWithTag("air").First(a => a.layer == 8).GetComponent<air_ai>();
        air.ai();
        Assert.Same(enemy, air.enemy);
        Assert.Equal(0, air.action);

        // The plane is put 20 units behind and 3 above the enemy and faced at it, with lastfire
        // -1, so one strafing pass started by hand is expected to cost 7 hp: 60 → 53.
        air.transform.position = enemy.transform.position + new Vector3(0, 3, -20);
        air.transform.forward = enemy.transform.position - air.transform.position;
        air.lastfire = -1;
        air.StartCoroutine(air.do_fire());
        run("wait 0.1");
        Assert.Equal(60 - 7, enemy.GetComponent<hp_con>().cur_hp);

        air.GetDamage(air.max_hp);
        Assert.Equal("dead", air.tag);
        // Five seconds after dying the plane must be tagged "air" again with 70 hp, within 2 units
        // of the player's ship.
        run("wait 5");
        Assert.Equal(("air", 70f), (air.tag, air.cur_hp));
        Assert.True(Vector3.Distance(air.transform.position, player.transform.position) < 2);
        // An enemy shell of 10 on the revived plane leaves 60 hp, so it is alive and hittable
        // again.
        shell_at(air.transform.position, 9, 10);
        run("wait 0.1");
        Assert.Equal(60, air.cur_hp);

        // Without a mother, one ai step must leave the plane dead.
        air.mother = null;
        air.ai();
        Assert.True(air.cur_hp <= 0);
    }

    [Fact]
    public void the_second_wave_comes_after_the_first_and_a_win_reports_and_pays_its_reward()
    {
        battle(0, 1, 0, "money int 100");
        enemies[0].GetComponent<hp_con>().GetDamage(1000);
        // The second wave of two ships arrives within 2.1 s of clearing the first.
        run("wait 2.1");
        Assert.Equal(2, enemies.Length);
        foreach (var enemy in enemies) enemy.GetComponent<hp_con>().GetDamage(1000);
        Assert.Equal("3 / 3", label("mission_uilabel"));
        run("wait 6");
        Assert.Equal(("3", "950"), (label("ship_killed_uilabel"), label("rewards_uilabel")));
        Assert.True(obj("win_mark").activeInHierarchy && obj("money_mark").activeInHierarchy);
        // The 950 reward on top of the 100 given gives 1050 money, and the mission progress pref
        // becomes 1.
        Assert.Equal((1050, 1), (PlayerPrefs.GetInt("money"), PlayerPrefs.GetInt("mission")));
        Assert.Contains("sound win_audio", text);
        run("wait 5");
        Assert.Contains("scene mainbar", text);
    }

    [Fact]
    public void a_lost_mission_reports_its_loss_and_quitting_goes_back_to_the_menu()
    {
        // Losing stage 1 mission 2 is expected to pay 150.
        battle(1, 2, 0);
        player.hp_con.GetDamage(1000);
        run("wait 6");
        Assert.True(obj("lose_mark").activeInHierarchy);
        Assert.Equal("150", label("rewards_uilabel"));
        Assert.Contains("sound lose_audio", text);

        battle(0, 1, 0);
        // Quitting clears is_mission, destroys the banner and loads mainbar within 3.1 s.
        run("click button_quit", "wait 3.1");
        Assert.False(ingame.is_mission);
        Assert.Contains("banner destroyed", text);
        Assert.Contains("scene mainbar", text);
    }

    [Fact]
    public void rewards_count_pays_a_win_a_boss_win_a_loss_and_a_replayed_mission()
    {
        // Saved progress starts at 14 so the first paid mission counts as new.
        battle(1, 3, 0, "mission int 14");
        var game = find<ingame>();
        int paid(int type, int stage, int mission)
        {
            (ingame.cur_stage, ingame.cur_mission) = (stage, mission);
            // paid checks that rewards_count returns exactly what it adds to the money pref.
            int before = PlayerPrefs.GetInt("money"), reward = game.rewards_count(type);
            Assert.Equal(reward, PlayerPrefs.GetInt("money") - before);
            return reward;
        }
        // Win at (1,3): 1800 + 450 + 800 = 3050, which also moves progress to 15.
        Assert.Equal(1800 + 450 + 800, paid(0, 1, 3));
        Assert.Equal(15, PlayerPrefs.GetInt("mission"));
        // Boss win at (1,6): 3500 × 3/2 = 5250; at (2,12): 6200 × 2 = 12400; a loss of type 1 at
        // (2,3) pays 250, and replaying (1,1) pays 150.
        Assert.Equal((1800 + 900 + 800) * 3 / 2, paid(0, 1, 6));
        Assert.Equal((3600 + 1800 + 800) * 2, paid(0, 2, 12));
        Assert.Equal(50 + 200, paid(1, 2, 3));
        Assert.Equal(150, paid(0, 1, 1));
        Assert.Equal(36, PlayerPrefs.GetInt("mission"));
    }

    [Fact]
    public void markers_follow_the_enemy_ships_in_view_the_boss_and_the_aircraft()
    {
        battle(0, 1, 3);
        var enemy = enemies[0];
        // The enemy is moved ahead into view and scaled to 1.5, and the boss mark must sit over it
        // in viewport x and y to two places.
        enemy.transform.position = new Vector3(5, 0, 60);
        enemy.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        // Every aircraft is moved into view at once so each gets a placed mark.
        foreach (var air in GameObject.FindGameObjectsWithTag("air")) air.transform.position = new Vector3(-5, 10, 40);
        run("wait 1");
        var marks = find<mark_con>();
        Vector3 seen = Camera.main.WorldToViewportPoint(enemy.transform.position);
        Vector3 marked = Camera.main.WorldToViewportPoint(marks.boss_mark.transform.position);
        Assert.Equal(seen.x, marked.x, 2);
        Assert.Equal(seen.y, marked.y, 2);
        Assert.Contains(marks.enemy_mark_all, m => m.transform.localPosition != Vector3.zero);
        Assert.Equal(2, marks.b);
        Assert.Equal(2, marks.player_air_mark_all.Count(m => m.transform.localPosition != Vector3.zero));

        find<ship_born>().dead_ship();
        var plane = GameObject.FindGameObjectsWithTag("air")[0];
        // Twenty cloned planes, plus the two already flying, must be marked without mark_con
        // logging an error.
        for (int i = 0; i < 20; i++) Object.Instantiate(plane, plane.transform.position, plane.transform.rotation);
        run("wait 0.1");
        // After dead_ship no enemy mark may stay placed; a placed mark has a nonzero local
        // position.
        Assert.All(marks.enemy_mark_all, m => Assert.Equal(Vector3.zero, m.transform.localPosition));
        run("wait 0.5");
        Assert.Equal(22, marks.b);
        Assert.DoesNotContain("in mark_con", text);
    }

    [Fact]
    public void the_camera_follows_the_ship_orbits_with_the_control_pref_and_shakes_while_firing()
    {
        battle(0, 1, 0, "control float 0.5");
        run("axis Vertical 1", "wait 3");
        var cam = Camera.main.transform;
        Vector3 behind = player.transform.position + new Vector3(0, 3, 0) - cam.position;
        // The camera must sit 10 units from a point 3 above the ship.
        Assert.Equal(10, behind.magnitude, 1);
        float yaw = cam.eulerAngles.y;
        run("axis Mouse X 1", "wait 0.1", "axis Mouse X 0", "wait 0.04");
        // Expected yaw: 250 per second over three 1/30 s frames, scaled by the 0.5 control pref,
        // gives 12.5 degrees.
        Assert.Equal(3 * 250 / 30f * 0.5f, cam.eulerAngles.y - yaw, 1);
        Vector3 flat = cam.forward;
        flat.y = 0;
        // cam_dir is the camera's forward with y cleared but not renormalized.
        Assert.Equal(flat, player.cam_dir);
        run("key space", "wait 0.04");
        Assert.True(find<cam_con>().shake);
    }

    [Fact]
    public void effects_play_at_the_sound_volume_smoke_pieces_fall_and_go_and_the_shield_turns()
    {
        battle(0, 1, 0, "sound int 1");
        var effects = find<explosion_manager>();
        effects.do_hit_small(Vector3.zero);
        Assert.Equal(1, particles("hit_small"));
        // The small hit must play hitsound_b, and its volume is expected at 0.
        Assert.Equal(("hitsound_b", 0f), (AudioSource.Played.Last().clip.name, AudioSource.Played.Last().volume));
        effects.do_smoke_trail(3, new Vector3(0, 20, 0));
        run("wait 0.5");
        var smoke = PlayerLoop.SceneObjects.Where(o => o.name == "smoke_trail" && o.transform.parent == null).ToArray();
        Assert.Equal(3, smoke.Length);
        // All three smoke pieces must fall below their start height of 20 with trails on, and be
        // gone after 3.6 s.
        Assert.All(smoke, s => Assert.True(s.transform.position.y < 20 && s.GetComponent<TrailRenderer>().enabled));
        run("wait 3.1");
        Assert.All(smoke, s => Assert.False(s));

        run("key q", "wait 0.1");
        var sheild = player.sheild_clone.GetComponent<sheild_con>().sheild_obj.transform;
        Vector3 at = sheild.position;
        run("wait 1");
        Vector3 from = (at - player.transform.position).normalized, to = (sheild.position - player.transform.position).normalized;
        // The shield must turn 20 degrees about the ship in one second, measured in the water
        // plane.
        Assert.Equal(20, Mathf.Rad2Deg * System.MathF.Acos(Vector3.Dot(new Vector3(from.x, 0, from.z).normalized, new Vector3(to.x, 0, to.z).normalized)), 0);
        // Its height must follow cos(time) × 0.5 + 0.5 to one place.
        Assert.Equal(Mathf.Cos(Time.time) * 0.5f + 0.5f, sheild.position.y, 1);
    }

    [Fact]
    public void each_weapon_pattern_spawns_its_flying_projectiles_at_once_or_over_time()
    {
        battle(0, 1, 0);
        // A bare weapon_con on a layer-9 object at height 50, with one ammo template, isolates the
        // patterns from any ship.
        var gun = new GameObject("gun") { layer = 9 };
        gun.transform.position = new Vector3(0, 50, 0);
        var ammo = new GameObject("ammo");
        ammo.AddComponent<Collider>();
        ammo.AddComponent<paodan_con>();
        var weapon = gun.AddComponent<weapon_con>();
        weapon.ammo_type_all = new[] { ammo };
        run("wait 0.04");
        // The template itself must be inactive one frame later, so only clones are counted.
        Assert.False(ammo.activeSelf);
        void fire(System.Action pattern, int count, float seconds)
        {
            // Clearing earlier clones first keeps counts from adding up across patterns.
            foreach (var o in shells("ammo", 9)) Object.Destroy(o);
            run("wait 0.04");
            pattern();
            run($"wait {seconds}");
            var spawned = shells("ammo", 9);
            Assert.Equal(count, spawned.Length);
            // Damage 7.9 must arrive as 7, and speed, given as 30, must land between 30 and 39.
            Assert.All(spawned, s => Assert.Equal(7, s.GetComponent<paodan_con>().damage));
            Assert.All(spawned, s => Assert.InRange(s.GetComponent<paodan_con>().speed, 30, 39));
            Assert.Contains(spawned, s => s.transform.position != gun.transform.position);
        }
        // Patterns a, e, g and i must spawn at once; b and h need about 3.7 s for 36, c 2.1 s for
        // 20, d 2.1 s for 30, and f 1.1 s for one.
        fire(() => weapon.do_weapon_a(0, Vector3.forward, 30, 7.9f, 0), 9, 0.1f);
        fire(() => weapon.StartCoroutine(weapon.do_weapon_b(0, Vector3.forward, 30, 7.9f, 0)), 36, 3.7f);
        fire(() => weapon.StartCoroutine(weapon.do_weapon_c(0, Vector3.forward, 30, 7.9f, 0)), 20, 2.1f);
        fire(() => weapon.StartCoroutine(weapon.do_weapon_d(0, Vector3.forward, 30, 7.9f, 0)), 30, 2.1f);
        fire(() => weapon.do_weapon_e(0, Vector3.forward, 30, 7.9f, 0), 10, 0.1f);
        fire(() => weapon.StartCoroutine(weapon.do_weapon_f(0, Vector3.forward, 30, 7.9f, 0)), 1, 1.1f);
        fire(() => weapon.do_weapon_g(0, Vector3.forward, 30, 7.9f, 0), 1, 0.1f);
        fire(() => weapon.StartCoroutine(weapon.do_weapon_h(0, Vector3.forward, 30, 7.9f, 0)), 36, 3.7f);
        fire(() => weapon.do_weapon_i(0, Vector3.forward, 30, 7.9f, 0), 1, 0.1f);
    }
}
