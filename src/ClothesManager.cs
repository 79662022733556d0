/*
 * Runs a wardrobe screen. Awake spawns the player's Live2D model from a resource path built from
 * person, age level and current outfit ID. Start reads the "clothes" CSV, splits its rows into s
 * and m lists, and fills a horizontal scroll content with one item per visible row. Clicking an
 * owned item calls functionDress, which swaps the model, applies attribute deltas and saves.
 * Clicking an unowned item calls functionAlert, which previews the model and opens a buy or
 * exchange popup. targetDict carries that row to functionBuy or functionExchange, which charge the
 * player, record ownership, dress, close the popup and rebuild the list.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;
using live2d;
public class clothesManager : MonoBehaviour {

	/// <summary>
	/// Parent of every spawned player model; each swap destroys the old child and attaches a new
	/// one here.
	/// </summary>
	public GameObject protagonist;
	/// <summary>
	/// Scroll content whose children are destroyed and recreated on every list rebuild; its width
	/// is set to 144 per item.
	/// </summary>
	public GameObject itemContent;
	public GameObject prefabItem;

	/// <summary>
	/// Holds the attribute-change cells made by functionChangeAtt until destoryAtt clears them.
	/// </summary>
	public GameObject attPlane;
	public GameObject PrefabAtt;

	public GameObject popPanel;
	public GameObject popBg;
	public GameObject poptext;
	public GameObject popCancel;
	public GameObject popBuy;
	public GameObject popExchange;
	public Text popBuyText;
	public Text popExchangeText;

	//大小号alert
	public GameObject sizeAlert;
	public GameObject sizeBg;

	/// <summary>
	/// Rows whose size column is exactly "s"; every other size value, including empty, goes to
	/// mClothArray.
	/// </summary>
	private List<Dictionary<string,string>> sClothArray = new List<Dictionary<string, string>>();
	private List<Dictionary<string,string>> mClothArray = new List<Dictionary<string, string>>();
	//modelObj
	private GameObject playerModel;

	//服装对象
	private Dictionary<string,string> targetDict = new  Dictionary<string, string>();

	public GameObject buttonOBJ;
	/// <summary>
	/// Which list is shown, "s" or "m"; functionDress and functionAlert also check it against the
	/// player's age level.
	/// </summary>
	private string clothType = "s";

	void Awake(){
		// Example: person 1, age level 2, outfit 5 gives "models/playerModel_1_2_5".
		string url = "models/playerModel_" +GameManager.Instance._player.playerNormal._personId + "_" + GameManager.Instance._player.playerNormal._ageLevel + "_" +GameManager.Instance._player.playerNormal._cloutID ;
		// In year 1, months up to 3, a single shared model is used whatever the person or outfit;
		// the same condition blocks dressing and previewing later.
		if (GameManager.Instance._player.playerNormal._year == 1 && GameManager.Instance._player.playerNormal._month <= 3) {
			url = "models/playerModel_0";
		}
		playerModel = Instantiate( Resources.Load (url) as GameObject);
		playerModel.GetComponent<Transform> ().SetParent (protagonist.transform);

		// The same scale and position table is repeated in functionDress and functionAlert, so a
		// change here must be made in all three places.
		if (GameManager.Instance._player.playerNormal._personId == 0) {
			playerModel.GetComponent<RectTransform> ().localScale = new Vector3 (140f, 140f, 140f);
			playerModel.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 60, 2000f);
		} else {
			if(GameManager.Instance._player.playerNormal._ageLevel == 1){
				playerModel.GetComponent<RectTransform> ().localScale = new Vector3 (320f, 320f, 320f);
				playerModel.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 280, 2000f);
			}else{
				playerModel.GetComponent<RectTransform> ().localScale = new Vector3 (300f, 300f, 300f);
				playerModel.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 160, 2000f);
			}

		}

		playerModel.GetComponent<live2dPlayer> ().isTouchPLay = false;
	}

	// Use this for initialization
	void Start () {
		// initData must run first, or both size lists are empty and the scroll view comes out
		// blank.
		initData ();
		initScrollviewWithSize (clothType);
	}

	private void initData(){
		loadCsv myCsv = new loadCsv ();
		// Each row is keyed by CSV column; this class reads "size", "type", "ID", "bottomDesc" and
		// "dressDesc", and indexes them directly, so a missing column throws.
		List<Dictionary<string, string>> itemListArray = myCsv.readCSVForArray ("clothes");

		foreach (var item in itemListArray) {
			if (item ["size"].Equals ("s")) {
				sClothArray.Add (item);
			} else {
				mClothArray.Add (item);
			}
		}
	}


	#region mainFunction

	/// <summary>
	/// Rebuilds the scroll list for one size: clears old items, filters rows by ownership, sizes
	/// the content and wires each item's click to dress or to the purchase popup.
	/// </summary>
	private void initScrollviewWithSize(string _size){

		// Destroy takes effect at the end of the frame, so childCount and the index stay valid
		// while the loop runs.
		for (int k = 0; k < itemContent.transform.childCount; k++) {
			GameObject tempChild = itemContent.transform.GetChild (k).gameObject;
			Destroy (tempChild);
		}

		List<Dictionary<string,string>> targetDictArray = new List<Dictionary<string, string>> ();

		// Rows with an empty type or type "code" appear only when owned; rows of any other type
		// always appear.
		if (_size.Equals("s")) {
			foreach (var item in sClothArray) {
				if (item ["type"].Equals (string.Empty)) {
					Debug.Log (item["ID"]);
					// The ID is parsed and turned back into a string so that, for example, "007"
					// is looked up as "7", the form that functionBuy and functionExchange store.
					if(GameManager.Instance._player.playerForever._clothArray.Contains(int.Parse(item["ID"]).ToString())){
						targetDictArray.Add (item);
					}
				} else if (item ["type"].Equals ("code")) {
					if(GameManager.Instance._player.playerForever._clothArray.Contains(int.Parse(item["ID"]).ToString())){
						targetDictArray.Add (item);
					}
				} else {
					targetDictArray.Add (item);
				}
			}
		} else {
			foreach (var item in mClothArray) {
				if (item ["type"].Equals (string.Empty)) {
					if(GameManager.Instance._player.playerForever._clothArray.Contains(int.Parse(item["ID"]).ToString())){
						targetDictArray.Add (item);
					}
				} else if (item ["type"].Equals ("code")) {
					if(GameManager.Instance._player.playerForever._clothArray.Contains(int.Parse(item["ID"]).ToString())){
						targetDictArray.Add (item);
					}
				} else {
					targetDictArray.Add (item);
				}
			}
		}


		// Example: 10 items give a 1440-wide content with a fixed height of 300.
		int itemSumWidth = 144 * targetDictArray.Count;

		itemContent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (itemSumWidth, 300);

		foreach (var item in targetDictArray) {
			GameObject itemObj = Instantiate (prefabItem);
			itemObj.transform.SetParent (itemContent.transform);
			itemObj.transform.localScale = Vector3.one;
			itemObj.GetComponent<itemCloth> ().selfDict = item;
			itemObj.GetComponent<itemCloth> ().clothID = int.Parse (item ["ID"]);
			// A vipshop bottomDesc holds two texts split by '|': the first is shown while vipDays
			// is above 0, the second otherwise.
			if (item ["type"].Equals ("vipshop")) {
				if (GameManager.Instance._player.playerForever._vipDays > 0) {
					itemObj.GetComponent<itemCloth> ().detail = item ["bottomDesc"].Split ("|" [0]) [0];
				} else {
					itemObj.GetComponent<itemCloth> ().detail = item ["bottomDesc"].Split ("|" [0]) [1];
				}
			} else {
				itemObj.GetComponent<itemCloth> ().detail = item ["bottomDesc"];
			}



				// This overrides the text set above: owned items show their reward-table name,
				// unowned non-vipshop items show bottomDesc, and unowned vipshop items keep the
				// VIP-dependent text.
				if (GameManager.Instance._player.playerForever._clothArray.Contains (int.Parse (item ["ID"].ToString ()).ToString ())) {
					//已经有了

					itemObj.GetComponent<itemCloth> ().detail = GameManager.Instance.getValueFromReward(int.Parse(item["ID"]))["name"].ToString ();
				} else if (!item ["type"].Equals ("vipshop")) {
				itemObj.GetComponent<itemCloth> ().detail = item ["bottomDesc"];
				}

			itemObj.GetComponent<itemCloth> ().initUi ();

				if (GameManager.Instance._player.playerForever._clothArray.Contains (int.Parse (item ["ID"])+"")) {

					// The handler is chosen once, at build time; after a purchase the list is
					// rebuilt, so the item switches to the dress handler.
					itemObj.GetComponent<Button> ().onClick.AddListener (() => {
						functionDress (itemObj.GetComponent<itemCloth> ().selfDict);
					});
				} else {
					itemObj.GetComponent<Button> ().onClick.AddListener (() => {
						// needValueCount and haveValueCount are read from the item component when
						// the click happens, not when the list is built.
						functionAlert (itemObj.GetComponent<itemCloth> ().selfDict, itemObj.GetComponent<itemCloth> ().needValueCount,itemObj.GetComponent<itemCloth>().haveValueCount);
					});
				}

		}

	}

	/// <summary>
	/// Applies new minus old for each attribute key except coins, skipping empty values. Example:
	/// old atk "3" and new atk "5" give +2, and old def "4" with no new def gives -4. Both rows
	/// must contain every key in attkeyArray.
	/// </summary>
	private void functionChangeAtt(Dictionary<string,string> oldDict,Dictionary<string,string> newDict){
		//装备变化计算
		Dictionary<string,string> attChangeDict = new Dictionary<string, string>();

		foreach (var item in GameManager.Instance.attkeyArray) {
			if (!oldDict [item].Equals (string.Empty) && !item.Equals ("coins")) {
				attChangeDict [item] = ((0 - int.Parse (oldDict [item])) + "");
			}
		}

		foreach (var item in GameManager.Instance.attkeyArray) {
			if (!newDict [item].Equals (string.Empty) && !item.Equals ("coins")) {
				int count = 0;
				if (attChangeDict.ContainsKey (item)) {
					count = int.Parse (attChangeDict [item]);
				}

				int tempCount = count + int.Parse (newDict [item]);

				attChangeDict [item] = tempCount + "";

				Debug.Log ("key is :" + item + "value :" + attChangeDict [item]);
			}
		}

		// CancelInvoke stops every pending Invoke on this component, including a running
		// destoryAtt timer, so the 1.5 s clear restarts from now.
		CancelInvoke ();

		int cellCount = 0;

		foreach (var item in attChangeDict.Keys) {

			GameManager.Instance._player.changeAtt (item, int.Parse (attChangeDict [item]));

			GameObject go = Instantiate (PrefabAtt);
			go.transform.SetParent (attPlane.transform);
			// Cells sit in two columns 200 apart, and each row is 60 higher. Example: cellCount 3
			// gives x 250, y 10.
			go.transform.localPosition = new Vector3 (50 + (cellCount % 2) * 200, -50 + (cellCount / 2) * 60, 0);
			go.transform.localScale = Vector3.one;
			go.GetComponent<attManager> ().keyname = item;
			int tempCount = int.Parse (attChangeDict [item] + "");
			go.GetComponent<attManager> ().addCount = tempCount;
			cellCount++;

		}

		// Invoke finds the method by its string name, so renaming destoryAtt breaks the cleanup.
		Invoke ("destoryAtt", 1.5f);

	}

	private void destoryAtt(){
		for (int i = 0; i < attPlane.transform.childCount; i++) {
			GameObject tempChild = attPlane.transform.GetChild (i).gameObject;
			Destroy (tempChild);
		}

	}

	/// <summary>
	/// Button handler: flips between "s" and "m", plays the matching button animation, then
	/// rebuilds the list.
	/// </summary>
	public void functionButton(){
		if (clothType.Equals ("s")) {
			buttonOBJ.GetComponent<Animator> ().SetTrigger ("buttonM");
			clothType = "m";
		} else {
			buttonOBJ.GetComponent<Animator> ().SetTrigger ("buttonS");
			clothType = "s";
		}

		initScrollviewWithSize (clothType);
	}

	//功能检测是否更换servent
	private void functionDress(Dictionary<string,string> selfDict){

		// Person 0 can never dress here; age level 1 can't wear "m" and age level 2 can't wear
		// "s". In those cases the size alert shows instead.
		if (GameManager.Instance._player.playerNormal._personId == 0 || 
			(GameManager.Instance._player.playerNormal._ageLevel == 1 && clothType.Equals ("m")||
				(GameManager.Instance._player.playerNormal._ageLevel == 2 && clothType.Equals ("s")))) {
			sizeAlert.SetActive (true);
			sizeAlert.GetComponent<Animator> ().SetTrigger ("popIn");
			return;
		}

		if (GameManager.Instance._player.playerNormal._year == 1 && GameManager.Instance._player.playerNormal._month <= 3) {
			sizeAlert.SetActive (true);
			sizeAlert.GetComponent<Animator> ().SetTrigger ("popIn");
			return;
		}

		// The old row is fetched while cloutID still holds the previous outfit, so the deltas
		// compare the previous outfit with the chosen one.
		Dictionary<string,string> oldDict = GameManager.Instance.getValueFromReward (GameManager.Instance._player.playerNormal._cloutID);
		Dictionary<string,string> newDict = GameManager.Instance.getValueFromReward (int.Parse (selfDict ["ID"]));

		//检查是否更换了pose

		string changePoseTarget = "models/playerModel_" +GameManager.Instance._player.playerNormal._personId + "_" + GameManager.Instance._player.playerNormal._ageLevel + "_" +int.Parse(selfDict["ID"]) ;
		// The old model is destroyed and a new one is loaded from the path with the chosen outfit
		// ID.
		Destroy (playerModel);
		playerModel = null;

		//已经更换为最新的Live2D模型
		playerModel = Instantiate (Resources.Load (changePoseTarget) as GameObject);
		playerModel.GetComponent<Transform> ().SetParent (protagonist.transform);
	
		if (GameManager.Instance._player.playerNormal._personId == 0) {
			playerModel.GetComponent<RectTransform> ().localScale = new Vector3 (140f, 140f, 140f);
			playerModel.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 60, 2000f);
		} else {
			if(GameManager.Instance._player.playerNormal._ageLevel == 1){
				playerModel.GetComponent<RectTransform> ().localScale = new Vector3 (320f, 320f, 320f);
				playerModel.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 280, 2000f);
			}else{
				playerModel.GetComponent<RectTransform> ().localScale = new Vector3 (300f, 300f, 300f);
				playerModel.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 160, 2000f);
			}
		}

		playerModel.GetComponent<live2dPlayer> ().isTouchPLay = false;

		//当前装备改变
		if (GameManager.Instance._player.playerNormal._cloutID != int.Parse (selfDict ["ID"])) {
			functionChangeAtt (oldDict, newDict);
		}

		int newDressID = int.Parse(selfDict["ID"]);

		Debug.Log ("你大爷的ID是多少" + newDressID);
		// The chosen outfit becomes the saved one, and Awake uses it on the next load.
		GameManager.Instance._player.playerNormal._cloutID = newDressID;
		GameManager.Instance._player.saveProfile ();

	}

	//检测检测是否购买或拥有
	private void functionAlert(Dictionary<string,string> selfDict,int needCount,int haveCount){
		//如果大小不符合
		if ((GameManager.Instance._player.playerNormal._ageLevel == 1 && clothType.Equals ("m")||
			(GameManager.Instance._player.playerNormal._ageLevel == 2 && clothType.Equals ("s")))) {
			// Only the age and size check applies here; unlike functionDress, person 0 isn't
			// blocked from previewing.
			sizeAlert.SetActive (true);
			sizeAlert.GetComponent<Animator> ().SetTrigger ("popIn");
			return;
		}

		if (GameManager.Instance._player.playerNormal._year == 1 && GameManager.Instance._player.playerNormal._month <= 3) {
			sizeAlert.SetActive (true);
			sizeAlert.GetComponent<Animator> ().SetTrigger ("popIn");
			return;
		}

		//检查是否更换了pose
		string changePoseTarget = "models/playerModel_" +GameManager.Instance._player.playerNormal._personId + "_" + GameManager.Instance._player.playerNormal._ageLevel + "_" +int.Parse(selfDict["ID"]) ;
		Debug.Log (changePoseTarget);
		// Previews the outfit on the model without changing cloutID or attributes.
		Destroy (playerModel);
		playerModel = null;

		//已经更换为最新的Live2D模型
		playerModel = Instantiate (Resources.Load (changePoseTarget) as GameObject);
		playerModel.GetComponent<Transform> ().SetParent (protagonist.transform);
	
		if (GameManager.Instance._player.playerNormal._personId == 0) {
			playerModel.GetComponent<RectTransform> ().localScale = new Vector3 (140f, 140f, 140f);
			playerModel.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 60, 2000f);
		} else {
			if(GameManager.Instance._player.playerNormal._ageLevel == 1){
				playerModel.GetComponent<RectTransform> ().localScale = new Vector3 (320f, 320f, 320f);
				playerModel.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 280, 2000f);
			}else{
				playerModel.GetComponent<RectTransform> ().localScale = new Vector3 (300f, 300f, 300f);
				playerModel.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 160, 2000f);
			}
		}

		playerModel.GetComponent<live2dPlayer> ().isTouchPLay = false;



		targetDict.Clear ();
		// The copy is what functionBuy and functionExchange later read as the pending item.
		targetDict = new Dictionary<string, string> (selfDict);

		popPanel.SetActive (true);
		popPanel.GetComponent<Animator> ().SetTrigger ("popIn");

		//文字替换
		poptext.GetComponent<Text> ().text = selfDict["dressDesc"];


		// Rows of type "piecesID" use the exchange button. It is enabled only when haveCount is
		// above 0 and at least needCount; for example, needing 10 with 7 held leaves it disabled.
		if (selfDict ["type"].Equals ("piecesID")) {
			popBuy.SetActive (false);
			popExchange.SetActive (true);

			if (haveCount == 0 || haveCount < needCount) {
				popExchange.GetComponent<Button> ().enabled = false;
				// Animator speed 0 freezes the button's animation while it is disabled.
				popExchange.GetComponent<Animator> ().speed = 0;
				popExchangeText.text = "<color=#ABABAB>兑换</color>";
			} else {
				popExchange.GetComponent<Button> ().enabled = true;
				popExchange.GetComponent<Animator> ().speed = 1;
				popExchangeText.text = "<color=#00CDFF>兑换</color>";
			}
		} else {
			popBuy.SetActive (true);
			popExchange.SetActive (false);

			bool isVip = false;

			// isVip is set true only for a vipshop row while vipDays is 0 or less, and that blocks
			// buying.
			if (selfDict ["type"].Equals ("vipshop")) {
				if (GameManager.Instance._player.playerForever._vipDays <= 0) {
					isVip = true;
				}
			} 


			if (haveCount == 0 || haveCount < needCount || isVip ) {
				popBuy.GetComponent<Button> ().enabled = false;
				popBuy.GetComponent<Animator> ().speed = 0;
				popBuyText.text = "<color=#ABABAB>购买</color>";
			} else {
				popBuy.GetComponent<Button> ().enabled = true;
				popBuy.GetComponent<Animator> ().speed = 1;
				popBuyText.text = "<color=#00CDFF>购买</color>";
			}
		}



	}

	/// <summary>
	/// popOut plays first; the panel is hidden 0.33 s later.
	/// </summary>
	public void functionRemoveALert(){
		popPanel.GetComponent<Animator> ().SetTrigger ("popOut");
		Invoke ("DeletAlert", 0.33f);
	}

	public void DeletAlert(){
		popPanel.SetActive (false);
		popBg.transform.localScale = Vector3.zero;
	}

	//大小不符合删除alert
	public void functionRemoveSizeAlert(){
		sizeAlert.GetComponent<Animator> ().SetTrigger ("popOut");
		Invoke ("deleteSizeAlert", 0.33f);
	}

	public void deleteSizeAlert(){
		sizeAlert.SetActive (false);
		sizeBg.transform.localScale = Vector3.zero;
	}



	/// <summary>
	/// The price comes from the reward row: coins are charged if present, otherwise diamond, never
	/// both. No balance check happens here; only the button state set in functionAlert gates the
	/// call.
	/// </summary>
	public void functionBuy(){
		int newDressID = int.Parse(targetDict["ID"]);
		Dictionary<string,string> newDict = new Dictionary<string, string> (GameManager.Instance.getValueFromReward (newDressID));
		if (!newDict ["coins"].Equals (string.Empty)) {
			GameManager.Instance._player.playerForever._gold -= int.Parse(newDict ["coins"]);
		} else if (!newDict ["diamond"].Equals (string.Empty)) {
			GameManager.Instance._player.playerForever._diamond -= int.Parse(newDict["diamond"]);
		}

		// Ownership is recorded before functionDress, then the list is rebuilt so the item shows
		// as owned with the dress handler.
		GameManager.Instance._player.playerForever._clothArray.Add (newDressID + "");
		functionDress (targetDict);
		functionRemoveALert ();
		initScrollviewWithSize (clothType);
		GameManager.Instance._player.saveProfile ();
		Debug.Log ("clothes buy now");
	}

	public void functionExchange(){
		int newDressID = int.Parse(targetDict["ID"]);
		Dictionary<string,string> newDict = new Dictionary<string, string>(GameManager.Instance.getValueFromReward (newDressID));
		int itemID = int.Parse(newDict ["piecesID"]);
		int needCount = int.Parse(newDict ["count"]);
		// Removes needCount of the piece item by adding a negative amount.
		GameManager.Instance._player.addItemWithIDNum (itemID, 0 - needCount);
		GameManager.Instance._player.playerForever._clothArray.Add (newDressID + "");
		functionDress (targetDict);
		functionRemoveALert ();
		initScrollviewWithSize (clothType);
		GameManager.Instance._player.saveProfile ();

	}

	public void functionToMain(){
		GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
		GameEnvironment.Instance.SceneManager.LoadScreen ("mainScene");
	}


	#endregion
}
