/*
 * Plays levels to the complete panel and checks what each clear, replay, ad and purchase gives on
 * the client and on the server record. ClearAtGate ends a level at once through the gate, and
 * helpers from ScreenTests and LevelTests start play, tap and place blocks. ServerPlayer reads the
 * server record for the local player GUID, so client gold and stamina can be compared with the
 * server's.
 */
using System.Linq;
using UnityEngine;
using Utility;
using Xunit;

/// <summary>
/// The complete panel, the ads reward panel and the shop buy, ad fail, the festival socks.
/// </summary>
public class RewardTests : GameTest
{
    static PNComplete Complete
    {
        get { return UPDLevel.instance.pnComplete; }
    }

    static int Gold
    {
        get { return Singleton<PlayerMgr>.Instance.GoldMgr.GetGoldCount(); }
    }

    static LogicServer.Player ServerPlayer()
    {
        return Logic.players[GameSaveManager.Instance.localSettingData.playerGUID];
    }

    /// <summary>
    /// The character reaches the gate (as the gate does) and the complete panel opens.
    /// </summary>
    internal static void ClearAtGate()
    {
        // Calls the gate's own entry handler instead of walking there, then waits for the panel.
        Object.FindObjectOfType<Gate>().OnPlayerEnter();
        Run(() => Complete.gameObject.activeSelf);
    }

    [Fact]
    public void FirstClearShowsCoinsGoldStarMarksArrivedRewardAndNextIsTheSleepLevel()
    {
        StartGame();
        Singleton<LevelMgr>.Instance.EnterLevel(3);
        Run(() => LevelLoaded() && UPDLevel.instance.pnStart.gameObject.activeSelf);
        ScreenTests.BeginPlay();
        int gold = Gold;
        CharacterControl character = LevelLifeTime.Instance.levelCtrl.characterControl;
        // Each tap waits until the path ends before the next one, so the three cubes are reached
        // in order.
        foreach (Vector3 cube in new[] { new Vector3(4, 0), new Vector3(8, 2), new Vector3(9, 2) })
        {
            ScreenTests.Tap(cube);
            Run(() => !character.pathControl.isPathing);
        }
        Run(() => Complete.gameObject.activeSelf);
        // A first clear shows 30 coins, the gold star and the stage money icon, marks the arrived
        // reward and adds 30 gold.
        Assert.Equal("30", Complete.rewardCoinNum.text);
        Assert.Equal("Icon_Star_G", Complete.star.spriteName);
        Assert.Equal("Icon_Stage_Money", Complete.coinIcon.spriteName);
        Assert.True(Singleton<LevelMgr>.Instance.curUlevel.isGetArrivedReward);
        Assert.Equal(gold + 30, Gold);

        // Next: the stage's second level, the Sleep level.
        Click("PNComplete", "NextLevel");
        Run(() => LevelLoaded() && Ctrl.LevelData.name == "Level_4");

        // The server gives the coins too, so the next login keeps them.
        Run(() => ServerPlayer().data.coins == gold + 30);
        Restart(true);
        Assert.Equal(gold + 30, Gold);
    }

    [Fact]
    public void ReplayedClearShowsNoneSocksPayAndNextLevelOrStage()
    {
        StartGame();
        ScreenTests.BeginPlay();
        ClearAtGate();
        Assert.Equal("30", Complete.rewardCoinNum.text);

        // Festival open and online: socks appear; the first one tapped adds its coins.
        Run(() => GameObject.Find("Sock(Clone)") != null);
        // Only active socks count; three are shown.
        Socks[] socks = Complete.festivalSpawn.GetComponentsInChildren<Socks>().Where(s => s.gameObject.activeSelf).ToArray();
        Assert.Equal(3, socks.Length);
        int gold = Singleton<PlayerMgr>.Instance.GoldMgr.GetGoldCount();
        UICamera.Notify(socks[0].gameObject, "OnClick", null);
        // The first sock adds 10 (30 to 40). A second tap changes nothing, and the server also
        // holds 40.
        Run(() => Complete.rewardCoinNum.text == "40");
        UICamera.Notify(socks[1].gameObject, "OnClick", null);
        EngineLoop.RunFrames(30);
        Assert.Equal("40", Complete.rewardCoinNum.text);
        Assert.Equal(gold + 10, Singleton<PlayerMgr>.Instance.GoldMgr.GetGoldCount());
        Assert.Equal(40, ServerPlayer().data.coins);

        // Replay: stamina spent, the level again, and its clear gives nothing.
        int vit = ServerPlayer().data.vit;
        Click("PNComplete", "Replay");
        Run(() => UPDLevel.instance.pnStart.gameObject.activeSelf);
        // Replay costs one stamina, and the repeated clear gives 0 coins with the plain coin icon.
        Assert.Equal(vit - 1, ServerPlayer().data.vit);
        ScreenTests.BeginPlay();
        ClearAtGate();
        Assert.Equal("0", Complete.rewardCoinNum.text);
        Assert.Equal("Icon_Coin", Complete.coinIcon.spriteName);

        // Next: the next level after the stamina check.
        Click("PNComplete", "NextLevel");
        Run(() => LevelLoaded() && UPDLevel.instance.pnStart.gameObject.activeSelf);
        Assert.Equal(2, Singleton<LevelMgr>.Instance.curLevel.ID);
        Assert.Equal("1-2", UPDLevel.instance.pnStart.chapterName.text);
        // Going to the next level costs another stamina, two in all.
        Assert.Equal(vit - 2, ServerPlayer().data.vit);

        // The stage's last level: the next stage opens and the main scene follows.
        ScreenTests.BeginPlay();
        ClearAtGate();
        Click("PNComplete", "NextLevel");
        Run(() => GameObject.Find("UDPMain") != null);
        Assert.Null(LevelLifeTime.Instance);
        // Clearing the stage's last level returns to the main scene and unlocks level 3.
        Assert.Equal(3, Singleton<LevelMgr>.Instance.curLevel.ID);
        Assert.Equal(GlobalConfig.TrophyType.UnLock, Singleton<RTDataManager>.Instance.UD_Level[3].curTrophy);
    }

    [Fact]
    public void AdsVideoBuysTheRowAndClosesWithTheCallback()
    {
        StartGame();
        ScreenTests.BeginPlay();
        ClearAtGate();
        // The complete panel sets the ads reward type to 1 (stamina). Watching the ad adds one
        // stamina, hides the ad button and resets the type to 0.
        Run(() => Singleton<LevelMgr>.Instance.adsRewardType == 1);
        int stamina = Singleton<PlayerMgr>.Instance.StaminaMgr.Stamina;
        Click("PNComplete", "ShowAds");
        Assert.True(GameObject.Find("Tw/Vit") != null);
        Click("AdsRewardPanel", "SeeAds");
        Run(() => GameObject.Find("AdsRewardPanel") == null);
        Assert.Equal(stamina + 1, Singleton<PlayerMgr>.Instance.StaminaMgr.Stamina);
        Assert.False(Complete.adsObj.activeSelf);
        Assert.Equal(0, Singleton<LevelMgr>.Instance.adsRewardType);
    }

    [Fact]
    public void AdsRowsCoolCoinsShowAndMoneyComesBackUnpaid()
    {
        StartGame();
        ScreenTests.BeginPlay();
        PlayerMgr player = Singleton<PlayerMgr>.Instance;
        long now = Singleton<SystemTime>.Instance.GetCurrMilliseconds();
        // Shop 20 cools for 2500 ms. The countdown shows the label for 2 s, the ad plays no video
        // and no hint is given; after 3 s the label reads "Free now".
        player.shopCoolingTime[20] = new Proto.ShopCoolingTime { shopId = 20, finishTiem = now + 2500 };
        GameSaveManager.Instance.gameData.hintCount = 0;
        UPDLevel.instance.leveltip.TipBtn();
        UILabel countDown = GameObject.Find("Tw/CountDown").GetComponent<UILabel>();
        Assert.Equal(GlobalHelper.GetTimeLabel(2), countDown.text);
        int videos = RewardedVideoAd.shownCount;
        Click("AdsRewardPanel", "SeeAds");
        Assert.Equal(videos, RewardedVideoAd.shownCount);
        Assert.Equal(0, GameSaveManager.Instance.gameData.hintCount);
        EngineLoop.RunSeconds(3);
        Assert.Equal("Free now", countDown.text);
        Click("AdsRewardPanel", "CloseAds");
        Run(() => GameObject.Find("AdsRewardPanel") == null);

        // The coin reward.
        bool? granted = null;
        // Type 3 is the coin reward: watching gives 100 gold, and the callback gets true.
        AdsRewardPanel.OpenAdsRewardPanel(3, (bool ok) => granted = ok);
        Assert.True(GameObject.Find("Tw/Coin") != null);
        int gold = player.GoldMgr.GetGoldCount();
        Click("AdsRewardPanel", "SeeAds");
        Run(() => granted == true);
        Assert.Equal(gold + 100, player.GoldMgr.GetGoldCount());

        // A money row of the coin shop: the store answers unpaid, nothing is given.
        Click("PN_Level", "GoldBtnClick");
        Click("Item(Clone)", "OnClick");
        EngineLoop.RunFrames(10);
        // The coin shop item asks the store for coin_500, and the unpaid answer leaves gold
        // unchanged.
        Assert.Equal("coin_500", StoreBilling.lastProductId);
        Assert.Equal(gold + 100, player.GoldMgr.GetGoldCount());
    }

    [Fact]
    public void AVideoForBlocksNotWatchedOpensAdFailWhichGoesBackToMain()
    {
        StartGame();
        ScreenTests.BeginPlay();
        LevelTests.PlaceBlock(8, 1);
        LevelTests.PlaceBlock(4, 0);
        // With no video available, the add button opens the ad fail panel, and Continue leaves the
        // level for the main scene.
        RewardedVideoAd.available = false;
        Click("PNTip", "OnClickAdd");
        Click("PNAdFail", "OnClickContinue");
        Run(() => GameObject.Find("UDPMain") != null);
        Assert.Null(LevelLifeTime.Instance);
        Assert.Null(GameObject.Find("PN_Level"));
    }
}
