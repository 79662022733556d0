/*
 * A wardrobe item: initUi loads the icon by clothID, shows detail, and records the item's price
 * and how much of that currency the player holds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//衣柜里的衣服
public class itemCloth : MonoBehaviour {

	public Dictionary<string,string> selfDict = new Dictionary<string, string> ();
	public int clothID;
	public string detail;
	//需要的金币 钻石 碎片
	public int needValueCount;
	//拥有的金币 钻石 碎片
	public int haveValueCount;

	public GameObject iconObj;
	public GameObject detailObj;

	public void initUi(){
		iconObj.GetComponent<Image> ().sprite = Resources.Load (string.Format ("clothes/icon_{0}", clothID), typeof(Sprite)) as Sprite;
		detailObj.GetComponent<Text> ().text = detail;

		//和购买 兑换一样 先金币 再钻石 再碎片
		Dictionary<string,string> rewardDict = GameManager.Instance.getValueFromReward (clothID);
		// The first price that is not empty decides the currency: coins first, then diamonds, then
		// pieces. If all three are empty, both counts keep their previous values.
		if (!rewardDict ["coins"].Equals (string.Empty)) {
			needValueCount = int.Parse (rewardDict ["coins"]);
			haveValueCount = GameManager.Instance._player.playerForever._gold;
		} else if (!rewardDict ["diamond"].Equals (string.Empty)) {
			needValueCount = int.Parse (rewardDict ["diamond"]);
			haveValueCount = GameManager.Instance._player.playerForever._diamond;
		} else if (!rewardDict ["piecesID"].Equals (string.Empty)) {
			// For pieces, the price is stored under count, and the amount held is the player's
			// item count for piecesID.
			needValueCount = int.Parse (rewardDict ["count"]);
			haveValueCount = GameManager.Instance._player.getItemNumWithID (int.Parse (rewardDict ["piecesID"]));
		}
	}
}
