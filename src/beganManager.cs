/*
 * Initializes DOTween when the scene starts; startGameButton sets the transition prefab first,
 * then loads MainScene through the shared scene manager.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class beganManager : MonoBehaviour {

	public GameObject MainCamera;

	void Start () {
		DOTween.Init (true,true,LogBehaviour.Verbose);
	}

	public void startGameButton(){

		GameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/botransform";
		GameEnvironment.Instance.SceneManager.LoadScreen("MainScene");
	}

}
