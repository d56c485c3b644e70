using UnityEngine;
using Utility;

/// <summary>
/// The pause panel: go on, replay, or back to the main scene.
/// </summary>
public class PNPause : MonoBehaviour, IUIState
{
    public void Switch(bool isOpen)
    {
        gameObject.SetActive(isOpen);
    }

    public void OnClickContinue()
    {
        AudioManager.Instance.PlayAudion(AudionClipName.Click_7.ToString());
        Switch(false);
        UPDLevel.instance.BackToLevel();
        UPDLevel.instance.pnLevel.ShowButtonAnim(true);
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
