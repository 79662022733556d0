/*
 * Sizes the Content list at start to hold itemsCount rows of itemPrefab's height; with the default
 * of 10 and a prefab 80 high, the height is 800.
 */
using System.Collections.Generic;
using UnityEngine;

public class taskManager : MonoBehaviour {

    public GameObject Content;
    public GameObject itemPrefab;

    public int itemsCount = 10;

    public List<GameObject> items = new List<GameObject>();

    // Use this for initialization
    void Start () {
        initData();
    }

    private void initData(){

        Vector2 itemSize = itemPrefab.GetComponent<RectTransform>().sizeDelta;

        Content.GetComponent<RectTransform>().sizeDelta = new Vector2(0,itemSize.y * itemsCount);
        
    }

	
    public void RemoveItem(GameObject t){
        
    }
}
