/*
 * Passes endAnimation calls on to MonsterAnimationEnd subscribers with empty arguments; with no
 * subscribers, nothing happens.
 */
using UnityEngine;
using System;

//怪物区域 攻击动画最后一帧调用endAnimation
public class monsterAreaManager : MonoBehaviour {

	public event EventHandler MonsterAnimationEnd;

	public void endAnimation(){
		if (MonsterAnimationEnd != null) {
			MonsterAnimationEnd (this, EventArgs.Empty);
		}
	}
}
