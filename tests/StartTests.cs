/*
 * Start-screen tests. Each one begins on a fresh game process, sometimes writes a save, and checks
 * which buttons, scenes and platform calls follow from clicks on the start, main, property and
 * album screens. Restart relaunches the game on the same save folder, so state that must survive a
 * relaunch is written with saveProfile first.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class StartTests : Session
{
    [Fact]
    public void StartScreenShowsNewOrContinueTheWarningOnceTheVolumeAndThePlatformButtons()
    {
        Assert.True(Obj("newGame").activeSelf && Obj("warning") && Obj("moreGameButton") && Obj("egameButton"));
        Assert.Null(Obj("LoadGame"));
        // Once dismissed, the warning stays gone on reload. The more-games button hides when the
        // platform reports it cannot show more games.
        Do("click warning.removeSelf", "platform canShowMoreGame no", "load startScene");
        Assert.Null(Obj("warning"));
        Assert.Null(Obj("moreGameButton"));
        Profile.playerForever._music = false;
        Profile.saveProfile();
        // A relaunch over a save shows Continue instead of New Game and brings the warning back.
        // The saved music-off setting is applied as a master volume of -100.
        Restart();
        Assert.True(Obj("LoadGame") && Obj("warning"));
        Assert.Null(Obj("newGame"));
        Scenes.Mixer.GetFloat("VolumeMaster", out float volume);
        Assert.Equal(-100f, volume);
    }

    [Fact]
    public void NewGameWithoutASaveGoesToTheGuideAndItsButtonToMain()
    {
        // The year is changed but not saved, and starting a new game resets it to 1.
        Profile.playerNormal._year = 3;
        Do("click startManager.startGameButton", "wait 0.1");
        Assert.Equal("guideScene", Runtime.ActiveScene);
        Assert.Equal(1, Profile.playerNormal._year);
        Do("click beganManager.startGameButton", "wait 0.1");
        Assert.Equal("MainScene", Runtime.ActiveScene);
    }

    [Fact]
    public void NewGameOverASaveAsksFirst()
    {
        Profile.saveProfile();
        Do("load startScene", "click startManager.startGameButton");
        // With a save on disk, New Game asks for confirmation before going to the guide.
        Assert.True(Obj("popPanel"));
        Do("click startManager.functiontoRemovePanel", "wait 0.5");
        Assert.Null(Obj("popPanel"));
        Do("click startManager.startGameButton", "click startManager.functionToGuide", "wait 0.1");
        Assert.Equal("guideScene", Runtime.ActiveScene);
    }

    [Fact]
    public void ContinueLoadsThePlaythroughOrThePendingEnding()
    {
        MainAt(3, 5);
        Assert.Equal("MainScene", Runtime.ActiveScene);
        Assert.Equal("第3年", TextOf("gYear"));
        // A pending ending id on the saved profile sends Continue to the ending scene instead of
        // MainScene.
        Profile.playerForever._endID = 301;
        Profile.saveProfile();
        Do("load startScene", "click startManager.ContinueGameButton", "wait 0.1");
        Assert.Equal("endScene", Runtime.ActiveScene);
    }

    [Fact]
    public void MusicSwitchIsSavedOnBothScreens()
    {
        Do("click startManager.VolumeMasters");
        Scenes.Mixer.GetFloat("VolumeMaster", out float volume);
        Assert.Equal(-100f, volume);
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
        MainAt(2, 2);
        // The main screen's switch turns music on, which shows that the off state set on the start
        // screen carried over.
        Do("click mainManager.functionBack", "click mainManager.VolumeMasters");
        Assert.True(Obj("musicOn"));
        Assert.Null(Obj("musicOff"));
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
    }

    [Fact]
    public void PlatformCallsGoToThePlatform()
    {
        Do("click startManager.moregameFunction", "click startManager.noticeFunction", "click startManager.egameFunction");
        Assert.True(Obj("egameUI"));
        Do("click startManager.egameQuit");
        Assert.Null(Obj("egameUI"));
        // The added CG entry gives the album a picture to open, save and share.
        MainAt(2, 2, p => p.playerForever._CGArray.Add("1"));
        Do("click mainManager.functionBack", "click mainManager.functionEgg", "click mainManager.funcitonWechatShare", "load propertyScene");
        for (int i = 0; i < 15; i++) Do("click protertyManager.functionEgg");
        Do("load photoScene", "click photoManager.functionButton 1", "wait 0.1", "press preButton 1");
        Do("click photoManager.functionSavePicture", "click photoManager.functionSharPicture");
        string log = Log.ToString();
        foreach (string call in new[] { "ShowMoreGame", "ShowAnnouncement", "ShareText", "IsavePicture", "Share" })
            Assert.Contains("[platform] " + call, log);
        // The number of split pieces minus one is the number of ShowExchange calls. The expected
        // count is two across the start, main and property egg buttons, with the fifteen property
        // clicks included.
        Assert.Equal(2, log.Split("[platform] ShowExchange").Length - 1);
        Do("load startScene", "click startManager.funtionQuitGame");
        Assert.True(P.Quit);
    }

    [Fact]
    public void AlbumButtonOpensTheAlbum()
    {
        Do("click startManager.memoryGameButton", "wait 0.1");
        Assert.Equal("photoScene", Runtime.ActiveScene);
    }
}
