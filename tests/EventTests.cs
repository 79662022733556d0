using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EventTests : Session
{
    [Fact]
    public void ALostFightTakesTheLoseLine()
    {
        Profile.playerNormal._energy = 5;
        PlayToFin(StartEvent(121), winFights: false);
        Assert.Contains("903", Profile.playerNormal._eventArray);
        Assert.DoesNotContain("902", Profile.playerNormal._eventArray);
    }

    [Fact]
    public void InMotionAndOutPlayTheirSounds()
    {
        EventLayer layer = StartEvent(2);
        HashSet<string> heard = new HashSet<string>();
        PlayToFin(layer, each: () =>
        {
            AudioSource sound = layer ? layer.geventSound.GetComponent<AudioSource>() : null;
            if (sound && sound.isPlaying) heard.Add(sound.clip.name);
        });
        Assert.Equal(new HashSet<string> { "music/music_107", "music/music_108", "music/music_109" }, heard);
    }
}
