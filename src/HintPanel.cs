using System;
using Utility;

/// <summary>
/// Question dialog: a text and two buttons, each with the language text of its id. The host's
/// "call" or an NGUI button sends OnClickOk / OnClickCancel to the panel's root; the callback gets
/// true for OK, false for cancel, once.
/// </summary>
public class HintPanel : UIPanelDecorator
{
    public UILabel content;
    public UILabel okLabel;
    public UILabel cancelLabel;
    private Action<bool> callBack;

    public static void OpenHintPanel(int contentId, Action<bool> callBack, int okId, int cancelId)
    {
        Open("HintPanel", contentId, callBack, okId, cancelId);
    }

    /// <summary>
    /// Opens the view of that name, whose root holds a HintPanel (or subclass), and fills it.
    /// </summary>
    protected static void Open(string viewName, int contentId, Action<bool> callBack, int okId, int cancelId)
    {
        SingletonMonoBehaviour<UIManager>.Instance.OpenPanelFromBundle(viewName, PanelOpenType.PopUp, false, (UIPanelDecorator upd) =>
        {
            SingletonMonoBehaviour<UIManager>.Instance.OpenUICamareEvent();
            RTDataManager rt = Singleton<RTDataManager>.Instance;
            HintPanel panel = (HintPanel)upd;
            panel.content.text = rt.GetLanguageTxtById(contentId);
            panel.okLabel.text = rt.GetLanguageTxtById(okId);
            panel.cancelLabel.text = rt.GetLanguageTxtById(cancelId);
            panel.callBack = callBack;
        });
    }

    public void OnClickOk()
    {
        Close(true);
    }

    public void OnClickCancel()
    {
        Close(false);
    }

    /// <summary>
    /// The panel is gone before the callback runs, so the callback may open another dialog.
    /// </summary>
    private void Close(bool isOk)
    {
        Action<bool> call = callBack;
        callBack = null;
        SingletonMonoBehaviour<UIManager>.Instance.HidePanel(this, PanelHideType.Destroy);
        if (call != null)
        {
            call(isOk);
        }
    }
}
