/*
 * On each left mouse release, spawns the particle/inputEffect prefab under this object at the raw
 * mouse coordinates shifted by 100 on x and y and set at z -1; the camera conversion is only
 * logged.
 */
using UnityEngine;
using UnityEngine.UI;

public class effectManmager : MonoBehaviour {

	public Camera thisCamera;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	public void Update () {
		if (Input.GetMouseButtonUp (0)) {
			Vector2 mousePos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
			Debug.Log (mousePos);
			Vector3 screenPos = thisCamera.WorldToScreenPoint (new Vector3 (mousePos.x, mousePos.y, 0f));
			Debug.Log ("呵呵呵" + screenPos);
			string effectPath = "particle/inputEffect";
			GameObject effectObj = Instantiate (Resources.Load (effectPath) as GameObject);
			effectObj.transform.SetParent (gameObject.transform);
			effectObj.transform.localScale = Vector3.one;
			effectObj.transform.localPosition = new Vector3 (mousePos.x + 100f, mousePos.y + 100f, -1f);
		}
	}
}
