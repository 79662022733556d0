/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class pridelio_ios : MonoBehaviour {
    // Use this for initialization
    void Start () {
		
	}
	
    void Update () {
	}
}
