/*
 * Holds one shared game state in two structs, a per-playthrough part and a lasting part, and moves
 * both to and from PlayerPrefs. The first read of Instance fills both structs with defaults and,
 * only if the playerInfo flag is stored, overwrites the lasting part from storage; the
 * per-playthrough part stays at its defaults until loadProfile is called. The change and item
 * methods edit struct fields in memory, and only changeNpcHeart writes to storage by itself, so
 * after the others a caller must run saveProfile or saveWorldProfile. Lists and dictionaries are
 * stored as flat strings built by the dataFor helpers and read back by the dataGet helpers, and
 * bools as the ints 1 and 0.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Not a MonoBehaviour: the private constructor makes Instance the only way to get an object, so no
/// scene object is involved.
/// </summary>
public class PlayerModel{
    /// <summary>
    /// Stays null until the first read of Instance, and nothing in this class resets it, so the
    /// same object and structs are reused for the rest of the run.
    /// </summary>
    private static PlayerModel instance;

    /// <summary>
    /// Defaults are set first so every field is valid when nothing is stored; loadWorldProfile then
    /// overwrites only the lasting struct. loadProfile is never called here, so year, month and the
    /// attributes keep their newModel values after construction.
    /// </summary>
    private PlayerModel(){
		Debug.Log ("几次进入？？？？？？？？？？？");
        newModel();
        newWorldModel();
        // playerInfo is written only by saveProfile, so lasting data stored through
        // saveWorldProfile alone is not read back on the next launch.
        if (!PlayerPrefs.HasKey("playerInfo"))
        {
            Debug.Log("new game ");
        }
        else {
            Debug.Log("load game profile");
            loadWorldProfile();
        }
       
    }

    /// <summary>
    /// The first read triggers construction and the storage read; every later read returns that
    /// same object.
    /// </summary>
    public static PlayerModel Instance{
        get{
            if(instance == null){
                instance = new PlayerModel();
            }
            return instance;
        }
    }

	/// <summary>
	/// Resets the per-playthrough struct and leaves the lasting struct alone. The collections are
	/// emptied before newModel swaps in new ones, so code still holding the old collection objects
	/// sees them empty. Nothing is written to storage; saveProfile must follow for the reset to
	/// persist.
	/// </summary>
	public void clearNewModel(){
        
        //normalData
        playerNormal._eventArray.Clear();
        playerNormal._passClassDict.Clear();
        playerNormal._lastMonthClass.Clear();
        playerNormal._lastMonthClassReward.Clear();
        playerNormal._monthKes.Clear();

        newModel();
	}

    //存储正常数据
    public struct normalData
    {
        /// <summary>
        /// normalData is a value type whose list and dictionary fields are references: copying
        /// playerNormal into a local copies the ints and strings but shares the collections, and
        /// setting an int on the copy leaves the stored state unchanged.
        /// </summary>
        public int _year;
        public int _month;

        public int _age;
        public int _ageLevel;

        public int _level;
        public int _personId;
        public int _cloutID;

        /// <summary>
        /// Defaults to an empty string, which is also what loadProfile gets from PlayerPrefs when
        /// the key is absent.
        /// </summary>
        public string _position;

        public int _energy;
        public int _tired;
        public int _sorcery;
        public int _patron;
        public int _patience;
        public int _stateliness;
        public int _manner;
        //存容貌 魅力
        public int _charm;
        public int _face;
        public int _body;
        public int _attack;
        public int _defence;

        /// <summary>
        /// Stored as a |-joined string; dataGetListString decides which entries survive a reload.
        /// </summary>
        public List<string> _eventArray;

        //记录学校当前章节
        public Dictionary<int, int> _passClassDict;

        //记录上个月考试成绩
        public List<int> _lastMonthClass;

        //记录上个月考试成绩的评价
        public List<int> _lastMonthClassReward;

        //npc的信任度
        public int _npc6;
        public int _npc7;
        public int _npc8;
        public int _npc9;
        public int _npc10;
        public int _npc11;
        public int _npc12;
        public int _npc13;

        /// <summary>
        /// Saved under monthKes with the same |-joined format, so empty entries and entries
        /// containing | do not come back unchanged.
        /// </summary>
        public List<string> _monthKes;
    }


    //记录永久数据
    public struct foreverData
    {
        /// <summary>
        /// foreverData holds values kept across playthroughs: clearNewModel never touches it, and
        /// it has the same copy behaviour as normalData.
        /// </summary>
        public string _name;
        public string _girlName;
        public string _boyName;
        /// <summary>
        /// Also the target of changeAtt's coins key, which keeps it at zero or above.
        /// </summary>
        public int _gold;
        public int _diamond;
        public int _vipDays;
        public int _birthDayMonth;
        public int _parentId;

        /// <summary>
        /// Outfit ids as strings; a first launch starts with 209 and 201, and 201 is also the
        /// default _cloutID.
        /// </summary>
        public List<string> _clothArray;

        public List<string> _IAPkeys;

        public List<string> _CGArray;

        public List<string> _StoryArray;
        //物品字典
        public Dictionary<int, int> _itemDict;
        //商店刷新时间
        public int _localSaveTime;

        //vip领取七日奖励次数，初始为0，每领一次加1
        public int _sevenDayNum;

        //vip每日奖励是否领取成功
        public bool _dailyDaysBreak;

        //许愿时间
        public int _shrineTime;
        //神殿解锁第一次奖励次数
        public int _freeGoldShrine;
        public int _freeDiamondShrine;

        //记录月初相识点击次数
        public int _girlsTimes;
        public int _boysTimes;

        //是否开启背景音乐
        public bool _music;

        //开启了第几个快速开场
        public int _endID;


        //是否已有姓名
        public bool _haveName;
    }
    //------------------------------存储游戏各项数据

    //正常数据
    public normalData playerNormal;

    /// <summary>
    /// Both structs are public fields, not properties, so a write such as
    /// Instance.playerForever._gold += 5 changes the stored struct in place; through a property it
    /// would act on a returned copy and fail to compile.
    /// </summary>
    public foreverData playerForever;

    //------------------------------正常数据
    //缓存初始化游戏数据
    private void newModel(){
        //games data  游戏原始数值  时间  体力 各项属性

        playerNormal._year = 1;
        // Starting stats of a playthrough: energy 100, tiredness 0, the trained values at 0 and
        // charm, face, body, attack and defence at 10. New collections are always allocated, which
        // clearNewModel depends on after emptying the old ones.
        playerNormal._month = 1;
        playerNormal._position = string.Empty;

        playerNormal._energy = 100;
        playerNormal._tired = 0;

        playerNormal._sorcery = 0;
        playerNormal._patron = 0;
        playerNormal._patience = 0;
        playerNormal._stateliness = 0;
        playerNormal._manner = 0;

        playerNormal._charm = 10;

        playerNormal._face = 10;
        playerNormal._body = 10;
        playerNormal._attack = 10;
        playerNormal._defence = 10;

        playerNormal._age = 1;
        playerNormal._ageLevel = 1;

        playerNormal._level = 1;
        playerNormal._personId = 0;
        // 201 matches one of the two outfits granted in newWorldModel.
        playerNormal._cloutID = 201;

        playerNormal._eventArray = new List<string>();
        //初始话各学校章节
        playerNormal._passClassDict = new Dictionary<int, int>();

        playerNormal._lastMonthClass = new List<int>();

        playerNormal._lastMonthClassReward = new List<int>();

        //npc的信任度
        playerNormal._npc6 = 0;
        playerNormal._npc7 = 0;
        playerNormal._npc8 = 0;
        playerNormal._npc9 = 0;
        playerNormal._npc10 = 0;
        playerNormal._npc11 = 0;
        playerNormal._npc12 = 0;
        playerNormal._npc13 = 0;

        playerNormal._monthKes =new List<string>();
    }

    /// <summary>
    /// First-launch lasting defaults: 10000 gold, 10 diamonds, no VIP days, music on, no name yet
    /// and two outfits. When playerInfo is stored, loadWorldProfile replaces every one of these.
    /// </summary>
    private void newWorldModel(){
        //forever data  永久货币数据 服装解锁情况 

        playerForever._parentId = 1;

        playerForever._birthDayMonth = 1;

        playerForever._name = string.Empty;
        playerForever._girlName = string.Empty;
        playerForever._boyName = string.Empty;
        playerForever._gold = 10000;
        playerForever._diamond = 10;
        playerForever._vipDays = 0;
        playerForever._localSaveTime = 0;
        playerForever._sevenDayNum = 0;
        playerForever._dailyDaysBreak = false;

        playerForever._shrineTime = 0;

        playerForever._freeGoldShrine = 0;

        playerForever._freeDiamondShrine = 0;

        playerForever._girlsTimes = 0;

        playerForever._boysTimes = 0;

        playerForever._clothArray = new List<string>();

        playerForever._CGArray = new List<string>();

        playerForever._StoryArray = new List<string>();
        
        playerForever._IAPkeys = new List<string>();

        playerForever._itemDict = new Dictionary<int, int>();

        //初始话的衣服
        playerForever._clothArray.Add("209");
        playerForever._clothArray.Add("201");

        playerForever._music = true;
        playerForever._endID = 0;
        playerForever._haveName = false;

    }
    //保存普通游戏数据
    public void saveProfile(){
        
        // Writes the playerInfo flag, then every per-playthrough field, then calls
        // saveWorldProfile, so one call stores both structs and ends with the PlayerPrefs.Save
        // flush there.
        BSetBool("playerInfo", true);

        PlayerPrefs.SetInt("year", playerNormal._year);
        PlayerPrefs.SetInt("month", playerNormal._month);
        PlayerPrefs.SetString("position", playerNormal._position);
        
        PlayerPrefs.SetInt("energy", playerNormal._energy);
        PlayerPrefs.SetInt("tired", playerNormal._tired);
        
        PlayerPrefs.SetInt("sorcery", playerNormal._sorcery);
        PlayerPrefs.SetInt("patron", playerNormal._patron);
        PlayerPrefs.SetInt("patience", playerNormal._patience);
        
        PlayerPrefs.SetInt("stateliness", playerNormal._stateliness);
        PlayerPrefs.SetInt("manner", playerNormal._manner);

        PlayerPrefs.SetInt("charm", playerNormal._charm);
        PlayerPrefs.SetInt("face", playerNormal._face);
        PlayerPrefs.SetInt("body", playerNormal._body);
        PlayerPrefs.SetInt("attack", playerNormal._attack);
        PlayerPrefs.SetInt("defence", playerNormal._defence);

        PlayerPrefs.SetInt("age", playerNormal._age);
        PlayerPrefs.SetInt("ageLevel", playerNormal._ageLevel);

        PlayerPrefs.SetInt("level", playerNormal._level);
        PlayerPrefs.SetInt("personId", playerNormal._personId);
        PlayerPrefs.SetInt("cloutID", playerNormal._cloutID);

        //npc的信任度
        PlayerPrefs.SetInt("npc6", playerNormal._npc6);
        PlayerPrefs.SetInt("npc7", playerNormal._npc7);
        PlayerPrefs.SetInt("npc8", playerNormal._npc8);
        PlayerPrefs.SetInt("npc9", playerNormal._npc9);
        PlayerPrefs.SetInt("npc10", playerNormal._npc10);
        PlayerPrefs.SetInt("npc11", playerNormal._npc11);
        PlayerPrefs.SetInt("npc12", playerNormal._npc12);
        PlayerPrefs.SetInt("npc13", playerNormal._npc13);

        //存list
        PlayerPrefs.SetString("eventArray", dataForListString(playerNormal._eventArray));
        
        // Ints are joined with a trailing |, so [85, 60] becomes 85|60| and an empty list becomes
        // an empty string.
        PlayerPrefs.SetString("lastMonthClass", dataForListInt(playerNormal._lastMonthClass));

        PlayerPrefs.SetString("lastMonthClassReward", dataForListInt(playerNormal._lastMonthClassReward));

        PlayerPrefs.SetString("monthKes", dataForListString(playerNormal._monthKes));

        //存dict
        PlayerPrefs.SetString("passClassDict", dataForDictInt(playerNormal._passClassDict));
        //存永久数据
        saveWorldProfile();
        Debug.Log("saveProfile");
    }
    //保存世界游戏数据
    public void saveWorldProfile()
    {
        // Writes only the lasting struct and does not set playerInfo. Bools go through BSetBool as
        // 1 or 0 so BgetBool can read them back.
        BSetBool("haveName", playerForever._haveName);

        BSetBool("dailyDaysBreak", playerForever._dailyDaysBreak);

        BSetBool("music",playerForever._music);

        PlayerPrefs.SetInt("parentId", playerForever._parentId);

        PlayerPrefs.SetInt("endID", playerForever._endID);

        PlayerPrefs.SetInt("birthDayMonth", playerForever._birthDayMonth);
        PlayerPrefs.SetString("name", playerForever._name);
        PlayerPrefs.SetString("girlName", playerForever._girlName);
        PlayerPrefs.SetString("boyName", playerForever._boyName);
        
        PlayerPrefs.SetInt("gold", playerForever._gold);
        PlayerPrefs.SetInt("diamond", playerForever._diamond);
        
        PlayerPrefs.SetInt("vipDays", playerForever._vipDays);
        PlayerPrefs.SetInt("localSaveTime", playerForever._localSaveTime);
        
        PlayerPrefs.SetInt("sevenDayNum", playerForever._sevenDayNum);

        PlayerPrefs.SetInt("shrineTime", playerForever._shrineTime);
        PlayerPrefs.SetInt("freeGoldShrine", playerForever._freeGoldShrine);
        PlayerPrefs.SetInt("freeDiamondShrine", playerForever._freeDiamondShrine);

        PlayerPrefs.SetInt("girlsTimes", playerForever._girlsTimes);
        PlayerPrefs.SetInt("boysTimes", playerForever._boysTimes);

        PlayerPrefs.SetString("clothArray", dataForListString(playerForever._clothArray));

        PlayerPrefs.SetString("CGArray", dataForListString(playerForever._CGArray));

        PlayerPrefs.SetString("StoryArray", dataForListString(playerForever._StoryArray));

        PlayerPrefs.SetString("IAPkeys", dataForListString(playerForever._IAPkeys));

        PlayerPrefs.SetString("itemDict", dataForDictInt(playerForever._itemDict));

        // Flushes every pending PlayerPrefs write, including the per-playthrough keys set by
        // saveProfile just before this call.
        PlayerPrefs.Save();
        Debug.Log("saveWorldProfile");

    }
    //读取本地游戏数据
    public void loadProfile()
    {
			// Reads every per-playthrough key back into playerNormal. GetInt gives 0 and GetString
			// an empty string for a missing key, so running this before any saveProfile sets year,
			// month, energy and the 10-point attributes to 0 rather than their newModel defaults.
			// This class never calls it.
			playerNormal._year = PlayerPrefs.GetInt ("year");
			playerNormal._month = PlayerPrefs.GetInt ("month");
			playerNormal._position = PlayerPrefs.GetString ("position");

			playerNormal._energy = PlayerPrefs.GetInt ("energy");
			playerNormal._tired = PlayerPrefs.GetInt ("tired");

			playerNormal._sorcery = PlayerPrefs.GetInt ("sorcery");
			playerNormal._patron = PlayerPrefs.GetInt ("patron");
			playerNormal._patience = PlayerPrefs.GetInt ("patience");
			playerNormal._stateliness = PlayerPrefs.GetInt ("stateliness");
			playerNormal._manner = PlayerPrefs.GetInt ("manner");

			playerNormal._charm = PlayerPrefs.GetInt ("charm");

			playerNormal._face = PlayerPrefs.GetInt ("face");
			playerNormal._body = PlayerPrefs.GetInt ("body");
			playerNormal._attack = PlayerPrefs.GetInt ("attack");
			playerNormal._defence = PlayerPrefs.GetInt ("defence");

			playerNormal._age = PlayerPrefs.GetInt ("age");
			playerNormal._ageLevel = PlayerPrefs.GetInt ("ageLevel");

			playerNormal._level = PlayerPrefs.GetInt ("level");
			playerNormal._personId = PlayerPrefs.GetInt ("personId");
			playerNormal._cloutID = PlayerPrefs.GetInt ("cloutID");

			//npc的信任度
			playerNormal._npc6 = PlayerPrefs.GetInt ("npc6");
			playerNormal._npc7 = PlayerPrefs.GetInt ("npc7");
			playerNormal._npc8 = PlayerPrefs.GetInt ("npc8");
			playerNormal._npc9 = PlayerPrefs.GetInt ("npc9");
			playerNormal._npc10 = PlayerPrefs.GetInt ("npc10");
			playerNormal._npc11 = PlayerPrefs.GetInt ("npc11");
			playerNormal._npc12 = PlayerPrefs.GetInt ("npc12");
			playerNormal._npc13 = PlayerPrefs.GetInt ("npc13");

			//list
			playerNormal._eventArray = new List<string> (dataGetListString (PlayerPrefs.GetString ("eventArray")));
			// Each collection is rebuilt as a new object, so collections obtained before the load
			// are no longer the ones in playerNormal.
			playerNormal._lastMonthClass = new List<int> (dataGetListInt (PlayerPrefs.GetString ("lastMonthClass")));
			playerNormal._lastMonthClassReward = new List<int> (dataGetListInt (PlayerPrefs.GetString ("lastMonthClassReward")));

			//dict
			playerNormal._passClassDict = new Dictionary<int, int> (dataGetDictInt (PlayerPrefs.GetString ("passClassDict")));

			playerNormal._monthKes =new List<string> (dataGetListString (PlayerPrefs.GetString ("monthKes")));
    }

    /// <summary>
    /// Mirror of saveWorldProfile, run only from the constructor. Every field is overwritten, so a
    /// key missing from storage becomes 0, an empty string, false or an empty collection rather
    /// than the newWorldModel default; a missing clothArray, for example, leaves no outfits at all.
    /// </summary>
    private void loadWorldProfile(){
        playerForever._endID = PlayerPrefs.GetInt("endID");

        playerForever._birthDayMonth = PlayerPrefs.GetInt("birthDayMonth");
        playerForever._name =PlayerPrefs.GetString("name");
        playerForever._girlName =PlayerPrefs.GetString("girlName");
        playerForever._boyName = PlayerPrefs.GetString("boyName");

        playerForever._gold = PlayerPrefs.GetInt("gold");
        playerForever._diamond = PlayerPrefs.GetInt("diamond");
        playerForever._vipDays = PlayerPrefs.GetInt("vipDays");
        playerForever._localSaveTime = PlayerPrefs.GetInt("localSaveTime");
        
        playerForever._sevenDayNum = PlayerPrefs.GetInt("sevenDayNum");

        playerForever._parentId = PlayerPrefs.GetInt("parentId");

        // These three bools are true only when the stored int is exactly 1.
        playerForever._dailyDaysBreak = BgetBool("dailyDaysBreak");

        playerForever._music = BgetBool("music");

        playerForever._haveName = BgetBool("haveName");

        playerForever._shrineTime = PlayerPrefs.GetInt("shrineTime");
        playerForever._freeGoldShrine  = PlayerPrefs.GetInt("freeGoldShrine");
        playerForever._freeDiamondShrine  = PlayerPrefs.GetInt("freeDiamondShrine");

        playerForever._girlsTimes = PlayerPrefs.GetInt("girlsTimes");

        playerForever._boysTimes = PlayerPrefs.GetInt("boysTimes");

        playerForever._clothArray = new List<string>(dataGetListString(PlayerPrefs.GetString("clothArray")));

        playerForever._CGArray = new List<string>(dataGetListString(PlayerPrefs.GetString("CGArray")));
        playerForever._StoryArray = new List<string>(dataGetListString(PlayerPrefs.GetString("StoryArray")));

        playerForever._IAPkeys = new List<string>(dataGetListString(PlayerPrefs.GetString("IAPkeys")));

        playerForever._itemDict = new Dictionary<int, int>(dataGetDictInt(PlayerPrefs.GetString("itemDict")));
        
    }

    //修改npc的好感度
    public void changeNpcHeart(string keyname,int addNum)
    {
			// Adds addNum to the npc field named by keyname and floors it at 0: npc9 at 10 with
			// -15 gives -5, which is raised to 0. There is no upper limit. An unknown key changes
			// nothing but still reaches saveProfile, so every call writes all data and flushes.
			if (keyname == "npc6") {
				playerNormal._npc6 += addNum;
				if (playerNormal._npc6 < 0) {
					playerNormal._npc6 = 0;
				}
			} else if (keyname == "npc7") {
				playerNormal._npc7 += addNum;
				if (playerNormal._npc7 < 0) {
					playerNormal._npc7 = 0;
				}
			} else if (keyname == "npc8") {
				playerNormal._npc8 += addNum;
				if (playerNormal._npc8 < 0) {
					playerNormal._npc8 = 0;
				}
			} else if (keyname == "npc9") {
				playerNormal._npc9 += addNum;
				if (playerNormal._npc9 < 0) {
					playerNormal._npc9 = 0;
				}
			} else if (keyname == "npc10") {
				playerNormal._npc10 += addNum;
				if (playerNormal._npc10 < 0) {
					playerNormal._npc10 = 0;
				}
			} else if (keyname == "npc11") {
				playerNormal._npc11 += addNum;
				if (playerNormal._npc11 < 0) {
					playerNormal._npc11 = 0;
				}
			} else if (keyname == "npc12") {
				playerNormal._npc12 += addNum;
				if (playerNormal._npc12 < 0) {
					playerNormal._npc12 = 0;
				}
			} else if (keyname == "npc13") {
				playerNormal._npc13 += addNum;
				if (playerNormal._npc13 < 0) {
					playerNormal._npc13 = 0;
				}
			}

        saveProfile();
    }
    //修改与人物相关的数据
    public void changeAtt(string keyname,int addNum)
    {
        // Same add-then-floor-at-zero rule as changeNpcHeart, over the attributes plus coins.
        // Unlike changeNpcHeart it does not save, so changes stay in memory until saveProfile or
        // saveWorldProfile runs. An unrecognised key only logs no key.
        if (keyname == "energy")
        {
            playerNormal._energy += addNum;
            if (playerNormal._energy < 0)
            {
                playerNormal._energy = 0;
            }
        }
        else if (keyname == "tired")
        {
            playerNormal._tired += addNum;
            if (playerNormal._tired < 0)
            {
                playerNormal._tired = 0;
            }
        }
        else if (keyname == "sorcery")
        {
            playerNormal._sorcery += addNum;
            if (playerNormal._sorcery < 0)
            {
                playerNormal._sorcery = 0;
            }
        }
        else if (keyname == "patron")
        {
            playerNormal._patron += addNum;
            if (playerNormal._patron < 0)
            {
                playerNormal._patron = 0;
            }
        }
        else if (keyname == "patience")
        {
            playerNormal._patience += addNum;
            if (playerNormal._patience < 0)
            {
                playerNormal._patience = 0;
            }
        }
        else if (keyname == "stateliness")
        {
            playerNormal._stateliness += addNum;
            if (playerNormal._stateliness < 0)
            {
                playerNormal._stateliness = 0;
            }
        }
        else if (keyname == "manner")
        {
            playerNormal._manner += addNum;
            if (playerNormal._manner < 0)
            {
                playerNormal._manner = 0;
            }
        }
        else if (keyname == "charm")
        {
            playerNormal._charm += addNum;
            if (playerNormal._charm < 0)
            {
                playerNormal._charm = 0;
            }
        }
        else if (keyname == "face")
        {
            playerNormal._face += addNum;
            if (playerNormal._face < 0)
            {
                playerNormal._face = 0;
            }
        }
        else if (keyname == "body")
        {
            playerNormal._body += addNum;
            if (playerNormal._body < 0)
            {
                playerNormal._body = 0;
            }
        }
        else if (keyname == "attack")
        {
            playerNormal._attack += addNum;
            if (playerNormal._attack < 0)
            {
                playerNormal._attack = 0;
            }
        }
        else if (keyname == "defence")
        {
            playerNormal._defence += addNum;
            if (playerNormal._defence < 0)
            {
                playerNormal._defence = 0;
            }
        }
        else if (keyname == "coins")
        {
            // coins writes to playerForever, not playerNormal, so saveWorldProfile alone is enough
            // to store this change.
            playerForever._gold += addNum;
            if (playerForever._gold < 0)
            {
                playerForever._gold = 0;
            }
        }
        else
        {
            Debug.Log("no key");
        }
    }
    //获取物品数量
    public int getItemNumWithID(int itemID)
    {
        // Returns 0 for an item never added or already removed by deleteItemID, so callers need
        // not check the key first.
        if (playerForever._itemDict.ContainsKey(itemID))
        {
            return playerForever._itemDict[itemID];
        }
        else {
            return 0;
        }
    }
    //添加一个物品数量
    public void addItemWithID(int itemID)
    {
        // Starts a new item at 1 or increments an existing count; like the other item methods it
        // changes memory only and does not save.
        if (!playerForever._itemDict.ContainsKey(itemID))
        {
            playerForever._itemDict[itemID] = 1;
        }
        else
        {
            playerForever._itemDict[itemID] += 1;
        }
    }
    //添加特定个物品数量
    public void addItemWithIDNum(int itemID ,int itemNum)
    {
        // itemNum is added with no check on its sign or size, so a zero or negative amount is
        // stored as given, and such entries stay because only deleteItemID removes keys.
        if (!playerForever._itemDict.ContainsKey(itemID))
        {
            playerForever._itemDict[itemID] = itemNum;
        }
        else
        {
            playerForever._itemDict[itemID] += itemNum;
        }
    }
    //删除一个物品数量
    public void deleteItemID(int itemID)
    {
        // Removes the key only when the decremented count is exactly 0: a count of 1 is dropped
        // and getItemNumWithID then returns 0. An absent item is ignored; a count already at 0 or
        // below goes one lower and stays stored.
        if (playerForever._itemDict.ContainsKey(itemID))
        {
            int temp = playerForever._itemDict[itemID];
            temp--;
            if (temp == 0)
            {
                playerForever._itemDict.Remove(itemID);
            }
            else {
                playerForever._itemDict[itemID] = temp;
            }
        }
    }
    //存储Dictionary<int,int> 返回Dictionary<int,int >
    private string dataForDictInt(Dictionary<int, int> tempdict)
    {
        // Writes each pair as key|value followed by <, so {3: 2, 7: 1} becomes 3|2<7|1< in the
        // dictionary's enumeration order; an empty dictionary gives an empty string.
        string tempString = string.Empty;
        foreach(int key in tempdict.Keys)
        {
            tempString = tempString + key + "|" + tempdict[key] + "<";  
        }
        return tempString;
    }

    /// <summary>
    /// Splits on &lt; and then on |; the empty piece after the final &lt; yields a single part and
    /// is skipped by the Count check. int.Parse throws FormatException on a non-number, which
    /// aborts the whole load, and a key that appears twice keeps its last value.
    /// </summary>
    private Dictionary<int, int> dataGetDictInt(string tempStr)
    {
        Dictionary<int, int> newDictInt = new Dictionary<int, int>();
        if (tempStr != string.Empty)
        {
            // "<"[0] is the char <, so Split gets a single separator.
            List<string> tempList = new List<string>(tempStr.Split("<"[0]));
            foreach (string pair in tempList)
            {
                List<string> arrayList = new List<string>(pair.Split("|"[0]));
                if (arrayList.Count > 1)
                {
                    newDictInt[int.Parse(arrayList[0].ToString())] = int.Parse(arrayList[1].ToString());
                }
            }
        }
        return newDictInt;
    }

    //存储List<int> 返回List<int>
    private string dataForListInt(List<int> templist)
    {
        string tempstring = string.Empty;
        foreach(int tempInt in templist)
        {
            tempstring = tempstring + tempInt.ToString() + "|";
        }
        return tempstring;
    }
    /// <summary>
    /// Reverses dataForListInt: 85|60| splits into 85, 60 and an empty piece that is skipped. An
    /// empty stored string gives an empty list, and int.Parse throws on any piece that is not a
    /// number.
    /// </summary>
    private List<int> dataGetListInt(string tempstr)
    {
        List<int> templist = new List<int>();
        if (tempstr != string.Empty)
        {
            List<string> strlist = new List<string>(tempstr.Split("|"[0]));
            foreach (string str in strlist)
            {
                if (str != string.Empty)
                {
                    templist.Add(int.Parse(str));
                }
            }
        }
        return templist;
    }
    //存储List<string> 返回List<string>
    private string dataForListString(List<string> templist)
    {
        // Joins with | and no escaping, so a value that holds | cannot be told apart from two
        // values once saved.
        string tempstring = string.Empty;
        foreach (string item in templist)
        {
            tempstring = tempstring + item.ToString() + "|";
        }
        return tempstring;
    }
    /// <summary>
    /// Drops empty pieces, so empty strings do not survive: [a, "", b] is saved as a||b| and read
    /// back as [a, b]. A value that held | comes back as several entries.
    /// </summary>
    private List<string> dataGetListString(string tempstr)
    {
        List<string> templist = new List<string>();
        if (tempstr != string.Empty)
        {
            List<string> strlist = new List<string>(tempstr.Split("|"[0]));
            foreach (string str in strlist)
            {
                if (str != string.Empty)
                {
                    templist.Add(str);
                }
            }
        }
        return templist;
    }

    //bool类型储存
    private void BSetBool(string keyname,bool isEnable)
    {
        // PlayerPrefs has no bool setter, so true is stored as 1 and false as 0.
        if (isEnable)
        {
            PlayerPrefs.SetInt(keyname, 1);
        }
        else {
            PlayerPrefs.SetInt(keyname, 0);
        }
    }
    /// <summary>
    /// False both for a missing key and for any stored int other than 1, so a bool that was never
    /// saved reads as false even where newWorldModel defaults it to true, as with music.
    /// </summary>
    public bool BgetBool(string keyname)
    {
        if(!PlayerPrefs.HasKey(keyname))
        {
            return false;
        }
        else if(PlayerPrefs.GetInt(keyname) == 1)
        {
            return true;
        }
        else {
            return false;
        }
    }
} 
