/*
 * Raises animationEnd with this object's type and ID; when nothing is subscribed, the call does
 * nothing.
 */
using UnityEngine;
using System;

//课程动画 动画最后一帧调用endAnimation
public class animtionEvent : MonoBehaviour {

	public string type;
	public int ID;

	public event endCompleteAnimation animationEnd;

	public void endAnimation(){
		if (animationEnd != null) {
			animationEnd (this, new animationFin (type, ID));
		}
	}
}
