/*
 * Holds fixed names and numbers the game shares. These are the PlayerPrefs key names, the shop
 * item table rows used for daily gold and ads, and the sprite names used for unit types, wealth
 * types and plunder difficulties. The groups give the keys' shapes: some are used as they are,
 * some are followed by the user or deck number, and one is preceded by the user number.
 */
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// Fixed names and numbers the game shares: PlayerPrefs keys (most are joined with the user
    /// number), shop item rows with a special role, and sprite names by type.
    /// </summary>
    public static class PJConst
    {
        #region PlayerPrefs Keys
        /// <summary>
        /// These four keys are used as they stand, with nothing joined on, so the device holds one
        /// value for each whatever the user.
        /// </summary>
        public const string DID_AGREE_TERMS = "DID_AGREE_TERMS";
        public const string LOGIN_PLATFORM_KEY = "LOGIN_PLATFORM";
        public const string NOTICE_NO = "NOTICE_NO";
        public const string PATCH_NO = "PATCH_NO";

        // Followed by the user number.
        public const string BGM_SAVE = "BGM_SAVE_";
        public const string SAVE_UNIT = "SAVE_UNIT_";
        public const string SAVE_MAP_TIER = "SAVE_MAP_TIER_";
        public const string NEW_CARD_LIST = "NEW_CARD_LIST_";
        public const string NEW_SPECIAL_LIST = "NEW_SPECIAL_LIST_";
        public const string NEW_EMOTICON = "NEW_EMOTICON_";
        public const string KINGDOM_SEASON = "KINGDOM_SEASON_";
        public const string SHOP_ENTRANCE_DAY = "SHOP_ENTRANCE_DAY_";
        public const string PLUNDER_BATTLE_START_TIME = "PLUNDER_BATTLE_START_TIME_";

        // Followed by the selected deck number.
        public const string DECK_NAME_PREFIX = "DECK_NAME_";

        // Preceded by the user number.
        public const string RECORD_DATA_LIST = "_RECORD_DATA_LIST";
        #endregion

        #region Shop Item Table No
        /// <summary>
        /// Row numbers in the shop item table, used to look up those rows directly.
        /// </summary>
        public const int DAILY_GOLD_REWARD_DATA = 1;
        public const int ADS_SLOT_OPEN_TABLE_NO = 2;
        public const int ADS_CARD_RESET_TABLE_NO = 3;
        #endregion

        #region Sprite Names
        public const string UNIT_TYPE_UNIT_GROUND_IMG_NAME = "icon_type_ground";
        public const string UNIT_TYPE_UNIT_AIR_IMG_NAME = "icon_type_air";
        public const string UNIT_TYPE_BUILDING_IMG_NAME = "icon_type_building";
        public const string UNIT_TYPE_SPELL_IMG_NAME = "icon_type_spell";
        /// <summary>
        /// Appended to a unit type image name, for example icon_type_air_special.
        /// </summary>
        public const string UNIT_TYPE_SPECIAL_MARK_POSTFIX = "_special";

        /// <summary>
        /// Reading a wealth type not listed here through the indexer throws KeyNotFoundException,
        /// so use TryGetValue for other types.
        /// </summary>
        public static readonly Dictionary<WealthType, string> WEALTH_TYPE_SPRITE_IMAGE_NAME = new Dictionary<WealthType, string>()
        {
            { WealthType.Gold, "icon_gold" },
            { WealthType.Candy, "icon_candy" },
            { WealthType.Cash, "icon_cash" },
            { WealthType.KingdomPoint, "icon_kingdom_point" },
            { WealthType.KingdomBattleTicket, "icon_kingdom_battle_ticket" },
        };

        /// <summary>
        /// Only the three plunder modes have a difficulty icon, and any other battle mode is absent
        /// from this map.
        /// </summary>
        public static readonly Dictionary<BattleModeType, string> BATTLE_MODE_DIFFICULTY_ICON = new Dictionary<BattleModeType, string>()
        {
            { BattleModeType.PlunderNormal, "icon_difficulty_normal" },
            { BattleModeType.PlunderHard, "icon_difficulty_hard" },
            { BattleModeType.PlunderHell, "icon_difficulty_hell" },
        };
        #endregion
    }
}
