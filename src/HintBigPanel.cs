using System;

/// <summary>
/// The larger question dialog (network and offline choices); it works as HintPanel, from its own view.
/// </summary>
public class HintBigPanel : HintPanel
{
    public static void OpenHintBigPanel(int contentId, Action<bool> callBack, int okId, int cancelId)
    {
        Open("HintBigPanel", contentId, callBack, okId, cancelId);
    }
}
