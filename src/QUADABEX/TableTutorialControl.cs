/*
 * Parses the tab-separated tutorial control table into TableTutorialControlData rows keyed by
 * number, and exposes them through static getters on the shared instance. Rows carry no localized
 * text, so no language reload happens here.
 */
using System;
using System.Collections.Generic;

namespace QUADABEX
{    
	    
	        
	//----------------------------------------
	// Generic Script - Table
	//----------------------------------------

	public class TableTutorialControlData
	{
		protected int _no;
		protected TutorialSkipType _tutorialSkipType;
		protected int _table702StartNo;

		/// <summary>
		/// Expects at least three fields: number, skip type and table702StartNo. Each goes through
		/// Convert.ToInt32, so a non-numeric cell throws FormatException; the skip type is cast
		/// without a range check, so any integer becomes a TutorialSkipType value.
		/// </summary>
		public TableTutorialControlData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_tutorialSkipType = (TutorialSkipType)(Convert.ToInt32(splitData[1]));
			_table702StartNo = Convert.ToInt32(splitData[2]);
		}

		public int no
		{
			get { return _no; }
		}

		public TutorialSkipType tutorialSkipType
		{
			get { return _tutorialSkipType; }
		}

		public int table702StartNo
		{
			get { return _table702StartNo; }
		}

	}

    internal class TableTutorialControl : TableSingleton<TableTutorialControl>
    {        
        LocalizingNations _localize;

		private Dictionary<int, TableTutorialControlData> _sheet = new Dictionary<int, TableTutorialControlData>();

		public LocalizingNations localize
        {
            get { return _localize; }
        }
        
		public TableTutorialControl()
        {
			string fileName = "tabledata/701_TutorialControl";
			
			UnityEngine.TextAsset text = ResourceLoader.LoadResource<UnityEngine.TextAsset>(fileName, true);
			string[] data = text.text.Split('\n');
			
			// Skips the header row; each line is cut at its first '\r', and blank lines with fewer
			// than two fields are passed over.
			for (int i = 1; i < data.Length; ++i)
			{
				string[] splitEnterData = data[i].Split('\r');
				string[] splitData = splitEnterData[0].Split('\t');
				if (splitData.Length <= 1)
					continue;
				TableTutorialControlData tableData = new TableTutorialControlData(splitData);
				// A repeated number makes Add throw ArgumentException.
				_sheet.Add(tableData.no, tableData);
			}
		}

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableTutorialControlData GetData(int tableNo)
        {
			// Returns null for an unknown number, while the getters below log and then throw
			// KeyNotFoundException.
			if (!instance._sheet.ContainsKey(tableNo))
				return null;
			return instance._sheet[tableNo];
        }

		public static Dictionary<int, TableTutorialControlData> GetSheet()
		{
			return instance._sheet;
		}

        public static int GetNo(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].no;
        }

        public static TutorialSkipType GetTutorialSkipType(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].tutorialSkipType;
        }

        public static int GetTable702StartNo(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].table702StartNo;
        }

    }
}
