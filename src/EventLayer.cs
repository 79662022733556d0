/*
 * Plays one scripted story event that is loaded as comma-separated rows for _eventID. Each row is
 * one step: column 1 names the action, column 2 holds an optional jump target, column 3 an
 * optional sound, and later columns hold the action's arguments. Start loads the rows and runs row
 * 0. Each action method reads _nowEvents and then either calls nextEvent itself (directly, after
 * an Invoke delay, or when a tween or battle finishes) or leaves the script paused until a public
 * method such as onClickTextField, chooseMenuFunction, removeItemPanel, removepositionPanel or
 * CLoseCG is called. _EventPoint and _nowEvents are the shared cursor, FixedUpdate drives the
 * typewriter dialogue and the timed word lines, and a fin row raises customEndComplete and
 * destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;


public class EventLayer : MonoBehaviour {
	public GameObject gbackGroundpic;
	public GameObject gdialogButton;
	public GameObject gTalkPanel;
	public GameObject gdialogText;
	public GameObject gpersonNameText;
	public GameObject gspeakHead;
	public GameObject gCG;
	public GameObject gModelArray;
	public GameObject gCGMask;
	public GameObject gChoose1;
	public GameObject gChoose2;
	public GameObject gChoose3;
	public GameObject gWordsArea;
	public GameObject gWordPanel;
	public GameObject wordsPrefabs;
	public GameObject eventMusci;
	public GameObject gsceneName;
	public GameObject PreFabsEvents;
	public GameObject geventSound;
	public GameObject gMonster;
	public GameObject gHeart;
	private Image backGroundpic;
	private Button dialogButton;
	private Image speakHead;
	private Image CG;
	private Text dialogText;
	private Text personNameText;

	public GameObject attPlane;
	public GameObject PrefabAtt;

	public GameObject itemPanel;
	public GameObject itemBg;
	public GameObject itemImage;
	public GameObject itemImageNum;

	public GameObject alertTextpanel;
	public GameObject alertTextBg;
	public GameObject alertTextDetail;

	/// <summary>
	/// Selects which script readCSV returns; initData reads it only once, so it must be set before
	/// Start runs.
	/// </summary>
	public int _eventID;
	//	脚本进度
	private int _EventPoint;
	/// <summary>
	/// Result of the last monster battle, written by monsterFin and read by the following
	/// gameresult row; it stays false until a battle has ended.
	/// </summary>
	private bool _attackWin;
	/// <summary>
	/// Set when a music row paused the object named audioBGM, so actionFin knows to resume it.
	/// </summary>
	private bool musicReplay;


	/// <summary>
	/// _sentencePointer indexes _sentenceArray for the current say row; _charPointer counts how
	/// many characters of that sentence are shown.
	/// </summary>
	private int _sentencePointer;
	private int _charPointer;
	/// <summary>
	/// isUpdate switches the typewriter in FixedUpdate on; _timeUpdate counts fixed steps, and one
	/// more character is revealed every 5 steps.
	/// </summary>
	private bool isUpdate;
	private int _timeUpdate;

	//	剧情转开之后进入时间轴的运算
	private bool isWordsUpdate;
	/// <summary>
	/// Counts fixed steps during a word row; every 30 steps the next entry of wordVisibleArray is
	/// added to the screen.
	/// </summary>
	private int _timeWordsUpdate;
	private List<string> wordVisibleArray = new List<string>();

	/// <summary>
	/// One model slot per stage side. An in row replaces the model in its slot, and
	/// selectPlayerFromString maps any side other than "left" or "right" to CenterPlayer.
	/// </summary>
	private GameObject LeftPlayer;
	private GameObject RightPlayer;
	private GameObject CenterPlayer;


	//	甜心模特位置
	private float leftBegin=-720;
	/// <summary>
	/// leftBegin and rightBegin are the off-screen x positions that models slide in from and out
	/// to; endLeft and endRight are their resting x. endCenter is never assigned, so it stays 0 and
	/// centre models rest at x 0.
	/// </summary>
	private float rightBegin=720;
	private float endLeft=-170;
	private float endRight=170;
	private float endCenter;

	//	移动位置
	private float toPoint;



	/// <summary>
	/// _allEvents holds the raw rows. _nowEvents holds the current row split on commas, so an
	/// argument can never contain a comma. _sentenceArray holds the non-empty sentences of the
	/// current say row.
	/// </summary>
	private List<string> _allEvents=new List<string>();
	private List<string> _nowEvents=new List<string>();
	private List<string> _sentenceArray=new List<string>();

	/// <summary>
	/// Battle object created by actionMonster and destroyed by monsterFin when its end event fires.
	/// </summary>
	private GameObject monsterOBJ;

	//	剧情设置
	private bool storyMode;
	/// <summary>
	/// Defaults used only after setStoryMode sets storyMode; they replace the saved player's look
	/// for models 1 to 4 in actionIn.
	/// </summary>
	private int storyAgeLevel=1;
	private int storyClothID=201;
	private int storyMale=2;


	/// <summary>
	/// Takes effect for in rows run after the call. ageNum 1 selects cloth 201; any other value is
	/// forced to age level 2 with cloth 209, so ageNum 3 also gives 2 and 209.
	/// </summary>
	public void setStoryMode(int ageNum,int male){
		storyMode = true;
		storyAgeLevel = ageNum;
		storyMale = male;
		if (storyAgeLevel == 1) {
			storyClothID = 201;
		} else {
			storyAgeLevel = 2;
			storyClothID = 209;
		}
	}




	/// <summary>
	/// Raised once by actionFin with an EventFin carrying _eventID, just before this object
	/// destroys itself.
	/// </summary>
	public event EndCompleteHandle customEndComplete;






	// Use this for initialization
	void Start () {
		// initData must run first, because actionEvent reads _nowEvents, which initData fills from
		// row 0.
		initData ();
		actionEvent ();
	}



	private void initData(){
		// Sets up DOTween before any row tweens models or choice buttons.
		DOTween.Init (true, true, LogBehaviour.Verbose);

		backGroundpic = gbackGroundpic.GetComponent<Image> ();
		CG = gCG.GetComponent<Image> ();
		dialogButton = gdialogButton.GetComponent<Button> ();
		speakHead = gspeakHead.GetComponent<Image> ();
		dialogText = gdialogText.GetComponent<Text> ();
		personNameText = gpersonNameText.GetComponent<Text> ();
		// Every panel starts hidden; each action row shows only the parts it needs.
		gTalkPanel.SetActive (false);
		gdialogButton.SetActive (false);
		gbackGroundpic.SetActive (false);
		gCG.SetActive (false);

		gChoose1.SetActive (false);
		gChoose2.SetActive (false);
		gChoose3.SetActive (false);

		gsceneName.SetActive (false);

		loadCsv _loadcsv = new loadCsv ();

		//加载剧情
		_allEvents.Clear ();
		// Each entry of _allEvents is one raw script row; _EventPoint is still 0 here, so row 0
		// runs first.
		_allEvents.AddRange(_loadcsv.readCSV (_eventID));
		_nowEvents.Clear();
		// ","[0] is the char ',', so the row is split into columns on every comma, and empty
		// columns are kept.
		_nowEvents.AddRange (_allEvents [_EventPoint].Split (","[0]));

		// Records the event as seen only once. The profile is saved only when
		// BgetBool("playerInfo") is true; otherwise the record stays in memory.
		if (!GameManager.Instance._player.playerNormal._eventArray.Contains (_eventID.ToString ())) {
			GameManager.Instance._player.playerNormal._eventArray.Add (_eventID.ToString ());
			if (GameManager.Instance._player.BgetBool ("playerInfo")) {
				Debug.Log ("事件触发记录" + GameManager.Instance._player.playerNormal._eventArray.Count);
				GameManager.Instance._player.saveProfile ();
			}
		}

	}


	private void actionEvent(){
		// Dispatches on column 1. An unrecognised name runs nothing and leaves the script stopped
		// on that row. "moveinto" runs actionMonster, not the empty actionMoveInto.
		string _getActionStr = _nowEvents [1].ToString ();
		if (_getActionStr=="scene") {
			actionScene ();
		}
		else if (_getActionStr=="say") {
			actionSay ();
		}
		else if (_getActionStr=="music"){
			actionMusic ();
		}
		else if (_getActionStr=="in"){
			actionIn ();
		}
		else if (_getActionStr=="out"){
			actionOut ();
		}
		else if (_getActionStr=="motion"){
			actionMotion ();
			Debug.Log ("******************************Emote");
		}
		else if (_getActionStr=="cgin"){
			actionCGin ();
		}
		else if (_getActionStr=="storymark"){
			actionStory ();
		}
		else if (_getActionStr=="cgout"){
			actionCGOut ();
		}
		else if (_getActionStr=="word"){
			actionWords ();
		}
		else if (_getActionStr=="heart"){
			actionHeart ();
		}
		else if (_getActionStr=="choose"){
			actionChoose ();
		}
		else if (_getActionStr=="wait"){
			actionWait ();
		}
		else if (_getActionStr=="moveinto"){
			actionMonster ();
		}
		else if (_getActionStr=="gameresult"){
			gameresult ();
		}
		else if (_getActionStr=="reward"){
			actionReward ();
		}
		else if (_getActionStr=="item"){
			actionItem ();
		}
		else if (_getActionStr=="position"){
			actionposition ();
		}
		else if (_getActionStr=="fin"){
			actionFin ();
		}
	}

	/// <summary>
	/// Advances the cursor and runs the next row. It is public, so it can be called from outside
	/// this class; actionScene and actionCGin finish without calling it.
	/// </summary>
	public void nextEvent(){
		gWordPanel.SetActive (false);
		//	如果跳转
		if (!_nowEvents [2].Equals (string.Empty)) {
			_EventPoint = int.Parse (_nowEvents [2]) - 1;
		} else {
			_EventPoint++;
		}
		_nowEvents.Clear();
		_nowEvents.AddRange (_allEvents [_EventPoint].Split (","[0]));
		actionEvent ();
	}

	/// <summary>
	/// Column 4 picks the bg/bg_ sprite and column 5 the scene title. The "bgfade" trigger plays,
	/// but this method does not advance the script itself.
	/// </summary>
	private void actionScene(){
		gbackGroundpic.SetActive (true);
		gsceneName.SetActive (true);
		string _fileName = _nowEvents [4].ToString ();
		string _sceneName = _nowEvents [5].ToString ();
		string _filePath = "bg/" + string.Format ("bg_{0}", _fileName);
		Sprite _bgSprite = Resources.Load (_filePath, typeof(Sprite)) as Sprite;

		backGroundpic.sprite = _bgSprite;
		// Forces the background to a 1138 by 1138 square, whatever size the sprite has.
		backGroundpic.GetComponent<RectTransform> ().sizeDelta = new Vector2 (2276f/2f, 2276f/2f);
		gsceneName.GetComponentInChildren<Text> ().text = _sceneName;
		this.gameObject.GetComponent<Animator> ().SetTrigger ("bgfade");
	}
	private void actionMusic(){
		// A running background track is paused rather than stopped, so actionFin can resume it
		// from the same point.
		GameObject _checkmusic = GameObject.Find ("audioBGM");
		if (_checkmusic) {
			musicReplay = true;
			Debug.Log ("暂停音乐");
			_checkmusic.GetComponent<AudioSource> ().Pause ();
		}

		string _fileName = _nowEvents [4].ToString ();
		string _filePath = "music/" + string.Format ("music_{0}", _fileName);
		AudioSource _music = eventMusci.GetComponent<AudioSource> ();
		_music.clip = Resources.Load (_filePath, typeof(AudioClip)) as AudioClip;
		_music.loop = true;
		_music.Play ();
		// The event track loops on its own while the script moves on after half a second.
		Invoke ("nextEvent", 0.5f);
	}
	/// <summary>
	/// Column 3 is an optional one-shot sound, column 5 the model id, column 6 the side, column 7
	/// "move" to slide in, and column 8 the starting motion.
	/// </summary>
	private void actionIn(){
		string _modelID = _nowEvents [5];//模型
		string _sideStr = _nowEvents [6];//方向
		string _boolMove =  _nowEvents [7];//是否移动
		string _motionPlay =  _nowEvents [8];//开始动作
		bool _isMove = false;
		if (_boolMove == "move") {
			_isMove = true;
		}
		string _fileName=string.Empty;
		string _soundID = _nowEvents[3];
		if (!_soundID.Equals(string.Empty)) {
			string _filePath = "music/" + string.Format ("music_{0}", _soundID);
			AudioSource _music = geventSound.GetComponent<AudioSource> ();
			_music.clip = Resources.Load (_filePath, typeof(AudioClip)) as AudioClip;
			_music.loop = false;
			_music.Play ();
		}


		//如果是主角的模型id，应该车道字段后去寻找
		if (_modelID=="2" || _modelID=="1" || _modelID=="3" || _modelID=="4") {
			if(GameManager.Instance._player.playerNormal._year==1&&GameManager.Instance._player.playerNormal._month<4){
				_fileName = "models/" + "playerModel_0";
			}else{
				_fileName = "models/" + string.Format ("playerModel_{0}_{1}_{2}", GameManager.Instance._player.playerNormal._personId, GameManager.Instance._player.playerNormal._ageLevel, GameManager.Instance._player.playerNormal._cloutID);
			}
		

			// Story mode overrides the saved look: with the defaults this gives
			// playerModel_2_1_201.
			if (storyMode) {
				_fileName = "models/" + string.Format ("playerModel_{0}_{1}_{2}", storyMale,storyAgeLevel, storyClothID);
			}
		} else {
			_fileName = "models/" + string.Format ("playerModel_{0}", _modelID);
		}
		Debug.Log (_fileName);
		GameObject _charaPrefabs = Resources.Load (_fileName) as GameObject;

		GameObject _addPlayer;
		if (_sideStr.Equals("left")) {
			//如果已经存在，就直接销毁
			if (LeftPlayer) {
				Destroy (LeftPlayer);
			}
			LeftPlayer = Instantiate (_charaPrefabs);
			LeftPlayer.transform.SetParent (gModelArray.transform);
			LeftPlayer.transform.localScale = new Vector3 (260f, 260f, 0);
			if (_isMove) {
				// A sliding model starts off-screen at the side's begin x and tweens to its end x;
				// a non-sliding model is simply placed at the end x below.
				LeftPlayer.transform.localPosition = new Vector3 (leftBegin, 600f, 1000f);
			}

			LeftPlayer.GetComponent<live2dPlayer> ().isTouchPLay = false;
			LeftPlayer.GetComponent<live2dPlayer> ().setMotion (_motionPlay);
			_addPlayer = LeftPlayer;
		} else if(_sideStr.Equals("right")){
			if (RightPlayer) {
				Destroy (RightPlayer);
			}
			RightPlayer = Instantiate (_charaPrefabs);
			RightPlayer.transform.SetParent (gModelArray.transform);
			RightPlayer.transform.localScale = new Vector3 (260f, 260f, 0);
			if (_isMove) {
				RightPlayer.transform.localPosition = new Vector3 (rightBegin, 600, 1000f);
			}
			RightPlayer.GetComponent<live2dPlayer> ().isTouchPLay = false;
			RightPlayer.GetComponent<live2dPlayer> ().setMotion (_motionPlay);
			_addPlayer = RightPlayer;
		}else{
			if (CenterPlayer) {
				Destroy (CenterPlayer);
			}
			CenterPlayer = Instantiate (_charaPrefabs);
			CenterPlayer.transform.SetParent (gModelArray.transform);
			CenterPlayer.transform.localScale = new Vector3 (260f, 260f, 0);
			if (_isMove) {
				// Centre models also enter from the left edge.
				CenterPlayer.transform.localPosition = new Vector3 (leftBegin, 600, 1000f);
			}
			CenterPlayer.GetComponent<live2dPlayer> ().isTouchPLay = false;
			CenterPlayer.GetComponent<live2dPlayer> ().setMotion (_motionPlay);
			_addPlayer=CenterPlayer;
		}
		if (_sideStr.Equals ("left")) {
			toPoint = endLeft;
		} else if (_sideStr.Equals ("right")) {
			toPoint = endRight;

		} else {
			toPoint = endCenter;
		}

		if (_isMove) {
			Debug.Log ("hehee");
			// With snapping on, the tween ends on whole units, and only its OnComplete advances
			// the script, so the next row waits for the slide to finish.
			_addPlayer.transform.DOLocalMove (new Vector3 (toPoint, 600f, 1000f), 0.5f, true).OnComplete (() => {
				Debug.Log ("hehee2");
				nextEvent();
			});
		} else {
			Debug.Log(toPoint);
			_addPlayer.transform.localPosition = new Vector3 (toPoint, 600, 1000f);
			Invoke ("nextEvent", 0.5f);
		}

	}
	private GameObject selectPlayerFromString(string sideStr){
		if (sideStr.Equals ("left")) {
			return LeftPlayer;
		} else if (sideStr.Equals ("right")) {
			return RightPlayer;
		} else {
			return CenterPlayer;
		}
	}
	/// <summary>
	/// Column 4 is the side, column 5 "move" to slide out first, and column 3 an optional sound.
	/// Any other side than left or right leaves toward the left.
	/// </summary>
	private void actionOut(){
		string sideStr = _nowEvents [4];

		string outStr = _nowEvents [5];
		string music = _nowEvents [3];

		if (!music.Equals(string.Empty)) {
			string _filePath = "music/" + string.Format ("music_{0}", music);
			AudioSource _music = geventSound.GetComponent<AudioSource> ();
			_music.clip = Resources.Load (_filePath, typeof(AudioClip)) as AudioClip;
			_music.loop = false;
			_music.Play ();
		}
		float _begin = 0f;

		if (sideStr.Equals("left")) {
			_begin = leftBegin;
		} else if(sideStr.Equals("right")){
			_begin = rightBegin;
		}else{
			_begin = leftBegin;
		}
		GameObject _outPlayer;
		 _outPlayer = selectPlayerFromString(sideStr);

		if (outStr == "move") {
			// The model is looked up again inside the callback and destroyed only after it has
			// reached the off-screen point; then the script advances.
			_outPlayer.transform.DOLocalMove (new Vector3 (_begin, 600f, 1000f), 0.5f, true).OnComplete (() => {
				Destroy (selectPlayerFromString (sideStr));
				nextEvent ();
			});
		} else {
			Destroy (selectPlayerFromString (sideStr));
			Invoke ("nextEvent", 0.5f);
		}	
	}

	/// <summary>
	/// Plays the motion in column 5 on the model in the column 4 slot, with an optional sound from
	/// column 3, and advances after half a second.
	/// </summary>
	private void actionMotion(){
		string sideStr = _nowEvents [4];//方向
		string motionStr =  _nowEvents [5];//开始动作
		string music = _nowEvents [3];
		if (!music.Equals(string.Empty)) {
			string _filePath = "music/" + string.Format ("music_{0}", music);
			AudioSource _music = geventSound.GetComponent<AudioSource> ();
			_music.clip = Resources.Load (_filePath, typeof(AudioClip)) as AudioClip;
			_music.loop = false;
			_music.Play ();
		}
		selectPlayerFromString (sideStr).GetComponent<live2dPlayer>().setMotion (motionStr);
		Invoke ("nextEvent", 0.5f);	
	}

	/// <summary>
	/// Adds the CG name to the permanent gallery list, saving the world profile only the first time
	/// that name is seen; then it shows the CG at full square size, reset to the centre and unit
	/// scale.
	/// </summary>
	private void actionCGin(){
		string _fileName = _nowEvents [4].ToString ();
		if (!GameManager.Instance._player.playerForever._CGArray.Contains (_fileName)) {
			GameManager.Instance._player.playerForever._CGArray.Add (_fileName);
			GameManager.Instance._player.saveWorldProfile ();
		}
		gCG.SetActive (true);
		gCGMask.SetActive (true);
		string _filePath = "cg/"+ string.Format ("cg_{0}", _fileName);
		Sprite _cgSprite = Resources.Load (_filePath, typeof(Sprite)) as Sprite;

		CG.sprite = _cgSprite;
		CG.rectTransform.sizeDelta = new Vector2 (2276f/2f, 2276f/2f);
		CG.transform.localPosition    = new Vector3 (0f, 0f, 0f);
		CG.transform.localScale    = new Vector3 (1f, 1f, 1f);
		this.gameObject.GetComponent<Animator> ().SetTrigger ("cgfade");
	}
	/// <summary>
	/// Only starts the fade-out animation; CLoseCG hides the CG and resumes the script.
	/// </summary>
	private void actionCGOut(){
		this.gameObject.GetComponent<Animator> ().SetTrigger ("cgfadeout");
	}

	/// <summary>
	/// Hides the CG and its mask, then runs the next row.
	/// </summary>
	public void CLoseCG(){
		gCG.SetActive (false);
		gCGMask.SetActive (false);
		nextEvent ();
	}


	/// <summary>
	/// Adds the column 4 name to the permanent story list once and advances straight away; nothing
	/// is saved here.
	/// </summary>
	private void actionStory(){
		//插入履历
		string _person = _nowEvents [4].ToString ();
		if (!GameManager.Instance._player.playerForever._StoryArray.Contains (_person)) {
			GameManager.Instance._player.playerForever._StoryArray.Add (_person);
		}
		nextEvent();
	}
	/// <summary>
	/// Column 4 must be a whole number of seconds; int.Parse rejects decimals, and "3" delays the
	/// next row by 3 seconds.
	/// </summary>
	private void actionWait(){
		//特殊剧情等待
		int _waitSeconds =int.Parse( _nowEvents [4].ToString ());
		Invoke ("nextEvent",_waitSeconds);
	}
	private void actionMoveInto(){
	}
	/// <summary>
	/// Column 4 is a reward id. Only keys npc6 to npc13 with a non-empty value change affection, by
	/// the parsed integer; all other keys are ignored.
	/// </summary>
	private void actionHeart(){
		//增加好感度
		int _rewardID = int.Parse (_nowEvents [4].ToString ());
		Dictionary<string,string> _rewardArray = new Dictionary<string,string> (GameManager.Instance.getValueFromReward (_rewardID));
		List<string> _npcArray = new List<string> ();
		_npcArray.Add ("npc6");
		_npcArray.Add ("npc7");
		_npcArray.Add ("npc8");
		_npcArray.Add ("npc9");
		_npcArray.Add ("npc10");
		_npcArray.Add ("npc11");
		_npcArray.Add ("npc12");
		_npcArray.Add ("npc13");

		int _index = 0;
		foreach (string _datastr in _rewardArray.Keys) {
			if (!_rewardArray [_datastr].Equals (string.Empty)) {
				if (_npcArray.Contains(_datastr)) {
					Debug.Log("哈哈哈哈哈哈问问企鹅哦哈佛强化"+_datastr+int.Parse(_rewardArray [_datastr]));
					GameManager.Instance._player.changeNpcHeart (_datastr, int.Parse (_rewardArray [_datastr]));
				}
			}
		}
		gHeart.SetActive (true);
		this.gameObject.GetComponent<Animator> ().SetTrigger ("heartIn");
		// The next row and the hiding of the heart are both scheduled 2 seconds ahead, so the
		// heart stays visible until the script moves on.
		Invoke ("nextEvent",2f);
		Invoke ("heartFalse",2f);
	}
	private void heartFalse(){
		gHeart.SetActive (false);

	}


	/// <summary>
	/// Column 4 is a reward id. Only keys in the attribute list with a non-empty value are applied,
	/// and each applied key also gets a popup showing the amount.
	/// </summary>
	private void actionReward(){
		//增加奖励
		int _rewardID = int.Parse (_nowEvents [4].ToString ());
		Dictionary<string,string> _rewardArray = new Dictionary<string,string> (GameManager.Instance.getValueFromReward (_rewardID));
		List<string> _attArray = new List<string> ();
		_attArray.Add ("energy");
		_attArray.Add ("tired");
		_attArray.Add ("sorcery");
		_attArray.Add ("patron");
		_attArray.Add ("patience");
		_attArray.Add ("stateliness");
		_attArray.Add ("manner");
		_attArray.Add ("charm");
		_attArray.Add ("face");
		_attArray.Add ("body");
		_attArray.Add ("attack");
		_attArray.Add ("defence");
		_attArray.Add ("coins");
		_attArray.Add ("diamond");

		int _index = 0;
		foreach (string _datastr in _rewardArray.Keys) {
			if (!_rewardArray [_datastr].Equals (string.Empty)) {
				if (_attArray.Contains(_datastr)) {
					List<string> _allnum = new List<string> (_rewardArray [_datastr].Split ("|"[0]));	
					int _targetNum = 0;
					if (_allnum.Count > 1) {
						// A "min|max" value gives a random amount from min to max inclusive,
						// because the int Random.Range excludes its upper bound: "5|10" yields 5
						// to 10.
						_targetNum = UnityEngine.Random.Range (int.Parse (_allnum [0]), int.Parse (_allnum [1]) + 1);
					} else {
						_targetNum = int.Parse (_rewardArray [_datastr]);
					}
					GameManager.Instance._player.changeAtt (_datastr,_targetNum);
					GameObject _attObj = Instantiate (PrefabAtt);
					_attObj.transform.SetParent (attPlane.transform);
					// Popups fill two columns 200 apart and rows 60 apart: index 3 is placed at x
					// 250, y 10.
					_attObj.transform.localPosition = new Vector3 ((float)(50 + (_index % 2) * 200), (float)(-50 + (_index / 2) * 60), 0f);
					_attObj.transform.localScale = Vector3.one;
					_attObj.GetComponent<attManager> ().keyname = _datastr;
					_attObj.GetComponent<attManager> ().addCount = _targetNum;
					_index++;
				}
			}
		}
		Invoke ("nextEvent",2f);
		Invoke ("cleanPlane",2f);
	}
	/// <summary>
	/// Destroy is deferred to the end of the frame, so childCount does not shrink while this loop
	/// runs and every popup is removed.
	/// </summary>
	private void cleanPlane(){
		for (int i = 0; i < attPlane.transform.childCount; i++) {
			GameObject _childObj = attPlane.transform.GetChild (i).gameObject;
			Destroy (_childObj);
		}
	}



	/// <summary>
	/// Column 4 is the item id and column 5 the count. The item is granted at once, and the script
	/// then waits until removeItemPanel is called.
	/// </summary>
	private void actionItem(){
		//获得道具
		int _itemid = int.Parse (_nowEvents [4].ToString ());
		int _itemNum= int.Parse (_nowEvents [5].ToString ());
		itemPanel.SetActive (true);
		itemPanel.GetComponent<Animator> ().SetTrigger ("popIn");
		itemImage.GetComponent<Image>().sprite=Resources.Load ("store/item_"+_itemid,typeof(Sprite)) as Sprite;
		itemImage.GetComponent<Image> ().SetNativeSize ();
		itemImageNum.GetComponent<Text> ().text = "x" + _itemNum;
		GameManager.Instance._player.addItemWithIDNum (_itemid, _itemNum);
	}

	/// <summary>
	/// The 0.33 second delay lets the popOut animation play before the panel is hidden and the
	/// script advances.
	/// </summary>
	public void removeItemPanel(){
		itemPanel.GetComponent<Animator> ().SetTrigger ("popOut");
		Invoke ("deletPanel", 0.33f);
	}

	/// <summary>
	/// Resets the background scale to zero, so the next popIn starts from nothing.
	/// </summary>
	private void deletPanel(){
		itemBg.transform.localScale = Vector3.zero;
		itemPanel.SetActive (false);
		nextEvent ();
	}

	/// <summary>
	/// Stores column 4 as the player's position title, shows column 5 as the message, and waits
	/// until removepositionPanel is called.
	/// </summary>
	private void actionposition(){
		string _titleText = _nowEvents [4].ToString ();
		string _bodyText= _nowEvents [5].ToString ();
		GameManager.Instance._player.playerNormal._position = _titleText;
		alertTextpanel.SetActive (true);
		alertTextpanel.GetComponent<Animator> ().SetTrigger ("popIn");
		alertTextDetail.GetComponent<Text> ().text = _bodyText;
	}

	public void removepositionPanel(){
		alertTextpanel.GetComponent<Animator> ().SetTrigger ("popOut");
		Invoke ("deletpositionPanel", 0.33f);
	}

	private void deletpositionPanel(){
		alertTextBg.transform.localScale = Vector3.zero;
		alertTextpanel.SetActive (false);
		nextEvent ();
	}

	/// <summary>
	/// Creates the battle and subscribes monsterFin; the script pauses until the battle reports its
	/// end.
	/// </summary>
	private void actionMonster(){
		int _monsterid = int.Parse (_nowEvents [4].ToString ());
		monsterOBJ = Instantiate (gMonster);
		monsterOBJ.GetComponent<attackMonsterManager> ().MonsterID = _monsterid;
		monsterOBJ.GetComponent<attackMonsterManager> ().MonsterAttackEnd += new endCompleteAttack (monsterFin);
	}

	/// <summary>
	/// Columns 4 and 5 are "row|eventID" pairs for a win and a defeat. The branch picked by
	/// _attackWin sets the jump and records its event id as seen once, saving the profile.
	/// </summary>
	private void gameresult(){
		List<string> _winArray = new List<string> (_nowEvents [4].ToString().Split("|"[0]));
		List<string> _defeatArray = new List<string> (_nowEvents [5].ToString ().Split("|"[0]));
		if(_attackWin){
			// The minus 2 pairs with the increment in nextEvent: row "12" sets 10, and nextEvent
			// loads index 11, the twelfth row. A non-empty column 2 on this row would override the
			// jump.
			_EventPoint = int.Parse (_winArray [0]) - 2;
			if (!GameManager.Instance._player.playerNormal._eventArray.Contains (_winArray [1])) {
				GameManager.Instance._player.playerNormal._eventArray.Add (_winArray [1]);
				GameManager.Instance._player.saveProfile ();
			}
		}else{
			//如果是失败的话将显示这一项为已经看完，就算失败也可以再次进入
			_EventPoint = int.Parse (_defeatArray [0]) - 2;
			if (!GameManager.Instance._player.playerNormal._eventArray.Contains (_defeatArray [1])) {
				GameManager.Instance._player.playerNormal._eventArray.Add (_defeatArray [1]);
				GameManager.Instance._player.saveProfile ();
			}
		}
		nextEvent ();
	}

	/// <summary>
	/// Stores the outcome before advancing, so a gameresult row that follows reads the result of
	/// this battle.
	/// </summary>
	private void monsterFin(object sender,attackMonsterFin e){
		Destroy (monsterOBJ);
		_attackWin = e.haveWin;
		nextEvent ();
	}



	/// <summary>
	/// Resumes the background track only if a music row paused it, notifies any subscriber, and
	/// then destroys the whole event object.
	/// </summary>
	private void actionFin(){
		Debug.Log ("进入结束");
		if (musicReplay) {
			GameObject _checkmusic = GameObject.Find ("audioBGM");
			if (_checkmusic) {
				_checkmusic.GetComponent<AudioSource> ().Play ();
			}
		}

		if (customEndComplete!=null) {
			Debug.Log ("事件结束回调");
			customEndComplete(this,new EventFin(_eventID));
		}
		Destroy (this.gameObject);
	}


	/// <summary>
	/// Columns 4 to 6 describe up to three buttons as text, target row and event id. "||"[0] is the
	/// single char '|', so "Go||12||0" splits into Go, "", 12, "", 0, and the empty parts are then
	/// dropped.
	/// </summary>
	private void actionChoose(){
		string[] _choice1Data = _nowEvents [4].Split ("||"[0]);
		string[] _choice2Data = _nowEvents [5].Split ("||"[0]);
		string[] _choice3Data = _nowEvents [6].Split ("||"[0]);
		List<string> _fixed1Data = new List<string> ();
		List<string> _fixed2Data = new List<string> ();
		List<string> _fixed3Data = new List<string> ();

		foreach (string _part in _choice1Data) {
			if (!_part.Equals (string.Empty)) {
				_fixed1Data.Add (_part);
			}
		}
		foreach (string _part in _choice2Data) {
			if (!_part.Equals (string.Empty)) {
				_fixed2Data.Add (_part);
			}
		}
		foreach (string _part in _choice3Data){
			if (!_part.Equals (string.Empty)) {
				_fixed3Data.Add (_part);
			}
		}
		// A column with no '|' splits into one part, so its button stays hidden.
		if (_choice1Data.Length > 1) {
			chooseMenuInit (gChoose1, _fixed1Data);
		} 
		if (_choice2Data.Length > 1) {
			chooseMenuInit (gChoose2, _fixed2Data);
		}
		if (_choice3Data.Length > 1) {
			chooseMenuInit (gChoose3, _fixed3Data);
		}
	}
	/// <summary>
	/// Expects the text, the target row and the event id, in that order; the row and id must be
	/// integers. The button slides in to x 148.
	/// </summary>
	private void chooseMenuInit(GameObject obj,List<string> strarray){
		obj.SetActive (true);
		obj.GetComponentInChildren<Text> ().text = strarray [0];
		obj.transform.DOLocalMoveX (148f, 0.5f, true).SetEase (Ease.InBack);
		obj.GetComponentInChildren<menuData> ().DataGO = int.Parse (strarray [1]);
		obj.GetComponentInChildren<menuData> ().saveEventID = int.Parse (strarray [2]);
	}

	/// <summary>
	/// A target row of 0 means no jump, so the script continues with the row after the choice. A
	/// non-zero row N sets N minus 2, which nextEvent turns into the N-th row. A non-zero event id
	/// is added to the seen list without saving.
	/// </summary>
	public void chooseMenuFunction(int whichMenu){
		switch (whichMenu) {
		case 1:
			if (gChoose1.GetComponent<menuData> ().DataGO != 0) {
				_EventPoint = gChoose1.GetComponent<menuData> ().DataGO - 2;
			}
			if (gChoose1.GetComponent<menuData> ().saveEventID != 0 && !GameManager.Instance._player.playerNormal._eventArray.Contains (gChoose1.GetComponent<menuData> ().saveEventID.ToString())) {
				GameManager.Instance._player.playerNormal._eventArray.Add (gChoose1.GetComponent<menuData> ().saveEventID.ToString ());
			}
			break;
		case 2:
			if (gChoose2.GetComponent<menuData> ().DataGO != 0) {
				_EventPoint = gChoose2.GetComponent<menuData> ().DataGO - 2;
			}
			if (gChoose2.GetComponent<menuData> ().saveEventID != 0 && !GameManager.Instance._player.playerNormal._eventArray.Contains (gChoose2.GetComponent<menuData> ().saveEventID.ToString())) {
				GameManager.Instance._player.playerNormal._eventArray.Add (gChoose2.GetComponent<menuData> ().saveEventID.ToString ());
			}
			break;
		case 3:
			if (gChoose3.GetComponent<menuData> ().DataGO != 0) {
				_EventPoint = gChoose3.GetComponent<menuData> ().DataGO - 2;
			}
			if (gChoose3.GetComponent<menuData> ().saveEventID != 0 && !GameManager.Instance._player.playerNormal._eventArray.Contains (gChoose3.GetComponent<menuData> ().saveEventID.ToString())) {
				GameManager.Instance._player.playerNormal._eventArray.Add (gChoose3.GetComponent<menuData> ().saveEventID.ToString ());
			}
			break;
		default:
			break;
		}

		// All three buttons slide out, including hidden ones. This shared flag makes only the
		// first tween to finish call nextEvent, so the next row runs once.
		bool isnext = false;
		gChoose1.transform.DOLocalMoveX (740, 0.5f, true).SetEase (Ease.InOutElastic).OnComplete(()=>{
			gChoose1.SetActive(false);
			if(!isnext){
				isnext=true;
				nextEvent();
			}
		});
		gChoose2.transform.DOLocalMoveX (740, 0.5f, true).SetEase (Ease.InOutElastic).OnComplete(()=>{
			gChoose2.SetActive(false);
			if(!isnext){
				isnext=true;
				nextEvent();
			}
		});
		gChoose3.transform.DOLocalMoveX (740, 0.5f, true).SetEase (Ease.InOutElastic).OnComplete(()=>{
			gChoose3.SetActive(false);
			if(!isnext){
				isnext=true;
				nextEvent();
			}
		});
	}

	/// <summary>
	/// Column 4 holds paragraphs separated by '|'. Each paragraph gets its name placeholders filled
	/// and is cut into lines of at most 45 characters (15 chunks of 3) in wordVisibleArray.
	/// FixedUpdate shows the lines after the first.
	/// </summary>
	private void actionWords(){
		gWordPanel.SetActive (true);
		int _maxLength = 15;
		string _event = _nowEvents [4];
		List<String> _paragraphs = new List<string> (_event.Split ("|"[0]));
		wordVisibleArray.Clear ();
		for (int _fragment = 0; _fragment < _paragraphs.Count; _fragment++) {
			
			string _getEventStr = _paragraphs [_fragment];
			string _paragraphText = _getEventStr.Replace("$myname", GameManager.Instance._player.playerForever._name.ToString ()).Replace("$girlname", GameManager.Instance._player.playerForever._girlName).Replace("$boyname", GameManager.Instance._player.playerForever._boyName);

			List<String> _chunks = new List<string> ();
			// Cuts the text into 3-character chunks, with a shorter last chunk; a 100-character
			// paragraph gives 34 chunks.
			for (int i = 0; i < _paragraphText.Length; i+=3) {
				_chunks.Add (_paragraphText.Substring (i, Math.Min (3, _paragraphText.Length - i)));
			}
			// With 34 chunks, the loop emits 45 characters and then another 45; the 4 chunks left
			// are 15 or fewer, so they form a last line of 10 characters.
			if (_chunks.Count > _maxLength) {
				while (_chunks.Count > _maxLength) {
					string _str = string.Empty;
					for (int i = 0; i < _maxLength; i++) {
						
						string _getRetWords = _chunks [0];
						_chunks.RemoveAt (0);
						_str += _getRetWords;
					}
					wordVisibleArray.Add (_str);
					if (_chunks.Count <= _maxLength) {
						string _nextStr = string.Empty;
						int _count = _chunks.Count;
						for (int _i = 0; _i < _count; _i++) {
							string _RetWords = _chunks [0];
							_chunks.RemoveAt (0);
							_nextStr += _RetWords;
						}
						wordVisibleArray.Add (_nextStr);
					}
				}
			} else {
				wordVisibleArray.Add (_paragraphText);
			}
		}

		GameObject _wordObj = Instantiate (wordsPrefabs);
		_wordObj.transform.SetParent (gWordsArea.transform);
		_wordObj.transform.localPosition = new Vector3 (0, -41, 0);
		_wordObj.transform.localScale = Vector3.one;
		// Only the first line appears at once; the others come from FixedUpdate every 30 fixed
		// steps.
		_wordObj.GetComponent<Text> ().text = wordVisibleArray[0].ToString ();
		isWordsUpdate = true;
	}

	/// <summary>
	/// Column 4 is the numeric speaker id, column 5 the sentences separated by "||", column 6 an
	/// optional "side|motion" for a stage model, and column 7 a portrait variant that defaults to
	/// 1.
	/// </summary>
	private void actionSay() {
		// Called before the name is set, because visibleButton clears the name and dialogue texts.
		visibleButton (true);
		string _sourceFile = _nowEvents [4];
		string _characterWords = _nowEvents [5];
		string _position = _nowEvents [6];

		string _motionNum = _nowEvents [7];
		int _firstMotion = 1;
		if (!_motionNum.Equals(string.Empty)) {
			_firstMotion = int.Parse (_motionNum);
		}
		List<String> _side = new List<String>(_position.Split ("|"[0]));
		// Id 102 adds the player's parent id to the portrait file name. Ids above 100 use the
		// variant, ids 6 to 9 use a single portrait, and all other ids show no portrait.
		string _portraitFile = string.Format ("eventRes/portrait_{0}_{1}", _sourceFile, _firstMotion);
			if (_sourceFile.Equals ("102")) {
				_portraitFile = string.Format ("eventRes/portrait_{0}_{1}_{2}", _sourceFile,GameManager.Instance._player.playerForever._parentId,_firstMotion);
			}
		if (int.Parse (_sourceFile) > 100) {
			gspeakHead.SetActive (true);
			Sprite _speakSprite = Resources.Load (_portraitFile, typeof(Sprite)) as Sprite;
			speakHead.sprite = _speakSprite;
			speakHead.SetNativeSize ();
		}else if(int.Parse(_sourceFile)>=6&&int.Parse(_sourceFile)<=9){
			_portraitFile = string.Format ("eventRes/portrait_{0}", _sourceFile);
			gspeakHead.SetActive (true);
			Sprite _speakSprite = Resources.Load (_portraitFile, typeof(Sprite)) as Sprite;
			speakHead.sprite = _speakSprite;
			speakHead.SetNativeSize ();
		}else{
			gspeakHead.SetActive (false);
		}
			// Ids 1 to 4 show the boy name when personId is 1 and the girl name otherwise; 102
			// shows the player's name; every other id shows no name.
			if (_sourceFile.Equals ("1")||_sourceFile.Equals ("2")||_sourceFile.Equals ("3")||_sourceFile.Equals ("4")) {
				if (GameManager.Instance._player.playerNormal._personId == 1) {
					personNameText.text = GameManager.Instance._player.playerForever._boyName;
				} else {
					personNameText.text = GameManager.Instance._player.playerForever._girlName;
				}
			} else if (_sourceFile.Equals ("102")) {
				personNameText.text = GameManager.Instance._player.playerForever._name;
			} else {
				personNameText.text = string.Empty;
			}
		_sentenceArray.Clear ();
		// This split uses the whole string "||", unlike actionChoose; the empty pieces are
		// skipped, so "Hi||||Bye" gives two sentences.
		List<string> _sentenceArraySource = new List<string> (_characterWords.Split (new string[] { "||" }, StringSplitOptions.None));
		foreach (string _sentenceStr in _sentenceArraySource) {
			if (!_sentenceStr.Equals (string.Empty)) {
				_sentenceArray.Add (_sentenceStr);
			}
		}
		_sentencePointer = 0;
		_charPointer = 0;
		sayNew ();
		isUpdate = true;
		// A position with only a side and no motion leaves the models untouched.
		if(_side.Count > 1){
		if(_side[0].Equals("left")){
				if(LeftPlayer){
					LeftPlayer.GetComponent<live2dPlayer>().setMotion(_side[1]);
				}
			}else if(_side[0].Equals("right")){
				if(RightPlayer){
					RightPlayer.GetComponent<live2dPlayer>().setMotion(_side[1]);
				}
			}else {
				if(CenterPlayer){
					CenterPlayer.GetComponent<live2dPlayer>().setMotion(_side[1]);
				}
		}
					
		}
	}
	/// <summary>
	/// Shows the first character at once; FixedUpdate then reveals the rest one character per 5
	/// fixed steps. A '|' inside a sentence becomes a line break, and the placeholders are filled
	/// the same way in each typewriter method.
	/// </summary>
	private void sayNew() {
		string _rawSentence = _sentenceArray [_sentencePointer].ToString ();
		string _brokenSentence = _rawSentence.Replace ("|", "\r");
		string _filledSentence = _brokenSentence.Replace ("$myname",GameManager.Instance._player.playerForever._name).Replace ("$girlname",GameManager.Instance._player.playerForever._girlName).Replace ("$boyname",GameManager.Instance._player.playerForever._boyName);
		string _visibleString = dialogText.text;
		if (_visibleString != _filledSentence) {
			if (_filledSentence.Length >= _charPointer) {
				// Any character except '\0' advances the pointer by one, so a 5-character sentence
				// is fully shown after 5 reveals.
				if (_filledSentence [_charPointer] > 0) {
					_charPointer++;
				} else {
					_charPointer += 3;
				}
				dialogText.text = _filledSentence.Substring (0, _charPointer);
				}
		}else{
				isUpdate = true;
		}

	}

	/// <summary>
	/// Runs at the fixed physics rate, so both timers count steps, not frames: 30 steps is 0.6
	/// seconds at Unity's default 0.02 second step.
	/// </summary>
	void FixedUpdate(){
		if (isWordsUpdate) {
			_timeWordsUpdate++;
			if (_timeWordsUpdate % 30 == 0) {
				int _wordArrayToPoint = _timeWordsUpdate / 30;
				if (_wordArrayToPoint < wordVisibleArray.Count) {//只有一行时第一行已经显示
					GameObject _wordObj = Instantiate (wordsPrefabs);
					_wordObj.transform.SetParent (gWordsArea.transform);
					_wordObj.transform.localPosition = new Vector3 (0, -41, 0);
					_wordObj.transform.localScale = Vector3.one;
					_wordObj.GetComponent<Text> ().text = wordVisibleArray [_wordArrayToPoint].ToString ();
				}
				if (_wordArrayToPoint >= wordVisibleArray.Count-1) {
					_timeWordsUpdate = 0;
					isWordsUpdate = false;
					Invoke ("nextEvent",15f);
				}
			}
		}

		if (isUpdate) {
			_timeUpdate++;
			// When the shown text matches the full sentence, typing stops; the script waits for
			// onClickTextField.
			if (_timeUpdate == 5) {
				_timeUpdate = 0;
				string _rawSentence = _sentenceArray [_sentencePointer].ToString ();
				string _brokenSentence = _rawSentence.Replace ("|", "\r");
				string _filledSentence = _brokenSentence.Replace ("$myname",GameManager.Instance._player.playerForever._name).Replace ("$girlname",GameManager.Instance._player.playerForever._girlName).Replace ("$boyname",GameManager.Instance._player.playerForever._boyName);
				string _visibleString = dialogText.text;
				if (_visibleString != _filledSentence) {
					if (_filledSentence.Length >= _charPointer) {
						if (_filledSentence [_charPointer] > 0) {
							_charPointer++;
						} else {
							_charPointer += 3;
						}
						dialogText.text = _filledSentence.Substring (0, _charPointer);
					}
				}else{
					isUpdate = false;
				}				
			}
		}
	}
	//	正常对话增加对话框
	//	检测对话框点击事件
	public void onClickTextField(){
		// The first tap during typing shows the whole sentence, which also stops FixedUpdate
		// because the texts then match. A tap on a finished sentence moves to the next one.
		string _rawSentence = _sentenceArray [_sentencePointer].ToString ();
		string _brokenSentence = _rawSentence.Replace ("|", "\r");
		string _filledSentence = _brokenSentence.Replace ("$myname",GameManager.Instance._player.playerForever._name).Replace ("$girlname",GameManager.Instance._player.playerForever._girlName).Replace ("$boyname",GameManager.Instance._player.playerForever._boyName);
		string _visibleString = dialogText.text;
		if (_visibleString.Length < _filledSentence.Length) {
			dialogText.text = _filledSentence;
		} else {
			nextSentence ();
		}

	}

	/// <summary>
	/// After the last sentence the dialogue box closes and the next row runs; otherwise the text is
	/// cleared and typing restarts on the next sentence.
	/// </summary>
	private void nextSentence() {
		
			if (_sentencePointer + 1 >= _sentenceArray.Count) {
				visibleButton (false);
				isUpdate = false;
				nextEvent ();
			} else {
				dialogText.text = string.Empty;
				_charPointer = 0;
				_sentencePointer++;
				sayNew ();
				isUpdate = true;
			}
	}

	/// <summary>
	/// Moving the button to sibling index 10 draws it above its siblings while the box is shown,
	/// and index 2 puts it back. Both texts are cleared either way.
	/// </summary>
	private void visibleButton(bool isvisible){
		if (isvisible) {
			dialogButton.transform.SetSiblingIndex (10);
		} else {
			dialogButton.transform.SetSiblingIndex (2);
		}
		gdialogButton.SetActive (isvisible);
		gTalkPanel.SetActive (isvisible);
		personNameText.text = string.Empty;
		dialogText.text = string.Empty;

	}
}
