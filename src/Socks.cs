using UnityEngine;
using Utility;

/// <summary>
/// A festival sock on the complete panel: the first one tapped gives its coins.
/// </summary>
public class Socks : MonoBehaviour
{
    /// <summary>
    /// A sock was taken since the socks appeared; the others give nothing.
    /// </summary>
    public static bool isHit;
    public int coin = 20;

    void OnClick()
    {
        if (isHit)
        {
            return;
        }
        isHit = true;
        gameObject.SetActive(false);
        NetworkSendManager.Instance.SendSocksReward(coin, (response) =>
        {
            if (response.resultCode == 1)
            {
                EventManager.Instance.DispatchEvent(EventID.OnGetSocks, coin);
            }
        });
    }
}
