/*
 * Runs a shop screen with four tabs (items, gold, diamonds and in-app purchases), plus a fifth
 * button index that leaves for the main scene. Start loads the three price tables from CSV, then
 * opens the tab held in whichSheet. functionButton rebuilds the list under itemContent by cloning
 * preButton once per row and wiring each clone's button to a purchase handler. Item and gold
 * purchases check and deduct the player's gold or diamonds, grant the goods, show the popAlert
 * reward popup and save the profile. Diamond rows go to the native purchase call, whose result
 * comes back through buyPurchase, which credits diamonds or VIP days.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

using DG.Tweening;

public class stroeManager : MonoBehaviour {

	public  GameObject itemContent;
      public  GameObject preButton ;
      public  GameObject[] sheetText;
      public  GameObject[] sheetMaskText;
      public  GameObject[] buttons;
      public  GameObject popAlert;
      public  GameObject popbg;
      public  GameObject  VIPPanle;
      public  Text vipdaysText;
      public   GameObject  activatyVIPPanel;


      public  GameObject popItemSprite;
      public  GameObject popItemCount;
      public  GameObject popMAlert;
      public   GameObject popMbg;
      public   GameObject  noMoneyObj;
      public   GameObject noDiamondObj;

      public  GameObject  IAPScroll; 

      public  GameObject IAPButton;
      public  GameObject restoreButton;

      /// <summary>
      /// Index of the open tab. It starts at 0, so the item tab opens first, and functionButton
      /// overwrites it on every call, including the back index 4.
      /// </summary>
      private int whichSheet;
      /// <summary>
      /// Rows read from the CSV tables, one dictionary per row keyed by column name. Each row
      /// becomes one shop button when its tab is opened.
      /// </summary>
      private List<Dictionary<string,string>> daojuStore = new List<Dictionary<string,string>>();
      private List<Dictionary<string,string>> goldStore = new List<Dictionary<string,string>>();
      private List<Dictionary<string,string>> diamondStore = new List<Dictionary<string,string>>();

      /// <summary>
      /// Overlay shown while a diamond purchase is pending; removeBuyingMask hides it.
      /// </summary>
      public  GameObject BuyingIap;

    void initData(){

      loadCsv csv = new loadCsv();
      daojuStore = csv.readCSVForArray("itemShop");
      goldStore = csv.readCSVForArray("coinShop");
      diamondStore = csv.readCSVForArray("diamondShop");

      // When isDiamond() is false, any diamond row whose ID text contains a 6 or a 7 anywhere is
      // dropped, so an ID such as "16" goes along with "6". The kept rows go into a new list that
      // replaces diamondStore.
      if(!pridelio_Native.isDiamond()){
         List<Dictionary<string,string>> tempDict = new List<Dictionary<string,string>>();
         foreach(Dictionary<string,string> dict in diamondStore){
             if(!dict["ID"].Contains("6") && !dict["ID"].Contains("7")){
                tempDict.Add(dict);
             }
         }
         diamondStore = tempDict;
      }
    }

    void initUI(){
      // Both popups start hidden, then the label shows the remaining VIP days and the tab stored
      // in whichSheet is built.
      popMAlert.SetActive(false);
      popAlert.SetActive(false);
      vipdaysText.text = "VIP剩余时间：" + GameManager.Instance._player.playerForever._vipDays.ToString() + "天";
      functionButton(whichSheet);
    }


	// Use this for initialization
	void Start () {
      // Sets DOTween to recycle tweens by default and run in safe mode with verbose logging,
      // before any UI is built.
      DOTween.Init(true, true, LogBehaviour.Verbose);
       initData();
       initUI();
	}
	

    /// <summary>
    /// Switches tabs: 4 loads the main scene and returns at once, 3 shows the purchase scroll view
    /// with its buy and restore buttons, and 0, 1 and 2 rebuild the list from daojuStore, goldStore
    /// or diamondStore. The buttons and sheetMaskText arrays are indexed alongside sheetText, so
    /// they must be at least as long.
    /// </summary>
    public void  functionButton(int buttonNum){

      whichSheet = buttonNum;
      if(buttonNum == 4){
                GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform"; 
            GameEnvironment.Instance.SceneManager.LoadScreen("mainScene");
            Debug.Log("back");
            return;
      }

      for(int i = 0; i < sheetText.Length; i++){


             // The chosen tab's button moves to the first sibling slot and swaps its plain label
             // for the masked one. Every other button goes back to its own index i.
             if (i == buttonNum){
                buttons[i].transform.SetSiblingIndex(0);
                sheetText[i].SetActive(false);
                sheetMaskText[i].SetActive(true);
             }else{
                buttons[i].transform.SetSiblingIndex(i);
                sheetText[i].SetActive(true);
                sheetMaskText[i].SetActive(false);
             }

      }

      // The purchase tab returns before the old rows are destroyed, so the item list is only
      // hidden and is rebuilt when a list tab opens again.
      if(buttonNum == 3){
         IAPScroll.SetActive(true);
         IAPButton.SetActive(true);
         itemContent.SetActive(false);
        restoreButton.SetActive(true);
        return;
      }else{
         restoreButton.SetActive(false);
         IAPScroll.SetActive(false);
         IAPButton.SetActive(false);
         itemContent.SetActive(true);
      }

      // Destroy takes effect at the end of the frame, so childCount stays fixed during the loop
      // and every old row is removed.
      for(int i = 0 ; i < itemContent.transform.childCount;i++){
         GameObject delete = itemContent.transform.GetChild(i).gameObject;
         Destroy(delete);
      }


      switch(buttonNum){
        case 0:
              // Height is 160 per row plus two extra rows of room: five rows give 160 × 7 = 1120.
              // The width is left at 0.
              int tempCount = 2;
              foreach(Dictionary<string,string> dict in daojuStore){
                  creatButtonWithItem(int.Parse(dict["itemID"].ToString()));
                  tempCount++;
              }
              itemContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0,160 * tempCount);
          break;
         case 1:
                int count = 2;
                foreach(Dictionary<string,string> dict in goldStore){
                    creatButtonWithGold(dict);
                    count++;
                }
                itemContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0,160 * count);
         break;
         case 2:
               int diacount = 2;
               foreach(Dictionary<string,string> dict in diamondStore){
                    creatButtonWithDiamond(dict);
                    diacount++;
               }
               itemContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0,160 * diacount);
         break;
      }
    }

    /// <summary>
    /// Builds an item row from the reward table entry for ids. An empty coins column means the item
    /// is priced in diamonds, so the price, its colored label and the currency type come from the
    /// diamond column instead. The price column must hold an integer or int.Parse throws.
    /// </summary>
    private void creatButtonWithItem(int ids){
       Dictionary<string,string> tempDict = new Dictionary<string, string>(GameManager.Instance.getValueFromReward(ids));
       GameObject obj = Instantiate(preButton);

       obj.transform.SetParent(itemContent.transform);

       // SetParent keeps the world scale by default, so the local scale is reset to one to match
       // the list.
       obj.GetComponent<RectTransform>().localScale = Vector3.one;
       obj.GetComponent<storeItem>().ItemID = ids;
       obj.GetComponent<storeItem>().name = tempDict["name"];
       obj.GetComponent<storeItem>().detail = tempDict["desc"];

       obj.GetComponent<storeItem>().type = "itemShop";
       obj.GetComponent<storeItem>().isVip = false;
       string stype = "coins";
       int spendNum = 0;
       if(tempDict["coins"] != string.Empty){
          obj.GetComponent<storeItem>().spendStr = string.Format("<color=#ffcc00>{0}金币</color>",tempDict["coins"].ToString());
          obj.GetComponent<storeItem>().spendGold = int.Parse(tempDict["coins"].ToString());
          spendNum = int.Parse(tempDict["coins"].ToString());
       }else{
          stype = "diamond";
          obj.GetComponent<storeItem>().spendStr = string.Format("<color=#ff7dd7>{0}钻石</color>",tempDict["diamond"].ToString());
          obj.GetComponent<storeItem>().spednDiamond = int.Parse(tempDict["diamond"].ToString());
          spendNum = int.Parse(tempDict["diamond"].ToString());
       }
       // The listener captures ids, spendNum and stype as they are when the row is built, so each
       // row charges its own price in its own currency.
       obj.GetComponent<storeItem>().storeButton.GetComponent<Button>().onClick.AddListener(()=>{
             functionAlertItemShop(ids,spendNum,stype);
       });
    }


    /// <summary>
    /// Builds a row that trades diamonds for gold. spendDiamond is the price, coinCount is the gold
    /// given, and the diamond column is shown as the price text.
    /// </summary>
    private void creatButtonWithGold(Dictionary<string,string> tempDict){

       GameObject obj = Instantiate(preButton);

       obj.transform.SetParent(itemContent.transform);

       obj.GetComponent<RectTransform>().localScale = Vector3.one;
       obj.GetComponent<storeItem>().ItemID = int.Parse(tempDict["ID"].ToString());
       obj.GetComponent<storeItem>().name = tempDict["name"];
       obj.GetComponent<storeItem>().detail = tempDict["detail"];
       obj.GetComponent<storeItem>().type = "coinShop";
       obj.GetComponent<storeItem>().isVip = false;
       obj.GetComponent<storeItem>().spendStr = tempDict["diamond"];
       obj.GetComponent<storeItem>().spednDiamond = int.Parse(tempDict["spendDiamond"].ToString());
       obj.GetComponent<storeItem>().giveGold = int.Parse(tempDict["coinCount"].ToString());

       obj.GetComponent<storeItem>().storeButton.GetComponent<Button>().onClick.AddListener(()=>{
             functionAlertCoins(int.Parse(tempDict["spendDiamond"].ToString()),int.Parse(tempDict["coinCount"].ToString()));
       });

    }

    /// <summary>
    /// Builds a real-money row. The price text comes from the money column, and a click sends the
    /// row ID to the native purchase instead of checking a local balance.
    /// </summary>
    private void creatButtonWithDiamond(Dictionary<string,string> tempDict){
         GameObject obj = Instantiate(preButton);
         obj.transform.SetParent(itemContent.transform);
         obj.GetComponent<RectTransform>().localScale = Vector3.one;

         obj.GetComponent<storeItem>().ItemID = int.Parse(tempDict["ID"].ToString());

         

         // With VIP days above zero, the row is marked VIP, shows the VIPdetail column and takes
         // its amount from diamondCount. Otherwise it shows detail and takes its amount from
         // VIPdiamondCount.
         if(GameManager.Instance._player.playerForever._vipDays > 0){
            obj.GetComponent<storeItem>().isVip = true;
            obj.GetComponent<storeItem>().detail = tempDict["VIPdetail"];
            obj.GetComponent<storeItem>().giveGold = int.Parse(tempDict["diamondCount"].ToString());
         }else{
            obj.GetComponent<storeItem>().isVip = false;
            obj.GetComponent<storeItem>().detail = tempDict["detail"];
            obj.GetComponent<storeItem>().giveGold = int.Parse(tempDict["VIPdiamondCount"].ToString());
         }

         obj.GetComponent<storeItem>().name = tempDict["name"];
         obj.GetComponent<storeItem>().spendStr = tempDict["money"];
         obj.GetComponent<storeItem>().type = "diamondShop";
         obj.GetComponent<storeItem>().storeButton.GetComponent<Button>().onClick.AddListener(()=>{
            fucntionDiamondVip(int.Parse(tempDict["ID"].ToString()));
         });



    }

    //---------------------------------------各种  按钮功能

    public void  functionVipPanel(){
        VIPPanle.SetActive(true);
    }

    public void functionDeletPanel(){
        VIPPanle.SetActive(false);
    }


    /// <summary>
    /// Plays popOut and hides the panel 0.33 seconds later. Invoke finds deleteVIP by name, so
    /// renaming that method breaks the close.
    /// </summary>
    public void functionQuitVip(){
        activatyVIPPanel.GetComponent<Animator>().SetTrigger("popOut");
        Invoke("deleteVIP",0.33f);

    }

    public void deleteVIP(){
        activatyVIPPanel.SetActive(false);
    }

    /// <summary>
    /// Only logs which VIP offer was picked: 1 is the first, and any other value is the second.
    /// </summary>
    public void functionVipIap(int which){
      if(which == 1){
          Debug.Log("6快7天 ");
      }else{
        Debug.Log("18块30天");
      }
   }

   /// <summary>
   /// Shows the waiting overlay only when buyMask() is true, then always starts the native purchase
   /// for this row ID. Credit is applied later by buyPurchase.
   /// </summary>
   private void fucntionDiamondVip(int which){
      if(pridelio_Native.buyMask()){
         BuyingIap.SetActive(true);
      }

      Debug.Log("diamond VIP " + which);
      pridelio_Native.IAPBUY(which);
   }

   /// <summary>
   /// Hides the waiting overlay; the string argument is not read.
   /// </summary>
   public void removeBuyingMask(string str){
      BuyingIap.SetActive(false);
     
   }

    /// <summary>
    /// Charges for and grants one item. type "coins" checks gold, and any other value checks
    /// diamonds. If the balance is short, the no-money or no-diamond variant of popMAlert opens and
    /// nothing changes; for example, 100 gold against a price of 150 stops here. Otherwise the
    /// price is deducted, the popup shows the item with x1, the item is added and the profile is
    /// saved.
    /// </summary>
    public void functionAlertItemShop(int ids,int spendNum,string type){
        if(type == "coins"){
            if(GameManager.Instance._player.playerForever._gold < spendNum){
                popMAlert.SetActive(true);
                noMoneyObj.SetActive(true);
                noDiamondObj.SetActive(false);
                popMAlert.GetComponent<Animator>().SetTrigger("popIn");
                return;
            }

            GameManager.Instance._player.playerForever._gold -= spendNum;
        }else{
            if(GameManager.Instance._player.playerForever._diamond < spendNum){
                popMAlert.SetActive(true);
                noMoneyObj.SetActive(false);
                noDiamondObj.SetActive(true);
                popMAlert.GetComponent<Animator>().SetTrigger("popIn");
                return;
            }

            GameManager.Instance._player.playerForever._diamond -= spendNum;
        }

        popAlert.SetActive(true);
        popAlert.GetComponent<Animator>().SetTrigger("popIn");
        // The sprite is loaded from Resources as store/item_<id>, and SetNativeSize then fits the
        // image to it.
        popItemSprite.GetComponent<Image>().sprite = Resources.Load(string.Format("store/item_{0}", ids), typeof(Sprite)) as Sprite;
        popItemCount.GetComponent<Text>().text = "x1";

        popItemSprite.GetComponent<Image>().SetNativeSize();

        
        GameManager.Instance._player.addItemWithID(ids);
        GameManager.Instance._player.saveProfile(); 

    }

    /// <summary>
    /// Trades diamonds for gold, with the same short-balance alert. With spendDiamond 10 and
    /// giveGold 1000, a player holding 25 diamonds ends with 15 diamonds and 1000 more gold, and
    /// the popup shows x1000.
    /// </summary>
    public void functionAlertCoins(int spendDiamond,int giveGold){
         if(GameManager.Instance._player.playerForever._diamond < spendDiamond){
                popMAlert.SetActive(true);
                noMoneyObj.SetActive(false);
                noDiamondObj.SetActive(true);
                popMAlert.GetComponent<Animator>().SetTrigger("popIn");
                return;
            }
        popAlert.SetActive(true);
        popAlert.GetComponent<Animator>().SetTrigger("popIn");
        popItemSprite.GetComponent<Image>().sprite = Resources.Load("store/item_coin", typeof(Sprite)) as Sprite;
        popItemCount.GetComponent<Text>().text = "x" + giveGold;
        popItemSprite.GetComponent<Image>().SetNativeSize();
        GameManager.Instance._player.playerForever._gold += giveGold;
        GameManager.Instance._player.playerForever._diamond -= spendDiamond;
        GameManager.Instance._player.saveProfile(); 
    }





    /// <summary>
    /// Plays popOut, and after 0.33 seconds functioninvoekAlert hides both popups. Invoke finds
    /// that method by name.
    /// </summary>
    public void functionDeletePopAlert(){
        popAlert.GetComponent<Animator>().SetTrigger("popOut");
        Invoke("functioninvoekAlert",0.33f);
    }

    /// <summary>
    /// Closes both popups at once and collapses both backgrounds to scale zero, whichever popup was
    /// open.
    /// </summary>
    void functioninvoekAlert(){
        popbg.GetComponent<RectTransform>().localScale = Vector3.zero;
        popMbg.GetComponent<RectTransform>().localScale = Vector3.zero;
        popAlert.SetActive(false);
        popMAlert.SetActive(false);
    }

    public void functionDeletPopMAlert(){
        popMAlert.GetComponent<Animator>().SetTrigger("popOut");
        Invoke("functioninvoekAlert",0.33f);
    }


    /// <summary>
    /// Opens another tab and closes any popup without animation, for example leaving the no-diamond
    /// alert for the diamond tab.
    /// </summary>
    public void functonToWichButton(int buttonid){
         functionButton(buttonid);
         functioninvoekAlert();
    }




    /// <summary>
    /// Credits a finished purchase by its ID string. IDs 1 to 7 add diamonds (for example, "3" adds
    /// 130), 8 adds 7 VIP days and 9 adds 30. Each matched branch saves the profile; any other ID
    /// changes nothing, and only the log line runs.
    /// </summary>
    public void buyPurchase(string purchID) {
      if (purchID.Equals("1")) {
         GameManager.Instance._player.playerForever._diamond += 10;
         GameManager.Instance._player.saveProfile(); 
      } else if (purchID.Equals("2")) {
         GameManager.Instance._player.playerForever._diamond += 60;
         GameManager.Instance._player.saveProfile(); 
      } else if (purchID.Equals("3")) {
         GameManager.Instance._player.playerForever._diamond += 130;
         GameManager.Instance._player.saveProfile(); 
      } else if (purchID.Equals("4")) {
         GameManager.Instance._player.playerForever._diamond += 200;
         GameManager.Instance._player.saveProfile(); 
      } else if (purchID.Equals("5")) {
         GameManager.Instance._player.playerForever._diamond += 350;
         GameManager.Instance._player.saveProfile(); 
      } else if (purchID.Equals("6")) {
         GameManager.Instance._player.playerForever._diamond += 2400;
         GameManager.Instance._player.saveProfile(); 
      } else if (purchID.Equals("7")) {
         GameManager.Instance._player.playerForever._diamond += 10000;
         GameManager.Instance._player.saveProfile(); 
      } else if (purchID.Equals("8")) {// VIP
          GameManager.Instance._player.playerForever._vipDays += 7;
          GameManager.Instance._player.saveProfile(); 

      } else if (purchID.Equals("9")) {// VIP
        GameManager.Instance._player.playerForever._vipDays += 30;
        GameManager.Instance._player.saveProfile(); 
      }
      
      Debug.Log("购买回调");
   }



}
