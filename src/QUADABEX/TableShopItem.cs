/*
 * Loads the shop item sheet keyed by row number and overlays each item's name with text from a
 * per-language sheet. The constructor parses the base table, then calls ReloadStringSheet with the
 * language from StringTableLoader. That method reads the matching localized file and pushes each
 * row's strings into TableShopItemData through ChangeLocalizeData. GetName compares the cached
 * language with StringTableLoader's current one and reloads before returning, so names follow
 * language changes; the other getters return base-table values only. GetTierLinkByTier combines
 * the tier and link lists to map a LadderTier to its link value.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using QUADABEX;

namespace QUADABEX
{
    internal class TableShopItem : TableSingleton<TableShopItem>
    {
        //====  constructor  ====
		public TableShopItem()
        {
            string loadRoute = "tabledata/801_ShopItem";
            TextAsset csvText = ResourceLoader.LoadResource<TextAsset>(loadRoute, true);
            // The loop below starts at 1, so the header line is skipped.
            string[] table = csvText.text.Split('\n');

            for (int i = 1; i < table.Length; ++i)
            {
                // Removes CRLF remainders before the tab split so the last column parses cleanly.
                string[] row1 = table[i].Split('\r');
                string[] row = row1[0].Split('\t');
                // Blank lines are skipped; other rows need at least 48 fields for
                // TableShopItemData.
                if (row.Length <= 1)
                    continue;
                TableShopItemData temp = new TableShopItemData(row);
                // Duplicate row numbers throw from Dictionary.Add.
                _sheet.Add(temp.no, temp);
            }
            // This must run after the base rows are added, because the reload writes into existing
            // _sheet entries by key.
            ReloadStringSheet(StringTableLoader.instance.localizing);
        }

        //====  Variables  ====
        private LocalizingNations _localize;
        private Dictionary<int, TableShopItemData> _sheet = new Dictionary<int, TableShopItemData>();
        /// <summary>
        /// Holds the localized string columns per key, rebuilt on each language change; column 0 of
        /// the localized file is the key and is not stored in the list.
        /// </summary>
        private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();

        /// <summary>
        /// Language whose strings are currently applied; ReloadStringSheet and GetName compare
        /// against it to decide whether to reload.
        /// </summary>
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
        public static TableShopItemData GetData(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                // Null for unknown keys rather than an exception.
                return null;
            }
            return instance._sheet[tableNo];
        }
        //========================================
        // GetData (whole sheet)
        //========================================
        public static Dictionary<int, TableShopItemData> GetSheet()
        {
            // Returns the instance's own dictionary, not a copy.
            return instance._sheet;
        }

		//========================================
		// GetNo (int)
		//========================================
		public static int GetNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				// This only logs; the indexer still throws KeyNotFoundException for a missing key.
				// The getters below follow the same pattern.
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].no;
		}


		//========================================
		// GetWealthType (WealthType)
		//========================================
		public static WealthType GetWealthType(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].wealthType;
		}


		//========================================
		// GetWealthValue (int)
		//========================================
		public static int GetWealthValue(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].wealthValue;
		}


		//========================================
		// GetLimitType (ShopLimitType)
		//========================================
		public static ShopLimitType GetLimitType(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].limitType;
		}


		//========================================
		// GetLimitValue (int)
		//========================================
		public static int GetLimitValue(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].limitValue;
		}


		//========================================
		// GetGainCoolTime (int)
		//========================================
		public static int GetGainCoolTime(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].gainCoolTime;
		}


		//========================================
		// GetAbleToGainCount (int)
		//========================================
		public static int GetAbleToGainCount(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].ableToGainCount;
		}


		//========================================
		// GetName (string)
		//========================================
		public static string GetName(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
            // The language check runs before the name is read, so a changed language is applied
            // first. The reload rewrites names on every row present in the localized file, not
            // just this one.
            if (instance.localize != StringTableLoader.instance.localizing)
            {
                instance.ReloadStringSheet(StringTableLoader.instance.localizing);
            }

			// Rows absent from the localized file keep the name from column 7 of the base table.
			return instance._sheet[tableNo].name;
		}


		//========================================
		// GetImageRoute (string)
		//========================================
		public static string GetImageRoute(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].imageRoute;
		}


		//========================================
		// GetImageName (string)
		//========================================
		public static string GetImageName(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].imageName;
		}


		//========================================
		// GetSoundName (string)
		//========================================
		public static string GetSoundName(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].soundName;
		}


		//========================================
		// GetItemFixedTier (LadderTier)
		//========================================
		public static LadderTier GetItemFixedTier(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].itemFixedTier;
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

			// order is zero-based and must be below tierList.Count.
			return instance._sheet[tableNo].tierList[order];
		}


		//========================================
		// GetTierLinkList (List<int>)
		//========================================
		public static List<int> GetTierLinkList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].tierLinkList;
		}
		public static int GetTierLinkByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// Positions match GetTierByOrder only when each tier/link pair in the row was fully
			// present or fully -1.
			return instance._sheet[tableNo].tierLinkList[order];
		}


        /// <summary>
        /// Replaces item names with text for the given language, read from
        /// tabledatalocalize/801_ShopItem_ followed by the enum member's name.
        /// </summary>
        public void ReloadStringSheet(LocalizingNations nation)
        {
            // The same language means there is nothing to do. _localize starts at the enum's
            // default value, so a first call with that value returns here and keeps the base-table
            // names.
            if (_localize == nation)
                return;

            _localize = nation;
            // Emptied first so keys from the previous language do not collide with the Add calls
            // below.
            _stringSheet.Clear();

            string loadRoute = "tabledatalocalize/801_ShopItem_" + nation.ToString();
            TextAsset csvText = ResourceLoader.LoadResource<TextAsset>(loadRoute, true);
            string[] table = csvText.text.Split('\n');

            for (int i = 1; i < table.Length; ++i)
            {
                string[] row1 = table[i].Split('\r');
                string[] row = row1[0].Split('\t');
                if (row.Length <= 1)
                    continue;

                // A key that fails to parse is logged with its line index and that row is skipped;
                // the other rows still load.
                int key = 0;
                try
                {
                    key = System.Convert.ToInt32(row[0]);
                }
                catch(Exception ex)
                {
                    Debug.LogError("[TableShopItemData] ReloadStringSheet Exception, Message = " + ex.Message + " Line = " + i);
                    continue;
                }

                List<string> localStringData = new List<string>();
                // Columns from 1 onward are kept in order, and the two-character sequence
                // backslash-n becomes a real newline so sheet cells can hold line breaks.
                for(int j = 1; j < row.Length; ++j)
                {
                    localStringData.Add(row[j].Replace("\\n", "\n"));
                }
                // A repeated key is logged, but the Add below then throws ArgumentException,
                // ending the reload.
                if (_stringSheet.ContainsKey(key))
                {
                    Debug.LogError("[TableShopItemData] ReloadStringSheet, 801_ShopItem_" + nation.ToString() + " has same key. Key= " + key);
                }

                _stringSheet.Add(key, localStringData);
                // The key must exist in the base sheet; a localized row for an unknown key throws
                // KeyNotFoundException here.
                _sheet[key].ChangeLocalizeData(localStringData);
            }
        }
		

		/// <summary>
		/// Scans every pair and keeps the last position whose tier equals the argument, so
		/// duplicate tiers resolve to the later link. Example: tiers [1, 2, 2] with links [10, 20,
		/// 25] and tier 2 give 25; tier 3 gives -2.
		/// </summary>
		public static int GetTierLinkByTier(int shopTableNo, LadderTier tier)
        {
            List<int> tierLinkList = GetTierLinkList(shopTableNo);
            List<LadderTier> tierList = GetTierList(shopTableNo);
            // -2 marks "not found"; the check below also catches a stored negative link.
            int tierLink = -2;
            // The loop is bounded by tierLinkList.Count, so tierList must be at least as long or
            // indexing it throws.
            for (int i = 0; i < tierLinkList.Count; ++i)
            {
                if (tierList[i] != tier)
                    continue;

                tierLink = tierLinkList[i];
            }
            // The error is logged, but the negative value is still returned, so callers must check
            // for it.
            if (tierLink < 0)
            {
                Debug.LogErrorOnLocal("Invalid tier : " + tier);
            }
            return tierLink;
        }
    }
}
