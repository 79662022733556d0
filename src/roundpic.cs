/*
 * On start, moves itself under parentLayer, centres itself with unit scale, and loads its sprite
 * from the Resources path PicName; endAnimation later raises RoundPicEnd.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

//回合提示 动画最后一帧调用endAnimation
public class roundpic : MonoBehaviour {

	public string PicName;
	public GameObject parentLayer;

	public event EventHandler RoundPicEnd;

	void Start () {
		transform.SetParent (parentLayer.transform);
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		GetComponent<Image> ().sprite = Resources.Load (PicName, typeof(Sprite)) as Sprite;
	}

	public void endAnimation(){
		if (RoundPicEnd != null) {
			RoundPicEnd (this, EventArgs.Empty);
		}
	}
}
