/*
 * Fills ItemArray with menu buttons at start. It builds eight class entries when isClassOrWokt is
 * true and six work entries otherwise, each tagged with its type and a sprite ID from the matching
 * array.
 */
using UnityEngine;

public class workPlanManager : MonoBehaviour {

    public bool isClassOrWokt;
    public GameObject prefMenu;
    public GameObject ItemArray;

    public GameObject touchScreen;

    /// <summary>
    /// Sprite IDs, one button per entry; workArray is used the same way.
    /// </summary>
    public int[] classArray = new int[8]{1,5,9,13,17,21,25,29};
    public int[] workArray = new int[6]{33,35,37,39,41,43};

	// Use this for initialization
	void Start () {

        initUI();

	}

    /// <summary>
    /// Only hides touchScreen.
    /// </summary>
    public void delete(){
        touchScreen.SetActive(false);
    }

    void initUI(){
        if (isClassOrWokt){
            for(int i = 0; i < classArray.Length;++i){
                GameObject obj = Instantiate(prefMenu);
                obj.GetComponent<classMenuManager>().type = "class";
                obj.GetComponent<classMenuManager>().ClassSpriteID = classArray[i];
                obj.transform.SetParent(ItemArray.transform); 
                obj.transform.localScale = Vector3.one;
                // Four-column grid, 152 apart from x 156, with rows 144 apart going down from y
                // 228: i = 5 lands at x 308, y 84.
                obj.transform.localPosition = new Vector3(156 + 152 * (i % 4),228 - 144 * (i / 4),1);




            }
        }else{
           for(int i = 0 ; i < workArray.Length ; ++i){
               GameObject obj = Instantiate(prefMenu);
               obj.GetComponent<classMenuManager>().type = "work";
               obj.GetComponent<classMenuManager>().ClassSpriteID = workArray[i];
                obj.transform.SetParent(ItemArray.transform); 
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = new Vector3(156 + 152 * (i % 4),228 - 144 * (i / 4),1);
            }
            

        }
    }

     
}
