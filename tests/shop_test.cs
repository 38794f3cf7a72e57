/*
 * Covers coin packs, one-time packs, the free-coin timer, rewarded videos and the ads a battle
 * shows. GoogleIAB.Pay decides whether a purchase is paid. Pay is static, so the one test that
 * allows payment restores the refusing delegate in finally. Rewards are checked through the money
 * pref, labels and the lines the host prints.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using Prime31;
using UnityEngine;
using Xunit;

public class shop_test : game_test
{
    static int money => PlayerPrefs.GetInt("money");

    [Fact]
    public void a_coin_pack_is_refused_unpaid_and_when_billing_pays_it_is_granted_then_consumed_next_time()
    {
        start("mainbar", "help int 1", "money int 100");
        run("wait 0.1", "click ui_do_iap_0", "wait 0.1");
        // While Pay returns false, pack_0 is refused and money stays at 100.
        Assert.Contains("purchase pack_0 refused: not paid", text);
        Assert.Equal(100, money);
        GoogleIAB.Pay = product => true;
        try
        {
            run("click ui_do_iap_6", "wait 0.1");
            // The one-time one_2499 pack pays 250000, taking money from 100 to 250100; it also
            // sets its own pref and didiap, and hides its button.
            Assert.Equal((250100, 1, 1), (money, PlayerPrefs.GetInt("one_2499"), PlayerPrefs.GetInt("didiap")));
            Assert.False(obj("ui_do_iap_6").activeSelf);
            // On the next start the owned one_2499 purchase is consumed without paying again.
            start("mainbar");
            run("wait 0.1");
            Assert.Contains("one_2499", GoogleIAB.Consumed);
            Assert.Equal(250100, money);
            run("click ui_do_iap_0", "wait 0.1");
            // pack_0 pays 10000 once billing accepts it.
            Assert.Equal(260100, money);
            Assert.DoesNotContain("error:", text);
        }
        finally
        {
            // Put back in finally so later tests start refusing again, even if an assertion above
            // throws.
            GoogleIAB.Pay = product => false;
        }
    }

    [Fact]
    public void iab_com_pays_each_pack_and_marks_the_one_time_packs_whose_buttons_follow_their_prefs()
    {
        start("mainbar", "help int 1");
        var iab = find<iab_con>();
        bool[] buttons() => new[] { iab.button_one_2499.activeSelf, iab.button_one_9999.activeSelf, iab.button_one_19999.activeSelf };
        // At the start only one_19999 is hidden; it shows once the first two one-time packs are
        // bought, and hides again after it is bought itself.
        Assert.Equal(new[] { true, true, false }, buttons());
        // Coins paid per iab_id index; indexes 6 to 8 are the one-time packs.
        int[] paid = { 10000, 29000, 60000, 125000, 310000, 650000, 250000, 1000000, 2500000 };
        for (int i = 0; i < 9; i++)
        {
            int before = money;
            iab.iab_com(iab.iab_id[i]);
            Assert.Equal(paid[i], money - before);
            if (i == 7) Assert.Equal(new[] { false, false, true }, buttons());
        }
        Assert.Equal((1, 1, 1), (PlayerPrefs.GetInt("one_2499"), PlayerPrefs.GetInt("one_9999"), PlayerPrefs.GetInt("one_19999")));
        Assert.Equal(new[] { false, false, false }, buttons());
    }

    [Fact]
    public void without_a_key_billing_is_not_supported_and_the_shop_button_hides()
    {
        start("logo", "help int 1");
        PlayerLoop.Load("mainbar");
        // A blank product key, set before the first frame, makes billing unsupported and hides the
        // shop button.
        find<iab_con>().product_key = "";
        run("wait 0.1");
        Assert.False(obj("iab_button").activeSelf);
    }

    [Fact]
    public void free_coins_count_down_each_second_and_their_video_pays_2000()
    {
        // The given number of seconds before now, written as an invariant-culture string pref.
        string ago(int seconds) => DateTime.Now.AddSeconds(-seconds).ToString(CultureInfo.InvariantCulture);
        start("mainbar", "help int 1", "money int 100", "nextmulti int 1", "freetime string " + ago(10), "setmultitime string " + ago(60));
        run("wait 1.1");
        // With freetime 10 s ago and setmultitime 60 s ago, 39 to 40 s remain; with setmultitime
        // 6000 s ago, 24 to 25 s remain.
        Assert.InRange(label("next_time_uilabel"), "FREE COINS IN:39 s", "FREE COINS IN:40 s");
        Assert.Equal("ADS+2000", label("free_coin_label"));
        run("click ui_free_coin_0");
        // The free-coin video pays 2000, from 100 to 2100, and the money label follows.
        Assert.Equal(2100, money);
        Assert.Equal("2100", label("money_uilabel"));

        start("mainbar", "help int 1", "nextmulti int 1", "freetime string " + ago(10), "setmultitime string " + ago(6000));
        run("wait 1.1");
        Assert.InRange(label("next_time_uilabel"), "FREE COINS IN:24 s", "FREE COINS IN:25 s");
    }

    [Fact]
    public void video_icons_and_requests_pay_their_rewards_when_the_video_ends()
    {
        start("mainbar", "help int 1", "money int 0");
        // With no money the upgrade is refused; its video icon then pays 5000 and hides.
        run("click ui_upgrade_speed", "click upgrade_icon", "wait 0.1");
        Assert.Equal((5000, "5000"), (money, label("money_uilabel")));
        Assert.False(obj("upgrade_icon").activeSelf);
        // The First video pays 5000, the Buy video 50000, and the Ship video logs its callback
        // with 0.
        AdVedioCallBack.Instance.Request(AdVedioCallBack.Video.First);
        run("wait 0.1");
        Assert.Equal(10000, money);
        AdVedioCallBack.Instance.Request(AdVedioCallBack.Video.Buy);
        run("wait 0.1");
        Assert.Equal(60000, money);
        AdVedioCallBack.Instance.Request(AdVedioCallBack.Video.Ship);
        run("wait 0.1");
        Assert.Contains("ship callback 0", text);

        ingame.is_mission = true;
        start("battlefield", "help int 1");
        run("wait 2.2");
        // After rewards_count(1) in battle, the end icon's video logs its callback with 50.
        find<ship_born>().ingame.rewards_count(1);
        run("click end_icon", "wait 0.1");
        Assert.Contains("end callback 50", text);
    }

    [Fact]
    public void battles_load_an_interstitial_show_it_after_the_report_refresh_the_banner_and_remove_it_on_quit()
    {
        ingame.is_mission = true;
        start("battlefield", "help int 1");
        // A mission battle sets showad and the ad pref, and loads an interstitial at once.
        Assert.Equal((true, 1), (loading.showad, PlayerPrefs.GetInt("ad")));
        Assert.Contains("interstitial loaded", text);
        run("wait 2.2");
        find<cam_con>().ship_con.hp_con.GetDamage(1000);
        // After 1000 damage and the report, the banner is removed and the interstitial is used up.
        run("wait 8.5");
        Assert.Contains("banner destroyed", text);
        Assert.Contains("interstitial shown", text);
        Assert.False(AdMobAndroid.isInterstitialReady());

        loading.showad = false;
        start("battlefield", "help int 1");
        // The banner refreshes by about 40 s into a battle.
        run("wait 40.1");
        Assert.Contains("banner refreshed", text);

        loading.showad = false;
        // With didiap set, the battle sets no ad, and there is no banner refresh in this run's
        // output.
        start("battlefield", "help int 1", "didiap int 1");
        run("wait 40");
        Assert.False(loading.showad);
        Assert.DoesNotContain("banner refreshed", text.Substring(text.LastIndexOf("scene battlefield")));
    }
}
