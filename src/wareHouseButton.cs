/*
 * Shows an item count as "x" plus the number on a warehouse slot, and hides the label and its
 * background when the count is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class wareHouseButton : MonoBehaviour {

	public GameObject visbText;
	public GameObject visbBg;
	public int itemID;
	public int itemNum;
	public int itenCanuse;

	// Use this for initialization
	void Start () {
		if (itemNum != 0) {
			visbText.GetComponent<Text> ().text = "x" + itemNum;
		} else if (visbText) {
			visbText.SetActive (false);
			visbBg.SetActive(false);
		}
	}

	public void setUnUse(){
		visbBg.SetActive(false);
	}
}
