/*
 * Passes two animation-event calls on to two events: weekAnimationEnd raises ChangeChooseSubject
 * and weekBackAnimationEnd raises ChangeChooseBool, both with empty arguments and skipped when
 * nothing is subscribed.
 */
using UnityEngine;
using System;

//选周动画 动画最后一帧调用
public class ccospassAnimation : MonoBehaviour {

	public event EventHandler ChangeChooseSubject;
	public event EventHandler ChangeChooseBool;

	//week1到week4结束 弹出科目
	public void weekAnimationEnd(){
		if (ChangeChooseSubject != null) {
			ChangeChooseSubject (this, EventArgs.Empty);
		}
	}

	//week1Back到week4Back结束 可以再选周
	public void weekBackAnimationEnd(){
		if (ChangeChooseBool != null) {
			ChangeChooseBool (this, EventArgs.Empty);
		}
	}
}
