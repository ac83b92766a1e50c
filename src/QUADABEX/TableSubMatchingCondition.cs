/*
 * Loads a tab-separated table of sub matching conditions from a text resource into a dictionary
 * keyed by row number, read through static lookups on the shared instance. Each row holds its
 * number, a nextLink integer and up to three pairs of a MatchingConditionType and a float, which
 * TableSubMatchingConditionData splits into two parallel lists. GetData returns null for an
 * unknown number, while the keyed getters log it and then throw.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
	public class TableSubMatchingConditionData
	{
		protected int _no;
		protected int _nextLink;
		/// <summary>
		/// Both lists are filled from the column pairs (2,3), (4,5) and (6,7), each cell skipped
		/// when it is exactly "-1". Items at the same index belong together only while each pair is
		/// fully set or fully "-1". For instance, types "-1" and 3 in columns 2 and 4 with values
		/// 0.5 and 2 in columns 3 and 5 give types [3] and values [0.5, 2], so index 0 pairs 3 with
		/// 0.5.
		/// </summary>
		protected List<MatchingConditionType> _subMatchingConditionTypeList = new List<MatchingConditionType>();
		protected List<float> _subMatchingConditionList = new List<float>();

		/// <summary>
		/// Needs at least eight fields; a shorter row throws IndexOutOfRangeException, and an
		/// unparsable number makes Convert throw FormatException.
		/// </summary>
		public TableSubMatchingConditionData(string[] splitData)
		{
			_no = System.Convert.ToInt32(splitData[0]);
			_nextLink = System.Convert.ToInt32(splitData[1]);
			if (splitData[2] != "-1")
			{
				_subMatchingConditionTypeList.Add((MatchingConditionType)System.Convert.ToInt32(splitData[2]));
			}
			if (splitData[3] != "-1")
			{
				// The table is read with the invariant culture (TableSingleton), so a decimal point
				// is read the same way on every device.
				_subMatchingConditionList.Add(System.Convert.ToSingle(splitData[3]));
			}
			if (splitData[4] != "-1")
			{
				_subMatchingConditionTypeList.Add((MatchingConditionType)System.Convert.ToInt32(splitData[4]));
			}
			if (splitData[5] != "-1")
			{
				_subMatchingConditionList.Add(System.Convert.ToSingle(splitData[5]));
			}
			if (splitData[6] != "-1")
			{
				_subMatchingConditionTypeList.Add((MatchingConditionType)System.Convert.ToInt32(splitData[6]));
			}
			if (splitData[7] != "-1")
			{
				_subMatchingConditionList.Add(System.Convert.ToSingle(splitData[7]));
			}
		}

		public int no
		{
			get { return _no; }
		}
		public int nextLink
		{
			get { return _nextLink; }
		}
		public List<MatchingConditionType> subMatchingConditionTypeList
		{
			get { return _subMatchingConditionTypeList; }
		}
		public List<float> subMatchingConditionList
		{
			get { return _subMatchingConditionList; }
		}
	}

	class TableSubMatchingCondition : TableSingleton<TableSubMatchingCondition>
	{
		LocalizingNations _localize;
		Dictionary<int, TableSubMatchingConditionData> _sheet = new Dictionary<int, TableSubMatchingConditionData>();

		public LocalizingNations localize
		{
			get { return _localize; }
		}

		public TableSubMatchingCondition()
		{
			string tableName = "tabledata/305_SubMatchingCondition";
			TextAsset file = ResourceLoader.LoadResource<TextAsset>(tableName, true);
			string[] bigArr = file.text.Split('\n');
			// The loop starts at 1, so the first line is never parsed, and each line is cut at its
			// first carriage return before the tab split.
			for (int i = 1; i < bigArr.Length; ++i)
			{
				string[] subArr = bigArr[i].Split('\r');
				string[] splitData = subArr[0].Split('\t');
				// Blank lines split into a single empty field and are skipped.
				if (splitData.Length <= 1)
					continue;

				TableSubMatchingConditionData data = new TableSubMatchingConditionData(splitData);
				// A repeated row number makes Dictionary.Add throw ArgumentException and stops the
				// load.
				_sheet.Add(data.no, data);
			}
		}

		static public int GetTableCount()
		{
			return instance._sheet.Count;
		}

		static public TableSubMatchingConditionData GetData(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				return null;

			return instance._sheet[tableNo];
		}

		static public Dictionary<int, TableSubMatchingConditionData> GetSheet()
		{
			return instance._sheet;
		}

		static public int GetNo(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				// Only logs; the indexer on the next line still throws KeyNotFoundException.
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].no;
		}
		static public int GetNextLink(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].nextLink;
		}
		static public List<MatchingConditionType> GetSubMatchingConditionTypeList(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].subMatchingConditionTypeList;
		}
		static public MatchingConditionType GetSubMatchingConditionTypeByOrder(int tableNo, int order)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			// order counts only the kept, non "-1" types, not column positions; an order at or
			// past Count throws ArgumentOutOfRangeException.
			return instance._sheet[tableNo].subMatchingConditionTypeList[order];
		}
		static public List<float> GetSubMatchingConditionList(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].subMatchingConditionList;
		}
		/// <summary>
		/// Indexes the value list, whose positions can differ from the type list's when a pair has
		/// one cell set and the other "-1".
		/// </summary>
		static public float GetSubMatchingConditionByOrder(int tableNo, int order)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].subMatchingConditionList[order];
		}
	}
}
