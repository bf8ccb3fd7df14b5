/*
 * Checks the red packet flow on the menu: the first packet for new players, the amount paid from a
 * table indexed by redPacket_Index, the 19.5 cap that turns packets off, and the withdraw panel.
 * Amounts land in the saved allMoney, and the isOpenRedPacket flag decides whether the menu shows
 * its packet buttons.
 */
using lygame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RedPacketTests
{
    [Fact]
    public void NewPlayerPacketOpensByAdOnce()
    {
        Harness.Boot();
        var packet = Object.FindObjectOfType<RedPacketPanelCol>();
        Assert.Equal(RedTypes.newPeopleRed, packet.redTypes);
        // The first child of RedPacketTypes is the style used for the newPeopleRed packet.
        Assert.True(packet.RedPacketTypes.GetChild(0).gameObject.activeSelf);

        Harness.Run("click Canvas/RedPacketPanel/btnOpen");
        Assert.False(Harness.Find("Canvas/RedPacketPanel"));
        Assert.Equal("3.08元", Harness.Find("Canvas/OpendRedPacketPanel/txtMoney").GetComponent<Text>().text);
        var saved = XR_DataManager.Instance.ReadJsonData();
        Assert.True(saved.isFirstRedPacket);
        Assert.Equal(3.08, saved.allMoney, 2);
        Harness.Run("click Canvas/OpendRedPacketPanel/btnClose");
        Assert.False(Harness.Find("Canvas/OpendRedPacketPanel"));

        // Once isFirstRedPacket is saved as true, HB_Col no longer reopens the packet panel, so
        // the new-player packet is paid only once.
        Object.FindObjectOfType<XR_MainPanel>().HB_Col();
        Assert.False(Harness.Find("Canvas/RedPacketPanel"));
    }

    [Theory]
    [InlineData(0, 5.0, 3.08)]
    [InlineData(41, 5.0, 0.01)]
    [InlineData(3, 18.0, 0.01)]
    [InlineData(3, 19.495, 0.01)]
    public void PacketAmountFollowsTheTableAndTheCap(int index, double money, double expected)
    {
        Harness.Boot(d => { d.redPacket_Index = index; d.allMoney = money; d.isFirstRedPacket = true; });
        // Index 0 pays 3.08 and index 41 pays 0.01. With 18.0 saved, the total of 18.01 stays
        // under the cap and packets stay on. With 19.495 saved, adding 0.01 gives 19.505, which
        // reaches 19.5 and turns packets off.
        Object.FindObjectOfType<OpendRedPacketPanelCol>(true).ActiveOpendRedPanel(RedTypes.xjRed);
        Assert.Equal(money + expected, Harness.Data.allMoney, 3);
        Assert.Equal(money + expected >= 19.5, !Harness.Data.isOpenRedPacket);
    }

    [Fact]
    public void MenuHidesThePacketButtonsAtTheCap()
    {
        Harness.Boot(d => { d.allMoney = 19.5; d.isFirstRedPacket = true; });
        Assert.False(Harness.Data.isOpenRedPacket);
        Assert.False(Harness.Find("Canvas/MainPanel/btnLingHB"));
        Assert.False(Harness.Find("Canvas/MainPanel/btnTX"));
        Assert.False(Harness.Find("Canvas/MainPanel/imgHB"));
    }

    [Fact]
    public void WithdrawPanelShowsMoneyHighlightsTheAmountAndRefuses()
    {
        Harness.Boot(d => { d.allMoney = 3.5; d.isFirstRedPacket = true; });
        Harness.Run("click Canvas/MainPanel/btnTX");
        var panel = Object.FindObjectOfType<TiXianPanelCol>();
        Assert.Equal("3.50元", panel.txtHBMoney.text);
        // The choice marker starts under the first amount and moves under whichever amount is
        // clicked. The chosen amount's text is drawn in white and the others in the second color.
        Assert.Same(panel.TXJEBtns.GetChild(0), panel.imgChoose.transform.parent);

        Harness.Run("click Canvas/TiXianPanel/TXJEBtns/amount2");
        Assert.Same(panel.TXJEBtns.GetChild(2), panel.imgChoose.transform.parent);
        Assert.Contains("#FFFFFFFF>50.0元", panel.TXJEBtns.GetChild(2).Find("txtMoney").GetComponent<Text>().text);
        Assert.Contains("#7686F3FF>80.0元", panel.TXJEBtns.GetChild(3).Find("txtMoney").GetComponent<Text>().text);

        Harness.Run("click Canvas/TiXianPanel/btnTX");
        // With 3.50 saved against a chosen 50.0, the withdraw click is refused with this toast.
        Assert.Equal("提现金额不足", LyGames.LastToast);
        Harness.Run("click Canvas/TiXianPanel/btnTXJL");
        Assert.True(Harness.Find("Canvas/TXJLPanel"));
    }
}
