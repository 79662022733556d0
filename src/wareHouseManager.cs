/*
 * Runs a warehouse screen with three tabs, plus a back index that loads the main scene. Start
 * loads three item tables from CSV and opens the first tab. functionButton rebuilds the grid under
 * itemContent from the player's items, and each button opens either an info popup or a use popup.
 * Using an item rolls its attribute gains, shows them as cells under attArray, applies them to the
 * player, removes the item and rebuilds the current tab.
 */
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

using UnityEngine.UI;
public class wareHouseManager : MonoBehaviour {

    public  GameObject itemContent;
    public  GameObject preButton ;

    public  GameObject[] sheetMaskText;
    public  GameObject[] buttons;

    public  GameObject popAlert;
    public  GameObject popsss;
    public  GameObject popBG;
    public  GameObject popItemSprite;
    public  GameObject popItemDetail;
    public  GameObject popItemName;
    public  GameObject popItemConfirm;
    public GameObject popBG2;
    //------------------
    public GameObject PreAtt;
    public GameObject attArray;

    /// <summary>
    /// Current tab, starting at 0. functionAttAdd reuses it to rebuild the same tab after an item
    /// is used.
    /// </summary>
    private int whichSheet ;
    private List<Dictionary<string,string>> storeHouse = new List<Dictionary<string,string>>();
    private List<Dictionary<string,string>> storyHouse = new List<Dictionary<string,string>>();
    private List<Dictionary<string,string>> collectHouse = new List<Dictionary<string,string>>();




    void initData(){
       loadCsv csv = new loadCsv();
       storeHouse = csv.readCSVForArray("itemStore");
       storyHouse = csv.readCSVForArray("itemStroy");
       collectHouse = csv.readCSVForArray("itemCollection");
    }

    void initUI(){
      popAlert.SetActive(false);
      functionButton(whichSheet);
    }


	// Use this for initialization
	void Start () {
      DOTween.Init(true, true, LogBehaviour.Verbose);
       initData();
       initUI();
	}
	
    public void functionButton(int buttonNum){
        whichSheet = buttonNum;

        // Index 3 leaves for the main scene before any tab state is changed.
        if(buttonNum == 3){
            GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
            GameEnvironment.Instance.SceneManager.LoadScreen("mainScene");
            Debug.Log("back");
            return;
        }

        // The buttons array is indexed alongside sheetMaskText and must be at least as long.
        for(int i = 0; i < sheetMaskText.Length; i++){


             if (i == buttonNum){
                buttons[i].transform.SetSiblingIndex(0);
                sheetMaskText[i].SetActive(true);
             }else{
                buttons[i].transform.SetSiblingIndex(i);
                sheetMaskText[i].SetActive(false);
             }
                
        }


         // Destroy takes effect at the end of the frame, so the loop sees a fixed childCount and
         // clears every old button.
         for(int i = 0 ; i < itemContent.transform.childCount;i++){
            GameObject delete = itemContent.transform.GetChild(i).gameObject;
            Destroy(delete);
        }


        switch(buttonNum){

          case 0:
           // Tab 0 shows owned items only, so the height counts just those rows plus two: three
           // owned items give 160 × 5 = 800.
           int count = 2;
           for(int s = 0; s< storeHouse.Count;s++){
                int itemId = int.Parse(storeHouse[s]["ID"]);
                if(GameManager.Instance._player.playerForever._itemDict.ContainsKey(itemId)){
                   ++count;
                   creatButtonWithIDAndNum(itemId,GameManager.Instance._player.getItemNumWithID(itemId),false,int.Parse(storeHouse[s]["canuse"]));
                }
           }

           itemContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0,160 * count);
          break;

           case 1:
                // Tabs 1 and 2 list every table row, owned or not, so the height uses the full row
                // count plus two. Rows the player lacks are built grayed.
                itemContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0,160 * (storyHouse.Count + 2));

                for(int s = 0; s< storyHouse.Count;s++){
                   int itemId = int.Parse(storyHouse[s]["ID"]);
                   if(GameManager.Instance._player.playerForever._itemDict.ContainsKey(itemId)){
                           creatButtonWithIDAndNum(itemId,GameManager.Instance._player.getItemNumWithID(itemId),false,int.Parse(storyHouse[s]["canuse"]));
                   }else{
                        creatButtonWithIDAndNum(itemId,GameManager.Instance._player.getItemNumWithID(itemId),true,int.Parse(storyHouse[s]["canuse"]));
                   }
                }

          break;

          case 2:

                itemContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0,160 * (collectHouse.Count + 2));

               for(int w = 0;w < collectHouse.Count ;w++){
                    int w_id = int.Parse(collectHouse[w]["ID"]);

                    if(GameManager.Instance._player.playerForever._itemDict.ContainsKey(int.Parse(collectHouse[w]["ID"]))){

                           creatButtonWithIDAndNum(w_id,GameManager.Instance._player.getItemNumWithID(w_id),false,int.Parse(collectHouse[w]["canuse"]));
                      }else{
                           creatButtonWithIDAndNum(w_id,GameManager.Instance._player.getItemNumWithID(w_id),true,int.Parse(collectHouse[w]["canuse"]));
                     }
                    
               }
               break;
        }
                

    }

    /// <summary>
    /// Builds one grid button. A grayed button gets the placeholder sprite, a stopped Animator, a
    /// disabled Button and no click handler. Otherwise the item sprite is loaded by ID, and a click
    /// opens the use popup when canUse is nonzero or the view-only popup when it is 0.
    /// </summary>
    void creatButtonWithIDAndNum(int ids,int idNum,bool isgray,int canUse){
        GameObject obj =  Instantiate(preButton);
        obj.transform.SetParent(itemContent.transform);

        obj.GetComponent<wareHouseButton>().itemID = ids;
        obj.GetComponent<wareHouseButton>().itemNum = idNum;

        if(isgray){
             obj.GetComponent<Image>().sprite = Resources.Load("store/btn_sheet_icon",typeof(Sprite)) as Sprite;
             obj.GetComponent<Animator>().speed = 0;
             obj.GetComponent<Button>().enabled = false;
        }else{
             obj.GetComponent<Image>().sprite = Resources.Load(string.Format("store/item_{0}",ids),typeof(Sprite)) as Sprite;

          

            if (canUse != 0){
                 obj.GetComponent<Button>().onClick.AddListener(()=>{
                   functionStoreItem(ids);
                 });
             }else{
                     obj.GetComponent<Button>().onClick.AddListener(()=>{
                        functionStoryAndCollect(ids);
                });
             }
        }
        


        // A canUse of 0 calls setUnUse whether the button is grayed or not.
        if(canUse == 0){
            obj.GetComponent<wareHouseButton>().setUnUse();
        }



    }


    /// <summary>
    /// Opens the popup with the first background and the confirm button. The confirm listener calls
    /// functionAttAdd and then removes all listeners, as functionQuitAlert also does, so handlers
    /// from earlier openings do not pile up.
    /// </summary>
    void functionStoreItem(int itemID){
        popAlert.SetActive(true);
        popBG2.SetActive(false);
        popBG.SetActive(true);
        Dictionary<string,string> dict = new Dictionary<string, string>(GameManager.Instance.getValueFromReward(itemID));
       

        popItemConfirm.SetActive(true);
        popItemName.GetComponent<Text>().text = dict["name"].ToString();
        popItemDetail.GetComponent<Text>().text = dict["desc"].ToString();
        popItemSprite.GetComponent<Image>().sprite = Resources.Load(string.Format("store/item_{0}",itemID),typeof(Sprite)) as Sprite;
                      popItemConfirm.GetComponent<Button>().onClick.AddListener(()=>{
                        functionAttAdd(itemID);
                         popItemConfirm.GetComponent<Button>().onClick.RemoveAllListeners();
                   });

            popAlert.GetComponent<Animator>().SetTrigger("popIn");

    }

    /// <summary>
    /// Same popup without the confirm button, for items that can only be viewed.
    /// </summary>
    void functionStoryAndCollect(int itemID){
        popAlert.SetActive(true);
        popBG2.SetActive(false);
        popBG.SetActive(true);
        
         Dictionary<string,string> dict = new Dictionary<string, string>(GameManager.Instance.getValueFromReward(itemID));

        popItemConfirm.SetActive(false);
        popItemName.GetComponent<Text>().text = dict["name"].ToString();
        popItemDetail.GetComponent<Text>().text = dict["desc"].ToString();
        popItemSprite.GetComponent<Image>().sprite = Resources.Load(string.Format("store/item_{0}",itemID),typeof(Sprite)) as Sprite;

        

        popAlert.GetComponent<Animator>().SetTrigger("popIn");

    }

    //使用道具 计算属性
    public void functionAttAdd(int itemId){
        Debug.Log("jajjajajajaja");
        popAlert.SetActive(true);
        // Switches the popup from the first background to the second for the result view.
        popBG.SetActive(false);
        popBG2.SetActive(true);
        Dictionary<string,string> tempDict = new Dictionary<string, string>(GameManager.Instance.getValueFromReward(itemId));

        Dictionary<string,string> attAddDict = new Dictionary<string, string>();

        // Each key in attkeyArray with a non-empty value other than "coins" is kept. A single
        // number is taken as it is, while a range "a|b" rolls an integer from a to b inclusive.
        // The +1 is needed because the integer Random.Range excludes its upper bound, so "3|5"
        // gives 3, 4 or 5.
        foreach(string s in GameManager.Instance.attkeyArray){
            if(tempDict[s] != string.Empty && !tempDict[s].Equals("coins")){
                string[] valueRange = tempDict[s].Split("|"[0]);
                if(valueRange.Length == 1){
                    attAddDict[s] = tempDict[s];
                }else{
                    int randomValue = UnityEngine.Random.Range(int.Parse(valueRange[0].ToString()),int.Parse(valueRange[1].ToString()) + 1);
                    attAddDict[s] = randomValue.ToString();
                }
            }
        }
        
        // Cells from a previous use are destroyed before the new ones are placed.
        for(int i = 0 ; i < attArray.transform.childCount;i++){
            GameObject delete = attArray.transform.GetChild(i).gameObject;
            Destroy(delete);
        }

        int cellCount = 0;
        foreach(KeyValuePair<string,string> pair in attAddDict){
            if(!pair.Key.Equals("coins")){
                GameObject obj = Instantiate(PreAtt);
                 obj.transform.SetParent(attArray.transform);

                 // Item 108 lays out cells in three columns 160 apart from x 120; other items use
                 // two columns 248 apart from x 164. Rows step 46 down from y -102, so the fifth
                 // cell of the two-column layout (cellCount 4) sits at x 164, y -194.
                 if (itemId == 108){
                    obj.transform.localPosition = new Vector3(120 + (cellCount % 3) * 160,-102 - (cellCount / 3) * 46,0);
                 }else{
                    obj.transform.localPosition = new Vector3(164 + (cellCount % 2) * 248,-102 - (cellCount / 2) * 46,0);
                 }

                 obj.transform.localScale = Vector3.one;

                 obj.GetComponent<attManager>().keyname = pair.Key;

                 // Each value must parse as an integer. It is added through addMonthAtt and to the
                 // player through changeAtt, and the cell is given the amount to show.
                 int addCount = int.Parse(pair.Value.ToString());

                 GameManager.Instance.addMonthAtt(pair.Key,int.Parse(pair.Value.ToString()));

                 GameManager.Instance._player.changeAtt(pair.Key,int.Parse(pair.Value.ToString()));

                 obj.GetComponent<attManager>().addCount = addCount;

                 cellCount ++;
            }

        }
        Debug.Log("excuse me ???????");
        // The item is removed after all gains are applied. The tab is then rebuilt so its counts
        // and graying match the new inventory.
        GameManager.Instance._player.deleteItemID(itemId);
        
        functionButton(whichSheet);



      }

    /// <summary>
    /// Clears the confirm listener so a closed popup leaves no handler behind. It then plays
    /// popOut, and Invoke hides the popup by method name 0.33 seconds later.
    /// </summary>
    public void functionQuitAlert(){
        popItemConfirm.GetComponent<Button>().onClick.RemoveAllListeners();
        popAlert.GetComponent<Animator>().SetTrigger("popOut");
        Invoke("setanctiveAlert",0.33f);

    }

    /// <summary>
    /// Besides hiding the popup, collapses popsss to scale zero.
    /// </summary>
    public void setanctiveAlert(){
        popAlert.SetActive(false);
        popsss.transform.localScale = Vector3.zero;
    }






}
