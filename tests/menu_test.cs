/*
 * Exercises the main menu scene through clicks and waits. It covers the garage of ships 0 to 8,
 * buying ships and upgrades, settings, stage and mission selection, rating, help and quit. Each
 * test sets its starting prefs in start. Results are read back from labels, sprite names,
 * PlayerPrefs and the output the host prints.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class menu_test : game_test
{
    /// <summary>
    /// The sprite name, read as the on or off state of a setting button.
    /// </summary>
    static string sprite(string name) => obj(name).GetComponent<UISprite>().spriteName;

    /// <summary>
    /// A refusal shows up as the no_audio clip among all clips played so far in the test, not only
    /// the last one.
    /// </summary>
    static bool refused() => AudioSource.Played.Any(p => p.clip.name == "no_audio");

    [Fact]
    public void the_menu_starts_on_the_ship_pays_the_rating_reward_once_and_glides_to_the_ship()
    {
        start("mainbar", "help int 1", "rating int 1", "money int 100", "ship_id int 2");
        // A first launch writes these defaults for the resolution and the control value.
        Assert.Equal((720, 1280, 1f), (PlayerPrefs.GetInt("height"), PlayerPrefs.GetInt("width"), PlayerPrefs.GetFloat("control")));
        // Rating 1 pays 5000 on start: money goes from 100 to 5100, and rating moves to 2 so the
        // reward is not paid again.
        Assert.Equal((5100, 2), (PlayerPrefs.GetInt("money"), PlayerPrefs.GetInt("rating")));
        Assert.Equal(("DESTROYER", "STAGE 01", "HIGH", "5100"),
            (label("ship_name_uilabel"), label("mission_stage_uilabel"), label("graphic_uilabel"), label("money_uilabel")));
        run("wait 2");
        // After 2 s the camera has reached x = 40, compared to zero decimal places.
        Assert.Equal(40, obj("cam").transform.position.x, 0);

        // player_ship_id overrides ship_id 2; because rating is already 2, the second start leaves
        // money at 5100.
        ingame.player_ship_id = 4;
        start("mainbar");
        Assert.Equal(("HEAVY CRUISER", 5100), (label("ship_name_uilabel"), PlayerPrefs.GetInt("money")));
    }

    [Fact]
    public void settings_toggle_their_sprites_and_config_contrl_applies_them_each_second()
    {
        start("mainbar", "help int 1", "control float 1");
        run("click ui_music", "click ui_sound", "click ui_shadow", "click ui_control_add");
        // The music and sound prefs read 1 when their sprites show off, while the shadow pref
        // reads 1 when its sprite shows on; control goes from 1 to 1.1.
        Assert.Equal(("off", "off", "on", "1.1"), (sprite("ui_music"), sprite("ui_sound"), sprite("ui_shadow"), label("contrl_uilabel")));
        Assert.Equal((1, 1, 1), (PlayerPrefs.GetInt("music"), PlayerPrefs.GetInt("sound"), PlayerPrefs.GetInt("shadow")));
        // The settings take effect only at the once-a-second apply, so the wait is needed before
        // volume and shadows change.
        run("wait 1.1");
        Assert.Equal(0, obj("music").GetComponent<AudioSource>().volume);
        Assert.Equal(LightShadows.Hard, obj("light").GetComponent<Light>().shadows);
        run("click ui_music", "click ui_shadow", "wait 1");
        Assert.Equal(("on", "off"), (sprite("ui_music"), sprite("ui_shadow")));
        Assert.Equal(1, obj("music").GetComponent<AudioSource>().volume);
        Assert.Equal(LightShadows.None, obj("light").GetComponent<Light>().shadows);
    }

    [Fact]
    public void graphic_steps_through_its_three_resolutions_and_control_stays_within_its_bounds()
    {
        start("mainbar", "help int 1", "height int 720", "width int 1280", "control float 2");
        run("click ui_graphic");
        // Each click steps the resolution: 1280x720 (HIGH), then 896x504 (0.7 of that), then
        // 448x252 (0.35), then back to HIGH.
        Assert.Equal(("MID", 896, 504), (label("graphic_uilabel"), Screen.width, Screen.height));
        run("click ui_graphic");
        Assert.Equal(("LOW", 448, 252), (label("graphic_uilabel"), Screen.width, Screen.height));
        run("click ui_graphic");
        Assert.Equal(("HIGH", 1280, 720), (label("graphic_uilabel"), Screen.width, Screen.height));
        run("click ui_control_add");
        // At 2, the add button leaves control unchanged.
        Assert.Equal(2f, PlayerPrefs.GetFloat("control"));
        // Twenty-five steps of 0.1 down from 2 would reach −0.5, but the value stops at 0.1.
        for (int i = 0; i < 25; i++) run("click ui_control_sub");
        Assert.Equal("0.1", label("contrl_uilabel"));
    }

    [Fact]
    public void refresh_ship_shows_an_owned_ship_with_its_upgrades_and_a_locked_ship_with_its_price()
    {
        start("mainbar", "help int 1", "money int 500", "ship_id int 1", "shiplv1speed int 2");
        Assert.Equal("FRIGATE", label("ship_name_uilabel"));
        Assert.Equal("3.6", label("ship_speed_uilabel"));
        Assert.Equal("2", label("speed_level_uilabel"));
        // Upgrade price is a base per ship times the level plus one: ship 1's base is 2250, so
        // speed at level 2 costs 2250 × 3 = 6750 and armor at level 0 costs 2250.
        Assert.Equal("6750", label("speed_price_uilabel"));
        Assert.Equal("2250", label("armor_price_uilabel"));
        Assert.Equal("500", label("money_uilabel"));
        Assert.Equal("1", label("air_count_uilabel"));
        Assert.True(obj("ui_upgrade_speed").activeSelf && obj("ship_upgrade_bar").activeSelf);
        Assert.False(obj("ship_lock").activeSelf || obj("ui_buy_ship").activeSelf || obj("ui_ship_back").activeSelf);

        run("click ui_next_ship");
        // Ship 2 is not owned, so it shows the lock, the buy button and its price, and hides the
        // upgrade controls.
        Assert.Equal("DESTROYER", label("ship_name_uilabel"));
        Assert.Equal("60000", label("ship_price_uilabel"));
        Assert.True(obj("ship_lock").activeSelf && obj("ui_buy_ship").activeSelf && obj("ship_price_bar").activeSelf);
        Assert.False(obj("ui_upgrade_speed").activeSelf || obj("ship_upgrade_button").activeSelf);
    }

    [Fact]
    public void the_garage_goes_from_ship_0_to_ship_8_and_back_to_the_owned_ship()
    {
        start("mainbar", "help int 1", "ship_id int 1");
        // From ship 1, the second previous click leaves the garage at ship 0.
        run("click ui_previouse_ship", "click ui_previouse_ship");
        Assert.Equal("CORVETTE", label("ship_name_uilabel"));
        // Ten next clicks from ship 0 stop at ship 8.
        for (int i = 0; i < 10; i++) run("click ui_next_ship");
        Assert.Equal("DREADNOUGHT", label("ship_name_uilabel"));
        run("click ui_ship_back");
        Assert.Equal("FRIGATE", label("ship_name_uilabel"));
        Assert.False(obj("ui_ship_back").activeSelf);
    }

    [Fact]
    public void a_ship_is_bought_with_enough_money_and_refused_without()
    {
        start("mainbar", "help int 1", "money int 40000");
        // Ship 2 costs 60000, which is more than 40000, so the purchase is refused and nothing
        // changes.
        run("click ui_next_ship", "click ui_next_ship", "click ui_buy_ship");
        Assert.True(refused());
        Assert.Equal((0, 40000), (PlayerPrefs.GetInt("ship_id"), PlayerPrefs.GetInt("money")));
        run("click ui_previouse_ship", "click ui_buy_ship");
        // Ship 1 costs 30000: 40000 − 30000 leaves 10000, and its upgrades now show.
        Assert.Equal((1, 10000), (PlayerPrefs.GetInt("ship_id"), PlayerPrefs.GetInt("money")));
        Assert.True(obj("ui_upgrade_speed").activeSelf);
    }

    [Fact]
    public void an_upgrade_costs_more_at_each_level_and_is_refused_with_the_video_icon_without_money()
    {
        start("mainbar", "help int 1", "money int 3000", "shiplv0armor int 2");
        run("click ui_upgrade_speed");
        // Ship 0's base is 750, so speed at level 0 costs 750; the expected balance is 3000 − 750
        // + 1 = 2251, and the next level is priced 750 × 2 = 1500.
        Assert.Equal((1, 3000 - 750 + 1), (PlayerPrefs.GetInt("shiplv0speed"), PlayerPrefs.GetInt("money")));
        Assert.Equal("1500", label("speed_price_uilabel"));
        run("click ui_upgrade_armor");
        // Armor at level 2 costs 750 × 3 = 2250, which leaves 2251 − 2250 + 1 = 2.
        Assert.Equal((3, 2251 - 2250 + 1), (PlayerPrefs.GetInt("shiplv0armor"), PlayerPrefs.GetInt("money")));
        run("click ui_upgrade_damage", "click ui_upgrade_reload");
        Assert.True(refused());
        // With 2 coins left, damage and reload both stay at level 0, and the video icon appears
        // instead.
        Assert.Equal((0, 0, 2), (PlayerPrefs.GetInt("shiplv0damage"), PlayerPrefs.GetInt("shiplv0reload"), PlayerPrefs.GetInt("money")));
        Assert.True(obj("upgrade_icon").activeSelf);
    }

    [Fact]
    public void stages_show_their_missions_locked_and_completed_by_the_mission_pref()
    {
        // Mission 14 covers all twelve missions of stage 1 and two of stage 2.
        start("mainbar", "help int 1", "mission int 14");
        bool[] locks() => PlayerLoop.SceneObjects.Where(o => o.name == "lock").Select(o => o.activeSelf).ToArray();
        bool[] marks() => PlayerLoop.SceneObjects.Where(o => o.name == "complete").Select(o => o.activeSelf).ToArray();
        Assert.All(locks(), Assert.False);
        Assert.All(marks(), Assert.True);
        run("click ui_stage_02");
        Assert.Equal("STAGE 02", label("mission_stage_uilabel"));
        // In stage 2, missions past index 2 are locked and the first two are complete; index 2 is
        // open but not yet complete.
        Assert.Equal(Enumerable.Range(0, 12).Select(i => i > 2), locks());
        Assert.Equal(Enumerable.Range(0, 12).Select(i => i < 2), marks());
        var percent = PlayerLoop.SceneObjects.Where(o => o.name == "stage_complete").Select(o => o.GetComponent<UILabel>().text);
        // Stage 2 shows 2 of 12 missions done, that is 16.67 %; later stages show 0.
        Assert.Equal(new[] { "100.00 %", "16.67 %", "0.00 %", "0.00 %", "0.00 %", "0.00 %" }, percent);
    }

    [Fact]
    public void a_locked_mission_is_refused_and_an_open_one_starts_the_battle()
    {
        start("mainbar", "help int 1", "mission int 12", "ship_id int 1");
        // Mission 12 opens only the first mission of stage 2, so mission 02 is refused and no
        // loading begins.
        run("click ui_stage_02", "click ui_mission_02", "wait 3");
        Assert.True(refused());
        Assert.DoesNotContain("scene loading", text);
        run("click ui_mission_01", "wait 1.9");
        Assert.Contains("tween mission_bar reverse", text);
        Assert.Contains("tween dangban1 reverse", text);
        // Choosing STAGE 02, mission 01 with ship 1 sets cur_stage 1, cur_mission 1 and
        // player_ship_id 1.
        Assert.Equal((true, 1, 1, 1), (ingame.is_mission, ingame.cur_stage, ingame.cur_mission, ingame.player_ship_id));
        Assert.DoesNotContain("scene loading", text);
        // Loading begins between 1.9 s and 3.2 s after the click.
        run("wait 1.3");
        Assert.Contains("scene loading", text);
        Assert.Contains("scene battlefield", text);
    }

    [Fact]
    public void rating_help_and_quit_buttons()
    {
        start("mainbar", "help int 1");
        run("click ui_go_rating");
        // Going to rate sets rating to 1; the next start then pays 5000 from 0 and moves rating to
        // 2.
        Assert.Equal(1, PlayerPrefs.GetInt("rating"));
        Assert.False(obj("rating_bar").activeSelf);
        start("mainbar");
        Assert.Equal((2, 5000), (PlayerPrefs.GetInt("rating"), PlayerPrefs.GetInt("money")));
        run("click ui_no_rating");
        Assert.Equal(2, PlayerPrefs.GetInt("rating"));
        Assert.False(obj("rating_bar").activeSelf);

        run("click ui_go_help", "wait 3.2");
        Assert.Contains("scene help", text);
        start("mainbar");
        // Quit is requested between 1.9 s and 2.1 s after the click.
        run("click ui_quit", "wait 1.9");
        Assert.False(PlayerLoop.QuitRequested);
        run("wait 0.2");
        Assert.True(PlayerLoop.QuitRequested);
    }
}
