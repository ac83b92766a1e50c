using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Locations by table number; names come from the current language's sheet.
    /// </summary>
    internal class TableCounntyCodeString : TableSingleton<TableCounntyCodeString>
    {
        private LocalizingNations _localize;
        private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
        private Dictionary<int, TableCounntyCodeStringData> _sheet = new Dictionary<int, TableCounntyCodeStringData>();

        public TableCounntyCodeString()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/908_CounntyCodeString", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableCounntyCodeStringData data = new TableCounntyCodeStringData(splitData);
                _sheet.Add(data.no, data);
            }

            // Runs after the base rows are in, because the reload writes into them.
            ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
        }

        public static Dictionary<int, TableCounntyCodeStringData> GetSheet()
        {
            return instance._sheet;
        }

        public static string GetLocationString(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            // Reloads the text when the language has changed since the last load.
            if (instance._localize != TableSingleton<StringTableLoader>.instance.localizing)
                instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
            return instance._sheet[tableNo].locationString;
        }

        /// <summary>
        /// No-op when the nation is already loaded. Each row of the nation's sheet overwrites the
        /// text of the base row with the same number, which must exist.
        /// </summary>
        public void ReloadStringSheet(LocalizingNations nation)
        {
            if (_localize == nation)
                return;

            _localize = nation;
            _stringSheet.Clear();

            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledatalocalize/908_CounntyCodeString_" + nation.ToString(), true);
            string[] sheetData = textSheet.text.Split('\n');

            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                int no = 0;
                try
                {
                    no = Convert.ToInt32(splitData[0]);
                }
                catch (Exception e)
                {
                    Debug.LogError("[TableCounntyCodeString] ReloadStringSheet Exception, Message = " + e.Message + " Line = " + i);
                    continue;
                }

                List<string> localizeStringList = new List<string>();
                for (int j = 1; j < splitData.Length; ++j)
                    localizeStringList.Add(splitData[j].Replace("\\n", "\n"));

                if (_stringSheet.ContainsKey(no))
                    Debug.LogError("[TableCounntyCodeString] ReloadStringSheet, 908_CounntyCodeString_" + nation.ToString() + " has same key. Key= " + no);

                _stringSheet.Add(no, localizeStringList);
                _sheet[no].ChangeLocalizeData(localizeStringList);
            }
        }
    }
}
