/*
 * Builds lookup caches from the loaded game tables the first time each one is requested, and hands
 * them out by a type key. GetTableCustomData maps each TableCustomDataType to one TableCustomData
 * subclass and calls its InitializeData, which walks the matching QUADABEX sheet into private
 * dictionaries or lists. It then stores the instance in a static dictionary that every caller
 * shares until ClearTableCustomDataList empties it. Each subclass follows the same pattern:
 * InitializeData fills its collections, ClearData empties them, and its getters return a fixed
 * fallback such as 0, -1, NONE, an empty string, null or ulong.MaxValue when a key is absent. Most
 * loaders log and skip a row whose key was already added, so the first row the sheet enumerator
 * yields wins. A sheet is read inside the first request for its type, so it has to be readable by
 * then.
 */
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX
{
    public static class TableCustomDataManager
    {
        #region Private Variable

        /// <summary>
        /// Cache of loaded instances keyed by type. An entry exists only after its InitializeData
        /// has returned, and it stays until ClearTableCustomDataList runs.
        /// </summary>
        private static Dictionary<TableCustomDataType, TableCustomData> _tableCustomDataDictionary = new Dictionary<TableCustomDataType, TableCustomData>();

        #endregion Private Variable

        #region Function

        /// <summary>
        /// Creates, loads and caches the instance for type on first use, then returns it cast to T
        /// with as. Because the cast is as, asking for a T that does not match the type's class
        /// returns null instead of throwing, while the cached instance stays loaded. For example,
        /// GetTableCustomData&lt;GameTipData&gt;(kWealthLimitData) gives null but leaves a
        /// WealthLimitData in the cache. Later calls for the same type return that same instance
        /// without reading the sheet again.
        /// </summary>
        public static T GetTableCustomData<T>(TableCustomDataType type) where T : TableCustomData
        {
            TableCustomData tableCustomData = null;
            // Only a cache miss reaches the switch; a hit goes straight to the lookup below.
            if (false == _tableCustomDataDictionary.ContainsKey(type))
            {
                // Each of the thirteen enum members has exactly one case here. A value outside the
                // listed members leaves tableCustomData null.
                switch (type)
                {
                    case TableCustomDataType.kUnitLadderTier:
                        {
                            tableCustomData = new UnitLadderTierData();
                        }
                        break;

                    case TableCustomDataType.kKingdomUnitKingdomLv:
                        {
                            tableCustomData = new KingdomUnitKingdomLvData();
                        }
                        break;

                    case TableCustomDataType.kKingdomUnitUpgradeData:
                        {
                            tableCustomData = new KingdomUnitUpgradeData();
                        }
                        break;

                    case TableCustomDataType.kKingdomDonationData:
                        {
                            tableCustomData = new KingdomDonationData();
                        }
                        break;

                    case TableCustomDataType.kGameTip:
                        {
                            tableCustomData = new GameTipData();
                        }
                        break;

                    case TableCustomDataType.kTutorialSectionTableNoData:
                        {
                            tableCustomData = new TutorialSectionTableNoData();
                        }
                        break;

                    case TableCustomDataType.kShopIAPProductIDData:
                        {
                            tableCustomData = new ShopIAPProductIDData();
                        }
                        break;

                    case TableCustomDataType.kWealthLimitData:
                        {
                            tableCustomData = new WealthLimitData();
                        }
                        break;

                    case TableCustomDataType.kBattleModeStageData:
                        {
                            tableCustomData = new BattleModeStageData();
                        }
                        break;

                    case TableCustomDataType.kSettingLanguageData:
                        {
                            tableCustomData = new SettingLanguageData();
                        }
                        break;

                    case TableCustomDataType.kCardSpecialData:
                        {
                            tableCustomData = new CardSpecialData();
                        }
                        break;

                    case TableCustomDataType.kCardMaxLevelData:
                        {
                            tableCustomData = new CardMaxLevelData();
                        }
                        break;

                    case TableCustomDataType.kLoadingImage:
                        {
                            tableCustomData = new LoadingImageData();
                        }
                        break;
                }

                // Nothing is cached on this path, so a later call with the same value runs the
                // switch and logs again.
                if (tableCustomData == null)
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[TableCustomDataManager] GetTableCustomData, tableCustomData is null. type= ", type);
                    return null;
                }

                // Loading runs before the Add. If InitializeData throws, the half-filled instance
                // is never cached, and the next call starts over with a fresh one.
                tableCustomData.InitializeData();
                _tableCustomDataDictionary.Add(type, tableCustomData);
            }

            // Reads back from the dictionary so the hit path and the miss path share one return.
            tableCustomData = _tableCustomDataDictionary[type];
            return tableCustomData as T;
        }

        /// <summary>
        /// Empties every cached instance's collections, then drops the instances from the cache, so
        /// the next GetTableCustomData for any type builds a fresh instance and rereads its sheet.
        /// ClearData runs on the old instances themselves. A caller that kept a reference from an
        /// earlier GetTableCustomData therefore sees empty data afterwards rather than the old
        /// values.
        /// </summary>
        public static void ClearTableCustomDataList()
        {
            // The generic Dictionary enumerator is boxed to IDictionaryEnumerator, so Value comes
            // back as object and is cast below.
            IDictionaryEnumerator enumerator = (IDictionaryEnumerator)_tableCustomDataDictionary.GetEnumerator();
            TableCustomData tempCustomData = null;
            while (enumerator.MoveNext())
            {
                tempCustomData = enumerator.Value as TableCustomData;
                tempCustomData.ClearData();
            }

            // The order matters: clearing the cache first would leave nothing to enumerate, and
            // the old instances would keep their data.
            _tableCustomDataDictionary.Clear();
        }

        #endregion Function

        #region TableCustomData

        /// <summary>
        /// Selects which TableCustomData subclass GetTableCustomData builds. A new member also
        /// needs a matching case in that switch; otherwise the lookup logs and returns null.
        /// </summary>
        public enum TableCustomDataType
        {
            kUnitLadderTier, // 유닛의 해금테이블
            kKingdomUnitKingdomLv, // 유닛의 필요 Lv
            kKingdomUnitUpgradeData, // 업그레이드 비용
            kKingdomDonationData, // 기부
            kGameTip, // 게임팁 모음
            kTutorialSectionTableNoData, // 튜토리얼 테이블 시작 번호
            kShopIAPProductIDData, // 현재 플랫폼에 해당하는 IAPProductID 데이터
            kWealthLimitData, // 재화 한계치
            kBattleModeStageData, // 전투 모드 스테이지 데이터
            kSettingLanguageData, // 설정 가능한 국가 데이터(설정에 따른 웹페이지 연결용)
            kCardSpecialData, // 카드 스페셜 슬롯 데이터
            kCardMaxLevelData, // 카드 등급별 최대 레벨 데이터
            kLoadingImage, // 로딩 이미지 데이터
        }

        /// <summary>
        /// Base for every cached table view. InitializeData fills the subclass's collections from
        /// its sheet and is called once per cache entry. ClearData empties them, and
        /// ClearTableCustomDataList calls it before dropping the entry.
        /// </summary>
        public abstract class TableCustomData
        {
            public abstract void InitializeData();

            public abstract void ClearData();
        }

        #endregion TableCustomData

        #region UnitLadderTierData

        /// <summary>
        /// Inverts the ladder tier sheet. Each row lists the card table numbers that appear at one
        /// tier, and this class maps each card table number back to that tier.
        /// </summary>
        public class UnitLadderTierData : TableCustomData
        {
            #region Private Variable

            /// <summary>
            /// Card table number to the tier whose appearUnitList first contained it.
            /// </summary>
            private Dictionary<int, QUADABEX.LadderTier> _unitLadderTierDataDictionary = new Dictionary<int, QUADABEX.LadderTier>();

            #endregion Private Variable

            #region Override Function

            public override void InitializeData()
            {
                // The sheet's key is taken as the tier, and the value's appearUnitList as the
                // cards.
                IDictionaryEnumerator enumerator = (IDictionaryEnumerator)QUADABEX.TableLadderTier.GetSheet().GetEnumerator();
                QUADABEX.TableLadderTierData tempData = null;
                QUADABEX.LadderTier tempLadderTier = QUADABEX.LadderTier.NONE;
                while (enumerator.MoveNext())
                {
                    tempData = enumerator.Value as QUADABEX.TableLadderTierData;
                    tempLadderTier = (QUADABEX.LadderTier)enumerator.Key;

                    // A row with an empty list contributes nothing and is skipped early.
                    if (0 >= tempData.appearUnitList.Count)
                        continue;

                    int tempCardTableNo = 0;
                    for (int i = 0; i < tempData.appearUnitList.Count; ++i)
                    {
                        tempCardTableNo = tempData.appearUnitList[i];
                        // A card listed under two tiers keeps the tier seen first in enumeration
                        // order; the later one is logged and ignored. For example, card 101 listed
                        // under tier A and then under tier B maps to A.
                        if (_unitLadderTierDataDictionary.ContainsKey(tempCardTableNo))
                        {
                            QUADABEX.Debug.LogErrorWithAdditionalData("[UnitLadderTierData] InitializeData, LadderTierData appearUnitList is wrong. Ladder= " + tempLadderTier + ", cardTableNo= ", tempCardTableNo);
                            continue;
                        }

                        _unitLadderTierDataDictionary.Add(tempCardTableNo, tempLadderTier);
                    }
                }
            }

            public override void ClearData()
            {
                _unitLadderTierDataDictionary.Clear();
            }

            #endregion Override Function

            #region Function

            /// <summary>
            /// Returns LadderTier.NONE for a card that no tier lists.
            /// </summary>
            public QUADABEX.LadderTier GetUnitAppearLadderTier(int tableNo)
            {
                if (false == _unitLadderTierDataDictionary.ContainsKey(tableNo))
                    return QUADABEX.LadderTier.NONE;

                return _unitLadderTierDataDictionary[tableNo];
            }

            #endregion Function
        }

        #endregion UnitLadderTierData

        #region KingdomUnitKingdomLvData

        /// <summary>
        /// Performs the same inversion as UnitLadderTierData, but over the kingdom info sheet. It
        /// maps each card table number in a kingdom level's kingdomLVOpenCardList to that level.
        /// </summary>
        public class KingdomUnitKingdomLvData : TableCustomData
        {
            #region Private Variable

            /// <summary>
            /// Card table number to the first kingdom level whose open list contained it.
            /// </summary>
            private Dictionary<int, int> _kingdomUnitAppearKingdomLvDataDictionary = new Dictionary<int, int>();

            #endregion Private Variable

            #region Override Function

            public override void InitializeData()
            {
                IDictionaryEnumerator enumerator = (IDictionaryEnumerator)QUADABEX.TableKingdomInfo.GetSheet().GetEnumerator();
                QUADABEX.TableKingdomInfoData tempData = null;
                int tempKingdomLv = 0;
                while (enumerator.MoveNext())
                {
                    tempData = enumerator.Value as QUADABEX.TableKingdomInfoData;
                    // The sheet key is the kingdom level itself.
                    tempKingdomLv = (int)enumerator.Key;

                    if (0 >= tempData.kingdomLVOpenCardList.Count)
                        continue;

                    int tempCardTableNo = 0;
                    for (int i = 0; i < tempData.kingdomLVOpenCardList.Count; ++i)
                    {
                        tempCardTableNo = tempData.kingdomLVOpenCardList[i];
                        // The first level listing a card wins; repeats are logged and skipped.
                        if (_kingdomUnitAppearKingdomLvDataDictionary.ContainsKey(tempCardTableNo))
                        {
                            QUADABEX.Debug.LogErrorWithAdditionalData("[KingdomUnitKingdomLvData] InitializeData, KingdomInfoData kingdomLVOpenCardList is wrong. Kingdom Lv= " + tempKingdomLv + ", cardTableNo= ", tempCardTableNo);
                            continue;
                        }

                        _kingdomUnitAppearKingdomLvDataDictionary.Add(tempCardTableNo, tempKingdomLv);
                    }
                }
            }

            public override void ClearData()
            {
                _kingdomUnitAppearKingdomLvDataDictionary.Clear();
            }

            #endregion Override Function

            #region Function

            /// <summary>
            /// Returns 0 when no kingdom level row lists the card.
            /// </summary>
            public int GetUnitAppearKingdomLv(int tableNo)
            {
                if (false == _kingdomUnitAppearKingdomLvDataDictionary.ContainsKey(tableNo))
                    return 0;

                return _kingdomUnitAppearKingdomLvDataDictionary[tableNo];
            }

            /// <summary>
            /// Entries come out as DictionaryEntry, with the card table number as Key and the boxed
            /// kingdom level as Value. The enumerator reads the live dictionary, so a ClearData
            /// during iteration makes its next MoveNext throw.
            /// </summary>
            public IDictionaryEnumerator GetEnumerator()
            {
                return _kingdomUnitAppearKingdomLvDataDictionary.GetEnumerator();
            }

            #endregion Function
        }

        #endregion KingdomUnitKingdomLvData

        #region KingdomUnitUpgradeData

        /// <summary>
        /// Indexes the kingdom upgrade cost sheet two ways: rows with a card rarity by that rarity,
        /// and rows with a unit summon type by that type. A row that sets both fields lands in both
        /// maps, and a row that sets neither is in neither.
        /// </summary>
        public class KingdomUnitUpgradeData : TableCustomData
        {
            #region Private Variable

            /// <summary>
            /// Both maps hold the same row objects from the sheet, filed under different keys.
            /// </summary>
            private Dictionary<QUADABEX.CardRarity, QUADABEX.TableKingdomUpgradeCostData> _kingdomUpgradeCostDataSeparatedByCardRarity = new Dictionary<QUADABEX.CardRarity, QUADABEX.TableKingdomUpgradeCostData>();
            private Dictionary<QUADABEX.UnitSummonType, QUADABEX.TableKingdomUpgradeCostData> _kingdomUpgradeCostDataSeparatedByUnitSummonType = new Dictionary<QUADABEX.UnitSummonType, QUADABEX.TableKingdomUpgradeCostData>();

            #endregion Private Variable

            #region Override Function

            /// <summary>
            /// This loader has no duplicate check. A second row with the same rarity or summon type
            /// makes Dictionary.Add throw ArgumentException, and that exception leaves
            /// GetTableCustomData without caching the instance.
            /// </summary>
            public override void InitializeData()
            {
                IDictionaryEnumerator enumerator = (IDictionaryEnumerator)QUADABEX.TableKingdomUpgradeCost.GetSheet().GetEnumerator();
                QUADABEX.TableKingdomUpgradeCostData tempData = null;
                while (enumerator.MoveNext())
                {
                    tempData = enumerator.Value as QUADABEX.TableKingdomUpgradeCostData;
                    if (QUADABEX.CardRarity.NONE != tempData.kingdomCardType)
                        _kingdomUpgradeCostDataSeparatedByCardRarity.Add(tempData.kingdomCardType, tempData);

                    if (QUADABEX.UnitSummonType.NONE != tempData.kingdomInfoType)
                        _kingdomUpgradeCostDataSeparatedByUnitSummonType.Add(tempData.kingdomInfoType, tempData);
                }
            }

            public override void ClearData()
            {
                _kingdomUpgradeCostDataSeparatedByCardRarity.Clear();
                _kingdomUpgradeCostDataSeparatedByUnitSummonType.Clear();
            }

            #endregion Override Function

            #region Function

            /// <summary>
            /// NONE is refused up front because the loader never stores it. A rarity with no row
            /// also yields null.
            /// </summary>
            public QUADABEX.TableKingdomUpgradeCostData GetKingdomUnitUpgradeData(QUADABEX.CardRarity cardRarity)
            {
                if (QUADABEX.CardRarity.NONE == cardRarity)
                    return null;

                if (false == _kingdomUpgradeCostDataSeparatedByCardRarity.ContainsKey(cardRarity))
                    return null;

                return _kingdomUpgradeCostDataSeparatedByCardRarity[cardRarity];
            }

            /// <summary>
            /// Does the same lookup keyed by summon type, over the rows filed under
            /// kingdomInfoType.
            /// </summary>
            public QUADABEX.TableKingdomUpgradeCostData GetKingdomNonUnitUpgradeData(QUADABEX.UnitSummonType unitSummonType)
            {
                if (QUADABEX.UnitSummonType.NONE == unitSummonType)
                    return null;

                if (false == _kingdomUpgradeCostDataSeparatedByUnitSummonType.ContainsKey(unitSummonType))
                    return null;

                return _kingdomUpgradeCostDataSeparatedByUnitSummonType[unitSummonType];
            }

            #endregion Function
        }

        #endregion KingdomUnitUpgradeData

        #region KingdomDonationData

        /// <summary>
        /// Splits the donation sheet by donation type and ladder tier. The first map keeps the raw
        /// row for each (type, tier) pair, which supplies the table number, the cooldown and the
        /// daily limit. The second map expands that row's parallel per-rarity lists into one
        /// DonationData per card rarity.
        /// </summary>
        public class KingdomDonationData : TableCustomData
        {
            #region Donation Data

            /// <summary>
            /// Read-only per-rarity view of one donation row. Its properties have private setters
            /// and are set only in the constructor.
            /// </summary>
            public class DonationData
            {
                #region Constructor

                /// <summary>
                /// Copies the eight values into the properties; nothing is checked.
                /// </summary>
                public DonationData(int tableNo_, QUADABEX.DonationType donationType_, QUADABEX.LadderTier ladderTier_, QUADABEX.CardRarity donationCardRarity_, int donationCardRarityMaxCount_, int kingdomExp_, int playerExp_, int rewardShopItemTableLink_)
                {
                    this.tableNo = tableNo_;
                    this.donationType = donationType_;
                    this.ladderTier = ladderTier_;
                    this.donationCardRarity = donationCardRarity_;
                    this.donationCardRarityMaxCount = donationCardRarityMaxCount_;
                    this.kingdomExp = kingdomExp_;
                    this.playerExp = playerExp_;
                    this.rewardShopItemTableLink = rewardShopItemTableLink_;
                }

                #endregion Constructor

                #region Public Property

                public int tableNo { get; private set; }

                public QUADABEX.DonationType donationType { get; private set; }

                public QUADABEX.LadderTier ladderTier { get; private set; }

                public QUADABEX.CardRarity donationCardRarity { get; private set; }

                public int donationCardRarityMaxCount { get; private set; }

                public int kingdomExp { get; private set; }

                public int playerExp { get; private set; }

                public int rewardShopItemTableLink { get; private set; }

                #endregion Public Property
            }

            #endregion Donation Data

            #region Private Variable

            /// <summary>
            /// Donation type, then ladder tier, to the raw donation row. The first row for each
            /// pair wins.
            /// </summary>
            private Dictionary<QUADABEX.DonationType, Dictionary<QUADABEX.LadderTier, QUADABEX.TableDonationData>> _kingdomDailyDonationTableDataDictionary = new Dictionary<QUADABEX.DonationType, Dictionary<QUADABEX.LadderTier, QUADABEX.TableDonationData>>();

            /// <summary>
            /// Donation type, then ladder tier, then card rarity, to the expanded DonationData. A
            /// (type, tier) pair gets an inner entry here only if its row was accepted into the map
            /// above.
            /// </summary>
            private Dictionary<QUADABEX.DonationType, Dictionary<QUADABEX.LadderTier, Dictionary<QUADABEX.CardRarity, DonationData>>> _kingdomDonationDataDictionary = new Dictionary<QUADABEX.DonationType, Dictionary<QUADABEX.LadderTier, Dictionary<QUADABEX.CardRarity, DonationData>>>();

            #endregion Private Variable

            #region Override

            public override void InitializeData()
            {
                IDictionaryEnumerator enumerator = (IDictionaryEnumerator)QUADABEX.TableDonation.GetSheet().GetEnumerator();
                QUADABEX.TableDonationData tempData = null;
                int tempTableNo = 0;
                QUADABEX.DonationType tempDonationType = QUADABEX.DonationType.NONE;
                QUADABEX.LadderTier tempLadderTier = QUADABEX.LadderTier.NONE;
                while (enumerator.MoveNext())
                {
                    tempData = enumerator.Value as QUADABEX.TableDonationData;

                    tempTableNo = tempData.no;
                    tempDonationType = tempData.donationType;
                    tempLadderTier = tempData.ladderTier;

                    // Inner dictionaries are created on demand, so each level exists before it is
                    // indexed.
                    if (false == _kingdomDailyDonationTableDataDictionary.ContainsKey(tempDonationType))
                        _kingdomDailyDonationTableDataDictionary.Add(tempDonationType, new Dictionary<QUADABEX.LadderTier, QUADABEX.TableDonationData>());

                    // A duplicate (type, tier) row is logged and skipped entirely, so its rarity
                    // lists never reach the expanded map either.
                    if (false == _kingdomDailyDonationTableDataDictionary[tempDonationType].ContainsKey(tempLadderTier))
                    {
                        _kingdomDailyDonationTableDataDictionary[tempDonationType].Add(tempLadderTier, tempData);
                    }
                    else
                    {
                        QUADABEX.Debug.LogErrorWithAdditionalData("[KingdomDonationLimitData] InitializeData, _kingdomDailyDonationTableDataDictionary[tempDonationType] already contain type. type= ", tempDonationType);
                        continue;
                    }

                    if (false == _kingdomDonationDataDictionary.ContainsKey(tempDonationType))
                        _kingdomDonationDataDictionary.Add(tempDonationType, new Dictionary<QUADABEX.LadderTier, Dictionary<QUADABEX.CardRarity, DonationData>>());

                    // This inner map is created even when every rarity in the row is NONE. Lookups
                    // for the pair then find an empty dictionary rather than none.
                    if (false == _kingdomDonationDataDictionary[tempDonationType].ContainsKey(tempLadderTier))
                        _kingdomDonationDataDictionary[tempDonationType].Add(tempLadderTier, new Dictionary<QUADABEX.CardRarity, DonationData>());

                    QUADABEX.CardRarity tempCardRarity = QUADABEX.CardRarity.NONE;
                    // The per-rarity lists line up with donationRarityList by index, and a list
                    // shorter than the rarity list gives 0 for the missing positions. For example,
                    // rarities [R1, NONE, R2] with donationMaxCountList [5, 3] give R1 a max of 5,
                    // skip index 1, and give R2 a max of 0 because index 2 is past the end.
                    for (int i = 0; i < tempData.donationRarityList.Count; ++i)
                    {
                        tempCardRarity = tempData.donationRarityList[i];
                        if (QUADABEX.CardRarity.NONE == tempCardRarity)
                            continue;

                        // A rarity repeated within the same row keeps the values from its first
                        // position; the repeat only gets a warning.
                        if (true == _kingdomDonationDataDictionary[tempDonationType][tempLadderTier].ContainsKey(tempCardRarity))
                        {
                            QUADABEX.Debug.LogWarning("[KingdomDonationLimitData] InitializeData, _kingdomDonationDataDictionary[tempDonationType][tempLadderTier] already contain data. cardRarity= " + tempCardRarity);
                            continue;
                        }

                        int donationMaxCount = 0;
                        if (tempData.donationMaxCountList.Count > i)
                            donationMaxCount = tempData.donationMaxCountList[i];

                        int kingdomExp = 0;
                        if (tempData.kingdomExpList.Count > i)
                            kingdomExp = tempData.kingdomExpList[i];

                        int playerExp = 0;
                        if (tempData.playerExpList.Count > i)
                            playerExp = tempData.playerExpList[i];

                        int rewardGold = 0;
                        if (tempData.rewardGoldList.Count > i)
                            rewardGold = tempData.rewardGoldList[i];

                        // The rewardGoldList value at this index fills the rewardShopItemTableLink
                        // argument.
                        DonationData tempDonationData = new DonationData(tempTableNo, tempDonationType, tempLadderTier, tempCardRarity, donationMaxCount, kingdomExp, playerExp, rewardGold);
                        _kingdomDonationDataDictionary[tempDonationType][tempLadderTier].Add(tempCardRarity, tempDonationData);
                    }
                }
            }

            public override void ClearData()
            {
                _kingdomDailyDonationTableDataDictionary.Clear();
                _kingdomDonationDataDictionary.Clear();
            }

            #endregion Override

            #region Function

            /// <summary>
            /// Returns the accepted row's no for the pair, or 0 when either key is missing.
            /// </summary>
            public int GetDonationTableNo(QUADABEX.DonationType donationType, QUADABEX.LadderTier ladderTier)
            {
                if (false == _kingdomDailyDonationTableDataDictionary.ContainsKey(donationType))
                    return 0;

                if (false == _kingdomDailyDonationTableDataDictionary[donationType].ContainsKey(ladderTier))
                    return 0;

                return _kingdomDailyDonationTableDataDictionary[donationType][ladderTier].no;
            }

            /// <summary>
            /// Returns the row's nextDonationTime, or 0 when the pair has no row. A missing row
            /// therefore looks the same as a zero cooldown.
            /// </summary>
            public int GetNextDonationCoolTime(QUADABEX.DonationType donationType, QUADABEX.LadderTier ladderTier)
            {
                if (false == _kingdomDailyDonationTableDataDictionary.ContainsKey(donationType))
                    return 0;

                if (false == _kingdomDailyDonationTableDataDictionary[donationType].ContainsKey(ladderTier))
                    return 0;

                return _kingdomDailyDonationTableDataDictionary[donationType][ladderTier].nextDonationTime;
            }

            /// <summary>
            /// Returns the stored per-rarity dictionary itself, not a copy, so a caller that adds
            /// or removes entries changes the cache for everyone. The out value is the row's
            /// dailyDonationCardLimit, or 0 when the pair has no row. A missing pair and a zero
            /// limit are each logged as errors but still returned, so callers see null and 0.
            /// </summary>
            public Dictionary<QUADABEX.CardRarity, DonationData> GetDonationLimitDataDictionary(QUADABEX.DonationType donationType, QUADABEX.LadderTier ladderTier, out int kingdomUserDailyTotalDonationLimitCount)
            {
                Dictionary<QUADABEX.CardRarity, DonationData> returnDonationDataDictionary = null;
                if (_kingdomDonationDataDictionary.ContainsKey(donationType) && _kingdomDonationDataDictionary[donationType].ContainsKey(ladderTier))
                    returnDonationDataDictionary = _kingdomDonationDataDictionary[donationType][ladderTier];

                if (null == returnDonationDataDictionary)
                    QUADABEX.Debug.LogErrorWithAdditionalData("[KingdomDonationLimitData] GetDonationData, returnDonationDataDictionary is null. donationType= " + donationType.ToString() + " ladderTier= ", ladderTier);

                kingdomUserDailyTotalDonationLimitCount = 0;
                if (_kingdomDailyDonationTableDataDictionary.ContainsKey(donationType) && _kingdomDailyDonationTableDataDictionary[donationType].ContainsKey(ladderTier))
                    kingdomUserDailyTotalDonationLimitCount = _kingdomDailyDonationTableDataDictionary[donationType][ladderTier].dailyDonationCardLimit;

                if (0 == kingdomUserDailyTotalDonationLimitCount)
                    QUADABEX.Debug.LogErrorWithAdditionalData("[KingdomDonationLimitData] GetDonationData, kingdomUserDailyTotalDonationLimitCount is zero. donationType= " + donationType.ToString() + " ladderTier= ", ladderTier);

                return returnDonationDataDictionary;
            }

            #endregion Function
        }

        #endregion KingdomDonationData

        #region GameTipData

        /// <summary>
        /// Keeps the tip strings from the game tip sheet in a list for random picks.
        /// </summary>
        public class GameTipData : TableCustomData
        {
            #region Private Variable

            private List<string> _gameTipStringList = new List<string>();

            #endregion Private Variable

            #region Override Function

            /// <summary>
            /// Collects every tip string in the order the sheet enumerator yields them. Duplicates
            /// are kept, so a repeated tip is picked more often by GetRandomGameTip.
            /// </summary>
            public override void InitializeData()
            {
                IDictionaryEnumerator enumerator = (IDictionaryEnumerator)QUADABEX.TableGameTip.GetSheet().GetEnumerator();
                QUADABEX.TableGameTipData tempData = null;
                while (enumerator.MoveNext())
                {
                    tempData = enumerator.Value as QUADABEX.TableGameTipData;
                    _gameTipStringList.Add(tempData.gameTipString);
                }
            }

            public override void ClearData()
            {
                _gameTipStringList.Clear();
            }

            #endregion Override Function

            #region Function

            /// <summary>
            /// UnityEngine.Random.Range with int arguments excludes the upper bound, so randomIndex
            /// runs from 0 to Count - 1; with three tips it picks 0, 1 or 2. An empty list returns
            /// string.Empty without calling Range.
            /// </summary>
            public string GetRandomGameTip()
            {
                if (0 >= _gameTipStringList.Count)
                    return string.Empty;

                int randomIndex = UnityEngine.Random.Range(0, _gameTipStringList.Count);
                return _gameTipStringList[randomIndex];
            }

            #endregion Function
        }

        #endregion GameTipData

        #region TutorialSectionTableNoData

        /// <summary>
        /// Maps each tutorial skip type to its row's table702StartNo.
        /// </summary>
        public class TutorialSectionTableNoData : TableCustomData
        {
            #region Private Variable

            /// <summary>
            /// Skip type to start number; the first row for each skip type wins.
            /// </summary>
            private Dictionary<QUADABEX.TutorialSkipType, int> _tutorialSectionTableNoDictionary = new Dictionary<QUADABEX.TutorialSkipType, int>();

            #endregion Private Variable

            #region Override Function

            public override void InitializeData()
            {
                IDictionaryEnumerator enumerator = (IDictionaryEnumerator)QUADABEX.TableTutorialControl.GetSheet().GetEnumerator();
                QUADABEX.TableTutorialControlData tempData = null;
                QUADABEX.TutorialSkipType tempSkipType = QUADABEX.TutorialSkipType.NONE;

                while (enumerator.MoveNext())
                {
                    tempData = enumerator.Value as QUADABEX.TableTutorialControlData;
                    tempSkipType = tempData.tutorialSkipType;
                    // Later rows for a skip type that is already present are logged and dropped.
                    if (_tutorialSectionTableNoDictionary.ContainsKey(tempSkipType))
                    {
                        QUADABEX.Debug.LogErrorWithAdditionalData("[TutorialSectionTableNoData] InitializeData, _tutorialSectionTableNoDictionary already conatin key. key= ", tempSkipType);
                        continue;
                    }

                    _tutorialSectionTableNoDictionary.Add(tempSkipType, tempData.table702StartNo);
                }
            }

            public override void ClearData()
            {
                _tutorialSectionTableNoDictionary.Clear();
            }

            #endregion Override Function

            #region Function

            /// <summary>
            /// Returns -1 for a skip type with no row.
            /// </summary>
            public int GetTutorialStartTableNo(QUADABEX.TutorialSkipType type)
            {
                if (false == _tutorialSectionTableNoDictionary.ContainsKey(type))
                    return -1;

                return _tutorialSectionTableNoDictionary[type];
            }

            #endregion Function
        }

        #endregion TutorialSectionTableNoData

        #region ShopIAPProductIDData

        // ShopItemPack 테이블의 IAPProductID를 관리하는 data class
        public class ShopIAPProductIDData : TableCustomData
        {
            #region Private Variable

            // 단말의 OSType에 맞는 IAPProductID를 Dictionary로 캐싱
            private Dictionary<int, string> _currentPlatformIAPProductIDDictionary = new Dictionary<int, string>();

            #endregion Private Variable

            #region Override Function

            /// <summary>
            /// Builds a map from shop item pack row number to the product ID string for the OS type
            /// in effect at load time. Rows without an ID are left out. If the OS type changes,
            /// ClearTableCustomDataList has to run before the map reflects it.
            /// </summary>
            public override void InitializeData()
            {
                IDictionaryEnumerator enumerator = (IDictionaryEnumerator)QUADABEX.TableShopItemPack.GetSheet().GetEnumerator();
                // The OS type is read once per load, not on every lookup.
                QUADABEX.OSType tempOSType = PlatformInfoManager.GetCurrentOSType();
                QUADABEX.TableShopItemPackData tempShopIAPProductIDData = null;
                string tempProductID = string.Empty;
                while (enumerator.MoveNext())
                {
                    tempShopIAPProductIDData = enumerator.Value as QUADABEX.TableShopItemPackData;
                    // Reset for each row, so a value from the previous row cannot carry into a row
                    // the switch leaves unset.
                    tempProductID = string.Empty;

                    // Both platform cases read the same iAPProductID field. Any other OS type
                    // leaves tempProductID empty, so every row is skipped below and the map ends
                    // up empty.
                    switch (tempOSType)
                    {
                        case QUADABEX.OSType.Android:
                            {
                                tempProductID = tempShopIAPProductIDData.iAPProductID;
                            }
                            break;

                        case QUADABEX.OSType.IOS:
                            {
                                tempProductID = tempShopIAPProductIDData.iAPProductID;
                            }
                            break;
                    }

                    // Rows without a product ID, as judged by FENNODEXUtil.HasStringValue, are not
                    // stored. Lookups for them fall into the missing-key path of
                    // GetCurrentPlatformProductID.
                    if (false == FENNODEXUtil.HasStringValue(tempProductID))
                        continue;

                    // Keyed by the shop item pack row number; a repeated number keeps the first
                    // ID.
                    if (_currentPlatformIAPProductIDDictionary.ContainsKey(tempShopIAPProductIDData.no))
                    {
                        QUADABEX.Debug.LogErrorWithAdditionalData("[ShopIAPProductIDData] InitializeData, _currentPlatfromIAPProductIDDicationary already contain key. key= ", tempShopIAPProductIDData.no);
                        continue;
                    }

                    _currentPlatformIAPProductIDDictionary.Add(tempShopIAPProductIDData.no, tempProductID);
                }
            }

            public override void ClearData()
            {
                _currentPlatformIAPProductIDDictionary.Clear();
            }

            #endregion Override Function

            #region Function

            /// <summary>
            /// Yields DictionaryEntry pairs of shop item pack number and product ID string, read
            /// from the live map.
            /// </summary>
            public IDictionaryEnumerator GetCurrentPlatformIAPProductIDDictionaryEnumerator()
            {
                return _currentPlatformIAPProductIDDictionary.GetEnumerator();
            }

            /// <summary>
            /// Returns 0 when the platform produced no IDs.
            /// </summary>
            public int GetCurrentPlatformIAPProductIDDictionaryCount()
            {
                return _currentPlatformIAPProductIDDictionary.Count;
            }

            /// <summary>
            /// Logs and returns string.Empty for a pack with no stored ID. This covers packs
            /// without an ID on this platform as well as unknown numbers.
            /// </summary>
            public string GetCurrentPlatformProductID(int shopItemPackTableNo)
            {
                if (false == _currentPlatformIAPProductIDDictionary.ContainsKey(shopItemPackTableNo))
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[ShopIAPProductIDData] GetCurrentPlatformProductID, _currentPlatformIAPProductIDDictionary not contain data. key= ", shopItemPackTableNo);
                    return string.Empty;
                }

                return _currentPlatformIAPProductIDDictionary[shopItemPackTableNo];
            }

            #endregion Function
        }

        #endregion ShopIAPProductIDData

        #region WealthLimitData

        /// <summary>
        /// Per-wealth-type upper limits read from the wealth limit sheet and stored as ulong.
        /// </summary>
        public class WealthLimitData : TableCustomData
        {
            #region Private Variable

            /// <summary>
            /// Wealth type to its limit; the first row for each type wins.
            /// </summary>
            private Dictionary<QUADABEX.WealthType, ulong> _wealthLimitDataDictionary = new Dictionary<QUADABEX.WealthType, ulong>();

            #endregion Private Variable

            #region Override Function

            public override void InitializeData()
            {
                IDictionaryEnumerator enumerator = (IDictionaryEnumerator)QUADABEX.TableWealthTypeLimit.GetSheet().GetEnumerator();
                QUADABEX.TableWealthTypeLimitData tempData = null;

                while (enumerator.MoveNext())
                {
                    tempData = enumerator.Value as QUADABEX.TableWealthTypeLimitData;

                    if (_wealthLimitDataDictionary.ContainsKey(tempData.wealthTypeLimit))
                    {
                        QUADABEX.Debug.LogErrorWithAdditionalData("[WealthLimitData] InitializeData, _wealthLimitDataDictionary already contain key. key= ", tempData.wealthTypeLimit);
                        continue;
                    }

                    // The sheet value is cast to ulong for storage.
                    _wealthLimitDataDictionary.Add(tempData.wealthTypeLimit, (ulong)tempData.wealthTypeLimitValue);
                }
            }

            public override void ClearData()
            {
                _wealthLimitDataDictionary.Clear();
            }

            #endregion Override Function

            #region Function

            /// <summary>
            /// A type with no row returns ulong.MaxValue, so no amount compares as above its limit.
            /// For example, with no row for a type, 5000 &lt;= GetWealthLimitValue(type) is true.
            /// </summary>
            public ulong GetWealthLimitValue(QUADABEX.WealthType wealthType)
            {
                if (_wealthLimitDataDictionary.ContainsKey(wealthType))
                    return _wealthLimitDataDictionary[wealthType];

                return ulong.MaxValue;
            }

            #endregion Function
        }

        #endregion WealthLimitData

        #region BattleModeStageData

        /// <summary>
        /// Maps each battle mode type to its raw row and exposes two of that row's fields.
        /// </summary>
        public class BattleModeStageData : TableCustomData
        {
            #region Private Variable

            /// <summary>
            /// Battle mode type to its row; the first row for each type wins.
            /// </summary>
            private Dictionary<QUADABEX.BattleModeType, QUADABEX.TableBattleModeData> _battleModeTableDataDictionary = new Dictionary<QUADABEX.BattleModeType, QUADABEX.TableBattleModeData>();

            #endregion Private Variable

            #region Override Function

            public override void InitializeData()
            {
                IDictionaryEnumerator enumerator = (IDictionaryEnumerator)QUADABEX.TableBattleMode.GetSheet().GetEnumerator();
                QUADABEX.TableBattleModeData tempData = null;
                QUADABEX.BattleModeType tempType = QUADABEX.BattleModeType.NONE;

                while (enumerator.MoveNext())
                {
                    tempData = enumerator.Value as QUADABEX.TableBattleModeData;
                    tempType = tempData.modeType;
                    // Later rows for the same mode type are logged and ignored.
                    if (_battleModeTableDataDictionary.ContainsKey(tempType))
                    {
                        QUADABEX.Debug.LogErrorWithAdditionalData("[BattleModeStageData] InitializeData, _battleModeTableDataDictionary already contain key. key= ", tempType);
                        continue;
                    }

                    _battleModeTableDataDictionary.Add(tempType, tempData);
                }
            }

            public override void ClearData()
            {
                _battleModeTableDataDictionary.Clear();
            }

            #endregion Override Function

            #region Function

            /// <summary>
            /// Shared lookup for the public getters; returns null when the mode has no row.
            /// </summary>
            private QUADABEX.TableBattleModeData GetBattleModeTableData(QUADABEX.BattleModeType battleModeType)
            {
                if (false == _battleModeTableDataDictionary.ContainsKey(battleModeType))
                    return null;

                return _battleModeTableDataDictionary[battleModeType];
            }

            /// <summary>
            /// Returns NONE when the mode has no row.
            /// </summary>
            public QUADABEX.LadderTier GetBattleModeTierLimit(QUADABEX.BattleModeType battleModeType)
            {
                QUADABEX.TableBattleModeData tableCustomBattleModeStageData = GetBattleModeTableData(battleModeType);
                if (null == tableCustomBattleModeStageData)
                    return QUADABEX.LadderTier.NONE;

                return tableCustomBattleModeStageData.battleModeTierLimit;
            }
            
            /// <summary>
            /// Returns string.Empty when the mode has no row.
            /// </summary>
            public string GetBattleModeMatchingPrefabName(QUADABEX.BattleModeType battleModeType)
            {
                QUADABEX.TableBattleModeData tableCustomBattleModeStageData = GetBattleModeTableData(battleModeType);
                if (null == tableCustomBattleModeStageData)
                    return string.Empty;

                return tableCustomBattleModeStageData.battleModeMatchingPrefabName;
            }

            #endregion Function
        }

        #endregion BattleModeStageData

        #region SettingLanguageData

        /// <summary>
        /// Holds, for each localizing nation, a fixed set of page link strings read from the
        /// settings localizing sheet. A nation counts as selectable only if it has an accepted row.
        /// </summary>
        public class SettingLanguageData : TableCustomData
        {
            #region Public Enum

            /// <summary>
            /// Names the link columns. kNone is never stored, so asking for it returns
            /// string.Empty.
            /// </summary>
            public enum PAGE_LINK_TYPE
            {
                kNone,
                kTermsOfService, // 이용 약관
                kPersonalInformationCollection, // 개인정보 처리방침
                kNotice, // 공지사항
                kContact, // 컨택
                kShoppingTerms, // 구매약관
                kProbability, // 확률형
                kFacebook, // 페이스북
                kFAQ, // FAQ
                kPatchNote, // 패치노트
            }

            #endregion Public Enum

            #region  Private Variable

            /// <summary>
            /// Nation to a link-type-to-string map built from that nation's row.
            /// </summary>
            private Dictionary<QUADABEX.LocalizingNations, Dictionary<PAGE_LINK_TYPE, string>> _settingAbleLocalizingNationsDataDictionary = new Dictionary<QUADABEX.LocalizingNations, Dictionary<PAGE_LINK_TYPE, string>>();

            #endregion  Private Variable

            #region Override Function

            public override void InitializeData()
            {
                IDictionaryEnumerator enumerator = (IDictionaryEnumerator)QUADABEX.TableSettingLocalizing.GetSheet().GetEnumerator();
                QUADABEX.TableSettingLocalizingData tempData = null;
                QUADABEX.LocalizingNations tempLocalizingNation = QUADABEX.LocalizingNations.NONE;

                while (enumerator.MoveNext())
                {
                    tempData = enumerator.Value as QUADABEX.TableSettingLocalizingData;
                    tempLocalizingNation = tempData.localizingNations;
                    // The first row for each nation wins; later ones are logged and skipped.
                    if (_settingAbleLocalizingNationsDataDictionary.ContainsKey(tempLocalizingNation))
                    {
                        QUADABEX.Debug.LogErrorWithAdditionalData("[SettingLanguageData] InitializeData, _settingAbleLocalizingNationsDataDictionary already conatin key. Key=", tempLocalizingNation);
                        continue;
                    }

                    // 언어 설정 데이터가 등록된 Nation에 대한 데이터 Dictionary를 생성
                    Dictionary<PAGE_LINK_TYPE, string> localizingPageLinkDictionary = new Dictionary<PAGE_LINK_TYPE, string>();
                    // Each accepted row yields exactly nine entries, one per member except kNone.
                    // Values are stored as read from the row.
                    localizingPageLinkDictionary.Add(PAGE_LINK_TYPE.kTermsOfService, tempData.termsOfService);
                    localizingPageLinkDictionary.Add(PAGE_LINK_TYPE.kPersonalInformationCollection, tempData.personalInformationCollection);
                    localizingPageLinkDictionary.Add(PAGE_LINK_TYPE.kNotice, tempData.notice);
                    // kContact is filled from the row's questionAndAnswer column.
                    localizingPageLinkDictionary.Add(PAGE_LINK_TYPE.kContact, tempData.questionAndAnswer);
                    localizingPageLinkDictionary.Add(PAGE_LINK_TYPE.kShoppingTerms, tempData.shoppingTerms);
                    localizingPageLinkDictionary.Add(PAGE_LINK_TYPE.kProbability, tempData.probability);
                    localizingPageLinkDictionary.Add(PAGE_LINK_TYPE.kFacebook, tempData.facebook);
                    localizingPageLinkDictionary.Add(PAGE_LINK_TYPE.kFAQ, tempData.fAQ);
                    localizingPageLinkDictionary.Add(PAGE_LINK_TYPE.kPatchNote, tempData.patchNotes);

                    // Keyed by tempData.localizingNations, the same value as tempLocalizingNation
                    // checked above.
                    _settingAbleLocalizingNationsDataDictionary.Add(tempData.localizingNations, localizingPageLinkDictionary);
                }
            }

            public override void ClearData()
            {
                _settingAbleLocalizingNationsDataDictionary.Clear();
            }

            #endregion Override Function

            #region Function

            /// <summary>
            /// Yields DictionaryEntry pairs with a nation as Key and that nation's cached link
            /// dictionary as Value.
            /// </summary>
            public IDictionaryEnumerator GetSettingAbleLocalizingNationsEnumerator()
            {
                return _settingAbleLocalizingNationsDataDictionary.GetEnumerator();
            }

            /// <summary>
            /// True exactly for nations that had an accepted row.
            /// </summary>
            public bool IsSettingAbleLocalizingNations(QUADABEX.LocalizingNations localizingNation)
            {
                return _settingAbleLocalizingNationsDataDictionary.ContainsKey(localizingNation);
            }

            /// <summary>
            /// Returns string.Empty for an unknown nation, or for a link type with no entry, which
            /// can only be kNone.
            /// </summary>
            public string GetLocalizingPageLink(QUADABEX.LocalizingNations localizingNation, PAGE_LINK_TYPE pageLinkType)
            {
                if (false == _settingAbleLocalizingNationsDataDictionary.ContainsKey(localizingNation))
                    return string.Empty;

                if (false == _settingAbleLocalizingNationsDataDictionary[localizingNation].ContainsKey(pageLinkType))
                    return string.Empty;

                return _settingAbleLocalizingNationsDataDictionary[localizingNation][pageLinkType];
            }

            #endregion Function
        }

        #endregion SettingLanguageData

        #region CardSpecialData

        /// <summary>
        /// Converts each card special sheet row into a SpecialData holding slot counts, shop
        /// numbers and categories. It also answers reverse lookups from a special card table number
        /// back to its base card or special type.
        /// </summary>
        public class CardSpecialData : TableCustomData
        {
            #region Follow Data

            /// <summary>
            /// One pairing of a slot link index with a special card table number; read-only after
            /// construction.
            /// </summary>
            public class DetailSpecialCardData
            {
                private int _specialSlotLinkIndex = 0; // 0 부터 시작하는 SlotLinkIndex
                private int _specialCardTableNo = 0; // 스페셜 카드 테이블 NO

                public int specialSlotLinkIndex
                {
                    get { return _specialSlotLinkIndex; }
                }

                public int specialCardTableNo
                {
                    get { return _specialCardTableNo; }
                }

                public DetailSpecialCardData(int specialSlotLinkIndex_, int specialCardTableNo_)
                {
                    _specialSlotLinkIndex = specialSlotLinkIndex_;
                    _specialCardTableNo = specialCardTableNo_;
                }
            }

            /// <summary>
            /// One special category: its type, its display name and the cards linked to that
            /// category's index.
            /// </summary>
            public class DetailSpecialData
            {
                private QUADABEX.SpecialType _specialType = QUADABEX.SpecialType.NONE; // 스페셜 타입
                private string _specialTypeName = string.Empty; // 스패셜 이름
                private List<DetailSpecialCardData> _detailSpecialCardDataList; // 상세 스페셜 카드 데이터 List

                public QUADABEX.SpecialType specialType
                {
                    get { return _specialType; }
                }

                public string specialTypeName
                {
                    get { return _specialTypeName; }
                }

                public List<DetailSpecialCardData> detailSpecialCardDataList
                {
                    get { return _detailSpecialCardDataList; }
                }

                public DetailSpecialData(QUADABEX.SpecialType specialType_, string specialTypeName_, List<DetailSpecialCardData> detailSpecialCardDataList_)
                {
                    _specialType = specialType_;
                    _specialTypeName = specialTypeName_;
                    _detailSpecialCardDataList = detailSpecialCardDataList_;
                }

                /// <summary>
                /// Scans the category's cards in order and returns on the first match.
                /// </summary>
                public bool HasSpecialCardTableNo(int specialCardTableNo)
                {
                    DetailSpecialCardData tempSpecialCardData = null;
                    for (int i = 0; i < _detailSpecialCardDataList.Count; ++i)
                    {
                        tempSpecialCardData = _detailSpecialCardDataList[i];
                        if (tempSpecialCardData.specialCardTableNo == specialCardTableNo)
                            return true;
                    }

                    return false;
                }
            }

            /// <summary>
            /// Converted form of one card special row. All fields are set by the constructor and
            /// exposed read-only.
            /// </summary>
            public class SpecialData
            {
                private int _speicalTableNo = 0; // 테이블 NO
                private int _baseCardIndex = 0; // baseCard Index. 카드 도감에서 기준이 될 카드
                private int _defaultSlotValue = 0; // 초기 슬룻 갯수
                private int _maxSlotValue = 0; // 최대 슬룻 개수
                private int _addUserSlotShopItemTableNo = 0; // 유저가 슬룻을 구매할 경우 상점의 index
                private int _addKingdomSlotShopItemTableNo = 0; // 왕국이 슬룻을 구매할 경우 상점의 index
                /// <summary>
                /// Initialized here, but the constructor replaces it with its argument, so the
                /// instance holds whatever dictionary ConvertToData built.
                /// </summary>
                private Dictionary<int, DetailSpecialData> _detailSpecialDataDictionary = new Dictionary<int, DetailSpecialData>(); // 상세 스페셜 정보. Key는 SpecicalCategoryLinkIndex

                public int specialTableNo
                {
                    get { return _speicalTableNo; }
                }

                public int baseCardIndex
                {
                    get { return _baseCardIndex; }
                }

                public int defaultSlotValue
                {
                    get { return _defaultSlotValue; }
                }

                public int maxSlotValue
                {
                    get { return _maxSlotValue; }
                }

                public int addUserSlotShopItemTableNo
                {
                    get { return _addUserSlotShopItemTableNo; }
                }

                public int addKingdomSlotShopItemTableNo
                {
                    get { return _addKingdomSlotShopItemTableNo; }
                }

                /// <summary>
                /// The detail dictionary is stored by reference, not copied.
                /// </summary>
                public SpecialData(int specialTableNo_, int baseCardIndex_, int defaultSlotValue_, int maxSlotValue_, int addUserSlotShopItemTableNo_, int addKingdomSlotShopItemTableNo_, Dictionary<int, DetailSpecialData> detailSpecialDataDictionary_)
                {
                    _speicalTableNo = specialTableNo_;
                    _baseCardIndex = baseCardIndex_;
                    _defaultSlotValue = defaultSlotValue_;
                    _maxSlotValue = maxSlotValue_;
                    _addUserSlotShopItemTableNo = addUserSlotShopItemTableNo_;
                    _addKingdomSlotShopItemTableNo = addKingdomSlotShopItemTableNo_;
                    _detailSpecialDataDictionary = detailSpecialDataDictionary_;
                }

                /// <summary>
                /// Builds SpecialData in two passes. First it pairs specialSlotLinkList[i] with
                /// specialUnitLinkList[i] into card links, skipping a negative slot index, a
                /// missing unit entry or a negative table number. Then each index i of
                /// specialTypeList with a non-NONE type and an accepted name becomes a category
                /// keyed by i, holding the links whose slot index equals i. For example, slots [0,
                /// 1, 0, -1], units [100, 200, 300, 400] and types [A, NONE] give links (0,100),
                /// (1,200) and (0,300). Category 0 is A with cards 100 and 300, and card 200
                /// belongs to no category.
                /// </summary>
                public static SpecialData ConvertToData(QUADABEX.TableCardSpecialRenewalData cardSpecialRenewalTableData)
                {
                    if (null == cardSpecialRenewalTableData)
                        return null;

                    int specialTableNo = cardSpecialRenewalTableData.no;
                    int baseCardIndex = cardSpecialRenewalTableData.baseCardIndex;
                    int defaultSlotValue = cardSpecialRenewalTableData.specialDefaultValue;
                    int maxSlotValue = cardSpecialRenewalTableData.specialSlotMaxValue;
                    // The playerAddSlotActivateValue and kingdomAddSlotActivateValue columns fill
                    // the constructor's two shop item table number parameters below.
                    int userAddSlotActivateValue = cardSpecialRenewalTableData.playerAddSlotActivateValue;
                    int kingdomAddSlotActivateValue = cardSpecialRenewalTableData.kingdomAddSlotActivateValue;

                    List<DetailSpecialCardData> detailSpecialCardDataList = new List<DetailSpecialCardData>();
                    int tempSpecialSlotLinkIndex = 0;
                    int tempSpecialCardTableNo = 0;
                    for (int i = 0; i < cardSpecialRenewalTableData.specialSlotLinkList.Count; ++i)
                    {
                        tempSpecialSlotLinkIndex = cardSpecialRenewalTableData.specialSlotLinkList[i]; // SlotLinkIndex 값이 0보다 작을 경우 스킵. 0부터 시작
                        if (tempSpecialSlotLinkIndex < 0)
                            continue;

                        if (cardSpecialRenewalTableData.specialUnitLinkList.Count <= i) // SpecialUnitLink List의 길이가 현재 인덱스보다 작거나 같을 경우 스킵
                            continue;

                        tempSpecialCardTableNo = cardSpecialRenewalTableData.specialUnitLinkList[i]; // 테이블 데이터 값이 0보다 작을 경우 스킵
                        if (tempSpecialCardTableNo < 0)
                            continue;

                        DetailSpecialCardData tempDetailSpecialCardLinkData = new DetailSpecialCardData(tempSpecialSlotLinkIndex, tempSpecialCardTableNo);
                        detailSpecialCardDataList.Add(tempDetailSpecialCardLinkData);
                    }

                    Dictionary<int, DetailSpecialData> detailSpecialDataDictionary = new Dictionary<int, DetailSpecialData>();
                    QUADABEX.SpecialType tempSpecialType = QUADABEX.SpecialType.NONE;
                    string tempSpecialName = string.Empty;
                    for (int i = 0; i < cardSpecialRenewalTableData.specialTypeList.Count; ++i)
                    {
                        tempSpecialType = cardSpecialRenewalTableData.specialTypeList[i]; // PJ.SpecialType이 PJ.SpecialType.NONE 일 경우 스킵
                        if (QUADABEX.SpecialType.NONE == tempSpecialType)
                            continue;

                        // A category is kept only if specialSlotNameList has a name at the same
                        // index and FENNODEXUtil.HasStringValue accepts it.
                        if (cardSpecialRenewalTableData.specialSlotNameList.Count <= i) // TableData의 SpecialSlotNameList의 길이가 현재 인덱스보다 작거나 같을 경우 스킵
                            continue;

                        tempSpecialName = cardSpecialRenewalTableData.specialSlotNameList[i]; // TableData SpecialSlotNameList의 값이 없을 경우 스킵
                        if (false == FENNODEXUtil.HasStringValue(tempSpecialName))
                            continue;

                        List<DetailSpecialCardData> tempDetailSpecialCardDataList = new List<DetailSpecialCardData>();
                        DetailSpecialCardData tempDetailSpecialCardData = null;
                        // Links are matched to categories by index equality. A link whose slot
                        // index names a skipped category is dropped from every category.
                        for (int j = 0; j < detailSpecialCardDataList.Count; ++j)
                        {
                            tempDetailSpecialCardData = detailSpecialCardDataList[j];
                            if (i != tempDetailSpecialCardData.specialSlotLinkIndex)
                                continue;

                            tempDetailSpecialCardDataList.Add(tempDetailSpecialCardData);
                        }

                        DetailSpecialData tempDetailSpecialCardLinkData = new DetailSpecialData(tempSpecialType, tempSpecialName, tempDetailSpecialCardDataList);
                        // Keys are unique because i only increases, so this Add cannot hit a
                        // duplicate.
                        detailSpecialDataDictionary.Add(i, tempDetailSpecialCardLinkData);
                    }

                    SpecialData returnSpecialData = new SpecialData(specialTableNo, baseCardIndex, defaultSlotValue, maxSlotValue, userAddSlotActivateValue, kingdomAddSlotActivateValue, detailSpecialDataDictionary);
                    return returnSpecialData;
                }

                public IDictionaryEnumerator GetDetailSpecialDataDictionaryEnumerator()
                {
                    return _detailSpecialDataDictionary.GetEnumerator();
                }

                /// <summary>
                /// Returns the first key the dictionary enumerator yields. When the row produced no
                /// categories, it logs and returns -1. The while returns on its first pass, so it
                /// never loops.
                /// </summary>
                public int GetFirstCategoryIndex()
                {
                    IDictionaryEnumerator enumerator = GetDetailSpecialDataDictionaryEnumerator();
                    while (enumerator.MoveNext())
                        return (int)enumerator.Key;

                    QUADABEX.Debug.LogError("[SpecialData] GetFirstCategoryIndex, _detailSpecialDataDictionary.Count <= 0");
                    return -1;
                }

                /// <summary>
                /// Logs and returns null for a category index that was skipped or never existed.
                /// </summary>
                public DetailSpecialData GetDetailSpecialData(int slotIndex)
                {
                    if (false == _detailSpecialDataDictionary.ContainsKey(slotIndex))
                    {
                        QUADABEX.Debug.LogErrorWithAdditionalData("[SpecialData] GetDetailSpecialData, _detailSpecialDataDictionary not contain key. key= ", slotIndex);
                        return null;
                    }

                    return _detailSpecialDataDictionary[slotIndex];
                }
            }

            #endregion Follow Data

            #region Private Variable

            /// <summary>
            /// Sheet key to converted row.
            /// </summary>
            private Dictionary<int, SpecialData> _specialDataDictionary = new Dictionary<int, SpecialData>();

            #endregion Private Variable

            #region Override Function

            /// <summary>
            /// Every row is converted and stored without a duplicate check, keyed by the sheet's
            /// own key cast to int.
            /// </summary>
            public override void InitializeData()
            {
                IDictionaryEnumerator enumerator = (IDictionaryEnumerator)QUADABEX.TableCardSpecialRenewal.GetSheet().GetEnumerator();
                int tempIndex = 0;
                QUADABEX.TableCardSpecialRenewalData tempCardSpecialRenewalData = null;
                while (enumerator.MoveNext())
                {
                    tempIndex = (int)enumerator.Key;
                    tempCardSpecialRenewalData = enumerator.Value as QUADABEX.TableCardSpecialRenewalData;
                    // ConvertToData returns null when the value is not a
                    // TableCardSpecialRenewalData, and that null is stored as is.
                    SpecialData tempSpecialData = SpecialData.ConvertToData(tempCardSpecialRenewalData);
                    _specialDataDictionary.Add(tempIndex, tempSpecialData);
                }
            }

            public override void ClearData()
            {
                _specialDataDictionary.Clear();
            }

            #endregion Override Function

            #region Function

            /// <summary>
            /// Logs and returns null for an unknown number. GetSpecialDefaultSlotValue below
            /// returns 0 without logging in the same case.
            /// </summary>
            public SpecialData GetSpecialData(int specialTableNo)
            {
                if (false == _specialDataDictionary.ContainsKey(specialTableNo))
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[CardSpecialData] GetSpecialData, _specialDataDictionary not contain key. key= ", specialTableNo);
                    return null;
                }

                return _specialDataDictionary[specialTableNo];
            }

            public int GetSpecialDefaultSlotValue(int cardSpecialTableNo)
            {
                if (false == _specialDataDictionary.ContainsKey(cardSpecialTableNo))
                    return 0;

                return _specialDataDictionary[cardSpecialTableNo].defaultSlotValue;
            }

            /// <summary>
            /// Scans every category of every row for the card and returns that row's baseCardIndex;
            /// a card found nowhere maps to itself. For example, if a row with base card 10 lists
            /// special card 501, then 501 returns 10 and 777 returns 777. The cost grows with the
            /// total number of linked cards, and if a card is listed twice the first match in
            /// enumeration order wins.
            /// </summary>
            public int GetOriginCardTableNoBySpecialCardTableNo(int specialCardTableNo)
            {
                IDictionaryEnumerator dataDictionaryEnumerator = _specialDataDictionary.GetEnumerator();
                SpecialData tempSpecialData = null;
                while (dataDictionaryEnumerator.MoveNext())
                {
                    tempSpecialData = dataDictionaryEnumerator.Value as SpecialData;

                    IDictionaryEnumerator specialDataDictionaryEnumerator = tempSpecialData.GetDetailSpecialDataDictionaryEnumerator();
                    DetailSpecialData tempDetailSpecialData = null;
                    while (specialDataDictionaryEnumerator.MoveNext())
                    {
                        tempDetailSpecialData = specialDataDictionaryEnumerator.Value as DetailSpecialData;

                        if (tempDetailSpecialData.HasSpecialCardTableNo(specialCardTableNo))
                            return tempSpecialData.baseCardIndex;
                    }
                }

                return specialCardTableNo;
            }

            /// <summary>
            /// Does the same scan but returns the matching category's special type, or
            /// SpecialType.NONE when no category lists the card.
            /// </summary>
            public QUADABEX.SpecialType GetSpecialTypeBySpecialCardTableNo(int specialCardTableNo)
            {
                IDictionaryEnumerator dataDictionaryEnumerator = _specialDataDictionary.GetEnumerator();
                SpecialData tempSpecialData = null;
                while (dataDictionaryEnumerator.MoveNext())
                {
                    tempSpecialData = dataDictionaryEnumerator.Value as SpecialData;

                    IDictionaryEnumerator specialDataDictionaryEnumerator = tempSpecialData.GetDetailSpecialDataDictionaryEnumerator();
                    DetailSpecialData tempDetailSpecialData = null;
                    while (specialDataDictionaryEnumerator.MoveNext())
                    {
                        tempDetailSpecialData = specialDataDictionaryEnumerator.Value as DetailSpecialData;

                        if (tempDetailSpecialData.HasSpecialCardTableNo(specialCardTableNo))
                            return tempDetailSpecialData.specialType;
                    }
                }

                return QUADABEX.SpecialType.NONE;
            }

            #endregion Function
        }

        #endregion CardSpecialData

        #region CardMaxLevelData

        /// <summary>
        /// Maps each card rarity to the maxLevel of the first upgrade cost row with that rarity.
        /// </summary>
        public class CardMaxLevelData : TableCustomData
        {
            #region Private Variable

            private Dictionary<QUADABEX.CardRarity, int> _cardMaxLevelDataDictionary = new Dictionary<QUADABEX.CardRarity, int>();

            #endregion Private Variable

            #region Override Function

            public override void InitializeData()
            {
                IDictionaryEnumerator enumerator = (IDictionaryEnumerator)QUADABEX.TableCardUpgradeCost.GetSheet().GetEnumerator();
                QUADABEX.TableCardUpgradeCostData tempData = null;
                QUADABEX.CardRarity tempRarity = QUADABEX.CardRarity.NONE;

                while (enumerator.MoveNext())
                {
                    tempData = enumerator.Value as QUADABEX.TableCardUpgradeCostData;
                    tempRarity = tempData.rarity;
                    // Later rows for a rarity are logged and ignored.
                    if (_cardMaxLevelDataDictionary.ContainsKey(tempRarity))
                    {
                        QUADABEX.Debug.LogErrorWithAdditionalData("[CardMaxLevelData] InitializeData, _cardMaxLevelDataDictionary already contain key. key= ", tempRarity);
                        continue;
                    }

                    _cardMaxLevelDataDictionary.Add(tempRarity, tempData.maxLevel);
                }
            }

            public override void ClearData()
            {
                _cardMaxLevelDataDictionary.Clear();
            }

            #endregion Override Function

            #region Function

            /// <summary>
            /// Returns 0 for a rarity with no row.
            /// </summary>
            public int GetCardMaxLevel(QUADABEX.CardRarity rarity)
            {
                if (false == _cardMaxLevelDataDictionary.ContainsKey(rarity))
                    return 0;

                return _cardMaxLevelDataDictionary[rarity];
            }

            #endregion Function
        }

        #endregion CardMaxLevelData

        #region LoadingImageData

        /// <summary>
        /// Converts each loading image row into a background color and an image path, and hands one
        /// out at random.
        /// </summary>
        public class LoadingImageData : TableCustomData
        {
            #region Loading Image Custom Data

            /// <summary>
            /// Read-only loading image entry built by ConvertToData.
            /// </summary>
            public class LoadingImageCustomData
            {
                private int _tableNo = 0; // 로딩 이미지 테이블의 NO
                private UnityEngine.Color _loadingBackgroundColor = UnityEngine.Color.black; // 로딩 배경색
                private string _loadingImagePath = string.Empty; // 로딩 이미지의 경로(ImageRouter + LoadingImageName)

                public int tableNo
                {
                    get { return _tableNo; }
                }

                public UnityEngine.Color loadingBackgroundColor
                {
                    get { return _loadingBackgroundColor; }
                }

                public string loadingImagePath
                {
                    get { return _loadingImagePath; }
                }

                public LoadingImageCustomData(int tableNo_, UnityEngine.Color backgroundColor_, string imagePath_)
                {
                    _tableNo = tableNo_;
                    _loadingBackgroundColor = backgroundColor_;
                    _loadingImagePath = imagePath_;
                }

                /// <summary>
                /// Returns null for null input. For example, R 255, G 51, B 0 becomes (1, 0.2, 0),
                /// and the three-argument UnityEngine.Color constructor sets alpha to 1.
                /// </summary>
                public static LoadingImageCustomData ConvertToData(QUADABEX.TableLoadingImageData loadingImageTableData)
                {
                    if (null == loadingImageTableData)
                        return null;

                    // 입력값은 255지만 실제 유니티에서 사용하는 색의 경우 1이 최대치이므로, 255로 나눠서 0~1 parsing
                    UnityEngine.Color tempLoadingBackgroundColor = new UnityEngine.Color(loadingImageTableData.loadingBackgroundR / 255f, loadingImageTableData.loadingBackgroundG / 255f, loadingImageTableData.loadingBackgroundB / 255f);
                    // Plain concatenation with no separator added, so any separator between route
                    // and name has to be part of imageRoute itself.
                    string imagePath = loadingImageTableData.imageRoute + loadingImageTableData.loadingImageName;
                    LoadingImageCustomData returnCustomData = new LoadingImageCustomData(loadingImageTableData.no, tempLoadingBackgroundColor, imagePath);

                    return returnCustomData;
                }
            }

            #endregion Loading Image Custom Data

            #region Private Variable

            /// <summary>
            /// Entries in the order the sheet enumerator yields them.
            /// </summary>
            private List<LoadingImageCustomData> _loadingImageCustimDataList = new List<LoadingImageCustomData>();

            #endregion Private Variable

            #region Override Function

            public override void InitializeData()
            {
                IDictionaryEnumerator enumerator = (IDictionaryEnumerator)QUADABEX.TableLoadingImage.GetSheet().GetEnumerator();
                QUADABEX.TableLoadingImageData tempData = null;
                while (enumerator.MoveNext())
                {
                    tempData = enumerator.Value as QUADABEX.TableLoadingImageData;

                    // A row whose value is not a TableLoadingImageData reaches ConvertToData as
                    // null and adds a null entry. That entry counts toward
                    // GetLoadingCustomDataCount and can be returned by GetRandomLoadingCustomData.
                    LoadingImageCustomData tempCustomData = LoadingImageCustomData.ConvertToData(tempData);
                    _loadingImageCustimDataList.Add(tempCustomData);
                }
            }

            public override void ClearData()
            {
                _loadingImageCustimDataList.Clear();
            }

            #endregion Override Function

            #region Function

            /// <summary>
            /// Returns null on an empty list. Otherwise the int Random.Range, whose upper bound is
            /// exclusive, gives an index from 0 to Count - 1.
            /// </summary>
            public LoadingImageCustomData GetRandomLoadingCustomData()
            {
                if (0 >= _loadingImageCustimDataList.Count)
                    return null;

                int randomIndex = UnityEngine.Random.Range(0, _loadingImageCustimDataList.Count);
                return _loadingImageCustimDataList[randomIndex];
            }

            /// <summary>
            /// Counts every stored entry, including any null ones.
            /// </summary>
            public int GetLoadingCustomDataCount()
            {
                return _loadingImageCustimDataList.Count;
            }

            #endregion Function
        }

        #endregion LoadingImageData
    }
}
