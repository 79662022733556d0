/*
 * Holds three public integers on a GameObject; it has no behaviour of its own.
 */
using UnityEngine;

public class menuData : MonoBehaviour {

    public int DataID;
    public int DataGO;
    public int saveEventID;
}
