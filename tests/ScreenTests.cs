/*
 * Walks the screens other than the schedule through the UI: status, wardrobe, the item and coin
 * shops, diamond purchases through the platform, warehouse, album and the ending. Screen starts a
 * session at year 2 month 2 with optional setup and loads a scene, and PressCloth presses the
 * wardrobe entry for a given cloth id. Purchases are checked both in Profile and in PlayerPrefs.
 * Diamond buying is run once with the default platform answer and once with a Purchase handler
 * that calls buyPurchase later.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : Session
{
    private void Screen(string scene, System.Action<PlayerModel> setup = null)
    {
        MainAt(2, 2, setup);
        Do("load " + scene, "wait 0.1");
    }

    private void PressCloth(int id)
    {
        // Only active itemCloth objects are indexed, in AllObjects order. The press command counts
        // from 1, so an id that is not shown gives FindIndex -1 and builds index 0.
        List<itemCloth> all = Runtime.AllObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<itemCloth>()).Where(c => c != null).ToList();
        Do("press prefabItem " + (all.FindIndex(c => c.clothID == id) + 1));
    }

    [Fact]
    public void StatusShowsNamePositionAttributesAndTrust()
    {
        Screen("propertyScene", p => { p.playerForever._girlName = "小爱"; p.playerNormal._position = "2"; p.playerNormal._charm = 333; p.playerNormal._npc7 = 5; });
        // Trust for npc 7 appears in heart2, and an npc with no trust shows empty text.
        Assert.Equal("小爱", TextOf("gName"));
        Assert.Equal("宫廷法师", TextOf("gPosition"));
        Assert.Equal("333", TextOf("att8"));
        Assert.Equal("5", TextOf("heart2"));
        Assert.Equal("", TextOf("heart1"));
        Do("click protertyManager.functionBack", "wait 0.1");
        Assert.Equal("MainScene", Runtime.ActiveScene);
    }

    [Fact]
    public void WardrobeDressesBuysAndExchangesAndWarnsOfSize()
    {
        Screen("clothesScene", p => { p.playerForever._clothArray.Add("205"); p.playerForever._itemDict[217] = 5; });
        itemCloth vip = Runtime.AllObjects().Select(g => g.GetComponent<itemCloth>()).First(c => c != null && c.clothID == 206);
        // Cloth 206 is limited to VIP, and its detail text says so.
        Assert.Equal("开通VIP后可购买", vip.detailObj.GetComponent<UnityEngine.UI.Text>().text);
        PressCloth(205);
        // Wearing owned cloth 205 sets charm to 13, saves the outfit as cloutID and swaps the
        // player model.
        Assert.Equal(13, Profile.playerNormal._charm);
        Assert.Equal(205, PlayerPrefs.GetInt("cloutID"));
        Assert.True(Obj("playerModel_2_1_205(Clone)"));
        PressCloth(203);
        Do("click clothesManager.functionBuy", "wait 0.5");
        // Buying 203 takes gold from 10000 to 7000, then wears it, giving charm 10 + 5.
        Assert.Equal(7000, Profile.playerForever._gold);
        Assert.Equal(203, Profile.playerNormal._cloutID);
        Assert.Equal(10 + 5, Profile.playerNormal._charm);
        PressCloth(204);
        // Cloth 204 cannot be bought from here, and its alert is dismissed.
        Assert.False(Pressable("clothesManager.functionBuy"));
        Do("click clothesManager.functionRemoveALert", "wait 0.5");
        PressCloth(202);
        // Exchanging 202 uses up all 5 of item 217.
        Do("click clothesManager.functionExchange", "wait 0.5");
        Assert.Contains("202", Profile.playerForever._clothArray);
        Assert.Equal(0, Profile.getItemNumWithID(217));
        Do("click clothesManager.functionButton");
        PressCloth(209);
        // At year 2, cloth 209 raises the size alert; at year 1, even 201 does.
        Assert.True(Obj("sizeAlert"));
        Do("click clothesManager.functionToMain", "wait 0.1");
        Assert.Equal("mainScene", Runtime.ActiveScene);
        MainAt(1, 2);
        Do("load clothesScene", "wait 0.1");
        PressCloth(201);
        Assert.True(Obj("sizeAlert"));
    }

    [Fact]
    public void ItemShopSellsForGoldOrDiamondsAndSendsToTheRightTabWhenShort()
    {
        Screen("storeScene", p => p.playerForever._diamond = 6);
        Do("press storeButton 1");
        // Item 1 costs 200 gold and item 3 costs 5 diamonds; the dictionary is saved as id|count<
        // pairs.
        Assert.Equal(9800, Profile.playerForever._gold);
        Do("press storeButton 3");
        Assert.Equal(1, Profile.playerForever._diamond);
        Assert.Equal(1, PlayerPrefs.GetInt("diamond"));
        Assert.Equal("51|1<53|1<", PlayerPrefs.GetString("itemDict"));
        Do("click stroeManager.functionDeletePopAlert", "wait 0.5", "press storeButton 3");
        // With 1 diamond left, item 3 shows the no-diamond panel, whose button opens the diamond
        // tab.
        Assert.True(Obj("noDiamondObj"));
        Do("press toDiamondShop");
        Assert.Equal("10钻石", TextIn("itemContent", 0, "titleObj"));
        Profile.playerForever._gold = 100;
        Do("click stroeManager.functionButton 0", "wait 0.1", "press storeButton 1");
        // With 100 gold, item 1 shows the no-money panel, whose button opens the coin tab.
        Assert.True(Obj("noMoneyObj"));
        Do("press toCoinShop", "wait 0.1");
        Assert.Equal("一袋金币", TextIn("itemContent", 0, "titleObj"));
    }

    [Fact]
    public void CoinShopTurnsDiamondsIntoGold()
    {
        Screen("storeScene", p => p.playerForever._diamond = 15);
        Do("click stroeManager.functionButton 1", "wait 0.1", "press storeButton 1");
        // Coin item 1 turns 10 diamonds into 1000 gold; with 5 diamonds it is refused and gold is
        // unchanged.
        Assert.Equal(5, Profile.playerForever._diamond);
        Assert.Equal(11000, Profile.playerForever._gold);
        Do("click stroeManager.functionDeletePopAlert", "wait 0.5", "press storeButton 1");
        Assert.True(Obj("noDiamondObj"));
        Assert.Equal(11000, Profile.playerForever._gold);
    }

    [Fact]
    public void DiamondPurchasesGoToThePlatformWhichAnswersUnpaid()
    {
        Screen("storeScene");
        Do("click stroeManager.functionButton 2", "wait 0.1");
        // The second active storeButton is pressed directly, and BuyingIap stays shown until the
        // platform answers.
        Runtime.AllObjects().Where(g => g.name == "storeButton" && g.activeInHierarchy).ElementAt(1).GetComponent<Button>().Press();
        Assert.True(Obj("BuyingIap"));
        Do("wait 0.1");
        Assert.Null(Obj("BuyingIap"));
        Assert.Contains("[platform] Purchase 2: declined", Log.ToString());
        // A declined purchase leaves diamonds at 10.
        Assert.Equal(10, Profile.playerForever._diamond);
        P.Execute("click stroeManager.buyPurchase 2");
        // buyPurchase has no button wired to it, so a command cannot credit diamonds.
        Assert.Contains("error: no button is wired to stroeManager.buyPurchase 2", Log.ToString());
        Assert.Equal(10, Profile.playerForever._diamond);
        Do("click stroeManager.functionButton 3", "click stroeManager.functionVipPanel");
        Assert.True(Obj("VIPPanle"));
        Do("click stroeManager.functionDeletPanel");
        Assert.Null(Obj("VIPPanle"));
    }

    [Fact]
    public void APaidPurchaseIsCreditedByBuyPurchase()
    {
        Screen("storeScene");
        // Only Purchase is answered here; every other method is passed on unchanged.
        Runtime.JavaClasses[Wrapper.JavaClass] = (method, args) =>
            method == "Purchase" ? Paid((int)args[0]) : P.Platform.Call(method, args);
        Do("click stroeManager.functionButton 2", "wait 0.1", "press storeButton 2", "wait 0.1");
        // Item 2 adds 60 diamonds to the starting 10, and the total is saved.
        Assert.Equal(70, Profile.playerForever._diamond);
        Assert.Equal(70, PlayerPrefs.GetInt("diamond"));
    }

    // A paid billing answer, as only a test may give.
    private static object Paid(int id)
    {
        // The credit is queued, so it comes after the Purchase call has returned.
        Runtime.Later(() => Find<stroeManager>().buyPurchase(id.ToString()));
        return null;
    }

    [Fact]
    public void StoreWarehouseAndAlbumInOneSessionEachListTheirOwn()
    {
        MainAt(2, 2, p => p.playerForever._CGArray.Add("1"));
        // One session opens the store, warehouse, store again and album, and each list must show
        // its own entries, not the previous screen's.
        Do("click mainManager.functionStore", "wait 0.1", "press storeButton 1", "click stroeManager.functionButton 4", "wait 0.1",
            "click mainManager.functionCangku", "wait 0.1");
        Assert.Equal("x1", TextIn("itemContent", 0, "visbText"));
        Do("click wareHouseManager.functionButton 3", "wait 0.1", "click mainManager.functionStore", "wait 0.1");
        Assert.Equal("元气丹", TextIn("itemContent", 0, "titleObj"));
        Do("load photoScene", "click photoManager.functionButton 1", "wait 0.1", "press preButton 1");
        Assert.Equal("cg/cg_1", Obj("CGBG").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void WarehouseUsesConsumablesShowsStoryItemsAndGreysWhatIsNotOwned()
    {
        Screen("wareHouse", p => { p.playerForever._itemDict[52] = 2; p.playerForever._itemDict[64] = 1; p.playerNormal._tired = 50; });
        Do("press preButton 1");
        Assert.Equal("安神香", TextOf("popItemName"));
        Do("press popItemConfirm");
        // Item 52 lowers tiredness by 30, from 50 to 20, and uses one unit.
        Assert.Equal(20, Profile.playerNormal._tired);
        Assert.Equal(1, Profile.getItemNumWithID(52));
        Assert.Equal("tired -30", Obj("PreAtt(Clone)").GetComponent<Text>().text);
        Do("click wareHouseManager.functionQuitAlert", "wait 0.5", "click wareHouseManager.functionButton 1", "wait 0.1");
        // The first entry in tab 1 is not owned, so its button is disabled.
        Assert.False(Obj("itemContent").transform.GetChild(0).GetComponent<Button>().enabled);
        Do("press preButton 2");
        Assert.Equal("妖兽之牙", TextOf("popItemName"));
        // Story item 64 opens without a confirm button.
        Assert.Null(Obj("popItemConfirm"));
        Do("click wareHouseManager.functionButton 3", "wait 0.1");
        Assert.Equal("mainScene", Runtime.ActiveScene);
    }

    [Fact]
    public void AlbumOpensUnlockedCgsTellsHowToUnlockAndReplaysNpcStories()
    {
        // These are set before the scene loads, with no MainAt call.
        Profile.playerForever._CGArray.Add("1");
        Profile.playerForever._StoryArray.Add("131");
        Do("load photoScene", "click photoManager.functionButton 1", "wait 0.1", "press preButton 1");
        Assert.True(Obj("CGpanel"));
        Assert.Equal("cg/cg_1", Obj("CGBG").GetComponent<Image>().sprite.name);
        Do("press preButton 2");
        // A locked CG shows its unlock hint.
        Assert.Equal("第二年起外出时在城里结识小蓝", TextOf("popText"));
        Do("click photoManager.functionButton 2", "wait 0.1");
        Assert.Equal("平凡的日子", TextIn("itemContent", 0, "NameText"));
        // Replaying npc 6's story plays event 131 with the npc's model.
        Do("click photoManager.functionButton 0", "click photoManager.functionToOpenNPC 6", "wait 0.1", "press preNPCButton", "wait 1.5");
        Assert.Equal(131, Playing._eventID);
        Assert.True(Obj("playerModel_6(Clone)"));
        PlayToFin(Playing);
        // Choosing sex 2 from the album leads to the start scene.
        Do("click photoManager.initSexPhoto", "click photoManager.functionChooseSex 2", "wait 0.1");
        Assert.Equal("startScene", Runtime.ActiveScene);
    }

    [Fact]
    public void TheEndingChosenByItsConditionsPlaysThenBackToStart()
    {
        // Stateliness 200 and position 3 make ending 302 qualify.
        MainAt(6, 12, p => { p.playerNormal._stateliness = 200; p.playerNormal._position = "3"; });
        Do("load endScene", "wait 0.1");
        Assert.Equal(302, Playing._eventID);
        // The chosen ending is saved as _endID, and once it has played it unlocks CG 12 and
        // returns to start.
        Assert.Equal(302, Profile.playerForever._endID);
        PlayToFin(Playing);
        Do("wait 0.1");
        Assert.Equal("startScene", Runtime.ActiveScene);
        Assert.Contains("12", Profile.playerForever._CGArray);
    }
}
