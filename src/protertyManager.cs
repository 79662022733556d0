/*
 * Shows the player's stats screen. Awake picks a character model prefab from the player's
 * personId, ageLevel and cloutID, parents it under live2dmodelOBj and sizes it case by case. Start
 * fills in the name and position title, writes each stat value and slides its bar mask, then shows
 * affection counts for six NPCs. functionBack returns to MainScene, and functionEgg opens an
 * exchange screen after fifteen taps.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class protertyManager : MonoBehaviour
{
    public List<Image> maskArray = new List<Image>();
    public List<Text> textArray = new List<Text>();
	public List<GameObject> chaArray = new List<GameObject>();
	public List<Text> heartArray = new List<Text>();

	public GameObject gName,gPosition,gPostionOBJ;

	public GameObject live2dmodelOBj;
	private GameObject live2dmodel;

	private List<string> tempKeys = new List<string>();

	public int colorEggNum = 0;

	private void Awake(){

		// The path is models/playerModel_{personId}_{ageLevel}_{cloutID}; for example, person 1,
		// age 2 and cloutID 3 give models/playerModel_1_2_3.
		string modelName = "models/playerModel_"+GameManager.Instance._player.playerNormal._personId+"_"+GameManager.Instance._player.playerNormal._ageLevel + "_"+GameManager.Instance._player.playerNormal._cloutID;

		// During the first three months of year 1, this default model replaces the built path.
		if(GameManager.Instance._player.playerNormal._month<=3 && GameManager.Instance._player.playerNormal._year ==1){
			modelName = "models/playerModel_0";
		}

		live2dmodel = Object.Instantiate (Resources.Load(modelName) as GameObject);
		live2dmodel.GetComponent<Transform> ().SetParent (live2dmodelOBj.transform);

		// Person 0 gets its own scale and lift. Otherwise age level 1 uses scale 320, and every
		// other case uses 300.
		if(GameManager.Instance._player.playerNormal._personId ==0){
			live2dmodel.GetComponent<RectTransform> ().localScale = new Vector3 (140, 140, 140);
			live2dmodel.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 214, 2000);
		}else if(GameManager.Instance._player.playerNormal._ageLevel == 1){
			live2dmodel.GetComponent<RectTransform> ().localScale = new Vector3 (320, 320, 320);
			live2dmodel.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 400, 2000);
		}
		else{
			live2dmodel.GetComponent<RectTransform> ().localScale = new Vector3 (300, 300, 300);
			live2dmodel.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 200, 2000);
		}

		// Touch playback is turned off for the model on this screen.
		live2dmodel.GetComponent<live2dPlayer> ().isTouchPLay = false;
	}
	
	void Start () {

		pridelio_Native.HideAD ();

		if(GameManager.Instance._player.playerNormal._personId ==1)
		{
			gName.GetComponent<Text> ().text = GameManager.Instance._player.playerForever._boyName;
		}
		else 
		{
			gName.GetComponent<Text> ().text = GameManager.Instance._player.playerForever._girlName;
		}

		// An empty position id hides the title row. Otherwise the first positionList entry with a
		// matching positionID sets the title; if nothing matches, the text is left as it was.
		if (GameManager.Instance._player.playerNormal._position == string.Empty) {
			gPostionOBJ.SetActive (false);
		} else {
			foreach(Dictionary<string,string> tempDict in GameManager.Instance.positionList){
				if(tempDict["positionID"].Equals(GameManager.Instance._player.playerNormal._position)){
					gPosition.GetComponent<Text> ().text = tempDict ["name"];
					break;
				}
			}
		}
			

		// Works on a copy of the shared key list, so removing "coins" and "hp" does not change
		// GameManager's list.
		tempKeys.AddRange (GameManager.Instance.attkeyArray);
		tempKeys.Remove ("coins");
		tempKeys.Remove ("hp");

		// Each key writes to a fixed slot, so key order does not matter. Keys with no branch, and
		// slots whose key is missing, are left unchanged.
		foreach(string key in tempKeys){

			if(key.Equals("energy")){
				textArray [0].text = GameManager.Instance._player.playerNormal._energy.ToString();
				// Most stats are scaled against 999, and attack and defence against 9999; 500
				// energy gives a scale of about 0.5.
				changeX (maskArray [0], GameManager.Instance._player.playerNormal._energy/999.0f);

			}else if(key.Equals("tired")){
				textArray [1].text = GameManager.Instance._player.playerNormal._tired.ToString();
				changeX (maskArray [1], GameManager.Instance._player.playerNormal._tired/999.0f);

			}else if(key.Equals("sorcery")){
				textArray [2].text = GameManager.Instance._player.playerNormal._sorcery.ToString();
				changeX (maskArray [2], GameManager.Instance._player.playerNormal._sorcery/999.0f);
			
			}else if(key.Equals("patron")){
				textArray [3].text = GameManager.Instance._player.playerNormal._patron.ToString();
				changeX (maskArray [3], GameManager.Instance._player.playerNormal._patron/999.0f);
			
			}else if(key.Equals("patience")){
				textArray [4].text = GameManager.Instance._player.playerNormal._patience.ToString();
				changeX (maskArray [4], GameManager.Instance._player.playerNormal._patience/999.0f);
			}else if(key.Equals("stateliness")){
				textArray [5].text = GameManager.Instance._player.playerNormal._stateliness.ToString();
				changeX (maskArray [5], GameManager.Instance._player.playerNormal._stateliness/999.0f);
			}else if(key.Equals("manner")){
				textArray [6].text = GameManager.Instance._player.playerNormal._manner.ToString();
				changeX (maskArray [6], GameManager.Instance._player.playerNormal._manner/999.0f);
			}else if(key.Equals("charm")){
				textArray [7].text = GameManager.Instance._player.playerNormal._charm.ToString();
				changeX (maskArray [7], GameManager.Instance._player.playerNormal._charm/999.0f);
			}else if(key.Equals("body")){
				textArray [8].text = GameManager.Instance._player.playerNormal._body.ToString();
				changeX (maskArray [8], GameManager.Instance._player.playerNormal._body/999.0f);
			}else if(key.Equals("face")){
				textArray [9].text = GameManager.Instance._player.playerNormal._face.ToString();
				changeX (maskArray [9], GameManager.Instance._player.playerNormal._face/999.0f);	
			}else if(key.Equals("attack")){
				textArray [10].text = GameManager.Instance._player.playerNormal._attack.ToString();
				changeX (maskArray [10], GameManager.Instance._player.playerNormal._attack/9999.0f);
			
			}else if(key.Equals("defence")){
				textArray [11].text = GameManager.Instance._player.playerNormal._defence.ToString();
				changeX (maskArray [11], GameManager.Instance._player.playerNormal._defence/9999.0f);
			}
		}

		// Affection values for NPCs 6 to 11 fill slots 0 to 5, so slot i uses sprite
		// bg_stat_cha{i+6}.
		List<int> npcheart = new List<int>();

		npcheart.Add(GameManager.Instance._player.playerNormal._npc6);
		npcheart.Add(GameManager.Instance._player.playerNormal._npc7);
		npcheart.Add(GameManager.Instance._player.playerNormal._npc8);
		npcheart.Add(GameManager.Instance._player.playerNormal._npc9);
		npcheart.Add(GameManager.Instance._player.playerNormal._npc10);
		npcheart.Add(GameManager.Instance._player.playerNormal._npc11);

		for(int i = 0; i < npcheart.Count; i++)
		{
			Debug.Log ("npcheaert = "+ npcheart[i]);
			// A value of 1 or more shows that NPC's portrait and number; 0 or less shows the
			// shared placeholder with no number.
			if(npcheart[i]>=1)
			{
				chaArray [i].GetComponent<Image> ().sprite = Resources.Load(string.Format("stat/bg_stat_cha{0}",i+6), typeof(Sprite)) as Sprite;
				heartArray [i].text = npcheart[i].ToString();
			}
			else
			{
				chaArray [i].GetComponent<Image> ().sprite = Resources.Load("stat/bg_stat_chax", typeof(Sprite)) as Sprite;
				heartArray [i].text = string.Empty;
			}
		}
		pridelio_Native.HideAD ();
	}

    /// <summary>
    /// Moves the mask sideways by its width times scale, minus a fixed 54, and zeroes y and z; a
    /// 200-wide mask at scale 0.5 sits at x = 46.
    /// </summary>
    private void changeX(Image mask, float scale)
    {
        Vector2 temp = mask.GetComponent<RectTransform>().sizeDelta;
        float x = temp.x * scale;
        mask.GetComponent<RectTransform>().localPosition = new Vector3(x - 54, 0, 0);
    }

    public void functionBack()
    {
        GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
        GameEnvironment.Instance.SceneManager.LoadScreen("MainScene");
    }

	public void functionEgg(){
		
		Debug.Log ("兑换码");

		// Counts taps on this screen. The 15th tap opens the exchange screen and resets the count
		// to 0.
		this.colorEggNum += 1;

		if (colorEggNum == 15) {
			colorEggNum = 0;
			Debug.Log ("兑换码");
			pridelio_Native.ShowExchange ();
		} 
	}
}
