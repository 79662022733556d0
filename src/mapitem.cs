/*
 * Attaches an integer id and a string-to-string data dictionary to a GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class mapitem : MonoBehaviour
{

    public int itemId;
    public  Dictionary<string, string> itemData = new Dictionary<string, string>();
    
}
