/*
 * Walks a character along a chain of map tiles. Start loads the "adventure" CSV table, creates one
 * tile per entry in mapPosition with 1-based ids, and places the character above the first tile.
 * Three seconds later it calls nextStep, which advances stepNum by one and tweens the character to
 * that tile. The tween's completion callback calls nextStep again until stepNum reaches
 * targetStepNum or the last tile, then passes the reached tile's itemData to doSomething.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;


public class adventureManager : MonoBehaviour {

	public GameObject prefabMapItem;
	public GameObject mapitemsArray;
	public GameObject littleGirl;
	public List<Vector3> mapPosition = new List<Vector3>();

	private GameObject person;

	public float moveStepTime = 1f;

	private List<GameObject> stepsArray = new List<GameObject>();
	private Dictionary<string,Dictionary<string,string>> itemDicts = new Dictionary<string,Dictionary<string,string>>();


	/// <summary>
	/// 1-based index of the tile the character stands on or is moving to; it matches the itemId
	/// that initMap gives each tile.
	/// </summary>
	private int stepNum = 1;
	private int targetStepNum = 1;

	void initData(){

		DOTween.Init (true, true, LogBehaviour.Verbose);

		loadCsv load = new loadCsv ();
		itemDicts.Clear ();
		itemDicts = load.readCSVForDict ("adventure");

		stepNum = 1;
		// With stepNum 1 and target 3, nextStep runs twice: once to tile 2, then to tile 3, where
		// it stops.
		targetStepNum = 3;
	}

	void initMap(){

		for (int i = 0; i < mapPosition.Count; i++) {
		
			GameObject temp = Object.Instantiate (prefabMapItem);
			temp.transform.SetParent (mapitemsArray.transform);
			temp.transform.localScale = Vector3.one;

			temp.transform.localPosition = mapPosition [i];
		
			Sprite stepSprite = Resources.Load (string.Format ("eventRes/Q{0}", i + 1), typeof(Sprite)) as Sprite;

			temp.GetComponent<Image> ().sprite = stepSprite;
			temp.GetComponent<Image> ().SetNativeSize ();
			temp.GetComponent<mapitem> ().itemId = i + 1;
			stepsArray.Add (temp);

		}

		person = Object.Instantiate (littleGirl);
		person.transform.SetParent (mapitemsArray.transform);
		Vector3 girlPosition = mapPosition[0];

		// nextStep lifts and offsets each target tile the same way, so the y comparison there
		// lines up with this start position.
		girlPosition.z = -1;
		girlPosition.y += 70;
		person.transform.localPosition = girlPosition;
		person.transform.localScale = new Vector3(96,96,1);
	}

	void nextStep(){

		stepNum += 1;
		GameObject tempobj = searchStepWithNum (stepNum);
		Vector3 temp = tempobj.transform.localPosition;
		temp.y += 70;
		temp.z = -1;

		Vector3 nowPosition = person.transform.localPosition;
		// This is an exact float comparison, so only tiles with identical y in mapPosition use the
		// "ce" trigger. The 180-degree flip happens only on rightward moves, and rotation is reset
		// only when the walk stops.
		if(nowPosition.y == temp.y){
		
			if(temp.x > nowPosition.x){
				person.transform.localRotation = Quaternion.Euler(0,180,0);
			}

			person.GetComponent<Animator>().SetTrigger("ce");
		}
		else{
			person.GetComponent<Animator>().SetTrigger("front");
		}
		person.transform.DOLocalMove (temp, moveStepTime,false).onComplete = delegate() {
			if(stepNum == targetStepNum || stepNum == mapPosition.Count){
				person.GetComponent<Animator>().SetTrigger("idle");
				person.transform.localRotation = Quaternion.Euler(0,0,0);
				//寻找好了如该做什么
				doSomething(tempobj.GetComponent<mapitem>().itemData);
			}
			else{
				nextStep ();
			}
		};
	}

	private GameObject searchStepWithNum(int whichId){
		foreach (GameObject temp in stepsArray) {
			if(temp.GetComponent<mapitem>().itemId == whichId){
				return temp;
			}
		}
		return null;
	}

	void doSomething(Dictionary<string,string> dict){
		Debug.Log ("hehehehe");
	}

	// Use this for initialization
	void Start () {

		initData ();
		initMap ();
	
		Invoke ("nextStep", 3.0f);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
