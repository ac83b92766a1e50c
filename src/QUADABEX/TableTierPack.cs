/*
 * Loads a tab-separated tier pack table from a text resource into a dictionary keyed by row
 * number, read through static getters on the shared instance. TableTierPackData parses fixed
 * integer columns for candy and gold ranges, a total card count and a card kind, then up to five
 * groups of three columns that feed three parallel lists. The ByOrder getters read those lists by
 * position. GetData returns null for an unknown number, while the keyed getters log the key and
 * then throw KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
	public class TableTierPackData
	{
		protected int _no;
		protected int _gainCandyMin;
		protected int _gainCandyMax;
		protected int _gainGoldMin;
		protected int _gainGoldMax;
		protected int _totalCardCount;
		protected int _cardKind;
		/// <summary>
		/// The three lists are filled together from five column triples, (7,8,9) through
		/// (19,20,21). The first column of each triple feeds appearCardCountList, the second the
		/// MIN list and the third the MAX list. Any cell that is exactly "-1" is skipped, so each
		/// list holds zero to five entries.
		/// </summary>
		protected List<int> _appearCardCountList = new List<int>();
		protected List<int> _cardKindMINCountList = new List<int>();
		protected List<int> _cardKindMAXCountList = new List<int>();

		/// <summary>
		/// Needs at least 22 fields; a shorter row throws IndexOutOfRangeException, and a
		/// non-numeric cell makes Convert.ToInt32 throw FormatException. Min and max values are
		/// stored as read; the constructor does not compare them.
		/// </summary>
		public TableTierPackData(string[] splitData)
		{
			_no = System.Convert.ToInt32(splitData[0]);
			_gainCandyMin = System.Convert.ToInt32(splitData[1]);
			_gainCandyMax = System.Convert.ToInt32(splitData[2]);
			_gainGoldMin = System.Convert.ToInt32(splitData[3]);
			_gainGoldMax = System.Convert.ToInt32(splitData[4]);
			_totalCardCount = System.Convert.ToInt32(splitData[5]);
			_cardKind = System.Convert.ToInt32(splitData[6]);
			// Index i of the three lists matches the i-th filled triple, not the i-th triple in
			// the row. Example: with triple (10,11,12) all "-1" and triple (13,14,15) holding 2, 1
			// and 3, those values land at index 1 of each list, not index 2. A triple with only
			// some cells "-1" shifts one list against the others.
			if (splitData[7] != "-1")
			{
				_appearCardCountList.Add(System.Convert.ToInt32(splitData[7]));
			}
			if (splitData[8] != "-1")
			{
				_cardKindMINCountList.Add(System.Convert.ToInt32(splitData[8]));
			}
			if (splitData[9] != "-1")
			{
				_cardKindMAXCountList.Add(System.Convert.ToInt32(splitData[9]));
			}
			if (splitData[10] != "-1")
			{
				_appearCardCountList.Add(System.Convert.ToInt32(splitData[10]));
			}
			if (splitData[11] != "-1")
			{
				_cardKindMINCountList.Add(System.Convert.ToInt32(splitData[11]));
			}
			if (splitData[12] != "-1")
			{
				_cardKindMAXCountList.Add(System.Convert.ToInt32(splitData[12]));
			}
			if (splitData[13] != "-1")
			{
				_appearCardCountList.Add(System.Convert.ToInt32(splitData[13]));
			}
			if (splitData[14] != "-1")
			{
				_cardKindMINCountList.Add(System.Convert.ToInt32(splitData[14]));
			}
			if (splitData[15] != "-1")
			{
				_cardKindMAXCountList.Add(System.Convert.ToInt32(splitData[15]));
			}
			if (splitData[16] != "-1")
			{
				_appearCardCountList.Add(System.Convert.ToInt32(splitData[16]));
			}
			if (splitData[17] != "-1")
			{
				_cardKindMINCountList.Add(System.Convert.ToInt32(splitData[17]));
			}
			if (splitData[18] != "-1")
			{
				_cardKindMAXCountList.Add(System.Convert.ToInt32(splitData[18]));
			}
			if (splitData[19] != "-1")
			{
				_appearCardCountList.Add(System.Convert.ToInt32(splitData[19]));
			}
			if (splitData[20] != "-1")
			{
				_cardKindMINCountList.Add(System.Convert.ToInt32(splitData[20]));
			}
			if (splitData[21] != "-1")
			{
				_cardKindMAXCountList.Add(System.Convert.ToInt32(splitData[21]));
			}
		}

		public int no
		{
			get { return _no; }
		}
		public int gainCandyMin
		{
			get { return _gainCandyMin; }
		}
		public int gainCandyMax
		{
			get { return _gainCandyMax; }
		}
		public int gainGoldMin
		{
			get { return _gainGoldMin; }
		}
		public int gainGoldMax
		{
			get { return _gainGoldMax; }
		}
		public int totalCardCount
		{
			get { return _totalCardCount; }
		}
		public int cardKind
		{
			get { return _cardKind; }
		}
		public List<int> appearCardCountList
		{
			get { return _appearCardCountList; }
		}
		public List<int> cardKindMINCountList
		{
			get { return _cardKindMINCountList; }
		}
		public List<int> cardKindMAXCountList
		{
			get { return _cardKindMAXCountList; }
		}
	}

	class TableTierPack : TableSingleton<TableTierPack>
	{
		LocalizingNations _localize;
		Dictionary<int, TableTierPackData> _sheet = new Dictionary<int, TableTierPackData>();

		public LocalizingNations localize
		{
			get { return _localize; }
		}

		public TableTierPack()
		{
			string tableName = "tabledata/402_TierPack";
			TextAsset file = ResourceLoader.LoadResource<TextAsset>(tableName, true);
			string[] bigArr = file.text.Split('\n');
			// The loop starts at 1, so the first line is never parsed; each later line is cut at
			// its first carriage return so a Windows line ending does not stick to the last field.
			for (int i = 1; i < bigArr.Length; ++i)
			{
				string[] subArr = bigArr[i].Split('\r');
				string[] splitData = subArr[0].Split('\t');
				// A line with at most one field, such as the empty line after a final newline, is
				// skipped.
				if (splitData.Length <= 1)
					continue;

				TableTierPackData data = new TableTierPackData(splitData);
				// Row numbers must be unique, or Dictionary.Add throws ArgumentException.
				_sheet.Add(data.no, data);
			}
		}

		static public int GetTableCount()
		{
			return instance._sheet.Count;
		}

		static public TableTierPackData GetData(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				return null;

			return instance._sheet[tableNo];
		}

		/// <summary>
		/// Hands out the dictionary field itself, so its row objects and their lists are the same
		/// ones the getters read, and a caller's changes reach them.
		/// </summary>
		static public Dictionary<int, TableTierPackData> GetSheet()
		{
			return instance._sheet;
		}

		static public int GetNo(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				// Only logs; the indexer below still throws KeyNotFoundException for the missing
				// key.
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].no;
		}
		static public int GetGainCandyMin(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].gainCandyMin;
		}
		static public int GetGainCandyMax(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].gainCandyMax;
		}
		static public int GetGainGoldMin(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].gainGoldMin;
		}
		static public int GetGainGoldMax(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].gainGoldMax;
		}
		static public int GetTotalCardCount(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].totalCardCount;
		}
		static public int GetCardKind(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].cardKind;
		}
		static public List<int> GetAppearCardCountList(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].appearCardCountList;
		}
		/// <summary>
		/// order is a position in the compacted list, which skips "-1" cells; an order outside 0 to
		/// Count - 1 throws ArgumentOutOfRangeException.
		/// </summary>
		static public int GetAppearCardCountByOrder(int tableNo, int order)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].appearCardCountList[order];
		}
		static public List<int> GetCardKindMINCountList(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].cardKindMINCountList;
		}
		/// <summary>
		/// The same order refers to the same triple as in GetAppearCardCountByOrder only while no
		/// earlier triple was partly "-1".
		/// </summary>
		static public int GetCardKindMINCountByOrder(int tableNo, int order)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].cardKindMINCountList[order];
		}
		static public List<int> GetCardKindMAXCountList(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].cardKindMAXCountList;
		}
		/// <summary>
		/// Reads the MAX list at the same position; it lines up with the MIN entry only under the
		/// same condition as above.
		/// </summary>
		static public int GetCardKindMAXCountByOrder(int tableNo, int order)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].cardKindMAXCountList[order];
		}
	}
}
