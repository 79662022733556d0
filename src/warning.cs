/*
 * removeSelf destroys the GameObject this component is attached to.
 */
using UnityEngine;

public class warning : MonoBehaviour {

	public void removeSelf(){
		Destroy(this.gameObject);
	}
}
