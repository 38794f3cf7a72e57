/*
 * Follows the launch path through the logo, tutorial and loading scenes, and one menu button, by
 * advancing game time and reading the scene lines the host prints.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class launch_test : game_test
{
    [Fact]
    public void a_first_launch_goes_to_the_tutorial_and_a_later_one_to_the_menu()
    {
        start("logo");
        // The logo hands over between 1.9 s and 2.1 s; a first launch with no help pref goes to
        // help and sets control to 1.
        run("wait 1.9");
        Assert.DoesNotContain("scene help", text);
        run("wait 0.2");
        Assert.Contains("scene help", text);
        Assert.Equal(1f, PlayerPrefs.GetFloat("control"));

        start("logo", "help int 1");
        run("wait 2.1");
        // Both starts write to the same output, so only the text after the last scene logo line
        // belongs to the second launch.
        string second = text.Substring(text.LastIndexOf("scene logo"));
        Assert.Contains("scene mainbar", second);
        Assert.DoesNotContain("scene help", second);
    }

    [Fact]
    public void the_tutorial_shows_its_seven_pages_in_turn_then_goes_to_the_menu()
    {
        start("help", "music int 1");
        Assert.False(RenderSettings.fog);
        Assert.Contains("fade help0", text);
        Assert.Contains("play music_script", text);
        run("wait 0.5");
        Assert.Equal("ship_5", GameObject.FindWithTag("Player").name);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("air").Length);
        // Seconds that each page stays up, 43 s in all; the loop begins 2.1 s after the first
        // frame.
        int[] seconds = { 4, 5, 4, 12, 6, 6, 6 };
        run("wait 1.6");
        for (int page = 1; page <= 7; page++)
        {
            var shown = PlayerLoop.SceneObjects.Where(o => o.name.StartsWith("help_page_") && o.activeSelf).Select(o => o.name);
            Assert.Equal(new[] { "help_page_" + page }, shown);
            // The help pref is already 1 while the pages are still running.
            Assert.Equal(1, PlayerPrefs.GetInt("help"));
            run($"wait {seconds[page - 1]}");
        }
        Assert.Equal(0, ingame.player_ship_id);
        Assert.Contains("scene loading", text);
        Assert.Equal("mainbar", loading.levelname);
    }

    [Fact]
    public void loading_waits_a_second_then_loads_the_level_it_is_given()
    {
        loading.levelname = "battlefield";
        start("loading");
        // Loading switches scenes between 0.9 s and 1.1 s after it starts.
        run("wait 0.9");
        Assert.DoesNotContain("scene battlefield", text);
        run("wait 0.2");
        Assert.Contains("scene battlefield", text);
    }

    [Fact]
    public void a_button_sends_its_message_and_value_to_its_target()
    {
        start("mainbar", "help int 1");
        run("click ui_stage_02", "click ui_do_iap_3");
        Assert.Equal("STAGE 02", label("mission_stage_uilabel"));
        Assert.Contains("buy:pack_3", text);
    }
}
