/*
 * Keeps one background shown under this object: setting a new one hides the previous one, then
 * parents the new one here at zero local offset.
 */
using UnityEngine;

public class BackGroundCtrl : MonoBehaviour
{
    public GameObject lastObj;
    public void SetBackGround(GameObject bg)
    {
        if (lastObj != null)
        {
            lastObj.SetActive(false);
        }
        lastObj = bg;
        lastObj.SetActive(true);
        lastObj.transform.SetParent(transform);
        lastObj.transform.localPosition = Vector3.zero;
    }
}
