/*
 * Returns crit, normal or miss from the sword's x distance to each area's centre. The critical
 * area is checked first, so a point inside both counts as crit.
 */
using UnityEngine;

//剑的位置 暴击区 普通区 没打中
public class swordCollider : MonoBehaviour {

	public GameObject criticalArea;
	public GameObject normalArea;

	public string getMoveType(){
		if (isOver (criticalArea)) {
			return "crit";
		}
		if (isOver (normalArea)) {
			return "normal";
		}
		return "miss";
	}

	private bool isOver(GameObject area){
		// Example: a width of 300 at scale 1 accepts up to 150 from the centre; only x is
		// compared.
		float half = area.GetComponent<BoxCollider> ().size.x * area.transform.lossyScale.x / 2f;
		return System.Math.Abs (transform.position.x - area.transform.position.x) <= half;
	}
}
