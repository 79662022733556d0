/*
 * Event data that tells listeners whether the player won a monster fight.
 */
using UnityEngine;
using System;

public class attackMonsterFin : EventArgs {

	private bool _isWin;
	public attackMonsterFin(bool isWin){
		_isWin = isWin;
	}

	public bool haveWin{
		get{ return _isWin; }
	}
}
