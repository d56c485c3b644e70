using System.Collections;
using UnityEngine;
using Utility;

/// <summary>
/// A short message that shows for a moment and goes away by itself.
/// </summary>
public class BubblingHintPanel : UIPanelDecorator
{
    public UILabel content;
    public float showTime = 2f;

    /// <summary>
    /// args, if any, fill the {0}, {1}... of the language text.
    /// </summary>
    public static void ShowBubbilingHint(int textId, params string[] args)
    {
        SingletonMonoBehaviour<UIManager>.Instance.OpenPanelFromBundle("BubblingHintPanel", PanelOpenType.PopUp, false, (UIPanelDecorator upd) =>
        {
            BubblingHintPanel panel = (BubblingHintPanel)upd;
            string text = Singleton<RTDataManager>.Instance.GetLanguageTxtById(textId);
            panel.content.text = args.Length > 0 ? string.Format(text, args) : text;
            // A bubble already showing takes the new text and shows it for the full time.
            panel.StopAllCoroutines();
            panel.StartCoroutine(panel.HideLater());
        });
    }

    private IEnumerator HideLater()
    {
        yield return new WaitForSeconds(showTime);
        SingletonMonoBehaviour<UIManager>.Instance.HidePanel(this, PanelHideType.Destroy);
    }
}
