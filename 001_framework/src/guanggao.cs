/*
 * Every frame, this object is shown only while pridelio_Native.openADGift returns true.
 */
using UnityEngine;
using UnityEngine.UI;
public class guanggao : MonoBehaviour
{
    void Update()
    {
        if (!pridelio_Native.openADGift())
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
