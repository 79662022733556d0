/*
 * Runs a seven-day login reward panel. It fetches a timestamp over HTTP and compares it with the
 * claim time saved in the player profile to decide whether a new reward day has begun. It then
 * lays out seven day buttons from the denglu table and grants gold, diamonds or a clothing item
 * when today's button is pressed. CheckNewDay starts the GET coroutine and arms a timeout that
 * FixedUpdate counts down, and whichever finishes first decides between showing the rewards and
 * the offline state. visibleUI stores today's amount and type in giveCount and giveType, which
 * functionDayes spends, so a claim relies on visibleUI having run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SevenDayConnect : MonoBehaviour {
    public GameObject[] lineArray;
    public GameObject[] buttonsArray;
    public GameObject[] getArray;
    public GameObject quiteButton;
    public GameObject onlineVisible;
    public GameObject sevenPanel;
    public GameObject popBg;
    public GameObject noConnectObj;
    public GameObject gift1;
    public GameObject gift2;
    public GameObject diamond2;
    public GameObject diamond7;
    public GameObject textPanel;
    public GameObject textBG;
    public GameObject textPanelText;

    /// <summary>
    /// The response body must be a bare integer, since GET reads it with int.Parse.
    /// </summary>
    public string timeHttpStr = "http://time.example/deploy/timestamp.php";
    /// <summary>
    /// Seconds FixedUpdate waits for the time request before stopping it and taking the offline
    /// path.
    /// </summary>
    public int timeOutSecond = 5;
    /// <summary>
    /// Server time in seconds as read by GET; HaveNewDay compares it with the saved claim time and
    /// functionDayes stores it as the new claim time.
    /// </summary>
    private int getTimeStamp;
    /// <summary>
    /// Handle of the running GET coroutine, kept so the timeout and functionQuit can stop it.
    /// </summary>
    private Coroutine getRoutine;

    /// <summary>
    /// Today's reward amount and type, filled by visibleUI only when a day is claimable and read by
    /// functionDayes.
    /// </summary>
    private int giveCount = 0;
    private string giveType = string.Empty;
    /// <summary>
    /// When true, the panel opens on its own only for a new day and an offline result shows
    /// nothing; when false, the day grid or the offline notice is shown whatever the day.
    /// </summary>
    public bool ischeck = true;

    /// <summary>
    /// startUpdate arms the timeout and updateOutTime accumulates seconds; CheckNewDay resets both,
    /// and a parsed response or the timeout clears startUpdate.
    /// </summary>
    private bool startUpdate = false;
    private float updateOutTime = 0;

    /// <summary>
    /// Highlight objects indexed like buttonsArray; visibleUI turns on the one for today's
    /// claimable day.
    /// </summary>
    public GameObject[] texiao;
    void Start()
    {
        // All three panels start hidden, and the reward panel appears only if the automatic check
        // finds a new day.
        sevenPanel.SetActive(false);
        onlineVisible.SetActive(false);
        noConnectObj.SetActive(false);

        if (pridelio_Native.IIsdaily())
        {
            CheckNewDay();
        }
    }

    /// <summary>
    /// Manual entry point: shows the panel at once with popIn and the background at 0.6 scale, then
    /// starts the time check that decides what the panel shows.
    /// </summary>
    public void openSeven()
    {
        onlineVisible.SetActive(false);
        noConnectObj.SetActive(false);
        sevenPanel.SetActive(true);
        sevenPanel.GetComponent<Animator>().SetTrigger("popIn");
        popBg.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
        CheckNewDay();
    }

    void CheckNewDay()
    {
        // The timer is zeroed before the coroutine starts so a new check does not inherit time
        // from an earlier one.
        updateOutTime = 0;
        getRoutine = StartCoroutine(GET(timeHttpStr));
        startUpdate = true;
    }

    void FixedUpdate()
    {
        if (startUpdate)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step. With a 0.02 s step and
            // timeOutSecond 5, the request is abandoned after 250 steps.
            updateOutTime += Time.deltaTime;
            if (updateOutTime >= timeOutSecond)
            {
                startUpdate = false;
                // The coroutine is stopped before noConnect so a late response cannot open the
                // grid after the offline path has run.
                if (getRoutine != null)
                {
                    StopCoroutine(getRoutine);
                }
                noConnect();
            }
        }
    }

    IEnumerator GET(string url)
    {
        // WWW yields until the request completes or fails; error is null only on success.
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("error is :" + www.error);
            if (sevenPanel.activeSelf)
            {
                noConnect();
            }
        }
        else
        {
            // startUpdate is cleared right after parsing so the timeout cannot fire once a
            // timestamp has arrived.
            getTimeStamp = int.Parse(www.text.ToString());
            startUpdate = false;
            // In automatic mode the panel opens only if HaveNewDay reports a reward is due, and
            // that call may reset the streak first.
            if (ischeck)
            {
                if (HaveNewDay())
                {
                    sevenPanel.SetActive(true);
                    sevenPanel.GetComponent<Animator>().SetTrigger("popIn");
                    popBg.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    visibleUI();
                }
            }
            else
            {
                // With ischeck false the grid is always shown; visibleUI itself decides whether
                // any button is claimable.
                visibleUI();
            }
        }
    }

    void alertText(string message)
    {
        textPanel.SetActive(true);
        textPanel.GetComponent<Animator>().SetTrigger("popIn");
        textPanelText.GetComponent<Text>().text = message;
    }

    public void functionRemoveText()
    {
        textPanel.GetComponent<Animator>().SetTrigger("popOut");
        // The panel stays active for 0.33 s after popOut, then deletText hides it and zeroes
        // textBG's scale.
        Invoke("deletText", 0.33f);
    }

    void deletText()
    {
        textPanel.SetActive(false);
        textBG.transform.localScale = Vector3.zero;
    }

    //没网处理
    void noConnect()
    {
        if (!ischeck)
        {
            noConnectObj.SetActive(true);
        }else
        {
            //在自动弹出如果没网不做处理
        }
        Debug.Log("没网");
    }

    //true 表示可以领奖励
    bool HaveNewDay()
    {
        // Example: lastSaveTime 100000 gives 100000 % 86400 = 13600, so the day began at 86400 and
        // nextDayStart is 172800. A timestamp of 200000 returns true, one above 259200 also resets
        // the streak, and one at or below 172800 returns false.
        int lastSaveTime = GameManager.Instance._player.playerForever._localSaveTime;
        int nextDayStart = lastSaveTime - (lastSaveTime % 86400) + 86400;
        //判断本地是否存过数据时间戳
        if (lastSaveTime == 0)
        {
            return true;
        }

        // More than a whole day past nextDayStart means a day was skipped, so the counter is
        // zeroed and _dailyDaysBreak set; the check writes to the profile as a side effect.
        if (getTimeStamp > nextDayStart + 86400)
        {
            GameManager.Instance._player.playerForever._sevenDayNum = 0;
            //重置连续登陆奖励次数
            GameManager.Instance._player.playerForever._dailyDaysBreak = true;
            return true;
        }
        else if (getTimeStamp > nextDayStart)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds the grid: reads the counter, wraps 7 or more to 0, loads the denglu rows (at least
    /// seven, each with count and type), and marks each day claimed, claimable or pending.
    /// </summary>
    void visibleUI()
    {
        noConnectObj.SetActive(false);
        onlineVisible.SetActive(true);
        Debug.Log("今天是签到的第几天" + GameManager.Instance._player.playerForever._sevenDayNum);
        int loginDayNum = GameManager.Instance._player.playerForever._sevenDayNum;
        bool todayIsClick = HaveNewDay();
        if (loginDayNum >= 7)
        {
            loginDayNum = 0;
        }
        Debug.Log("呵呵呵" + loginDayNum);
        loadCsv load = new loadCsv();
        List<Dictionary<string, string>> loginarrayCSV = new List<Dictionary<string, string>>(load.readCSVForArray("denglu"));
        for (int i = 0; i < 7; i++)
        {
            // Day index 1 shows gift1 unless both 205 and 213 are owned, in which case diamond2
            // replaces it; the gift button is re-enabled only when this day is claimable.
            if (i == 1)
            {
                if (GameManager.Instance._player.playerForever._clothArray.Contains("205"))
                {
                    if (GameManager.Instance._player.playerForever._clothArray.Contains("213"))
                    {
                        gift1.SetActive(false);
                        diamond2.SetActive(true);
                    }
                    else
                    {
                        gift1.SetActive(true);
                        diamond2.SetActive(false);
                    }
                }
                else
                {
                    gift1.SetActive(true);
                    diamond2.SetActive(false);
                }
                gift1.GetComponent<Button>().enabled = false;
            }
            else if (i == 6)
            {
                if (GameManager.Instance._player.playerForever._clothArray.Contains("213"))//橘禾M号已获得
                {
                    gift2.SetActive(false);
                    gift2.GetComponent<Button>().enabled = false;
                    diamond7.SetActive(true);
                }
                else
                {
                    gift2.SetActive(true);
                    diamond7.SetActive(false);
                }
                gift2.GetComponent<Button>().enabled = false;
            }
            Dictionary<string, string> daydict = new Dictionary<string, string>(loginarrayCSV[i]);
            int count = int.Parse(daydict["count"]);
            string type = daydict["type"];
            // Every day button is disabled first, and only today's claimable one is re-enabled
            // below.
            buttonsArray[i].GetComponent<Button>().enabled = false;
            // Example: with _sevenDayNum 3 and a new day, indices 0 to 2 get the claimed sprite,
            // line alpha and getArray mark. Index 3 is highlighted and enabled with row 3's count
            // and type, and 4 to 6 stay plain.
            if (i < loginDayNum)
            {//之前的天数已领取
                buttonsArray[i].GetComponent<Image>().sprite = Resources.Load("sevenDay/meirdl_btn_2", typeof(Sprite)) as Sprite;
                Color lineColor = lineArray[i].GetComponent<Image>().color;
                lineColor.a = 255;
                lineArray[i].GetComponent<Image>().color = lineColor;
                getArray[i].SetActive(true);
            }
            else
            {
                getArray[i].SetActive(false);
                // giveCount and giveType are only assigned here, so with no claimable day they
                // keep the values from an earlier call.
                if (loginDayNum == i && todayIsClick)
                {
                    if (i == 1)//第二天抽取橘禾s
                    {
                        gift1.GetComponent<Button>().enabled = true;
                    }
                    else if (i == 6)//第七天抽取橘禾m
                    {
                        gift2.GetComponent<Button>().enabled = true;
                    }
                    texiao[i].SetActive(true);
                    giveCount = count;
                    giveType = type;
                    buttonsArray[i].GetComponent<Button>().enabled = true;
                    buttonsArray[i].GetComponent<Image>().sprite = Resources.Load("sevenDay/meirdl_btn_3", typeof(Sprite)) as Sprite;
                }
            }
        }
    }

    /// <summary>
    /// dayIndex is 1-based, as buttonsArray[dayIndex - 1] shows. Days 2 and 7 grant clothing 205 or
    /// 213 if not owned, replacing the currency reward. Otherwise giveCount is added as gold, or as
    /// diamonds for any other type.
    /// </summary>
    public void functionDayes(int dayIndex)
    {
        bool haveGivecloths = false;
        if (dayIndex == 2)//第二天
        {
            if (!GameManager.Instance._player.playerForever._clothArray.Contains("205"))
            {
                haveGivecloths = true;
                alertText("恭喜您获得奖励：橘禾s");
                GameManager.Instance._player.playerForever._clothArray.Add("205");
            }
        }
        else if (dayIndex == 7)
        {
            if (!GameManager.Instance._player.playerForever._clothArray.Contains("213"))
            {
                haveGivecloths = true;
                alertText("恭喜您获得奖励：橘禾m");
                GameManager.Instance._player.playerForever._clothArray.Add("213");
            }
        }
        if (giveType == "gold")
        {
            if (!haveGivecloths)
            {
                GameManager.Instance._player.playerForever._gold += giveCount;
                alertText("恭喜您获得奖励：金币x" + giveCount);
            }
        }
        else
        {
            if (!haveGivecloths)
            {
                GameManager.Instance._player.playerForever._diamond += giveCount;
                alertText("恭喜您获得奖励：钻石x" + giveCount);
            }
        }
        // The claim time becomes the server timestamp, so HaveNewDay returns false until the next
        // 86400-second boundary passes. The counter then advances, wrapping 7 to 0, before the
        // profile is saved.
        GameManager.Instance._player.playerForever._localSaveTime = getTimeStamp;
        GameManager.Instance._player.playerForever._sevenDayNum++;
        if (GameManager.Instance._player.playerForever._sevenDayNum >= 7)
        {
            GameManager.Instance._player.playerForever._sevenDayNum = 0;
        }
        GameManager.Instance._player.saveProfile();
        // Only the pressed button is disabled and marked claimed; the rest of the grid is not
        // rebuilt.
        buttonsArray[dayIndex - 1].GetComponent<Button>().enabled = false;
        buttonsArray[dayIndex - 1].GetComponent<Image>().sprite = Resources.Load("sevenDay/meirdl_btn_2", typeof(Sprite)) as Sprite;
    }

    /// <summary>
    /// Stops a pending time request, plays popOut and hides the panel 0.33 s later through
    /// deletThis.
    /// </summary>
    public void functionQuit()
    {
        if (getRoutine != null)
        {
            StopCoroutine(getRoutine);
        }
        sevenPanel.GetComponent<Animator>().SetTrigger("popOut");
        Invoke("deletThis", 0.33f);
    }

    public void deletThis()
    {
        noConnectObj.SetActive(false);
        sevenPanel.SetActive(false);
        // popBg is left at zero scale while hidden; the opening paths set it back to 0.6.
        popBg.GetComponent<RectTransform>().localScale = Vector3.zero;
    }
}
