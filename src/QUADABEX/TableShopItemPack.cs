/*
 * Loads the shop item pack table from a tab-separated text resource into TableShopItemPackData
 * rows keyed by their first column, then overlays localized text from a per-nation resource. The
 * TableShopItemPack singleton fills the sheet in its constructor and then calls ReloadStringSheet
 * for the StringTableLoader's current nation. That call pushes each localized row into the
 * matching data object through ChangeLocalizeData. The static getters read the shared sheet, and
 * the four text getters first compare the cached nation with the loader's current one and reload
 * when they differ, so a language switch takes effect on the next text read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace QUADABEX
{
	/// <summary>
	/// Holds one parsed row; the constructor sets every field, and afterwards only the four text
	/// fields change, through ChangeLocalizeData.
	/// </summary>
	public class TableShopItemPackData
	{
		protected int _no;
		protected string _packageName;
		protected int _limitLV;
		protected RepeatType _repeatType;
		protected int _repeatCount;
		protected string _iAPProductID;
		protected WealthType _wealthType;
		protected int _wealthValue;
		protected int _cardIncrease;
		protected ShopLimitTimeType _shopLimitTimeType;
		protected int _validTime;
		protected int _limitValue;
		protected ShopDisplayType _shopDisplayType;
		protected IPType _iPType;
		protected string _shopUIRoute;
		protected string _imagePackName;
		protected string _imageName;
		/// <summary>
		/// Both lists are filled from four column pairs, so each holds zero to four entries; the
		/// initial capacity of 4 matches that maximum.
		/// </summary>
		protected List<int> _shopItemLinkList = new List<int>(4);
		protected List<int> _shopItemCountList = new List<int>(4);
		protected string _discountRate;
		protected string _shopItemExplanation;

		/// <summary>
		/// Expects at least 27 columns in a fixed order. A shorter array throws
		/// IndexOutOfRangeException, and a non-numeric value in a numeric column throws
		/// FormatException from Convert.ToInt32; nothing catches either here or in the table
		/// constructor.
		/// </summary>
		public TableShopItemPackData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_packageName = splitData[1];
			_limitLV = Convert.ToInt32(splitData[2]);
			// Enum casts do no range check, so any integer in the column is stored even if the
			// enum defines no such value.
			_repeatType = (RepeatType)Convert.ToInt32(splitData[3]);
			_repeatCount = Convert.ToInt32(splitData[4]);
			_iAPProductID = splitData[5];
			_wealthType = (WealthType)Convert.ToInt32(splitData[6]);
			_wealthValue = Convert.ToInt32(splitData[7]);
			_cardIncrease = Convert.ToInt32(splitData[8]);
			_shopLimitTimeType = (ShopLimitTimeType)Convert.ToInt32(splitData[9]);
			_validTime = Convert.ToInt32(splitData[10]);
			_limitValue = Convert.ToInt32(splitData[11]);
			_shopDisplayType = (ShopDisplayType)Convert.ToInt32(splitData[12]);
			_iPType = (IPType)Convert.ToInt32(splitData[13]);
			_shopUIRoute = splitData[14];
			_imagePackName = splitData[15];
			_imageName = splitData[16];
			// Columns 17 to 24 alternate link, count, link, count, and an exact "-1" marks an
			// empty slot that is skipped. Each list is appended on its own, so the n-th link
			// matches the n-th count only when the table blanks both halves of a pair together.
			// For example, columns 17 to 24 of 7,2,-1,-1,9,1,-1,-1 give links [7,9] and counts
			// [2,1].
			if (splitData[17] != "-1")
			{
				_shopItemLinkList.Add(Convert.ToInt32(splitData[17]));
			}
			if (splitData[18] != "-1")
			{
				_shopItemCountList.Add(Convert.ToInt32(splitData[18]));
			}
			if (splitData[19] != "-1")
			{
				_shopItemLinkList.Add(Convert.ToInt32(splitData[19]));
			}
			if (splitData[20] != "-1")
			{
				_shopItemCountList.Add(Convert.ToInt32(splitData[20]));
			}
			if (splitData[21] != "-1")
			{
				_shopItemLinkList.Add(Convert.ToInt32(splitData[21]));
			}
			if (splitData[22] != "-1")
			{
				_shopItemCountList.Add(Convert.ToInt32(splitData[22]));
			}
			if (splitData[23] != "-1")
			{
				_shopItemLinkList.Add(Convert.ToInt32(splitData[23]));
			}
			if (splitData[24] != "-1")
			{
				_shopItemCountList.Add(Convert.ToInt32(splitData[24]));
			}
			_discountRate = splitData[25];
			_shopItemExplanation = splitData[26];
		}

		public int no
		{
			get { return _no; }
		}

		public string packageName
		{
			get { return _packageName; }
		}

		public int limitLV
		{
			get { return _limitLV; }
		}

		public RepeatType repeatType
		{
			get { return _repeatType; }
		}

		public int repeatCount
		{
			get { return _repeatCount; }
		}

		public string iAPProductID
		{
			get { return _iAPProductID; }
		}

		public WealthType wealthType
		{
			get { return _wealthType; }
		}

		public int wealthValue
		{
			get { return _wealthValue; }
		}

		public int cardIncrease
		{
			get { return _cardIncrease; }
		}

		public ShopLimitTimeType shopLimitTimeType
		{
			get { return _shopLimitTimeType; }
		}

		public int validTime
		{
			get { return _validTime; }
		}

		public int limitValue
		{
			get { return _limitValue; }
		}

		public ShopDisplayType shopDisplayType
		{
			get { return _shopDisplayType; }
		}

		public IPType iPType
		{
			get { return _iPType; }
		}

		public string shopUIRoute
		{
			get { return _shopUIRoute; }
		}

		public string imagePackName
		{
			get { return _imagePackName; }
		}

		public string imageName
		{
			get { return _imageName; }
		}

		public List<int> shopItemLinkList
		{
			get { return _shopItemLinkList; }
		}

		public List<int> shopItemCountList
		{
			get { return _shopItemCountList; }
		}

		public string discountRate
		{
			get { return _discountRate; }
		}

		public string shopItemExplanation
		{
			get { return _shopItemExplanation; }
		}

		/// <summary>
		/// Overwrites the four text fields by position: element 0 is the package name, 1 the image
		/// name, 2 the discount rate and 3 the explanation. A localized row with fewer than four
		/// text columns throws ArgumentOutOfRangeException partway, after the earlier fields have
		/// already been replaced.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			_packageName = localizeString[0];
			_imageName = localizeString[1];
			_discountRate = localizeString[2];
			_shopItemExplanation = localizeString[3];
		}
	}

	/// <summary>
	/// Singleton table that is built on first access through TableSingleton; _sheet maps each row's
	/// no to its data object.
	/// </summary>
	class TableShopItemPack : TableSingleton<TableShopItemPack>
	{
		/// <summary>
		/// Nation whose strings were last applied; it is compared with StringTableLoader.localizing
		/// to decide whether a reload is needed.
		/// </summary>
		private LocalizingNations _localize;
		/// <summary>
		/// Localized string lists for the currently loaded nation, keyed like _sheet; they are
		/// cleared and refilled on each reload.
		/// </summary>
		private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
		private Dictionary<int, TableShopItemPackData> _sheet = new Dictionary<int, TableShopItemPackData>();

		public TableShopItemPack()
		{
			string resourcePath = "tabledata/802_ShopItemPack";

			TextAsset csv = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);

			// The loop starts at 1, which skips row 0 as a header. Splitting each line on '\r' and
			// keeping the first part drops a trailing carriage return.
			string[] rowData = csv.text.Split('\n');

			for(int rowNumber = 1 ; rowNumber < rowData.Length ; ++rowNumber)
			{
				string[] row = rowData[rowNumber].Split('\r');
				string[] columnData = row[0].Split('\t');

				// Lines with one column or fewer, such as the empty string after a final newline,
				// are skipped.
				if(columnData.Length <= 1)
				{
					continue;
				}

				TableShopItemPackData element = new TableShopItemPackData(columnData);
				// Dictionary.Add throws ArgumentException on a repeated no, so duplicate row
				// numbers stop the load.
				_sheet.Add(element.no, element);
			}

			// This call must come after _sheet is filled, because each localized row is applied by
			// looking up its key in _sheet.
			ReloadStringSheet( TableSingleton<StringTableLoader>.instance.localizing );
		}

		public LocalizingNations localize{ get { return _localize; } }

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		/// <summary>
		/// Unlike the per-field getters, this returns null for an absent key and logs nothing.
		/// </summary>
		public static TableShopItemPackData GetData(int tableNo)
		{
			if( instance._sheet.ContainsKey(tableNo) == false )
			{
				return null;
			}
			else
			{
				return instance._sheet[tableNo];
			}
		}

		/// <summary>
		/// Returns the live dictionary rather than a copy, so any change a caller makes alters the
		/// shared table.
		/// </summary>
		public static Dictionary<int, TableShopItemPackData> GetSheet()
		{
			return instance._sheet;
		}

		/// <summary>
		/// A missing key is logged, and the indexer then throws KeyNotFoundException; every
		/// per-field getter below follows the same pattern.
		/// </summary>
		public static int GetNo(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].no;
		}

		public static string GetPackageName(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			// Reloads localized text when the game's nation has changed since the last reload, so
			// the name comes back in the current language. Only the four localized text getters
			// make this check.
			if( instance.localize != TableSingleton<StringTableLoader>.instance.localizing )
			{
				instance.ReloadStringSheet( TableSingleton<StringTableLoader>.instance.localizing );
			}

			return instance._sheet[tableNo].packageName;
		}

		public static int GetLimitLV(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].limitLV;
		}

		public static RepeatType GetRepeatType(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].repeatType;
		}

		public static int GetRepeatCount(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].repeatCount;
		}

		public static string GetIAPProductID(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].iAPProductID;
		}

		public static WealthType GetWealthType(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].wealthType;
		}

		public static int GetWealthValue(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].wealthValue;
		}

		public static int GetCardIncrease(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].cardIncrease;
		}

		public static ShopLimitTimeType GetShopLimitTimeType(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].shopLimitTimeType;
		}

		public static int GetValidTime(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].validTime;
		}

		public static int GetLimitValue(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].limitValue;
		}

		public static ShopDisplayType GetShopDisplayType(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].shopDisplayType;
		}

		public static IPType GetIPType(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].iPType;
		}

		public static string GetShopUIRoute(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].shopUIRoute;
		}

		public static string GetImagePackName(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].imagePackName;
		}

		public static string GetImageName(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			if( instance.localize != TableSingleton<StringTableLoader>.instance.localizing )
			{
				instance.ReloadStringSheet( TableSingleton<StringTableLoader>.instance.localizing );
			}

			return instance._sheet[tableNo].imageName;
		}

		public static List<int> GetShopItemLinkList(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].shopItemLinkList;
		}

		public static int GetShopItemLinkByOrder(int tableNo, int order)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// order indexes the compacted list, so it counts only slots that were not "-1"; an
			// order at or beyond the list's count throws ArgumentOutOfRangeException.
			return instance._sheet[tableNo].shopItemLinkList[order];
		}

		public static List<int> GetShopItemCountList(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].shopItemCountList;
		}

		public static int GetShopItemCountByOrder(int tableNo, int order)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].shopItemCountList[order];
		}

		public static string GetDiscountRate(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			if( instance.localize != TableSingleton<StringTableLoader>.instance.localizing )
			{
				instance.ReloadStringSheet( TableSingleton<StringTableLoader>.instance.localizing );
			}

			return instance._sheet[tableNo].discountRate;
		}

		public static string GetShopItemExplanation(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			if( instance.localize != TableSingleton<StringTableLoader>.instance.localizing )
			{
				instance.ReloadStringSheet( TableSingleton<StringTableLoader>.instance.localizing );
			}

			return instance._sheet[tableNo].shopItemExplanation;
		}

		/// <summary>
		/// Returns at once when this nation is already loaded, so repeated getter calls cost only
		/// the comparison. Otherwise it records the nation, clears the cache, reads
		/// tabledatalocalize/802_ShopItemPack_ plus the enum name, and applies each row to the
		/// matching data object.
		/// </summary>
		public void ReloadStringSheet(LocalizingNations nation)
		{
			if( _localize == nation )
			{
				return;
			}

			_localize = nation;
			_stringSheet.Clear();

			string resourcePath = "tabledatalocalize/802_ShopItemPack_" + nation.ToString();

			TextAsset csv = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);

			string[] rowData = csv.text.Split('\n');

			for(int rowNumber = 1 ; rowNumber < rowData.Length ; ++rowNumber)
			{
				string[] row = rowData[rowNumber].Split('\r');
				string[] columnData = row[0].Split('\t');

				if(columnData.Length <= 1)
				{
					continue;
				}

				// A non-numeric key column is logged with its row number and the row is skipped,
				// whereas a bad number in the main table throws.
				int key = 0;

				try
				{
					key = Convert.ToInt32(columnData[0]);
				}
				catch(Exception exception)
				{
					Debug.LogError("[TableShopItemPackData] ReloadStringSheet Exception, Message = " + exception.Message + " Line = " + rowNumber);
					continue;
				}

				List<string> localString = new List<string>();

				// The columns after the key become the text list, and each literal backslash-n
				// sequence in the file becomes a real newline.
				for(int i = 1 ; i < columnData.Length ; ++i)
				{
					localString.Add(columnData[i].Replace("\\n", "\n"));
				}

				// A duplicate key is logged, and Add then still throws ArgumentException, which
				// ends the reload.
				if(_stringSheet.ContainsKey(key) )
				{
					Debug.LogError("[TableShopItemPackData] ReloadStringSheet, 802_ShopItemPack_" + nation.ToString() + " has same key. Key= " + key);
				}

				_stringSheet.Add(key, localString);
				// Every localized key must exist in the main table; a key with no matching row
				// throws KeyNotFoundException.
				_sheet[key].ChangeLocalizeData(localString);
			}
		}
	}
}
