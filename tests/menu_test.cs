using UnityEngine;
using Xunit;

public class menu_test : game_test
{
    [Fact]
    public void refresh_ship_shows_an_owned_ship_with_its_upgrades_and_a_locked_ship_with_its_price()
    {
        start("mainbar", "help int 1", "money int 500", "ship_id int 1", "shiplv1speed int 2");
        Assert.Equal("FRIGATE", label("ship_name_uilabel"));
        Assert.Equal("3.6", label("ship_speed_uilabel"));
        Assert.Equal("2", label("speed_level_uilabel"));
        Assert.Equal("6750", label("speed_price_uilabel"));
        Assert.Equal("2250", label("armor_price_uilabel"));
        Assert.Equal("500", label("money_uilabel"));
        Assert.Equal("1", label("air_count_uilabel"));
        Assert.True(obj("ui_upgrade_speed").activeSelf && obj("ship_upgrade_bar").activeSelf);
        Assert.False(obj("ship_lock").activeSelf || obj("ui_buy_ship").activeSelf || obj("ui_ship_back").activeSelf);

        run("click ui_next_ship");
        Assert.Equal("DESTROYER", label("ship_name_uilabel"));
        Assert.Equal("60000", label("ship_price_uilabel"));
        Assert.True(obj("ship_lock").activeSelf && obj("ui_buy_ship").activeSelf && obj("ship_price_bar").activeSelf);
        Assert.False(obj("ui_upgrade_speed").activeSelf || obj("ship_upgrade_button").activeSelf);
    }
}
