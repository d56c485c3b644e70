// Stand-in for the store's billing: every purchase answers unpaid; only a test's own call to
// SetPaid may change that.
using System;

public static class StoreBilling
{
    static bool answerPaid;

    /// <summary>
    /// The product of the last purchase asked for.
    /// </summary>
    public static string lastProductId;

    public static void SetPaid(bool paid)
    {
        answerPaid = paid;
    }

    public static void Purchase(string productId, Action<bool> onFinished)
    {
        lastProductId = productId;
        onFinished(answerPaid);
    }
}
