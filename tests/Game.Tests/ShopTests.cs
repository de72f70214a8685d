// Tests of the shop, battle and dungeon jobs, through the Player and the game's own code against the stand-in servers (login.txt and shop.txt): buying stamina.
using Xunit;

public class ShopTests
{
    const string A = PlayerRun.ANCHOR;
    const string BOX = PlayerRun.MESSAGE_BOX;

    [Fact]
    public void BuyingStaminaAsksWithThePriceAndTheReplyChangesTheDiamonds()
    {
        using (PlayerRun run = new PlayerRun("shop.txt"))
        {
            string shown = run.Play(PlayerRun.TO_TOWN + "tap " + A + "/PanelUI/btnBuyStamina\"\nframes 20\nshow " + BOX + "\"\ntap " + BOX + "/MessageBox/ButtonOK\"\nframes 30\nshow " + A + "/PanelUI\"");
            Assert.Contains("lbContent \"是否花费20个钻石购买60点体力？\"", shown);
            CMD_G_BuyStatmina sent = Converter.Bytes2Struct<CMD_G_BuyStatmina>(run.Server.WaitFor(StandInServer.GAME, 31300, 102010, 0).data);
            Assert.Equal(-20, sent.iDiamod);
            Assert.Contains("m_lbDiamond \"60\"", shown);
            Assert.Contains("sldStamina \"120/100\"", shown);
        }
    }
}
