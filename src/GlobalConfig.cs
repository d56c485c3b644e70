/*
 * Game-wide constants, adjustable static values and the enums that the player, save, shop and
 * level code share.
 */
using UnityEngine;
public static class GlobalConfig
{
    /// <summary>
    /// Being const, these flags are fixed when the game is built; changing them needs a rebuild.
    /// </summary>
    public const bool log = false;
    public const bool buildDebugMode = false;

    public static float SystemTimeScale = 1;

    public static float UITimeScale = 1;

    #region BGM的大小
    public static float BGMVolume = 0.5f;
    public static float SoundEffectVolume = 0.5f;
    #endregion

    #region 比例
    public static float factor1 = 0.05f;
    public static float factor2 = 0.55f;
    public static float factor3 = 0.3f;
    public static float factor4 = 0.3f;
    /// <summary>
    /// Declared as a byte, so it holds only 0 to 255.
    /// </summary>
    public static byte threshold = 5;
    /// <summary>
    /// Start level and stage that GameSaveManager.InitGameData uses for a new game.
    /// </summary>
    public static int startLevelId = 1;
    public static int startStageId = 1;
    #endregion

    #region 平台状态
    public enum PlatformLocationState : byte
    {
        LeftTop = 0,
        RightTop,
        LeftBottom,
        RightBottom,
        Up,
        Down,
        UpLeftOverlap,
        UpRightOverlap,
        DownLeftOverlap,
        DownRightOverlap,
        LeftBottomOverlap,
        RightBottomOverlap,
        LeftTopOverlap,
        RightTopOverlap,
        UnKnow
    }
    #endregion

    #region 角色的Behaviour
    /// <summary>
    /// CharacterControl.Reset puts the player back to Idle.
    /// </summary>
    public enum PlayerBehaviour : byte
    {
        Idle = 0,
        Run,
        JumpDown,
        JumpUp,
        Ground,
    }
    #endregion

    #region 角色的位置
    public enum PlayerLoc : byte
    {
        Left = 0,
        Middle,
        Right,
        UnKnow
    }
    #endregion

    #region 路径的类型
    public enum MoveType : byte
    {
        Line = 0,
        JumpDown,
        JumpUp
    }
    #endregion

    #region 引力的方向
    public enum Gravity : byte
    {
        Down = 0,
        Left,
        Up,
        Right,
    }
    #endregion

    #region 旋转的方向
    public enum RotateDir : byte
    {
        Clockwise = 0,
        Anticlockwise,
        Both,
        Staty//咱不旋转
    }
    #endregion

    /// <summary>
    /// Results of CharacterControl.PreFinding: Stop drops the tap, SimpleDone means a same-platform
    /// path has already started, and ReadyContinue passes the tap to the full path search.
    /// </summary>
    public enum PrePathFinding : byte
    {
        Stop = 0,
        SimpleDone,
        ReadyContinue
    }

    /// <summary>
    /// 物体类型
    /// </summary>
    public enum ObjectType : int
    {
        Null = 0,
        Block = 1,
        Wall = 2,
        UI = 3,
        Gate = 4,
        Item = 5,
        Player = 6,
    }

    /// <summary>
    /// 场景走动Type
    /// </summary>
    public enum Scenes : int
    {
        Start = 0,
        Main = 1,
        Level = 2,
    }

    public enum TrophyType : int
    {
        Lock = 0,
        UnLock = 1,
        //pass = 妥妥的过
        Pass = 2,
        //Prefect = 漂亮，无比的过
        Prefect = 3,
        Nothing = 4,
    }

    public enum Festival : byte {
        None = 0,
        NewYear
    }

    #region 加载ObjConfig所用的枚举

    /// <summary>
    /// Empty is zero, so an unset value of this type means Empty.
    /// </summary>
    public enum ConfigurableObjType : byte {
        Empty = 0,
        Cube,
        Coin,
        Gate
    }

    #endregion

    #region 商店
    /// <summary>
    /// Shop, price and page ids start at 1, so a zero value matches none of them.
    /// </summary>
    public enum ShopType : int
    {
        Vit = 1,
        Coin = 2,
        Hint = 3,
        Ads = 4,
        InfiniteVit = 5,
        Skin = 6
    }

    public enum PriceType : int
    {
        Ads = 1,
        Coin = 2,
        RMB = 3,
    }

    public enum ShopPageType : int{
        Coin = 1,
        Itme = 2,
        Skin = 3
    }

    //皮肤类型
    public enum SkinType : int
    {
        All = 0,
        Cobe = 1,
        Crystal = 2,
        Cloud = 3,
        Door = 4,
        Human = 5,
        BG = 6,
    }

    /// <summary>
    /// In Balance levels, CharacterControl stops tracking the standing cube while balancing is in
    /// progress.
    /// </summary>
    public enum LevelType : int
    {
        Normal = 0,
        Sleep = 1,
        Light = 2,
        Balance = 3,//这个一定要是平衡性测试，否则有可能锁住角色的运动造成
        Gravity = 4,
        Null = -1,
    }

    #endregion

    #region GameSaveManager
    /// <summary>
    /// Ends with a slash so that file names such as setting.save are appended directly.
    /// </summary>
    public static string GameDataSavePath = Application.persistentDataPath + "/";
    #endregion

    public static Vector3 CurrrentUp = Vector3.up;
    public static Vector3 CurrrentRight = Vector3.right;

    #region 准备发布时用到的内容
    public static string androidStoreURL = "https://play.google.com/store/apps/details?id=com.example.puzzlegame";
    public static string contectUrl = "https://www.facebook.com/ExampleStudio/";
    #endregion
}
