/*
 * Fills a store entry from its inspector fields on start. The icon sprite comes from a folder
 * chosen by type, then the title, description and price text are set. The VIP marker is hidden for
 * entries that are not VIP.
 */
using UnityEngine;
using UnityEngine.UI;

public class storeItem : MonoBehaviour {

	public int ItemID = 0;
	public int giveGold = 0;
	public int giveDimaond = 0;
	public int spendGold = 0;
	public int spednDiamond = 0;
	public bool isVip = false;
	public string name;
	public string detail;
	public string type;
	public string spendStr;


	public GameObject iconObj;
	public GameObject titleObj;
	public GameObject detailsObj;
	public GameObject vipObj;
	public GameObject priceObj;
	public GameObject storeButton;

	// Use this for initialization
	void Start () {
		// For example, type coinShop with ItemID 3 loads store/coins_3. Any other type leaves the
		// icon unchanged.
		if (type == "itemShop") {
			iconObj.GetComponent<Image> ().sprite = Resources.Load (string.Format ("store/item_{0}", ItemID), typeof(Sprite)) as Sprite;
		} else if (type == "coinShop") {
			iconObj.GetComponent<Image> ().sprite = Resources.Load (string.Format ("store/coins_{0}", ItemID), typeof(Sprite)) as Sprite;
		} else if (type == "diamondShop") {
			iconObj.GetComponent<Image> ().sprite = Resources.Load (string.Format ("store/diamond_{0}", ItemID), typeof(Sprite)) as Sprite;
		}
		titleObj.GetComponent<Text>().text = name;
		detailsObj.GetComponent<Text>().text = detail;
		if(!isVip){
			vipObj.SetActive(false);
		}
		priceObj.GetComponent<Text>().text = spendStr;

	
	}

}
