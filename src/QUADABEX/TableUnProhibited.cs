/*
 * Reads the tab-separated unprohibited string table into rows keyed by number and returns a row's
 * text through static getters on the shared instance. Strings are kept as they appear in the base
 * sheet; no localized sheet is loaded for this table.
 */
using System;
using System.Collections.Generic;

namespace QUADABEX
{    
	    
	        
	//----------------------------------------
	// Generic Script - Table
	//----------------------------------------

	public class TableUnProhibitedData
	{
		protected int _no;
		protected string _unProhibitedString;

		/// <summary>
		/// Requires at least two fields; the text is stored unchanged, including any backslash-n
		/// sequence.
		/// </summary>
		public TableUnProhibitedData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_unProhibitedString = splitData[1];
		}

		public int no
		{
			get { return _no; }
		}

		public string unProhibitedString
		{
			get { return _unProhibitedString; }
		}

    }

    internal class TableUnProhibited : TableSingleton<TableUnProhibited>
    {        
        LocalizingNations _localize;

		private Dictionary<int, TableUnProhibitedData> _sheet = new Dictionary<int, TableUnProhibitedData>();

		public LocalizingNations localize
        {
            get { return _localize; }
        }
        
		public TableUnProhibited()
        {
			string fileName = "tabledata/1302_UnProhibited";
			
			UnityEngine.TextAsset text = ResourceLoader.LoadResource<UnityEngine.TextAsset>(fileName, true);
			string[] data = text.text.Split('\n');
			
			// Skips the header and blank lines; each line is cut at its first '\r' before the tab
			// split.
			for (int i = 1; i < data.Length; ++i)
			{
				string[] splitEnterData = data[i].Split('\r');
				string[] splitData = splitEnterData[0].Split('\t');
				if (splitData.Length <= 1)
					continue;
				TableUnProhibitedData tableData = new TableUnProhibitedData(splitData);
				// A repeated number makes Add throw ArgumentException and ends construction.
				_sheet.Add(tableData.no, tableData);
			}
		}

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableUnProhibitedData GetData(int tableNo)
        {
			// Returns null for an unknown number; the getters below log and then throw
			// KeyNotFoundException.
			if (!instance._sheet.ContainsKey(tableNo))
				return null;
			return instance._sheet[tableNo];
        }

		public static Dictionary<int, TableUnProhibitedData> GetSheet()
		{
			return instance._sheet;
		}

        public static int GetNo(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].no;
        }

        public static string GetUnProhibitedString(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].unProhibitedString;
        }

    }
}
