/*
 * Empty behaviour: Start and Update have no body, so attaching it does nothing.
 */
using UnityEngine;

public class dailyManager : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
