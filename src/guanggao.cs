/*
 * Every frame, this button is shown and pressable only while pridelio_Native.openADGift returns true.
 * Its image and button are switched, not the object, so Update keeps running to show it again.
 */
using UnityEngine;
using UnityEngine.UI;
public class guanggao : MonoBehaviour
{
    void Update()
    {
        if (!pridelio_Native.openADGift())
        {
            GetComponent<Image>().enabled = false;
            GetComponent<Button>().enabled = false;
        }
        else
        {
            GetComponent<Image>().enabled = true;
            GetComponent<Button>().enabled = true;
        }
    }
}
