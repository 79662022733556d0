/*
 * Runs the shrine screen. It loads shrine, collection, piece and stone tables from CSV and asks a
 * time server for the current timestamp. The online panel appears once a reply arrives; the
 * offline panel appears on an error or a timeout. The server time decides whether the daily free
 * gold and diamond draws reset, and each later draw costs more. functioncurrency charges the
 * player and rolls a reward, then hands it to addItemByType, which grants it, shows the reward
 * popup, refreshes the buttons and saves the profile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using SimpleJSON;


/**
 * shensheManager
 * 神社界面管理
 */ 

public class shensheManager : MonoBehaviour { 

	private bool startUpdate = true;
	public GameObject online;
	public GameObject offLine;
	/// <summary>
	/// The response body must be a bare integer timestamp in seconds, because GET parses it with
	/// int.Parse.
	/// </summary>
	public string timeHttpStr = "http://time.example/deploy/timestamp.php"; 
	private float updateOutTime;
	public int timeOutSecond = 5;
	/// <summary>
	/// Server time from the last successful reply, which checkShrine compares with the player's
	/// stored shrine time.
	/// </summary>
	private int getTimeStamp;
	private Coroutine getRoutine;

	public GameObject freeGoldButton;
	public GameObject freeDiamondButton;
	public GameObject buyGoldButton;
	public GameObject buyDiamondButton;
	public GameObject goldButtonText;
	public GameObject diamondButtonText;
	public GameObject goldFreeAlert;
	public GameObject diamondFreeAlert;
	public GameObject chestAlert;
	public GameObject chestBg;
	public GameObject chestObj;
	public GameObject chestNum;
	public GameObject noMoneyAlert;
	public GameObject noMoneyBg;
	public GameObject noGold;
	public GameObject noDiamond;



	/// <summary>
	/// Each row is keyed by column name. functioncurrency picks a row by its argument, so a gold
	/// draw (0) reads row 0. Every column other than type holds a "min|max|amount" string.
	/// </summary>
	private List<Dictionary<string,string>> allShrineData =  new List<Dictionary<string,string>>();
	private List<Dictionary<string,string>> collectHouse = new List<Dictionary<string,string>> ();
	private List<Dictionary<string,string>> pieceData = new List<Dictionary<string,string>> ();
	private List<Dictionary<string,string>> yuansuData = new List<Dictionary<string,string>> ();

	private void initData(){
		loadCsv loadcsv = new loadCsv ();
		allShrineData = loadcsv.readCSVForArray ("shrine");
		collectHouse = loadcsv.readCSVForArray ("itemCollection");
		pieceData = loadcsv.readCSVForArray ("pieces");
		yuansuData = loadcsv.readCSVForArray ("stone");

	}

	// Use this for initialization
	void Start () {
		initData ();
		chestAlert.SetActive (false);
		noMoneyAlert.SetActive (false);
		getRoutine = StartCoroutine(GET(timeHttpStr));

	}
	/// <summary>
	/// Times out the request. Inside FixedUpdate, Time.deltaTime is the fixed step, so after
	/// timeOutSecond seconds without a successful reply the coroutine is stopped and the offline
	/// panel is shown.
	/// </summary>
	void FixedUpdate(){
		if(startUpdate){

			updateOutTime += Time.deltaTime;
			if(updateOutTime >= timeOutSecond){
				startUpdate = false;
				StopCoroutine(getRoutine);
				offLine.SetActive(true);
				online.SetActive(false);
			}
		}

	}

	/**************http请求基**********************/
	IEnumerator GET(string url)
	{
		

		WWW www = new WWW(url);
		yield return  www;
		if(www.error != null)
		{
			// 请求出错后的处理
			Debug.Log("error is :" + www.error);
			offLine.SetActive(true);
			online.SetActive(false);

		}
		else
		{
			// 请求成功后的处理
			getTimeStamp = int.Parse(www.text);
			// Stops the FixedUpdate timer so that a later tick cannot switch to offline after a
			// success.
			startUpdate = false;
			Debug.Log("request ok : "+www.text);
			online.SetActive(true);
			initUI(checkShrine());
		}
	}
	/********************************************/

	private bool checkShrine(){
		int playerTime = GameManager.Instance._player.playerForever._shrineTime;

		// Rounds the stored time down to a multiple of 86400 and adds one day. For example,
		// playerTime 100000 gives 100000 - 13600 + 86400 = 172800, so the draws reset once server
		// time passes 172800.
		int cutSec = playerTime - playerTime % 86400+86400;
		Debug.Log("以前的时间是"+playerTime);
		// Zero means no shrine time was ever stored, so the free draws are granted at once.
		if (playerTime == 0) {
			return true;
		}
		if(getTimeStamp>cutSec){
			return true;
		}
		return false;
	}

	private void initUI(bool canFree){
		// Resetting both counters to zero makes the next draw of each currency free, and storing
		// the server time starts the new day window.
		if (canFree) {
			Debug.Log ("excuse me?");
			GameManager.Instance._player.playerForever._freeGoldShrine = 0;
			GameManager.Instance._player.playerForever._freeDiamondShrine = 0;
			GameManager.Instance._player.playerForever._shrineTime = getTimeStamp;
			GameManager.Instance._player.saveProfile();
		}

		// A counter of zero shows the free button. Otherwise the paid button, the free-used alert
		// and the current price label are shown.
		if (GameManager.Instance._player.playerForever._freeGoldShrine == 0) {
			freeGoldButton.SetActive (true);
			buyGoldButton.SetActive (false);
			goldFreeAlert.SetActive (false);
		} else {
			freeGoldButton.SetActive (false);
			buyGoldButton.SetActive (true);
			goldFreeAlert.SetActive (true);
			checkGoldNum();
		}
		if (GameManager.Instance._player.playerForever._freeDiamondShrine == 0) {
			freeDiamondButton.SetActive (true);
			buyDiamondButton.SetActive (false);
			diamondFreeAlert.SetActive (false);
		} else {
			freeDiamondButton.SetActive (false);
			buyDiamondButton.SetActive (true);
			diamondFreeAlert.SetActive (true);
			checkDiamondNum ();
		}
		Debug.Log ("change button");
	}

	private int checkGoldNum(){
		int costNum = 0;

		if (GameManager.Instance._player.playerForever._freeGoldShrine == 0) {
			costNum = 0;
		} else {
			// The price grows by 10% per paid draw and is truncated at each step. Counter 3 gives
			// 98, then 107 (from 107.8), then 117 (from 117.7).
			costNum = 98;
			for (int i = 1; i < GameManager.Instance._player.playerForever._freeGoldShrine; i++) {
				costNum = (int)(costNum * 1.1f);
			}
			goldButtonText.GetComponent<Text>().text = costNum.ToString();
		}
		return costNum;
	}

	private int checkDiamondNum(){
		int costNum = 0;

		
		if (GameManager.Instance._player.playerForever._freeDiamondShrine == 0) {
			costNum = 0;
		} else {
			// Same growth from a base of 28, so counter 2 gives 30 (30.8 truncated).
			costNum = 28;
			for (int i = 1; i < GameManager.Instance._player.playerForever._freeDiamondShrine; i++) {
				costNum = (int)(costNum * 1.1f);
			}
			diamondButtonText.GetComponent<Text>().text = costNum.ToString();
		}
		return costNum;

	}

	public void functioncurrency(int i){

		// Argument 0 pays in gold and any other value pays in diamonds. A free draw costs 0.
		if (i == 0) {
			if(GameManager.Instance._player.playerForever._gold >= checkGoldNum()){
				GameManager.Instance._player.playerForever._gold -= checkGoldNum();
			}else{
				// Shows the not-enough-money popup with the gold notice and returns without
				// rolling or changing the counter.
				noMoneyAlert.SetActive(true);
				noMoneyAlert.GetComponent<Animator>().SetTrigger("popIn");
				noGold.SetActive(true);
				noDiamond.SetActive(false);
				return;
			}
		} else {
			if(GameManager.Instance._player.playerForever._diamond >= checkDiamondNum()){
				GameManager.Instance._player.playerForever._diamond -= checkDiamondNum();
			}else{
				noMoneyAlert.SetActive(true);
				noMoneyAlert.GetComponent<Animator>().SetTrigger("popIn");
				noGold.SetActive(false);
				noDiamond.SetActive(true);
				return;
			}
		}
	
		// A copy of the draw row for this currency. ran is an integer from 0 to 99.
		Dictionary<string,string> trueData = new Dictionary<string,string>(allShrineData[i]);
		int ran = Random.Range(0,100);
		Debug.Log(ran+"range num");
		string key = string.Empty;
		int num = 0;
		// Takes the first column, in the dictionary's enumeration order, whose inclusive min-max
		// range holds ran. With "30|59|2" and ran 42, key becomes that column and num becomes 2.
		foreach(string k in trueData.Keys){
			if(!trueData[k].Equals(string.Empty) && !k.Equals("type")){
				List<string> strArr = new List<string>(trueData[k].Split("|"[0]));
				int min = int.Parse(strArr[0].ToString());
				int max = int.Parse(strArr[1].ToString());
				int typeNum = int.Parse(strArr[2].ToString());
				if(ran >=min && ran <= max){
					key = k;
					num = typeNum;
					break;
				}
			}
		}
		Debug.Log(key+"heheheheheheh");


		bool alreadyOwned = false;

		// Collection counts as owned only when every collectHouse ID is already in the item
		// dictionary, which keeps the candidate list in addItemByType non-empty.
		if (key == "collection") {
			alreadyOwned = true;
			foreach(Dictionary<string,string> d in collectHouse){
				if(!GameManager.Instance._player.playerForever._itemDict.ContainsKey(int.Parse(d["ID"]))){
					alreadyOwned = false;
					break;
				}
			}
		} else if (key == "pieces1") {
			// Piece rolls count as owned when the cloth list already holds 202 (pieces1) or 210
			// (pieces2).
			alreadyOwned = true;
			if(!GameManager.Instance._player.playerForever._clothArray.Contains("202")){
				alreadyOwned = false;
			}
		}else if (key == "pieces2") {
			alreadyOwned = true;
			if(!GameManager.Instance._player.playerForever._clothArray.Contains("210")){
				alreadyOwned = false;
			}
		}

		// An owned reward is swapped for gold, using the third field of the coins column as the
		// amount.
		if (alreadyOwned) {
			List<string> strArr = new List<string>(trueData["coins"].Split("|"[0]));
			int coins = int.Parse(strArr[2].ToString());
			key = "coins";
			num =coins;
		
		}
		// Raising the counter makes the next draw of this currency paid and raises its price.
		// addItemByType saves the change.
		if (i == 0) {
			GameManager.Instance._player.playerForever._freeGoldShrine ++;
			addItemByType(key,num);

		} else {
			GameManager.Instance._player.playerForever._freeDiamondShrine ++;
			addItemByType(key,num);
		}


		
	}

	/// <summary>
	/// Grants typeNum of the reward. The three stone grades pick a random stone row of that grade,
	/// and collection picks a random item the player lacks. pieces1 and pieces2 give items 217 and
	/// 218, and coins adds gold directly.
	/// </summary>
	private void addItemByType(string typeName,int typeNum){

		int resID = 0;

		if (typeName == "elementary") {
			// Random.Range with int bounds excludes the maximum, so each index from 0 to Count-1
			// can be drawn.
			List<Dictionary<string,string>> candidates = new List<Dictionary<string,string>>();
			foreach(Dictionary<string,string> dic in yuansuData){
				if(dic["type"].Equals("elementary")){
					candidates.Add(dic);
				}
			}
			Dictionary<string,string> picked = candidates[Random.Range(0,candidates.Count)];
			resID = int.Parse(picked["ID"]);
			GameManager.Instance._player.addItemWithIDNum (resID, typeNum);
			Debug.Log("elementary"+resID);
		} else if (typeName == "medium") {
			List<Dictionary<string,string>> candidates = new List<Dictionary<string,string>>();
			foreach(Dictionary<string,string> dic in yuansuData){
				if(dic["type"].Equals("medium")){
					candidates.Add(dic);
				}
			}
			Dictionary<string,string> picked = candidates[Random.Range(0,candidates.Count)];
			resID = int.Parse(picked["ID"]);
			GameManager.Instance._player.addItemWithIDNum (resID, typeNum);
			Debug.Log("medium"+resID);
		} else if (typeName == "advanced") {

			List<Dictionary<string,string>> candidates = new List<Dictionary<string,string>>();
			foreach(Dictionary<string,string> dic in yuansuData){
				if(dic["type"].Equals("advanced")){
					candidates.Add(dic);
				}
			}
			Dictionary<string,string> picked = candidates[Random.Range(0,candidates.Count)];

			resID = int.Parse(picked["ID"]);
			GameManager.Instance._player.addItemWithIDNum (resID, typeNum);
			Debug.Log("advanced"+resID);
		} else if (typeName == "collection") {

			List<Dictionary<string,string>> candidates = new List<Dictionary<string,string>>();
			foreach(Dictionary<string,string> dic in collectHouse){
				if(!GameManager.Instance._player.playerForever._itemDict.ContainsKey(int.Parse(dic["ID"]))){
					candidates.Add(dic);
				}
			}
			Dictionary<string,string> picked = candidates[Random.Range(0,candidates.Count)];


			resID = int.Parse(picked["ID"]);
			GameManager.Instance._player.addItemWithIDNum (resID, typeNum);
			Debug.Log("collection"+resID);
		} else if (typeName == "pieces1") {

		
			GameManager.Instance._player.addItemWithIDNum (217, typeNum);
			resID = 217;
			Debug.Log("pieces1"+217);
		} else if (typeName == "pieces2") {


			GameManager.Instance._player.addItemWithIDNum (218, typeNum);
			Debug.Log("pieces1"+218);
			resID = 218;
		} else if (typeName == "coins") {
			GameManager.Instance._player.playerForever._gold += typeNum;
			Debug.Log("coins"+typeNum);
		}
		// Reward icons load from store/item_<id>; gold uses the store/item_coin sprite.
		string pngFile = string.Empty;
		if (typeName != "coins") {
			pngFile =  string.Format("store/item_{0}",resID);
		} else {
			pngFile = "store/item_coin";
		}

		Debug.Log ("alert"+pngFile);
		chestAlert.SetActive (true);
		chestAlert.GetComponent<Animator> ().SetTrigger ("popIn");
		chestObj.GetComponent<Image> ().sprite = Resources.Load (pngFile, typeof(Sprite)) as Sprite;
		chestObj.GetComponent<Image> ().SetNativeSize ();
		chestNum.GetComponent<Text> ().text = "x" + typeNum.ToString ();

		// Passing false redraws buttons and prices from the new counters without resetting them.
		initUI (false);


		GameManager.Instance._player.saveProfile();

	}

	public void closeAlert(){
		chestAlert.GetComponent<Animator> ().SetTrigger ("popOut");
		Invoke ("deletAlert", 0.33f);
	}
	private	void deletAlert(){
		// Collapses the background to scale zero before hiding, so it starts from zero the next
		// time the popup appears.
		chestBg.GetComponent<RectTransform> ().localScale = Vector3.zero;
		chestAlert.SetActive(false);
	}
	public void closeNomoney(){
		noMoneyAlert.GetComponent<Animator> ().SetTrigger ("popOut");
		Invoke ("deletNomoney", 0.33f);

	}
	private	void deletNomoney(){
		noMoneyBg.GetComponent<RectTransform> ().localScale = Vector3.zero;
		noMoneyAlert.SetActive(false);
		noDiamond.SetActive (false);
		noGold.SetActive (false);
	}

	/// <summary>
	/// The argument is unused. The transition prefab is set first, then the store screen loads.
	/// </summary>
	public void functionToStore(int i){
		GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
		GameEnvironment.Instance.SceneManager.LoadScreen("storeScene");
	}

}
