/*
 * Holds the game's shared data tables and monthly bookkeeping in one lazily created instance,
 * reached through Instance. Construction fills the attribute key list, loads every CSV table
 * through initCsvData and builds the fixed pass entries, so all tables exist before any lookup
 * runs. Lookups combine those tables with the player profile taken from PlayerModel:
 * checkEventwithDYM keeps the rows whose every non-empty condition holds and picks one of the
 * highest priority, and checkRubbishWith picks an outing find for a place. addMonthAtt accumulates
 * gains during a month, and nextMonth clears them, advances the calendar and saves the profile.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameManager
{
	/// <summary>
	/// The single shared instance, created on the first access of Instance.
	/// </summary>
	private static GameManager instance;
	
	/// <summary>
	/// Profile taken from PlayerModel.Instance at construction; exposed as _player and read by the
	/// event checks and by nextMonth.
	/// </summary>
	private PlayerModel player;
	/// <summary>
	/// Thirteen attribute keys in a fixed order, filled once by the constructor.
	/// </summary>
	public List<string> attkeyArray = new List<string>();
	public bool insWarning = true;
	
	/// <summary>
	/// Fixed pass entries built in the constructor; each is a string map with type, rewardId, name
	/// and spriteID, and the class entries also carry event and background fields.
	/// </summary>
	public List<Dictionary<string,string>> passArray = new List<Dictionary<string,string>>();
	public int musicNum;
	public int showScreenAdNum;
	/// <summary>
	/// Raised only by addPassDay.
	/// </summary>
	public int passArrayCount=0;
	
	/// <summary>
	/// Attribute gains collected during the current month, keyed by attribute name; nextMonth
	/// empties it.
	/// </summary>
	public Dictionary<string,int> monthGetAtt = new Dictionary<string,int>();
	/// <summary>
	/// Dictionary tables are looked up by an id turned into a string, and list tables are scanned
	/// row by row.
	/// </summary>
	public Dictionary<string,Dictionary<string,string>> allPassReward = new Dictionary<string,Dictionary<string,string>>();
	public List<Dictionary<string,string>> allHoliday = new List<Dictionary<string,string>>();
	public List<Dictionary<string,string>> allGoOut = new List<Dictionary<string,string>>();
	public List<Dictionary<string,string>> allTips = new List<Dictionary<string,string>>();
	/// <summary>
	/// Outing finds keyed by place id as a string; each row needs an event column of '|'-separated
	/// ids and an SpEvent column, both read by checkRubbishWith.
	/// </summary>
	public Dictionary<string,Dictionary<string,string>> goOutRubish = new Dictionary<string,Dictionary<string,string>>();
	/// <summary>
	/// Celebration rows are split by their type column in initCsvData and read by
	/// checkEventwithDYM.
	/// </summary>
	public List<Dictionary<string,string>> birthdayList = new List<Dictionary<string,string>>();
	public List<Dictionary<string,string>> newyearList = new List<Dictionary<string,string>>();
	public List<Dictionary<string,string>> mooncakeList = new List<Dictionary<string,string>>();
	public List<Dictionary<string,string>> positionList = new List<Dictionary<string,string>>();
	public Dictionary<string,Dictionary<string,string>> allRewards = new Dictionary<string, Dictionary<string,string>>();
	private GameManager(){
		Debug.Log("这个来一次就够了啊啊啊啊啊啊啊");
		
		//属性
		player = PlayerModel.Instance;
		attkeyArray.Add("energy");
		attkeyArray.Add("tired");
		attkeyArray.Add("sorcery");
		attkeyArray.Add("patron");
		attkeyArray.Add("patience");
		attkeyArray.Add("stateliness");
		attkeyArray.Add("manner");
		attkeyArray.Add("charm");
		attkeyArray.Add("body");
		attkeyArray.Add("face");
		attkeyArray.Add("attack");
		attkeyArray.Add("defence");
		attkeyArray.Add("coins");

		// Tables load here, inside the constructor, so they are filled before Instance hands out
		// the object.
		initCsvData();

		pridelio_Native.InitTracker ();
		//配置文件
		SMSceneManager sceneManager = new SMSceneManager( SMSceneConfigurationLoader.LoadActiveConfiguration("Config") );

		
		//设置通用首充档位
		Dictionary<string,string> reward02 = new Dictionary<string, string>();
		Dictionary<string,string> reward03 = new Dictionary<string, string>();
		
		reward02["type"] = "class";
		reward02["rewardId"] = "1";
		reward02["firstEvent"] = "111";
		reward02["BGID"] = "1";
		reward02["name"] = "<color=#ffffff>灵之印</color> <color=#ffe300>初级</color>";
		reward02["spriteID"] = "1";
		reward02["noMoney"] = "112";
		reward02["endEvent"] = "112";
		reward03["type"] = "class";
		reward03["rewardId"] = "4";
		reward03["firstEvent"] = "111";
		reward03["BGID"] = "1";
		reward03["name"] = "<color=#ffffff>幻之印</color> <color=#ffe300>初级</color>";
		reward03["spriteID"] = "1";
		reward02["noMoney"] = "112";
		reward02["endEvent"] = "112";
		reward03["type"] = "class";
		reward03["rewardId"] = "7";
		reward03["firstEvent"] = "111";
		reward03["BGID"] = "1";
		reward03["name"] = "<color=#ffffff>幻之印</color> <color=#ffe300>初级</color>";
		reward03["spriteID"] = "1";
		reward03["noMoney"] = "112";
		reward03["endEvent"] = "112";

		

		// The out entry carries no event, background or noMoney fields, unlike the class entries.
		Dictionary<string,string> onlyReward = new Dictionary<string,string>();
		onlyReward["type"] = "out";
		onlyReward["rewardId"] = "3";
		onlyReward["name"] = "<color=#ffe300>涤清之印</color>";
		onlyReward["spriteID"] = "1";
		
		// passArray ends with three entries in this order: the two class entries, then the out
		// entry.
		passArray.Add(reward02);
		passArray.Add(reward03);
		passArray.Add(onlyReward);

	}
	/// <summary>
	/// 加载CSV配置。
	/// </summary>
	void initCsvData()
	{
		loadCsv load = new loadCsv();
		allRewards = load.readCSVForDict("reward");
		allPassReward = load.readCSVForDict("passday");
		allHoliday = load.readCSVForArray("holiday");
		allTips = load.readCSVForArray("tips");
		allGoOut = load.readCSVForArray("goout");

		goOutRubish = load.readCSVForDict("rubbish");

		positionList = load.readCSVForArray("position");
		// Rows whose type is not birthday, newyear or mooncake are dropped, and a row without a
		// type column would throw KeyNotFoundException.
		List<Dictionary<string,string>> allCelebration = new List<Dictionary<string, string>>(load.readCSVForArray("celebration"));
		foreach(Dictionary<string,string> singleCelebration in allCelebration)
		{
			if(singleCelebration["type"].Equals("birthday"))
			{
				birthdayList.Add(singleCelebration);
			}
			else if(singleCelebration["type"].Equals("newyear"))
			{
				newyearList.Add(singleCelebration);
			}
			else if(singleCelebration["type"].Equals("mooncake"))
			{
				mooncakeList.Add(singleCelebration);
			}
		}

	}
	/// <summary>
	/// 启动单例
	/// </summary>
	public void startInstance()
	{
		// Only logs; calling it through Instance is what builds the singleton and loads the
		// tables.
		Debug.Log ("Game Init");
	}

	/// <summary>
	/// 从reward表里检索id对应的某行数据 id代表大行..
	/// </summary>
	/// <returns>The value from reward.</returns>
	/// <param name="rewardID">Reward I.</param>
	public Dictionary<string,string> getValueFromReward(int rewardID)
	{
		Dictionary<string,string> singleReward = new Dictionary<string, string> ();
		
		// Table keys are strings, so the numeric id is converted first; for example, 12 looks up
		// "12".
		if (allRewards.ContainsKey (rewardID.ToString())) 
		{
			// Returns the row stored in allRewards itself, so changes made by the caller also
			// change the table.
			singleReward = allRewards[rewardID.ToString()];
		}
		else
		{
			// For a missing id the caller gets a new empty dictionary, never null.
			Debug.Log("dictonray key is empty!");	
		}
		
		
		return singleReward;
	}
	/// <summary>
	/// Picks an outing find for a place. Random.Range(0, 100) yields 0 to 99, so with a 1 in 100
	/// chance it returns the place's SpEvent id, and otherwise one id chosen uniformly from the
	/// '|'-separated event column. For example, an event column of "5|8|9" gives 5, 8 or 9, each
	/// taking a third of the remaining 99%. An unknown place id throws, because the table is
	/// indexed without a ContainsKey check.
	/// </summary>
	public int checkRubbishWith(int _Place)
	{
		if (UnityEngine.Random.Range (0, 100) == 0)
		{
			return int.Parse(goOutRubish[_Place.ToString ()]["SpEvent"].ToString ());

		}
		else
		{
		
		List<string> allRubbishs = new List<string>(goOutRubish[_Place.ToString ()]["event"].Split ('|'));
		
		// The integer Range excludes its upper bound, so every index from 0 to Count-1 can be
		// drawn.
		int randomRubbish = int.Parse (allRubbishs[UnityEngine.Random.Range (0, allRubbishs.Count)].ToString ());
		return randomRubbish;
		}
	}
	/// <summary>
	/// 确认所有日期相关的event
	/// </summary>
	/// <returns>The eventw ith dy.</returns>
	/// <param name="_Place">_ place.</param>
	/// <param name="type">type.</param>
	public int checkEventwithDYM(int _Place,string type)
	{
	


		List<Dictionary<string,string>> splitArray = new List<Dictionary<string, string>> ();
		if (type.Equals ("goout"))
		{
			splitArray.AddRange (allGoOut);
		}
		else if (type.Equals ("birthday"))
		{
			splitArray.AddRange (birthdayList);
		}
		else if(type.Equals ("newyear"))
		{
			splitArray.AddRange (newyearList);
		}
		else if(type.Equals ("mooncake"))
		{
			splitArray.AddRange (mooncakeList);

		}


		List<Dictionary<string,string>> allDates = new List<Dictionary<string,string>> ();

		foreach (Dictionary<string,string> singleEvent in splitArray)
		{
			int allConditionCount = 0;
			int allConditionConsummation = 0;
			// place is read without ContainsKey, so every row of these tables needs a place
			// column; an empty place matches any place.
			if(!singleEvent["place"].Equals(string.Empty))
			{
				allConditionCount++;
				
				if(int.Parse(singleEvent["place"].ToString())==_Place)
				{
					allConditionConsummation++;
				}
				
			}
			if(singleEvent.ContainsKey("date"))
			{
				if(!singleEvent["date"].Equals(string.Empty))
				{
					allConditionCount++;
					// date is "years|months", each side a '.'-separated list in which "n" matches
					// anything. For example, "n|3.4" matches month 3 or 4 of any year, and "2.3|n"
					// matches any month of years 2 and 3. Values are compared as the text of the
					// player's year and month numbers.
					string[] dateArray = singleEvent["date"].Split ('|');
					
					List<string> yearArray = new List<string>(dateArray[0].Split ('.'));
					List<string> monthArray = new List<string>(dateArray[1].Split ('.'));
					
					if(yearArray.Contains("n")||yearArray.Contains(instance._player.playerNormal._year.ToString()))
					{
						if(monthArray.Contains("n")||monthArray.Contains(instance._player.playerNormal._month.ToString()))
						{
							allConditionConsummation++;
						}
					}
					
				}
			}
			
			
			if(singleEvent.ContainsKey("preEvent"))
			{
				if(!singleEvent["preEvent"].Equals(string.Empty))
				{
					// Each listed prior event counts as its own condition, so all of them must be
					// in _eventArray.
					List<string> preEvents = new List<string>(singleEvent["preEvent"].ToString().Split ('|'));
					foreach(string singlePre in preEvents)
					{
						allConditionCount++;
						if(instance._player.playerNormal._eventArray.Contains (singlePre.ToString()))
						{
							allConditionConsummation++;
						}
					}
				}
			}
			if(singleEvent.ContainsKey("only"))
			{
				if(!singleEvent["only"].Equals(string.Empty))
				{
					// A non-empty only column makes the row single-use: it holds only while the
					// row's own event id is absent from _eventArray. Parsing and printing the id
					// again turns, for example, "007" into "7" before the search.
					allConditionCount++;
					if(!instance._player.playerNormal._eventArray.Contains (int.Parse(singleEvent["event"]).ToString()))
					{
						allConditionConsummation++;
					}
				}
			}
			if(singleEvent.ContainsKey("parentsSex"))
			{
				if(!singleEvent["parentsSex"].Equals(string.Empty))
				{
					allConditionCount++;
					// "male" requires _parentId 1; any other non-empty value requires _parentId 2.
					if(singleEvent["parentsSex"].Equals ("male"))
					{
						if(instance._player.playerForever._parentId==1)
						{
							allConditionConsummation++;
						}
					}
					else
					{
						if(instance._player.playerForever._parentId==2)
						{
							allConditionConsummation++;
						}
					}
				}
			}
			if(singleEvent.ContainsKey ("coins"))
			{
				if(!singleEvent["coins"].Equals (string.Empty))
				{
					allConditionCount++;
					// This check and the attribute checks below are minimums: each holds when the
					// player's value is at least the column's number.
					if(instance._player.playerForever._gold>= int.Parse(singleEvent["coins"].ToString()))
					{
						allConditionConsummation++;
					}
				}
			}
			if(singleEvent.ContainsKey ("item"))
			{
				if(!singleEvent["item"].Equals (string.Empty))
				{
					allConditionCount++;
					// Holds when the item id is a key of _itemDict, whatever value that key maps
					// to.
					if(instance._player.playerForever._itemDict.ContainsKey(int.Parse(singleEvent["item"].ToString())))
					{
						allConditionConsummation++;
					}
				}
			}

			if(singleEvent.ContainsKey ("schedule"))
			{
				if(!singleEvent["schedule"].Equals (string.Empty))
				{
					// schedule and scheduleNum are parallel '|' lists. Each pair adds one
					// condition, met when _passClassDict holds that id with a count of at least
					// the paired number. For example, "3|5" with "2|1" needs at least 2 for id 3
					// and at least 1 for id 5. An id absent from _passClassDict fails its
					// condition.
					List<string> splitSchedule = new List<string>(singleEvent["schedule"].Split ('|'));
					List<string> splitScheduleNum = new List<string>(singleEvent["scheduleNum"].Split ('|'));

					for(int i = 0;i < splitSchedule.Count;i++)
					{
						allConditionCount++;
						if(instance._player.playerNormal._passClassDict.ContainsKey (int.Parse (splitSchedule[i])))
						{
							if(instance._player.playerNormal._passClassDict[int.Parse (splitSchedule[i])] >= int.Parse (splitScheduleNum[i]))
							{
								allConditionConsummation++;
							}
						}
					}
				}

			}

			if(singleEvent.ContainsKey ("energy"))
			{
				if(!singleEvent["energy"].Equals (string.Empty))
				{
					allConditionCount++;
					if(instance._player.playerNormal._energy >= int.Parse(singleEvent["energy"].ToString()))
					{
						allConditionConsummation++;
					}
				}
			}
			if(singleEvent.ContainsKey ("sorcery"))
			{
				if(!singleEvent["sorcery"].Equals (string.Empty))
				{
					allConditionCount++;
					if(instance._player.playerNormal._sorcery >= int.Parse(singleEvent["sorcery"].ToString()))
					{
						allConditionConsummation++;
					}
				}
			}
			
			if(singleEvent.ContainsKey ("patron"))
			{
				if(!singleEvent["patron"].Equals (string.Empty))
				{
					allConditionCount++;
					if(instance._player.playerNormal._patron >= int.Parse(singleEvent["patron"].ToString()))
					{
						allConditionConsummation++;
					}
				}
			}
			if(singleEvent.ContainsKey ("patience"))
			{
				if(!singleEvent["patience"].Equals (string.Empty))
				{
					allConditionCount++;
					if(instance._player.playerNormal._patience >= int.Parse(singleEvent["patience"].ToString()))
					{
						allConditionConsummation++;
					}
				}
			}
			
			if(singleEvent.ContainsKey ("stateliness"))
			{
				if(!singleEvent["stateliness"].Equals (string.Empty))
				{
					allConditionCount++;
					if(instance._player.playerNormal._stateliness >= int.Parse(singleEvent["stateliness"].ToString()))
					{
						allConditionConsummation++;
					}
				}
			}
			if(singleEvent.ContainsKey ("manner"))
			{
				if(!singleEvent["manner"].Equals (string.Empty))
				{
					allConditionCount++;
					if(instance._player.playerNormal._manner >= int.Parse(singleEvent["manner"].ToString()))
					{
						allConditionConsummation++;
					}
				}
			}
			
			if(singleEvent.ContainsKey ("charm"))
			{
				if(!singleEvent["charm"].Equals (string.Empty))
				{
					allConditionCount++;
					if(instance._player.playerNormal._charm >= int.Parse(singleEvent["charm"].ToString()))
					{
						allConditionConsummation++;
					}
				}
			}
			if(singleEvent.ContainsKey ("face"))
			{
				if(!singleEvent["face"].Equals (string.Empty))
				{
					allConditionCount++;
					if(instance._player.playerNormal._face >= int.Parse(singleEvent["face"].ToString()))
					{
						allConditionConsummation++;
					}
				}
			}
			
			if(singleEvent.ContainsKey ("body"))
			{
				if(!singleEvent["body"].Equals (string.Empty))
				{
					allConditionCount++;
					if(instance._player.playerNormal._body >= int.Parse(singleEvent["body"].ToString()))
					{
						allConditionConsummation++;
					}
				}
			}
			if(singleEvent.ContainsKey ("position"))
			{
				if(!singleEvent["position"].Equals (string.Empty))
				{
					allConditionCount++;
					// Counts as one condition, met when _position equals any of the '|'-separated
					// values; the break keeps a second match from adding again.
					List<string> myPosition = new List<string>(singleEvent["position"].Split('|'));
					foreach(string singlePosition in myPosition)
					{
						if(instance._player.playerNormal._position.Equals (singlePosition))
						{
							allConditionConsummation++;
							break;
						}
					}
				}
			}

			if(singleEvent.ContainsKey ("npc6"))
			{
				if(!singleEvent["npc6"].Equals (string.Empty))
				{
					allConditionCount++;
					// The npc columns hold "min|max", inclusive at both ends; for example, "10|30"
					// holds for values 10 through 30.
					List<string> minAndMax = new List<string>(singleEvent["npc6"].Split('|'));
					if(instance._player.playerNormal._npc6 >= int.Parse (minAndMax[0].ToString ()) && instance._player.playerNormal._npc6 <= int.Parse(minAndMax[1].ToString ()))
					{
						allConditionConsummation++;
					}
				}
			}

			if(singleEvent.ContainsKey ("npc7"))
			{
				if(!singleEvent["npc7"].Equals (string.Empty))
				{
					allConditionCount++;
					List<string> minAndMax = new List<string>(singleEvent["npc7"].Split('|'));
					if(instance._player.playerNormal._npc7 >= int.Parse (minAndMax[0].ToString ()) && instance._player.playerNormal._npc7 <= int.Parse(minAndMax[1].ToString ()))
					{
						allConditionConsummation++;
					}
				}
			}

			if(singleEvent.ContainsKey ("npc8"))
			{
				if(!singleEvent["npc8"].Equals (string.Empty))
				{
					allConditionCount++;
					List<string> minAndMax = new List<string>(singleEvent["npc8"].Split('|'));
					if(instance._player.playerNormal._npc8 >= int.Parse (minAndMax[0].ToString ()) && instance._player.playerNormal._npc8 <= int.Parse(minAndMax[1].ToString ()))
					{
						allConditionConsummation++;
					}
				}
			}

			if(singleEvent.ContainsKey ("npc9"))
			{
				if(!singleEvent["npc9"].Equals (string.Empty))
				{
					allConditionCount++;
					List<string> minAndMax = new List<string>(singleEvent["npc9"].Split('|'));
					if(instance._player.playerNormal._npc9 >= int.Parse (minAndMax[0].ToString ()) && instance._player.playerNormal._npc9 <= int.Parse(minAndMax[1].ToString ()))
					{
						allConditionConsummation++;
					}
				}
			}

			if(singleEvent.ContainsKey ("npc10"))
			{
				if(!singleEvent["npc10"].Equals (string.Empty))
				{
					allConditionCount++;
					List<string> minAndMax = new List<string>(singleEvent["npc10"].Split('|'));
					if(instance._player.playerNormal._npc10 >= int.Parse (minAndMax[0].ToString ()) && instance._player.playerNormal._npc10 <= int.Parse(minAndMax[1].ToString ()))
					{
						allConditionConsummation++;
					}
				}
			}

			if(singleEvent.ContainsKey ("npc11"))
			{
				if(!singleEvent["npc11"].Equals (string.Empty))
				{
					allConditionCount++;
					List<string> minAndMax = new List<string>(singleEvent["npc11"].Split('|'));
					if(instance._player.playerNormal._npc11 >= int.Parse (minAndMax[0].ToString ()) && instance._player.playerNormal._npc11 <= int.Parse(minAndMax[1].ToString ()))
					{
						allConditionConsummation++;
					}
				}
			}

			if(singleEvent.ContainsKey ("npc12"))
			{
				if(!singleEvent["npc12"].Equals (string.Empty))
				{
					allConditionCount++;
					List<string> minAndMax = new List<string>(singleEvent["npc12"].Split('|'));
					if(instance._player.playerNormal._npc12 >= int.Parse (minAndMax[0].ToString ()) && instance._player.playerNormal._npc12 <= int.Parse(minAndMax[1].ToString ()))
					{
						allConditionConsummation++;
					}
				}
			}

			if(singleEvent.ContainsKey ("npc13"))
			{
				if(!singleEvent["npc13"].Equals (string.Empty))
				{
					allConditionCount++;
					List<string> minAndMax = new List<string>(singleEvent["npc13"].Split('|'));
					if(instance._player.playerNormal._npc13 >= int.Parse (minAndMax[0].ToString ()) && instance._player.playerNormal._npc13 <= int.Parse(minAndMax[1].ToString ()))
					{
						allConditionConsummation++;
					}
				}
			}
			// All conditions met, or the row has no conditions at all, so it joins the candidates.
			if(allConditionCount == allConditionConsummation)
			{
				allDates.Add(singleEvent);
			}
			
		}
		
		if (allDates.Count==0)
		{
			return -1;
		}

		List<Dictionary<string,string>> priorityDates = new List<Dictionary<string, string>> ();
		// Starts below every number, so after the loop currentPriority is the highest priority
		// among the qualifying rows that have one. Rows reaching the running maximum go to the front
		// and others to the back, but only the filter below decides which rows can be picked.
		int currentPriority = int.MinValue;
		foreach (Dictionary<string,string> singleDate in allDates)
		{
			if(singleDate["priority"]!=string.Empty)
			{
				if(int.Parse(singleDate["priority"])>=currentPriority)
				{
					currentPriority = int.Parse(singleDate["priority"].ToString());
					priorityDates.Insert(0,singleDate);
				}
				else
				{
					priorityDates.Add(singleDate);
				}
			}
			else
			{
				priorityDates.Add(singleDate);
			}
		}

		List<Dictionary<string,string>> truePriorityDates = new List<Dictionary<string, string>> ();
		for (int i = 0; i < priorityDates.Count; i++) 
		{
			Dictionary<string,string> singleDate = priorityDates[i];
			
			// Compares the priority text with the number's text. For example, qualifying
			// priorities 2, 5 and 5 leave currentPriority at 5 and keep the two rows marked 5.
			if(singleDate["priority"].Equals(currentPriority.ToString ()))
			{
				truePriorityDates.Add(singleDate);
			}
		}
		// No row has a priority: all qualifying rows stay candidates.
		if (truePriorityDates.Count == 0)
		{
			truePriorityDates = priorityDates;
		}
		
		// Uniform random choice among the kept rows; the chosen row's event column is returned as
		// a number.
		Dictionary<string,string> randomEvent = truePriorityDates [UnityEngine.Random.Range (0, truePriorityDates.Count)];
		return int.Parse (randomEvent ["event"].ToString ());
		
	}

	public void addPassDay()
	{
		passArrayCount++;
	}

	public void addMonthAtt(string keyName,int addCount)
	{
		// Accumulates per key; for example, charm +3 then +2 leaves charm at 5 until nextMonth
		// clears it.
		if(monthGetAtt.ContainsKey (keyName))
		{
			monthGetAtt[keyName] += addCount;
		}
		else
		{
			monthGetAtt[keyName] = addCount;
		}
	}
	public void nextMonth()
	{
		Debug.Log("二哈啊？");
		// Monthly gains are dropped first, so the new month starts from empty.
		monthGetAtt.Clear();
		_player.playerNormal._month++;
		// Month 12 rolls over to month 1 of the next year; for example, year 3 month 12 becomes
		// year 4 month 1.
		if(_player.playerNormal._month>12)
		{
			_player.playerNormal._month=1;
			_player.playerNormal._year++;
		}
		instance._player.playerNormal._monthKes.Clear();
		// Runs after the rollover, so it fires only on the call that reaches year 4 month 1,
		// setting _ageLevel and _cloutID then.
		if (instance._player.playerNormal._year == 4 && instance._player.playerNormal._month == 1) 
		{
			instance._player.playerNormal._ageLevel = 2;
			instance._player.playerNormal._cloutID = 209;
		}
		
		// Saves after the date and age changes, so the stored profile already holds the new month.
		instance._player.saveProfile();
		
		// Raised once per month, after saving.
		showScreenAdNum++;
	}
	/// <summary>
	/// 单例
	/// </summary>
	public static GameManager Instance
	{
		// Lazy creation: the first access runs the constructor, which loads every table.
		get	{
			if ( instance == null ) {
				instance = new GameManager();
			}
			return instance;
		}
	}
	/// <summary>
	/// 玩家数据
	/// </summary>
	public PlayerModel _player {
		// The same object returned by PlayerModel.Instance when the constructor ran.
		get { return player; }
	}
}
