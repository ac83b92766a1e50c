/*
 * Loads the shop card sheet into _sheet keyed by row number and answers static lookups of a row's
 * CardRarity and its int link value. It follows the same load path as the other tables: skip the
 * header, cut CRLF remainders, skip one-field lines, and add each parsed row. GetData returns null
 * for unknown keys, while the field getters log and then throw.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using QUADABEX;

namespace QUADABEX
{
    internal class TableShopCardData : TableSingleton<TableShopCardData>
    {
        //====  constructor  ====
		public TableShopCardData()
        {
            string loadRoute = "tabledata/804_ShopCardData";
            TextAsset csvText = ResourceLoader.LoadResource<TextAsset>(loadRoute, true);
            // The loop starts at 1 so the header line is never parsed.
            string[] table = csvText.text.Split('\n');

            for (int i = 1; i < table.Length; ++i)
            {
                // Text after '\r' is dropped so Windows line endings do not reach the integer
                // parse of the last column.
                string[] row1 = table[i].Split('\r');
                string[] row = row1[0].Split('\t');
                // Blank lines are skipped; every other row needs at least three fields.
                if (row.Length <= 1)
                    continue;
                TableShopCardDataData temp = new TableShopCardDataData(row);
                // Duplicate row numbers throw from Dictionary.Add and stop loading.
                _sheet.Add(temp.no, temp);
            }
        }

        //====  Variables  ====
        private LocalizingNations _localize;
        private Dictionary<int, TableShopCardDataData> _sheet = new Dictionary<int, TableShopCardDataData>();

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
        public static TableShopCardDataData GetData(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                // Unknown keys give null here; callers must check.
                return null;
            }
            return instance._sheet[tableNo];
        }
        //========================================
        // GetData (whole sheet)
        //========================================
        public static Dictionary<int, TableShopCardDataData> GetSheet()
        {
            // The instance's own dictionary is returned directly, so edits affect all callers.
            return instance._sheet;
        }

		//========================================
		// GetNo (int)
		//========================================
		public static int GetNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				// Logging does not stop the lookup; the indexer below throws KeyNotFoundException.
				// The next getter behaves the same way.
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].no;
		}


		//========================================
		// GetShopCardRarityData (CardRarity)
		//========================================
		public static CardRarity GetShopCardRarityData(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].shopCardRarityData;
		}


		//========================================
		// GetAdvertisementRarityLimitLink (int)
		//========================================
		public static int GetAdvertisementRarityLimitLink(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// Returns the int from column 2 as stored; it is not resolved against any other table
			// here.
			return instance._sheet[tableNo].advertisementRarityLimitLink;
		}


	}
}
