/*
 * Holds a gallery cell's CG ID and unlock text; Start shows nameStr in NameText when that field is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class photoMenuItem : MonoBehaviour {
    //需要解锁条件;

    public string unlockStr;
    public int CGID;

    //如果是结尾相册 类型
    public Text NameText;
    public string nameStr = string.Empty;
    void Start()
    {
        if(NameText)
        NameText.text = nameStr;
    }
}
