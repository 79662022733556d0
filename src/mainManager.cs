/*
 * Drives the main hub scene: it builds the protagonist model from saved player state, decides
 * which story event to play when the scene opens, and routes menu buttons to panels, scenes and
 * native calls. Event objects are created from PrefabEvent and report back through onEventFin,
 * which picks the next step, so one event's completion starts the next. Monthly celebration events
 * wait in two parallel lists and are played one at a time from index 0. Keys added to the player's
 * month list and then saved mark what has already happened this month, so reloading the scene does
 * not repeat it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System;
/// <summary>
/// Awake must run before Start: Start's checkCelebration and the later event handlers use the
/// playerModel that Awake creates.
/// </summary>
public class mainManager : MonoBehaviour {

	public GameObject PrefabEvent;
	public GameObject evolutionPlane;
	public GameObject SevenDayManager;//升级后弹出每日登录
	public GameObject [] leftMenuArray;//小爱主菜单数组 
	public GameObject [] rightMenuArray;//小爱主菜单数组 
	public GameObject mainOBJ;//主菜单页面
	public GameObject mainButton;//主菜单按钮；
	private int sayEventID;//对话事件
	public GameObject shenshe;//神社界面
	public GameObject celebrationPanel;//庆祝的界面
	public GameObject celebrationBG;//庆祝的背景图片修改
	public GameObject talkButton;//对话按钮
	public GameObject talkPanel;//对话背景
	public GameObject giftPanel;//礼包界面
	public GameObject giftBg;//礼包界面动画对象
 	public GameObject videoButton;//视频按钮
 	public GameObject dailyButton;//每日按钮
  	public GameObject sickPanel;//生病
  	public GameObject sickPanelText;//治疗费用
  	/// <summary>
  	/// Set from the tired value each time event 21 finishes; fcuntionZhiliao compares the player's
  	/// gold against it.
  	/// </summary>
  	private int sickNeedMoney;//治疗需要的费用
	/// <summary>
	/// Each coroutine waits i times this value before button i, so the waits add up: with 0.01 the
	/// buttons fire at 0, 0.01, 0.03 and 0.06 seconds.
	/// </summary>
	public float buttonInTimeDelay = 0.01f;//菜单弹出效果间隔时间
 	public GameObject goStorePanel;//没有足够的钱去商店界面
 	public GameObject protagonist;//小爱主角容器
  	private GameObject playerModel;
  	public GameObject yigui;//衣柜图片
  	public GameObject dianzi;//点击
  	public GameObject SetPanel;//设置界面
  	public GameObject SetBg;//设置背景界面
  	public GameObject SetUP;//设置界面
  	public GameObject wechatshare;//微信分享
  	public GameObject setBooking;//设置关注界面
  	public GameObject bookingANI;//设置关注动画
  	public GameObject bookingUnlck;//未解锁
  	public GameObject bookingLock;//已解锁
  	public GameObject musicOn;//音乐开
  	public GameObject musicOff;//音乐关
  	public UnityEngine.Audio.AudioMixer musicMaster;//全局
  	private string sayEventMotion=string.Empty;//说话事件动作
    /// <summary>
    /// Starts true, so the first press of the main button runs the close branch.
    /// </summary>
    private bool isMainButtonOpen = true;//初始化，主菜单按钮关闭
   
    /// <summary>
    /// Parallel to mainEventArray: entry i names the kind of event i ("birthday", "newyear",
    /// "mooncake", "position"). It chooses the "main/jid_" background sprite, and "position"
    /// entries skip the celebration panel.
    /// </summary>
    private List<string> mainEventArrayType = new List<string>();
    /// <summary>
    /// Queue of celebration event IDs for this month; index 0 is the event playing or about to
    /// play, and both lists must be changed together.
    /// </summary>
    private List<int> mainEventArray = new List<int>(); 
    /// <summary>
    /// Runs once from Start. It first fills the celebration queue, and each key is added only if
    /// absent so a reload does not queue it twice. It then starts at most one event from an if/else
    /// chain. Only when the chain reaches its last branches does it open the daily popup or start
    /// the queue head; otherwise onEventFin starts the queue after the chosen event ends.
    /// </summary>
    void checkCelebration()
    {
    	// From year 7 the game ends; the scene switches before anything is queued or saved.
    	if(GameManager.Instance._player.playerNormal._year >=7)
    	{
        GameEnvironment.Instance.SceneManager.LoadScreen("endScene");
        return;
    	}
    	// Birthday is queued once, in the month whose number equals the saved birthday month.
    	if(!GameManager.Instance._player.playerNormal._monthKes.Contains("birthday")&&GameManager.Instance._player.playerForever._birthDayMonth==GameManager.Instance._player.playerNormal._month)
    	{
     	 int eventID = GameManager.Instance.checkEventwithDYM(0,"birthday");
      	  mainEventArray.Add(eventID);
     	  mainEventArrayType.Add("birthday");
     	  GameManager.Instance._player.playerNormal._monthKes.Add("birthday");
    	   GameManager.Instance._player.saveProfile();
    	}
    	// Going by the -1 checks below, -1 from checkEventwithDYM means no event for that key now.
    	int newYears =GameManager.Instance.checkEventwithDYM(0,"newyear");
    	if(!GameManager.Instance._player.playerNormal._monthKes.Contains("newyear")&&newYears!=-1)
    	{
    		mainEventArray.Add(newYears);
     	  mainEventArrayType.Add("newyear");
     	  GameManager.Instance._player.playerNormal._monthKes.Add("newyear");
    	   GameManager.Instance._player.saveProfile();
    	}
    	int mooncake =GameManager.Instance.checkEventwithDYM(0,"mooncake");
    	
    	if(!GameManager.Instance._player.playerNormal._monthKes.Contains("mooncake")&&mooncake!=-1)
    	{
    		mainEventArray.Add(mooncake);
     	  	mainEventArrayType.Add("mooncake");
     		GameManager.Instance._player.playerNormal._monthKes.Add("mooncake");
    	    GameManager.Instance._player.saveProfile();
    	}
    	// Month 6 adds a position event read from positionList. personId 2 uses the row's
    	// "eventID" column and personId 1 uses "boyEventID". The "position" key is added before
    	// the scan.
    	if(!GameManager.Instance._player.playerNormal._monthKes.Contains("position")&&GameManager.Instance._player.playerNormal._month==6)
    	{
    		GameManager.Instance._player.playerNormal._monthKes.Add("position");
    			foreach(Dictionary<string,string>tmpdict in GameManager.Instance.positionList)
      			{
      				if(tmpdict["positionID"].Equals(GameManager.Instance._player.playerNormal._position))
      				{
      					if(GameManager.Instance._player.playerNormal._personId==2)
      					{
      						int eventID =int.Parse(tmpdict["eventID"]);
      						mainEventArray.Add(eventID);
     	 					mainEventArrayType.Add("position");
     	 					GameManager.Instance._player.saveProfile();
      					}else if(GameManager.Instance._player.playerNormal._personId==1){
      						int eventID =int.Parse(tmpdict["boyEventID"]);
      						mainEventArray.Add(eventID);
     	 					mainEventArrayType.Add("position");
     	 					GameManager.Instance._player.saveProfile();
      					}
      				}
      			}
    	}
     	    
      //检查回车人引导事件
      //检查进阶事件
      //检查30天剧情
      //检查是否生病
        if (!GameManager.Instance._player.playerNormal._eventArray.Contains("2"))
        {//触发回车人引导事件
            // Highest priority: if event 2 is not yet in the finished list, it plays first, before
            // any later one-off event.
            GameObject tmpEvent = Instantiate(PrefabEvent);
                        tmpEvent.GetComponent<EventLayer>()._eventID = 2;
                        tmpEvent.GetComponent<EventLayer>().customEndComplete += onEventFin;
        } 
        else if (!GameManager.Instance._player.playerNormal._eventArray.Contains("4") && GameManager.Instance._player.playerNormal._year == 1 && GameManager.Instance._player.playerNormal._month == 4)
        {   //触发进阶事件
             GameObject tmpEvent = Instantiate(PrefabEvent);
                        tmpEvent.GetComponent<EventLayer>()._eventID = 4;
                        tmpEvent.GetComponent<EventLayer>().customEndComplete += onEventFin;
        }
        else if (!GameManager.Instance._player.playerNormal._eventArray.Contains("10") && GameManager.Instance._player.playerNormal._year == 4 && GameManager.Instance._player.playerNormal._month == 1)
        {//触发30天剧情事件
           GameObject tmpEvent = Instantiate(PrefabEvent);
                        tmpEvent.GetComponent<EventLayer>()._eventID = 10;
                        tmpEvent.GetComponent<EventLayer>().customEndComplete += onEventFin; 
        }
        else if (!GameManager.Instance._player.playerNormal._eventArray.Contains("49") && ( GameManager.Instance._player.playerForever._gold>= 50000||GameManager.Instance._player.playerForever._diamond>=1000 ))
        {   //触发财富事件
          GameObject tmpEvent = Instantiate(PrefabEvent);
                        tmpEvent.GetComponent<EventLayer>()._eventID = 49;
                        tmpEvent.GetComponent<EventLayer>().customEndComplete += onEventFin;

        }
         else if (GameManager.Instance._player.playerNormal._tired >= GameManager.Instance._player.playerNormal._energy)
        {//触发生病事件
          GameObject tmpEvent = Instantiate(PrefabEvent);
                        tmpEvent.GetComponent<EventLayer>()._eventID = 21;
                        tmpEvent.GetComponent<EventLayer>().customEndComplete += onEventFin;

        }
        else if (mainEventArray.Count == 0)
        {
                // Daily login popup shows only when nothing is queued and the native side says the
                // daily feature is enabled.
                if(pridelio_Native.IIsdaily())
				{
					SevenDayManager.SetActive(true);
				}

        }else {
			// Panel background is "main/jid_" plus the type, for example "main/jid_newyear". After
			// 2 seconds the first queued event starts; a position event starts at once, with no
			// panel.
			if(!mainEventArrayType[0].Equals("position"))
			{
					//调整新界面
			celebrationBG.GetComponent<Image>().sprite = Resources.Load("main/jid_" + mainEventArrayType[0], typeof(Sprite)) as Sprite;
			celebrationPanel.SetActive(true);
           Invoke("celebrationEvent", 2f);
			}else{
				celebrationEvent();
			}
        }
    	  
      foreach(string t in mainEventArrayType)
	      {
		      Debug.Log("啥好事"+t);
	      }
    }
    /// <summary>
    /// Used by onEventFin after events 2, 4, 21 and 49. Unlike the end of checkCelebration, it
    /// waits the 2 seconds even for a position event, and does nothing on an empty queue.
    /// </summary>
    void startCelebration()//其他事件结束后，播放本月排队的庆祝事件
    {
    	if(mainEventArray.Count==0)
    	{
    		return;
    	}
    	if(!mainEventArrayType[0].Equals("position"))
    	{
    		celebrationBG.GetComponent<Image>().sprite = Resources.Load("main/jid_" + mainEventArrayType[0], typeof(Sprite)) as Sprite;
    		celebrationPanel.SetActive(true);
    	}
    	Invoke("celebrationEvent", 2f);
    }
    /// <summary>
    /// Always plays mainEventArray[0] and does not remove it. The entry is removed in onEventFin
    /// when an event with that ID finishes, so the queue head must still be in place when this runs
    /// by name through Invoke.
    /// </summary>
    void celebrationEvent()
    {
        GameObject tmpEvent = Instantiate(PrefabEvent);
        Debug.Log("eventIDeventIDeventIDeventIDeventIDeventIDeventID" + mainEventArray[0]);
        tmpEvent.GetComponent<EventLayer>()._eventID = mainEventArray[0];
        tmpEvent.GetComponent<EventLayer>().customEndComplete += onEventFin;
    }
  	void Awake()
  	{
  		// The evolution panel is shown again only by onEventFin once the year 1 month 4 events are
  		// over.
  		evolutionPlane.SetActive(false);//进阶界面检测开始时未关闭
  		talkPanel.SetActive(false);
  		// The talk button is hidden once "talk" is in this month's keys, and throughout months 1
  		// to 3 of year 1.
  		if(GameManager.Instance._player.playerNormal._monthKes.Contains("talk"))
  		{
  			talkButton.SetActive(false);
  		}else if(GameManager.Instance._player.playerNormal._month<=3&&GameManager.Instance._player.playerNormal._year==1)
  		{
  			talkButton.SetActive(false);
  		}else {
  			talkButton.SetActive(true);
  		}
  		//检查小爱状反正
  		string personprefabName = "models/playerModel_" + GameManager.Instance._player.playerNormal._personId + 
      			"_" + GameManager.Instance._player.playerNormal._ageLevel +"_"+GameManager.Instance._player.playerNormal._cloutID;
      			// Before year 1 month 5, if event 4 has not finished, the generic
      			// "models/playerModel_0" prefab is used instead of the built path. An example of a
      			// built path is "models/playerModel_2_1_201".
      			if(GameManager.Instance._player.playerNormal._year == 1 && GameManager.Instance._player.playerNormal._month < 5)
        		{
        			if(!GameManager.Instance._player.playerNormal._eventArray.Contains("4"))
        			{
        				personprefabName="models/playerModel_0";
        			}
        			
         	
        		}
       			Debug.Log(personprefabName);
       			// Resources.Load returns null if no prefab exists at that path. The model is then
       			// placed under the protagonist container.
       			playerModel = Instantiate(Resources.Load(personprefabName) as GameObject);//根据主角状态实例化对应的数组里的模型
       			playerModel.GetComponent<Transform>().SetParent(protagonist.transform);
       			 // personId 0 gets its own scale and offset. Other characters are sized by age
       			 // level, 320 for level 1 and 300 for others, and level 1 also sits higher.
       			 if(GameManager.Instance._player.playerNormal._personId == 0)
		       {
		           playerModel.GetComponent<RectTransform>().localScale=new Vector3(140,140,140);
                   playerModel.GetComponent<RectTransform>().localPosition =new Vector3(0, 60, 2000);

		       }else if (GameManager.Instance._player.playerNormal._ageLevel == 1) //幼体
		        {
		            playerModel.GetComponent<RectTransform>().localScale = new Vector3(320, 320, 320);
		            playerModel.GetComponent<RectTransform>().localPosition = new Vector3(0, 280, 2000);
		        }
		        else
		        {
		            playerModel.GetComponent<RectTransform>().localScale = new Vector3(300, 300, 300);
		            playerModel.GetComponent<RectTransform>().localPosition = new Vector3(0, 160, 2000);
		        }
       			playerModel.GetComponent<live2dPlayer>().isTouchPLay = true;//可互动

       			// In year 1 months 1 to 3 the wardrobe button shows its baby sprite and cannot be
       			// clicked, and the dianzi object is shown.
       			if(GameManager.Instance._player.playerNormal._year == 1 && GameManager.Instance._player.playerNormal._month < 4)
        		{

                    yigui.GetComponent<Image>().sprite = Resources.Load("main/btn_main_wardrobeBaby", typeof(Sprite)) as Sprite;
                    yigui.GetComponent<Button>().enabled = false;
                    dianzi.SetActive(true);
        		}
  	}
  	void Start()
  	{
  		checkCelebration();//检查本月是否符合条件生成事件
  		
        // Ads are skipped once the "AD" purchase key is owned. A full-screen ad shows only when
        // the shared counter equals 2, and the counter is then reset to 0.
        if (!GameManager.Instance._player.playerForever._IAPkeys.Contains("AD"))
        {
            pridelio_Native.ShowAD();

            if (GameManager.Instance.showScreenAdNum == 2)
            {
                pridelio_Native.ShowFullScreenAD();
                GameManager.Instance.showScreenAdNum = 0;
            }
        }

        if (pridelio_Native.IIsVideo())
        {
            // The video reward button appears at most once a month: functionVideo adds "video" to
            // this month's keys and hides the button.
            if(!GameManager.Instance._player.playerNormal._monthKes.Contains("video"))
            {
            	videoButton.SetActive(true);
            }
           
        }
        if(!pridelio_Native.IIsdaily())
        {
        	dailyButton.SetActive(false);
        }
  	}
   /// <summary>
   /// Toggles the menu. Opening fires the open triggers and starts both slide-in coroutines.
   /// Closing does the reverse, and after 0.5 seconds mainButtonState sets the fan animator back to
   /// its normal state.
   /// </summary>
   public void mainButtonFunction()//主菜单动画
    {
        if (!isMainButtonOpen)
        {
            mainButton.GetComponent<Animator>().SetTrigger("mainFanOpen");
            mainOBJ.GetComponent<Animator>().SetTrigger("mainOpen");
            StartCoroutine(mainMenuLeftIN());
            StartCoroutine(mainMenuRightIN());
            isMainButtonOpen = true;

        }
        else
        {
            mainButton.GetComponent<Animator>().SetTrigger("mainfanClosed");
            mainOBJ.GetComponent<Animator>().SetTrigger("mainClosed");
            StartCoroutine(mainMenuLeftOut());
            StartCoroutine(mainMenuRightOut());
            isMainButtonOpen = false;
            Invoke("mainButtonState", 0.5f);
        }
    }
    void mainButtonState()
    {
        mainButton.GetComponent<Animator>().SetTrigger("mainFanNormal");
    }
    /// <summary>
    /// Coroutine that fires "mainBtnBorn" on each left menu button in array order, with waits that
    /// grow by buttonInTimeDelay each step. The other three coroutines follow the same pattern for
    /// the other side or the "mainBtnDead" trigger.
    /// </summary>
    public IEnumerator mainMenuLeftIN()
    {
        for (int i = 0; i < leftMenuArray.Length; i++)
        {


            yield return new WaitForSeconds(i * buttonInTimeDelay);
            leftMenuArray[i].GetComponent<Animator>().SetTrigger("mainBtnBorn");


        }
    }
    public IEnumerator mainMenuRightIN()
    {
        for (int i = 0; i < rightMenuArray.Length; i++)
        {


            yield return new WaitForSeconds(i * buttonInTimeDelay);
            rightMenuArray[i].GetComponent<Animator>().SetTrigger("mainBtnBorn");

        }
    }
    public IEnumerator mainMenuLeftOut()
    {
        for (int i = 0; i < leftMenuArray.Length; i++)
        {


            yield return new WaitForSeconds(i * buttonInTimeDelay);
            leftMenuArray[i].GetComponent<Animator>().SetTrigger("mainBtnDead");

        }
    }
    public IEnumerator mainMenuRightOut()
    {
        for (int i = 0; i < rightMenuArray.Length; i++)
        {


            yield return new WaitForSeconds(i * buttonInTimeDelay);
            rightMenuArray[i].GetComponent<Animator>().SetTrigger("mainBtnDead");

        }
    }
    /// <summary>
    /// Subscribed to the evolution panel's end event. It picks the follow-up event from the old
    /// personId and the saved counters: personId 1 gets 6 the first time and 9 later, others get 5
    /// and then 8. It then saves the child form, which rebuilds the model as
    /// "models/playerModel_2_1_201".
    /// </summary>
    public void functionEvolution(object sender,System.EventArgs e)//进阶
    {
    	evolutionPlane.SetActive(false);
    	musicManager.Instance.playMusic();//进阶成人恢复音乐
    	int eventId =5;
    	if(GameManager.Instance._player.playerNormal._personId==1)
    	{
    		if(GameManager.Instance._player.playerForever._boysTimes==0)
    		{
    			eventId=6;
    		}else{
    		
    			eventId=9;
    		}
    		// This counter is stored in the forever profile, not the per-game one, so a second
    		// evolution in any later game takes the 9 or 8 branch.
    		GameManager.Instance._player.playerForever._boysTimes++;
    	}else{
    		if(GameManager.Instance._player.playerForever._girlsTimes==0)
    		{
    			eventId=5;
    		}else{
    			eventId=8;
    			
    		}
    		GameManager.Instance._player.playerForever._girlsTimes++;
    	}
    	// These values are saved before the model is rebuilt, so the prefab path and the scale
    	// branch below read the new state. Age level 1 selects scale 320.
    	GameManager.Instance._player.playerNormal._ageLevel =1;
    	GameManager.Instance._player.playerNormal._personId=2;
    	GameManager.Instance._player.playerNormal._cloutID=201;
    	GameManager.Instance._player.saveProfile();
    	
    	Destroy(playerModel);
    	string personprefabName = "models/playerModel_" + GameManager.Instance._player.playerNormal._personId + 
      			"_" + GameManager.Instance._player.playerNormal._ageLevel +"_"+GameManager.Instance._player.playerNormal._cloutID;
      			playerModel = Instantiate(Resources.Load(personprefabName) as GameObject);//根据主角状态实例化对应的数组里的模型
      			playerModel.GetComponent<Transform>().SetParent(protagonist.transform);
      				 if(GameManager.Instance._player.playerNormal._personId == 0)
		       {
		           playerModel.GetComponent<RectTransform>().localScale=new Vector3(140,140,140);
                   playerModel.GetComponent<RectTransform>().localPosition =new Vector3(0, 60, 2000);

		       }else if (GameManager.Instance._player.playerNormal._ageLevel == 1) //幼体
		        {
		            playerModel.GetComponent<RectTransform>().localScale = new Vector3(320, 320, 320);
		            playerModel.GetComponent<RectTransform>().localPosition = new Vector3(0, 280, 2000);
		        }
		        else
		        {
		            playerModel.GetComponent<RectTransform>().localScale = new Vector3(300, 300, 300);
		            playerModel.GetComponent<RectTransform>().localPosition = new Vector3(0, 160, 2000);
		        }
       			playerModel.GetComponent<live2dPlayer>().isTouchPLay = true;//可互动
       			//进阶变为成人发生事件
       			GameObject tmpEvent = Instantiate(PrefabEvent);
        
        // When this event finishes, onEventFin only logs for IDs 5, 6, 8 and 9.
        tmpEvent.GetComponent<EventLayer>()._eventID = eventId;
        tmpEvent.GetComponent<EventLayer>().customEndComplete += onEventFin;
    }
    public void functionDengLU()//登陆
    {   //弹出登陆界面
        SevenDayManager.SetActive(true);
        // ischeck is set to false before openSeven is called, so the popup opens with that flag
        // cleared when the player opens it from the button.
        SevenDayManager.GetComponent<SevenDayConnect>().ischeck = false;            SevenDayManager.GetComponent<SevenDayConnect>().openSeven();
    }
      public void functionCangku()//仓库
    {
        // Each scene change sets the transition prefab first, so LoadScreen uses that transition.
        GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
        GameEnvironment.Instance.SceneManager.LoadScreen("wareHouse");
        Debug.Log("仓库");
        
    }
    public void functionShengshe()//神社
    {
    	shenshe.SetActive(true);
         Debug.Log("神社");
    }
    public void functionShensheDelete()//退出神社
    {
    	shenshe.SetActive(false);
    }
     /// <summary>
     /// The "video" key is added and saved as soon as the native video is requested. The tiredness
     /// reward is applied separately, through giveRest.
     /// </summary>
     public void functionVideo()//福利视频 回复体力
    {
    
    	Debug.Log("视频");
    	pridelio_Native.showVideo();
    	GameManager.Instance._player.playerNormal._monthKes.Add("video");
    	videoButton.SetActive(false);
    	GameManager.Instance._player.saveProfile();
    
    
    }
    public void functionBack()//退出
    {
    	SetPanelOpen();
     }
    public void functionState()//状态界面
    {
    	Debug.Log("状态");
        GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
        GameEnvironment.Instance.SceneManager.LoadScreen("propertyScene");
    }
    public void functionChoosePassDay()//授业界面
    {
        GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
        GameEnvironment.Instance.SceneManager.LoadScreen("choosePassDay");
    }
     public void functionzhuangban()//装扮界面
    {
    	 Debug.Log("装扮");
        GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
        GameEnvironment.Instance.SceneManager.LoadScreen("clothesScene");
    }
     public void functionStore()//商店界面
    {
    	 Debug.Log("商店");
        GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
        GameEnvironment.Instance.SceneManager.LoadScreen("storeScene");
    }
     public void functionLibao()//礼包界面
    {
    	 Debug.Log("礼包");
         
          giftPanel.SetActive(true);
    	  giftPanel.GetComponent<Animator>().SetTrigger("popIn");
    }
    /// <summary>
    /// Plays "popOut", then turns the panel off after 0.33 seconds so the trigger can play before
    /// the Animator is disabled. The other close handlers use the same delay.
    /// </summary>
    public void fucntionQuitLibao()//退出礼包
    {
        giftPanel.GetComponent<Animator>().SetTrigger("popOut");
        Invoke("deletLibao",0.33f);
    }
    void deletLibao()
    {
    	// giftBg is set to zero scale before the panel is hidden.
    	giftBg.transform.localScale=Vector3.zero;
        giftPanel.SetActive(false);
    }
     /// <summary>
     /// Hides the talk button and closes the main menu if it is open. onEventFin opens the menu
     /// again when the chosen talk event finishes.
     /// </summary>
     public void functionSay()//回车人说话界面
    {
        talkButton.SetActive(false);
    	//点击对话按钮
    	if (isMainButtonOpen)
        {
            mainButton.GetComponent<Animator>().SetTrigger("mainfanClosed");
            mainOBJ.GetComponent<Animator>().SetTrigger("mainClosed");
            StartCoroutine(mainMenuLeftOut());
            StartCoroutine(mainMenuRightOut());
            isMainButtonOpen = false;
            Invoke("mainButtonState", 0.5f);
        }
    	talkPanel.SetActive(true);
    	Debug.Log("对话");
    }
    public void functionStoreCancel()//退出没钱去商店界面
    {
        goStorePanel.GetComponent<Animator>().SetTrigger("popOut");
        Invoke("deletGostore",0.33f);
    }
    void deletGostore()
    {
        goStorePanel.SetActive(false);
    }
    /// <summary>
    /// funcitonSetUp runs before "popIn", so the share, booking and music toggles are set before
    /// the panel appears.
    /// </summary>
    public void SetPanelOpen()//打开设置界面
  	{
  		SetPanel.SetActive(true);
  		funcitonSetUp();
  		SetPanel.GetComponent<Animator>().SetTrigger("popIn");
  	}
  	public void SetPanelQuit()//退出设置界面
  	{
  		 SetPanel.GetComponent<Animator>().SetTrigger("popOut");
        Invoke("deletSetPanel",0.33f);
  	}
  	void deletSetPanel()//退出设置界面
  	{
  		// SetBg is set back to unit scale before the settings panel is hidden.
  		SetBg.transform.localScale=Vector3.one;
        SetPanel.SetActive(false);
  	}
  	public void funcitonSetUp()//初始化设置界面
  	{
  		SetUP.SetActive(true);
  		setBooking.SetActive(false);
  		if(!pridelio_Native.IIsShare())
  		{
  			wechatshare.SetActive(false);
  		}
  		// The booking animation is hidden when the native side reports the subscription entry as
  		// not available.
  		if(!pridelio_Native.isShowDingyue())
  		{
  			bookingANI.SetActive(false);
  		}
  		if(GameManager.Instance._player.playerForever._music)
  		{
  			musicOn.SetActive(true);
  			musicOff.SetActive(false);
  		}else{
  			musicOn.SetActive(false);
  			musicOff.SetActive(true);
  		}
  	
  	}
  	public void functionBooking()//关注界面
  	{
  		SetUP.SetActive(false);
  		setBooking.SetActive(true);
  		//根据是否有关注控制显示
  		if(!pridelio_Native.isShowDingyue())
  		{
  			 bookingLock.SetActive(true);
  			bookingUnlck.SetActive(false);
  		}else if(GameManager.Instance._player.playerForever._IAPkeys.Contains("attention"))
  		{
  			 bookingLock.SetActive(true);
  			bookingUnlck.SetActive(false);
  		}else {
  			 bookingLock.SetActive(false);
  			bookingUnlck.SetActive(true);
  		}
  	}
  	public void funcitonWechatShare()//微信分享
  	{
  		pridelio_Native.ShareText();
  	}
  	public void fuctionBackMain()//退出主界面
  	{
  		GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
        GameEnvironment.Instance.SceneManager.LoadScreen("startScene");
        
  	}
  	/// <summary>
  	/// Toggles the exposed "VolumeMaster" mixer parameter between -100 dB and 0 dB and swaps the
  	/// icons. The flag is in the forever profile, so saveWorldProfile is used, not saveProfile.
  	/// </summary>
  	public void VolumeMasters()//声音
  	{
  		if(GameManager.Instance._player.playerForever._music)
  		{
  			musicMaster.SetFloat("VolumeMaster",-100f);//关闭
  			GameManager.Instance._player.playerForever._music=false;
  			musicOn.SetActive(false);
  			musicOff.SetActive(true);
  		}else{
  			musicMaster.SetFloat("VolumeMaster",0f);
  			GameManager.Instance._player.playerForever._music=true;
  			musicOn.SetActive(true);
  			musicOff.SetActive(false);
  		}
  		GameManager.Instance._player.saveWorldProfile();
  	}
  	public void functionEgg()//兑换钻石
  	{
  		pridelio_Native.ShowExchange();
  	}
  	/// <summary>
  	/// If gold is below the cost, the sick panel closes and the store prompt opens. Otherwise the
  	/// cost is paid, tired is reset to 0, special event 22 plays and the profile is saved.
  	/// </summary>
  	public void fcuntionZhiliao()//治疗
  	{
  		if(GameManager.Instance._player.playerForever._gold<sickNeedMoney)
  		{
  			//跳转商店界面 关闭弹窗
  			fucntonFangqi();
  			goStorePanel.SetActive(true);
        	goStorePanel.GetComponent<Animator>().SetTrigger("popIn");
  		}else{
  			//治疗 关闭弹窗
  			fucntonFangqi();
  			GameManager.Instance._player.playerForever._gold =GameManager.Instance._player.playerForever._gold-sickNeedMoney;
  			GameManager.Instance._player.playerNormal._tired = 0;
  			GameObject tmpEvent = Instantiate(PrefabEvent);//治英雄疾病特殊事件
            tmpEvent.GetComponent<EventLayer>()._eventID = 22;
        	GameManager.Instance._player.saveProfile();
  		}
  	}
  	public void fucntonFangqi()//放弃
  	{
  		
  		sickPanel.GetComponent<Animator>().SetTrigger("sickOut");
  		Invoke("deletSick",0.33f);
  	}
  	void deletSick()
  	{
  		sickPanel.SetActive(false);
  	}
  	/// <summary>
  	/// Reads the "talk" CSV and keeps each row whose year equals the current year and whose type
  	/// equals sayIndex. The current month must be in the row's "|"-separated month list, for
  	/// example month 4 in "3|4|5". Every preEvent ID must be in the finished list, and an empty
  	/// preEvent passes.
  	/// </summary>
  	public void choosButtonSay(int sayIndex)//按钮对话
  	{
  		//检查可对话的对话event id 列表 检查需要时间就弹出
  		loadCsv loader = new loadCsv();
        List<Dictionary<string, string>> checkDict =new List<Dictionary<string, string>>(loader.readCSVForArray("talk"));
        List<Dictionary<string, string>> checkDictTrue =new List<Dictionary<string, string>>();
       	foreach (Dictionary<string, string> check in checkDict.ToArray()) {
      			if(int.Parse(check["year"].ToString())== GameManager.Instance._player.playerNormal._year)//检查年份
      			{
      				if(int.Parse(check["type"].ToString())==sayIndex)//检查种类
      				{
      					
      					List<string> months = 
                            new List<string>(check["month"].Split('|'));
      					if(months.Contains(GameManager.Instance._player.playerNormal._month.ToString()))//检查月份
      					{
      						if(check["preEvent"]!=string.Empty)
      						{
      							//是否包含前置事件
      							List<string> presay = new List<string>(check["preEvent"].Split('|'));
      							bool isfin =true;
	      						foreach (string presayid in presay)
	      						{
	      							if(!GameManager.Instance._player.playerNormal._eventArray.Contains(presayid))
	      							{
	      								//不满足条件
	      								isfin =false;
	      								break;
	      							}
	      						}
	      						//满足条件添加事件ID
	      						if(isfin)
	      						{
	      							checkDictTrue.Add(check);
	      						}
      						}else{
      							checkDictTrue.Add(check);
      						}
      					
      					}
      				}
      			}
      		}
        talkPanel.SetActive(false);//关闭对话界面
        talkButton.SetActive(false);
       	// "talk" is recorded and saved, and an event object is created, even when no row matches.
       	GameManager.Instance._player.playerNormal._monthKes.Add("talk");
       	GameObject tmpEvent = Instantiate(PrefabEvent);
       	GameManager.Instance._player.saveProfile();
      	if(checkDictTrue.Count!=0)
      	{
      		// Random.Range with ints excludes the upper bound, so any valid index from 0 to
      		// Count-1 can be picked. The row's endEmote is kept for the model to play when the
      		// event ends.
      		Dictionary<string, string> tmpdict = new Dictionary<string, string>(checkDictTrue[UnityEngine.Random.Range(0,checkDictTrue.Count)]);
      		sayEventID =int.Parse( tmpdict["eventID"].ToString());
      		sayEventMotion = tmpdict["endEmote"].ToString();
      			
      		tmpEvent.GetComponent<EventLayer>()._eventID = sayEventID;
            tmpEvent.GetComponent<EventLayer>().customEndComplete += onEventFin;
      	}else{
      				Debug.Log("无可检测播放对话");
      	}

  	}
  	/// <summary>
  	/// Called by every event layer that subscribed. The ID picks the next step: 0 and 1 return, 4
  	/// goes to the queue or evolution, 10, 2 and 49 start the queue, and 21 opens the sick panel.
  	/// The queue head moves the queue forward, and a pending talk event restores the menu. Branch
  	/// order matters: the queue-head test runs before the sayEventID test.
  	/// </summary>
  	public void onEventFin(object sender,EventFin e)//事件完成
  	{
  	  // Because 0 returns here, the reset of sayEventID to 0 after a talk cannot match a later
  	  // event.
  	  if (e.EventId == 0|| e.EventId==1)//初始化删除本月满足条件事件
        {

            return;
        }
        // With celebrations queued, event 4 plays them first. The last one ends in year 1 month 4
        // and opens the evolution panel from the queue branch.
        if (e.EventId == 4 && mainEventArray.Count > 0)//先放本月的庆祝事件，最后一个结束时进阶
        {
        	startCelebration();
        }
        else if (e.EventId == 4)//进阶后检测
        {
        	evolutionPlane.SetActive(true);
        	musicManager.Instance.stopMusic();//进阶暂停音乐
        	// evolutionAnimationEnd calls functionEvolution, which sets the new form and plays the
        	// first form event.
        	evolutionPlane.GetComponent<evolution>().evolutionAnimationEnd+=functionEvolution;
        	GameManager.Instance._player.playerNormal._monthKes.Add("jinjie");
        }else if(e.EventId==5||e.EventId==6||e.EventId==8||e.EventId==9){
        	Debug.Log("转生完成");	
        }else if(e.EventId==10)
        {
        		if(mainEventArray.Count==0)
                {
                    if(pridelio_Native.IIsdaily())
                    {
                        SevenDayManager.SetActive(true);
                    }
                }else{
                	if(!mainEventArrayType[0].Equals("position"))
					{
								//调整新界面
					celebrationBG.GetComponent<Image>().sprite = Resources.Load("main/jid_" + mainEventArrayType[0], typeof(Sprite)) as Sprite;
					celebrationPanel.SetActive(true);
					}
					   Invoke("celebrationEvent", 2f);
                	}
        		
        }else if (e.EventId == 2 || e.EventId == 49)//引导、财富事件后放庆祝事件
        {
        	startCelebration();
        }else if (e.EventId == 21)//生病
        {
        	Debug.Log("弹出生病框");
         	// Cost grows with tiredness: tired 100 gives 100 * 13 + 300 = 1600 gold.
         	sickNeedMoney =GameManager.Instance._player.playerNormal._tired*13+300;
         	sickPanel.SetActive(true);
         	sickPanel.GetComponent<Animator>().SetTrigger("sickIn");
      	 	sickPanelText.GetComponent<Text>().text=sickNeedMoney.ToString();
      	 	startCelebration();
        }
        else if (mainEventArray.Count > 0 && e.EventId == mainEventArray[0])//本月结算的事件
        {
            // With more entries queued, the head is removed from both lists and the next one
            // starts after 2 seconds. The last entry is not removed: the panel closes, evolution
            // opens in year 1 month 4, and the daily popup may show.
            if (mainEventArray.Count > 1)
            {
                mainEventArray.RemoveAt(0);
                mainEventArrayType.RemoveAt(0);//删除前面的数组元素
                if(!mainEventArrayType[0].Equals("position"))
				{
						//调整新界面
				celebrationBG.GetComponent<Image>().sprite = Resources.Load("main/jid_" + mainEventArrayType[0], typeof(Sprite)) as Sprite;
				celebrationPanel.SetActive(true);
				}
				   Invoke("celebrationEvent", 2f);

            }
            else
            {
                celebrationPanel.SetActive(false);
                if(GameManager.Instance._player.playerNormal._year == 1 && GameManager.Instance._player.playerNormal._month == 4)
                {
                	evolutionPlane.SetActive(true);
        			musicManager.Instance.stopMusic();//进阶暂停音乐
        			evolutionPlane.GetComponent<evolution>().evolutionAnimationEnd+=functionEvolution;
                }
                if(pridelio_Native.IIsdaily())
                {
                    SevenDayManager.SetActive(true);
                }
                
            }
        }
        else if (e.EventId == sayEventID)//互动完成 恢复主界面控件
        {
        	//展开按钮主界面
        	if (!isMainButtonOpen)
        {
            mainButton.GetComponent<Animator>().SetTrigger("mainFanOpen");
            mainOBJ.GetComponent<Animator>().SetTrigger("mainOpen");
            StartCoroutine(mainMenuLeftIN());
            StartCoroutine(mainMenuRightIN());
            isMainButtonOpen = true;

        }

        	// Plays the emote saved from the talk CSV row on the model, then sets sayEventID back
        	// to 0.
        	playerModel.GetComponent<live2dPlayer>().setMotion(sayEventMotion);
        	
        	sayEventID=0;
        }
      
  	}
  	/// <summary>
  	/// Subtracts 50 tiredness and clamps at 0, so tired 30 gives -20 and then 0. It does not save
  	/// the profile.
  	/// </summary>
  	public void giveRest(string whatHell)//看视频调用
  	{
  	GameManager.Instance._player.playerNormal._tired =GameManager.Instance._player.playerNormal._tired-50;
  		if(GameManager.Instance._player.playerNormal._tired<=0)
  		{
  			GameManager.Instance._player.playerNormal._tired=0;
  		}
  		Debug.Log("视频广告奖励");
  	}
}
