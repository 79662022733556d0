/*
 * On start, writes keyname and the signed addCount into the Text: 0 shows as +0 and -3 as -3.
 */
using UnityEngine;
using UnityEngine.UI;

//属性变化显示
public class attManager : MonoBehaviour {

	public string keyname;
	public int addCount;

	void Start () {
		string sign = addCount >= 0 ? "+" : string.Empty;
		GetComponent<Text> ().text = keyname + " " + sign + addCount;
	}
}
