using UnityEngine;
using UnityEngine.UI;

//课程条 科目 课程 度假
public class classMenuManager : MonoBehaviour {

	public string type;
	public int ClassSpriteID;
	public GameObject objFather;
	public int rewardID;

	void Start () {
		GetComponent<Image> ().sprite = Resources.Load (string.Format ("choosePassDay/st_{0}", ClassSpriteID), typeof(Sprite)) as Sprite;
		GetComponent<Button> ().onClick.AddListener (functionClick);
	}

	public void functionClick(){
		//工作计划里只显示
		if (objFather == null) {
			return;
		}
		choosePassDayManager father = objFather.GetComponent<choosePassDayManager> ();
		if (type == "subject") {
			father.functionTocalssWithType (ClassSpriteID);
			return;
		}
		//第一年前三个月不能上课
		if (GameManager.Instance._player.playerNormal._year == 1 && GameManager.Instance._player.playerNormal._month <= 3) {
			father.AlertInit (ClassSpriteID);
			return;
		}
		father.functionClass (ClassSpriteID, rewardID != 0 ? rewardID : nowLevelID ());
	}

	//当前等级：第一个还没上满10次的等级
	private int nowLevelID(){
		int levels = 0;
		if (type == "class") {
			levels = 3;
		} else if (type == "work") {
			levels = 2;
		}
		int levelID = ClassSpriteID;
		while (levelID < ClassSpriteID + levels && GameManager.Instance._player.playerNormal._passClassDict.ContainsKey (levelID)
			&& GameManager.Instance._player.playerNormal._passClassDict [levelID] >= 10) {
			levelID++;
		}
		return levelID;
	}
}
