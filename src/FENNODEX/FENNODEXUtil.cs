/*
 * Answers limit and cost questions from data tables and global singletons, turns server and replay
 * responses into UserData and kingdom-mark dictionaries, and builds display strings for times,
 * rewards, names, sprites and chat. The card helpers share one pattern: a base or per-rarity table
 * list is indexed with the card level minus one. GetCardGaugeMaxValue builds on
 * GetNextLevelCardExp, while CheckAbleToGetCard and GetRequestDonationAbleCardList build on
 * GetRemainingCardCountToMaximum. The class's one field is the fixed-chat marker, which
 * MakeFixedChatStringAddPrefix writes and ConvertPrefixToFixedChat looks for and parses back. The
 * two reward lookups scan a whole table sheet and let a lower-valued rank calculation type win.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public static class FENNODEXUtil
    {
        /// <summary>
        /// Marker that MakeFixedChatStringAddPrefix puts at the start of an encoded fixed chat and
        /// that ConvertPrefixToFixedChat looks for. Its trailing '&amp;' is the character the
        /// parser splits on, so the chat number always follows right after it. If the text changes,
        /// strings built with the old marker no longer match and pass through unconverted.
        /// </summary>
        private static string FIXED_CHAT_PREFIX_NAME = "###FixedChat&";

        /// <summary>
        /// Returns true when the wealth amount reaches the limit stored in the custom wealth-limit
        /// data for that type. With no added amount the test is current &gt;= limit. With an added
        /// amount the test is current + added &gt; limit, so an addition may land exactly on the
        /// limit. Example with limit 1000: current 1000 and added 0 gives true; current 900 and
        /// added 100 gives 1000 &gt; 1000, which is false; current 901 and added 100 gives true.
        /// </summary>
        public static bool IsCurrentWealthOverLimit(WealthType wealthType, ulong currentWealthValue, ulong addedWealthValue = 0)
        {
            TableCustomDataManager.WealthLimitData wealthLimitDataInstance =
                TableCustomDataManager.GetTableCustomData<TableCustomDataManager.WealthLimitData>(TableCustomDataManager.TableCustomDataType.kWealthLimitData);

            // Without the limit data the answer is true, the same result as being over the limit.
            if (wealthLimitDataInstance == null)
            {
                return true;
            }

            ulong wealthLimitValue = wealthLimitDataInstance.GetWealthLimitValue(wealthType);

            if (addedWealthValue == 0)
            {
                return (currentWealthValue >= (ulong)wealthLimitValue);
            }
            else
            {
                return ((currentWealthValue + addedWealthValue) > (ulong)wealthLimitValue);
            }
        }

        /// <summary>
        /// Reports whether a user at the level cap already holds at least the experience that the
        /// row after the cap asks for. Below the base-format maximum level the answer is always
        /// false. At or above it, the experience is compared with needExp of the row for level max
        /// + 1, so that row has to exist in the user level table. Example with max 30: level 30 and
        /// exp 500, against a row-31 needExp of 500, gives true, while exp 499 gives false. A
        /// missing row logs an error and returns false.
        /// </summary>
        public static bool IsUserMaxLevelExpOverLimit(int currentUserLevel, int currentExp)
        {
            int userMaxLevel = TableInitTable.GetUserMaxLvLimit(FormatTableKindType.FORMAT_BASE);
            if (currentUserLevel < userMaxLevel)
            {
                return false;
            }

            TableUserLevelData tempUserLevelData = TableUserLevel.GetData(userMaxLevel + 1); // need next level for userMax
            if (tempUserLevelData == null)
            {
                Debug.LogErrorWithAdditionalData("[FENNODEXUtil] IsUserMaxLevelExpOverLimit, tempUserLevelData is null. userMaxLevel= ", userMaxLevel);
                return false;
            }

            if (currentExp < tempUserLevelData.needExp)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sums kingdomExp over the rows for every level from currentKingdomLevel + 1 up to the
        /// base-format maximum and returns true when currentExp is at least that sum. Example with
        /// current level 3 and max 5: rows 4 and 5 are summed, say 200 + 300 = 500, so exp 500
        /// gives true and 499 gives false. At or above the maximum the loop does not run, the sum
        /// stays 0, and any non-negative exp gives true.
        /// </summary>
        public static bool IsKingdomMaxLevelExpOverLimit(int currentKingdomLevel, int currentExp)
        {
            int kingdomMaxLevel = TableKingdom.GetKingdomMaxLV(FormatTableKindType.FORMAT_BASE);

            TableKingdomInfoData tempKingdomInfoTableData = null;

            int tempKingdomLevel = 0;
            int sumKingdomExpForMaxLevel = 0;

            for (int index = currentKingdomLevel; index < kingdomMaxLevel; index++)
            {
                tempKingdomLevel = index + 1;
                tempKingdomInfoTableData = TableKingdomInfo.GetData(tempKingdomLevel);
                // A missing row is logged and skipped, so it adds nothing to the sum and lowers
                // the threshold; the other levels are still counted.
                if (tempKingdomInfoTableData == null)
                {
                    Debug.LogErrorWithAdditionalData("[FENNODEXUtil] IsKingdomMaxLevelExpOverLimit, tempKingdomInfoTableData is null. tempKingdomLevel= ", tempKingdomLevel);
                    continue;
                }
                sumKingdomExpForMaxLevel += tempKingdomInfoTableData.kingdomExp;
            }

            if (currentExp < sumKingdomExpForMaxLevel)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the "kingdomMarks" array from the response and turns each element into a
        /// KingdomMarkData keyed by its logo type. When two elements share a logo type, the first
        /// is kept and the later one is logged and dropped. A null response gives null rather than
        /// an empty dictionary, so callers have to handle both.
        /// </summary>
        public static Dictionary<LogoType, KingdomMarkData> GetKingdomMarkDataDictionary(HTTPResponse res)
        {
            if (res == null)
            {
                return null;
            }

            HTTPResponse[] kingdomMarkResponseArray = null;
            HTTPResponse kingdomMarkResponse = null;

            Dictionary<LogoType, KingdomMarkData> resultKingdomMarkDataDictionary = new Dictionary<LogoType, KingdomMarkData>();

            kingdomMarkResponseArray = res.DecodeArr("kingdomMarks");

            KingdomMarkData tempKingdomMarkData = null;

            for (int index = 0; index < kingdomMarkResponseArray.Length; index++)
            {
                kingdomMarkResponse = kingdomMarkResponseArray[index];
                tempKingdomMarkData = KingdomMarkData.ConvertToData(kingdomMarkResponse);
                if (resultKingdomMarkDataDictionary.ContainsKey(tempKingdomMarkData.logoType))
                {
                    Debug.LogErrorWithAdditionalData("[FENNODEXUtil] GetKingdomMarkDataDictionary, Already contain type. type= ", tempKingdomMarkData.logoType);
                    continue;
                }
                resultKingdomMarkDataDictionary.Add(tempKingdomMarkData.logoType, tempKingdomMarkData);
            }

            return resultKingdomMarkDataDictionary;
        }

        /// <summary>
        /// Convenience overload that goes straight from a response to a map of logo type to table
        /// number, by way of GetKingdomMarkDataDictionary and the dictionary overload. A null at
        /// either step comes back as null.
        /// </summary>
        public static Dictionary<LogoType, int> GetKingdomMarkTableNoDictionary(HTTPResponse res)
        {
            if (res == null)
            {
                return null;
            }

            Dictionary<LogoType, KingdomMarkData> kingdomMarkDataDictionary = GetKingdomMarkDataDictionary(res);

            if (kingdomMarkDataDictionary == null)
            {
                return null;
            }

            return GetKingdomMarkTableNoDictionary(kingdomMarkDataDictionary);
        }

        /// <summary>
        /// Keeps only entries whose used flag is true and maps each logo type to that entry's
        /// tableNo. Entries with used false are left out, so the result can be smaller than the
        /// input or empty. A null input gives null.
        /// </summary>
        public static Dictionary<LogoType, int> GetKingdomMarkTableNoDictionary(Dictionary<LogoType, KingdomMarkData> kingdomMarkDataDictionary)
        {
            if (kingdomMarkDataDictionary == null)
            {
                return null;
            }

            Dictionary<LogoType, int> resultKingdomMarkTableNoDictionary = new Dictionary<LogoType, int>();

            // Dictionary<LogoType, KingdomMarkData>.Enumerator implements IDictionaryEnumerator,
            // so this cast succeeds. Key and Value then come back as object and are cast to their
            // real types below.
            IDictionaryEnumerator _enum = (IDictionaryEnumerator)kingdomMarkDataDictionary.GetEnumerator();

            LogoType tempLogoType = LogoType.NONE;
            KingdomMarkData tempKingdomMarkData = null;

            while (_enum.MoveNext())
            {
                tempLogoType = (LogoType)_enum.Key;
                tempKingdomMarkData = _enum.Value as KingdomMarkData;
                if (tempKingdomMarkData.used == false)
                {
                    continue;
                }

                if (resultKingdomMarkTableNoDictionary.ContainsKey(tempLogoType))
                {
                    Debug.LogErrorWithAdditionalData("[FENNODEXUtil] GetKingdomMarkTableNoDictionary, Already contain type. type= ", tempLogoType);
                    continue;
                }
                resultKingdomMarkTableNoDictionary.Add(tempLogoType, tempKingdomMarkData.tableNo);
            }

            return resultKingdomMarkTableNoDictionary;
        }

        /// <summary>
        /// Builds in-game UserData from server protocol users and attaches each user's
        /// InGameUserData. When a kingdom with the same KingdomNo is in kingdoms, it also attaches
        /// that kingdom's KingdomBaseData. The point given to UserData depends on battleMode: the
        /// kingdom battle modes use the kingdom's RoundScore, and every other mode uses the user's
        /// LadderPoint. users must not be null because its Count is read first. kingdoms may be
        /// null, and then no user gets kingdom data. The output keeps the order of users.
        /// </summary>
        public static List<UserData> MakeInGameUserDataList(List<Protocol.User> users, List<Protocol.Kingdom> kingdoms, BattleModeType battleMode)
        {
            List<UserData> resultUserDataList = new List<UserData>();
            Debug.LogWarning("users : " + users.Count);

            Protocol.User tempUserData = null;
            Protocol.Kingdom tempKingdomData = null;

            UserData tempUserData2 = null;
            InGameUserData tempInGameUserData = null;
            KingdomBaseData tempKingdomBaseData = null;

            int tempPoint = 0;

            for (int index = 0; index < users.Count; index++)
            {
                tempUserData = users[index];

                // Resetting to null on each pass means a user whose KingdomNo has no match gets no
                // kingdom link, not the previous user's kingdom. The scan does not stop at a
                // match, so when KingdomNo entries repeat, the last one wins.
                tempKingdomData = null;
                if (kingdoms != null)
                {
                    for (int index2 = 0; index2 < kingdoms.Count; index2++)
                    {
                        if (kingdoms[index2].KingdomNo == users[index].KingdomNo)
                        {
                            tempKingdomData = kingdoms[index2];
                        }
                    }
                }

                switch (battleMode)
                {
                    case BattleModeType.KingdomBattle:
                    case BattleModeType.KingdomTeamBattle:
                        if (tempKingdomData != null)
                        {
                            tempPoint = tempKingdomData.RoundScore;
                        }
                        break;
                    default:
                        tempPoint = users[index].LadderPoint;
                        break;
                }

                // The base UserData takes number, nickname, level and tier straight from the
                // protocol message, with an empty string in the third slot and -1 in the last.
                tempUserData2 = new UserData(tempUserData.UserNo, tempUserData.Nick, string.Empty,
                                            tempUserData.Level, tempUserData.Tier,
                                            tempPoint, -1);

                // Team, user type, placement units and cards go into a separate InGameUserData,
                // which is then linked to the UserData below.
                tempInGameUserData = new InGameUserData(tempUserData.Team, tempUserData.UserType,
                                                        tempUserData.PlacementUnits, tempUserData.Cards);

                tempUserData2.SetInGameUserDataLink(ref tempInGameUserData);

                // Only users with a matched kingdom get a kingdom link here; the replay overload
                // links one for every user.
                if (tempKingdomData != null)
                {
                    tempKingdomBaseData = new KingdomBaseData(tempKingdomData.KingdomNo,
                                                              tempKingdomData.KingdomName,
                                                              tempKingdomData.KingdomMarkPattern,
                                                              tempKingdomData.KingdomMarkPatternColor,
                                                              tempKingdomData.KingdomMarkSymbol,
                                                              tempKingdomData.KingdomMarkSymbolColor,
                                                              tempKingdomData.KingdomMarkBorder);

                    tempUserData2.SetKingdomBaseDataLink(ref tempKingdomBaseData);
                }

                resultUserDataList.Add(tempUserData2);
            }
            return resultUserDataList;
        }

        /// <summary>
        /// Same conversion for replay data. Every replay user becomes a PLAYER-type entry, with
        /// team, level and point cast from the replay fields, and always gets a KingdomBaseData
        /// built from the replay's kingdom fields. When placementUnitsList is given, it is read
        /// with the indexer, so it must contain every user's userNo or the lookup throws
        /// KeyNotFoundException. Without the dictionary, placement units are null.
        /// </summary>
        public static List<UserData> MakeInGameUserDataList(List<ReplayUserData> users, Dictionary<ulong, List<Protocol.Unit>> placementUnitsList = null)
        {
            List<UserData> resultUserDataList = new List<UserData>();

            ReplayUserData tempReplayUserData = null;
            List<Protocol.Unit> tempPlacementUnits = null;

            UserData tempUserData = null;
            InGameUserData tempInGameUserData = null;
            KingdomBaseData tempKingdomBaseData = null;

            for (int index = 0; index < users.Count; index++)
            {
                tempReplayUserData = users[index];

                // Each replay user's placement units come from the dictionary entry keyed by that
                // user's userNo.
                if (placementUnitsList != null)
                {
                    tempPlacementUnits = placementUnitsList[users[index].userNo];
                }
                else
                {
                    tempPlacementUnits = null;
                }

                // Level is cast to ushort and point to int to match the UserData constructor used
                // by the protocol overload.
                tempUserData = new UserData(tempReplayUserData.userNo, tempReplayUserData.nick, string.Empty,
                                            (ushort)tempReplayUserData.level, tempReplayUserData.tier,
                                            (int)tempReplayUserData.point, -1);

                // The stored team integer is cast back to Protocol.TeamDirection, and the user
                // type is fixed to PLAYER for every replay entry.
                tempInGameUserData = new InGameUserData((Protocol.TeamDirection)tempReplayUserData.team, Protocol.UserType.PLAYER,
                                                        tempPlacementUnits, tempReplayUserData.cardData);

                tempUserData.SetInGameUserDataLink(ref tempInGameUserData);

                tempKingdomBaseData = new KingdomBaseData(tempReplayUserData.kingdomNo, tempReplayUserData.kingdomName,
                                                          tempReplayUserData.kingdomMarkPattern, tempReplayUserData.kingdomMarkPatternColor,
                                                          tempReplayUserData.kingdomMarkSymbol, tempReplayUserData.kingdomMarkSymbolColor,
                                                          tempReplayUserData.kingdomMarkBorder);

                tempUserData.SetKingdomBaseDataLink(ref tempKingdomBaseData);

                resultUserDataList.Add(tempUserData);
            }

            return resultUserDataList;
        }

        /// <summary>
        /// Clears battle state held by three singletons, in this order: destroys the field summon
        /// objects, resets the pooled in-game object lists, then sets the battle play mode to NONE.
        /// </summary>
        public static void ResetInGameData()
        {
            MonoSingleton<FieldSummonObjManager>.instance.DestroyAllSummonObj();
            GSingleton<ObjectPoolingManager>.instance.ResetIngameAllObjectList();
            GSingleton<StorageBattle>.instance.SetPlayMode(PlayMode.NONE);
            Debug.Log("[FENNODEXUtil] ResetInGameData.");
        }

        /// <summary>
        /// Experience needed for the card's next level, read from the base-format card exp table at
        /// index level - 1. Example: a level-3 card reads nextLevelExpList[2]. Returns 0 with an
        /// error log when the card or the table is missing, or when the level is beyond the list
        /// length.
        /// </summary>
        public static int GetNextLevelCardExp(CardData cardData)
        {
            if (cardData == null)
            {
                Debug.LogError("[FENNODEXUtil] GetNextLevelCardExp, cardData is null");
                return 0;
            }

            TableCardExpData tempUnitExpTableData = TableCardExp.GetData(FormatTableKindType.FORMAT_BASE);
            if (tempUnitExpTableData == null)
            {
                Debug.LogError("[FENNODEXUtil] GetNextLevelCardExp, unitExpTableData is null");
                return 0;
            }

            // The test is level > Count because the index used is level - 1, so level == Count
            // still reads the last element.
            if (cardData.level > tempUnitExpTableData.nextLevelExpList.Count)
            {
                Debug.LogError("[FENNODEXUtil] GetNextLevelCardExp, unitExpTableData.nextLevelExpList is not enough");
                return 0;
            }

            return tempUnitExpTableData.nextLevelExpList[cardData.level - 1];
        }

        /// <summary>
        /// Same lookup as GetNextLevelCardExp, but in the upgrade-cost table for the card's rarity.
        /// That table is keyed by the rarity's integer value, and the method returns
        /// nextUpgradeCostList[level - 1]. Returns 0 with a log for a null card, a missing row or a
        /// level past the list.
        /// </summary>
        public static int GetNextLevelCardUpgradeCost(CardData cardData)
        {
            if (cardData == null)
            {
                Debug.LogError("[FENNODEXUtil] GetNextLevelCardUpgradeCost, cardData is null");
                return 0;
            }

            CardRarity rarity = cardData.cardTableData.rarity;
            TableCardUpgradeCostData tempUnitUpgradeCostTableData = TableCardUpgradeCost.GetData((int)rarity);
            if (tempUnitUpgradeCostTableData == null)
            {
                Debug.LogError("[FENNODEXUtil] GetNextLevelCardUpgradeCost, upgradeCostTableData is null");
                return 0;
            }

            if (cardData.level > tempUnitUpgradeCostTableData.nextUpgradeCostList.Count)
            {
                Debug.LogError("[FENNODEXUtil] GetNextLevelCardUpgradeCost, upgradeCostTableData.nextUpgradeCostList is not enough");
                return 0;
            }

            return tempUnitUpgradeCostTableData.nextUpgradeCostList[cardData.level - 1];
        }

        /// <summary>
        /// Gauge maximum for a card. Below the card's own maxLevel it is the next-level experience;
        /// at or past it, it is the rarity's maxCardValue. cardData is read before any null check,
        /// so it must not be null.
        /// </summary>
        public static int GetCardGaugeMaxValue(CardData cardData)
        {
            if (cardData.level >= cardData.maxLevel)
            {
                CardRarity rarity = cardData.cardTableData.rarity;
                TableCardUpgradeCostData tempUnitUpgradeCostTableData = TableCardUpgradeCost.GetData((int)rarity);
                if (tempUnitUpgradeCostTableData == null)
                {
                    Debug.LogError("[FENNODEXUtil] GetCardGaugeMaxValue, upgradeCostTableData is null");
                    return 0;
                }
                return tempUnitUpgradeCostTableData.maxCardValue;
            }
            else
            {
                return GetNextLevelCardExp(cardData);
            }
        }

        /// <summary>
        /// Counts how many more cards this card can take before reaching its cap. The cap is the
        /// rarity's maxCardValue plus the exp still needed for every level from the current one up
        /// to the table's maxLevel, and quantity is then subtracted. Example: level 2, maxLevel 4,
        /// nextLevelExpList [2, 4, 10, ...], maxCardValue 50 and quantity 3. Indices 1 and 2 add 4
        /// + 10, giving 50 + 14 - 3 = 61. The result can be zero or negative.
        /// </summary>
        public static int GetRemainingCardCountToMaximum(CardData cardData)
        {
            if (cardData == null)
            {
                Debug.LogError("[FENNODEXUtil] GetRemainingCardCountToMaximum, cardData is null.");
                return 0;
            }

            int resultValue = 0;

            CardRarity rarity = cardData.cardTableData.rarity;
            TableCardUpgradeCostData tempUnitUpgradeCostTableData = TableCardUpgradeCost.GetData((int)rarity);
            if (tempUnitUpgradeCostTableData == null)
            {
                Debug.LogErrorWithAdditionalData("[FENNODEXUtil] GetRemainingCardCountToMaximum, unitUpgradeCostTableData is null. cardRarity= ", rarity);
                return 0;
            }

            // The cap starts from maxCardValue, the same value GetCardGaugeMaxValue shows as the
            // gauge once a card is at max level.
            resultValue += tempUnitUpgradeCostTableData.maxCardValue;

            int cardLevel = cardData.level;
            // The level cap here is the upgrade table's maxLevel, while GetCardGaugeMaxValue
            // compares against cardData.maxLevel.
            int maxLevel = tempUnitUpgradeCostTableData.maxLevel;
            if (cardLevel < maxLevel)
            {
                int tableLevel = cardLevel - 1;
                TableCardExpData tempUnitLevelTableData = TableCardExp.GetData(FormatTableKindType.FORMAT_BASE);
                // When the card's index is already past the exp list, only the exp sum is skipped,
                // and the result is still maxCardValue minus quantity.
                if (tableLevel >= tempUnitLevelTableData.nextLevelExpList.Count)
                {
                    Debug.LogErrorWithAdditionalData("[FENNODEXUtil] GetRemainingCardCountToMaximum, tableLevel over unitExpTableData.nextLevelExpList.Count. tableLevel= ", tableLevel);
                }
                else
                {
                    // Sums indices tableLevel through maxLevel - 2, one entry per level-up still
                    // to go. A card one level below the cap adds a single entry; a card at or past
                    // the cap adds none.
                    for (int index = maxLevel - 1, arrayIndex = tableLevel; arrayIndex < index; arrayIndex++)
                    {
                        resultValue += tempUnitLevelTableData.nextLevelExpList[arrayIndex];
                    }
                }
            }

            // quantity is cast to int before subtracting, so all the arithmetic stays in int.
            resultValue -= (int)cardData.quantity;

            return resultValue;
        }

        /// <summary>
        /// True only when GetRemainingCardCountToMaximum is positive; a null card gives false
        /// without calling it.
        /// </summary>
        public static bool CheckAbleToGetCard(CardData cardData)
        {
            if (cardData == null)
            {
                Debug.LogError("[FENNODEXUtil] CheckCardLimitValue, cardData is null.");
                return false;
            }

            int remainingCardCountToMaximum = GetRemainingCardCountToMaximum(cardData);

            return (remainingCardCountToMaximum > 0);
        }

        /// <summary>
        /// Kingdom counterpart of GetNextLevelCardExp. The per-rarity row comes from the
        /// KingdomUnitUpgradeData custom table, and the method returns
        /// nextUpgradeCardCountList[level - 1]. The custom data object is used without a null
        /// check, so it must be loaded. A missing rarity row, or a level past the list, gives 0
        /// with an error log.
        /// </summary>
        public static int GetNextLevelKingdomCardExp(CardData cardData)
        {
            if (cardData == null)
            {
                Debug.LogError("[FENNODEXUtil] GetNextLevelKingdomCardExp, cardData is null");
                return 0;
            }

            CardRarity rarity = cardData.cardTableData.rarity;
            TableCustomDataManager.KingdomUnitUpgradeData KingdomCardUpgradeDataInstance =
                TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomUnitUpgradeData>(TableCustomDataManager.TableCustomDataType.kKingdomUnitUpgradeData);

            TableKingdomUpgradeCostData tempKingdomUpgradeCostData = KingdomCardUpgradeDataInstance.GetKingdomUnitUpgradeData(rarity);

            if (tempKingdomUpgradeCostData == null)
            {
                Debug.LogError("[FENNODEXUtil] GetNextLevelKingdomCardExp, tempKingdomUpgradeCostData is null");
                return 0;
            }

            if (cardData.level > tempKingdomUpgradeCostData.nextUpgradeCardCountList.Count)
            {
                Debug.LogError("[FENNODEXUtil] GetNextLevelKingdomCardExp, tempKingdomUpgradeCostData.nextUpgradeCardCountList is not enough");
                return 0;
            }

            return tempKingdomUpgradeCostData.nextUpgradeCardCountList[cardData.level - 1];
        }

        /// <summary>
        /// Same lookup as GetNextLevelKingdomCardExp, but it reads nextUpgradePointList[level - 1]
        /// from the rarity's kingdom upgrade row.
        /// </summary>
        public static int GetNextLevelKingdomCardUpgradeCost(CardData cardData)
        {
            if (cardData == null)
            {
                Debug.LogError("[FENNODEXUtil] GetNextLevelKingdomCardUpgradeCost, cardData is null");
                return 0;
            }

            CardRarity rarity = cardData.cardTableData.rarity;
            TableCustomDataManager.KingdomUnitUpgradeData KingdomCardUpgradeDataInstance =
                TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomUnitUpgradeData>(TableCustomDataManager.TableCustomDataType.kKingdomUnitUpgradeData);

            TableKingdomUpgradeCostData tempKingdomUpgradeCostData = KingdomCardUpgradeDataInstance.GetKingdomUnitUpgradeData(rarity);

            if (tempKingdomUpgradeCostData == null)
            {
                Debug.LogError("[FENNODEXUtil] GetNextLevelKingdomCardUpgradeCost, tempKingdomUpgradeCostData is null");
                return 0;
            }

            if (cardData.level > tempKingdomUpgradeCostData.nextUpgradePointList.Count)
            {
                Debug.LogError("[FENNODEXUtil] GetNextLevelKingdomCardUpgradeCost, tempKingdomUpgradeCostData.nextUpgradePointList is not enough");
                return 0;
            }

            return tempKingdomUpgradeCostData.nextUpgradePointList[cardData.level - 1];
        }

        /// <summary>
        /// Kingdom counterpart of GetCardGaugeMaxValue. At or past cardData.maxLevel it returns the
        /// kingdom row's maxCardValue; otherwise it returns the next-level kingdom card count.
        /// cardData must not be null, since its level is read first.
        /// </summary>
        public static int GetKingdomCardGaugeMaxValue(CardData cardData)
        {
            if (cardData.level >= cardData.maxLevel)
            {
                CardRarity rarity = cardData.cardTableData.rarity;
                TableCustomDataManager.KingdomUnitUpgradeData KingdomCardUpgradeDataInstance =
                    TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomUnitUpgradeData>(TableCustomDataManager.TableCustomDataType.kKingdomUnitUpgradeData);

                TableKingdomUpgradeCostData tempKingdomUpgradeCostData = KingdomCardUpgradeDataInstance.GetKingdomUnitUpgradeData(rarity);

                if (tempKingdomUpgradeCostData == null)
                {
                    Debug.LogError("[FENNODEXUtil] GetKingdomCardGaugeMaxValue, tempKingdomUpgradeCostData is null");
                    return 0;
                }

                return tempKingdomUpgradeCostData.maxCardValue;
            }
            else
            {
                return GetNextLevelKingdomCardExp(cardData);
            }
        }


        /// <summary>
        /// Totals what a set of tier packs contains: minimum and maximum gold, card count, and
        /// cards per rarity. A repeated pack number is counted each time it appears. Each number
        /// must exist in the tier pack table, since the row is used without a null check.
        /// </summary>
        public static void GetPacksContainInfo(List<int> packTableNoList, out int minimumGold, out int maximumGold, out int totalCardQuantity,
                                               out Dictionary<CardRarity, int> packContainCardRarityCountDictionary)
        {

            // All outputs are set before the loop, so an empty pack list returns zeros and an
            // empty dictionary.
            minimumGold = 0;
            maximumGold = 0;
            totalCardQuantity = 0;
            packContainCardRarityCountDictionary = new Dictionary<CardRarity, int>();

            TableTierPackData tempTierPackTableData = null;
            for (int index = 0; index < packTableNoList.Count; index++)
            {
                tempTierPackTableData = TableTierPack.GetData(packTableNoList[index]);
                minimumGold += tempTierPackTableData.gainGoldMin;
                maximumGold += tempTierPackTableData.gainGoldMax;
                totalCardQuantity += tempTierPackTableData.totalCardCount;
                int containCardCount = 0;
                // appearCardCountList is positional: index i holds the count for the rarity whose
                // integer value is i + 1. Example: [0, 3, 1] adds 3 to rarity 2 and 1 to rarity 3,
                // and skips rarity 1 because its count is 0. Counts for the same rarity from
                // several packs add up.
                for (int arrayIndex = 0; arrayIndex < tempTierPackTableData.appearCardCountList.Count; arrayIndex++)
                {
                    containCardCount = tempTierPackTableData.appearCardCountList[arrayIndex];
                    if (containCardCount <= 0)
                    {
                        continue;
                    }

                    CardRarity tempCardRarity = (CardRarity)(arrayIndex + 1);
                    if (packContainCardRarityCountDictionary.ContainsKey(tempCardRarity) == false)
                    {
                        packContainCardRarityCountDictionary.Add(tempCardRarity, containCardCount);
                    }
                    else
                    {
                        packContainCardRarityCountDictionary[tempCardRarity] += containCardCount;
                    }
                }
            }
        }

        /// <summary>
        /// Instant-open price. totalMinutes is divided by the booster open time, rounded up to
        /// whole blocks, and each block costs boosterOpenCandy. Example: 45 minutes with an open
        /// time of 20 and 3 per block gives 45 / 20 = 2.25, rounded up to 3, for a cost of 9. Any
        /// fraction of a block costs a full block, and 0 minutes costs 0.
        /// </summary>
        public static int GetPackImmediatelyOpenCost(double totalMinutes)
        {
            float boosterOpenTime = TableInitTable.GetBoosterRightOffOpenTime(FormatTableKindType.FORMAT_BASE);
            int boosterOpenCandy = (int)TableInitTable.GetBoosterRightOffOpenCandy(FormatTableKindType.FORMAT_BASE);

            double result = totalMinutes / boosterOpenTime;
            // The int cast binds to Math.Ceiling before the multiplication, so the multiply is
            // done in integer arithmetic.
            return (int)Math.Ceiling(result) * boosterOpenCandy;
        }

        /// <summary>
        /// A wealth type counts as a pack when its integer value lies strictly between 99 and 199,
        /// that is 100 through 198 inclusive.
        /// </summary>
        public static bool IsPack(WealthType wealthType)
        {
            return (99 < (int)wealthType && (int)wealthType < 199);
        }

        /// <summary>
        /// Formats a duration with only its largest non-zero unit and the unit below it, each pair
        /// with its own UI format string: days and hours, hours and minutes, minutes and seconds,
        /// or seconds alone. Example: 1 day 5 hours 30 minutes uses the day format with 1 and 5; 2
        /// minutes 7 seconds uses the minute format with 2 and 7. Zero or negative spans give "-".
        /// A positive span under one second still uses the seconds format, with 0.
        /// </summary>
        public static string GetDisplayTimeString(TimeSpan timeSpan)
        {
            string tempTimeString = "-";

            if (timeSpan.Days > 0)
            {
                // TotalDays cast to int gives the same whole-day count as Days for positive spans.
                tempTimeString = string.Format(TableUIString.GetUIString(484), (int)timeSpan.TotalDays, timeSpan.Hours);
            }
            else if (timeSpan.Hours > 0)
            {
                tempTimeString = string.Format(TableUIString.GetUIString(485), timeSpan.Hours, timeSpan.Minutes);
            }
            else if (timeSpan.Minutes > 0)
            {
                tempTimeString = string.Format(TableUIString.GetUIString(486), timeSpan.Minutes, timeSpan.Seconds);
            }
            else if (timeSpan.TotalMilliseconds > 0)
            {
                tempTimeString = string.Format(TableUIString.GetUIString(487), timeSpan.Seconds);
            }

            return tempTimeString;
        }

        /// <summary>
        /// Elapsed-time text: the largest unit, plus the next unit only when that one is non-zero,
        /// followed by a shared suffix string from the UI table. Example: 3 days 0 hours uses the
        /// days-only format, and 2 hours 15 minutes uses the hours-and-minutes format. Anything
        /// under a minute, including zero or negative spans, gives a single fixed UI string with no
        /// suffix.
        /// </summary>
        public static string GetDisplayElapsedTimeString(TimeSpan timeSpan)
        {
            string tempTimeString = "-";

            if (timeSpan.Days > 0)
            {
                if (timeSpan.Hours > 0)
                {
                    tempTimeString = string.Format(TableUIString.GetUIString(176), timeSpan.Days, timeSpan.Hours) + TableUIString.GetUIString(722);
                }
                else
                {
                    tempTimeString = string.Format(TableUIString.GetUIString(718), timeSpan.Days) + TableUIString.GetUIString(722);
                }
            }
            else if (timeSpan.Hours > 0)
            {
                if (timeSpan.Minutes > 0)
                {
                    tempTimeString = string.Format(TableUIString.GetUIString(177), timeSpan.Hours, timeSpan.Minutes) + TableUIString.GetUIString(722);
                }
                else
                {
                    tempTimeString = string.Format(TableUIString.GetUIString(719), timeSpan.Hours) + TableUIString.GetUIString(722);
                }
            }
            else if (timeSpan.Minutes > 0)
            {
                tempTimeString = string.Format(TableUIString.GetUIString(720), timeSpan.Minutes) + TableUIString.GetUIString(722);
            }
            else
            {
                tempTimeString = TableUIString.GetUIString(739);
            }

            return tempTimeString;
        }

        /// <summary>
        /// Remaining-time text: a UI label, then " : ", then GetDisplayTimeString's result, so an
        /// expired span reads as the label followed by "-".
        /// </summary>
        public static string GetDisplayRemainingTimeString(TimeSpan timeSpan)
        {
            string tempTimeString = GetDisplayTimeString(timeSpan);
            tempTimeString = TableUIString.GetUIString(536) + " : " + tempTimeString;
            return tempTimeString;
        }

        /// <summary>
        /// Extension on string. Returns false for null, empty and the exact text "-1", and true for
        /// anything else, including whitespace.
        /// </summary>
        public static bool HasStringValue(this string inputString)
        {
            return (string.IsNullOrEmpty(inputString) == false) && (string.Compare(inputString, "-1") != 0);
        }

        /// <summary>
        /// Formats a date range as "year. month. day ~ year. month. day", with no zero padding and
        /// no time of day.
        /// </summary>
        public static string GetDateTermString(DateTime startDate, DateTime endDate)
        {
            return string.Format("{0}. {1}. {2} ~ {3}. {4}. {5}",
                                 startDate.Year, startDate.Month, startDate.Day,
                                 endDate.Year, endDate.Month, endDate.Day);
        }

        /// <summary>
        /// Encodes a fixed chat entry as the marker plus its table number. Types that carry the
        /// player's own value add ":" and an argument: Level adds the user level, World the tier as
        /// an integer, and Trophy the ladder points. Example: a Trophy entry with no 12 and 350
        /// points gives "###FixedChat&amp;12:350"; an entry of any other type with no 12 gives
        /// "###FixedChat&amp;12". ConvertPrefixToFixedChat reads this format back.
        /// </summary>
        public static string MakeFixedChatStringAddPrefix(TableFixedChattingDetailData data)
        {
            List<string> tempArgList = new List<string>();
            switch (data.type)
            {
                case FixedChatType.Level:
                    tempArgList.Add(GSingleton<StorageUser>.instance.userData.level.ToString());
                    break;
                case FixedChatType.World:
                    int tierLevel = (int)GSingleton<StorageUser>.instance.userData.tier;
                    tempArgList.Add(tierLevel.ToString());
                    break;
                case FixedChatType.Trophy:
                    tempArgList.Add(GSingleton<StorageUser>.instance.userData.ladderPoint.ToString());
                    break;
            }

            string tempPrefixName = FIXED_CHAT_PREFIX_NAME;
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Remove(0, stringBuilder.Length);
            // Arguments are joined with "," so the reader can split them again; with a single
            // argument no comma is written.
            if (tempArgList.Count > 0)
            {
                stringBuilder.Append(FIXED_CHAT_PREFIX_NAME);
                stringBuilder.Append(data.no);
                stringBuilder.Append(":");
                for (int index = 0; index < tempArgList.Count; index++)
                {
                    stringBuilder.Append(tempArgList[index]);
                    if (index < tempArgList.Count - 1)
                    {
                        stringBuilder.Append(",");
                    }
                }
                tempPrefixName = stringBuilder.ToString();
            }
            else
            {
                // Without arguments the number is appended straight after the marker, with no ':'.
                tempPrefixName += data.no;
            }

            return tempPrefixName;
        }

        /// <summary>
        /// Turns an encoded fixed chat back into display text and leaves any other text as it came.
        /// The part after the '&amp;' is split on ':' into the chat number and an optional argument
        /// list. The table content for that number becomes the text, and the arguments are
        /// formatted into it. World entries swap their tier integer for the tier name before
        /// formatting.
        /// </summary>
        public static string ConvertPrefixToFixedChat(string prefixString)
        {
            string convertFixedStringResult = prefixString;
            if (prefixString.Contains(FIXED_CHAT_PREFIX_NAME))
            {
                // The split uses the marker's own trailing '&': "###FixedChat&12:5" gives
                // ["###FixedChat", "12:5"], and only element 1 is read.
                string[] tempArgs = prefixString.Split(new char[] { '&' });
                if (tempArgs.Length > 1)
                {
                    try
                    {
                        string[] tempChatDataStringArray = tempArgs[1].Split(new char[] { ':' });

                        // The part before ':' must be a plain integer, or the text stays as it came.
                        // Example: "###FixedChat&12:5" gives chat number 12 and argument list "5".
                        int fixedChatNo = Convert.ToInt32(tempChatDataStringArray[0]);
                        convertFixedStringResult = TableFixedChattingDetail.GetFixedChattingContent(fixedChatNo);
                        // Without a ':' part, the content is returned unformatted, so any
                        // placeholders in it stay literal.
                        if (tempChatDataStringArray.Length > 1)
                        {
                            string[] contentArgs = tempChatDataStringArray[1].Split(new char[] { ',' });

                            FixedChatType chatType = TableFixedChattingDetail.GetType(fixedChatNo);
                            switch (chatType)
                            {
                                // The World argument is read as a LadderTier integer and replaced
                                // by that tier's name, which is empty when the tier has no table
                                // row.
                                case FixedChatType.World:
                                    LadderTier tempTier = (LadderTier)Convert.ToInt32(contentArgs[0]);
                                    convertFixedStringResult = string.Format(convertFixedStringResult, GetTierName(tempTier));
                                    break;
                                default:
                                    // The cast passes the split strings as the params array, so
                                    // {0}, {1} and so on take the arguments in order.
                                    convertFixedStringResult = string.Format(convertFixedStringResult, (object[])contentArgs);
                                    break;
                            }
                        }
                    }
                    catch (FormatException)
                    {
                        // Another client's text that is not a whole fixed chat (a number that is
                        // not an integer, or fewer arguments than the content's placeholders) is
                        // shown as it came.
                        convertFixedStringResult = prefixString;
                    }
                }
            }

            return convertFixedStringResult;
        }

        /// <summary>
        /// Text for a reward's rank range. NONE prints one number when the bounds match, otherwise
        /// "min ~ max". Percentage treats the bounds as fractions. Any other type gives an empty
        /// string.
        /// </summary>
        public static string ConvertConditionRankToString(RankCalculateType rankCalculateType, float min, float max)
        {
            string rewardConditionString = string.Empty;

            switch (rankCalculateType)
            {
                case RankCalculateType.NONE:
                    // Bounds are truncated, not rounded, so 2.9 becomes 2 and equal truncated
                    // bounds print once.
                    int tempMin = (int)min;
                    int tempMax = (int)max;
                    if (tempMin == tempMax)
                    {
                        rewardConditionString = tempMin.ToString(); // min 과 max 가 같은 경우 하나만 출력.
                    }
                    else
                    {
                        rewardConditionString = tempMin + " ~ " + tempMax;
                    }
                    break;
                case RankCalculateType.Percentage:
                    // Multiplying by 100 and formatting with "0" rounds to whole percent: 0.1 and
                    // 0.256 become "10 ~ 26%".
                    float tempPercentageMin = min * 100;
                    float tempPercentageMax = max * 100;
                    rewardConditionString = tempPercentageMin.ToString("0") + " ~ " + tempPercentageMax.ToString("0") + "%";
                    break;
            }

            return rewardConditionString;
        }

        /// <summary>
        /// Shop item price text: the item's wealthValue passed through
        /// Util.GetPriceStringFromValue, then the wealth name when addWealthName is true, joined
        /// with no space. A missing row logs an error and returns an empty string. A wealth type
        /// that GetWealthName does not list adds nothing.
        /// </summary>
        public static string Convert801TableWealthToString(int table801Link, bool addWealthName = true)
        {
            string wealthString = string.Empty;

            TableShopItemData tableShopItemData = TableShopItem.GetData(table801Link);
            if (tableShopItemData != null)
            {
                WealthType wealthType = tableShopItemData.wealthType;
                string wealthValue = Util.GetPriceStringFromValue(tableShopItemData.wealthValue);
                if (addWealthName)
                {
                    wealthString = wealthValue + GetWealthName(wealthType);
                }
                else
                {
                    wealthString = wealthValue;
                }
            }
            else
            {
                Debug.LogErrorWithAdditionalData("[FENNODEXUtil] ConvertWealthToString, tableShopItemData is null. table801Link= ", table801Link);
            }

            return wealthString;
        }

        /// <summary>
        /// Item box text: the box name, followed by " x" and the count when the count is above 1.
        /// Example: a count of 3 gives the name plus " x3", and a count of 1 gives the name alone.
        /// A count of 0 or less gives an empty string even when the row exists; a missing row logs
        /// and also gives an empty string.
        /// </summary>
        public static string ConvertItemBoxToString(int table806Link, int itemBoxCount)
        {
            string itemBoxString = string.Empty;

            TableItemBoxData tableItemBoxData = TableItemBox.GetData(table806Link);

            if (tableItemBoxData != null)
            {
                string nameString = tableItemBoxData.itemBoxString;
                if (itemBoxCount > 1)
                {
                    string itemBoxCountString = Util.GetPriceStringFromValue(itemBoxCount);
                    itemBoxString = nameString + " x" + itemBoxCountString;
                }
                else if (itemBoxCount > 0)
                {
                    itemBoxString = nameString;
                }
            }
            else
            {
                Debug.LogErrorWithAdditionalData("[FENNODEXUtil] ConvertItemBoxToString, itemBoxTableData is null. table806Link= ", table806Link);
            }

            return itemBoxString;
        }

        /// <summary>
        /// Joins ConvertItemBoxToString results for parallel link and count lists, separated by ",
        /// ". Either list being null gives an empty string.
        /// </summary>
        public static string ConvertReward806TableToString(List<int> table806LinkList, List<int> table806ItemCountList)
        {
            if (table806LinkList == null)
            {
                return string.Empty;
            }

            if (table806ItemCountList == null)
            {
                return string.Empty;
            }

            StringBuilder rewardStringBuilder = new StringBuilder();

            for (int index = 0; index < table806LinkList.Count; index++)
            {
                int table806Link = table806LinkList[index];
                int itemCount = 0;
                // A link with no count at the same index is treated as count 0, which produces an
                // empty entry.
                if (index < table806ItemCountList.Count)
                {
                    itemCount = table806ItemCountList[index];
                }

                rewardStringBuilder.Append(ConvertItemBoxToString(table806Link, itemCount));

                if (index < table806LinkList.Count - 1)
                {
                    rewardStringBuilder.Append(", ");
                }
            }

            return rewardStringBuilder.ToString();
        }

        /// <summary>
        /// Picks the season reward row that matches the kingdom's rank or percentage. Every row of
        /// the sheet is checked. NONE rows test the rank against min and max truncated to int;
        /// Percentage rows test the percentage against the raw bounds. When several rows match, the
        /// one whose calculation type has the smallest integer value wins, and among rows of that
        /// type the first in the sheet's enumeration order wins. No match gives null.
        /// </summary>
        public static TableKingdomSeasonRewardData GetSeasonRewardTableData(KingdomRankingInfoData kingdomRankingInfoData)
        {
            TableKingdomSeasonRewardData resultTableSeasonRewardData = null;

            int currentRank = kingdomRankingInfoData.rank;
            float currentRankingPercentage = kingdomRankingInfoData.percentage;

            // Starts at int.MaxValue so a first match of any type is accepted; after that, only
            // rows whose type has a smaller integer value are still tested.
            int lastSatisfiedConditionIndex = int.MaxValue;

            IDictionaryEnumerator _enum = (IDictionaryEnumerator)TableKingdomSeasonReward.GetSheet().GetEnumerator();

            TableKingdomSeasonRewardData tempTableKingdomSeasonRewardData = null;

            int tempKey = 0;
            RankCalculateType tempConditionType = RankCalculateType.NONE;

            while (_enum.MoveNext())
            {
                tempKey = (int)_enum.Key;
                tempTableKingdomSeasonRewardData = _enum.Value as TableKingdomSeasonRewardData;

                tempConditionType = tempTableKingdomSeasonRewardData.rankCalculateType;

                // The <= also skips later rows of the type already matched, which is why the first
                // match per type is kept.
                if (lastSatisfiedConditionIndex <= (int)tempConditionType)
                {
                    continue;
                }

                bool tempCheckResult = false;
                // Rows of any type other than NONE and Percentage never match.
                switch (tempConditionType)
                {
                    case RankCalculateType.NONE:
                        int tempRankMin = (int)tempTableKingdomSeasonRewardData.seasonRankMin;
                        int tempRankMax = (int)tempTableKingdomSeasonRewardData.seasonRankMax;

                        // Both bounds are inclusive, so a range of 1 to 3 matches ranks 1, 2 and
                        // 3.
                        if (currentRank >= tempRankMin && currentRank <= tempRankMax)
                        {
                            tempCheckResult = true;
                        }
                        break;
                    case RankCalculateType.Percentage:
                        float tempRankMinPer = tempTableKingdomSeasonRewardData.seasonRankMin;
                        float tempRankMaxPer = tempTableKingdomSeasonRewardData.seasonRankMax;
                        if (currentRankingPercentage >= tempRankMinPer &&
                            currentRankingPercentage <= tempRankMaxPer)
                        {
                            tempCheckResult = true;
                        }
                        break;
                }

                // A match records its type, which narrows later checks to types with smaller
                // integer values.
                if (tempCheckResult)
                {
                    resultTableSeasonRewardData = tempTableKingdomSeasonRewardData;
                    lastSatisfiedConditionIndex = (int)tempConditionType;
                }
            }

            return resultTableSeasonRewardData;
        }

        /// <summary>
        /// Round reward counterpart of GetSeasonRewardTableData. It uses the same selection rule on
        /// the round reward sheet and reads roundRankMin and roundRankMax.
        /// </summary>
        public static TableKingdomRoundRewardData GetRoundRewardTableData(KingdomRankingInfoData kingdomRankingInfoData)
        {
            TableKingdomRoundRewardData resultTableRoundRewardData = null;

            int currentRank = kingdomRankingInfoData.rank;
            float currentRankingPercentage = kingdomRankingInfoData.percentage;

            int lastSatisfiedConditionIndex = int.MaxValue;

            IDictionaryEnumerator _enum = (IDictionaryEnumerator)TableKingdomRoundReward.GetSheet().GetEnumerator();

            TableKingdomRoundRewardData tempTableRoundSeasonRewardData = null;

            int tempKey = 0;
            RankCalculateType tempConditionType = RankCalculateType.NONE;

            while (_enum.MoveNext())
            {
                tempKey = (int)_enum.Key;
                tempTableRoundSeasonRewardData = _enum.Value as TableKingdomRoundRewardData;

                tempConditionType = tempTableRoundSeasonRewardData.rankCalculateType;

                // Same skip rule as the season lookup: only types with a smaller integer value
                // than the last match are still tested.
                if (lastSatisfiedConditionIndex <= (int)tempConditionType)
                {
                    continue;
                }

                bool tempCheckResult = false;
                switch (tempConditionType)
                {
                    case RankCalculateType.NONE:
                        int tempRankMin = (int)tempTableRoundSeasonRewardData.roundRankMin;
                        int tempRankMax = (int)tempTableRoundSeasonRewardData.roundRankMax;

                        if (currentRank >= tempRankMin && currentRank <= tempRankMax)
                        {
                            tempCheckResult = true;
                        }
                        break;
                    case RankCalculateType.Percentage:
                        float tempRankMinPer = tempTableRoundSeasonRewardData.roundRankMin;
                        float tempRankMaxPer = tempTableRoundSeasonRewardData.roundRankMax;
                        if (currentRankingPercentage >= tempRankMinPer &&
                            currentRankingPercentage <= tempRankMaxPer)
                        {
                            tempCheckResult = true;
                        }
                        break;
                }

                if (tempCheckResult)
                {
                    resultTableRoundRewardData = tempTableRoundSeasonRewardData;
                    lastSatisfiedConditionIndex = (int)tempConditionType;
                }
            }

            return resultTableRoundRewardData;
        }

        /// <summary>
        /// Loads the shop item's texture from imageRoute and imageName, concatenated with no
        /// separator added. A missing row logs an error and returns null.
        /// </summary>
        public static Texture GetShopItemTexture(int shopItemTableNo)
        {
            TableShopItemData shopItemData = TableShopItem.GetData(shopItemTableNo);
            if (shopItemData == null)
            {
                Debug.LogErrorWithAdditionalData("[FENNODEXUtil] GetShopItemTexture, shopItemData is null. tableNo= ", shopItemTableNo);
                return null;
            }

            string texturePath = shopItemData.imageRoute + shopItemData.imageName;
            Texture resultTexture = ResourceLoader.LoadResource<Texture>(texturePath, true);

            return resultTexture;
        }

        /// <summary>
        /// Expands a shop item pack into two lists: the shop item numbers that are tier packs, and
        /// the pack table numbers for the user's tier, each repeated by its item's count. Both
        /// lists start empty and stay empty when the pack row is missing. Links and counts are
        /// parallel lists, and if the counts run out the loop stops with an error.
        /// </summary>
        public static void SetShopItemPackTableNoList(int shopItemPackTableNo, out List<int> packShopItemTableNoList, out List<int> packTableNoList)
        {
            packShopItemTableNoList = new List<int>();
            packTableNoList = new List<int>();

            // The user tier minus one is the index into each shop item's tierLinkList; for
            // example, tier 3 reads tierLinkList[2].
            int userTierOrder = (int)GSingleton<StorageUser>.instance.userData.tier - 1;

            TableShopItemPackData tableShopItemPackData = TableShopItemPack.GetData(shopItemPackTableNo);
            if (tableShopItemPackData == null)
            {
                return;
            }

            List<int> shopItemLinkList = tableShopItemPackData.shopItemLinkList;
            List<int> shopItemcCountList = tableShopItemPackData.shopItemCountList;

            TableShopItemData tableShopItemData = null;
            WealthType tempWealthType = WealthType.NONE;

            int tempPackTableNo = 0;
            int shopItemCount = 0;

            for (int index = 0; index < shopItemLinkList.Count; index++)
            {
                if (index >= shopItemcCountList.Count)
                {
                    Debug.LogError("[FENNODEXUtil] SetShopItemPackTableNoList, shopItemCountList is not enough");
                    break;
                }

                tableShopItemData = TableShopItem.GetData(shopItemLinkList[index]);

                // The shop item row is used without a null check, so every link in the pack must
                // exist in the shop item table.
                tempWealthType = tableShopItemData.wealthType;

                // 티어마다 달라지는 상자만 Pack에 포함됨.
                if (IsPack(tempWealthType) == false)
                {
                    continue;
                }

                // 사용자 tier에 대한 상자 table no 가 없을 때.
                if (userTierOrder >= tableShopItemData.tierLinkList.Count)
                {
                    // A tier past the end of tierLinkList gives no pack number for this user. The
                    // item is logged and skipped, and the remaining items are still processed.
                    string errorLog = Util.StringFormat("[FENNODEXUtil] SetShopItemPackTableNoList, shopItemTierLink is Not Enough userTierOrder = ", userTierOrder.ToString(), ". ShopItemData TableNo = ");
                    Debug.LogErrorWithAdditionalData(errorLog, tableShopItemData.no);
                    continue;
                }

                // A count of 0 or less skips the item entirely, so it is not recorded in
                // packShopItemTableNoList either.
                shopItemCount = shopItemcCountList[index];
                if (shopItemCount <= 0)
                {
                    continue;
                }

                // Each qualifying shop item is listed once, while its pack number is added count
                // times. A count of 3 adds the same pack number three times, and
                // GetPacksContainInfo would then total that pack three times.
                packShopItemTableNoList.Add(tableShopItemData.no);
                tempPackTableNo = tableShopItemData.tierLinkList[userTierOrder];
                for (int countIndex = 0; countIndex < shopItemCount; countIndex++)
                {
                    packTableNoList.Add(tempPackTableNo);
                }
            }
        }

        /// <summary>
        /// Name of the current localization enum value in lower case, for example KOR becomes
        /// "kor".
        /// </summary>
        public static string GetCurrentLocalizingNationLowerString()
        {
            return TableSingleton<StringTableLoader>.instance.localizing.ToString().ToLower();
        }

        /// <summary>
        /// Display name of a language, fetched through the UI string table. Values not in the
        /// switch give an empty string.
        /// </summary>
        public static string GetLocalizeNationName(LocalizingNations nation)
        {
            string resultName = string.Empty;

            switch (nation)
            {
                case LocalizingNations.KOR:
                    resultName = TableUIString.GetUIString(653);
                    break;
                case LocalizingNations.ENG:
                    resultName = TableUIString.GetUIString(654);
                    break;
                case LocalizingNations.CHN:
                    resultName = TableUIString.GetUIString(656);
                    break;
                case LocalizingNations.JPN:
                    resultName = TableUIString.GetUIString(657);
                    break;
                case LocalizingNations.TWN:
                    resultName = TableUIString.GetUIString(655);
                    break;
                case LocalizingNations.THA:
                    resultName = TableUIString.GetUIString(658);
                    break;
                case LocalizingNations.IDN:
                    resultName = TableUIString.GetUIString(659);
                    break;
                case LocalizingNations.DEU:
                    resultName = TableUIString.GetUIString(660);
                    break;
                case LocalizingNations.ESP:
                    resultName = TableUIString.GetUIString(661);
                    break;
                case LocalizingNations.FRA:
                    resultName = TableUIString.GetUIString(662);
                    break;
                case LocalizingNations.ITA:
                    resultName = TableUIString.GetUIString(663);
                    break;
                case LocalizingNations.PRT:
                    resultName = TableUIString.GetUIString(664);
                    break;
                case LocalizingNations.VNM:
                    resultName = TableUIString.GetUIString(665);
                    break;
                default:
                    break;
            }

            return resultName;
        }

        /// <summary>
        /// Tier display name from the ladder tier table, or empty when the tier has no row.
        /// </summary>
        public static string GetTierName(LadderTier tier)
        {
            string tierName = string.Empty;

            TableLadderTierData ladderTierData = TableLadderTier.GetData((int)tier);
            if (ladderTierData != null)
            {
                tierName = ladderTierData.tierNameString;
            }

            return tierName;
        }

        /// <summary>
        /// Rarity display names from the UI string table; a rarity outside these five cases gives
        /// an empty string.
        /// </summary>
        public static string GetCardRarityName(CardRarity rarity)
        {
            string rarityName = string.Empty;

            switch (rarity)
            {
                case CardRarity.Normal:
                    rarityName = TableUIString.GetUIString(1);
                    break;
                case CardRarity.Rare:
                    rarityName = TableUIString.GetUIString(2);
                    break;
                case CardRarity.Unique:
                    rarityName = TableUIString.GetUIString(3);
                    break;
                case CardRarity.Hero:
                    rarityName = TableUIString.GetUIString(4);
                    break;
                case CardRarity.Legend:
                    rarityName = TableUIString.GetUIString(5);
                    break;
            }

            return rarityName;
        }

        /// <summary>
        /// Card type names for Unit, Spell and Building only; other summon types, such as Camp and
        /// Guardian, give an empty string.
        /// </summary>
        public static string GetCardTypeName(UnitSummonType unitSummonType)
        {
            string cardTypeName = string.Empty;

            switch (unitSummonType)
            {
                case UnitSummonType.Unit:
                    cardTypeName = TableUIString.GetUIString(724);
                    break;
                case UnitSummonType.Spell:
                    cardTypeName = TableUIString.GetUIString(725);
                    break;
                case UnitSummonType.Building:
                    cardTypeName = TableUIString.GetUIString(726);
                    break;
            }

            return cardTypeName;
        }

        /// <summary>
        /// Display names for four wealth types; any other type, packs included, gives an empty
        /// string.
        /// </summary>
        public static string GetWealthName(WealthType wealthType)
        {
            string wealthName = string.Empty;

            switch (wealthType)
            {
                case WealthType.Gold:
                    wealthName = TableUIString.GetUIString(143);
                    break;
                case WealthType.Candy:
                    wealthName = TableUIString.GetUIString(144);
                    break;
                case WealthType.KingdomExp:
                    wealthName = TableUIString.GetUIString(289);
                    break;
                case WealthType.KingdomPoint:
                    wealthName = TableUIString.GetUIString(290);
                    break;
            }

            return wealthName;
        }

        /// <summary>
        /// Member rank names. NONE and Wait show "-", and an unlisted value gives an empty string.
        /// </summary>
        public static string GetKingdomUserMemberTypeName(KingdomMemberType memberType)
        {
            string memberTypeString = string.Empty;

            switch (memberType)
            {
                case KingdomMemberType.NONE:
                case KingdomMemberType.Wait:
                    memberTypeString = "-";
                    break;
                case KingdomMemberType.ReserveKnight:
                    memberTypeString = TableUIString.GetUIString(62);
                    break;
                case KingdomMemberType.EliteKnight:
                    memberTypeString = TableUIString.GetUIString(61);
                    break;
                case KingdomMemberType.Commander:
                    memberTypeString = TableUIString.GetUIString(60);
                    break;
                case KingdomMemberType.Duke:
                    memberTypeString = TableUIString.GetUIString(59);
                    break;
                case KingdomMemberType.King:
                    memberTypeString = TableUIString.GetUIString(58);
                    break;
            }

            return memberTypeString;
        }

        /// <summary>
        /// Chooses the unit-type icon. Camp, Guardian and Building share the building icon, and
        /// Spell has its own. Unit gets the ground icon only for FlyingType.Ground and the air icon
        /// for every other flying type. The special postfix is appended whenever hasSpecial is
        /// true, so for an unlisted summon type the name is the postfix alone.
        /// </summary>
        public static string GetUnitTypeIconSpriteName(UnitSummonType unitSummonType, FlyingType flyingType, bool hasSpecial)
        {
            string iconSpriteName = string.Empty;
            switch (unitSummonType)
            {
                case UnitSummonType.Camp:
                case UnitSummonType.Guardian:
                case UnitSummonType.Building:
                    iconSpriteName = PJConst.UNIT_TYPE_BUILDING_IMG_NAME;
                    break;
                case UnitSummonType.Spell:
                    iconSpriteName = PJConst.UNIT_TYPE_SPELL_IMG_NAME;
                    break;
                case UnitSummonType.Unit:
                    if (flyingType == FlyingType.Ground)
                    {
                        iconSpriteName = PJConst.UNIT_TYPE_UNIT_GROUND_IMG_NAME;
                    }
                    else
                    {
                        iconSpriteName = PJConst.UNIT_TYPE_UNIT_AIR_IMG_NAME;
                    }
                    break;
            }

            if (hasSpecial)
            {
                iconSpriteName += PJConst.UNIT_TYPE_SPECIAL_MARK_POSTFIX;
            }

            return iconSpriteName;
        }

        /// <summary>
        /// Sprite name built from the enum name, lower-cased and followed by "_logo".
        /// </summary>
        public static string GetIPTypeLogoSpriteName(IPType ipType)
        {
            return ipType.ToString().ToLower() + "_logo";
        }

        /// <summary>
        /// Position logo sprite name; for example, King gives "kingdom_position_king".
        /// </summary>
        public static string GetKingdomMemberTypeLogoSpriteName(KingdomMemberType memberType)
        {
            return "kingdom_position_" + memberType.ToString().ToLower();
        }

        /// <summary>
        /// Icon path for the league display. In a league it is the league tier's resource route
        /// plus its resource name; otherwise it is the ladder tier's route with the fixed name
        /// "non_challenge_icon". Both lookups use the row without a null check, so the tier must
        /// exist in the ladder tier table.
        /// </summary>
        public static string GetLeagueIconTexturePath(LadderTier ladderTier, LadderTier leagueTier, bool isInLeague)
        {
            string texturePath = string.Empty;
            if (isInLeague)
            {
                TableLadderTierData leagueTierTableData = TableLadderTier.GetData((int)leagueTier);
                texturePath = leagueTierTableData.dioramaMapResourceRoute + leagueTierTableData.dioramaMapResourceName;
            }
            else
            {
                TableLadderTierData ladderTierTableData = TableLadderTier.GetData((int)ladderTier);
                texturePath = ladderTierTableData.dioramaMapResourceRoute + "non_challenge_icon";
            }

            return texturePath;
        }

        /// <summary>
        /// Schedules a local push from a notification table row, using the row's registerID, title
        /// and contents. Returns false only when the row is missing; otherwise the alarm is handed
        /// to LocalPushManager and true is returned.
        /// </summary>
        public static bool AddLocalPushData(int pushNotificationTableNo, int settingPushLaunchDelayMilliSecond = 0, params string[] pushDescriptionAddtionalText)
        {
            TablePushNotificationData pushNotificationData = TablePushNotification.GetData(pushNotificationTableNo);
            if (pushNotificationData == null)
            {
                Debug.LogErrorWithAdditionalData("[FENNODEXUtil] GetLocalPushData, pushNotificationTableData is null. pushNotificationTableNo= ", pushNotificationTableNo);
                return false;
            }

            int registerId = pushNotificationData.registerID;

            string pushTitle = pushNotificationData.title;
            string pushDescription = pushNotificationData.contents;
            // Contents are formatted only when extra texts are passed, so without them any
            // placeholders stay literal; with them, they fill {0}, {1} and so on in order.
            if (pushDescriptionAddtionalText.Length > 0)
            {
                pushDescription = string.Format(pushDescription, pushDescriptionAddtionalText);
            }
            // The default delay is the row's secondValue in milliseconds, and only a positive
            // override replaces it. Example: secondValue 30 gives 30000; an override of 5000 gives
            // 5000; an override of 0 or less keeps 30000.
            int pushLaunchDelayMilliSecond = pushNotificationData.secondValue * 1000;
            if (settingPushLaunchDelayMilliSecond > 0)
            {
                pushLaunchDelayMilliSecond = settingPushLaunchDelayMilliSecond;
            }
            MonoSingleton<LocalPushManager>.instance.AddPushAlarmData(pushTitle, pushDescription, pushLaunchDelayMilliSecond, registerId);

            return true;
        }

        /// <summary>
        /// Shows a toast with a duration of 0.75 and plays an effect sound, by default
        /// failure_sound under Sound/Se/.
        /// </summary>
        public static void OnToastMessageAndEffectSound(string message, string soundPath = "Sound/Se/", string soundName = "failure_sound")
        {
            MonoSingleton<ToastMessage>.instance.SetMessage(message, 0.75f);
            ResourceLoader.PlayEffectSound(soundPath, soundName);
        }

        /// <summary>
        /// Same as the overload above but with explicit message duration, message delay and sound
        /// delay. The other PlayEffectSound arguments are fixed at false, 0 and 1.0f.
        /// </summary>
        public static void OnToastMessageAndEffectSound(string message, string soundPath, string soundName, float messageDurationTime, float messageDelayTime, float soundDelayTime)
        {
            MonoSingleton<ToastMessage>.instance.SetMessage(message, messageDurationTime, messageDelayTime);
            ResourceLoader.PlayEffectSound(soundPath, soundName, false, soundDelayTime, 0, 1.0f);
        }

        /// <summary>
        /// Lobby music name. The sound table number is saved per user under BGM_SAVE plus the user
        /// number, and defaults to 1 when nothing is saved. If that row is missing, the
        /// controller's LOBBY name is returned.
        /// </summary>
        public static string GetLobbyBGMName()
        {
            // The key includes the user number, so different users on the same device keep
            // separate choices.
            int bgmTableNo = PJPlayerPrefs.GetInt(PJConst.BGM_SAVE + GSingleton<StorageUser>.instance.userNo.ToString(), 1);
            TableSoundData tableSoundData = TableSound.GetData(bgmTableNo);
            if (tableSoundData == null)
            {
                return MonoSingleton<BGMController>.instance.LOBBY;
            }

            return (string)tableSoundData.bGMResourceName;
        }

        /// <summary>
        /// Compares dotted version strings part by part as integers. Returns -1 when checkVersion
        /// is higher, 1 when currentVersion is higher, and 0 when all compared parts match.
        /// Example: current "1.2.3" and check "1.3" give -1 at the second part. Current "1.2" and
        /// check "1.2.5" give 0, because the third part is never compared.
        /// </summary>
        public static int CompareVersion(string currentVersion, string checkVersion)
        {
            string[] checkVersionNumberStringArray = checkVersion.Split('.');
            string[] currentVersionNumberStringArray = currentVersion.Split('.');
            // arrayLength is the smaller part count, so extra trailing parts in either string are
            // ignored.
            int arrayLength = (checkVersionNumberStringArray.Length < currentVersionNumberStringArray.Length) ? checkVersionNumberStringArray.Length : currentVersionNumberStringArray.Length;

            int tempCheckVersionNumber = 0;
            int tempCurrentVersionNumber = 0;
            for (int index = 0; index < arrayLength; index++)
            {
                // Convert.ToInt32 throws FormatException on a part that is not an integer, and
                // nothing here catches it.
                tempCheckVersionNumber = Convert.ToInt32(checkVersionNumberStringArray[index]);
                tempCurrentVersionNumber = Convert.ToInt32(currentVersionNumberStringArray[index]);
                if (tempCheckVersionNumber > tempCurrentVersionNumber)
                {
                    return -1;
                }
                else if (tempCheckVersionNumber < tempCurrentVersionNumber)
                {
                    Debug.Log("[FENNODEXUtil] ResponseClientVersionInfo, currentClientVersionNumber is bigger than server latestClientVersionNumber.");
                    return 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Reports whether any owned card of rarity at most maxRarity still has room below its cap,
        /// as measured by GetRemainingCardCountToMaximum. Rarity is compared by enum value. When a
        /// list is passed, it is cleared first and then filled with every such card; passing null
        /// only returns the flag.
        /// </summary>
        public static bool GetRequestDonationAbleCardList(CardRarity maxRarity, List<CardData> cardDataList = null)
        {
            bool result = false;
            if (cardDataList != null)
            {
                cardDataList.Clear();
            }

            IDictionaryEnumerator myCardDataEnum = GSingleton<StorageUser>.instance.GetAllCardListEnumerator();
            while (myCardDataEnum.MoveNext())
            {
                CardData tempCardData = (CardData)myCardDataEnum.Value;

                // if greater than max rarity, then continue
                if (tempCardData.cardTableData.rarity > maxRarity)
                {
                    continue;
                }

                // if not remaining card count, then continue.
                if (GetRemainingCardCountToMaximum(tempCardData) <= 0)
                {
                    continue;
                }

                // The result becomes true on the first qualifying card, and the loop keeps going
                // through all cards so the list ends up complete.
                if (result == false)
                {
                    result = true;
                }

                if (cardDataList != null)
                {
                    cardDataList.Add(tempCardData);
                }
            }

            return result;
        }

        public static BmoGameType GetBmoGameTypeByContentsOnType(ContentsOnType contentsOnType)
        {
            BmoGameType bmoGameType = BmoGameType.NONE;
            switch (contentsOnType)
            {
                case ContentsOnType.AdventureTimePang:
                    break;
                case ContentsOnType.AdventureTimePuzzle:
                    break;
                case ContentsOnType.AdventureTimeRun:
                    break;
                case ContentsOnType.AdventureTimeShooting:
                    break;
            }

            return bmoGameType;
        }

        /// <summary>
        /// Builds a map of AI function type to enabled flag from two parallel lists. A repeated
        /// type keeps its first flag, and the later one is logged and skipped. Null input gives
        /// null.
        /// </summary>
        public static Dictionary<AIFunctionType, bool> GetAIFunctionActivateFlagDictionary(TableAIFunctionData aiFunctionTableData)
        {
            if (aiFunctionTableData == null)
            {
                return null;
            }

            Dictionary<AIFunctionType, bool> resultAIFunctionActivateFlagDictionary = new Dictionary<AIFunctionType, bool>();
            bool tempAIFunctionActiveValue = false;
            AIFunctionType tempAIFunctionType = AIFunctionType.NONE;
            for (int index = 0; index < aiFunctionTableData.aIFunctionTypeList.Count; index++)
            {
                tempAIFunctionActiveValue = false;
                // A type counts as active only when the activate list has an element at the same
                // index equal to Activate, so a shorter activate list leaves the remaining types
                // false.
                if (index < aiFunctionTableData.aIFunctionActivateTypeList.Count &&
                    aiFunctionTableData.aIFunctionActivateTypeList[index] == AIFunctionActivateType.Activate)
                {
                    tempAIFunctionActiveValue = true;
                }

                tempAIFunctionType = aiFunctionTableData.aIFunctionTypeList[index];
                if (resultAIFunctionActivateFlagDictionary.ContainsKey(tempAIFunctionType))
                {
                    Debug.LogErrorWithAdditionalData("[FENNODEXUtil] GetAIFunctionActivateFlagDictionary, aiFunctionActivateFlag already contain type. Type= ", tempAIFunctionType);
                    continue;
                }
                resultAIFunctionActivateFlagDictionary.Add(tempAIFunctionType, tempAIFunctionActiveValue);
            }

            return resultAIFunctionActivateFlagDictionary;
        }
    }
}
