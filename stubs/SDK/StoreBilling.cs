// Stand-in for the store's billing: nothing can be paid here, so every purchase answers unpaid.
using System;

public static class StoreBilling
{
    /// <summary>
    /// The product of the last purchase asked for.
    /// </summary>
    public static string lastProductId;

    public static void Purchase(string productId, Action<bool> onFinished)
    {
        lastProductId = productId;
        onFinished(false);
    }
}
