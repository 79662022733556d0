/*
 * A component with no behaviour that only holds a type string and an integer ID set in the
 * inspector.
 */
using UnityEngine;

public class attbuttonManager : MonoBehaviour {

	public string Stype;
	public int sID;

}
