/*
 * Daily-login and shrine tests. Each one opens a saved playthrough in MainScene through MainAt,
 * then clicks through the panels. The command "clock +86400" moves the game clock past a day
 * boundary, and "clock stop" halts it. Results are read from the profile, PlayerPrefs and named UI
 * objects, so each step depends on the clicks and clock moves before it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServerTests : Session
{
    /// <summary>
    /// The number of seconds in a day. Save times are set relative to day boundaries built from it.
    /// </summary>
    private const int Day = 86400;

    [Fact]
    public void DailyLoginClaimsTheDaysRewardAndOutfitsAndSavesIt()
    {
        MainAt(2, 2);
        Assert.True(Obj("sevenPanel") && Obj("day1").GetComponent<Button>().enabled);
        Do("click SevenDayConnect.functionDayes 1");
        Assert.Equal(10500, Profile.playerForever._gold);
        Assert.Equal(1, PlayerPrefs.GetInt("sevenDayNum"));
        Assert.Equal("恭喜您获得奖励：金币x500", TextOf("textPanelText"));
        // Moving the clock a day forward before reopening the panel is what makes day 2 claimable
        // while day 1 stays disabled.
        Do("click SevenDayConnect.functionQuit", "wait 0.5", "clock +86400", "click mainManager.functionDengLU", "wait 0.1");
        Assert.False(Obj("day1").GetComponent<Button>().enabled);
        Do("click SevenDayConnect.functionDayes 2");
        Assert.Contains("205", Profile.playerForever._clothArray);
        Assert.Equal(10, Profile.playerForever._diamond);
        // The panel is reopened without moving the clock, so day 3 stays shut and only one day can
        // be claimed per day.
        Do("click SevenDayConnect.functionQuit", "wait 0.5", "click mainManager.functionDengLU", "wait 0.1");
        Assert.False(Pressable("SevenDayConnect.functionDayes 3"));
    }

    [Fact]
    public void ANewDayComesAfterMidnightAndAMissedDayRestartsTheRow()
    {
        long now = P.Clock.Now;
        // This sets the save time to noon yesterday. With now = 1,000,000, now % Day = 49,600, so
        // midnight is 950,400 and half a day earlier is 907,200.
        Profile.playerForever._localSaveTime = (int)(now - now % Day - Day / 2);
        Profile.playerForever._sevenDayNum = 3;
        MainAt(2, 2);
        Assert.True(Pressable("SevenDayConnect.functionDayes 4"));
        Profile.playerForever._localSaveTime = (int)now;
        Do("load MainScene", "wait 0.1");
        Assert.Null(Obj("sevenPanel"));
        // A save time two days and ten seconds back skips a whole day. That resets the row to 0
        // and sets the break flag.
        Profile.playerForever._localSaveTime = (int)(now - 2 * Day - 10);
        Do("load MainScene", "wait 0.1");
        Assert.Equal(0, Profile.playerForever._sevenDayNum);
        Assert.True(Profile.playerForever._dailyDaysBreak);
        Assert.True(Pressable("SevenDayConnect.functionDayes 1"));
    }

    [Fact]
    public void DailyLoginWithoutTheServerShowsNoConnectionWhenOpenedByHand()
    {
        MainAt(2, 2);
        // With the clock stopped, opening the daily panel by hand shows the no-connection object
        // instead of the online view.
        Do("click SevenDayConnect.functionQuit", "wait 0.5", "clock stop", "click mainManager.functionDengLU", "wait 0.1");
        Assert.True(Obj("noConnectObj"));
        Assert.Null(Obj("onlineVisible"));
    }

    [Fact]
    public void ShrineGivesOneFreeDrawOfEachADayThenRisingCostsAndNoticesWhenShort()
    {
        MainAt(2, 2, p => p.playerForever._diamond = 30);
        Do("click mainManager.functionShengshe", "wait 0.1");
        Assert.True(Obj("online") && Obj("freeGoldButton"));
        int items = Profile.playerForever._itemDict.Count, gold = Profile.playerForever._gold;
        Do("click shensheManager.functioncurrency 0");
        Assert.True(Obj("chestAlert"));
        // The free gold draw yields either an item or gold, so either count may grow.
        Assert.True(Profile.playerForever._itemDict.Count > items || Profile.playerForever._gold > gold);
        Assert.Equal("98", TextOf("goldButtonText"));
        gold = Profile.playerForever._gold;
        Do("click shensheManager.closeAlert", "click shensheManager.functioncurrency 0");
        // The paid draw costs 98 but may pay back 200 gold, so the change is -98 or +102. The
        // price then rises to 107.
        Assert.Contains(Profile.playerForever._gold - gold, new[] { -98, -98 + 200 });
        Assert.Equal("107", TextOf("goldButtonText"));
        Do("click shensheManager.functioncurrency 1", "click shensheManager.functioncurrency 1");
        // Two diamond draws leave 2 of the 30 diamonds. A third draw then raises the shortage
        // notice.
        Assert.Equal(2, Profile.playerForever._diamond);
        Do("click shensheManager.functioncurrency 1");
        Assert.True(Obj("noMoneyAlert") && Obj("noDiamond"));
        Assert.Equal(2, Profile.playerForever._freeDiamondShrine);
        Do("click shensheManager.functionToStore 0", "wait 0.1");
        Assert.Equal("storeScene", UnityEngine.StandIn.Runtime.ActiveScene);
        // On the same day the free gold draw is used up, so the buy button shows. A day later the
        // free draw returns.
        Do("load MainScene", "click mainManager.functionShengshe", "wait 0.1");
        Assert.True(Obj("buyGoldButton"));
        Do("clock +86400", "load MainScene", "click mainManager.functionShengshe", "wait 0.1");
        Assert.True(Obj("freeGoldButton"));
    }
}
