using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Maps each config table name to the holder type its JSON is read into; a table name missing here
/// has no holder type to load into.
/// </summary>
public class ConfigMapper{

    /// <summary>
    /// Null until the first call to GetMapperDict, then filled once and reused for the life of the
    /// process.
    /// </summary>
    private static Dictionary<string, System.Type> m_mapperDict;
	public ConfigMapper()
    {

    }//end of ctor



	
    /// <summary>
    /// Always returns the same filled dictionary; callers share it, so anything they add or remove
    /// is seen by every later caller.
    /// </summary>
    public static Dictionary<string, System.Type> GetMapperDict()
    {
        // Fills the table on first use so no static initializer order has to be relied on.
        CheckDict();
        return m_mapperDict;
    }//end of GetMapperDict

    /// <summary>
    /// Lazy fill with no locking; two threads arriving together could each build a dictionary, so
    /// first use should come from one thread.
    /// </summary>
    private static void CheckDict()
    {
        if (null == m_mapperDict)
        {
            // Dictionary.Add throws on a duplicate key, so each table name must appear only once
            // below.
            m_mapperDict = new Dictionary<string, System.Type>();
			
			// Keys must match the table names exactly, as string lookup is case sensitive.
			m_mapperDict.Add("StageConfig", typeof(Excel2Json.StageConfigDataHolder));
			
			m_mapperDict.Add("LevelConfig", typeof(Excel2Json.LevelConfigDataHolder));
			
			m_mapperDict.Add("EditorLevelConfig", typeof(Excel2Json.EditorLevelConfigDataHolder));
			
			m_mapperDict.Add("QRcodeStrMatConfig", typeof(Excel2Json.QRcodeStrMatConfigDataHolder));
			
			m_mapperDict.Add("ConstantConfig", typeof(Excel2Json.ConstantConfigDataHolder));
			
			m_mapperDict.Add("ShopConfig", typeof(Excel2Json.ShopConfigDataHolder));
			
			m_mapperDict.Add("ItemConfig", typeof(Excel2Json.ItemConfigDataHolder));
			
			m_mapperDict.Add("LevelSkinConfig", typeof(Excel2Json.LevelSkinConfigDataHolder));
			
			// Each language table gets its own key and holder type, though all of them share the
			// same ID plus txt row shape.
			m_mapperDict.Add("LanguageChineseConfig", typeof(Excel2Json.LanguageChineseConfigDataHolder));
			
			m_mapperDict.Add("LanguageEnglishConfig", typeof(Excel2Json.LanguageEnglishConfigDataHolder));
			
			m_mapperDict.Add("LanguageFrenchConfig", typeof(Excel2Json.LanguageFrenchConfigDataHolder));
			
			m_mapperDict.Add("LanguageGermanConfig", typeof(Excel2Json.LanguageGermanConfigDataHolder));
			
			m_mapperDict.Add("LanguagePortugueseConfig", typeof(Excel2Json.LanguagePortugueseConfigDataHolder));
			
			m_mapperDict.Add("LanguageRussianConfig", typeof(Excel2Json.LanguageRussianConfigDataHolder));
			
			m_mapperDict.Add("LanguageSpanishConfig", typeof(Excel2Json.LanguageSpanishConfigDataHolder));
			
			m_mapperDict.Add("LanguageJapaneseConfig", typeof(Excel2Json.LanguageJapaneseConfigDataHolder));
			
			m_mapperDict.Add("LanguageKoreanConfig", typeof(Excel2Json.LanguageKoreanConfigDataHolder));
			
			m_mapperDict.Add("LanguageArabicConfig", typeof(Excel2Json.LanguageArabicConfigDataHolder));
			
			m_mapperDict.Add("LanguageTChineseConfig", typeof(Excel2Json.LanguageTChineseConfigDataHolder));
			
	    }
    }//end of CheckDict

	
}

namespace Excel2Json
{
	/// <summary>
	/// Every holder wraps the rows of one table in configList so a JSON serializer that cannot read
	/// a bare list at top level can still fill it.
	/// </summary>
	[System.Serializable]
	public struct ConstantConfigDataHolder : IConfigDataHolder
	{
        /// <summary>
        /// Stays null if the JSON has no configList field, and GetDataList would then throw.
        /// </summary>
        public List<ConstantConfig> configList;
		
		/// <summary>
		/// Boxes each struct row into an IConfigData, so the returned list holds copies and
		/// changing them leaves configList as it was.
		/// </summary>
		public List<IConfigData> GetDataList()
        {
            return configList.ConvertAll(
                (item) =>
                {
                    return (IConfigData)item;
                });
        }//end of GetDataList
        /// <summary>
        /// Lets a loader learn the row type from a holder it only knows through the interface.
        /// </summary>
        public System.Type GetConfigType()
        {
            return typeof(ConstantConfig);
        }//end of GetConfigType
	}//end of ConstantConfigDataHolder

	/// <summary>
	/// One row of global tuning values; the fields are plain public ones so JSON can fill them by
	/// name.
	/// </summary>
	[System.Serializable]
	public struct ConstantConfig : IConfigData
	{
        /// <summary>
        /// ID
        /// </summary>
        public System.Int32 ID;
		/// <summary>
		/// 每次消耗的体力值
		/// </summary>
		public System.Int32 staminaCon;
		/// <summary>
		/// 最大体力值
		/// </summary>
		public System.Int32 staminaMax;
		/// <summary>
		/// 玩家默认皮肤
		/// </summary>
		public System.Int32 playerSkin;
		/// <summary>
		/// 迷宫模式每日免费次数
		/// </summary>
		public System.Int32 findLevelMaxCount;
		/// <summary>
		/// 体力回复时间（秒）
		/// </summary>
		public System.Int32 staminaRecoverTime;
		/// <summary>
		/// 普通通关奖励类型
		/// </summary>
		public System.Int32[] normalRewardType;
		/// <summary>
		/// 普通通关奖励数量
		/// </summary>
		public System.Int32[] normalRewardAmount;
		/// <summary>
		/// 完美通关奖励类型
		/// </summary>
		public System.Int32[] perfectRewardType;
		/// <summary>
		/// 完美通关奖励数量
		/// </summary>
		public System.Int32[] perfectRewardAmount;
		/// <summary>
		/// 广告通关奖励类型
		/// </summary>
		public System.Int32[] adRewardType;
		/// <summary>
		/// 广告通关奖励数量
		/// </summary>
		public System.Int32[] adRewardAmount;
		/// <summary>
		/// 初始解锁关卡
		/// </summary>
		public System.Int32[] initUnLockLevelList;
		/// <summary>
		/// 每次看广告可获得的奖励次数
		/// </summary>
		public System.Int32 adsCount;


        /// <summary>
        /// The row key; rows are expected to have distinct IDs within one table.
        /// </summary>
        public int GetId()
        {
            return ID;
        }//end of GetId
	}//end of ConstantConfig

	
	/// <summary>
	/// Holder for the rows of the editor level table, following the same pattern as the other
	/// holders.
	/// </summary>
	[System.Serializable]
	public struct EditorLevelConfigDataHolder : IConfigDataHolder
	{
        public List<EditorLevelConfig> configList;
		
		/// <summary>
		/// Throws if configList is null; an empty list gives back an empty list.
		/// </summary>
		public List<IConfigData> GetDataList()
        {
            return configList.ConvertAll(
                (item) =>
                {
                    return (IConfigData)item;
                });
        }//end of GetDataList
        public System.Type GetConfigType()
        {
            return typeof(EditorLevelConfig);
        }//end of GetConfigType
	}//end of EditorLevelConfigDataHolder

	/// <summary>
	/// Describes one brush or tile choice that the level editor offers.
	/// </summary>
	[System.Serializable]
	public struct EditorLevelConfig : IConfigData
	{
        /// <summary>
        /// id
        /// </summary>
        public System.Int32 ID;
		/// <summary>
		/// 类型
		/// </summary>
		public System.String type;
		/// <summary>
		/// 名称
		/// </summary>
		public System.String name;
		/// <summary>
		/// 笔刷类型
		/// </summary>
		public System.Int32 brushType;
		/// <summary>
		/// 所属关卡
		/// </summary>
		public System.Int32[] belongsLevel;
		/// <summary>
		/// 贴图名称
		/// </summary>
		public System.String icon;
		/// <summary>
		/// 描述
		/// </summary>
		public System.String describe;
		/// <summary>
		/// 贴图ID
		/// </summary>
		public System.Int32 skinID;
		/// <summary>
		/// 正常方块
		/// </summary>
		public System.Int32 noBrush;


        public int GetId()
        {
            return ID;
        }//end of GetId
	}//end of EditorLevelConfig

	
	/// <summary>
	/// Holder for the item table rows.
	/// </summary>
	[System.Serializable]
	public struct ItemConfigDataHolder : IConfigDataHolder
	{
        public List<ItemConfig> configList;
		
		public List<IConfigData> GetDataList()
        {
            return configList.ConvertAll(
                (item) =>
                {
                    return (IConfigData)item;
                });
        }//end of GetDataList
        public System.Type GetConfigType()
        {
            return typeof(ItemConfig);
        }//end of GetConfigType
	}//end of ItemConfigDataHolder

	/// <summary>
	/// One item definition; inStage may list several stages or be empty.
	/// </summary>
	[System.Serializable]
	public struct ItemConfig : IConfigData
	{
        /// <summary>
        /// ID
        /// </summary>
        public System.Int32 ID;
		/// <summary>
		/// 物品名称
		/// </summary>
		public System.String itemName;
		/// <summary>
		/// 物品描述
		/// </summary>
		public System.String itemDescription;
		/// <summary>
		/// 物品图标
		/// </summary>
		public System.String itemIcon;
		/// <summary>
		/// 物品类型
		/// </summary>
		public System.Int32 itemType;
		/// <summary>
		/// 物品出现在哪个大关
		/// </summary>
		public System.Int32[] inStage;


        public int GetId()
        {
            return ID;
        }//end of GetId
	}//end of ItemConfig

	
	/// <summary>
	/// Holder for the Arabic text table.
	/// </summary>
	[System.Serializable]
	public struct LanguageArabicConfigDataHolder : IConfigDataHolder
	{
        public List<LanguageArabicConfig> configList;
		
		public List<IConfigData> GetDataList()
        {
            return configList.ConvertAll(
                (item) =>
                {
                    return (IConfigData)item;
                });
        }//end of GetDataList
        public System.Type GetConfigType()
        {
            return typeof(LanguageArabicConfig);
        }//end of GetConfigType
	}//end of LanguageArabicConfigDataHolder

	/// <summary>
	/// Text rows are looked up by ID, so the same ID should mean the same phrase in every language
	/// table.
	/// </summary>
	[System.Serializable]
	public struct LanguageArabicConfig : IConfigData
	{
        /// <summary>
        /// ID
        /// </summary>
        public System.Int32 ID;
		/// <summary>
		/// 通用文字
		/// </summary>
		public System.String txt;


        public int GetId()
        {
            return ID;
        }//end of GetId
	}//end of LanguageArabicConfig

	
	/// <summary>
	/// Holder for the Simplified Chinese text table.
	/// </summary>
	[System.Serializable]
	public struct LanguageChineseConfigDataHolder : IConfigDataHolder
	{
        public List<LanguageChineseConfig> configList;
		
		public List<IConfigData> GetDataList()
        {
            return configList.ConvertAll(
                (item) =>
                {
                    return (IConfigData)item;
                });
        }//end of GetDataList
        public System.Type GetConfigType()
        {
            return typeof(LanguageChineseConfig);
        }//end of GetConfigType
	}//end of LanguageChineseConfigDataHolder

	/// <summary>
	/// One Chinese text row keyed by ID.
	/// </summary>
	[System.Serializable]
	public struct LanguageChineseConfig : IConfigData
	{
        /// <summary>
        /// ID
        /// </summary>
        public System.Int32 ID;
		/// <summary>
		/// 通用文字
		/// </summary>
		public System.String txt;


        public int GetId()
        {
            return ID;
        }//end of GetId
	}//end of LanguageChineseConfig

	
	/// <summary>
	/// Holder for the English text table.
	/// </summary>
	[System.Serializable]
	public struct LanguageEnglishConfigDataHolder : IConfigDataHolder
	{
        public List<LanguageEnglishConfig> configList;
		
		public List<IConfigData> GetDataList()
        {
            return configList.ConvertAll(
                (item) =>
                {
                    return (IConfigData)item;
                });
        }//end of GetDataList
        public System.Type GetConfigType()
        {
            return typeof(LanguageEnglishConfig);
        }//end of GetConfigType
	}//end of LanguageEnglishConfigDataHolder

	/// <summary>
	/// One English text row keyed by ID.
	/// </summary>
	[System.Serializable]
	public struct LanguageEnglishConfig : IConfigData
	{
        /// <summary>
        /// ID
        /// </summary>
        public System.Int32 ID;
		/// <summary>
		/// 通用文字
		/// </summary>
		public System.String txt;


        public int GetId()
        {
            return ID;
        }//end of GetId
	}//end of LanguageEnglishConfig

	
	/// <summary>
	/// Holder for the French text table.
	/// </summary>
	[System.Serializable]
	public struct LanguageFrenchConfigDataHolder : IConfigDataHolder
	{
        public List<LanguageFrenchConfig> configList;
		
		public List<IConfigData> GetDataList()
        {
            return configList.ConvertAll(
                (item) =>
                {
                    return (IConfigData)item;
                });
        }//end of GetDataList
        public System.Type GetConfigType()
        {
            return typeof(LanguageFrenchConfig);
        }//end of GetConfigType
	}//end of LanguageFrenchConfigDataHolder

	/// <summary>
	/// One French text row keyed by ID.
	/// </summary>
	[System.Serializable]
	public struct LanguageFrenchConfig : IConfigData
	{
        /// <summary>
        /// ID
        /// </summary>
        public System.Int32 ID;
		/// <summary>
		/// 通用文字
		/// </summary>
		public System.String txt;


        public int GetId()
        {
            return ID;
        }//end of GetId
	}//end of LanguageFrenchConfig

	
	/// <summary>
	/// Holder for the German text table.
	/// </summary>
	[System.Serializable]
	public struct LanguageGermanConfigDataHolder : IConfigDataHolder
	{
        public List<LanguageGermanConfig> configList;
		
		public List<IConfigData> GetDataList()
        {
            return configList.ConvertAll(
                (item) =>
                {
                    return (IConfigData)item;
                });
        }//end of GetDataList
        public System.Type GetConfigType()
        {
            return typeof(LanguageGermanConfig);
        }//end of GetConfigType
	}//end of LanguageGermanConfigDataHolder

	/// <summary>
	/// One German text row keyed by ID.
	/// </summary>
	[System.Serializable]
	public struct LanguageGermanConfig : IConfigData
	{
        /// <summary>
        /// ID
        /// </summary>
        public System.Int32 ID;
		/// <summary>
		/// 通用文字
		/// </summary>
		public System.String txt;


        public int GetId()
        {
            return ID;
        }//end of GetId
	}//end of LanguageGermanConfig

	
	/// <summary>
	/// Holder for the Japanese text table.
	/// </summary>
	[System.Serializable]
	public struct LanguageJapaneseConfigDataHolder : IConfigDataHolder
	{
        public List<LanguageJapaneseConfig> configList;
		
		public List<IConfigData> GetDataList()
        {
            return configList.ConvertAll(
                (item) =>
                {
                    return (IConfigData)item;
                });
        }//end of GetDataList
        public System.Type GetConfigType()
        {
            return typeof(LanguageJapaneseConfig);
        }//end of GetConfigType
	}//end of LanguageJapaneseConfigDataHolder

	/// <summary>
	/// One Japanese text row keyed by ID.
	/// </summary>
	[System.Serializable]
	public struct LanguageJapaneseConfig : IConfigData
	{
        /// <summary>
        /// ID
        /// </summary>
        public System.Int32 ID;
		/// <summary>
		/// 通用文字
		/// </summary>
		public System.String txt;


        public int GetId()
        {
            return ID;
        }//end of GetId
	}//end of LanguageJapaneseConfig

	
	/// <summary>
	/// Holder for the Korean text table.
	/// </summary>
	[System.Serializable]
	public struct LanguageKoreanConfigDataHolder : IConfigDataHolder
	{
        public List<LanguageKoreanConfig> configList;
		
		public List<IConfigData> GetDataList()
        {
            return configList.ConvertAll(
                (item) =>
                {
                    return (IConfigData)item;
                });
        }//end of GetDataList
        public System.Type GetConfigType()
        {
            return typeof(LanguageKoreanConfig);
        }//end of GetConfigType
	}//end of LanguageKoreanConfigDataHolder

	/// <summary>
	/// One Korean text row keyed by ID.
	/// </summary>
	[System.Serializable]
	public struct LanguageKoreanConfig : IConfigData
	{
        /// <summary>
        /// ID
        /// </summary>
        public System.Int32 ID;
		/// <summary>
		/// 通用文字
		/// </summary>
		public System.String txt;


        public int GetId()
        {
            return ID;
        }//end of GetId
	}//end of LanguageKoreanConfig

	
	/// <summary>
	/// Holder for the Portuguese text table.
	/// </summary>
	[System.Serializable]
	public struct LanguagePortugueseConfigDataHolder : IConfigDataHolder
	{
        public List<LanguagePortugueseConfig> configList;
		
		public List<IConfigData> GetDataList()
        {
            return configList.ConvertAll(
                (item) =>
                {
                    return (IConfigData)item;
                });
        }//end of GetDataList
        public System.Type GetConfigType()
        {
            return typeof(LanguagePortugueseConfig);
        }//end of GetConfigType
	}//end of LanguagePortugueseConfigDataHolder

	/// <summary>
	/// One Portuguese text row keyed by ID.
	/// </summary>
	[System.Serializable]
	public struct LanguagePortugueseConfig : IConfigData
	{
        /// <summary>
        /// ID
        /// </summary>
        public System.Int32 ID;
		/// <summary>
		/// 通用文字
		/// </summary>
		public System.String txt;


        public int GetId()
        {
            return ID;
        }//end of GetId
	}//end of LanguagePortugueseConfig

	
	/// <summary>
	/// Holder for the Russian text table.
	/// </summary>
	[System.Serializable]
	public struct LanguageRussianConfigDataHolder : IConfigDataHolder
	{
        public List<LanguageRussianConfig> configList;
		
		public List<IConfigData> GetDataList()
        {
            return configList.ConvertAll(
                (item) =>
                {
                    return (IConfigData)item;
                });
        }//end of GetDataList
        public System.Type GetConfigType()
        {
            return typeof(LanguageRussianConfig);
        }//end of GetConfigType
	}//end of LanguageRussianConfigDataHolder

	/// <summary>
	/// One Russian text row keyed by ID.
	/// </summary>
	[System.Serializable]
	public struct LanguageRussianConfig : IConfigData
	{
        /// <summary>
        /// ID
        /// </summary>
        public System.Int32 ID;
		/// <summary>
		/// 通用文字
		/// </summary>
		public System.String txt;


        public int GetId()
        {
            return ID;
        }//end of GetId
	}//end of LanguageRussianConfig

	
	/// <summary>
	/// Holder for the Spanish text table.
	/// </summary>
	[System.Serializable]
	public struct LanguageSpanishConfigDataHolder : IConfigDataHolder
	{
        public List<LanguageSpanishConfig> configList;
		
		public List<IConfigData> GetDataList()
        {
            return configList.ConvertAll(
                (item) =>
                {
                    return (IConfigData)item;
                });
        }//end of GetDataList
        public System.Type GetConfigType()
        {
            return typeof(LanguageSpanishConfig);
        }//end of GetConfigType
	}//end of LanguageSpanishConfigDataHolder

	/// <summary>
	/// One Spanish text row keyed by ID.
	/// </summary>
	[System.Serializable]
	public struct LanguageSpanishConfig : IConfigData
	{
        /// <summary>
        /// ID
        /// </summary>
        public System.Int32 ID;
		/// <summary>
		/// 通用文字
		/// </summary>
		public System.String txt;


        public int GetId()
        {
            return ID;
        }//end of GetId
	}//end of LanguageSpanishConfig

	
	/// <summary>
	/// Holder for the Traditional Chinese text table.
	/// </summary>
	[System.Serializable]
	public struct LanguageTChineseConfigDataHolder : IConfigDataHolder
	{
        public List<LanguageTChineseConfig> configList;
		
		public List<IConfigData> GetDataList()
        {
            return configList.ConvertAll(
                (item) =>
                {
                    return (IConfigData)item;
                });
        }//end of GetDataList
        public System.Type GetConfigType()
        {
            return typeof(LanguageTChineseConfig);
        }//end of GetConfigType
	}//end of LanguageTChineseConfigDataHolder

	/// <summary>
	/// One Traditional Chinese text row keyed by ID.
	/// </summary>
	[System.Serializable]
	public struct LanguageTChineseConfig : IConfigData
	{
        /// <summary>
        /// ID
        /// </summary>
        public System.Int32 ID;
		/// <summary>
		/// 通用文字
		/// </summary>
		public System.String txt;


        public int GetId()
        {
            return ID;
        }//end of GetId
	}//end of LanguageTChineseConfig

	
	/// <summary>
	/// Holder for the level table rows.
	/// </summary>
	[System.Serializable]
	public struct LevelConfigDataHolder : IConfigDataHolder
	{
        public List<LevelConfig> configList;
		
		public List<IConfigData> GetDataList()
        {
            return configList.ConvertAll(
                (item) =>
                {
                    return (IConfigData)item;
                });
        }//end of GetDataList
        public System.Type GetConfigType()
        {
            return typeof(LevelConfig);
        }//end of GetConfigType
	}//end of LevelConfigDataHolder

	/// <summary>
	/// One level; each reward type array pairs index by index with the amount array of the same
	/// name, so the two should have equal length.
	/// </summary>
	[System.Serializable]
	public struct LevelConfig : IConfigData
	{
        /// <summary>
        /// 标识
        /// </summary>
        public System.Int32 ID;
		/// <summary>
		/// 关卡名称
		/// </summary>
		public System.String levelName;
		/// <summary>
		/// 关卡描述
		/// </summary>
		public System.Int32 levelDescription;
		/// <summary>
		/// 关卡数据
		/// </summary>
		public System.String levelData;
		/// <summary>
		/// 下一个关卡
		/// </summary>
		public System.Int32 nextLevel;
		/// <summary>
		/// 段落
		/// </summary>
		public System.Int32 inStage;
		/// <summary>
		/// 普通通关奖励类型
		/// </summary>
		public System.Int32[] normalRewardType;
		/// <summary>
		/// 普通通关奖励数量
		/// </summary>
		public System.Int32[] normalRewardAmount;
		/// <summary>
		/// 完美通关奖励类型
		/// </summary>
		public System.Int32[] perfectRewardType;
		/// <summary>
		/// 完美通关奖励数量
		/// </summary>
		public System.Int32[] perfectRewardAmount;
		/// <summary>
		/// 广告通关奖励类型
		/// </summary>
		public System.Int32[] adRewardType;
		/// <summary>
		/// 广告通关奖励数量
		/// </summary>
		public System.Int32[] adRewardAmount;
		/// <summary>
		/// 未通关奖励类型
		/// </summary>
		public System.Int32 arrivedReward;
		/// <summary>
		/// 剧情ID
		/// </summary>
		public System.Int32 plotText;


        /// <summary>
        /// nextLevel and inStage refer to IDs in this table and in the stage table.
        /// </summary>
        public int GetId()
        {
            return ID;
        }//end of GetId
	}//end of LevelConfig

	
	/// <summary>
	/// Holder for the level skin table rows.
	/// </summary>
	[System.Serializable]
	public struct LevelSkinConfigDataHolder : IConfigDataHolder
	{
        public List<LevelSkinConfig> configList;
		
		public List<IConfigData> GetDataList()
        {
            return configList.ConvertAll(
                (item) =>
                {
                    return (IConfigData)item;
                });
        }//end of GetDataList
        public System.Type GetConfigType()
        {
            return typeof(LevelSkinConfig);
        }//end of GetConfigType
	}//end of LevelSkinConfigDataHolder

	/// <summary>
	/// Each tile array pairs a normal set with a balance set of the same part, such as wall with
	/// balanceWall.
	/// </summary>
	[System.Serializable]
	public struct LevelSkinConfig : IConfigData
	{
        /// <summary>
        /// id
        /// </summary>
        public System.Int32 ID;
		/// <summary>
		/// 皮肤名称
		/// </summary>
		public System.String skinName;
		/// <summary>
		/// 方块图标
		/// </summary>
		public System.String icon;
		/// <summary>
		/// 笔刷类型
		/// </summary>
		public System.Int32 brushType;
		/// <summary>
		/// 笔刷部件名称
		/// </summary>
		public System.String partName;
		/// <summary>
		/// 描述
		/// </summary>
		public System.String skinDescription;
		/// <summary>
		/// 围墙
		/// </summary>
		public System.Int32[] wall;
		/// <summary>
		/// 地图
		/// </summary>
		public System.Int32[] grass;
		/// <summary>
		/// 上装饰
		/// </summary>
		public System.Int32[] upDecorate;
		/// <summary>
		/// 下装饰
		/// </summary>
		public System.Int32[] downDecorate;
		/// <summary>
		/// 斜装饰
		/// </summary>
		public System.Int32[] angleDecorate;
		/// <summary>
		/// 秃地
		/// </summary>
		public System.Int32[] bald;
		/// <summary>
		/// 平衡方块墙
		/// </summary>
		public System.Int32[] balanceWall;
		/// <summary>
		/// 平衡方块地
		/// </summary>
		public System.Int32[] balanceGrass;
		/// <summary>
		/// 平衡上装饰
		/// </summary>
		public System.Int32[] balanceUpDecorate;
		/// <summary>
		/// 平衡下装饰
		/// </summary>
		public System.Int32[] balanceDownDecorate;
		/// <summary>
		/// 平衡斜装饰
		/// </summary>
		public System.Int32[] balanceAngleDecorate;
		/// <summary>
		/// 平衡秃地
		/// </summary>
		public System.Int32[] balanceBald;


        /// <summary>
        /// Referred to by skinId on editor entries and on placed map data.
        /// </summary>
        public int GetId()
        {
            return ID;
        }//end of GetId
	}//end of LevelSkinConfig

	
	/// <summary>
	/// Holder for the table that maps QR string characters to material names.
	/// </summary>
	[System.Serializable]
	public struct QRcodeStrMatConfigDataHolder : IConfigDataHolder
	{
        public List<QRcodeStrMatConfig> configList;
		
		public List<IConfigData> GetDataList()
        {
            return configList.ConvertAll(
                (item) =>
                {
                    return (IConfigData)item;
                });
        }//end of GetDataList
        public System.Type GetConfigType()
        {
            return typeof(QRcodeStrMatConfig);
        }//end of GetConfigType
	}//end of QRcodeStrMatConfigDataHolder

	/// <summary>
	/// Pairs one string with a material name for QR level codes.
	/// </summary>
	[System.Serializable]
	public struct QRcodeStrMatConfig : IConfigData
	{
        /// <summary>
        /// 自增ID
        /// </summary>
        public System.Int32 ID;
		/// <summary>
		/// Unity专用字符
		/// </summary>
		public System.String unityString;
		/// <summary>
		/// Mat转换
		/// </summary>
		public System.String matcName;


        /// <summary>
        /// The ID is an auto-increment key rather than a lookup value chosen by design.
        /// </summary>
        public int GetId()
        {
            return ID;
        }//end of GetId
	}//end of QRcodeStrMatConfig

	
	/// <summary>
	/// Holder for the shop table rows.
	/// </summary>
	[System.Serializable]
	public struct ShopConfigDataHolder : IConfigDataHolder
	{
        public List<ShopConfig> configList;
		
		public List<IConfigData> GetDataList()
        {
            return configList.ConvertAll(
                (item) =>
                {
                    return (IConfigData)item;
                });
        }//end of GetDataList
        public System.Type GetConfigType()
        {
            return typeof(ShopConfig);
        }//end of GetConfigType
	}//end of ShopConfigDataHolder

	/// <summary>
	/// One shop entry; text and title are ints, so they are likely IDs into the language tables.
	/// </summary>
	[System.Serializable]
	public struct ShopConfig : IConfigData
	{
        /// <summary>
        /// ID
        /// </summary>
        public System.Int32 ID;
		/// <summary>
		/// 文本
		/// </summary>
		public System.Int32 text;
		/// <summary>
		/// 标题
		/// </summary>
		public System.Int32 title;
		/// <summary>
		/// 贴图
		/// </summary>
		public System.String icon;
		/// <summary>
		/// 页面编号
		/// </summary>
		public System.Int32 page;
		/// <summary>
		/// 是否需要额外显示
		/// </summary>
		public System.Int32 isReferral;
		/// <summary>
		/// 类型
		/// </summary>
		public System.Int32 type;
		/// <summary>
		/// 数量
		/// </summary>
		public System.Int32 num;
		/// <summary>
		/// 价格类型
		/// </summary>
		public System.Int32 pricetype;
		/// <summary>
		/// 价格
		/// </summary>
		public System.Int32 price;
		/// <summary>
		/// 不同层级的道具类型
		/// </summary>
		public System.Int32[] levelType;
		/// <summary>
		/// 不同层级的道具类型额外值
		/// </summary>
		public System.Int32[] extraValue;
		/// <summary>
		/// 状态
		/// </summary>
		public System.Int32 statu;
		/// <summary>
		/// 标签
		/// </summary>
		public System.String tagIcon;
		/// <summary>
		/// 排序
		/// </summary>
		public System.Int32 roder;
		/// <summary>
		/// 谷歌商品ID
		/// </summary>
		public System.String googleItemId;


        /// <summary>
        /// levelType and extraValue line up index by index.
        /// </summary>
        public int GetId()
        {
            return ID;
        }//end of GetId
	}//end of ShopConfig

	
	/// <summary>
	/// Holder for the stage table rows.
	/// </summary>
	[System.Serializable]
	public struct StageConfigDataHolder : IConfigDataHolder
	{
        public List<StageConfig> configList;
		
		public List<IConfigData> GetDataList()
        {
            return configList.ConvertAll(
                (item) =>
                {
                    return (IConfigData)item;
                });
        }//end of GetDataList
        public System.Type GetConfigType()
        {
            return typeof(StageConfig);
        }//end of GetConfigType
	}//end of StageConfigDataHolder

	/// <summary>
	/// One stage; startLevel points into the level table.
	/// </summary>
	[System.Serializable]
	public struct StageConfig : IConfigData
	{
        /// <summary>
        /// 标识
        /// </summary>
        public System.Int32 ID;
		/// <summary>
		/// 段落
		/// </summary>
		public System.Int32 stageIndex;
		/// <summary>
		/// 段落名
		/// </summary>
		public System.Int32 stageName;
		/// <summary>
		/// 段落描述
		/// </summary>
		public System.Int32 stageDescription;
		/// <summary>
		/// 初始关卡
		/// </summary>
		public System.Int32 startLevel;


        /// <summary>
        /// Returns the row ID used as the table key.
        /// </summary>
        public int GetId()
        {
            return ID;
        }//end of GetId
	}//end of StageConfig

	
}//end of Excel2Json
