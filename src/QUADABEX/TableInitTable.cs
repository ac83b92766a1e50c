/*
 * Loads the game-wide settings sheet once, in the constructor, into a dictionary keyed by each
 * row's column 0, and serves it through static reads of the shared instance. GetData returns null
 * for an unknown number. The other numbered getters log an error for an unknown number and then
 * index the dictionary anyway, so the lookup throws KeyNotFoundException after the log.
 * GetSnsConnectedAge takes no number and reads the FORMAT_BASE row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Game-wide settings (TableInitTableData); callers read row 1
    /// (FormatTableKindType.FORMAT_BASE).
    /// </summary>
    internal class TableInitTable : TableSingleton<TableInitTable>
    {
        /// <summary>
        /// Only the constructor fills this dictionary; every getter reads it without changing it.
        /// </summary>
        private Dictionary<int, TableInitTableData> _sheet = new Dictionary<int, TableInitTableData>();

        public TableInitTable()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/902_InitTable", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                // A row with no tab, such as "7", splits into one cell and is skipped like a blank
                // line, so a row needs at least two columns to be read.
                if (splitData.Length <= 1)
                    continue;

                TableInitTableData data = new TableInitTableData(splitData);
                // The key is the number TableInitTableData parsed from column 0, which callers
                // pass in as tableNo.
                _sheet.Add(data.no, data);
            }
        }

        /// <summary>
        /// This is the only reader here that checks before indexing: an unknown tableNo yields
        /// null, so callers must test for it.
        /// </summary>
        public static TableInitTableData GetData(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                return null;
            return instance._sheet[tableNo];
        }

        public static int GetAdvertisementTutorialWinCount(int tableNo)
        {
            // Debug.LogError does not stop execution, so the indexer on the next line still throws
            // KeyNotFoundException for a missing key. The getters below follow the same pattern.
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].advertisementTutorialWinCount;
        }

        /// <summary>
        /// The float getters return the value as the data class parsed it; this class does no
        /// rounding or range check.
        /// </summary>
        public static float GetBoosterRightOffOpenCandy(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].boosterRightOffOpenCandy;
        }

        public static float GetBoosterRightOffOpenTime(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].boosterRightOffOpenTime;
        }

        public static LadderTier GetEndLeague(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].endLeague;
        }

        public static LadderTier GetLadderTierLimit(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].ladderTierLimit;
        }

        public static int GetLeagueJoinLimit(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].leagueJoinLimit;
        }

        public static int GetLoadingImageRotationTime(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].loadingImageRotationTime;
        }

        public static int GetMaxLadderPoint(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].maxLadderPoint;
        }

        /// <summary>
        /// This getter skips the key check, so a sheet without the FORMAT_BASE row throws
        /// KeyNotFoundException here with nothing logged.
        /// </summary>
        public static int GetSnsConnectedAge()
        {
            return instance._sheet[FormatTableKindType.FORMAT_BASE].snsConnectedAge;
        }

        public static float GetSpeechBubbleImgReExposure(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].speechBubbleImgReExposure;
        }

        public static LadderTier GetStartLeague(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].startLeague;
        }

        public static int GetUserMaxLvLimit(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].userMaxLvLimit;
        }
    }
}
