/*
 * Plays a model motion by firing the Animator trigger of the same name.
 */
using UnityEngine;

//live2d模型 动作交给Animator
public class live2dPlayer : MonoBehaviour {

	public bool isTouchPLay;

	public void setMotion(string motionName){
		GetComponent<Animator> ().SetTrigger (motionName);
	}
}
