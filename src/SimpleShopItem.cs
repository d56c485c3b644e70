/*
 * Fills one shop row from a ShopConfig row and, when clicked, asks the player's item manager to
 * buy that stored row, showing a hint bubble only when the purchase succeeds.
 */
using Excel2Json;
using UnityEngine;
using Utility;

/// <summary>
/// One shop row of SimpleShopPanel: a click buys it.
/// </summary>
public class SimpleShopItem : MonoBehaviour
{
    public UILabel title;
    public UILabel price;
    public UISprite icon;
    public ShopConfig config;

    public void SetInfo(ShopConfig row)
    {
        config = row;
        // row.title is a text id looked up in the language table, not the display text itself.
        title.text = Singleton<RTDataManager>.Instance.GetLanguageTxtById(row.title);
        price.text = row.price.ToString();
        icon.spriteName = row.icon;
    }

    void OnClick()
    {
        Singleton<PlayerMgr>.Instance.playerItemMar.BuyItem(config, (bool isOk) =>
        {
            if (isOk)
            {
                BubblingHintPanel.ShowBubbilingHint(3002009);
            }
        });
    }
}
