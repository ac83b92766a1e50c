/*
 * Loads the nickname text asset into a dictionary keyed by row number and returns a row's nickname
 * string through static getters. It uses the same header-skipping, tab-split loading as
 * TableAIFunction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace QUADABEX
{
	public class TableAINickNameData
	{
		protected int _no;
		protected string _aINickName;

		/// <summary>
		/// Reads only cells 0 and 1, so a row needs at least two cells, and any further cells are
		/// ignored. Cell 1 is stored as raw text, with no trimming or conversion.
		/// </summary>
		public TableAINickNameData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_aINickName = splitData[1];
		}
		public int no { get { return _no; } }
		public string aINickName { get { return _aINickName; } }
	}

	class TableAINickName : TableSingleton<TableAINickName>
	{
		LocalizingNations _localize;

		Dictionary<int, TableAINickNameData> _sheet = new Dictionary<int, TableAINickNameData>();

		public TableAINickName()
		{
			const string tablePath = "tabledata/707_AINickName";

			TextAsset tabletext = ResourceLoader.LoadResource<TextAsset>(tablePath, true);
			string[] tableline = tabletext.text.Split('\n');
			for (int i = 1; i < tableline.Length; ++i)
			{
				string[] linemerge = tableline[i].Split('\r');
				string[] splitData = linemerge[0].Split('\t');
				// A line with no tab has one cell and is skipped, so every row that reaches the
				// constructor has the two cells it reads.
				if (splitData.Length <= 1)
					continue;

				TableAINickNameData tableData = new TableAINickNameData(splitData);
				_sheet.Add(tableData.no, tableData);
			}
		}

		public LocalizingNations localize { get { return _localize; } }

		public static int GetTableCount() { return instance._sheet.Count; }

		public static TableAINickNameData GetData(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { return null; }
			return instance._sheet[tableNo];
		}

		public static Dictionary<int, TableAINickNameData> GetSheet() { return instance._sheet; }

		public static int GetNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].no;
		}

		public static string GetAINickName(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].aINickName;
		}
	}
}
