/*
 * Drives the house ad in the main menu through the game host. An ad server is started once for the
 * class and is reached by pointing the process-wide HTTP proxy at it. Each test puts the saved
 * proxy back on dispose. The tests check how long the ad plane waits before it shows, that clicks
 * are refused while it is up, that a mouse-up closes it or opens its link, that textures are
 * cached, and how the next ad is picked by weight.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class house_ad_test : game_test
{
    /// <summary>
    /// Started once for the whole class; the returned number is the port that reach points the
    /// proxy at, so the tests that reach it share one server.
    /// </summary>
    static readonly int server = AdServer.Start(0);
    /// <summary>
    /// Saved per instance before a test changes the proxy, so that Dispose can restore it.
    /// </summary>
    readonly IWebProxy proxy = HttpClient.DefaultProxy;

    /// <summary>The game reaches the ad server, or a port where nothing listens, through its proxy
    /// setting.</summary>
    static void reach(int port) => HttpClient.DefaultProxy = new WebProxy($"http://127.0.0.1:{port}");

    static bool shown => obj("ad_plane").activeSelf;

    public override void Dispose()
    {
        // The proxy is static, so without this restore any later test would still go through this
        // test's proxy.
        HttpClient.DefaultProxy = proxy;
        base.Dispose();
    }

    [Fact]
    public void the_house_ad_shows_after_its_delay_closes_opens_its_url_and_comes_from_the_cache_next_time()
    {
        reach(server);
        start("mainbar", "help int 1");
        // On a first launch the plane is still hidden at 5.5 s and shown by 7 s, so the delay
        // falls between the two.
        run("wait 5.5");
        Assert.False(shown);
        run("wait 1.5");
        Assert.True(shown);
        Assert.Equal(800, obj("ad_plane").GetComponent<Renderer>().material.mainTexture.width);
        run("click ui_music");
        Assert.Contains("the screen takes no click now", text);
        // A mouse-up at 1152,648 closes the plane, and the UI camera takes input again.
        run("mouseup 1152 648", "wait 0.1");
        Assert.False(shown);
        Assert.True(find<UICamera>().enabled);

        // Snapshot of the cache taken before the reload; every non-null picture in it must still
        // be in the cache afterwards.
        var pictures = lduniad.tex_cache.ToArray();
        PlayerLoop.Load("mainbar");
        // last_show_time is left from the first show, so after the reload the plane stays hidden
        // through 118 s and shows by 121 s.
        run("wait 118");
        Assert.False(shown);
        run("wait 3");
        Assert.True(shown);
        // Only one line of output starts with the ad_info key, so the list was not printed a
        // second time.
        Assert.Single(text.Split('\n'), line => line.StartsWith("{\"ad_info\""));
        Assert.All(pictures.Where(p => p != null), p => Assert.Contains(p, lduniad.tex_cache));
        run("mouseup 640 360", "wait 0.1");
        Assert.Matches("open http://adserver.example/go/(harbor|fleet)", text);
        Assert.False(shown);
    }

    [Fact]
    public void a_narrow_picture_is_fetched_again_and_later_launches_wait_three_seconds()
    {
        reach(server);
        start("mainbar", "help int 1");
        run("wait 1");
        var ad = find<lduniad>();
        // After swapping in a 600-wide picture and clearing its cache slot, the plane shows an
        // 800-wide texture, so the picture was fetched again.
        ad.ad_tex = new Texture2D(600, 300);
        lduniad.tex_cache[ad.cur_ad_id] = null;
        run("wait 7");
        Assert.True(shown);
        Assert.Equal(800, obj("ad_plane").GetComponent<Renderer>().material.mainTexture.width);

        // With last_show_time zeroed and the scene reloaded as a later launch, the plane is hidden
        // at 2.5 s and shown by 4 s.
        lduniad.last_show_time = 0;
        PlayerLoop.Load("mainbar");
        run("wait 2.5");
        Assert.False(shown);
        run("wait 1.5");
        Assert.True(shown);
    }

    [Fact]
    public void without_the_ad_server_the_menu_plays_on_with_no_ad()
    {
        // Binding to port 0 and then stopping leaves a free port number where nothing listens.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        reach(port);
        start("mainbar", "help int 1");
        run("wait 8", "click ui_music");
        Assert.Null(lduniad.ad_info_cache);
        Assert.False(shown);
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
    }

    [Fact]
    public void get_next_show_ad_id_picks_by_weight_leaves_out_only_first_ads_after_a_show_and_else_picks_any()
    {
        start("logo");
        var ad = new GameObject("ad").AddComponent<lduniad>();
        lduniad.showed_ad_id = new[] { 99 };
        ad_info entry(float weight, int only_first) => new ad_info { weight = weight, only_first = only_first };
        // Installs the given ads as the cache, calls get_next_show_ad_id 600 times and counts how
        // often each index lands in cur_ad_id.
        int[] picks(params ad_info[] ads)
        {
            lduniad.ad_info_cache = new ad_all { ad_info = ads };
            var count = new int[ads.Length];
            for (int i = 0; i < 600; i++)
            {
                ad.get_next_show_ad_id();
                count[ad.cur_ad_id]++;
            }
            return count;
        }
        // Weights 1 and 3 give index 1 about three quarters of 600, that is 450.
        Assert.InRange(picks(entry(1, 0), entry(3, 0))[1], 400, 500);
        // With every weight at zero the pick is even, about 200 each.
        Assert.All(picks(entry(0, 0), entry(0, 0), entry(0, 0)), n => Assert.InRange(n, 150, 250));
        lduniad.last_show_time = 5;
        // Once last_show_time is non-zero, the only_first entry is never picked, even with the
        // higher weight.
        Assert.Equal(new[] { 0, 600 }, picks(entry(5, 1), entry(1, 0)));
        lduniad.showed_ad_id = new[] { 99, 1 };
        // Even with ad 1 listed as shown, both equal-weight ads are still picked at least once.
        Assert.All(picks(entry(1, 0), entry(1, 0)), n => Assert.InRange(n, 1, 599));
    }
}
