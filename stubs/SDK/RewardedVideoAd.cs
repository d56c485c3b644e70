// Stand-in for a rewarded-video ad service: "shows" a video and reports at once that it was
// watched to the end.
using System;

public static class RewardedVideoAd
{
    /// <summary>
    /// Videos shown so far.
    /// </summary>
    public static int shownCount;

    public static void Show(Action<bool> onFinished)
    {
        shownCount++;
        onFinished(true);
    }
}
