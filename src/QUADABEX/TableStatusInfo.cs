/*
 * Loads a tab-separated status table from a text resource into a dictionary keyed by each row's
 * number, read through static lookups on the shared singleton instance. The TableStatusInfo
 * constructor splits the file into rows and passes each row's fields to TableStatusInfoData, which
 * parses the number, an effect type and up to ten further effect types. GetData and
 * GetStatusInfoData return null when nothing matches, while the keyed getters log the bad key and
 * then throw.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
	public class TableStatusInfoData
	{
		protected int _no;
		protected UnitStatusEffectType _unitStatusEffectType;
		/// <summary>
		/// Filled from columns 2 through 11 in column order, skipping each cell whose text is
		/// exactly "-1", so it holds zero to ten entries and a position in it is not tied to a
		/// fixed column.
		/// </summary>
		protected List<UnitStatusEffectType> _statusNotOverlapList = new List<UnitStatusEffectType>();

		/// <summary>
		/// Needs at least twelve fields: a shorter row throws IndexOutOfRangeException, and a
		/// non-numeric cell makes Convert.ToInt32 throw FormatException. Example: columns 2, 3 and
		/// 4 holding "4", "-1" and "7", with the rest "-1", give the list [4, 7], so position 1
		/// comes from column 4.
		/// </summary>
		public TableStatusInfoData(string[] splitData)
		{
			_no = System.Convert.ToInt32(splitData[0]);
			// The integer is cast with no range check, so a number that matches no enum member
			// still becomes a UnitStatusEffectType value.
			_unitStatusEffectType = (UnitStatusEffectType)System.Convert.ToInt32(splitData[1]);
			if (splitData[2] != "-1")
			{
				_statusNotOverlapList.Add((UnitStatusEffectType)System.Convert.ToInt32(splitData[2]));
			}
			if (splitData[3] != "-1")
			{
				_statusNotOverlapList.Add((UnitStatusEffectType)System.Convert.ToInt32(splitData[3]));
			}
			if (splitData[4] != "-1")
			{
				_statusNotOverlapList.Add((UnitStatusEffectType)System.Convert.ToInt32(splitData[4]));
			}
			if (splitData[5] != "-1")
			{
				_statusNotOverlapList.Add((UnitStatusEffectType)System.Convert.ToInt32(splitData[5]));
			}
			if (splitData[6] != "-1")
			{
				_statusNotOverlapList.Add((UnitStatusEffectType)System.Convert.ToInt32(splitData[6]));
			}
			if (splitData[7] != "-1")
			{
				_statusNotOverlapList.Add((UnitStatusEffectType)System.Convert.ToInt32(splitData[7]));
			}
			if (splitData[8] != "-1")
			{
				_statusNotOverlapList.Add((UnitStatusEffectType)System.Convert.ToInt32(splitData[8]));
			}
			if (splitData[9] != "-1")
			{
				_statusNotOverlapList.Add((UnitStatusEffectType)System.Convert.ToInt32(splitData[9]));
			}
			if (splitData[10] != "-1")
			{
				_statusNotOverlapList.Add((UnitStatusEffectType)System.Convert.ToInt32(splitData[10]));
			}
			if (splitData[11] != "-1")
			{
				_statusNotOverlapList.Add((UnitStatusEffectType)System.Convert.ToInt32(splitData[11]));
			}
		}

		public int no
		{
			get { return _no; }
		}
		public UnitStatusEffectType unitStatusEffectType
		{
			get { return _unitStatusEffectType; }
		}
		public List<UnitStatusEffectType> statusNotOverlapList
		{
			get { return _statusNotOverlapList; }
		}
	}

	class TableStatusInfo : TableSingleton<TableStatusInfo>
	{
		LocalizingNations _localize;
		Dictionary<int, TableStatusInfoData> _sheet = new Dictionary<int, TableStatusInfoData>();

		public LocalizingNations localize
		{
			get { return _localize; }
		}

		public TableStatusInfo()
		{
			string tableName = "tabledata/118_StatusInfo";
			TextAsset file = ResourceLoader.LoadResource<TextAsset>(tableName, true);
			// The loop starts at 1, so the first line is never parsed. Each later line is cut at
			// its first carriage return so a Windows line ending does not stick to the last field.
			string[] bigArr = file.text.Split('\n');
			for (int i = 1; i < bigArr.Length; ++i)
			{
				string[] subArr = bigArr[i].Split('\r');
				string[] splitData = subArr[0].Split('\t');
				// A blank line, such as the one after a final newline, splits into a single empty
				// field and is skipped here.
				if (splitData.Length <= 1)
					continue;

				TableStatusInfoData data = new TableStatusInfoData(splitData);
				// Dictionary.Add throws ArgumentException if two rows share a number, so row
				// numbers must be unique.
				_sheet.Add(data.no, data);
			}
		}

		static public int GetTableCount()
		{
			return instance._sheet.Count;
		}

		static public TableStatusInfoData GetData(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				return null;

			return instance._sheet[tableNo];
		}

		/// <summary>
		/// Returns the dictionary field itself, so a caller's changes affect every later lookup.
		/// </summary>
		static public Dictionary<int, TableStatusInfoData> GetSheet()
		{
			return instance._sheet;
		}

		static public int GetNo(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				// The error is only logged; the indexer on the next line still throws
				// KeyNotFoundException for the missing key.
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].no;
		}
		static public UnitStatusEffectType GetUnitStatusEffectType(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].unitStatusEffectType;
		}
		static public List<UnitStatusEffectType> GetStatusNotOverlapList(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].statusNotOverlapList;
		}
		static public UnitStatusEffectType GetStatusNotOverlapByOrder(int tableNo, int order)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			// order indexes the compacted list, so it counts only the kept, non "-1" columns; an
			// order at or past Count throws ArgumentOutOfRangeException.
			return instance._sheet[tableNo].statusNotOverlapList[order];
		}

		/// <summary>
		/// Scans every row and returns the first whose effect type matches, or null if none does.
		/// When several rows share a type, the one returned depends on the dictionary's enumeration
		/// order.
		/// </summary>
		static public TableStatusInfoData GetStatusInfoData( UnitStatusEffectType type )
		{
			System.Collections.IDictionaryEnumerator enumerator = instance._sheet.GetEnumerator();
			TableStatusInfoData data = null;

			while( enumerator.MoveNext())
			{
				data = enumerator.Value as TableStatusInfoData;

				if( data.unitStatusEffectType == type )
				{
					return data;
				}
			}

			return null;
		}
	}
}
