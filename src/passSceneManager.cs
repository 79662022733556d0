/*
 * Runs the scheduled days of the current month. passDay reads the entry at
 * GameManager.Instance.passArrayCount from passArray and dispatches on its "type". Class, work and
 * rest days show a title, then start an optional first event, an animation prefab, attribute gains
 * and a possible completion event. Goout days open a city/country map where clicked places play
 * events. Cave, treasury and valley days spend coins or diamonds and play a holiday event. No loop
 * drives the month: each finishing callback calls addPassDay and then passDay again, until every
 * entry is used and the summary panel opens.
 */
using UnityEngine;

public class passSceneManager : MonoBehaviour
{
    public GameObject bg;
    public GameObject title;
    public GameObject titleSPs;
    public GameObject titleText;
    public GameObject mainGift;
    public GameObject PrefabEvent;
    public GameObject PrefabAtt;
    public GameObject PrefabAttEND;
    public GameObject attPlane;
    public GameObject attButton;
    public GameObject overPlane;
    public GameObject overBg;
    public GameObject OutLayer;
    public GameObject alertPanel;
    public GameObject alertBG;
    public GameObject OutContry;
    public GameObject OutCity;
    public GameObject homeButton;
    public GameObject gooutButton;
    public GameObject goCountyButton;
    private bool isOutContry;
    public GameObject PrefabAttackLayer;

    /// <summary>
    /// Copy of the current passArray entry. Later steps read its keys: type, rewardId, BGID,
    /// spriteID, name, firstEvent, noMoney and endEvent.
    /// </summary>
    System.Collections.Generic.Dictionary<string, string> PassDict = new System.Collections.Generic.Dictionary<string, string>();
    /// <summary>
    /// Reward values for _mID from getValueFromReward. Empty strings mean "no value". The "coins"
    /// and "diamond" fields are added to the balances, so a negative number is a cost.
    /// </summary>
    System.Collections.Generic.Dictionary<string, string> classData = new System.Collections.Generic.Dictionary<string, string>();

    /// <summary>
    /// Animation object created by onEventBegan. It is kept so onEventEnd can unsubscribe from it
    /// and destroy it.
    /// </summary>
    GameObject gifobj;
    /// <summary>
    /// Day kind used by goon and checkHoliday. The goout branch stores "out", not the entry's
    /// "goout". The holiday branches store the same text that checkHoliday compares with the
    /// "place" column.
    /// </summary>
    string _mType;
    int _mID;

    /// <summary>
    /// Number of finished events on the outing map. It is reset in gotoOut, and onEventGoOut ends
    /// the outing when it reaches 4.
    /// </summary>
    int GoOutTimes;

    /// <summary>
    /// Hides the title, attribute button, summary panel and outing layer before the first day is
    /// shown.
    /// </summary>
    private void initUI()
    {
        title.SetActive(false);
        attButton.SetActive(false);
        overPlane.SetActive(false);
        OutLayer.SetActive(false);
    }

    private void musicPlayer(int musicID)
    {
        musicManager.Instance.changeMusic(musicID);
    }

    private void Start()
    {
        initUI();
        passDay();
    }

    /// <summary>
    /// Handles one day and returns. The next call comes from a callback once that day's events and
    /// animations have finished.
    /// </summary>
    public void passDay()
    {
        // passArrayCount is the index of the next day. Once it reaches the list's count the month
        // is over, and the summary is shown instead.
        if (GameManager.Instance.passArrayCount >= GameManager.Instance.passArray.Count)//结束
        {
            endPassDay();
            return;
        }
        // The copy is rebuilt key by key. Later writes to passArray entries in endEvent therefore
        // do not change the day being handled.
        PassDict.Clear();
        foreach (string key in GameManager.Instance.passArray[GameManager.Instance.passArrayCount].Keys)
        {
            PassDict[key] = GameManager.Instance.passArray[GameManager.Instance.passArrayCount][key];
        }

        // All branches parse rewardId as an int and load classData. Class, work and goout also
        // switch music (104, 105 and 103). Rest and the holiday types keep the current track.
        if (PassDict["type"].Equals("class"))//class上课
        {
            _mType = "class";
            _mID = int.Parse(PassDict["rewardId"].ToString());
            classData = GameManager.Instance.getValueFromReward(_mID);
            actiontitle();
            musicPlayer(104);
        }
        else if (PassDict["type"].Equals("work"))//work打工
        {
            _mType = "work";
            _mID = int.Parse(PassDict["rewardId"].ToString());
            classData = GameManager.Instance.getValueFromReward(_mID);
            actiontitle();
            musicPlayer(105);
        }
        else if (PassDict["type"].Equals("rest"))//节假日
        {
            _mType = "rest";
            _mID = int.Parse(PassDict["rewardId"].ToString());
            classData = GameManager.Instance.getValueFromReward(_mID);
            actiontitle();
        }
        else if (PassDict["type"].Equals("goout"))//goout出去玩
        {
            _mType = "out";
            _mID = int.Parse(PassDict["rewardId"].ToString());
            classData = GameManager.Instance.getValueFromReward(_mID);
            gotoOut();
            musicPlayer(103);
        }
        else if (PassDict["type"].Equals("cave"))//cave山洞
        {
            // Unlike class and work, these three count the visit in _passClassDict right away: a
            // first visit sets 1, later visits add 1. After that they go straight to the holiday
            // flow, so endEvent never runs for them.
            _mType = "cave";
            _mID = int.Parse(PassDict["rewardId"].ToString());
            classData = GameManager.Instance.getValueFromReward(_mID);
            if (GameManager.Instance._player.playerNormal._passClassDict.ContainsKey(_mID))
            {
                GameManager.Instance._player.playerNormal._passClassDict[_mID] += 1;
            }
            else
            {
                GameManager.Instance._player.playerNormal._passClassDict[_mID] = 1;
            }
            gotoHoliday();
        }
        else if (PassDict["type"].Equals("treasury"))//treasury宝库
        {
            _mType = "treasury";
            _mID = int.Parse(PassDict["rewardId"].ToString());
            classData = GameManager.Instance.getValueFromReward(_mID);
            if (GameManager.Instance._player.playerNormal._passClassDict.ContainsKey(_mID))
            {
                GameManager.Instance._player.playerNormal._passClassDict[_mID] += 1;
            }
            else
            {
                GameManager.Instance._player.playerNormal._passClassDict[_mID] = 1;
            }
            gotoHoliday();
        }
        else if (PassDict["type"].Equals("valley"))//valley
        {
            _mType = "valley";
            _mID = int.Parse(PassDict["rewardId"].ToString());
            classData = GameManager.Instance.getValueFromReward(_mID);
            if (GameManager.Instance._player.playerNormal._passClassDict.ContainsKey(_mID))
            {
                GameManager.Instance._player.playerNormal._passClassDict[_mID] += 1;
            }
            else
            {
                GameManager.Instance._player.playerNormal._passClassDict[_mID] = 1;
            }
            gotoHoliday();
        }

    }

    //go to class
    private void gotoClass()
    {
        startEvent();
    }

    /// <summary>
    /// 打工 事件
    /// </summary>
    private void gotoWork()
    {
        startEvent();
    }

    /// <summary>
    /// 外出 事件
    /// </summary>
    private void gotoOut()
    {
        OutLayer.SetActive(true);
        OutCity.SetActive(true);
        homeButton.SetActive(true);
        // The outing button is switched on only when the player owns item 63.
        if(GameManager.Instance._player.playerForever._itemDict.ContainsKey(63))
        {
            gooutButton.SetActive(true);
        }
        goCountyButton.SetActive(false);
        OutContry.SetActive(false);
        OutCity.SetActive(true);
        GoOutTimes = 0;
        // Person 1 gets event 50 and person 2 gets event 51 the first time, as long as the ID is
        // not yet in _eventArray. After that both get 52. Other person IDs get no opening event.
        // No end handler is attached, so finishing this event does not advance the day.
        if (GameManager.Instance._player.playerNormal._personId == 1)
        {
            if (!GameManager.Instance._player.playerNormal._eventArray.Contains("50"))
            {
                GameObject eventObj = Instantiate(PrefabEvent);
                eventObj.GetComponent<EventLayer>()._eventID = 50;
            }
            else
            {
                GameObject eventObj = Instantiate(PrefabEvent);
                eventObj.GetComponent<EventLayer>()._eventID = 52;
            }
        }
        else if (GameManager.Instance._player.playerNormal._personId == 2)
        {
            if (!GameManager.Instance._player.playerNormal._eventArray.Contains("51"))
            {
                GameObject eventObj = Instantiate(PrefabEvent);
                eventObj.GetComponent<EventLayer>()._eventID = 51;
            }
            else
            {
                GameObject eventObj = Instantiate(PrefabEvent);
                eventObj.GetComponent<EventLayer>()._eventID = 52;
            }
        }
    }
    /// <summary>
    /// Pays for and plays a holiday event. Reward 45 is paid in gold from the "coins" field. Every
    /// other reward is paid in diamonds from the "diamond" field.
    /// </summary>
    private void gotoHoliday()
    {
        Debug.Log("啊你说的这个是多少" + _mID);
        if (_mID == 45)
        {
            // Affordability test: cost plus balance must not be negative. Example: coins "-300"
            // with 200 gold gives -100, so the noMoney event plays and nothing is charged.
            if (!classData["coins"].Equals(string.Empty) && int.Parse(classData["coins"].ToString())+ GameManager.Instance._player.playerForever._gold < 0)
            {
                GameObject eventObj = Instantiate(PrefabEvent);
                eventObj.GetComponent<EventLayer>()._eventID = int.Parse(PassDict["noMoney"].ToString());
                // The no-money path also ends in onEventHoliday, so the day still advances.
                eventObj.GetComponent<EventLayer>().customEndComplete += new EndCompleteHandle(onEventHoliday);
            }
            else
            {
                // The event is chosen before the balance changes. The cost is charged right after
                // the event object is created.
                int eventID = checkHoliday();

                Debug.Log("度假开始" + eventID);
                GameObject eventObj = Instantiate(PrefabEvent);
                eventObj.GetComponent<EventLayer>()._eventID = eventID;
                eventObj.GetComponent<EventLayer>().customEndComplete += new EndCompleteHandle(onEventHoliday);
                //计算资源情况

                GameManager.Instance._player.playerForever._gold += int.Parse(classData["coins"].ToString());
            }
        }
        else
        {
            // Same test as the gold branch, but against diamonds.
            if (!classData["diamond"].Equals(string.Empty) && int.Parse(classData["diamond"].ToString())+ GameManager.Instance._player.playerForever._diamond < 0)
            {
                GameObject eventObj = Instantiate(PrefabEvent);
                eventObj.GetComponent<EventLayer>()._eventID = int.Parse(PassDict["noMoney"].ToString());
                eventObj.GetComponent<EventLayer>().customEndComplete += new EndCompleteHandle(onEventHoliday);
            }
            else
            {
                int eventID = checkHoliday();

                Debug.Log("度假开始" + eventID);
                GameObject eventObj = Instantiate(PrefabEvent);
                eventObj.GetComponent<EventLayer>()._eventID = eventID;
                eventObj.GetComponent<EventLayer>().customEndComplete += new EndCompleteHandle(onEventHoliday);
                //计算资源情况

                GameManager.Instance._player.playerForever._diamond += int.Parse(classData["diamond"].ToString());
            }

        }


    }

    /// <summary>
    /// Sets the background to bg/bg_{BGID} and the title sprite to choosePassDay/st_{spriteID}, and
    /// shows the entry's name. It then plays the "classIn" animation.
    /// </summary>
    private void actiontitle()
    {
        string path = string.Format("bg/bg_{0}", PassDict["BGID"]);
        Sprite mySprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        bg.GetComponent<UnityEngine.UI.Image>().sprite = mySprite;
        bg.GetComponent<RectTransform>().sizeDelta = new Vector2(1138f, 1138f);



        title.SetActive(true);
        titleSPs.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load(string.Format("choosePassDay/st_{0}", PassDict["spriteID"]), typeof(Sprite)) as Sprite;
        titleSPs.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
        titleText.GetComponent<UnityEngine.UI.Text>().text = PassDict["name"].ToString();
        title.GetComponent<Animator>().SetTrigger("classIn");
        // The 1.2 s delay lets the title animation play before the event starts. Invoke finds goon
        // by its name, so renaming goon breaks this call.
        Invoke("goon", 1.2F);
    }

    /// <summary>
    /// Only class, rest and work are handled here. The other kinds start their flows directly in
    /// passDay.
    /// </summary>
    private void goon()
    {
        if (_mType == "class" || _mType == "rest")
        {
            gotoClass();
        }
        else if (_mType == "work")
        {
            gotoWork();
        }

    }

    /// <summary>
    /// Called when the class animation ends, with the type and ID carried by the animation's event
    /// args.
    /// </summary>
    private void statusShow(string type, int ID)
    {
        System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();
        // Every key in attkeyArray must exist in classData, because each one is read here. A
        // single value is used as it is. A "min|max" pair gives a random whole number in that
        // range, both ends included. Random.Range excludes its int maximum, hence the +1. Example:
        // "2|5" gives 2, 3, 4 or 5.
        foreach (string key in GameManager.Instance.attkeyArray)
        {
            if (classData[key] != string.Empty)
            {
                string[] attValue = classData[key].Split('|');
                if (attValue.Length == 1)
                {
                    dict[key] = classData[key];
                }
                else
                {
                    int addData = UnityEngine.Random.Range(int.Parse(attValue[0].ToString()), int.Parse(attValue[1].ToString()) + 1);
                    dict[key] = addData.ToString();
                }

            }
        }

        // When the day's cost cannot be paid, all gains are dropped and only the button appears.
        if (!classData["coins"].Equals(string.Empty) && int.Parse(classData["coins"].ToString())+ GameManager.Instance._player.playerForever._gold < 0)
        {
            dict.Clear();
        }

        int i = 0;
        // Each gain is added to the monthly totals and to the player, and shown in a two-column
        // grid. i=0 goes to (128,-32), i=1 to (400,-32) and i=2 to (128,-96).
        foreach (var item in dict)
        {
            GameObject attObj = Instantiate(PrefabAtt);
            attObj.transform.SetParent(attPlane.transform);
            attObj.transform.localPosition = new Vector3(128 + (i % 2) * 272, -32 - (i / 2) * 64, 0);
            attObj.transform.localScale = Vector3.one;
            attObj.GetComponent<attManager>().keyname = item.Key;
            int addData = int.Parse(item.Value.ToString());
            GameManager.Instance.addMonthAtt(item.Key, int.Parse(item.Value.ToString()));
            GameManager.Instance._player.changeAtt(item.Key, int.Parse(item.Value.ToString()));
            attObj.GetComponent<attManager>().addCount = addData;

            i++;
        }
        // The button keeps the type and ID so functionAtt can pass them on to endEvent.
        attButton.SetActive(true);
        attButton.GetComponent<attbuttonManager>().Stype = type;
        attButton.GetComponent<attbuttonManager>().sID = ID;
    }

    /// <summary>
    /// Ends the class step with the type and ID stored on the button, then removes the gain rows.
    /// Destroy takes effect at the end of the frame, so childCount stays the same while the loop
    /// indexes the children.
    /// </summary>
    public void functionAtt()
    {
        endEvent(attButton.GetComponent<attbuttonManager>().Stype, attButton.GetComponent<attbuttonManager>().sID);
        attButton.SetActive(false);
        for (int i = 0; i < attPlane.transform.childCount; i++)
        {
            var obj = attPlane.transform.GetChild(i).gameObject;
            Destroy(obj);
        }
    }

    /// <summary>
    /// Shows the month summary. It lists only the attributes whose monthly total is not zero, in a
    /// grid at (168 + column*256, -148 - row*56) under the object named "overAttPlane".
    /// </summary>
    private void endPassDay()
    {
        overPlane.SetActive(true);
        overPlane.GetComponent<Animator>().SetTrigger("popIn");
        int i = 0;
        System.Collections.Generic.Dictionary<string, int> tempDict = new System.Collections.Generic.Dictionary<string, int>();
        foreach (var item in GameManager.Instance.monthGetAtt)
        {
            if (item.Value != 0)
            {
                tempDict[item.Key] = item.Value;
            }
        }
        foreach (var item in tempDict)
        {
            GameObject attObj = Instantiate(PrefabAttEND);
            attObj.transform.SetParent(GameObject.Find("overAttPlane").transform);
            attObj.transform.localPosition = new Vector3(168 + (i % 2) * 256, -148 - (i / 2) * 56, 0);
            attObj.transform.localScale = Vector3.one;
            attObj.GetComponent<attManager>().keyname = item.Key;
            attObj.GetComponent<attManager>().addCount = item.Value;

            i++;
        }
        // The picture on "gg" becomes img_sum_2 when energy minus tiredness is below 30 or gold is
        // below 200. Otherwise it keeps its current sprite. It is resized to native size in both
        // cases.
        if (GameManager.Instance._player.playerNormal._energy - GameManager.Instance._player.playerNormal._tired < 30)
        {
            GameObject.Find("gg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load(string.Format("choosePassDay/img_sum_2"), typeof(Sprite)) as Sprite;
        }
        else if (GameManager.Instance._player.playerForever._gold < 200)
        {
            GameObject.Find("gg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load(string.Format("choosePassDay/img_sum_2"), typeof(Sprite)) as Sprite;
        }
        GameObject.Find("gg").GetComponent<UnityEngine.UI.Image>().SetNativeSize();

    }

    /// <summary>
    /// Waits 0.33 s for the "popOut" animation before leaving the scene.
    /// </summary>
    public void functionEndPass()
    {
        overPlane.GetComponent<Animator>().SetTrigger("popOut");
        Invoke("endTransform", 0.33f);

    }

    /// <summary>
    /// Moves to the next month first, so the year test below sees the new date. Year 7 leads to
    /// endScene, and every other year returns to mainScene.
    /// </summary>
    private void endTransform()
    {
        GameManager.Instance.nextMonth();

        if (GameManager.Instance._player.playerNormal._year == 7)
        {
            GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/SMFadeTransition";
            GameEnvironment.Instance.SceneManager.LoadScreen("endScene");
        }
        else
        {
            GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/SMFadeTransition";
            GameEnvironment.Instance.SceneManager.LoadScreen("mainScene");
        }

    }

    private void OnAnimationOver(object sender, animationFin e)//播放之后的内容
    {
        Debug.Log("gif完成回调");
        statusShow(e.TYPE, e.ID);
    }

    /// <summary>
    /// Collects the holiday events whose place equals _mType and whose year equals the player's
    /// year. The player's month must also fall within the row's "begin|end" range, both ends
    /// included. Example: "3|5" accepts months 3, 4 and 5.
    /// </summary>
    private int checkHoliday()
    {

        System.Collections.Generic.List<int> holiday = new System.Collections.Generic.List<int>();
        foreach (System.Collections.Generic.Dictionary<string, string> item in GameManager.Instance.allHoliday)
        {
            if (item["place"].Equals(_mType))//选取符合度假区域的事件
            {
                int year = int.Parse(item["year"]);
                if (year == GameManager.Instance._player.playerNormal._year)
                {
                    System.Collections.Generic.List<string> month = new System.Collections.Generic.List<string>(item["month"].Split('|'));
                    int begin = int.Parse(month[0]);
                    int end = int.Parse(month[1]);
                    if (GameManager.Instance._player.playerNormal._month >= begin && GameManager.Instance._player.playerNormal._month <= end)//选取月度满足条件齐全的度假
                    {
                        // Each event ID is added once, so every distinct event has the same chance
                        // of being picked.
                        if (!holiday.Contains(int.Parse(item["eventID"].ToString())))//判断集合中是否有相同事件，没有就加入集合
                            holiday.Add(int.Parse(item["eventID"].ToString()));
                    }
                }
            }
        }
        // One matching row at least must exist, because the index is drawn from 0 up to Count - 1.
        int eventID = holiday[Random.Range(0, holiday.Count)];
        return eventID;
    }

    /// <summary>
    /// Decides what happens before the class animation. A cost that cannot be paid plays the
    /// noMoney event. A first visit to _mID plays firstEvent, unless it is "0". Repeat visits go
    /// straight to the animation.
    /// </summary>
    private void startEvent()
    {
        if (!classData["coins"].Equals(string.Empty)&& int.Parse(classData["coins"].ToString())+ GameManager.Instance._player.playerForever._gold < 0)
        {
            GameObject eventObj = Instantiate(PrefabEvent);
            eventObj.GetComponent<EventLayer>()._eventID = int.Parse(PassDict["noMoney"].ToString());
            // The no-money event still leads into onEventBegan, which then plays animation 0 and
            // gives no gains.
            eventObj.GetComponent<EventLayer>().customEndComplete += new EndCompleteHandle(onEventBegan);
            return;
        }

        if (!GameManager.Instance._player.playerNormal._passClassDict.ContainsKey(_mID))
        {
            if (PassDict["firstEvent"].Equals("0"))
            {
                onEventBegan(null, null);
            }
            else
            {
                GameObject eventObj = Instantiate(PrefabEvent);
                eventObj.GetComponent<EventLayer>()._eventID = int.Parse(PassDict["firstEvent"].ToString());
                eventObj.GetComponent<EventLayer>().customEndComplete += new EndCompleteHandle(onEventBegan);
            }
        }
        else
        {
            onEventBegan(null, null);
        }
    }

    /// <summary>
    /// Counts one completion of reward ID. ID 43 is only counted. Other counted IDs can be upgraded
    /// once they reach 10. ID 0, and IDs not yet in the dictionary, are set to 1.
    /// </summary>
    private void endEvent(string type, int ID)//对应时间的数值发生改变
    {
        if (GameManager.Instance._player.playerNormal._passClassDict.ContainsKey(ID) == true && ID == 43)
        {
            GameManager.Instance._player.playerNormal._passClassDict[ID] += 1;
        }
        else if (GameManager.Instance._player.playerNormal._passClassDict.ContainsKey(ID) == true && ID != 43 && ID != 0)
        {
            GameManager.Instance._player.playerNormal._passClassDict[ID] += 1;

            Debug.Log("上过的课程是 " + GameManager.Instance._player.playerNormal._passClassDict[ID]);

            // Upgrade limit: ID+1 may not exceed spriteID plus 3 for class days, or plus 2
            // otherwise. Example: spriteID 20 on a class day lets ID 22 move up to 23, but ID 23
            // stays.
            if (GameManager.Instance._player.playerNormal._passClassDict[ID] >= 10)
            {
                int spriteId = int.Parse(PassDict["spriteID"]);
                int maxLevelOffset = 2;

                if (PassDict["type"].Equals("class"))
                {
                    maxLevelOffset = 3; 
                }
                if (ID + 1 <= spriteId+maxLevelOffset)
                {
                    //修改当前天数中的信息
                    int objId = ID + 1;
                    //获得新的天数信息
                    System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> resultList = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>(GameManager.Instance.passArray);

                    // Every day this month that uses the old reward, including days already past,
                    // is replaced with the allPassReward entry for ID+1. That index is also
                    // written to _lastMonthClassReward.
                    for (int i = 0; i < GameManager.Instance.passArray.Count; i++)
                    {
                        System.Collections.Generic.Dictionary<string, string> item = new System.Collections.Generic.Dictionary<string, string>(resultList[i]);

                        int compareid = int.Parse(item["rewardId"].ToString());
                        if (compareid == ID)
                        {
                            System.Collections.Generic.Dictionary<string, string> newDict = GameManager.Instance.allPassReward[objId.ToString()];
                            newDict["rewardId"] = objId.ToString();
                            GameManager.Instance.passArray[i] = newDict;
                            GameManager.Instance._player.playerNormal._lastMonthClassReward[i] = objId;
                        }
                    }

                }
            }
        }
        else
        {
            GameManager.Instance._player.playerNormal._passClassDict[ID] = 1;
        }


        // A result of -1 or 0 means there is no completion event, so the day ends at once. Any
        // other ID plays an event first, and onEventEnd runs when it finishes.
        int eventId = checkIDEventEnd(ID);
        Debug.Log("aaa sha ");
        if (eventId == -1 || eventId == 0)
        {
            onEventEnd(null, null);
            return;
        }
        else
        {
            GameObject eventObj = Instantiate(PrefabEvent);
            eventObj.GetComponent<EventLayer>()._eventID = eventId;
            eventObj.GetComponent<EventLayer>().customEndComplete += new EndCompleteHandle(onEventEnd);
        }
    }

    /// <summary>
    /// End of a holiday event. It advances to the next day.
    /// </summary>
    public void onEventHoliday(object sender, EventFin e)
    {
        Debug.Log("");
        GameManager.Instance.addPassDay();
        passDay();
    }

    /// <summary>
    /// Loads animationPrefabs/class_{id}_{personId}, where id is _mID, or 0 if the cost cannot be
    /// paid. Example: _mID 12 with person 2 loads class_12_2. The animation's end event calls
    /// OnAnimationOver, which shows the gains.
    /// </summary>
    public void onEventBegan(object sender, EventFin e)
    {
        int animationId = _mID;
        if (!classData["coins"].Equals(string.Empty) && int.Parse(classData["coins"].ToString()) + GameManager.Instance._player.playerForever._gold < 0)
        {
            animationId = 0;
        }
        string prefabPath = string.Format("animationPrefabs/class_{0}_{1}", animationId, GameManager.Instance._player.playerNormal._personId);
        Debug.Log("开始动画" + prefabPath);
        gifobj = Instantiate(Resources.Load(prefabPath) as GameObject);
        gifobj.transform.SetParent(mainGift.transform);
        gifobj.transform.localPosition = new Vector3(0, 50, -1);
        gifobj.transform.localScale = new Vector3(100, 100, 100);
        gifobj.GetComponent<animtionEvent>().animationEnd += new endCompleteAnimation(OnAnimationOver);


    }

    /// <summary>
    /// Ends a class, work or rest day. Removing a new delegate instance still unsubscribes, because
    /// delegates with the same target and method are equal. The title is moved back and hidden
    /// before the next day starts.
    /// </summary>
    public void onEventEnd(object sender, EventFin e)
    {
        if (gifobj)
        {
            gifobj.GetComponent<animtionEvent>().animationEnd -= new endCompleteAnimation(OnAnimationOver);
            Destroy(gifobj);
        }

        title.transform.localPosition = new Vector3(665f, 0, 1f);
        title.SetActive(false);
        GameManager.Instance.addPassDay();
        passDay();
    }

    /// <summary>
    /// id 课程ID
    /// </summary>
    /// <param name="sid">课程ID</param>
    /// <returns>获得课程完结表现ID</returns>
    private int checkIDEventEnd(int sid)
    {


        if (GameManager.Instance._player.playerNormal._passClassDict.ContainsKey(sid))
        {

            if (GameManager.Instance._player.playerNormal._passClassDict[sid] == 10)
            {
                if (int.Parse(PassDict["endEvent"].ToString())!=-1)
                {
                    return int.Parse(PassDict["endEvent"].ToString());
                }
                else
                {
                    return -1;
                }
                
            }
            else
            {
                return -1;
            }
            
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Plays the event for a clicked place. When the "goout" lookup returns -1, it falls back to
    /// checkRubbishWith.
    /// </summary>
    public void functionGoOut(int place)
    {
        Debug.Log("点击地域" + place);
        int eventID = GameManager.Instance.checkEventwithDYM(place, "goout");
        if (eventID == -1)
        {
            eventID = GameManager.Instance.checkRubbishWith(place);
        }
        Debug.Log("播放的事件是" + eventID);
        GameObject eventObj = Instantiate(PrefabEvent);
        eventObj.GetComponent<EventLayer>()._eventID = eventID;
        eventObj.GetComponent<EventLayer>().customEndComplete += new EndCompleteHandle(onEventGoOut);
    }

    /// <summary>
    /// Each finished outing event adds one. After the third, event 11 plays and reports back here.
    /// The fourth call closes the map and advances the day, so an outing takes three place clicks.
    /// </summary>
    private void onEventGoOut(object sender, System.EventArgs e)
    {
        // The outing button comes back after an event only when item 63 is owned and isOutContry
        // is true.
        if (GameManager.Instance._player.playerForever._itemDict.ContainsKey(63) && isOutContry)
        {
            gooutButton.SetActive(true);
        }
        GoOutTimes++;
        if (GoOutTimes == 3)
        {
            GameObject eventObj = Instantiate(PrefabEvent);
            eventObj.GetComponent<EventLayer>()._eventID = 11;
            eventObj.GetComponent<EventLayer>().customEndComplete += new EndCompleteHandle(onEventGoOut);
        }


        else if (GoOutTimes == 4)
        {
            OutLayer.SetActive(false);
            GameManager.Instance.addPassDay();
            passDay();
        }
    }

    /// <summary>
    /// Switches to the country map. It hides the home and outing buttons and shows the button that
    /// returns to the city map.
    /// </summary>
    public void fuctiontoOutContry()
    {
        OutCity.SetActive(false);
        OutContry.SetActive(true);
        homeButton.SetActive(false);
        gooutButton.SetActive(false);
        goCountyButton.SetActive(true);
        isOutContry = false;
    }

    /// <summary>
    /// Switches back to the city map and sets isOutContry to true, which lets onEventGoOut show the
    /// outing button again.
    /// </summary>
    public void functionContry()
    {
        homeButton.SetActive(true);

        gooutButton.SetActive(true);
        goCountyButton.SetActive(false);
        OutCity.SetActive(true);
        OutContry.SetActive(false);
        isOutContry = true;
    }

    public void FuctionGoHome()
    {
        alertPanel.SetActive(true);
        alertPanel.GetComponent<Animator>().SetTrigger("popIn");
    }
    /// <summary>
    /// Confirming goes home: after the 0.33 s "popOut", deletAlertOut closes the map and advances
    /// the day without any more events.
    /// </summary>
    public void functionHomeComfirm()
    {

        alertPanel.GetComponent<Animator>().SetTrigger("popOut");

        Invoke("deletAlertOut", 0.33F);
    }



    public void functionHomeCanel()
    {
        alertPanel.GetComponent<Animator>().SetTrigger("popOut");

        Invoke("deletAlert", 0.33F);
    }

    private void deletAlert()
    {
        alertPanel.SetActive(false);
        // The alert background is left at zero scale after closing.
        alertBG.transform.localScale = Vector3.zero;
    }

    private void deletAlertOut()
    {
        alertPanel.SetActive(false);
        alertBG.transform.localScale = Vector3.zero;
        OutLayer.SetActive(false);
        GameManager.Instance.addPassDay();
        passDay();
    }
}
