/*
 * Shows a masked failure panel with an opening tween; Continue hides the mask and returns to the
 * main scene, and Switch toggles the object and then calls OnOpen or OnHided.
 */
using UnityEngine;
using Utility;

public class PNAdFail : MonoBehaviour, IUIState
{
    public GameObject mask;
    public Transform twObj;

    public void OnClickContinue()
    {
        mask.SetActive(false);
        LevelLifeTime.Instance.levelCtrl.BackMainScene();
    }

    public void OnOpen()
    {
        mask.SetActive(true);
        Singleton<TweenerTools>.Instance.OpenTween(() => { },twObj,true);

    }

    public void OnHided()
    {

    }

    public void Switch(bool isOpen)
    {
        gameObject.SetActive(isOpen);
        if (isOpen)
        {
            OnOpen();
        }
        else
        {
            OnHided();
        }
     
    }
}
