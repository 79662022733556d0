/*
 * Checks that saveProfile writes both the per-playthrough data (playerNormal) and the lasting data
 * (playerForever). After Restart the lasting part is restored at once, while playerNormal stays at
 * its defaults until loadProfile is called.
 */
using System.Collections.Generic;
using Xunit;

public class ProfileTests : Session
{
    [Fact]
    public void BothPartsAreSavedAndLoadedBack()
    {
        Profile.playerNormal._year = 3;
        Profile.playerNormal._eventArray.Add("49");
        Profile.playerNormal._passClassDict[5] = 7;
        Profile.playerForever._gold = 1234;
        Profile.playerForever._itemDict[63] = 2;
        Profile.saveProfile();

        Restart();
        Assert.Equal(1234, Profile.playerForever._gold);
        Assert.Equal(2, Profile.getItemNumWithID(63));
        Assert.Equal(1, Profile.playerNormal._year);
        Profile.loadProfile();
        Assert.Equal(3, Profile.playerNormal._year);
        Assert.Equal(new List<string> { "49" }, Profile.playerNormal._eventArray);
        Assert.Equal(7, Profile.playerNormal._passClassDict[5]);
    }
}
