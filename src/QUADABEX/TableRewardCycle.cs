/*
 * Loads the tab-separated reward cycle sheet into memory once, keyed by its first column, and
 * serves it through static getters on the shared instance. The constructor reads the text asset,
 * skips the header row, turns each remaining line into a TableRewardCycleData and stores it in
 * _sheet. Every getter then reads from that dictionary. GetData returns null for an unknown key,
 * while the other getters log an error and still index, so they throw for unknown keys.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using QUADABEX;

namespace QUADABEX
{
    internal class TableRewardCycle : TableSingleton<TableRewardCycle>
    {
        //====  constructor  ====
		public TableRewardCycle()
        {
            string loadRoute = "tabledata/403_RewardCycle";
            TextAsset csvText = ResourceLoader.LoadResource<TextAsset>(loadRoute, true);
            // Rows are split on '\n', and the header at index 0 is never parsed because the loop
            // starts at 1.
            string[] table = csvText.text.Split('\n');

            for (int i = 1; i < table.Length; ++i)
            {
                // Keeping only the text before '\r' drops the carriage return of CRLF line
                // endings, so the last column still parses as a number.
                string[] row1 = table[i].Split('\r');
                string[] row = row1[0].Split('\t');
                // A blank or trailing line yields one field and is skipped; any other short row
                // reaches the data constructor, which indexes a fixed number of columns.
                if (row.Length <= 1)
                    continue;
                TableRewardCycleData temp = new TableRewardCycleData(row);
                // Dictionary.Add throws on a repeated no, so two rows with the same first column
                // stop the table from loading.
                _sheet.Add(temp.no, temp);
            }
        }

        //====  Variables  ====
        private LocalizingNations _localize;
        private Dictionary<int, TableRewardCycleData> _sheet = new Dictionary<int, TableRewardCycleData>();

        public LocalizingNations localize{ get {return _localize;} }

        //====  Getter  ====
        //========================================
        // GetTableCount ()
        //========================================
        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }

        //========================================
        // GetData (only one column)
        //========================================
        public static TableRewardCycleData GetData(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                // Unknown keys give null here instead of an exception, so callers must check the
                // result.
                return null;
            }
            return instance._sheet[tableNo];
        }
        //========================================
        // GetData (whole sheet)
        //========================================
        public static Dictionary<int, TableRewardCycleData> GetSheet()
        {
            // Returns the live dictionary, not a copy, so changes made by a caller affect every
            // later lookup.
            return instance._sheet;
        }

		//========================================
		// GetNo (int)
		//========================================
		public static int GetNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				// This only logs; execution continues to the indexer, which throws
				// KeyNotFoundException for the same missing key. Every getter below follows this
				// pattern.
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].no;
		}


		//========================================
		// GetTierList (List<LadderTier>)
		//========================================
		public static List<LadderTier> GetTierList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].tierList;
		}
		public static LadderTier GetTierByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// order is a zero-based position in tierList; values at or past the list's length
			// throw ArgumentOutOfRangeException.
			return instance._sheet[tableNo].tierList[order];
		}


		//========================================
		// GetRewardCycleNoList (List<int>)
		//========================================
		public static List<int> GetRewardCycleNoList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].rewardCycleNoList;
		}
		public static int GetRewardCycleNoByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// Positions in rewardCycleNoList and tierList only line up when both cells of each
			// pair were present or both were -1.
			return instance._sheet[tableNo].rewardCycleNoList[order];
		}


	}
}
