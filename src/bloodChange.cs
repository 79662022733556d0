/*
 * On start, shows addScore, moves the object up by riseY over riseTime seconds with a DOTween
 * tween, and destroys it when the move ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//扣血数字 上升后消失
public class bloodChange : MonoBehaviour {

	public int addScore;
	public float riseY = 60f;
	public float riseTime = 0.6f;

	void Start () {
		GetComponent<Text> ().text = addScore.ToString ();
		transform.DOLocalMoveY (transform.localPosition.y + riseY, riseTime).OnComplete (() => {
			Destroy (gameObject);
		});
	}
}
