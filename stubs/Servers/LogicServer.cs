// Stand-in for the game logic server (HttpManager / NetworkSendManager): keeps each player's state
// in memory and answers every request with resultCode 1 and a new token, or resultCode 2 with an
// ErrorCode. A request's player is found by its token (13 when unknown); Login finds the player by
// playerGUID or makes a new one, and applies the offline log it carries. Custom levels keep their
// JSON as the client sends it (gzip+base64).
using System;
using System.Collections.Generic;
using System.Linq;
using Proto;
using UnityEngine;

public class LogicServer : ProtoStandIn
{
    public class Player
    {
        public string guid;
        // A new player starts as a new game does: full stamina and 5 hints.
        public PlayerData data = new PlayerData { vit = Utility.Singleton<ConfigDataManager>.Instance.GetConfigData<Excel2Json.ConstantConfig>(1).staminaMax, lastStaminaTime = Now, hintCount = 5, isOpenActivity = true };
        public HashSet<string> passed = new HashSet<string>();
        // The offline log the last login carried (JSON of SyncGameData).
        public string syncGameData;
    }

    const int PageSize = 10;

    public readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
    public readonly List<ELevelData> levels = new List<ELevelData>();
    readonly Dictionary<string, Player> tokens = new Dictionary<string, Player>();
    readonly Dictionary<int, Player> codes = new Dictionary<int, Player>();
    readonly System.Random random = new System.Random();

    /// <summary>
    /// Order settlement succeeds only when a test sets this.
    /// </summary>
    public bool paid;

    static long Now
    {
        get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
    }

    protected override ProtoResponseBasic Handle(MsgCode code, string json)
    {
        ProtoRequestBasic basic = JsonUtility.FromJson<ProtoRequestBasic>(json);
        Player p;
        if (code == MsgCode.Login)
        {
            if (!players.TryGetValue(basic.playerGUID ?? "", out p))
            {
                p = new Player { guid = Guid.NewGuid().ToString("N") };
                players[p.guid] = p;
            }
        }
        else if (!tokens.TryGetValue(basic.token ?? "", out p))
        {
            return Fail(new ProtoResponseBasic(), ErrorCode.TokenInvalid);
        }
        ProtoResponseBasic reply = Reply(code, json, ref p);
        if (reply.resultCode == 0)
        {
            reply.resultCode = 1;
        }
        reply.playerGUID = p.guid;
        reply.token = Guid.NewGuid().ToString("N");
        tokens[reply.token] = p;
        return reply;
    }

    /// <summary>
    /// The typed reply to one request of player p; a progress transfer changes p to the player
    /// whose progress it is.
    /// </summary>
    ProtoResponseBasic Reply(MsgCode code, string json, ref Player p)
    {
        PlayerData d = p.data;
        switch (code)
        {
            case MsgCode.Login:
                p.syncGameData = Req<LoginRequest>(json).syncGameData;
                ApplyOfflineLog(ref p);
                // The daily gift is offered again once its time has come.
                d.isGetReward = Now < d.nextRewardTime;
                d.systemCurrTime = Now;
                return new LoginResponse { playerData = d };
            case MsgCode.AlterPlayerName:
                d.playerName = Req<AlterPlayerNameRequest>(json).playerName;
                return new AlterPlayerNameResponse();
            case MsgCode.ChangePlayerSkin:
                d.playerSkinId = Req<ChangePlayerSkinRequest>(json).skinID;
                if (!d.ownSkin.Contains(d.playerSkinId))
                {
                    d.ownSkin.Add(d.playerSkinId);
                }
                return new ChangePlayerSkinResponse();
            case MsgCode.StoryLevelEnter:
                {
                    var reply = new StoryLevelEnterResponse();
                    RecoverStamina(d);
                    if (d.vit <= 0)
                    {
                        return Fail(reply, ErrorCode.NotEnough);
                    }
                    d.vit--;
                    d.lastStaminaTime = Now;
                    reply.playerStamina = d.vit;
                    reply.adsRewardType = 1;
                    return reply;
                }
            case MsgCode.StoryLevelHint:
                {
                    var reply = new StoryLevelHintResponse();
                    if (d.hintCount <= 0)
                    {
                        return Fail(reply, ErrorCode.NotEnough);
                    }
                    reply.currHint = --d.hintCount;
                    return reply;
                }
            case MsgCode.StoryLevelClearing:
                {
                    var req = Req<StoryLevelClearingRequest>(json);
                    StoryLevelData level = StoryLevel(d, req.levelID, true);
                    if (level.levelState == 0)
                    {
                        // The first clear gives the coins the complete panel shows.
                        Excel2Json.LevelConfig row = Utility.Singleton<ConfigDataManager>.Instance.GetConfigData<Excel2Json.LevelConfig>(req.levelID);
                        d.coins += row.normalRewardAmount[0] + row.perfectRewardAmount[0];
                    }
                    level.levelState = Math.Max(level.levelState, req.isPerfect ? 2 : 1);
                    level.passGrade = level.passGrade == 0 ? req.useBlockCount : Math.Min(level.passGrade, req.useBlockCount);
                    return new StoryLevelClearingResponse { adsRewardType = 1 };
                }
            case MsgCode.GetArrivedReward:
                {
                    StoryLevelData level = StoryLevel(d, Req<GetArrivedRewardRequest>(json).levelID, false);
                    if (level == null)
                    {
                        return Fail(new GetArrivedRewardResponse(), ErrorCode.NotFound);
                    }
                    level.isGetArrivedReward = true;
                    return new GetArrivedRewardResponse();
                }
            case MsgCode.ShopBuy:
                // The client pays and grants each row itself; the server keeps the same counts.
                foreach (int id in Req<ShopBuyRequest>(json).buyIDs)
                {
                    Excel2Json.ShopConfig row = Utility.Singleton<ConfigDataManager>.Instance.GetConfigData<Excel2Json.ShopConfig>(id);
                    d.coins += (row.type == (int)GlobalConfig.ShopType.Coin ? row.num : 0) - (row.pricetype == (int)GlobalConfig.PriceType.Coin ? row.price : 0);
                    d.vit += row.type == (int)GlobalConfig.ShopType.Vit ? row.num : 0;
                    d.hintCount += row.type == (int)GlobalConfig.ShopType.Hint ? row.num : 0;
                }
                return new ShopBuyResponse();
            case MsgCode.PlayOrderCreate:
                return new PlayOrderCreateResponse { payload = Guid.NewGuid().ToString("N") };
            case MsgCode.OrderSettlement:
                return paid ? new OrderSettlementResponse() : Fail(new OrderSettlementResponse(), ErrorCode.VerifyFailed);
            case MsgCode.BindFacebook:
                {
                    var req = Req<BindFacebookRequest>(json);
                    Player self = p;
                    Player other = players.Values.FirstOrDefault(x => x != self && x.data.fbId == req.fbUserId);
                    if (other != null)
                    {
                        if (!req.ignoreOtherBind)
                        {
                            return Fail(new BindFacebookResponse(), ErrorCode.AlreadyBound);
                        }
                        other.data.fbId = null;
                        other.data.isLoginFacebook = false;
                    }
                    d.fbId = req.fbUserId;
                    d.isLoginFacebook = true;
                    return new BindFacebookResponse();
                }
            case MsgCode.PlayerCode:
                {
                    int playerCode;
                    do
                    {
                        playerCode = random.Next(100000, 1000000);
                    } while (codes.ContainsKey(playerCode));
                    codes[playerCode] = p;
                    return new PlayerCodeResponse { playerCode = playerCode, remainingSecond = 600 };
                }
            case MsgCode.TransferProgress:
                {
                    Player from;
                    if (!codes.TryGetValue(Req<TransferProgressRequest>(json).playerCode, out from))
                    {
                        return Fail(new TransferProgressRespons(), ErrorCode.NotFound);
                    }
                    p = from;
                    return new TransferProgressRespons { newGuid = p.guid, playerData = p.data, levelData = Owned(p) };
                }
            case MsgCode.TransferProgressWithFB:
                {
                    string fbId = Req<TransferProgressWithFBRequest>(json).fbId;
                    Player from = players.Values.FirstOrDefault(x => !string.IsNullOrEmpty(fbId) && x.data.fbId == fbId);
                    if (from == null)
                    {
                        return Fail(new TransferProgressWithFBRespons(), ErrorCode.NotFound);
                    }
                    p = from;
                    return new TransferProgressWithFBRespons { newGuid = p.guid, playerData = p.data, levelData = Owned(p) };
                }
            case MsgCode.EMySpace:
                return new EMySpaceResponse { myLevel = Owned(p) };
            case MsgCode.EFindMySpaceMoreLevel:
                return new EFindMySpaceMoreLevelResponse { levelData = Owned(p).Skip(Req<EFindMySpaceMoreLevelRequest>(json).skipIndex).ToList() };
            case MsgCode.ESaveLevel:
                {
                    var req = Req<ESaveLevelRequest>(json);
                    return new ESaveLevelResponse { levelGUID = Save(p, req.levelGUID, req.levelDataJson, req.levelName, req.levelType).levelGUID };
                }
            case MsgCode.EPublishLevel:
                {
                    var req = Req<EPublishLevelRequest>(json);
                    ELevelData level = Save(p, req.levelGUID, req.levelDataJson, req.levelName, req.levelType);
                    level.levelStatus = 2;
                    level.levelTag = req.levelTag;
                    level.levelStory = req.levelStory;
                    level.cubeCount = req.passBlockCount;
                    return new EPublishLevelResponse();
                }
            case MsgCode.EDeleteLevel:
                {
                    ELevelData level = Find(Req<EDeleteLevelRequest>(json).levelGUID);
                    if (level == null || level.playerGUID != p.guid)
                    {
                        return Fail(new EDeleteLevelResponse(), ErrorCode.NotFound);
                    }
                    levels.Remove(level);
                    return new EDeleteLevelResponse();
                }
            case MsgCode.EAlterLevelName:
                {
                    var req = Req<EAlterLevelNameRequest>(json);
                    ELevelData level = Find(req.levelGUID);
                    if (level == null || level.playerGUID != p.guid)
                    {
                        return Fail(new EAlterLevelNameResponse(), ErrorCode.NotFound);
                    }
                    level.levelName = req.alterName;
                    return new EAlterLevelNameResponse();
                }
            case MsgCode.EInternetLevel:
                {
                    var req = Req<EInternetLevelRequest>(json);
                    IEnumerable<ELevelData> found = Published(p).Where(l =>
                        (req.levelType < 0 || l.levelType == req.levelType)
                        && (req.levelTag == 0 || l.levelTag == req.levelTag)
                        && (string.IsNullOrEmpty(req.filtrateName) || l.levelName.Contains(req.filtrateName)));
                    if (req.cusType == (int)FindSpaceLevelPanel.LevelCusData.Like)
                    {
                        found = found.OrderByDescending(l => l.likeCount);
                    }
                    else if (req.cusType == (int)FindSpaceLevelPanel.LevelCusData.Challenge)
                    {
                        found = found.OrderByDescending(l => l.challengeCount);
                    }
                    else
                    {
                        found = found.OrderByDescending(l => l.updateTime);
                    }
                    return new EInternetLevelResponse { levelData = found.Skip(req.currIndex * PageSize).Take(PageSize).ToList() };
                }
            case MsgCode.ESearchLevel:
                {
                    string name = Req<ESearchLevelRequest>(json).searchName ?? "";
                    return new ESearchLevelResponse { myHistoryLevel = Published(p).Where(l => l.levelGUID == name || l.levelName.Contains(name)).ToList() };
                }
            case MsgCode.EChallengeLevel:
                {
                    ELevelData level = Find(Req<EChallengeLevelRequest>(json).levelGUID);
                    if (level == null)
                    {
                        return Fail(new EChallengeLevelResponse(), ErrorCode.NotFound);
                    }
                    level.challengeCount++;
                    return new EChallengeLevelResponse { levelJsonData = level.levelDataJson, adsRewardType = 1 };
                }
            case MsgCode.EPullLevelJson:
                {
                    ELevelData level = Find(Req<EPullLevelJsonRequest>(json).levelGUID);
                    if (level == null)
                    {
                        return Fail(new EPullLevelJsonResponse(), ErrorCode.NotFound);
                    }
                    return new EPullLevelJsonResponse { levelJsonData = level.levelDataJson };
                }
            case MsgCode.ELevelClearing:
            case MsgCode.EPasslevel:
                {
                    // A clear or a pass counts once per player.
                    ELevelData level = Find(code == MsgCode.EPasslevel ? Req<EPassLevelRequest>(json).levelGUID : Req<ELevelClearingRequest>(json).levelGUID);
                    if (level == null)
                    {
                        return Fail(new ProtoResponseBasic(), ErrorCode.NotFound);
                    }
                    if (p.passed.Add(level.levelGUID))
                    {
                        level.passCount++;
                    }
                    return code == MsgCode.EPasslevel ? new EPassLevelResponse() : new ELevelClearingResponse { adsRewardType = 1 };
                }
            case MsgCode.ELevelPraise:
                {
                    ELevelData level = Find(Req<ELevelPraiseRequest>(json).levelGUID);
                    if (level == null)
                    {
                        return Fail(new ELevelPraiseResponse(), ErrorCode.NotFound);
                    }
                    if (!d.myLikeLevel.Contains(level.levelGUID))
                    {
                        d.myLikeLevel.Add(level.levelGUID);
                        level.likeCount++;
                    }
                    return new ELevelPraiseResponse();
                }
            case MsgCode.ECollectLevel:
                {
                    var req = Req<ECollectLevelRequest>(json);
                    d.myCollectLevel.Remove(req.levelGUID);
                    if (req.isCollect)
                    {
                        d.myCollectLevel.Add(req.levelGUID);
                    }
                    return new ECollectLevelResponse();
                }
            case MsgCode.MoreRewards:
                return new MoreRewardsResponse();
            case MsgCode.AdsReward:
                return new AdsRewardResponse();
            case MsgCode.EverydayReward:
                {
                    // The client adds 300 gold and 5 hints itself; the server keeps the same count.
                    if (Now < d.nextRewardTime)
                    {
                        return Fail(new EverydayRewardResponse(), ErrorCode.RewardTaken);
                    }
                    d.coins += 300;
                    d.hintCount += 5;
                    d.isGetReward = true;
                    d.nextRewardTime = Now + 24L * 3600 * 1000;
                    return new EverydayRewardResponse { nextRewardTime = d.nextRewardTime };
                }
            case MsgCode.SocksReward:
                d.coins += Req<SocksRewardRequest>(json).coni;
                return new SocksRewardResponse();
        }
        return Fail(new ProtoResponseBasic(), ErrorCode.Unknown);
    }

    /// <summary>
    /// Applies the offline log the login carried, each behaviour as the message it stands for. A
    /// replay logs EnterLevel (its stamina) and then RePlayLevel, so RePlayLevel spends nothing more.
    /// </summary>
    void ApplyOfflineLog(ref Player p)
    {
        foreach (SyncData.SyncBehaviorData b in JsonUtility.FromJson<SyncData.SyncGameData>(p.syncGameData).syncBehavior)
        {
            switch ((SyncData.BehaviorType)b.behaviorType)
            {
                case SyncData.BehaviorType.EnterLevel:
                    Reply(MsgCode.StoryLevelEnter, JsonUtility.ToJson(new StoryLevelEnterRequest { levelId = int.Parse(b.param[0]) }), ref p);
                    break;
                case SyncData.BehaviorType.HintLevel:
                    Reply(MsgCode.StoryLevelHint, JsonUtility.ToJson(new StoryLevelHintRequest()), ref p);
                    break;
                case SyncData.BehaviorType.StoryLevelClearing:
                    Reply(MsgCode.StoryLevelClearing, JsonUtility.ToJson(new StoryLevelClearingRequest { levelID = int.Parse(b.param[0]), useBlockCount = int.Parse(b.param[1]), isPerfect = bool.Parse(b.param[2]) }), ref p);
                    break;
            }
        }
    }

    /// <summary>
    /// Adds the stamina recovered since lastStaminaTime, as the game counts it: one point per
    /// staminaRecoverTime seconds, below the maximum only.
    /// </summary>
    static void RecoverStamina(PlayerData d)
    {
        Excel2Json.ConstantConfig constant = Utility.Singleton<ConfigDataManager>.Instance.GetConfigData<Excel2Json.ConstantConfig>(1);
        long step = constant.staminaRecoverTime * 1000L;
        long count = (Now - d.lastStaminaTime) / step;
        if (d.vit < constant.staminaMax && count > 0)
        {
            d.vit = (int)Math.Min(constant.staminaMax, d.vit + count);
            d.lastStaminaTime += count * step;
        }
    }

    static T Req<T>(string json)
    {
        return JsonUtility.FromJson<T>(json);
    }

    static StoryLevelData StoryLevel(PlayerData d, int levelID, bool add)
    {
        StoryLevelData level = d.passStoryLevel.Find(l => l.levelID == levelID);
        if (level == null && add)
        {
            level = new StoryLevelData { levelID = levelID };
            d.passStoryLevel.Add(level);
        }
        return level;
    }

    ELevelData Find(string levelGUID)
    {
        return levels.Find(l => l.levelGUID == levelGUID);
    }

    List<ELevelData> Owned(Player p)
    {
        return levels.FindAll(l => l.playerGUID == p.guid);
    }

    /// <summary>
    /// Published levels, each marked passed (1) or not (2) for player p.
    /// </summary>
    IEnumerable<ELevelData> Published(Player p)
    {
        foreach (ELevelData l in levels.Where(l => l.levelStatus == 2))
        {
            l.playerPassState = p.passed.Contains(l.levelGUID) ? 1 : 2;
            yield return l;
        }
    }

    /// <summary>
    /// Updates the player's level of that GUID, or adds a new one ("None" or unknown GUID).
    /// </summary>
    ELevelData Save(Player p, string levelGUID, string levelDataJson, string levelName, int levelType)
    {
        ELevelData level = Find(levelGUID);
        if (level == null || level.playerGUID != p.guid)
        {
            level = new ELevelData { levelGUID = Guid.NewGuid().ToString("N"), playerGUID = p.guid, levelOwner = p.data.playerName };
            levels.Add(level);
        }
        level.levelDataJson = levelDataJson;
        level.levelName = levelName;
        level.levelType = levelType;
        level.updateTime = Now;
        return level;
    }
}
