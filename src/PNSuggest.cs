using UnityEngine;
using Utility;

/// <summary>
/// Suggests the hint: take it, or close.
/// </summary>
public class PNSuggest : MonoBehaviour, IUIState
{
    public void Switch(bool isOpen)
    {
        gameObject.SetActive(isOpen);
    }

    public void OnClickHint()
    {
        Switch(false);
        UPDLevel.instance.leveltip.TipBtn();
    }

    public void OnClickClose()
    {
        AudioManager.Instance.PlayAudion(AudionClipName.Click_7.ToString());
        Switch(false);
    }
}
