using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SimpleJSON;

public class titleManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
