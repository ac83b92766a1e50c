/*
 * Loads a tab-separated team colour table from a text resource into a dictionary keyed by row
 * number. Each row holds its number and three TeamColor values, parsed by TableTeamColorData and
 * read back through static getters on the shared instance. GetData returns null for an unknown
 * number, while the colour getters log the key and then throw KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
	public class TableTeamColorData
	{
		protected int _no;
		protected TeamColor _alliesColor;
		protected TeamColor _enemiesColor;
		protected TeamColor _neutralColor;

		/// <summary>
		/// Reads only columns 0 to 3, so extra columns are ignored and a shorter row throws
		/// IndexOutOfRangeException. Each integer is cast to TeamColor with no range check, and no
		/// cell is skipped for "-1", so -1 becomes a TeamColor value too.
		/// </summary>
		public TableTeamColorData(string[] splitData)
		{
			_no = System.Convert.ToInt32(splitData[0]);
			_alliesColor = (TeamColor)System.Convert.ToInt32(splitData[1]);
			_enemiesColor = (TeamColor)System.Convert.ToInt32(splitData[2]);
			_neutralColor = (TeamColor)System.Convert.ToInt32(splitData[3]);
		}

		public int no
		{
			get { return _no; }
		}
		public TeamColor alliesColor
		{
			get { return _alliesColor; }
		}
		public TeamColor enemiesColor
		{
			get { return _enemiesColor; }
		}
		public TeamColor neutralColor
		{
			get { return _neutralColor; }
		}
	}

	class TableTeamColor : TableSingleton<TableTeamColor>
	{
		LocalizingNations _localize;
		Dictionary<int, TableTeamColorData> _sheet = new Dictionary<int, TableTeamColorData>();

		public LocalizingNations localize
		{
			get { return _localize; }
		}

		public TableTeamColor()
		{
			string tableName = "tabledata/220_TeamColor";
			TextAsset file = ResourceLoader.LoadResource<TextAsset>(tableName, true);
			string[] bigArr = file.text.Split('\n');
			for (int i = 1; i < bigArr.Length; ++i)
			{
				string[] subArr = bigArr[i].Split('\r');
				string[] splitData = subArr[0].Split('\t');
				// Blank lines split into one empty field and are skipped; the first line is
				// skipped by the loop starting at 1.
				if (splitData.Length <= 1)
					continue;

				TableTeamColorData data = new TableTeamColorData(splitData);
				// A repeated row number makes Dictionary.Add throw ArgumentException.
				_sheet.Add(data.no, data);
			}
		}

		static public int GetTableCount()
		{
			return instance._sheet.Count;
		}

		static public TableTeamColorData GetData(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				return null;

			return instance._sheet[tableNo];
		}

		static public Dictionary<int, TableTeamColorData> GetSheet()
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
		static public TeamColor GetAlliesColor(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].alliesColor;
		}
		static public TeamColor GetEnemiesColor(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].enemiesColor;
		}
		static public TeamColor GetNeutralColor(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].neutralColor;
		}
	}
}
