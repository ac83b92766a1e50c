/*
 * Loads the UI string table keyed by number, then replaces each string with the current language's
 * version from a per-language sheet. GetUIString checks the cached language against
 * StringTableLoader on every call and reloads the whole localized sheet when they differ, so a
 * language switch takes effect at the next lookup. Parsing follows the same header-skip,
 * '\r'-strip and tab-split rules as the other tables here.
 */
using System;
using System.Collections.Generic;

namespace QUADABEX
{    
	    
	        
	//----------------------------------------
	// Generic Script - Table
	//----------------------------------------

	public class TableUIStringData
	{
		protected int _no;
		protected string _uIString;

		/// <summary>
		/// Needs at least two fields; the string cell is stored as read, without the backslash-n
		/// conversion that the localized reload applies.
		/// </summary>
		public TableUIStringData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_uIString = splitData[1];
		}

		public int no
		{
			get { return _no; }
		}

		public string uIString
		{
			get { return _uIString; }
		}

        /// <summary>
        /// Only the first localized value is used; an empty list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
			_uIString = localizeString[0];
		}
    }

    internal class TableUIString : TableSingleton<TableUIString>
    {        
        LocalizingNations _localize;

		private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();

		private Dictionary<int, TableUIStringData> _sheet = new Dictionary<int, TableUIStringData>();

		public LocalizingNations localize
        {
            get { return _localize; }
        }
        
		public TableUIString()
        {
			string fileName = "tabledata/1001_UIString";
			
			UnityEngine.TextAsset text = ResourceLoader.LoadResource<UnityEngine.TextAsset>(fileName, true);
			string[] data = text.text.Split('\n');
			
			for (int i = 1; i < data.Length; ++i)
			{
				string[] splitEnterData = data[i].Split('\r');
				string[] splitData = splitEnterData[0].Split('\t');
				if (splitData.Length <= 1)
					continue;
				TableUIStringData tableData = new TableUIStringData(splitData);
				_sheet.Add(tableData.no, tableData);
			}

            // Runs after the base rows exist, since the reload writes into them by key.
            ReloadStringSheet(StringTableLoader.instance.localizing);
		}

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableUIStringData GetData(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				return null;
			return instance._sheet[tableNo];
        }

		public static Dictionary<int, TableUIStringData> GetSheet()
		{
			return instance._sheet;
		}

        public static int GetNo(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].no;
        }

        public static string GetUIString(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			// Reloads before reading so the returned text is in the current language.
			if (instance.localize != StringTableLoader.instance.localizing)
                instance.ReloadStringSheet(StringTableLoader.instance.localizing);
			return instance._sheet[tableNo].uIString;
        }

        /// <summary>
        /// Returns at once when nation matches the last overlay; otherwise reads the localized
        /// sheet for nation and passes each row's values, from column 1 on, to the base row with
        /// that key.
        /// </summary>
        public void ReloadStringSheet(LocalizingNations nation)
        {
            if (_localize == nation)
                return;
            _localize = nation;
            _stringSheet.Clear();
            string fileName = "tabledatalocalize/1001_UIString_" + nation.ToString();
			
			UnityEngine.TextAsset text = ResourceLoader.LoadResource<UnityEngine.TextAsset>(fileName, true);
			string[] data = text.text.Split('\n');
			
			for (int i = 1; i < data.Length; ++i)
			{
				string[] splitEnterData = data[i].Split('\r');
				string[] splitData = splitEnterData[0].Split('\t');
				if (splitData.Length <= 1)
					continue;

                int key = 0;
                try
                {
                    key = Convert.ToInt32(splitData[0]);

                }
                catch (Exception error)
                {
                    Debug.LogError("[TableUIStringData] ReloadStringSheet Exception, Message = " + error.Message + " Line = " + i);
                    continue;
                }

                List<string> valueList = new List<string>();
                // Cells such as "OK\\nCancel" become two lines of text.
                for (int j = 1; j < splitData.Length; ++j)
                    valueList.Add(splitData[j].Replace("\\n", "\n"));

                // A repeated key is logged, and Add then throws ArgumentException.
                if (_stringSheet.ContainsKey(key))
                {
                    Debug.LogError("[TableUIStringData] ReloadStringSheet, 1001_UIString_" + nation.ToString() + " has same key. Key= " + key);
                }
                _stringSheet.Add(key, valueList);
                // A key missing from the base sheet makes the indexer throw KeyNotFoundException.
                _sheet[key].ChangeLocalizeData(valueList);
			}
        }
    }
}
