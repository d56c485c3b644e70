namespace Proto
{
    /// <summary>
    /// Message code of a request: HttpManager sends it as the first byte of the body, so every
    /// value must stay within 0 to 255.
    /// </summary>
    public enum MsgCode : byte
    {
        Login = 1,
        AlterPlayerName = 2,
        ChangePlayerSkin = 3,
        StoryLevelEnter = 10,
        StoryLevelHint = 11,
        StoryLevelClearing = 12,
        GetArrivedReward = 13,
        MoreRewards = 14,
        ShopBuy = 20,
        PlayOrderCreate = 21,
        OrderSettlement = 22,
        PayVerify = 23,
        PayIOSVerify = 24,
        BindFacebook = 30,
        PlayerCode = 31,
        TransferProgress = 32,
        TransferProgressWithFB = 33,
        EMySpace = 40,
        EFindMySpaceMoreLevel = 41,
        ESaveLevel = 42,
        EPublishLevel = 43,
        EDeleteLevel = 44,
        EAlterLevelName = 45,
        EInternetLevel = 46,
        ESearchLevel = 47,
        EChallengeLevel = 48,
        EPullLevelJson = 49,
        ELevelClearing = 50,
        EPasslevel = 51,
        ELevelPraise = 52,
        ECollectLevel = 53,
        AdsReward = 60,
        EverydayReward = 61,
        SocksReward = 62,
    }

    /// <summary>
    /// errorCode of a reply whose resultCode is 2. HttpManager shows a hint for 6, 12 and 13.
    /// </summary>
    public enum ErrorCode
    {
        None = 0,
        Unknown = 1,
        /// <summary> A payment or order could not be verified. </summary>
        VerifyFailed = 2,
        /// <summary> Not enough stamina, hints or coins. </summary>
        NotEnough = 6,
        /// <summary> The daily reward was already taken. </summary>
        RewardTaken = 7,
        /// <summary> The Facebook account belongs to another player. </summary>
        AlreadyBound = 8,
        /// <summary> The server could not be reached (set by the client). </summary>
        NetworkError = 11,
        /// <summary> No such level, transfer code or Facebook account. </summary>
        NotFound = 12,
        /// <summary> The token is not valid: the game must start again. </summary>
        TokenInvalid = 13,
    }
}
