/*
 * Coins, a watched video and the store all end in Paid, which asks the server before anything
 * changes locally. Only a reply with resultCode 1 deducts coins, grants the item through Grant,
 * keeps the cooling time, saves the game and dispatches SomethingChanged, in that order, before
 * callBack(true). Every refusal on the way reports callBack(false) with no change.
 */
using System;
using System.Collections.Generic;
using Excel2Json;
using Proto;
using Utility;

/// <summary>
/// Buys shop rows: paid by a watched video, coins or the store by the row's price type; then the
/// server is told, the item granted and its cooling time kept.
/// </summary>
public class PlayerItemMgr
{
    public void BuyItem(ShopConfig config, Action<bool> callBack)
    {
        PlayerMgr player = Singleton<PlayerMgr>.Instance;
        switch ((GlobalConfig.PriceType)config.pricetype)
        {
            case GlobalConfig.PriceType.Ads:
                ShopCoolingTime time = player.GetShopCollingTime(config.ID);
                // An ad row whose finish time is still after now, in milliseconds, is refused
                // without showing a video; no entry, or a past time, lets it through.
                if (time != null && time.finishTiem > Singleton<SystemTime>.Instance.GetCurrMilliseconds())
                {
                    callBack(false);
                    return;
                }
                RewardedVideoAd.Show((bool watched) => Paid(watched, config, callBack));
                break;
            case GlobalConfig.PriceType.Coin:
                // This only compares, so 100 gold against a price of 100 passes; the gold is taken
                // later in Paid, after the server accepts.
                Paid(player.GoldMgr.GetGoldCount() >= config.price, config, callBack);
                break;
            case GlobalConfig.PriceType.RMB:
                StoreBilling.Purchase(config.googleItemId, (bool paid) => Paid(paid, config, callBack));
                break;
            default:
                // Price types other than these three fail at once.
                callBack(false);
                break;
        }
    }

    void Paid(bool isPaid, ShopConfig config, Action<bool> callBack)
    {
        if (!isPaid)
        {
            callBack(false);
            return;
        }
        NetworkSendManager.Instance.SendShopBuy(new List<int>() { config.ID }, (ProtoResponseBasic response) =>
        {
            if (response.resultCode != 1)
            {
                callBack(false);
                return;
            }
            PlayerMgr player = Singleton<PlayerMgr>.Instance;
            // Only coin rows pay here; ad and store rows were paid before Paid ran.
            if (config.pricetype == (int)GlobalConfig.PriceType.Coin)
            {
                player.GoldMgr.AddGold(-config.price);
            }
            Grant(config);
            // adsCDTime is the cooling finish time in milliseconds, 0 for none.
            long cdTime = ((ShopBuyResponse)response).adsCDTime;
            // A positive time replaces any earlier entry for this id; 0 leaves the old entry in
            // place.
            if (cdTime > 0)
            {
                player.shopCoolingTime[config.ID] = new ShopCoolingTime() { shopId = config.ID, finishTiem = cdTime };
            }
            GameSaveManager.Instance.SaveGameData();
            EventManager.Instance.DispatchEvent(EventID.SomethingChanged);
            callBack(true);
        });
    }

    /// <summary>
    /// Gives the row's item, by its type and amount.
    /// </summary>
    void Grant(ShopConfig config)
    {
        PlayerMgr player = Singleton<PlayerMgr>.Instance;
        // Types not listed grant nothing, and InfiniteVit ignores num and only sets noConfine.
        switch ((GlobalConfig.ShopType)config.type)
        {
            case GlobalConfig.ShopType.Vit:
                player.StaminaMgr.AddStamina(config.num);
                break;
            case GlobalConfig.ShopType.Coin:
                player.GoldMgr.AddGold(config.num);
                break;
            case GlobalConfig.ShopType.Hint:
                GameSaveManager.Instance.gameData.hintCount += config.num;
                break;
            case GlobalConfig.ShopType.InfiniteVit:
                player.StaminaMgr.noConfine = true;
                break;
        }
    }
}
