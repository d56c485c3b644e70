// Stand-in for a rewarded-video ad service: "shows" a video and reports at once that it was
// watched to the end, or not watched when a test's own call made none available.
using System;

public static class RewardedVideoAd
{
    /// <summary>
    /// Videos shown so far.
    /// </summary>
    public static int shownCount;
    /// <summary>
    /// Whether a video can be had; only a test sets it false.
    /// </summary>
    public static bool available = true;

    public static void Show(Action<bool> onFinished)
    {
        shownCount++;
        onFinished(available);
    }
}
