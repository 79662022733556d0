/*
 * Drives a monthly planning screen where the player fills four weekly slots, each with a sprite ID
 * and a reward ID, then either runs the plan in the pass scene or reuses last month's plan.
 * Choosing a week plays an animator trigger; the ccospassAnimation component then raises
 * ChangeChooseSubject, which spawns the first-level menu items. Picking a type either stores a
 * fixed choice or swaps in a second-level menu. Backing out or finishing fades the items and plays
 * the week's back trigger, after which ChangeChooseBool redraws the plan slots. The flags
 * isCanAnimation and isCanTouchMenu gate input while coroutines run, and Stage decides where a
 * fade-out leads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
public class choosePassDayManager : MonoBehaviour
{
    public GameObject week1, week2, week3, week4, choosePlan1, choosePlan2, choosePlan3, choosePlan4, weekPanel, WeekBg, PreClass, PreAlert, preAlertBg, PrefabEvent;
    public Button confirmButton, lastButton;
    public GameObject AniController;
    public Text tili, pilao;
    public Image tiliMask, pilaoMask;
    /// <summary>
    /// Local positions for spawned menu items, one item per entry: SubjectPosition for the first
    /// level, the other three for second-level menus of type IDs 2, 4 and 5.
    /// </summary>
    public Vector3[] SubjectPosition, xiulianPosition, dagongPosition, tanxianPostion;

    /// <summary>
    /// Only 1 to 4 are handled; any other value makes setSpriteAndReward and subjectBack do
    /// nothing.
    /// </summary>
    private int chooseWeek;//被选中的是哪一周
    /// <summary>
    /// A reward ID of 0 means the week is still empty; the confirm button is enabled only once all
    /// four are nonzero.
    /// </summary>
    private int week1reward, week2reward, week3reward, week4reward;//选好的科目
    private int week1spriteID, week2spriteID, week3spriteID, week4spriteID;//选好的sprite

    private List<GameObject> classItemArray = new List<GameObject>();//装程序出来的条的队列
    private string chooseType = string.Empty;
    private bool isCanAnimation = true;
    private bool isCanTouchMenu = true;

    /// <summary>
    /// 1 means a fade-out returns to the week view; 2 means it rebuilds the first-level menu, so
    /// back from a second-level menu lands on the subject list.
    /// </summary>
    private int Stage = 1;//满足向课程列表和回退的条件
    void Start()
    {
        initData();
        // Event 3 is shown only if its ID is not yet in the player's event list, matched as the
        // string "3".
        if (!GameManager.Instance._player.playerNormal._eventArray.Contains("3"))
        {
            GameObject ReadEvent = Instantiate(PrefabEvent);
            ReadEvent.GetComponent<EventLayer>()._eventID = 3;
        }
    }

    /// <summary>
    /// Sets up the bars, subscribes to the animation events and sets the initial state of both
    /// buttons; the confirm button starts disabled with its animation frozen.
    /// </summary>
    void initData()
    {
        WeekBg.SetActive(false);
        weekPanel.SetActive(false);

        tili.text = GameManager.Instance._player.playerNormal._energy.ToString();
        // Scales the mask width by value/999, so 999 is full; with a width of 108 and energy 500,
        // 108 × 0.5005 ≈ 54.05, and after the −54 offset the mask sits near x = 0.05.
        float tiliMoveX = tiliMask.GetComponent<RectTransform>().sizeDelta.x * (GameManager.Instance._player.playerNormal._energy / 999.0f);
        tiliMask.GetComponent<RectTransform>().localPosition = new Vector3(tiliMoveX - 54, 0, 0);

        pilao.text = GameManager.Instance._player.playerNormal._tired.ToString();
        float pilaoMoveX = pilaoMask.GetComponent<RectTransform>().sizeDelta.x * (GameManager.Instance._player.playerNormal._tired / 999.0f);
        pilaoMask.GetComponent<RectTransform>().localPosition = new Vector3(pilaoMoveX - 54, 0, 0);
        AniController.GetComponent<ccospassAnimation>().ChangeChooseBool += new System.EventHandler(changeTouchBool);
        AniController.GetComponent<ccospassAnimation>().ChangeChooseSubject += new System.EventHandler(changeSubject);
        // With no stored plan the repeat button is disabled and its animation frozen; with a plan
        // it is disabled only when energy minus tired is below zero, and otherwise it gets the
        // btn_same sprite.
        if (GameManager.Instance._player.playerNormal._lastMonthClass.Count == 0)
        {
            lastButton.enabled = false;
            lastButton.GetComponent<Animator>().speed = 0;
        }
        else
        {
            if ((GameManager.Instance._player.playerNormal._energy - GameManager.Instance._player.playerNormal._tired) < 0)
            {
                lastButton.enabled = false;
            }
            else {
                lastButton.GetComponent<Button>().image.sprite = Resources.Load("choosePassDay/btn_same", typeof(Sprite)) as Sprite;
            }
        }
        confirmButton.enabled = false;
        confirmButton.GetComponent<Animator>().speed = 0;
    }

    /// <summary>
    /// Entry point for a week button. It is ignored while an animation is in progress, and it locks
    /// both input flags until the spawned menu finishes.
    /// </summary>
    public void functionWeek(int weekNum)
    {
        if (!isCanAnimation) {
            return;
        }
        
        isCanAnimation = false;
        isCanTouchMenu = false;
        chooseWeek = weekNum;
        Debug.Log("jinru l a  ***************");
        switch (weekNum)
        {
            case 1:
                week1.GetComponent<Image>().sprite = Resources.Load(string.Format("choosePassDay/btn_week{0}_1", weekNum), typeof(Sprite)) as Sprite;
                AniController.GetComponent<Animator>().SetTrigger("week1");
                week1.GetComponent<Button>().enabled = false;
                // Raises the panel, then the background holding the menu items, then the chosen
                // week button, so that button draws above the menu layer.
                weekPanel.transform.SetSiblingIndex(18);
                WeekBg.transform.SetSiblingIndex(19);
                week1.transform.SetSiblingIndex(20);
                break;
            case 2:
                week2.GetComponent<Image>().sprite = Resources.Load(string.Format("choosePassDay/btn_week{0}_1", weekNum), typeof(Sprite)) as Sprite;
                AniController.GetComponent<Animator>().SetTrigger("week2");
                week2.GetComponent<Button>().enabled = false;
                weekPanel.transform.SetSiblingIndex(18);
                WeekBg.transform.SetSiblingIndex(19);
                week2.transform.SetSiblingIndex(20);
                break;
            case 3:
                week3.GetComponent<Image>().sprite = Resources.Load(string.Format("choosePassDay/btn_week{0}_1", weekNum), typeof(Sprite)) as Sprite;
                AniController.GetComponent<Animator>().SetTrigger("week3");
                week3.GetComponent<Button>().enabled = false;
                weekPanel.transform.SetSiblingIndex(18);
                WeekBg.transform.SetSiblingIndex(19);
                week3.transform.SetSiblingIndex(20);
                break;
            case 4:
                week4.GetComponent<Image>().sprite = Resources.Load(string.Format("choosePassDay/btn_week{0}_1", weekNum), typeof(Sprite)) as Sprite;
                AniController.GetComponent<Animator>().SetTrigger("week4");
                week4.GetComponent<Button>().enabled = false;
                weekPanel.transform.SetSiblingIndex(18);
                WeekBg.transform.SetSiblingIndex(19);
                week4.transform.SetSiblingIndex(20);
                break;
        }
    }

    /// <summary>
    /// Handler for ChangeChooseBool, raised when a back animation ends. It clears the menu items
    /// and shows each week's chosen sprite in its plan slot, skipping weeks whose sprite ID is
    /// still 0. Only isCanAnimation is restored here.
    /// </summary>
    private void changeTouchBool(object sender, System.EventArgs eve)
    {
        isCanAnimation = true;
        classItemArray.Clear();
        // Destroy is deferred to the end of the frame, so childCount does not shrink while this
        // loop runs.
        for (var i = 0; i < WeekBg.transform.childCount; i++)
        {
            GameObject go = WeekBg.transform.GetChild(i).gameObject;
            Destroy(go);
        }

        if (week1spriteID != 0) {
            Sprite sprite = Resources.Load(string.Format("choosePassDay/st_{0}", week1spriteID), typeof(Sprite)) as Sprite;
            choosePlan1.GetComponent<Image>().sprite = sprite;
        }
        if (week2spriteID != 0)
        {
            Sprite sprite = Resources.Load(string.Format("choosePassDay/st_{0}", week2spriteID), typeof(Sprite)) as Sprite;
            choosePlan2.GetComponent<Image>().sprite = sprite;
        }
        if (week3spriteID != 0)
        {
            Sprite sprite = Resources.Load(string.Format("choosePassDay/st_{0}", week3spriteID), typeof(Sprite)) as Sprite;
            choosePlan3.GetComponent<Image>().sprite = sprite;
        }
        if (week4spriteID != 0)
        {
            Sprite sprite = Resources.Load(string.Format("choosePassDay/st_{0}", week4spriteID), typeof(Sprite)) as Sprite;
            choosePlan4.GetComponent<Image>().sprite = sprite;
        }
    }

    /// <summary>
    /// Handler for ChangeChooseSubject, raised after a week's open animation; it starts the
    /// first-level menu in forward order.
    /// </summary>
    private void changeSubject(object sender, System.EventArgs e)
    {
        Stage = 1;
        StartCoroutine(WaitCreatClass(true));

    }

    /// <summary>
    /// Spawns one first-level item per SubjectPosition entry with ClassSpriteID i+1 and type
    /// "subject". shunshizhen picks forward order, or reverse order when coming back from a
    /// second-level menu. Input is unlocked only when the last item appears.
    /// </summary>
    IEnumerator WaitCreatClass(bool shunshizhen)
    {
        isCanTouchMenu = false;
        classItemArray.Clear();
        for (var i = 0; i < WeekBg.transform.childCount; i++)
        {
            GameObject go = WeekBg.transform.GetChild(i).gameObject;
            Destroy(go);
        }
        if (shunshizhen)
        {

            for (var i = 0; i < SubjectPosition.Length; i++)
            {
                // Each wait is longer than the last, so spawn times add up: with four items the
                // waits are 0, 0.03, 0.06 and 0.09 s, and the items appear at 0, 0.03, 0.09 and
                // 0.18 s.
                yield return new WaitForSeconds(i * 0.03f);

                GameObject obj = Instantiate(PreClass);
                obj.transform.SetParent(WeekBg.transform);
                obj.transform.localPosition = SubjectPosition[i];
                // Gives each item a reference back to this manager, along with the IDs it carries.
                obj.GetComponent<classMenuManager>().objFather = gameObject;
                obj.GetComponent<classMenuManager>().ClassSpriteID = i + 1;
                obj.GetComponent<classMenuManager>().type = "subject";
                obj.GetComponent<classMenuManager>().ClassSpriteID = i + 1;
                classItemArray.Add(obj);
                if (i == SubjectPosition.Length - 1)
                {
                    isCanAnimation = true;
                    isCanTouchMenu = true;
                }
            }

        }
        else
        {
            for (var i = SubjectPosition.Length - 1; i >= 0; i--)
            {
                // In reverse order the first wait is already 0.03 s, since i starts at Length−1.
                yield return new WaitForSeconds((SubjectPosition.Length - i) * 0.03f);

                GameObject obj = Instantiate(PreClass);
                obj.transform.SetParent(WeekBg.transform);
                obj.transform.localPosition = SubjectPosition[i];
                obj.GetComponent<classMenuManager>().objFather = gameObject;
                obj.GetComponent<classMenuManager>().ClassSpriteID = i + 1;
                obj.GetComponent<classMenuManager>().type = "subject";
                obj.GetComponent<classMenuManager>().rewardID = 0;
                classItemArray.Add(obj);
                if (i == 0)
                {
                    isCanAnimation = true;
                    isCanTouchMenu = true;
                }
            }
        }

    }

    /// <summary>
    /// Triggers fadeOut on the items from last to first, with growing gaps between them. After the
    /// trigger on index 0 it acts on Stage at once, without waiting for that fade to finish.
    /// </summary>
    IEnumerator WaitDestoryClass()
    {
        for (var i = classItemArray.Count - 1; i >= 0; i--)
        {
            // Count is read on each pass. The list is not changed while this runs, so the delays
            // go 0.03, 0.06 and so on.
            yield return new WaitForSeconds((classItemArray.Count - i) * 0.03f);
            classItemArray[i].GetComponent<Animator>().SetTrigger("fadeOut");
            if (i == 0)
            {
                if (Stage == 1)
                {
                    subjectBack();
                }
                else if (Stage == 2)
                {
                    Stage = 1;
                    // Stage is reset before the rebuild, so the next back from the rebuilt subject
                    // list returns to the week view.
                    StartCoroutine(WaitCreatClass(false));
                }
            }
        }
    }
    //科目回退
    void subjectBack()
    {
        Debug.Log("heheda");
        switch (chooseWeek)
        {
            case 1:
                AniController.GetComponent<Animator>().SetTrigger("week1Back");
                break;
            case 2:
                AniController.GetComponent<Animator>().SetTrigger("week2Back");
                break;
            case 3:
                AniController.GetComponent<Animator>().SetTrigger("week3Back");
                break;
            case 4:
                AniController.GetComponent<Animator>().SetTrigger("week4Back");
                break;
        }
        
        week1.GetComponent<Button>().enabled = true;
        week2.GetComponent<Button>().enabled = true;
        week3.GetComponent<Button>().enabled = true;
        week4.GetComponent<Button>().enabled = true;
    }
    

    /// <summary>
    /// Back button. It is ignored unless both flags are set, meaning no spawn or fade is in
    /// progress.
    /// </summary>
    public void functionBackChoosSubject()
    {
        Debug.Log("lalalalalalalallalala*******" + Stage + isCanAnimation);
        if (!isCanAnimation || !isCanTouchMenu)
        {
            return;
        }
        StartCoroutine(WaitDestoryClass());
        isCanAnimation = false;
        isCanTouchMenu = false;

    }

    /// <summary>
    /// Handles a first-level choice. Types 1 and 3 store fixed sprite/reward IDs (43 and 44) and
    /// close straight back to the week view. Any other type fades the subject items and opens a
    /// second-level menu, and Stage is left at 2 for that path.
    /// </summary>
    public void functionToClassWithType(int typeID)
    {
       
        if (!isCanTouchMenu)
        {
            return;
        }
        isCanTouchMenu = false;
        Debug.Log("选课程");
        Stage = 2;
        if (typeID == 1)
        {
            Debug.Log("休息");
            Stage = 1;
            setSpriteAndReward(43,43);
            StartCoroutine(WaitDestoryClass());
            isCanAnimation = false;
        }
        else if (typeID == 3)
        {
            Debug.Log("外出");
            Stage = 1;
            setSpriteAndReward(44, 44);
            StartCoroutine(WaitDestoryClass());
            isCanAnimation = false;
        }
        else
        {
            StartCoroutine(destoryAndCreat(typeID));
        }
    }
    /// <summary>
    /// Fades the current items in list order with growing gaps, then starts the second-level spawn
    /// right after the last trigger. It does nothing if the list is empty.
    /// </summary>
    IEnumerator destoryAndCreat(int TypeID)
    {
        isCanTouchMenu = false;
        for (var i = 0; i < classItemArray.Count; i++)
        {
            yield return new WaitForSeconds(i * 0.03f);
            classItemArray[i].GetComponent<Animator>().SetTrigger("fadeOut");
            if (i == classItemArray.Count - 1)
            {
                StartCoroutine(WaitCreatSecondClass(TypeID));
            }
        }
    }
    /// <summary>
    /// Picks the positions, sprite IDs and type string for type IDs 2, 4 and 5, then spawns items
    /// like WaitCreatClass. Item i gets spritesIdsArray[i], so each positions array must be no
    /// longer than its ID array (6, 6 and 3 entries).
    /// </summary>
    IEnumerator WaitCreatSecondClass(int typeID)
    {
        Vector3[] TempPosition = null;
        int[] spritesIdsArray = null;
        string type = string.Empty;
        Debug.Log("弹课程");
        if (typeID == 2)
        {
            TempPosition = xiulianPosition;
            spritesIdsArray = new int[] { 1, 5, 9, 13, 17, 21 };
            type = "class";
        }
        else if (typeID == 4)
        {
            TempPosition = dagongPosition;
            spritesIdsArray = new int[] { 25, 28, 31, 34, 37, 40 };
            type = "work";
        }
        else if (typeID == 5)
        {
            TempPosition = tanxianPostion;
            spritesIdsArray = new int[] { 45, 46, 47 };
            type = "holiday";
        }
        // Clears the list and the children before spawning, so the faded first-level items are
        // removed as soon as this coroutine starts.
        classItemArray.Clear();
        for (var i = 0; i < WeekBg.transform.childCount; i++)
        {
            GameObject go = WeekBg.transform.GetChild(i).gameObject;
            Destroy(go);
        }
        for (var i = 0; i < TempPosition.Length; i++)
        {
            yield return new WaitForSeconds(i * 0.03f);
            
                GameObject obj = Instantiate(PreClass);
                obj.transform.SetParent(WeekBg.transform);
                obj.transform.localPosition = TempPosition[i];
                obj.GetComponent<classMenuManager>().objFather = gameObject;
                obj.GetComponent<classMenuManager>().ClassSpriteID = spritesIdsArray[i];
                obj.GetComponent<classMenuManager>().type = type;
                classItemArray.Add(obj);
                if (i == TempPosition.Length - 1)
                {
                    isCanAnimation = true;
                    isCanTouchMenu = true;
                }
            
        }
    }
    //四种class具体项
    public void functionClass(int spriteId, int rewardId)
    {
        if (!isCanTouchMenu) {
            return;
        }
        Debug.Log("kecheng");
        setSpriteAndReward(spriteId, rewardId);

        Stage = 1;
        StartCoroutine(WaitDestoryClass());
        isCanAnimation = false;
        isCanTouchMenu = false;
    }

    /// <summary>
    /// Writes the pair into the current week's fields, then enables the confirm button with the
    /// execute sprite once every week has a nonzero reward. Once enabled, it is not disabled again
    /// here.
    /// </summary>
    void setSpriteAndReward(int spriteId, int rewardId) {
        switch (chooseWeek)
        {
            case 1:
                week1reward = rewardId;
                week1spriteID = spriteId;
                break;
            case 2:
                week2reward = rewardId;
                week2spriteID = spriteId;
                break;
            case 3:
                week3reward = rewardId;
                week3spriteID = spriteId;
                break;
            case 4:
                week4reward = rewardId;
                week4spriteID = spriteId;
                break;
        }
        if (week1reward != 0 && week2reward != 0 && week3reward != 0 && week4reward != 0)
        {
            confirmButton.GetComponent<Button>().image.sprite = Resources.Load("choosePassDay/btn_execute", typeof(Sprite)) as Sprite;
            confirmButton.enabled = true;
            confirmButton.GetComponent<Animator>().speed = 1;
        }
    }
    //说明文字逻辑
    public void AlertInit(int spriteId)
    {
        Debug.Log("&&&&&&&&&&&&&&&&&&&&&&&" + spriteId);
        string str = string.Empty;
        if (GameManager.Instance._player.playerNormal._month <= 3 && GameManager.Instance._player.playerNormal._year == 1)
        {
            str = "长大后开放";
        }
        else {
            switch (spriteId)
            {
                case 28:
                    str = "第一年内去黎宫解锁~";
                    break;
                case 31:
                    str = "第一年或第二年去大殿解锁~";
                    break;
                case 34:
                    str = "第二年去破庙解锁~";
                    break;
                case 37:
                    str = "第二年去天坛解锁~";
                    break;
                case 40:
                    str = "第三年去破庙解锁~";
                    break;
            }
        }
        // Sibling index 30 places the alert above the week layers, which use indices 18 to 20.
        PreAlert.transform.SetSiblingIndex(30);
        PreAlert.SetActive(true);
        // The text must be set before changeStr and setBegin run, and the popIn trigger comes
        // last.
        PreAlert.GetComponent<alertManager>().visibleString = str;
        PreAlert.GetComponent<alertManager>().changeStr();
        PreAlert.GetComponent<alertManager>().setBegin();
        PreAlert.GetComponent<Animator>().SetTrigger("popIn");
    }

    /// <summary>
    /// Runs the plan only when all four rewards are set. It overwrites the stored last-month lists
    /// in week order, rebuilds passArray from them and loads the pass scene.
    /// </summary>
    public void functionExecution()
    {
        if (week1reward != 0 && week2reward != 0 && week3reward != 0 && week4reward != 0) {
            // Both lists are cleared and refilled together, so index k of each refers to week k+1;
            // functionLastMonth relies on that pairing.
            GameManager.Instance._player.playerNormal._lastMonthClass.Clear();
            GameManager.Instance._player.playerNormal._lastMonthClassReward.Clear();
            GameManager.Instance.passArray.Clear();
            GameManager.Instance.passArrayCount = 0;
            GameManager.Instance._player.playerNormal._lastMonthClass.Add(week1spriteID);
            GameManager.Instance._player.playerNormal._lastMonthClass.Add(week2spriteID);
            GameManager.Instance._player.playerNormal._lastMonthClass.Add(week3spriteID);
            GameManager.Instance._player.playerNormal._lastMonthClass.Add(week4spriteID);

            GameManager.Instance._player.playerNormal._lastMonthClassReward.Add(week1reward);
            GameManager.Instance._player.playerNormal._lastMonthClassReward.Add(week2reward);
            GameManager.Instance._player.playerNormal._lastMonthClassReward.Add(week3reward);
            GameManager.Instance._player.playerNormal._lastMonthClassReward.Add(week4reward);
            foreach (int tempints in GameManager.Instance._player.playerNormal._lastMonthClassReward)
            {
                // Looks up each reward's entry by its ID as a string key, adds that ID under
                // "rewardId", and appends the entry to passArray in week order.
                Dictionary<string, string> tempDic = GameManager.Instance.allPassReward[tempints.ToString()];
                tempDic["rewardId"] = tempints.ToString();
                GameManager.Instance.passArray.Add(tempDic);
            }

            GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
            GameEnvironment.Instance.SceneManager.LoadScreen("passScene");
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Fills all four weeks from the stored plan and enables confirm without running the menus. It
    /// reads indices 0 to 3 of both lists, so it assumes four entries in each, as functionExecution
    /// writes. The only guard is an empty _lastMonthClass.
    /// </summary>
    public void functionLastMonth() {
        
        if(GameManager.Instance._player.playerNormal._lastMonthClass.Count == 0) {
            return;
        }

        choosePlan1.GetComponent<Image>().sprite = Resources.Load(string.Format("choosePassDay/st_{0}", GameManager.Instance._player.playerNormal._lastMonthClass[0]), typeof(Sprite)) as Sprite;
        week1reward = GameManager.Instance._player.playerNormal._lastMonthClassReward[0];
        week1spriteID = GameManager.Instance._player.playerNormal._lastMonthClass[0];

        choosePlan2.GetComponent<Image>().sprite = Resources.Load(string.Format("choosePassDay/st_{0}", GameManager.Instance._player.playerNormal._lastMonthClass[1]), typeof(Sprite)) as Sprite;
        week2reward = GameManager.Instance._player.playerNormal._lastMonthClassReward[1];
        week2spriteID = GameManager.Instance._player.playerNormal._lastMonthClass[1];

        choosePlan3.GetComponent<Image>().sprite = Resources.Load(string.Format("choosePassDay/st_{0}", GameManager.Instance._player.playerNormal._lastMonthClass[2]), typeof(Sprite)) as Sprite;
        week3reward = GameManager.Instance._player.playerNormal._lastMonthClassReward[2];
        week3spriteID = GameManager.Instance._player.playerNormal._lastMonthClass[2];

        choosePlan4.GetComponent<Image>().sprite = Resources.Load(string.Format("choosePassDay/st_{0}", GameManager.Instance._player.playerNormal._lastMonthClass[3]), typeof(Sprite)) as Sprite;
        week4reward = GameManager.Instance._player.playerNormal._lastMonthClassReward[3];
        week4spriteID = GameManager.Instance._player.playerNormal._lastMonthClass[3];

        confirmButton.GetComponent<Button>().image.sprite = Resources.Load("choosePassDay/btn_execute", typeof(Sprite)) as Sprite;
        confirmButton.enabled = true;
        confirmButton.GetComponent<Animator>().speed = 1;
    }

    /// <summary>
    /// Leaves without saving. The four week choices live only in this component's fields.
    /// </summary>
    public void functionCancel() {
        GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
        GameEnvironment.Instance.SceneManager.LoadScreen("mainScene");
    }
}
