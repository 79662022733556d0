/*
 * Plays event scripts through the Session helpers and checks what they leave behind. EventTests
 * runs whole scripts: a fight lost or won, the item icon a win shows, a one-line script and the
 * sounds an event plays. EventScriptTests steps a script with Do commands (timed waits, clicks
 * named as "Class.method argument", and taps) to check typing, name substitution, a position
 * award, the end callback, models, CG and story unlocks, choices and fight rounds. Game time moves
 * only through these commands or through explicit Runtime.Frame calls.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EventTests : Session
{
    [Fact]
    public void ALostFightTakesTheLoseLine()
    {
        // Energy is lowered, and with winFights false the script must take the lose line,
        // recording 903 and never 902.
        Profile.playerNormal._energy = 5;
        PlayToFin(StartEvent(121), winFights: false);
        Assert.Contains("903", Profile.playerNormal._eventArray);
        Assert.DoesNotContain("902", Profile.playerNormal._eventArray);
    }

    [Fact]
    public void AWonFightShowsItsItemInTheIcon()
    {
        string icon = null;
        // The icon is read on every step because it can be gone by fin; the last name seen wins,
        // and a missing sprite gives null.
        PlayToFin(StartEvent(121), each: () => { if (Obj("endSPriteIcon")) icon = Obj("endSPriteIcon").GetComponent<UnityEngine.UI.Image>().sprite?.name; });
        Assert.Equal("store/item_64", icon);
    }

    [Fact]
    public void AOneLineWordEventGoesOn()
    {
        // Rows are separated by '\r', as in the shipped scripts DataTests reads.
        Data("csv/900.csv", "1,word,,,一行字。\r2,fin");
        PlayToFin(StartEvent(900));
    }

    [Fact]
    public void InMotionAndOutPlayTheirSounds()
    {
        EventLayer layer = StartEvent(2);
        HashSet<string> heard = new HashSet<string>();
        PlayToFin(layer, each: () =>
        {
            // The layer is destroyed at the end, so its Unity bool turns false and the sound stops
            // being read.
            AudioSource sound = layer ? layer.geventSound.GetComponent<AudioSource>() : null;
            if (sound && sound.isPlaying) heard.Add(sound.clip.name);
        });
        // The set must match exactly, so an extra sound fails the test as a missing one does.
        Assert.Equal(new HashSet<string> { "music/music_107", "music/music_108", "music/music_109" }, heard);
    }
}

public class EventScriptTests : Session
{
    [Fact]
    public void SayTypesTapsFinishAndGoOnWithNamesThenPositionWaitsAndFinCallsBack()
    {
        Profile.playerForever._name = "阿父";
        Profile.playerForever._girlName = "小爱";
        Profile.playerNormal._personId = 2;
        EventLayer layer = StartEvent(5);
        int finished = 0;
        // The callback stores the event id it is given, so finished is 5 only if event 5 reported
        // its own end.
        layer.customEndComplete += (s, e) => finished = e.EventId;
        Do("wait 0.7");
        string typed = TextOf("gdialogText");
        // After 0.7 s the line is only partly typed: not empty and shorter than the full line.
        Assert.True(typed.Length > 0 && typed.Length < "我长大了！".Length, typed);
        Assert.Equal("小爱", TextOf("gpersonNameText"));
        // A tap while the line is typing shows it whole at once.
        Do("click EventLayer.onClickTextField");
        Assert.Equal("我长大了！", TextOf("gdialogText"));
        // The first tap goes on to the next line, and by the same rule the second finishes typing
        // it.
        Do("click EventLayer.onClickTextField", "click EventLayer.onClickTextField");
        // The player's name from playerForever._name has been put into the line.
        Assert.Equal("以后请多关照，阿父。", TextOf("gdialogText"));
        Do("click EventLayer.onClickTextField", "wait 0.1");
        Assert.Equal("获得职位：见习法师", TextOf("alertTextDetail"));
        // The position is stored as a string, here "1".
        Assert.Equal("1", Profile.playerNormal._position);
        Do("click EventLayer.removepositionPanel", "wait 0.5");
        Assert.Equal(5, finished);
        // The layer is destroyed after the position panel goes, so its Unity bool is false.
        Assert.False(layer);
    }

    [Fact]
    public void ModelsComeAndGoAndACgAndStoryAreUnlocked()
    {
        EventLayer layer = StartEvent(131);
        Do("wait 1.2");
        Assert.Equal(new UnityEngine.Vector3(-170, 600, 1000), Obj("playerModel_6(Clone)").transform.localPosition);
        PlayToFin(layer);
        Assert.Contains("1", Profile.playerForever._CGArray);
        Assert.Contains("131", Profile.playerForever._StoryArray);
        Assert.Null(Obj("playerModel_6(Clone)"));
    }

    [Fact]
    public void ChoicesJumpToTheirLinesAndRecordTheirEvent()
    {
        EventLayer layer = StartEvent(183);
        Do("wait 1");
        // Keeps tapping through text until the choice buttons can be pressed.
        PlayUntil(() => Pressable("EventLayer.chooseMenuFunction 2"));
        Assert.True(Pressable("EventLayer.chooseMenuFunction 3"));
        Do("click EventLayer.chooseMenuFunction 2", "wait 1", "click EventLayer.onClickTextField");
        Assert.Equal("我在城里认识了新朋友！", TextOf("gdialogText"));
        PlayToFin(layer);
        Assert.Contains("901", Profile.playerNormal._eventArray);
        Assert.Equal(5, Profile.playerNormal._npc7);
        // The profile is not reset, so the second run picks choice 3 on top of the first run's
        // records.
        layer = StartEvent(183);
        PlayUntil(() => Pressable("EventLayer.chooseMenuFunction 3"));
        Do("click EventLayer.chooseMenuFunction 3", "wait 1", "click EventLayer.onClickTextField");
        Assert.Equal("那下次再聊吧。", TextOf("gdialogText"));
    }

    private void PlayUntil(System.Func<bool> done)
    {
        // At most 500 half-second steps (250 s of game time), so a condition that never comes true
        // ends the loop and the asserts after it fail, rather than hanging.
        for (int i = 0; i < 500 && !done(); i++)
        {
            Do("wait 0.5");
            if (Pressable("EventLayer.onClickTextField")) Do("click EventLayer.onClickTextField");
        }
    }

    [Fact]
    public void FightRoundsHitByTheTapsMomentAndAWinPaysAndTakesTheWinLine()
    {
        EventLayer layer = StartEvent(143);
        // Waits up to 5000 × 0.02 s = 100 s of game time for the fight to appear, tapping through
        // any text on the way.
        for (int i = 0; i < 5000 && !Find<attackMonsterManager>(); i++) { Do("wait 0.02"); if (Pressable("EventLayer.onClickTextField")) Do("click EventLayer.onClickTextField"); }
        attackMonsterManager fight = Find<attackMonsterManager>();
        string hp = TextOf("playerHPLabel");
        // A tap before the sword moves does no damage: the player's HP is unchanged 2 s later.
        Do("tap 0 0", "wait 2");
        Assert.Equal(hp, TextOf("playerHPLabel"));
        swordCollider sword = fight.sword.GetComponent<swordCollider>();
        string[] wanted = { "miss", "normal", "crit" };
        string[] label = { "100/100", "80/100", "35/100" };
        for (int round = 0; round < 3; round++)
        {
            // Single frames are run until the sword's animator is moving and its move type is the
            // one this round wants, with a cap of 2000 frames.
            for (int i = 0; i < 2000 && !(fight.sword.GetComponent<Animator>().speed > 0 && sword.getMoveType() == wanted[round]); i++)
                UnityEngine.StandIn.Runtime.Frame();
            Do("tap 0 0");
            // Monster HP goes 100 after a miss, then 80 after a normal hit (20 off), then 35 after
            // a crit (45 off).
            Assert.Equal(label[round], TextOf("monsterLabel"));
        }
        // The player's HP ends as two digits, somewhere from 10 to 99 of 100.
        Assert.Matches("^[0-9]{2}/100$", TextOf("playerHPLabel"));
        int gold = Profile.playerForever._gold;
        PlayToFin(layer);
        // Winning pays exactly 200 gold.
        Assert.Equal(gold + 200, Profile.playerForever._gold);
        Assert.Contains("902", Profile.playerNormal._eventArray);
    }
}
