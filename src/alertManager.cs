/*
 * Fills and closes a popup: changeStr writes visibleString into the text, setBegin sets the
 * background's scale to zero, and functionRemoveAlert plays popOut and then hides the object.
 */
using UnityEngine;
using UnityEngine.UI;

//课程说明弹窗
public class alertManager : MonoBehaviour {

	public string visibleString;
	public GameObject alertText;
	public GameObject alertBg;

	public void changeStr(){
		alertText.GetComponent<Text> ().text = visibleString;
	}

	//popIn从零开始
	public void setBegin(){
		alertBg.transform.localScale = Vector3.zero;
	}

	public void functionRemoveAlert(){
		GetComponent<Animator> ().SetTrigger ("popOut");
		// The 0.33 s delay lets popOut play before the object is deactivated.
		Invoke ("deletAlert", 0.33f);
	}

	void deletAlert(){
		gameObject.SetActive (false);
	}
}
