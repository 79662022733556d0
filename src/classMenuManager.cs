/*
 * A subject, class or work entry. It loads its sprite by ClassSpriteID and, when clicked, hands
 * off to the choosePassDayManager on objFather. A subject opens its list. Any other entry shows an
 * alert during the first three months of year one, or when its place's visit event has not been
 * recorded. Otherwise it starts with rewardID, or with the current level when rewardID is 0.
 */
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
			father.functionToClassWithType (ClassSpriteID);
			return;
		}
		//第一年前三个月不能上课
		if (GameManager.Instance._player.playerNormal._year == 1 && GameManager.Instance._player.playerNormal._month <= 3) {
			father.AlertInit (ClassSpriteID);
			return;
		}
		//去过地点才开放的打工
		string visitEvent = visitEventID ();
		if (visitEvent != string.Empty && !GameManager.Instance._player.playerNormal._eventArray.Contains (visitEvent)) {
			father.AlertInit (ClassSpriteID);
			return;
		}
		father.functionClass (ClassSpriteID, rewardID != 0 ? rewardID : nowLevelID ());
	}

	//去过那个地点时记下的事件，其他课程没有
	private string visitEventID(){
		switch (ClassSpriteID) {
		case 28:
			return "135";//黎宫
		case 31:
			return "136";//大殿
		case 34:
			return "137";//破庙 第二年
		case 37:
			return "138";//天坛
		case 40:
			return "139";//破庙 第三年
		}
		return string.Empty;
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
		// Example: a class at 10 whose level 10 has 10 passes and level 11 has 4 gives 11. If
		// levels 10–12 all have 10 or more, it gives 13, one past the range. A missing key counts
		// as not full, and any type other than class or work always gives ClassSpriteID.
		while (levelID < ClassSpriteID + levels && GameManager.Instance._player.playerNormal._passClassDict.ContainsKey (levelID)
			&& GameManager.Instance._player.playerNormal._passClassDict [levelID] >= 10) {
			levelID++;
		}
		return levelID;
	}
}
