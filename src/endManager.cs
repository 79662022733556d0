/*
 * Picks the game's ending when the scene starts and plays it. Start asks checkEndEvent to score
 * every row of the "end" table against the player's saved state. A nonzero ending ID already
 * stored in playerForever takes precedence, and the chosen ID is written back there. An EventLayer
 * is spawned for that ID, and its completion event comes back to onEventFin. That method compares
 * the finished event against the stored ending ID: a match leads through functionToBegan to the
 * start scene, and anything else shows the pop panel and pays out gold.
 */
using System.Collections.Generic;
using UnityEngine;

public class endManager : MonoBehaviour
{
    /// <summary>
    /// Panel shown with the "popIn" animation when an event other than the ending finishes; it is
    /// hidden again before returning to the start scene.
    /// </summary>
    public GameObject popPanel;
    public GameObject popBg;

    /// <summary>
    /// Prefab instantiated once in Start; it must carry an EventLayer component, which receives the
    /// ending ID and raises the completion callback.
    /// </summary>
    public GameObject PrefabEvent;

    /// <summary>
    /// Holds checkEndEvent's result, which is -1 when no row qualified, unless the saved ending ID
    /// is nonzero.
    /// </summary>
    private int EndID;
    // Use this for initialization
    void Start()
    {
        // The table is evaluated even when a saved ID replaces its result just below.
        EndID = checkEndEvent();
        // A nonzero saved ID means an ending was already chosen, so reloading this scene replays
        // the same ending instead of rolling again.
        if (GameManager.Instance._player.playerForever._endID != 0)
        {
            EndID = GameManager.Instance._player.playerForever._endID;
        }
        Debug.Log("this end event is" + EndID);
        GameObject layer = Instantiate(PrefabEvent);
        // Set right after Instantiate: the new object's Awake has already run, but its Start has
        // not, so anything read from this field in Start sees the ID.
        layer.GetComponent<EventLayer>()._eventID = EndID;
        // onEventFin is called back with the finished event's ID in EventFin.EventId.
        layer.GetComponent<EventLayer>().customEndComplete += new EndCompleteHandle(onEventFin);
        // Persisting the ID here lets onEventFin recognise the ending, and it is what the nonzero
        // check above reads on the next run.
        GameManager.Instance._player.playerForever._endID = EndID;

    }
    /// <summary>
    /// Compares against the persisted ending ID rather than the EndID field; Start leaves both
    /// holding the same value.
    /// </summary>
    public void onEventFin(object sender, EventFin e)
    {
        if (e.EventId == GameManager.Instance._player.playerForever._endID)
        {
            functionToBegan();
        }
        else
        {
            popPanel.SetActive(true);
            popPanel.GetComponent<Animator>().SetTrigger("popIn");
            // Each finished event whose ID differs from the ending pays 1000 gold, and saveProfile
            // is called at once so the reward is stored.
            GameManager.Instance._player.playerForever._gold += 1000;
            GameManager.Instance._player.saveProfile();
            Debug.Log(e.EventId);
        }
    }

    /// <summary>
    /// Hides the panel, then sets the transition prefab before LoadScreen so that the scene change
    /// uses it.
    /// </summary>
    public void functionToBegan()
    {
        popPanel.SetActive(false);
        GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
        GameEnvironment.Instance.SceneManager.LoadScreen("startScene");
    }

    /// <summary>
    /// Returns the ID of one qualifying ending, or -1 when none qualifies. A row qualifies when
    /// every condition column it fills is met: keyCount counts filled conditions and sucCount
    /// counts the met ones. A row with no filled conditions therefore qualifies as well, since 0
    /// equals 0.
    /// </summary>
    public int checkEndEvent()
    {
        //讀取結局資料
        loadCsv loader = new loadCsv();
        // Each row maps column name to cell text; every row needs "ID" and "priority" columns,
        // which are read without a ContainsKey check.
        List<Dictionary<string, string>> normalStory = new List<Dictionary<string, string>>(loader.readCSVForArray("end"));


        //結局條件的檢查
        List<Dictionary<string, string>> lightList = new List<Dictionary<string, string>>();
        foreach (Dictionary<string, string> story in normalStory)
        {
            int thisStoryId = int.Parse(story["ID"].ToString());
            int keyCount = 0;
            int sucCount = 0;
            //檢查必要條件
            if (story.ContainsKey("keyEvent") && !story["keyEvent"].Equals(string.Empty))
            {
                keyCount++;
                // Split on '|'; any one listed event already recorded is enough, so the whole
                // column counts as a single condition.
                List<string> temp = new List<string>(story["keyEvent"].Split("|"[0]));
                foreach (string n in temp)
                {
                    if (GameManager.Instance._player.playerNormal._eventArray.Contains(n))
                    {
                        sucCount++;
                        break;
                    }
                }
            }
            if (story.ContainsKey("coins") && !story["coins"].Equals(string.Empty))
            {
                keyCount++;
                // -1 is a special value meaning the player must have exactly 0 gold; any other
                // number is a minimum, e.g. coins 500 with 300 gold fails.
                if (int.Parse(story["coins"].ToString()) == -1)
                {
                    if (GameManager.Instance._player.playerForever._gold == 0)
                    {
                        sucCount++;
                    }
                }
                else if (GameManager.Instance._player.playerForever._gold >= int.Parse(story["coins"].ToString()))
                {
                    sucCount++;
                }

            }

            if (story.ContainsKey("clothes") && !story["clothes"].Equals(string.Empty))
            {
                keyCount++;

                // The whole cell is matched as one entry and is not split on '|'.
                if (GameManager.Instance._player.playerForever._clothArray.Contains(story["clothes"]))
                {
                    sucCount++;
                }
            }
            if (story.ContainsKey("resource") && !story["resource"].Equals(string.Empty))
            {
                // Unlike keyEvent, each '|' item is its own condition, so every listed key must be
                // owned: "a|b" with only "a" owned gives 2 counted and 1 met.
                List<string> temp = new List<string>(story["resource"].Split("|"[0]));
                foreach (string n in temp)
                {
                    keyCount++;
                    if (GameManager.Instance._player.playerForever._IAPkeys.Contains(n))
                    {
                        sucCount++;
                    }
                }
            }

            if (story.ContainsKey("passday") && !story["passday"].Equals(string.Empty))
            {
                List<string> temp = new List<string>(story["passday"].Split("|"[0]));
                // The "count" column must hold an integer whenever passday is filled, or int.Parse
                // throws.
                int requiredCount = int.Parse(story["count"].ToString());
                int passCount = 0;
                foreach (string n in temp)
                {
                    Debug.Log(n);
                    if (GameManager.Instance._player.playerNormal._passClassDict.ContainsKey(int.Parse(n)))
                    {
                        // Values for the listed class IDs are summed, and IDs missing from the
                        // dictionary add nothing; e.g. "1|2" with {1:3} reaches a count of 3 and
                        // passes.
                        passCount += GameManager.Instance._player.playerNormal._passClassDict[int.Parse(n)];
                    }
                }

                keyCount++;
                if (passCount >= requiredCount)
                {
                    sucCount++;
                }
            }
            if (story.ContainsKey("energy") && !story["energy"].Equals(string.Empty))
            {
                keyCount++;
                // This and the following stat checks are inclusive minimums.
                if (GameManager.Instance._player.playerNormal._energy >= int.Parse(story["energy"].ToString()))
                {
                    sucCount++;
                }

            }
            if (story.ContainsKey("sorcery") && !story["sorcery"].Equals(string.Empty))
            {
                keyCount++;
                if (GameManager.Instance._player.playerNormal._sorcery >= int.Parse(story["sorcery"].ToString()))
                {
                    sucCount++;
                }

            }
            if (story.ContainsKey("patron") && !story["patron"].Equals(string.Empty))
            {
                keyCount++;
                if (GameManager.Instance._player.playerNormal._patron >= int.Parse(story["patron"].ToString()))
                {
                    sucCount++;
                }

            }
            if (story.ContainsKey("patience") && !story["patience"].Equals(string.Empty))
            {
                keyCount++;
                if (GameManager.Instance._player.playerNormal._patience >= int.Parse(story["patience"].ToString()))
                {
                    sucCount++;
                }

            }
            if (story.ContainsKey("stateliness") && !story["stateliness"].Equals(string.Empty))
            {
                keyCount++;
                if (GameManager.Instance._player.playerNormal._stateliness >= int.Parse(story["stateliness"].ToString()))
                {
                    sucCount++;
                }

            }
            if (story.ContainsKey("manner") && !story["manner"].Equals(string.Empty))
            {
                keyCount++;
                if (GameManager.Instance._player.playerNormal._manner >= int.Parse(story["manner"].ToString()))
                {
                    sucCount++;
                }

            }
            if (story.ContainsKey("charm") && !story["charm"].Equals(string.Empty))
            {
                keyCount++;
                if (GameManager.Instance._player.playerNormal._charm >= int.Parse(story["charm"].ToString()))
                {
                    sucCount++;
                }

            }
            if (story.ContainsKey("face") && !story["face"].Equals(string.Empty))
            {
                keyCount++;
                if (GameManager.Instance._player.playerNormal._face >= int.Parse(story["face"].ToString()))
                {
                    sucCount++;
                }

            }
            if (story.ContainsKey("body") && !story["body"].Equals(string.Empty))
            {
                keyCount++;
                if (GameManager.Instance._player.playerNormal._body >= int.Parse(story["body"].ToString()))
                {
                    sucCount++;
                }

            }
            if (story.ContainsKey("position") && !story["position"].Equals(string.Empty))
            {
                keyCount++;
                List<string> temp = new List<string>(story["position"].Split("|"[0]));
                foreach (string n in temp)
                {
                    // Any one listed position matches, and the column counts as one condition.
                    if (GameManager.Instance._player.playerNormal._position.Equals(n))
                    {
                        sucCount++;
                        break;
                    }
                }
            }

            if (story.ContainsKey("npc6") && !story["npc6"].Equals(string.Empty))
            {
                keyCount++;
                List<string> temp = new List<string>(story["npc6"].Split("|"[0]));
                // The cell must be "min|max", both ends inclusive; with fewer than two parts
                // temp[1] throws. E.g. "10|20" passes for values 10 through 20.
                if (GameManager.Instance._player.playerNormal._npc6 >= int.Parse(temp[0].ToString()) && GameManager.Instance._player.playerNormal._npc6 <= int.Parse(temp[1].ToString()))
                {
                    sucCount++;
                }
            }
            if (story.ContainsKey("npc7") && !story["npc7"].Equals(string.Empty))
            {
                keyCount++;
                List<string> temp = new List<string>(story["npc7"].Split("|"[0]));
                if (GameManager.Instance._player.playerNormal._npc7 >= int.Parse(temp[0].ToString()) && GameManager.Instance._player.playerNormal._npc7 <= int.Parse(temp[1].ToString()))
                {
                    sucCount++;
                }
            }
            if (story.ContainsKey("npc8") && !story["npc8"].Equals(string.Empty))
            {
                keyCount++;
                List<string> temp = new List<string>(story["npc8"].Split("|"[0]));
                if (GameManager.Instance._player.playerNormal._npc8 >= int.Parse(temp[0].ToString()) && GameManager.Instance._player.playerNormal._npc8 <= int.Parse(temp[1].ToString()))
                {
                    sucCount++;
                }
            }
            if (story.ContainsKey("npc9") && !story["npc9"].Equals(string.Empty))
            {
                keyCount++;
                List<string> temp = new List<string>(story["npc9"].Split("|"[0]));
                if (GameManager.Instance._player.playerNormal._npc9 >= int.Parse(temp[0].ToString()) && GameManager.Instance._player.playerNormal._npc9 <= int.Parse(temp[1].ToString()))
                {
                    sucCount++;
                }
            }
            if (story.ContainsKey("npc10") && !story["npc10"].Equals(string.Empty))
            {
                keyCount++;
                List<string> temp = new List<string>(story["npc10"].Split("|"[0]));
                if (GameManager.Instance._player.playerNormal._npc10 >= int.Parse(temp[0].ToString()) && GameManager.Instance._player.playerNormal._npc10 <= int.Parse(temp[1].ToString()))
                {
                    sucCount++;
                }
            }
            if (story.ContainsKey("npc11") && !story["npc11"].Equals(string.Empty))
            {
                keyCount++;
                List<string> temp = new List<string>(story["npc11"].Split("|"[0]));
                if (GameManager.Instance._player.playerNormal._npc11 >= int.Parse(temp[0].ToString()) && GameManager.Instance._player.playerNormal._npc11 <= int.Parse(temp[1].ToString()))
                {
                    sucCount++;
                }
            }
            if (story.ContainsKey("npc12") && !story["npc12"].Equals(string.Empty))
            {
                keyCount++;
                List<string> temp = new List<string>(story["npc12"].Split("|"[0]));
                if (GameManager.Instance._player.playerNormal._npc12 >= int.Parse(temp[0].ToString()) && GameManager.Instance._player.playerNormal._npc12 <= int.Parse(temp[1].ToString()))
                {
                    sucCount++;
                }
            }
            if (story.ContainsKey("npc13") && !story["npc13"].Equals(string.Empty))
            {
                keyCount++;
                List<string> temp = new List<string>(story["npc13"].Split("|"[0]));
                if (GameManager.Instance._player.playerNormal._npc13 >= int.Parse(temp[0].ToString()) && GameManager.Instance._player.playerNormal._npc13 <= int.Parse(temp[1].ToString()))
                {
                    sucCount++;
                }
            }

            // Example: keyEvent and energy are filled, the event was seen but energy falls short,
            // giving keyCount 2 and sucCount 1, so the row is skipped.
            if (keyCount == sucCount)
            {
                lightList.Add(story);
                Debug.Log(story["ID"]);
            }
        }
        if (lightList.Count == 0)
        {
            return -1;
        }
        List<Dictionary<string, string>> priorityList = new List<Dictionary<string, string>>();
        //再次排序
        int highestPriority = int.MinValue;
        foreach (Dictionary<string, string> story in lightList)
        {
            if (story["priority"] != string.Empty)
            {
                if (int.Parse(story["priority"]) >= highestPriority)
                {
                    highestPriority = int.Parse(story["priority"].ToString());
                    // Rows at or above the running maximum go to the front and others to the back;
                    // the filter below keeps rows by value, so this order only affects indexing.
                    priorityList.Insert(0, story);
                }
                else
                {
                    priorityList.Add(story);
                }
            }
            else
            {
                priorityList.Add(story);
            }
        }

        //拿掉較低的priority
        List<Dictionary<string, string>> finalPriorityList = new List<Dictionary<string, string>>();
        for (int i = 0; i < priorityList.Count; i++)
        {
            Dictionary<string, string> story = priorityList[i];
            // Compared as text, so the cell must read exactly as int.ToString prints it; e.g. "05"
            // does not match 5.
            if (story["priority"].Equals(highestPriority.ToString()))
            {
                finalPriorityList.Add(story);
            }

        }
        //都沒有priority時全部可選
        if (finalPriorityList.Count == 0)
        {
            // No row carried a priority, so highestPriority stayed at int.MinValue and nothing
            // matched; every qualifying row stays eligible.
            finalPriorityList = priorityList;
        }
        //挑機率
        Dictionary<string, string> storyBack = finalPriorityList[UnityEngine.Random.Range(0, finalPriorityList.Count)];
        // Random.Range with ints excludes its upper bound, so each remaining row has an equal
        // chance; e.g. priorities "2", "", "5", "5" leave the two 5s at one half each.
        return int.Parse(storyBack["ID"].ToString());



    }








}
