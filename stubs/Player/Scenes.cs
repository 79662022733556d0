// Stand-in for the game's Unity scenes and prefabs (the engine's scene files are not written):
// one table in code that names only what the game's code needs beyond a blank object — each
// scene's managers, the prefabs and Resources paths the code instantiates, the sizes of the arrays
// the code indexes, the objects found by name, the objects that start hidden, the buttons whose
// OnClick is wired in the Inspector, the animator clips that end in an animation event, and values
// set in the Inspector. Every other field a manager reads is filled with a blank child object,
// put inside the panel that shows it. Each scene builds its own prefabs.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class Scenes
{
    public static readonly string[] Names = { "startScene", "guideScene", "MainScene", "choosePassDay", "passScene", "propertyScene",
        "clothesScene", "storeScene", "wareHouse", "photoScene", "endScene",
        "adventure", "tops", "tapEffect", "taskList", "workPlan", "adGift" };

    /// <summary>The time server's address, put where the Inspector held timeHttpStr.</summary>
    public static string TimeUrl = "http://127.0.0.1:0/timestamp";
    /// <summary>The one audio mixer asset the scenes share.</summary>
    public static AudioMixer Mixer = new AudioMixer();
    private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public static void Reset() { prefabs.Clear(); Mixer = new AudioMixer(); }

    public static void Build(string scene)
    {
        prefabs.Clear();
        switch (scene.ToLowerInvariant())
        {
            case "startscene": StartScene(); break;
            case "guidescene": GuideScene(); break;
            case "mainscene": MainScene(); break;
            case "choosepassday": ChoosePassDay(); break;
            case "passscene": PassScene(); break;
            case "propertyscene": PropertyScene(); break;
            case "clothesscene": ClothesScene(); break;
            case "storescene": StoreScene(); break;
            case "warehouse": WareHouse(); break;
            case "photoscene": PhotoScene(); break;
            case "endscene": EndScene(); break;
            case "adventure": Adventure(); break;
            case "tops": Tops(); break;
            case "tapeffect": Fill(Manager<effectManmager>()); break;
            case "tasklist": TaskList(); break;
            case "workplan": WorkPlan(); break;
            case "adgift": Manager<guanggao>(); break;
            // An unknown scene name throws here, whereas Unity's SceneManager.LoadScene logs an
            // error rather than throwing.
            default: throw new ArgumentException("no scene named " + scene);
        }
    }

    // ------------------------------------------------------------------ scenes
    private static void StartScene()
    {
        Music(100);
        startManager m = Manager<startManager>();
        warning notice = Manager<warning>();
        m.warning = notice.gameObject;
        Wire(Child(m.warning, "close"), notice, "removeSelf");
        Fill(m);
        Wire(Child(m.newGame, "start"), m, "startGameButton");
        Wire(Child(m.LoadGame, "start"), m, "startGameButton");
        Wire(Child(m.LoadGame, "continue"), m, "ContinueGameButton");
        Wire(Child(m.gameObject, "memory"), m, "memoryGameButton");
        Wire(Child(m.gameObject, "music"), m, "VolumeMasters");
        Wire(Child(m.popPanel, "confirm"), m, "functionToGuide");
        Wire(Child(m.popPanel, "cancel"), m, "functiontoRemovePanel");
        Wire(m.moreGameButton, m, "moregameFunction");
        Wire(m.quitGameButton, m, "funtionQuitGame");
        Wire(m.noticeButton, m, "noticeFunction");
        Wire(m.egameButton, m, "egameFunction");
        Wire(m.Setegameback, m, "egameQuit");
        In(m.egameUI, m.SetegameUIBg, m.SetegameBg, m.SetegameTitle, m.Setegameback);
        In(m.popPanel, m.popBG);
        Hide(m.newGame, m.LoadGame, m.moreGameButton, m.quitGameButton, m.noticeButton, m.egameButton, m.popPanel, m.egameUI);
    }

    private static void GuideScene()
    {
        Music(100);
        beganManager m = Manager<beganManager>();
        Fill(m);
        Wire(Child(m.gameObject, "start"), m, "startGameButton");
    }

    private static void MainScene()
    {
        Music(101);
        mainManager m = Manager<mainManager>();
        m.PrefabEvent = EventPrefab();
        m.leftMenuArray = Objs(m, "leftMenu", 4);
        m.rightMenuArray = Objs(m, "rightMenu", 4);
        // each menu slot holds its button; the slots come and go as the menu opens and closes
        string[] left = { "functionState", "functionChoosePassDay", "functionCangku", "functionStore" };
        string[] right = { "functionShengshe", "functionLibao", "functionDengLU", "functionBack" };
        for (int i = 0; i < 4; i++)
        {
            MenuSlot(m.leftMenuArray[i]);
            MenuSlot(m.rightMenuArray[i]);
            Wire(Child(m.leftMenuArray[i], left[i]), m, left[i]);
            if (i != 2) Wire(Child(m.rightMenuArray[i], right[i]), m, right[i]);
        }
        m.dailyButton = Child(m.rightMenuArray[2], "dailyButton");
        m.evolutionPlane = Child(m.gameObject, "evolutionPlane");
        m.evolutionPlane.AddComponent<evolution>();
        Clips(m.evolutionPlane, new Clip { State = "evolution", Length = 3f, Event = "endAnimation" });

        SevenDayConnect seven = Child(m.gameObject, "SevenDayManager").AddComponent<SevenDayConnect>();
        m.SevenDayManager = seven.gameObject;
        seven.lineArray = Objs(seven, "line", 7);
        seven.buttonsArray = Objs(seven, "day", 7);
        seven.getArray = Objs(seven, "got", 7);
        seven.texiao = Objs(seven, "texiao", 7);
        seven.timeHttpStr = TimeUrl;
        Fill(seven);
        for (int i = 0; i < 7; i++) Wire(seven.buttonsArray[i], seven, "functionDayes", i + 1);
        Wire(seven.gift1, seven, "functionDayes", 2);
        Wire(seven.gift2, seven, "functionDayes", 7);
        Wire(seven.quiteButton, seven, "functionQuit");
        Wire(Child(seven.textPanel, "close"), seven, "functionRemoveText");
        In(seven.onlineVisible, seven.lineArray);
        In(seven.onlineVisible, seven.buttonsArray);
        In(seven.onlineVisible, seven.getArray);
        In(seven.onlineVisible, seven.texiao);
        In(seven.onlineVisible, seven.gift1, seven.gift2, seven.diamond2, seven.diamond7);
        In(seven.textPanel, seven.textBG, seven.textPanelText);
        In(seven.sevenPanel, seven.popBg, seven.quiteButton, seven.onlineVisible, seven.noConnectObj, seven.textPanel);
        Hide(seven.texiao);
        Hide(seven.textPanel, seven.sevenPanel, seven.onlineVisible, seven.noConnectObj, m.SevenDayManager);

        shensheManager shrine = Child(m.gameObject, "shenshe").AddComponent<shensheManager>();
        m.shenshe = shrine.gameObject;
        shrine.timeHttpStr = TimeUrl;
        Fill(shrine);
        Wire(shrine.freeGoldButton, shrine, "functioncurrency", 0);
        Wire(shrine.buyGoldButton, shrine, "functioncurrency", 0);
        Wire(shrine.freeDiamondButton, shrine, "functioncurrency", 1);
        Wire(shrine.buyDiamondButton, shrine, "functioncurrency", 1);
        Wire(Child(shrine.noMoneyAlert, "toStore"), shrine, "functionToStore", 0);
        Wire(Child(shrine.noMoneyAlert, "close"), shrine, "closeNomoney");
        Wire(Child(shrine.chestAlert, "close"), shrine, "closeAlert");
        Wire(Child(shrine.gameObject, "close"), m, "functionShensheDelete");
        In(shrine.online, shrine.freeGoldButton, shrine.buyGoldButton, shrine.freeDiamondButton, shrine.buyDiamondButton,
            shrine.goldButtonText, shrine.diamondButtonText, shrine.goldFreeAlert, shrine.diamondFreeAlert);
        In(shrine.chestAlert, shrine.chestBg, shrine.chestObj, shrine.chestNum);
        In(shrine.noMoneyAlert, shrine.noMoneyBg, shrine.noGold, shrine.noDiamond);
        Hide(shrine.online, shrine.offLine, shrine.chestAlert, shrine.noMoneyAlert, m.shenshe);

        Fill(m);
        Wire(m.mainButton, m, "mainButtonFunction");
        Wire(m.talkButton, m, "functionSay");
        for (int topic = 1; topic <= 3; topic++) Wire(Child(m.talkPanel, "topic" + topic), m, "choosButtonSay", topic);
        Wire(m.videoButton, m, "functionVideo");
        Wire(m.dailyButton, m, "functionDengLU");
        Wire(m.yigui, m, "functionzhuangban");
        Wire(Child(m.sickPanel, "treat"), m, "fcuntionZhiliao");
        Wire(Child(m.sickPanel, "giveUp"), m, "fucntonFangqi");
        Wire(Child(m.goStorePanel, "toStore"), m, "functionStore");
        Wire(Child(m.goStorePanel, "cancel"), m, "functionStoreCancel");
        Wire(Child(m.giftPanel, "close"), m, "fucntionQuitLibao");
        In(m.sickPanel, m.sickPanelText);
        In(m.celebrationPanel, m.celebrationBG);
        In(m.giftPanel, m.giftBg);
        // the settings: the settings page and the attention page
        GameObject booking = Child(m.SetUP, "booking");
        Wire(booking, m, "functionBooking");
        In(booking, m.bookingANI);
        Wire(m.musicOn, m, "VolumeMasters");
        Wire(m.musicOff, m, "VolumeMasters");
        Wire(m.wechatshare, m, "funcitonWechatShare");
        Wire(Child(m.SetUP, "exchange"), m, "functionEgg");
        Wire(Child(m.SetUP, "backToStart"), m, "fuctionBackMain");
        In(m.SetUP, m.musicOn, m.musicOff, m.wechatshare);
        In(m.setBooking, m.bookingUnlck, m.bookingLock);
        In(m.SetPanel, m.SetBg, m.SetUP, m.setBooking);
        Wire(Child(m.SetPanel, "close"), m, "SetPanelQuit");
        Hide(m.celebrationPanel, m.giftPanel, m.videoButton, m.sickPanel, m.goStorePanel, m.dianzi, m.SetPanel, m.talkPanel, m.evolutionPlane);

        Gold(true);
    }

    private static void ChoosePassDay()
    {
        Music(101);
        choosePassDayManager m = Manager<choosePassDayManager>();
        m.PreClass = ClassPrefab();
        m.PrefabEvent = EventPrefab();
        m.SubjectPosition = Row(5, -300, 150);
        m.xiulianPosition = Row(6, -375, 150);
        m.dagongPosition = Row(6, -375, 150);
        m.tanxianPostion = Row(3, -150, 150);
        m.PreAlert = Child(m.gameObject, "PreAlert");
        alertManager alert = m.PreAlert.AddComponent<alertManager>();
        Fill(alert);
        Wire(Child(m.PreAlert, "close"), alert, "functionRemoveAlert");
        m.AniController = Child(m.gameObject, "AniController");
        m.AniController.AddComponent<ccospassAnimation>();
        string[] panel = { "weekPanel", "WeekBg" };
        for (int week = 1; week <= 4; week++)
        {
            Clips(m.AniController, new Clip { Trigger = "week" + week, State = "week" + week, Event = "weekAnimationEnd", Show = panel });
            Clips(m.AniController, new Clip { Trigger = "week" + week + "Back", State = "week" + week + "Back", Event = "weekBackAnimationEnd", Hide = panel });
        }
        m.weekPanel = Child(m.AniController, "weekPanel");
        m.WeekBg = Child(m.AniController, "WeekBg");
        Fill(m);
        GameObject[] weeks = { m.week1, m.week2, m.week3, m.week4 };
        for (int week = 1; week <= 4; week++) Wire(weeks[week - 1], m, "functionWeek", week);
        Wire(m.confirmButton.gameObject, m, "functionExecution");
        Wire(m.lastButton.gameObject, m, "functionLastMonth");
        Wire(Child(m.weekPanel, "back"), m, "functionBackChoosSubject");
        Wire(Child(m.gameObject, "cancel"), m, "functionCancel");
        In(m.PreAlert, m.preAlertBg);
        Hide(m.PreAlert, m.weekPanel, m.WeekBg);
    }

    private static void PassScene()
    {
        Music(102);
        passSceneManager m = Manager<passSceneManager>();
        m.PrefabEvent = EventPrefab();
        m.PrefabAtt = AttPrefab("PrefabAtt");
        m.PrefabAttEND = AttPrefab("PrefabAttEND");
        m.overPlane = Child(m.gameObject, "overPlane");
        Child(m.overPlane, "overAttPlane");
        Child(m.overPlane, "gg");
        m.attButton = Child(m.gameObject, "attButton");
        m.attButton.AddComponent<attbuttonManager>();
        Fill(m);
        Wire(m.attButton, m, "functionAtt");
        Wire(Child(m.overPlane, "next"), m, "functionEndPass");
        for (int place = 1; place <= 3; place++) Wire(Child(m.OutCity, "place" + place), m, "functionGoOut", place);
        for (int place = 4; place <= 6; place++) Wire(Child(m.OutContry, "place" + place), m, "functionGoOut", place);
        Wire(m.homeButton, m, "FuctionGoHome");
        Wire(m.gooutButton, m, "fuctiontoOutContry");
        Wire(m.goCountyButton, m, "functionContry");
        Wire(Child(m.alertPanel, "confirm"), m, "functionHomeComfirm");
        Wire(Child(m.alertPanel, "cancel"), m, "functionHomeCanel");
        In(m.OutLayer, m.OutCity, m.OutContry, m.homeButton, m.gooutButton, m.goCountyButton);
        In(m.title, m.titleSPs, m.titleText);
        In(m.alertPanel, m.alertBG);
        In(m.overPlane, m.overBg);
        Hide(m.alertPanel, m.gooutButton, m.overPlane, m.attButton, m.OutLayer, m.title);
    }

    private static void PropertyScene()
    {
        Music(101);
        protertyManager m = Manager<protertyManager>();
        m.maskArray = Comps<Image>(m, "mask", 12);
        m.textArray = Comps<Text>(m, "att", 12);
        m.chaArray = new List<GameObject>(Objs(m, "cha", 6));
        m.heartArray = Comps<Text>(m, "heart", 6);
        Fill(m);
        In(m.gPostionOBJ, m.gPosition);
        Wire(Child(m.gameObject, "back"), m, "functionBack");
        Wire(Child(m.gameObject, "egg"), m, "functionEgg");
    }

    private static void ClothesScene()
    {
        Music(101);
        clothesManager m = Manager<clothesManager>();
        m.prefabItem = Prefab("prefabItem", go => Fill(go.AddComponent<itemCloth>()));
        m.PrefabAtt = AttPrefab("PrefabAtt");
        Fill(m);
        Wire(m.popBuy, m, "functionBuy");
        Wire(m.popExchange, m, "functionExchange");
        Wire(m.popCancel, m, "functionRemoveALert");
        Wire(Child(m.sizeAlert, "close"), m, "functionRemoveSizeAlert");
        Wire(m.buttonOBJ, m, "functionButton");
        Wire(Child(m.gameObject, "back"), m, "functionToMain");
        In(m.popBuy, m.popBuyText.gameObject);
        In(m.popExchange, m.popExchangeText.gameObject);
        In(m.popPanel, m.popBg, m.poptext, m.popBuy, m.popExchange, m.popCancel);
        In(m.sizeAlert, m.sizeBg);
        Gold(false);
        Hide(m.popPanel, m.sizeAlert);
    }

    private static void StoreScene()
    {
        Music(101);
        stroeManager m = Manager<stroeManager>();
        m.preButton = Prefab("preButton", go => Fill(go.AddComponent<storeItem>()));
        m.sheetText = Objs(m, "sheetText", 4);
        m.sheetMaskText = Objs(m, "sheetMask", 4);
        m.buttons = Objs(m, "sheet", 4);
        Fill(m);
        Wire(Child(m.popAlert, "close"), m, "functionDeletePopAlert");
        Wire(Child(m.popMAlert, "close"), m, "functionDeletPopMAlert");
        Wire(Child(m.noMoneyObj, "toCoinShop"), m, "functonToWichButton", 1);
        Wire(Child(m.noDiamondObj, "toDiamondShop"), m, "functonToWichButton", 2);
        for (int i = 0; i < 4; i++)
        {
            Wire(m.buttons[i], m, "functionButton", i);
            In(m.buttons[i], m.sheetText[i], m.sheetMaskText[i]);
        }
        Wire(Child(m.gameObject, "back"), m, "functionButton", 4);
        Wire(m.IAPButton, m, "functionVipPanel");
        Wire(Child(m.VIPPanle, "close"), m, "functionDeletPanel");
        Wire(Child(m.activatyVIPPanel, "vip7days"), m, "functionVipIap", 1);
        Wire(Child(m.activatyVIPPanel, "vip30days"), m, "functionVipIap", 2);
        Wire(Child(m.activatyVIPPanel, "close"), m, "functionQuitVip");
        In(m.VIPPanle, m.vipdaysText.gameObject, m.activatyVIPPanel);
        In(m.popAlert, m.popbg, m.popItemSprite, m.popItemCount);
        In(m.popMAlert, m.popMbg, m.noMoneyObj, m.noDiamondObj);
        Gold(false);
        Hide(m.VIPPanle, m.BuyingIap, m.popAlert, m.popMAlert);
    }

    private static void WareHouse()
    {
        Music(101);
        wareHouseManager m = Manager<wareHouseManager>();
        m.preButton = Prefab("preButton", go => Fill(go.AddComponent<wareHouseButton>()));
        m.PreAtt = AttPrefab("PreAtt");
        m.sheetMaskText = Objs(m, "sheetMask", 3);
        m.buttons = Objs(m, "sheet", 3);
        Fill(m);
        Wire(Child(m.popAlert, "close"), m, "functionQuitAlert");
        for (int i = 0; i < 3; i++)
        {
            Wire(m.buttons[i], m, "functionButton", i);
            In(m.buttons[i], m.sheetMaskText[i]);
        }
        Wire(Child(m.gameObject, "back"), m, "functionButton", 3);
        In(m.popAlert, m.popsss, m.popBG, m.popItemSprite, m.popItemDetail, m.popItemName, m.popItemConfirm, m.popBG2, m.attArray);
        Hide(m.popAlert);
    }

    private static void PhotoScene()
    {
        Music(100);
        photoManager m = Manager<photoManager>();
        m.preButton = Prefab("preButton", go => go.AddComponent<photoMenuItem>());
        m.preEndButton = Prefab("preEndButton", go => go.AddComponent<photoMenuItem>().NameText = Child(go, "NameText").AddComponent<Text>());
        m.preNPCButton = Prefab("preNPCButton", go => go.AddComponent<photoMenuItem>());
        m.preEvent = EventPrefab();
        m.sheetText = Objs(m, "sexText", 3);
        m.sheetMaskText = Objs(m, "sexMask", 3);
        m.buttons = Objs(m, "sex", 3);
        m.sheetMaskText2 = Objs(m, "sheetMask", 3);
        m.buttons2 = Objs(m, "sheet", 3);
        Fill(m);
        for (int npc = 6; npc <= 9; npc++) Wire(Child(m.NPcButtonContent, "npcButton" + npc), m, "functionToOpenNPC", npc);
        Wire(Child(m.NPCPanel, "close"), m, "functondeletNPC");
        Wire(Child(m.CGpanel, "close"), m, "functionDeleteBG");
        Wire(Child(m.popAlert, "close"), m, "functionDeletAlert");
        // the sides (male, female, back to start) and, once a side is chosen, the tabs (NPC stories, CGs, endings, back)
        for (int i = 0; i < 3; i++)
        {
            Wire(m.buttons[i], m, "functionChooseSex", i);
            In(m.buttons[i], m.sheetText[i], m.sheetMaskText[i]);
            Wire(m.buttons2[i], m, "functionButton", i);
            In(m.buttons2[i], m.sheetMaskText2[i]);
        }
        In(m.buttonParent, m.buttons);
        In(m.buttonSecondParent, m.buttons2);
        Wire(Child(m.buttonSecondParent, "back"), m, "functionButton", 3);
        Wire(Child(m.buttonSecondParent, "sides"), m, "initSexPhoto");
        Wire(m.buttonSave, m, "functionSavePicture");
        Wire(m.buttonshare, m, "functionSharPicture");
        In(m.CGpanel, m.buttonSave, m.buttonshare, m.CGBG);
        In(m.NPCPanel, m.NPCContent, m.NPCBG, m.npc6, m.npc7, m.npc8, m.npc9);
        In(m.popAlert, m.popBg, m.popText);
        Hide(m.CGpanel, m.popAlert, m.NPCPanel, m.npc6, m.npc7, m.npc8, m.npc9);
    }

    private static void EndScene()
    {
        Music(106);
        endManager m = Manager<endManager>();
        m.PrefabEvent = EventPrefab();
        Fill(m);
        Wire(Child(m.popPanel, "toStart"), m, "functionToBegan");
        In(m.popPanel, m.popBg);
        Hide(m.popPanel);
    }

    private static void Adventure()
    {
        adventureManager m = Manager<adventureManager>();
        m.prefabMapItem = Prefab("prefabMapItem", go => go.AddComponent<mapitem>());
        m.littleGirl = Prefab("littleGirl", go => go.AddComponent<Animator>());
        m.mapPosition = new List<Vector3> { new Vector3(-300, 0), new Vector3(-150, 0), new Vector3(0, 0), new Vector3(0, 150), new Vector3(150, 150) };
        Fill(m);
    }

    private static void Tops()
    {
        Manager<Camera>();
        mantuoluoManager m = Manager<mantuoluoManager>();
        m.positions = new List<Vector3>(Row(4, -300, 200));
        m.prefbMTO = Prefab("prefbMTO", go =>
        {
            go.AddComponent<tuoluoItem>();
            go.AddComponent<BoxCollider2D>();
            Clips(go, new Clip { Trigger = "tuoin", State = "tuoin", Length = 0.5f, Next = "tuo_idle" },
                new Clip { Trigger = "tuoout", State = "tuo_out", Length = 0.5f, Hold = true });
        });
        Fill(m);
    }

    private static void TaskList()
    {
        taskManager m = Manager<taskManager>();
        m.itemPrefab = Prefab("itemPrefab", go => ((RectTransform)go.transform).sizeDelta = new Vector2(600, 120));
        Fill(m);
    }

    private static void WorkPlan()
    {
        // both grids: the classes and the work
        foreach (bool classes in new[] { true, false })
        {
            workPlanManager m = Manager<workPlanManager>(classes ? "classPlan" : "workPlan");
            m.isClassOrWokt = classes;
            m.prefMenu = ClassPrefab();
            Fill(m);
            Wire(m.touchScreen, m, "delete");
        }
    }

    // ------------------------------------------------------------------ prefabs
    /// <summary>The prefabs that the code loads by a Resources path.</summary>
    public static GameObject Load(string path)
    {
        string name = path.Substring(path.LastIndexOf('/') + 1);
        if (path.StartsWith("models/playerModel_"))
            return Prefab(name, go => { go.AddComponent<live2dPlayer>(); go.AddComponent<Animator>(); });
        if (path.StartsWith("animationPrefabs/class_"))
            return Prefab(name, go =>
            {
                animtionEvent a = go.AddComponent<animtionEvent>();
                a.type = "class";
                a.ID = int.Parse(name.Split('_')[1]);
                Clips(go, new Clip { State = "class", Length = 2f, Event = "endAnimation" });
            });
        if (path == "particle/inputEffect") return Prefab(name, go => { });
        // Any other path gets null from this table, while Unity's Resources.Load returns whatever
        // asset the Resources folder holds at that path.
        return null;
    }

    private static GameObject EventPrefab()
    {
        return Prefab("PrefabEvent", go =>
        {
            EventLayer e = go.AddComponent<EventLayer>();
            Clips(go, new Clip { Trigger = "bgfade", State = "bgfade", Event = "nextEvent" },
                new Clip { Trigger = "cgfade", State = "cgfade", Event = "nextEvent" },
                new Clip { Trigger = "cgfadeout", State = "cgfadeout", Event = "CLoseCG" });
            e.gMonster = MonsterPrefab();
            e.PrefabAtt = AttPrefab("PrefabAtt");
            e.wordsPrefabs = Prefab("wordsPrefabs", w => w.AddComponent<Text>());
            e.gChoose1 = Choice(e, 1);
            e.gChoose2 = Choice(e, 2);
            e.gChoose3 = Choice(e, 3);
            Fill(e);
            Wire(e.gdialogButton, e, "onClickTextField");
            Wire(Child(e.itemPanel, "close"), e, "removeItemPanel");
            Wire(Child(e.alertTextpanel, "close"), e, "removepositionPanel");
            In(e.itemPanel, e.itemBg, e.itemImage, e.itemImageNum);
            In(e.alertTextpanel, e.alertTextBg, e.alertTextDetail);
            In(e.gTalkPanel, e.gdialogText, e.gpersonNameText);
            In(e.gWordPanel, e.gWordsArea);
            Hide(e.itemPanel, e.alertTextpanel, e.gHeart, e.gWordPanel, e.gCGMask, e.gdialogButton, e.gTalkPanel, e.gChoose1, e.gChoose2, e.gChoose3, e.gCG, e.gbackGroundpic, e.gsceneName);
        });
    }

    private static GameObject Choice(EventLayer e, int which)
    {
        GameObject choice = Child(e.gameObject, "gChoose" + which);
        choice.AddComponent<menuData>();
        Wire(choice, e, "chooseMenuFunction", which);
        return choice;
    }

    // The fight: the sword swings across its bar (the monster's speed names the clip) over the
    // normal area, with the critical area placed and sized from the monster's table row.
    private static GameObject MonsterPrefab()
    {
        return Prefab("gMonster", go =>
        {
            attackMonsterManager a = go.AddComponent<attackMonsterManager>();
            a.normalArea = Child(go, "normalArea");
            a.normalArea.AddComponent<BoxCollider>().size = new Vector3(300, 40, 1);
            a.criticalArea = Child(go, "criticalArea");
            ((RectTransform)a.criticalArea.transform).sizeDelta = new Vector2(40, 40);
            a.criticalArea.AddComponent<BoxCollider>().size = new Vector3(40, 40, 1);
            a.sword = Child(go, "sword");
            a.sword.transform.localPosition = new Vector3(-200, 0, 0);
            swordCollider sword = a.sword.AddComponent<swordCollider>();
            sword.criticalArea = a.criticalArea;
            sword.normalArea = a.normalArea;
            Clips(a.sword, Swing("slow", 1.2f), Swing("fast", 0.6f));
            a.monsterArea = Child(go, "monsterArea");
            a.monsterArea.AddComponent<monsterAreaManager>();
            foreach (string attack in new[] { "normalAttack", "critAttack", "critMiss" })
                Clips(a.monsterArea, new Clip { Trigger = attack, State = attack, Length = 0.8f, Event = "endAnimation" });
            a.prefabRoundPic = Prefab("prefabRoundPic", r =>
            {
                r.AddComponent<roundpic>();
                Clips(r, new Clip { State = "round", Length = 1f, Event = "endAnimation" });
            });
            a.prefabBloodChange = Prefab("prefabBloodChange", b => b.AddComponent<bloodChange>());
            Child(go, "attackMonsterCamera").AddComponent<ShakeCamera>();
            Fill(a);
            Wire(a.endPanel, a, "functionEnd");
            In(a.endPanel, a.endBg, a.endSPriteIcon, a.endNumText, a.endItemObj, a.endMoney);
            Hide(a.endPanel);
        });
    }

    private static Clip Swing(string speed, float length)
    {
        return new Clip { Trigger = speed, State = "swing", Length = length, Loop = true, From = new Vector3(-200, 0, 0), To = new Vector3(200, 0, 0) };
    }

    private static GameObject AttPrefab(string name) { return Prefab(name, go => go.AddComponent<attManager>()); }

    private static GameObject ClassPrefab() { return Prefab("PreClass", go => go.AddComponent<classMenuManager>()); }

    // ------------------------------------------------------------------ helpers
    private static void Music(int id)
    {
        musicManager music = Manager<musicManager>("audioBGM");
        music.MusicID = id;
        AudioSource source = music.gameObject.AddComponent<AudioSource>();
        source.clip = new AudioClip { name = "music/music_" + id };
        source.loop = true;
        source.Play();
    }

    private static void Gold(bool canTouchMenu)
    {
        goldLayerManager gold = Manager<goldLayerManager>();
        gold.cantouchMenu = canTouchMenu;
        Fill(gold);
    }

    // A slot of the main menu: it comes in and goes out with the menu.
    private static void MenuSlot(GameObject slot)
    {
        string[] self = { slot.name };
        Clips(slot, new Clip { Trigger = "mainBtnBorn", State = "mainBtnBorn", Length = 0.2f, Show = self },
            new Clip { Trigger = "mainBtnDead", State = "mainBtnDead", Length = 0.2f, Hide = self });
    }

    /// <summary>Puts the parts inside the panel that shows them.</summary>
    private static void In(GameObject panel, params GameObject[] parts)
    {
        foreach (GameObject part in parts) part.transform.SetParent(panel.transform);
    }

    private static T Manager<T>(string name = null) where T : Component
    {
        return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    private static GameObject Prefab(string name, Action<GameObject> build)
    {
        if (prefabs.TryGetValue(name, out GameObject done)) return done;
        GameObject go = null;
        Runtime.Build(() => { go = new GameObject(name); build(go); Runtime.MakePrefab(go); });
        prefabs[name] = go;
        return go;
    }

    private static GameObject[] Objs(Component owner, string name, int count)
    {
        GameObject[] list = new GameObject[count];
        for (int i = 0; i < count; i++) list[i] = Child(owner.gameObject, name + (i + 1));
        return list;
    }

    private static List<T> Comps<T>(Component owner, string name, int count) where T : Component
    {
        List<T> list = new List<T>();
        foreach (GameObject go in Objs(owner, name, count)) list.Add(go.AddComponent<T>());
        return list;
    }

    private static Vector3[] Row(int count, float left, float step)
    {
        Vector3[] row = new Vector3[count];
        for (int i = 0; i < count; i++) row[i] = new Vector3(left + i * step, 0, 0);
        return row;
    }

    private static void Hide(params GameObject[] objects) { foreach (GameObject go in objects) go.SetActive(false); }

    private static void Wire(GameObject button, Component target, string method, object argument = null)
    {
        button.GetComponent<Button>().AddPersistentCall(target, method, argument == null ? null : argument.ToString());
    }

    private static void Clips(GameObject go, params Clip[] clips)
    {
        Animator animator = go.GetComponent<Animator>();
        foreach (Clip clip in clips) animator.AddClip(clip);
    }

    /// <summary>Every public object field the Inspector left to us becomes a blank child object.</summary>
    private static void Fill(Component owner)
    {
        foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // In Unity, a public object field left empty in the Inspector stays null at run time.
            // Here it gets a new child object, or the shared mixer for AudioMixer fields, unless
            // the field is already set or is declared by the engine's own types.
            if (f.DeclaringType.Assembly == typeof(Runtime).Assembly || f.GetValue(owner) != null) continue;
            if (f.FieldType == typeof(GameObject)) f.SetValue(owner, Child(owner.gameObject, f.Name));
            else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(owner, Child(owner.gameObject, f.Name).GetComponent(f.FieldType));
            else if (f.FieldType == typeof(AudioMixer)) f.SetValue(owner, Mixer);
        }
    }
}
