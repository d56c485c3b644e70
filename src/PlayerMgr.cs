using System;
using System.Collections.Generic;
using Proto;
using SyncData;
using Utility;
using Excel2Json;

/// <summary>
/// The player: session, connection state, stamina, gold, mail, items and shop cooling times.
/// </summary>
public class PlayerMgr : Singleton<PlayerMgr>
{
    public string session;
    /// <summary>
    /// True once logged in to the game server; false plays offline.
    /// </summary>
    public bool isInternet;
    public string fbUserId;
    public StaminaMgr StaminaMgr = new StaminaMgr();
    public GoldMgr GoldMgr = new GoldMgr();
    public MailMgr MailMgr = new MailMgr();
    public PlayerItemMgr playerItemMar = new PlayerItemMgr();
    /// <summary>
    /// The cooling time of each shop item, by shop id.
    /// </summary>
    public Dictionary<int, ShopCoolingTime> shopCoolingTime = new Dictionary<int, ShopCoolingTime>();

    /// <summary>
    /// The player's id of the local settings (GameSaveManager.InitSetting makes it).
    /// </summary>
    public string playerGUID
    {
        get { return GameSaveManager.Instance.localSettingData.playerGUID; }
    }

    /// <summary>
    /// The path of this player's file of that name in the save folder.
    /// </summary>
    public string GetFileName(string fileName)
    {
        return GlobalConfig.GameDataSavePath + playerGUID + fileName;
    }

    /// <summary>
    /// The cooling time of a shop item, null when it has none.
    /// </summary>
    public ShopCoolingTime GetShopCollingTime(int shopId)
    {
        ShopCoolingTime time;
        shopCoolingTime.TryGetValue(shopId, out time);
        return time;
    }

    /// <summary>
    /// Takes a local save read by GameSaveManager.Read: stamina and its time, gold, level states.
    /// </summary>
    public void ApplyGameData(GameData data)
    {
        StaminaMgr.SetStamina(data.stamina);
        StaminaMgr.lastChangeTime = data.lastStaminaChangeTime;
        StaminaMgr.noConfine = data.noConfine;
        GoldMgr.SetGold(data.goldCount);
        Map<int, ULevel> levels = Singleton<RTDataManager>.Instance.UD_Level;
        foreach (ULevel level in data.ulevelList)
        {
            if (levels.ContainsKey(level.levelID))
            {
                levels[level.levelID] = level;
            }
        }
    }

    /// <summary>
    /// Takes the server's player data (login, progress transfer): stamina (lastStaminaTime in
    /// Unix milliseconds), gold, hints, Facebook id, cooling times and the passed story levels,
    /// whose next levels unlock.
    /// </summary>
    public void ApplyPlayerData(PlayerData data)
    {
        StaminaMgr.SetStamina(data.vit);
        StaminaMgr.lastChangeTime = DateTimeOffset.FromUnixTimeMilliseconds(data.lastStaminaTime).LocalDateTime;
        StaminaMgr.noConfine = data.infiniteVitSurplusTime > 0;
        GoldMgr.SetGold(data.coins);
        GameSaveManager.Instance.gameData.hintCount = data.hintCount;
        fbUserId = data.fbId;
        shopCoolingTime.Clear();
        foreach (ShopCoolingTime time in data.shopCoolingTime)
        {
            shopCoolingTime[time.shopId] = time;
        }
        Map<int, ULevel> levels = Singleton<RTDataManager>.Instance.UD_Level;
        foreach (StoryLevelData story in data.passStoryLevel)
        {
            if (!levels.ContainsKey(story.levelID))
            {
                continue;
            }
            ULevel level = levels[story.levelID];
            level.isGetArrivedReward = story.isGetArrivedReward;
            if (story.levelState == 0)
            {
                continue;
            }
            // levelState: 1 passed, 2 perfect
            level.curTrophy = story.levelState == 2 ? GlobalConfig.TrophyType.Prefect : GlobalConfig.TrophyType.Pass;
            Singleton<LevelMgr>.Instance.UnlockLevel(Singleton<ConfigDataManager>.Instance.GetConfigData<LevelConfig>(story.levelID).nextLevel);
        }
    }
}

/// <summary>
/// Stamina: recovers one point per staminaRecoverTime seconds up to staminaMax; entering a story
/// level costs staminaCon unless noConfine.
/// </summary>
public class StaminaMgr
{
    private int stamina;
    /// <summary>
    /// Unlimited stamina.
    /// </summary>
    public bool noConfine;
    /// <summary>
    /// When the recovery count started.
    /// </summary>
    public DateTime lastChangeTime = DateTime.Now;

    public int Stamina
    {
        get
        {
            Recover();
            return stamina;
        }
    }

    public void SetStamina(int value)
    {
        stamina = value;
        lastChangeTime = DateTime.Now;
    }

    public void AddStamina(int count)
    {
        Recover();
        stamina += count;
    }

    /// <summary>
    /// Enough stamina: online the server spends it (SendStoryLevelEnter), offline it is spent here
    /// and logged; then callBack runs. Too little: the stamina ads panel opens instead.
    /// </summary>
    public void CheckStaminaEnterLevel(int levelId, Action callBack)
    {
        int cost = Singleton<RTDataManager>.Instance.constant.staminaCon;
        if (!noConfine && Stamina < cost)
        {
            AdsRewardPanel.OpenAdsRewardPanel(1, null);
            return;
        }
        if (Singleton<PlayerMgr>.Instance.isInternet)
        {
            NetworkSendManager.Instance.SendStoryLevelEnter(levelId, (response) =>
            {
                if (response.resultCode == 1)
                {
                    SetStamina(((StoryLevelEnterResponse)response).playerStamina);
                    callBack();
                }
            });
            return;
        }
        if (!noConfine)
        {
            if (stamina >= Singleton<RTDataManager>.Instance.constant.staminaMax)
            {
                lastChangeTime = DateTime.Now;
            }
            stamina -= cost;
        }
        Singleton<SyncDataManager>.Instance.SendBehavior(BehaviorType.EnterLevel, new List<object>() { levelId });
        callBack();
    }

    /// <summary>
    /// Adds the points recovered since lastChangeTime, below the maximum only.
    /// </summary>
    private void Recover()
    {
        ConstantConfig constant = Singleton<RTDataManager>.Instance.constant;
        if (stamina >= constant.staminaMax || constant.staminaRecoverTime <= 0)
        {
            return;
        }
        int count = (int)((DateTime.Now - lastChangeTime).TotalSeconds / constant.staminaRecoverTime);
        if (count > 0)
        {
            stamina = Math.Min(constant.staminaMax, stamina + count);
            lastChangeTime = lastChangeTime.AddSeconds(count * constant.staminaRecoverTime);
        }
    }
}

public class GoldMgr
{
    private int gold;

    public int GetGoldCount()
    {
        return gold;
    }

    public void SetGold(int count)
    {
        gold = count;
    }

    public void AddGold(int count)
    {
        gold += count;
    }
}

[Serializable]
public class MailData
{
    public string title;
    public string content;
}

public class MailMgr
{
    public List<MailData> mailList = new List<MailData>();
}
