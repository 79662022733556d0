/*
 * Polls the Animator each fixed step. Time in tuo_idle counts lifeTime down until canendOver is
 * set, and finishing the tuo_out clip sets endOver.
 */
using UnityEngine;
using DG.Tweening;
using SimpleJSON;

public class tuoluoItem : MonoBehaviour {
	public int lifeTime;
	public bool beganOver;
	public bool canendOver;
	public bool endOver;
	private int pertime = 0;
	public bool isHandle =false;
	private AnimatorStateInfo animatorInfo;
	

	// Use this for initialization
	void Start () {

		animatorInfo = gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);

	}
	public void begenOverF(){
		Debug.Log ("2heheheheheheheheheeeeeeeeeee");
		beganOver = true;
	}
	public void endOverF(){
		Debug.Log ("3heheheheheheheheheeeeeeeeeee");
		endOver = true;
	}
	void FixedUpdate () {

		animatorInfo = gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
		if (animatorInfo.IsName ("tuo_idle")) {
			Debug.Log ("2heheheheheheheheheeeeeeeeeee");
			beganOver = true;
			pertime++;
			// Every 50 idle ticks take one from lifeTime. For example, lifeTime 2 reaches -1 after
			// 150 ticks, and canendOver is set at 200.
			if (pertime == 50) {
				pertime = 0;
				if (lifeTime >= 0) {
					lifeTime--;
				} else {
					Debug.Log ("heheheheheheheheheeeeeeeeeee");
					canendOver = true;
			
				}
			}
		} else if (animatorInfo.normalizedTime > 1.0f && animatorInfo.IsName ("tuo_out")) {
			endOverF ();
		}
	}
}
