using UnityEngine;
using Utility;

/// <summary>
/// Shown when the level can't be passed any more: replay or back to the main scene.
/// </summary>
public class PNPassless : MonoBehaviour, IUIState
{
    public void Switch(bool isOpen)
    {
        gameObject.SetActive(isOpen);
    }

    public void OnClickReplay()
    {
        UPDLevel.instance.RePlayLogic(this);
    }

    public void OnClickBack()
    {
        Switch(false);
        UPDLevel.instance.BackMainScene();
    }
}
