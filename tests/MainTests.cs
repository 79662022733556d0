/*
 * Drives the main screen through the Session helpers and checks what each visit leads to. MainAt
 * opens the main scene with an optional profile edit; its second argument is the month shown, as
 * the HUD test reads 十一月 for 11. The checks are which event the month opening plays
 * (Playing._eventID) or none, how celebrations queue behind other events, growth, sickness
 * treatment, talk, the menu and settings, navigation to other scenes, the rest video, HUD values
 * and the one music player kept across scenes.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class MainTests : Session
{
    /// <summary>
    /// The protagonist's first child is its model, whose name is read, for example
    /// "playerModel_0(Clone)".
    /// </summary>
    private static string Model { get { return Obj("protagonist").transform.GetChild(0).gameObject.name; } }

    [Fact]
    public void MonthOpeningPlaysTheDueEventInTheCodesOrderElseTheDailyPopup()
    {
        // A new game goes through the start and began screens and then plays event 2 with model 0.
        Do("click startManager.startGameButton", "wait 0.1", "click beganManager.startGameButton", "wait 0.1");
        Assert.Equal(2, Playing._eventID);
        Assert.Equal("playerModel_0(Clone)", Model);
        // Each step changes one profile field, so the id that plays shows which due event wins:
        // 60000 gold gives 4, tiredness 200 gives 49, and once 49 is recorded with 10000 gold, 21
        // plays.
        MainAt(1, 4, p => p.playerForever._gold = 60000);
        Assert.Equal(4, Playing._eventID);
        MainAt(2, 2, p => p.playerNormal._tired = 200);
        Assert.Equal(49, Playing._eventID);
        MainAt(2, 2, p => { p.playerNormal._eventArray.Add("49"); p.playerForever._gold = 10000; });
        Assert.Equal(21, Playing._eventID);
        MainAt(2, 2, p => p.playerNormal._tired = 0);
        // With no event due, the daily popup (sevenPanel) opens instead.
        Assert.Null(Playing);
        Assert.Equal("playerModel_2_1_201(Clone)", Model);
        Assert.True(Obj("sevenPanel"));
    }

    [Fact]
    public void CelebrationsAndThePositionEventAreQueuedFromTheTables()
    {
        MainAt(2, 1);
        Assert.True(Obj("celebrationPanel"));
        // A celebration event starts 2.1 s after the panel, and 151 then 152 play in turn, 152
        // with the new-year background.
        Do("wait 2.1");
        Assert.Equal(151, Playing._eventID);
        PlayToFin(Playing);
        Do("wait 2.1");
        Assert.Equal(152, Playing._eventID);
        Assert.Equal("main/jid_newyear", Obj("celebrationBG").GetComponent<UnityEngine.UI.Image>().sprite.name);
        PlayToFin(Playing);
        // The panel closes once the queue is empty.
        Assert.Null(Obj("celebrationPanel"));
        MainAt(2, 6, p => p.playerNormal._position = "2");
        Assert.Equal(162, Playing._eventID);
    }

    [Fact]
    public void CelebrationsQueuedBehindTheGuideOrASicknessPlayAfterIt()
    {
        Do("click startManager.startGameButton", "wait 0.1", "click beganManager.startGameButton", "wait 0.1");
        PlayToFin(Playing);
        Do("wait 2.1");
        Assert.Equal(151, Playing._eventID);
        // At month 8 with tiredness 200, the sickness panel comes first, and celebration 153 waits
        // until after it.
        MainAt(2, 8, p => p.playerNormal._tired = 200);
        PlayToFin(Playing);
        Assert.True(Obj("sickPanel"));
        Do("wait 2.1");
        Assert.Equal(153, Playing._eventID);
    }

    [Fact]
    public void GrowthPlaysTheEvolutionThenTheChildIsGrownAndEventFivePlays()
    {
        MainAt(1, 4);
        PlayToFin(Playing);
        Assert.True(Obj("evolutionPlane"));
        // The evolution panel lasts about 3 s before event 5 plays and the child is grown.
        Do("wait 3.1");
        Assert.Null(Obj("evolutionPlane"));
        Assert.Equal(5, Playing._eventID);
        Assert.Equal(2, Profile.playerNormal._personId);
        Assert.Equal(1, Profile.playerForever._girlsTimes);
        Assert.Equal("playerModel_2_1_201(Clone)", Model);
        // Growth is replayed with the birthday in month 4: celebration 151 plays first, and this
        // growth then leads to event 8, not 5.
        MainAt(1, 4, p => { p.playerNormal._eventArray.Remove("4"); p.playerNormal._personId = 0; p.playerForever._birthDayMonth = 4; });
        PlayToFin(Playing);
        Do("wait 2.1");
        Assert.Equal(151, Playing._eventID);
        PlayToFin(Playing);
        Do("wait 3.1");
        Assert.Equal(8, Playing._eventID);
    }

    [Fact]
    public void SicknessIsTreatedForGoldOrSendsToTheStoreOrIsGivenUp()
    {
        MainAt(2, 2, p => p.playerNormal._tired = 100);
        PlayToFin(Playing);
        // At tiredness 100, treatment costs 1600.
        Assert.Equal("1600", TextOf("sickPanelText"));
        Do("click mainManager.fcuntionZhiliao", "wait 0.1");
        // The starting gold here is 10000, so treatment leaves 8400 and clears tiredness.
        Assert.Equal(10000 - 1600, Profile.playerForever._gold);
        Assert.Equal(0, Profile.playerNormal._tired);
        Assert.Equal(22, Playing._eventID);
        MainAt(2, 2, p => { p.playerNormal._tired = 100; p.playerForever._gold = 100; });
        PlayToFin(Playing);
        Do("click mainManager.fcuntionZhiliao", "wait 0.5");
        // With 100 gold, treatment can't be paid: the store panel opens and the gold is unchanged.
        Assert.True(Obj("goStorePanel"));
        Assert.Equal(100, Profile.playerForever._gold);
        MainAt(2, 2, p => p.playerNormal._tired = 100);
        PlayToFin(Playing);
        Do("click mainManager.fucntonFangqi", "wait 0.5");
        Assert.Null(Obj("sickPanel"));
        // Giving up closes the panel but leaves tiredness at 100.
        Assert.Equal(100, Profile.playerNormal._tired);
    }

    [Fact]
    public void TalkPlaysAnEventOfTheTopicOnceAMonth()
    {
        MainAt(2, 2);
        Do("click mainManager.functionSay", "click mainManager.choosButtonSay 3", "wait 0.1");
        Assert.Equal(183, Playing._eventID);
        Assert.Null(Obj("talkButton"));
        // The "talk" key in _monthKes marks the topic used for the month, so reloading the scene
        // still hides the button.
        Assert.Contains("talk", Profile.playerNormal._monthKes);
        Do("load MainScene");
        Assert.Null(Obj("talkButton"));
    }

    [Fact]
    public void MenuSettingsAttentionAndBackToStart()
    {
        MainAt(2, 2);
        Assert.Null(Obj("musicOn"));
        Do("click mainManager.mainButtonFunction", "wait 0.5");
        // The first press hides the menu; the second brings it back, and the store becomes
        // pressable again.
        Assert.Null(Obj("leftMenu4"));
        Assert.False(Pressable("mainManager.functionStore"));
        Do("click mainManager.mainButtonFunction", "wait 0.5");
        Assert.True(Pressable("mainManager.functionStore"));
        Do("click mainManager.functionBack");
        Assert.True(Obj("SetPanel") && Obj("SetUP") && Obj("musicOn"));
        Do("click mainManager.functionBooking");
        Assert.True(Obj("setBooking") && Obj("bookingUnlck"));
        Do("click mainManager.SetPanelQuit", "wait 0.5");
        Assert.Null(Obj("SetPanel"));
        Do("click mainManager.functionBack", "click mainManager.fuctionBackMain");
        Assert.Equal("startScene", Runtime.ActiveScene);
    }

    [Fact]
    public void MainScreenGoesToEachScreenAndOpensItsPanels()
    {
        // Pairs each button with the scene it loads.
        foreach (string[] way in new[] { new[] { "functionCangku", "wareHouse" }, new[] { "functionState", "propertyScene" },
            new[] { "functionChoosePassDay", "choosePassDay" }, new[] { "functionzhuangban", "clothesScene" }, new[] { "functionStore", "storeScene" } })
        {
            MainAt(2, 2);
            Do("click mainManager." + way[0]);
            Assert.Equal(way[1], Runtime.ActiveScene);
        }
        MainAt(2, 2);
        Do("click mainManager.functionShengshe");
        Assert.True(Obj("shenshe"));
        Do("click mainManager.functionShensheDelete", "click mainManager.functionLibao");
        Assert.Null(Obj("shenshe"));
        Assert.True(Obj("giftPanel"));
        Do("click mainManager.fucntionQuitLibao", "wait 0.5");
        Assert.Null(Obj("giftPanel"));
    }

    [Fact]
    public void RestVideoLowersTirednessOnceAMonth()
    {
        MainAt(2, 2, p => p.playerNormal._tired = 60);
        Do("click mainManager.functionVideo", "wait 0.1");
        // Tiredness 60 drops to 10, 50 less, and the button is gone for the rest of the month,
        // even after a reload.
        Assert.Equal(10, Profile.playerNormal._tired);
        Assert.Null(Obj("videoButton"));
        Do("load MainScene");
        Assert.Null(Obj("videoButton"));
    }

    [Fact]
    public void HudFollowsTheProfile()
    {
        MainAt(2, 11);
        Assert.Equal("十一月.", TextOf("gMonth"));
        Profile.playerForever._gold = 1234567;
        Profile.playerForever._diamond = 0;
        Do("wait 0.1");
        // The HUD catches up within 0.1 s without a reload, with thousands separators, and shows
        // zero as "0".
        Assert.Equal("1,234,567", TextOf("gGold"));
        Assert.Equal("0", TextOf("gDiamond"));
    }

    [Fact]
    public void OneMusicPlayerIsKeptAcrossScenesAndSwitchedById()
    {
        musicManager start = musicManager.Instance;
        Do("load photoScene", "wait 0.1");
        // The same music player survives loading photoScene, with one audioBGM object; entering
        // the main scene replaces it and destroys the old one.
        Assert.Same(start, musicManager.Instance);
        Assert.Single(Runtime.AllObjects().FindAll(g => g.name == "audioBGM"));
        MainAt(2, 2);
        Assert.NotSame(start, musicManager.Instance);
        Assert.False(start);
        Assert.Equal(101, GameManager.Instance.musicNum);
        // changeMusic(104) loads the clip music/music_104.
        musicManager.Instance.changeMusic(104);
        Assert.Equal("music/music_104", musicManager.Instance.GetComponent<AudioSource>().clip.name);
    }
}
