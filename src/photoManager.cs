/*
 * Drives a gallery screen with a first-level choice and three tabs: story entries grouped by NPC,
 * CG pictures and ending pictures. functionChooseSex filters the photoCG, photoEND and photoStory
 * tables by their sex column through initData, then initChoosePhoto opens the NPC tab.
 * functionButton rebuilds itemContent for the chosen tab. Unlocked CGs open an enlarged view whose
 * ID is kept in BGCGID for saving and sharing, locked ones show their unlock text in a popup, and
 * only unlocked stories get a click handler. Popups close through an animator trigger followed by
 * a short Invoke delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic; 
using DG.Tweening;

public class photoManager : MonoBehaviour {
    
    //CG按钮宝箱
    public GameObject itemContent;
    public GameObject preButton;
    public GameObject preEndButton;

    public GameObject preNPCButton;

    public GameObject preEvent;
    public GameObject[] sheetText;
    public GameObject[] sheetMaskText;
    public GameObject[] buttons;
    public GameObject buttonParent;
    public GameObject buttonSecondParent;
    public GameObject[] sheetMaskText2;
    public GameObject[] buttons2;

    /// <summary>
    /// Both values are replaced at Start, since initUI calls functionChooseSex, which sets whichSex
    /// and calls initData.
    /// </summary>
    public bool isMale = true;
    public int whichSex = 1;
	/// <summary>
	/// Last tab index passed to functionButton.
	/// </summary>
	private int whichSheet;

    public GameObject BeganBg;

    public GameObject CGpanel;
    public GameObject CGBG;
    /// <summary>
    /// ID of the CG last opened in the enlarged view; save and share act on it.
    /// </summary>
    public int BGCGID;
    public GameObject thisCanvas;

    public GameObject popAlert;
    public GameObject popBg;
    public GameObject popText;
				   
    /// <summary>
    /// Rows matching the selected sex; initData clears and refills all three lists on each choice.
    /// </summary>
    List<Dictionary<string, string>> CGArray = new List<Dictionary<string, string>> ();

    List<Dictionary<string, string>> ENDArray = new List<Dictionary<string, string>> ();

    List<Dictionary<string, string>> StoryArray = new List<Dictionary<string, string>>();

    //NPCPanel
    public GameObject NPcButtonContent;

    public GameObject NPCPanel;
    public GameObject NPCContent;
    public GameObject NPCBG;

    public GameObject npc6;
    public GameObject npc7;
    public GameObject npc8;
    public GameObject npc9;

    //保存和分享
    public GameObject buttonSave;
    public GameObject buttonshare;

    /// <summary>
    /// The same filter runs over all three tables: ismale true keeps rows whose sex is male, false
    /// keeps female, and any other value is dropped.
    /// </summary>
    void initData(bool ismale)
    {
        isMale = ismale;
        CGArray.Clear();
        ENDArray.Clear();
        StoryArray.Clear();
        loadCsv loader = new loadCsv ();
        List<Dictionary<string, string>> tempArray = loader.readCSVForArray("photoCG");
        foreach (Dictionary<string, string> tempDict in tempArray)
        {
            if (ismale)
            {
                if (tempDict["sex"] == "male")
                {
                    CGArray.Add(tempDict);
                }
            }else
            {
                if (tempDict["sex"] == "female")
                {
                    CGArray.Add(tempDict);
                }
            }
        }

        List<Dictionary<string, string>> endArray = loader.readCSVForArray("photoEND");
        foreach (Dictionary<string, string> tempDict in endArray)
        {
            if (ismale)
            {
                if (tempDict["sex"] == "male")
                {
                    ENDArray.Add(tempDict);
                }
            }
            else
            {
                if (tempDict["sex"] == "female")
                {
                    ENDArray.Add(tempDict);
                }
            }
        }

        List<Dictionary<string, string>> storyArray = loader.readCSVForArray("photoStory");
        foreach (Dictionary<string, string> tempDict in storyArray)
        {
            if (ismale)
            {
                if (tempDict["sex"] == "male")
                {
                    StoryArray.Add(tempDict);
                }
            }
            else
            {
                if (tempDict["sex"] == "female")
                {
                    StoryArray.Add(tempDict);
                }
            }
        }
    }

    void initUI()
    {
        // Start therefore opens with choice 1, which loads the female rows and shows the NPC tab.
        functionChooseSex(1);
    }

    // Use this for initialization
    void Start () {
        // Initialises DOTween with recycling and safe mode on and verbose logging.
        DG.Tweening.DOTween.Init(true, true, DG.Tweening.LogBehaviour.Verbose);
        initUI();
        // All four NPC portraits start hidden until functionToOpenNPC picks one.
        npc6.SetActive(false);
        npc7.SetActive(false);
        npc8.SetActive(false);
        npc9.SetActive(false);
        pridelio_Native.HideAD();
        // The share button is removed when IIsShare reports false; saving stays available.
        if (!pridelio_Native.IIsShare())
        {
            buttonshare.SetActive(false);
        }
        buttonSave.SetActive(true);
    }

    /// <summary>
    /// Returns to the first-level choice: clears grid items, hides the NPC buttons and the tab row,
    /// restores button order and plain text, then plays sexIn.
    /// </summary>
    public void initSexPhoto()
    {
        // Destroy takes effect at frame end, so childCount stays fixed during the loop and every
        // child is visited.
        for (int i = 0; i < itemContent.transform.childCount; ++i)
        {
            GameObject temp = itemContent.transform.GetChild(i).gameObject;
            Destroy(temp);
        }
        NPcButtonContent.SetActive(false);
        buttonParent.SetActive(true);
        buttonSecondParent.SetActive(false);
        BeganBg.SetActive(true);
        for (int i = 0; i < sheetText.Length; ++i)
        {
            buttons[i].transform.SetSiblingIndex(i);
            sheetText[i].SetActive(true);
            sheetMaskText[i].SetActive(false);
        }
        buttonParent.GetComponent<Animator>().SetTrigger("sexIn");
    }

    public void functionChooseSex(int sexNum)
    {
        BeganBg.SetActive(false);
        buttonParent.SetActive(true);
        buttonSecondParent.SetActive(false);
        whichSex = sexNum;
        // Choice 2 leaves for startScene; 0 loads male rows and any other value loads female rows.
        if (whichSex == 2)
        {
            GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
            GameEnvironment.Instance.SceneManager.LoadScreen("startScene");
            return;
        }
        if (whichSex == 0)
        {
            initData(true);
        }
        else
        {
            initData(false);
        }
            // The chosen button moves to sibling index 0 with its mask text shown, and the others
            // return to their own index with plain text.
            for(int i = 0; i < sheetText.Length; ++i)
            {
                if (i == whichSex)
                {
                    buttons[i].transform.SetSiblingIndex(0);
                    sheetText[i].SetActive(false);
                    sheetMaskText[i].SetActive(true);
                }else
                {
                    buttons[i].transform.SetSiblingIndex(i);
                    sheetText[i].SetActive(true);
                    sheetMaskText[i].SetActive(false);
                }
            }
        initChoosePhoto();
    }

    public void initChoosePhoto()
    {
        buttonSecondParent.SetActive(true);
        buttonParent.SetActive(false);
        functionButton(0);
        buttonSecondParent.GetComponent<Animator>().SetTrigger("chooseIn");
    }

    public void functionButton(int buttonNum)
    {
		whichSheet = buttonNum;
        // Tab 3 leaves for startScene; tabs 0 to 2 first mark the chosen tab as functionChooseSex
        // does.
        if (buttonNum == 3)
        {
            GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
            GameEnvironment.Instance.SceneManager.LoadScreen("startScene");
            return;
        }
        for (int i = 0; i < sheetMaskText2.Length; ++i)
        {
            if (i == buttonNum)
            {
                buttons2[i].transform.SetSiblingIndex(0);
                sheetMaskText2[i].SetActive(true);
            }
            else
            {
                buttons2[i].transform.SetSiblingIndex(i);
                sheetMaskText2[i].SetActive(false);
            }
        }
        //移除所有的按钮
        for (int i = 0; i < itemContent.transform.childCount; ++i)
        {
			GameObject temp = itemContent.transform.GetChild(i).gameObject;
			Destroy (temp);
        }
         
        // Tab 0 shows the fixed NPC buttons instead of the grid; tabs 1 and 2 fill itemContent.
        if (buttonNum == 0)
        {
            NPcButtonContent.SetActive(true);
            itemContent.SetActive(false);
        }else if(buttonNum == 1)
        {
            NPcButtonContent.SetActive(false);
            itemContent.SetActive(true);
            // Height is 160 * (count / 3 + 2) with integer division; 10 CGs give 160 * (3 + 2) =
            // 800.
            itemContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 160*(CGArray.Count/3+2));
            for (int i = 0; i < CGArray.Count; ++i)
            {
                creatButtonWithID(CGArray[i]);
            }
        }else if(buttonNum == 2)
        {
            NPcButtonContent.SetActive(false);
            itemContent.SetActive(true);
            itemContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 160 * (ENDArray.Count / 3+2));
            for (int i = 0; i < ENDArray.Count; ++i)
            {
                creatEndButtonWithID(ENDArray[i]);
            }
        }
    }

    /// <summary>
    /// Makes one grid cell from a photoCG row; the row needs ID and unlock columns, and ID must
    /// parse as an integer.
    /// </summary>
    void creatButtonWithID(Dictionary<string, string> tempDict)
    {
        int CGID = int.Parse(tempDict["ID"].ToString());
        GameObject obj = Instantiate(preButton);
        obj.transform.SetParent(itemContent.transform);
        obj.GetComponent<photoMenuItem>().CGID = CGID;
        obj.GetComponent<photoMenuItem>().unlockStr = tempDict["unlock"].ToString();
        // A CG counts as unlocked when its ID string is in _CGArray. Unlocked cells show
        // cgicon_{ID} and open the enlarged view from the cell's position; locked cells keep the
        // prefab sprite and show the unlock text.
        if (GameManager.Instance._player.playerForever._CGArray.Contains(CGID.ToString())){
            obj.GetComponent<Image>().sprite = Resources.Load(string.Format("cgicon/cgicon_{0}", CGID), typeof(Sprite)) as Sprite;
            obj.GetComponent<Button>().onClick.AddListener(() => {
                functionBigCG(CGID, obj.GetComponent<RectTransform>().position);
            });
        }else
        {
            obj.GetComponent<Button>().onClick.AddListener(() => {
                functionUnlock(tempDict["unlock"].ToString());
            });
        }
    }

    void creatEndButtonWithID(Dictionary<string, string> tempDict)
    {
        int CGID = int.Parse(tempDict["ID"].ToString());
        GameObject obj = Instantiate(preEndButton);
        obj.transform.SetParent(itemContent.transform);
        obj.GetComponent<photoMenuItem>().CGID = CGID;
        obj.GetComponent<photoMenuItem>().unlockStr = tempDict["unlock"].ToString();
        // nameStr is set right after Instantiate, before photoMenuItem.Start runs, so Start copies
        // this value into NameText.
        obj.GetComponent<photoMenuItem>().nameStr = tempDict["name"].ToString();
        if (GameManager.Instance._player.playerForever._CGArray.Contains(CGID.ToString()))
        {
            obj.GetComponent<Image>().sprite = Resources.Load(string.Format("cgicon/cgicon_{0}", CGID), typeof(Sprite)) as Sprite;
            obj.GetComponent<Button>().onClick.AddListener(() => {
                functionBigCG(CGID, obj.GetComponent<RectTransform>().position);
            });
        }
        else
        {
            obj.GetComponent<Button>().onClick.AddListener(() => {
                functionUnlock(tempDict["unlock"].ToString());
            });
        }
    }

    public void functionUnlock(string detail)
    {
        // popBg is reset to zero scale before each popIn trigger.
        popBg.GetComponent<RectTransform>().localScale = Vector3.zero;
        popAlert.SetActive(true);
        popAlert.GetComponent<Animator>().SetTrigger("popIn");
        popText.GetComponent<Text>().text = detail;
    }

    public void functionDeletAlert()
    {
        popAlert.GetComponent<Animator>().SetTrigger("popOut");
        // The alert is deactivated 0.33 s after popOut is triggered.
        Invoke("deletALert", 0.33f);
    }

    public void deletALert()
    {
        popAlert.SetActive(false);
    }

    //NPC界面
    public void functionToOpenNPC(int NPCID)
    {
        // Only IDs 6 to 9 switch portraits; any other ID leaves them as they were.
        if (NPCID == 6)
        {
            npc6.SetActive(true);
            npc7.SetActive(false);
            npc8.SetActive(false);
            npc9.SetActive(false);
        }else if(NPCID == 7)
        {
            npc6.SetActive(false);
            npc7.SetActive(true);
            npc8.SetActive(false);
            npc9.SetActive(false);
        }
        else if (NPCID == 8)
        {
            npc6.SetActive(false);
            npc7.SetActive(false);
            npc8.SetActive(true);
            npc9.SetActive(false);
        }
        else if (NPCID == 9)
        {
            npc6.SetActive(false);
            npc7.SetActive(false);
            npc8.SetActive(false);
            npc9.SetActive(true);
        }

        // Stories are the rows of the selected sex whose NPC column equals NPCID.
        List<Dictionary<string, string>> choosetempArray = new List<Dictionary<string, string>>();
        for (int i = 0; i < StoryArray.Count; ++i)
        {
            if (int.Parse(StoryArray[i]["NPC"].ToString()) == NPCID)
            {
                choosetempArray.Add(StoryArray[i]);
            }
        }
        NPCPanel.SetActive(true);
        NPCBG.GetComponent<RectTransform>().localScale = Vector3.zero;
        NPCPanel.GetComponent<Animator>().SetTrigger("popIn");
        //移除内部所有portrait
        for (int i = 0; i < NPCContent.transform.childCount; ++i)
        {
            GameObject temp = NPCContent.transform.GetChild(i).gameObject;
            Destroy(temp);
        }
        // Same height formula as the CG grid, using the filtered story count.
        NPCContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 160 * (choosetempArray.Count / 3 + 2));
        for (int i = 0; i < choosetempArray.Count; ++i)
        {
            Dictionary<string, string> tempDict = choosetempArray[i];
            GameObject obj = Instantiate(preNPCButton);
            obj.transform.SetParent(NPCContent.transform);
            int eventid = int.Parse(tempDict["eventID"].ToString());
            int ageID = int.Parse(tempDict["age"].ToString());

            // Every story gets a cell, but only those whose eventID is in _StoryArray get the
            // btn_film2 sprite and a handler; locked cells do nothing when pressed.
            if (GameManager.Instance._player.playerForever._StoryArray.Contains(eventid.ToString()))
            {
                obj.GetComponent<Image>().sprite = Resources.Load("eventRes/btn_film2", typeof(Sprite)) as Sprite;
                // eventid and ageID are declared inside the loop, so each listener captures its
                // own row's values.
                obj.GetComponent<Button>().onClick.AddListener(() => {
                    functionToEvent(eventid, ageID);
                });
            }
        }
    }

    /// <summary>
    /// Spawns the event prefab and sets _eventID before calling setStoryMode, so the ID is in place
    /// when the mode is applied.
    /// </summary>
    public void functionToEvent(int eventId, int age)
    {
        Debug.Log("age is " + age);
        GameObject eventInstance = Instantiate<GameObject>(preEvent);
        eventInstance.GetComponent<EventLayer>()._eventID = eventId;
        eventInstance.GetComponent<EventLayer>().setStoryMode(age, 2);
        Debug.Log("event IN");
    }

    public void functondeletNPC()
    {
        NPCPanel.GetComponent<Animator>().SetTrigger("popOut");
        // The NPC panel hides 0.33 s after popOut.
        Invoke("deleteNpc", 0.33f);
    }

    void deleteNpc()
    {
        NPCPanel.SetActive(false);
    }

    /// <summary>
    /// Converts the clicked cell's position to a local point in the canvas rect, places the CG
    /// there and tweens it to the canvas origin over 0.5 s. The sprite is cg/cg_{CGID} at 1138 by
    /// 1138, and BGCGID is updated for save and share.
    /// </summary>
    public void functionBigCG(int CGID, Vector3 position)
    {
        Vector2 pos = new Vector2();
        RectTransformUtility.ScreenPointToLocalPointInRectangle(thisCanvas.transform as RectTransform, new Vector2(position.x, position.y), thisCanvas.GetComponent<Camera>(), out pos);
        BGCGID = CGID;
        CGpanel.SetActive(true);
        CGBG.GetComponent<RectTransform>().localPosition = new Vector3(pos.x, pos.y, 0);
        CGBG.GetComponent<RectTransform>().DOLocalMove(Vector3.zero, 0.5f);
        CGBG.GetComponent<Image>().sprite = Resources.Load(string.Format("cg/cg_{0}", BGCGID), typeof(Sprite)) as Sprite;
        CGBG.GetComponent<RectTransform>().sizeDelta = new Vector2(1138, 1138);
        CGpanel.GetComponent<Animator>().SetTrigger("bigCGIn");
    }

    public void functionDeleteBG()
    {
        CGpanel.GetComponent<Animator>().SetTrigger("bigCGOut");
        // Waits 0.4 s after bigCGOut, then deleteBG zeroes CGBG's scale and hides the panel.
        Invoke("deleteBG", 0.4f);
    }

    void deleteBG()
    {
        CGBG.GetComponent<RectTransform>().localScale = Vector3.zero;
        CGpanel.SetActive(false);
    }

    /// <summary>
    /// Save and share both act on BGCGID, the CG last opened by functionBigCG.
    /// </summary>
    public void functionSavePicture()
    {
        pridelio_Native.LocalsavePicture(BGCGID);
    }

    public void functionSharPicture()
    {
        pridelio_Native.Share(BGCGID);
    }
}
