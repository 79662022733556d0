/*
 * Runs one turn-based fight between the player and a monster row from the "monster" CSV, chosen by
 * MonsterID. Start loads the stats, lays out the UI and shows the player-turn banner; when a
 * banner finishes, onRoundPicEnd starts PlayerRound or MonsterRound. In the player turn a mouse
 * release stops the swinging sword, and its move type picks a critical, normal or missed hit.
 * After the monster's reaction, onMonsterEnd either ends the fight or hands the turn to the
 * monster. The monster hits back, and one second later the player's turn returns, until one side
 * reaches zero HP and gameEnd pays out.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using DG.Tweening;



public class attackMonsterManager : MonoBehaviour {

	public int MonsterID;

	// 玩家
	public GameObject playerPic;
	public GameObject playerName;
	public GameObject playerAttack;
	public GameObject playerDefence;

	public GameObject playerHP;

	public GameObject playerHPLabel;
	// 怪物
	public GameObject monsterArea;
	public GameObject monster;

	public GameObject monsterName;

	public GameObject monsterHp; 

	public GameObject monsterLabel;
	// 攻击怪物
	public GameObject attackMonster;
	public GameObject sword;

	public GameObject normalArea;
	public GameObject criticalArea;

	public GameObject prefabBloodChange;
	public GameObject prefabRoundPic;

	public GameObject redMask;

	//结果
	public GameObject endPanel;
	public GameObject endBg;
	public GameObject endSPriteIcon;
	public GameObject endNumText;
	
	public GameObject endItemObj;

	public GameObject endMoney;

	public float defenUpdateTime = 0.8f;


	private int _MonsterHp;
	private int _MonsterMaxHp;
	private string guaiID = string.Empty;

	private int _MonsterAttack;
	private int _MonsterDefence;

	/// <summary>
	/// Animator trigger name for the sword swing, read from the monster's "speed" column and fired
	/// in PlayerRound.
	/// </summary>
	private string SwordMoveStr;

	private Dictionary<string,string> monsterDict = new Dictionary<string, string>();

	//玩家数据初始化
	private int _playerHP;
	private int _playerMaxHp;

	/// <summary>
	/// Set by actionRoundPic so that onRoundPicEnd knows which turn the finished banner announced.
	/// </summary>
	private bool isPlayerRound;

	public event endCompleteAttack MonsterAttackEnd;

	//血条动画

	private float monsterHpMaxDistance;
	/// <summary>
	/// Full widths of the two HP bars, read in initData; a bar at 100% HP has this width.
	/// </summary>
	private float playerHpMaxDistance;

	/// <summary>
	/// Bar width and HP fraction at the start of the current bar animation; Update shrinks each bar
	/// from these toward the new fraction.
	/// </summary>
	private float lastMonsterHpDistance;
	private float lastPlayerHpDistance;

	private float lastMonsterPercent;
	private float lastPlayerPercent;

	private bool touchAttackMonster = true;//挥剑前不能出手

	/// <summary>
	/// These flags run the bar animations in Update. Both bars share updateTime, which each damage
	/// call resets to defenUpdateTime.
	/// </summary>
	private bool updatePlayerHP;
	private bool updateMonsterHP;

	private float updateTime;

	private GameObject roundObj;

	/// <summary>
	/// Kept for functionEnd, which reports it through MonsterAttackEnd.
	/// </summary>
	private bool isWinEnd;
	
	private void initData(){

		loadCsv load = new loadCsv ();
		Dictionary<string, Dictionary<string,string>> dict = load.readCSVForDict ("monster");

		// The CSV row is looked up by MonsterID as text; its "id" column then picks the monster
		// sprite.
		monsterDict = dict [MonsterID.ToString()];
		_MonsterHp = int.Parse (monsterDict ["blood"].ToString ());
		_MonsterMaxHp = int.Parse (monsterDict ["blood"].ToString ());

		guaiID = monsterDict ["id"].ToString ();

		List<string> temp = new List<string> (monsterDict ["attack"].ToString ().Split ('|'));

		// Monster damage is rolled once per fight. Unity's integer Random.Range excludes the upper
		// bound, so "10|15" gives 10 to 14.
		_MonsterAttack = UnityEngine.Random.Range (int.Parse (temp [0].ToString ()), int.Parse (temp [1].ToString ()));

		_MonsterDefence = int.Parse (monsterDict ["defence"].ToString());
		SwordMoveStr = monsterDict ["speed"].ToString ();


		// Player HP starts full at the current energy stat; this class only changes its own copy.
		_playerHP = GameManager.Instance._player.playerNormal._energy;
		_playerMaxHp = GameManager.Instance._player.playerNormal._energy;

		playerHpMaxDistance = playerHP.GetComponent<RectTransform> ().sizeDelta.x;
		monsterHpMaxDistance = monsterHp.GetComponent<RectTransform> ().sizeDelta.x;

		lastMonsterHpDistance = monsterHpMaxDistance;
		lastPlayerHpDistance = playerHpMaxDistance;

		lastMonsterPercent = 1.0f;
		lastPlayerPercent = 1.0f;
	}

	private void initUI(){
	
		playerName.GetComponent<Text> ().text = GameManager.Instance._player.playerForever._girlName;
		playerDefence.GetComponent<Text> ().text = GameManager.Instance._player.playerNormal._defence.ToString ();
		playerAttack.GetComponent<Text> ().text = GameManager.Instance._player.playerNormal._attack.ToString ();

		monster.GetComponent<Image> ().sprite = Resources.Load (string.Format ("explore/explore_{0}", guaiID), typeof(Sprite)) as Sprite;
		monster.GetComponent<Image> ().SetNativeSize ();

		monsterName.GetComponent<Text> ().text = monsterDict ["name"].ToString ();

		//计算攻击范围；

		float tempScale = float.Parse (monsterDict ["width"].ToString ());

		int positionScale = int.Parse (monsterDict ["position"].ToString ());


		// The "position" column sets the critical zone's x: position 5 gives 0, and position 8
		// gives 60.
		int position = 20 * positionScale - 100;

		// The RectTransform size and the BoxCollider size are scaled by the same "width" factor,
		// so they keep the same extent; width 1.5 turns a 40x20 zone into 60x30.
		Vector2 size = new Vector2 (criticalArea.GetComponent<RectTransform>().sizeDelta.x*tempScale,criticalArea.GetComponent<RectTransform>().sizeDelta.y *tempScale);
		Vector3 colliderSize = new Vector3 (criticalArea.GetComponent<RectTransform>().sizeDelta.x*tempScale,criticalArea.GetComponent<RectTransform>().sizeDelta.y *tempScale,1);
		Vector3 areaPosition = new Vector3 (position,criticalArea.GetComponent<RectTransform>().localPosition.y,0);

		criticalArea.GetComponent<RectTransform>().sizeDelta = size;

		criticalArea.GetComponent<BoxCollider> ().size = colliderSize;
		criticalArea.GetComponent<RectTransform>().localPosition = areaPosition;

		//刷新怪UI
		int monsterHpResult = (int)(((float)_MonsterHp / ((float)_MonsterMaxHp))*100.0f);

		if (monsterHpResult < 0) {
			monsterHpResult = 0;
		}

		monsterLabel.GetComponent<Text> ().text = string.Format("{0}/100", monsterHpResult);
	}

	// Use this for initialization
	void Start () {

		initData ();
		initUI ();

		actionRoundPic (true);

	}

	public void actionRoundPic(bool _isplayer){

		isPlayerRound = _isplayer;

		roundObj =  UnityEngine.Object.Instantiate (prefabRoundPic);
		
		if (_isplayer) {
			roundObj.GetComponent<roundpic> ().PicName = "explore/zhand_huih_1";
		} else {
			roundObj.GetComponent<roundpic> ().PicName = "explore/zhand_huih_2";
		}
		
		roundObj.GetComponent<roundpic> ().parentLayer = attackMonster;
		// onRoundPicEnd removes this handler again, so each banner drives exactly one turn.
		roundObj.GetComponent<roundpic> ().RoundPicEnd += onRoundPicEnd;
	}
	
	// Update is called once per frame
	void Update () {

		// Input is read only during the player's swing. PlayerRound clears this flag and a release
		// sets it again, so one release gives one hit.
		if (!touchAttackMonster) {

			if(Input.GetMouseButtonUp(0)){

				// Stopping the sword animator holds the sword where it was released while its move
				// type is read.
				sword.GetComponent<Animator>().speed = 0;
		
				string swordType = sword.GetComponent<swordCollider>().getMoveType();
				// Any result other than "crit" or "normal" counts as a miss.
				if(swordType == "crit"){
					functionCritical();
				}
				else if(swordType == "normal"){
					functionAttack();
				}
				else{
					functionMiss();
				}
				touchAttackMonster = true;
			}
		}

		if(updateMonsterHP){
			
			// Counts down from defenUpdateTime. When it runs out, the width reached and the
			// current HP fraction become the start of the next animation.
			updateTime -= Time.deltaTime;
			if(updateTime <= 0){
				lastMonsterHpDistance = monsterHp.GetComponent<RectTransform>().sizeDelta.x;
				updateMonsterHP = false;
				lastMonsterPercent = ((float)_MonsterHp )/ ((float)_MonsterMaxHp);
			}else{
				
				
				// The bar shrinks linearly. A 200-wide bar going from 100% to 60% has a distance
				// of 80; with 0.4 of 0.8 seconds left, the width is 200 - 0.5*80 = 160.
				float distance = (lastMonsterPercent - ((float)_MonsterHp )/ ((float)_MonsterMaxHp))*monsterHpMaxDistance;
				
				float temp= (lastMonsterHpDistance - (1 - updateTime/defenUpdateTime )*distance);

				Vector2 size = new Vector2(temp,monsterHp.GetComponent<RectTransform>().sizeDelta.y);
				monsterHp.GetComponent<RectTransform>().sizeDelta = size;

			}
		}
		
		
		if (updatePlayerHP) {
			updateTime -= Time.deltaTime;
			
			if(updateTime <= 0){
				lastPlayerHpDistance = playerHP.GetComponent<RectTransform>().sizeDelta.x;
				updatePlayerHP = false;
				lastPlayerPercent = ((float)_playerHP )/ ((float)_playerMaxHp);
			}else{
				
				// Uses the same linear shrink as the monster bar, with the player's fraction and
				// width.
				float distance = (lastPlayerPercent - ((float)_playerHP )/ ((float)_playerMaxHp))*playerHpMaxDistance;
				
				float temp= (lastPlayerHpDistance - (1 - updateTime/defenUpdateTime )*distance);
				
				Vector2 size = new Vector2 (temp, playerHP.GetComponent<RectTransform> ().sizeDelta.y);
				playerHP.GetComponent<RectTransform> ().sizeDelta = size;

			}
			
		}
		
	}

	private void functionAttack(){
		
		// Each hit path subscribes onMonsterEnd before it starts the monster's reaction animation.
		// onMonsterEnd unsubscribes, so handlers do not pile up across turns.
		monsterArea.GetComponent<monsterAreaManager>().MonsterAnimationEnd += onMonsterEnd;
		monsterArea.GetComponent<Animator>().SetTrigger("normalAttack");

		MonsterAddDamage (false);
	}

	private void functionCritical(){

		monsterArea.GetComponent<monsterAreaManager>().MonsterAnimationEnd += onMonsterEnd;
		monsterArea.GetComponent<Animator>().SetTrigger("critAttack");
		MonsterAddDamage (true);
	}

	private void functionMiss(){

		monsterArea.GetComponent<monsterAreaManager>().MonsterAnimationEnd += onMonsterEnd;
		monsterArea.GetComponent<Animator>().SetTrigger("critMiss");
	}

	private void MonsterAddDamage(bool critical){
		// A critical hit doubles the player's attack before monster defence is subtracted, and
		// damage is at least 1. Attack 30 against defence 20 gives 10 normal or 40 critical.
		int tempAttackScore = critical?GameManager.Instance._player.playerNormal._attack*2-_MonsterDefence:GameManager.Instance._player.playerNormal._attack-_MonsterDefence;
		if (tempAttackScore <= 0) {
			 tempAttackScore = 1;
		}

		if (tempAttackScore > 0) {
		
			GameObject tempbloodobj = UnityEngine.Object.Instantiate (prefabBloodChange);
			tempbloodobj.GetComponent<bloodChange> ().addScore = -tempAttackScore;

			tempbloodobj.transform.SetParent(monsterArea.transform);
			tempbloodobj.transform.localPosition = new Vector3(100,0,0);
			tempbloodobj.transform.localScale = Vector3.one;


			// HP drops before the percent is computed; both are then clamped at zero, so the label
			// and the bar fraction never go negative.
			_MonsterHp -= tempAttackScore;
		
			int monsterHpResult = (int)(((float)_MonsterHp / ((float)_MonsterMaxHp))*100.0f);
		
			if (monsterHpResult < 0) {
				monsterHpResult = 0;
			}

			if (_MonsterHp < 0) {
				_MonsterHp = 0;
			}
		
			monsterLabel.GetComponent<Text> ().text = string.Format("{0}/100", monsterHpResult);
			updateTime = defenUpdateTime;
			updateMonsterHP = true;
	
		} else {
			functionMiss();
		}
	}

	private void playerAddDamage(){

		// Damage is the rolled monster attack minus player defence. When that is zero or less, the
		// player loses nothing and no bar animation starts.
		int temp = _MonsterAttack - GameManager.Instance._player.playerNormal._defence;
		if (temp > 0) {

			_playerHP -= temp;
			int hpResult = (int)(((float)_playerHP / ((float)_playerMaxHp))*100.0f);

			if (hpResult < 0) {
				hpResult = 0;
			}

			if (_playerHP < 0) {
				_playerHP = 0;
			}

			playerHPLabel.GetComponent<Text> ().text = string.Format("{0}/100", hpResult);
			updateTime = defenUpdateTime;
			updatePlayerHP = true;
		}
	}

	public void onMonsterEnd(object sender, EventArgs e){

		monsterArea.GetComponent<monsterAreaManager>().MonsterAnimationEnd -= onMonsterEnd;

		// A monster at zero HP means the player wins; otherwise the monster's turn banner is
		// shown.
		if (_MonsterHp <= 0) {

			//玩家赢了
			gameEnd(true);
			monsterHp.SetActive(false);
		} else {
			actionRoundPic(false);
		}
	}

	public void onRoundPicEnd(object sender, EventArgs e){

		roundObj.GetComponent<roundpic>().RoundPicEnd -= onRoundPicEnd;

		UnityEngine.Object.Destroy (roundObj);

		if (isPlayerRound) {
			//人打怪
			PlayerRound ();
		} else {
			//怪打人
			MonsterRound ();
		}
	}

	public void MonsterRound(){

		Debug.Log ("monster attack you");

		redMask.GetComponent<Animator>().SetTrigger("underattack");
		monsterArea.GetComponent<Animator>().SetTrigger("monsterAttack");

		// The camera is found by the name "attackMonsterCamera" and shakes along with the red
		// flash and the monster's attack animation.
		GameObject.Find ("attackMonsterCamera").GetComponent<ShakeCamera>().shake();
		//玩家扣血;
		
		playerAddDamage ();
		
		// The loss check comes right after damage. If the player survives, monsterpreRound shows
		// the player banner after one second.
		if (_playerHP <= 0) {
			//玩家输了
			gameEnd(false);
			playerHP.SetActive(false);
		} else {
			Invoke("monsterpreRound",1);
		}
	}

	private void monsterpreRound(){

		actionRoundPic (true);

	}


	public void PlayerRound(){
		//设置移动方式
		//挥剑，计算位置，伤害
		sword.GetComponent<Animator>().SetTrigger(SwordMoveStr);
		// Restores normal speed after the freeze applied when the previous swing was released.
		sword.GetComponent<Animator> ().speed = 1;
		this.touchAttackMonster = false;
	}

	private void gameEnd(bool isWin){

		isWinEnd = isWin;
		endPanel.SetActive (true);
		// Reward columns are "|"-separated into item id, item count and gold, read at indexes 0, 1
		// and 2; the result decides which column is used.
		List<string> endReward = new List<string> ();
		if (isWin) {
			endReward = new List<string> (monsterDict ["winReward"].Split ('|'));
			
		} else {
			endReward = new List<string> (monsterDict ["loseReward"].Split ('|'));
		}

		
		// Item id "0" hides the item display and grants no item, but gold is still paid below.
		if (endReward [0].Equals ("0")) {
			endItemObj.SetActive (false);
		} else {

			int tempItemId = int.Parse(endReward [0]);
			if (tempItemId == 0) {
				endSPriteIcon.GetComponent<Image>().sprite = Resources.Load("store/item_coin",typeof(Sprite)) as Sprite;
			}else{
				endSPriteIcon.GetComponent<Image>().sprite = Resources.Load("store/item_" + endReward [0],typeof(Sprite)) as Sprite;
			}
			
			
			endSPriteIcon.GetComponent<Image>().SetNativeSize();
			endItemObj.GetComponent<Image>().SetNativeSize();
				
			endNumText.GetComponent<Text> ().text = endReward [1];
			// The item is granted here, and the profile is saved at the end of gameEnd.
			GameManager.Instance._player.addItemWithIDNum(int.Parse(endReward[0]),int.Parse(endReward[1]));
		}
		
		endPanel.GetComponent<Animator>().SetTrigger("popIn");
		
		//加钱
		if (isWin) {

			// A win adds event "348" to the player's event list only once, so a repeat win adds no
			// duplicate.
			if(!GameManager.Instance._player.playerNormal._eventArray.Contains("348")){
				GameManager.Instance._player.playerNormal._eventArray.Add("348");
			}

			endBg.GetComponent<Image>().sprite = Resources.Load("explore/zhand_bg_7",typeof(Sprite)) as Sprite;
			endBg.GetComponent<Image>().SetNativeSize();
			endMoney.GetComponent<Text> ().text = endReward [2];
			GameManager.Instance._player.playerForever._gold += int.Parse(endReward[2]);
		}else{
			endBg.GetComponent<Image>().sprite = Resources.Load("explore/zhand_bg_8",typeof(Sprite)) as Sprite;
			endBg.GetComponent<Image>().SetNativeSize();
			// On a loss the gold amount is shown in red but is still added, so a negative amount
			// in the lose column lowers the player's gold.
			endMoney.GetComponent<Text> ().text = "<color=#ff0000>" +endReward[2] +"</color>";
			GameManager.Instance._player.playerForever._gold += int.Parse(endReward[2]);
		}
		GameManager.Instance._player.saveProfile ();
	}
	
	
  
	//操作----
	public void functionEnd(){
		Debug.Log ("success");

		// Raises the end event with the stored result, then destroys this fight's game object.
		if (MonsterAttackEnd != null) {
			MonsterAttackEnd(this,new attackMonsterFin(isWinEnd));
		}

		Destroy (this.gameObject);
	}
}
