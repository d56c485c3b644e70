// The server protocol and the outside services: requests through HttpManager and
// the server stand-ins, pay, analytics, assets, the daily gift and the Facebook dialog.
using System.Collections.Generic;
using Facebook.Unity;
using Proto;
using UnityEngine;
using Utility;
using Xunit;

public class ProtocolTests : GameTest
{
    static NetworkSendManager Net
    {
        get { return NetworkSendManager.Instance; }
    }

    static PlayerMgr Player
    {
        get { return Singleton<PlayerMgr>.Instance; }
    }

    /// <summary>
    /// Dialog texts are compared with the localized text for an id rather than with literal
    /// strings.
    /// </summary>
    static string Lang(int id)
    {
        return Singleton<RTDataManager>.Instance.GetLanguageTxtById(id);
    }

    // The text of the open dialog or bubble of that name, null when none is open.
    static string Shown(string panel)
    {
        GameObject go = GameObject.Find(panel);
        if (go == null)
        {
            return null;
        }
        HintPanel hint = go.GetComponent<HintPanel>();
        // Falls back to BubblingHintPanel when there is no HintPanel; an object with neither
        // component would throw here.
        return hint != null ? hint.content.text : go.GetComponent<BubblingHintPanel>().content.text;
    }

    static string Code(ProtoResponseBasic reply)
    {
        // Joins the two codes as "result/error". For example, a successful pull reads "1/0", and
        // the pay reply reads "2/" followed by the VerifyFailed value.
        return reply.resultCode + "/" + reply.errorCode;
    }

    [Fact]
    public void RequestsCarryTheLoginTokenAndASavedLevelComesBackUnzipped()
    {
        StartGame();
        string loginToken = Player.session;
        CusLevelSaveInfo info = new CusLevelSaveInfo { levelGUID = "[Local]1", levelDataJson = "{\"GoldNum\":3}", levelName = "Mine", levelData = ScriptableObject.CreateInstance<LevelData>() };
        ProtoResponseBasic saved = null;
        ProtoResponseBasic pulled = null;
        Net.SendSaveLevel(info, r => saved = r);
        Run(() => saved != null);
        // The pull uses the GUID from the save reply, so it can only be sent after that reply
        // arrives.
        Net.SendEPullLevelJson(((ESaveLevelResponse)saved).levelGUID, r => pulled = r);
        Run(() => pulled != null);
        Assert.Equal("1/0", Code(pulled));
        // The JSON read back equals what was saved, so the stored level comes back unzipped.
        Assert.Equal(info.levelDataJson, ((EPullLevelJsonResponse)pulled).levelJsonData);
        // After these requests the session differs from the login token, so replies replace it.
        Assert.NotEqual(loginToken, Player.session);
    }

    [Fact]
    public void PayVerificationComesBackUnpaidAndKeepsTheSession()
    {
        StartGame();
        string session = Player.session;
        ProtoResponseBasic reply = null;
        // An empty receipt is answered with result 2 and VerifyFailed. Unlike the requests above,
        // the session is left as it was.
        Net.SendPayVerify("{}", r => reply = r);
        Run(() => reply != null);
        Assert.IsType<PayResponse>(reply);
        Assert.Equal("2/" + (int)ErrorCode.VerifyFailed, Code(reply));
        Assert.Equal(session, Player.session);
    }

    [Fact]
    public void NoServerGivesNetworkErrorWithRetryOrOfflineAndOfflineRequestsAskOrFail()
    {
        StartGame();
        string live = HttpManager.Instance.serverUrl;
        // A free local port has no listener, so every request fails to connect.
        HttpManager.Instance.serverUrl = "http://127.0.0.1:" + HttpStandIn.FreePort() + "/";
        List<string> codes = new List<string>();
        ProtoResponseBasic offline = null;
        // The first callback gets each error reply; the second gets the answer once the player
        // chooses to go offline.
        Net.SendStoryLevelClearing(1, 0, true, r => codes.Add(Code(r)), r => offline = r);
        Run(() => Shown("HintBigPanel") == Lang(3001036));
        // Cancel sends the request again. The second failure adds a second error code and reopens
        // the dialog.
        Click("HintBigPanel", "OnClickCancel");
        Run(() => codes.Count == 2 && GameObject.Find("HintBigPanel") != null);
        // OK goes offline: the offline callback gets result 1, and both online flags are off.
        Click("HintBigPanel", "OnClickOk");
        Assert.Equal(new[] { "2/" + (int)ErrorCode.NetworkError, "2/" + (int)ErrorCode.NetworkError }, codes);
        Assert.Equal(1, offline.resultCode);
        Assert.False(Player.isInternet || Singleton<GameConfigManager>.Instance.isOnline);

        // Offline with a network: reconnect or stay offline; staying is the offline answer.
        codes.Clear();
        // Offline with a reachable network, a dialog offers to reconnect. Cancel keeps the game
        // offline, shows bubble 1005064 and delivers the network error.
        Net.SendStoryLevelHint(1, r => codes.Add(Code(r)));
        Assert.Equal(Lang(3001039), Shown("HintBigPanel"));
        Click("HintBigPanel", "OnClickCancel");
        Assert.Equal(Lang(1005064), Shown("BubblingHintPanel"));
        // Without a network the offline answer comes at once.
        Application.internetReachability = NetworkReachability.NotReachable;
        Net.SendStoryLevelHint(1, r => codes.Add(Code(r)));
        Assert.Null(GameObject.Find("HintBigPanel"));
        Assert.Equal(new[] { "2/" + (int)ErrorCode.NetworkError, "2/" + (int)ErrorCode.NetworkError }, codes);

        // Reconnecting starts the game again, online.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // The real server URL is restored before OK, so the reconnect can log in again and reload
        // the level.
        HttpManager.Instance.serverUrl = live;
        Net.SendStoryLevelHint(1, null);
        Click("HintBigPanel", "OnClickOk");
        Run(() => Player.isInternet && LevelLoaded());
    }

    [Fact]
    public void NotEnoughNotFoundAndTokenInvalidShowTheirHintsAndTokenInvalidResets()
    {
        StartGame();
        // With no hints left on the server player, the hint request is refused with bubble
        // 1007093.
        Logic.players[GameSaveManager.Instance.localSettingData.playerGUID].data.hintCount = 0;
        ProtoResponseBasic reply = null;
        Net.SendStoryLevelHint(1, r => reply = r);
        Run(() => reply != null);
        Assert.Equal(Lang(1007093), Shown("BubblingHintPanel"));
        reply = null;
        // An unknown level GUID gives the not-found bubble 3001030.
        Net.SendEPullLevelJson("missing", r => reply = r);
        Run(() => reply != null);
        Assert.Equal(Lang(3001030), Shown("BubblingHintPanel"));

        // An unknown session makes the server report the token invalid. OK on hint 3001042
        // destroys the running level (the Unity null check sees it gone), then a new login and
        // level load follow.
        Player.session = "expired";
        Net.SendStoryLevelHint(1, null);
        Run(() => Shown("HintPanel") == Lang(3001042));
        LevelLifeTime left = LevelLifeTime.Instance;
        Click("HintPanel", "OnClickOk");
        Assert.True(left == null);
        Run(() => !string.IsNullOrEmpty(Player.session) && LevelLoaded());
    }

    [Fact]
    public void AnalyticsRecordLoginStoryLevelHintAndPublish()
    {
        // The records are cleared before StartGame, so the two account calls made at login are the
        // first entries.
        TalkingDataGA.Records.Clear();
        StartGame();
        string guid = GameSaveManager.Instance.localSettingData.playerGUID;
        int done = 0;
        Net.SendStoryLevelEnter(1, r => done++);
        Run(() => done == 1);
        LevelLifeTime.Instance.levelCtrl.LevelComplete();
        // Completing the level brings the count to 5: two account calls, begin, the
        // LastPlayedLevel event and completed. The tip button then adds the item use, and
        // publishing adds the seventh record.
        Run(() => TalkingDataGA.Records.Count == 5);
        UPDLevel.instance.leveltip.TipBtn();
        Run(() => TalkingDataGA.Records.Count == 6);
        Net.SendIssueLevel(new CusLevelSaveInfo { levelGUID = "[Local]2", levelDataJson = "{}", levelData = ScriptableObject.CreateInstance<LevelData>() }, null);
        Run(() => TalkingDataGA.Records.Count == 7);
        Assert.Equal(new[]
        {
            "TDGAAccount.SetAccount(" + guid + ")", "TDGAAccount.SetAccountName(unNickName)",
            "TDGAMission.OnBegin(1)", "TalkingDataGA.OnEvent(LastPlayedLevel, {LevelID=1})",
            "TDGAMission.OnCompleted(1)", "TDGAItem.OnUse(提示, 1)",
            "TalkingDataGA.OnEvent(PublishELevel, {LevelID=" + guid + "})",
        }, TalkingDataGA.Records);
    }

    [Fact]
    public void AnUploadComesBackFromTheAssetServerAndAMissingPathGivesNull()
    {
        byte[] bytes = { 1, 2, 3, 250 };
        string path = "levels/" + System.Guid.NewGuid() + ".png";
        bool uploaded = false;
        ResourceUploadingHttpManager.Instance.UploadingData(bytes, path, () => uploaded = true);
        Run(() => uploaded);
        byte[] got = null;
        // The array starts non-null so that the null delivered for a missing path can be observed.
        byte[] missing = { 0 };
        ResourceDownloadHttpManager.Instance.DownloadData(path, d => got = d);
        ResourceDownloadHttpManager.Instance.DownloadData("levels/none.png", d => missing = d);
        Run(() => got != null && missing == null);
        Assert.Equal(bytes, got);

        // An upload that reaches no server is not reported done.
        ClearGame();
        Singleton<GameConfigManager>.Instance.assetServer = "http://127.0.0.1:" + HttpStandIn.FreePort() + "/assets";
        uploaded = false;
        ResourceUploadingHttpManager.Instance.UploadingData(bytes, path, () => uploaded = true);
        // With no server listening, the completion callback is not called within 300 steps.
        Assert.False(EngineLoop.RunUntil(() => uploaded, 300));
    }

    [Fact]
    public void TheDailyGiftGivesGoldAndHintsAndIsShownOnlyWhenItIsToBeTaken()
    {
        StartGame();
        int gold = Player.GoldMgr.GetGoldCount();
        int hints = GameSaveManager.Instance.gameData.hintCount;
        UDPMain main = OpenMainScene();
        // While the festival gift is offered, the main scene stays hidden; confirming shows it.
        Assert.False(main.mainScene.activeSelf);
        Click("Festival", "OnClickPresient");
        Run(() => GameObject.Find("Reward") != null);
        // The gift gives 300 gold and 5 hints.
        Assert.Equal(gold + 300, Player.GoldMgr.GetGoldCount());
        Assert.Equal(hints + 5, GameSaveManager.Instance.gameData.hintCount);
        Click("Festival", "OnClickConfirm");
        Run(() => main.mainScene.activeSelf);

        // Taken, it is not shown at the next login; a day later it is offered again.
        Restart(true);
        Assert.True(OpenMainScene().mainScene.activeSelf);
        Assert.Null(GameObject.Find("Festival"));
        // 24 * 3600 * 1000 ms is one day. Moving the next reward time a day earlier makes the gift
        // due again at the next login.
        Logic.players[Player.playerGUID].data.nextRewardTime -= 24L * 3600 * 1000;
        Restart(true);
        Assert.False(OpenMainScene().mainScene.activeSelf);
    }

    [Fact]
    public void TheFacebookButtonBindsOrOffersToBindAnewOrLoadTheOldProgress()
    {
        StartGame();
        string guid = GameSaveManager.Instance.localSettingData.playerGUID;
        foreach (string other in new[] { "old", "older" })
        {
            // Two more server players carry Facebook ids built from "old" and "older" and 777
            // coins; the current player has none.
            LogicServer.Player old = new LogicServer.Player { guid = other + guid };
            old.data.fbId = "fb-" + other + guid;
            old.data.coins = 777;
            Logic.players[old.guid] = old;
        }
        UDPMain main = OpenMainScene();
        Click("UDPMain", "OnClickSetting");
        // An id that no player holds is bound at once to the current player, with bubble 1007141.
        FB.UserId = "fb-new" + guid;
        Click("SettingFrame", "OnClickFacebook");
        Run(() => Shown("BubblingHintPanel") == Lang(1007141));
        Assert.Equal(FB.UserId, Logic.players[guid].data.fbId);

        // This id belongs to another player, so the choice dialog opens. Binding new moves the id
        // to the current player and clears it from the old one.
        FB.UserId = "fb-old" + guid;
        Click("SettingFrame", "OnClickFacebook");
        Run(() => GameObject.Find("BindNewOrLoadOld") != null);
        Click("BindNewOrLoadOld", "OnClickBindNew");
        Run(() => !main.settingFrame.bindNewOrLoadOld.gameObject.activeSelf);
        Assert.Equal(FB.UserId, Logic.players[guid].data.fbId);
        Assert.Null(Logic.players["old" + guid].data.fbId);

        // Loading the old progress switches the local GUID to that player and takes its 777 coins,
        // and it leaves UI events enabled.
        FB.UserId = "fb-older" + guid;
        Click("SettingFrame", "OnClickFacebook");
        Run(() => GameObject.Find("BindNewOrLoadOld") != null);
        Click("BindNewOrLoadOld", "OnClickLoadOld");
        Run(() => !main.settingFrame.gameObject.activeSelf && !main.settingFrame.bindNewOrLoadOld.gameObject.activeSelf);
        Assert.False(UICamera.ignoreAllEvents);
        Assert.Equal("older" + guid, GameSaveManager.Instance.localSettingData.playerGUID);
        Assert.Equal(777, Player.GoldMgr.GetGoldCount());
    }
    [Fact]
    public void RefusedGiftAndUnknownFacebookProgressCloseTheirDialogsWithHints()
    {
        StartGame();
        // A reward time of long.MaxValue makes the server refuse the gift: bubble 1005064 appears,
        // the main scene shows and no Reward opens.
        Logic.players[GameSaveManager.Instance.localSettingData.playerGUID].data.nextRewardTime = long.MaxValue;
        UDPMain main = OpenMainScene();
        Click("Festival", "OnClickPresient");
        Run(() => main.mainScene.activeSelf && Shown("BubblingHintPanel") == Lang(1005064));
        Assert.Null(GameObject.Find("Reward"));

        // A fresh random id belongs to no player. Loading old progress gives bubble 1005064,
        // closes the choice dialog and leaves the settings frame open.
        FB.UserId = "fb-none-" + System.Guid.NewGuid();
        main.settingFrame.OpenFrame();
        BindNewOrLoadOld dialog = main.settingFrame.bindNewOrLoadOld;
        dialog.OpenUI();
        Click("BindNewOrLoadOld", "OnClickLoadOld");
        Run(() => Shown("BubblingHintPanel") == Lang(3001030) && !dialog.gameObject.activeSelf);
        Assert.True(main.settingFrame.gameObject.activeSelf);
    }
}
