/*
 * Loads the emoticon table from a tab-separated text asset into a dictionary keyed by the first
 * column. It then overlays each row's title string with the same key's row from a per-nation
 * localized sheet. The constructor parses every base row before calling ReloadStringSheet, because
 * that method writes into entries that must already be in _sheet. Static getters read through the
 * singleton instance. The title getter compares the stored nation with StringTableLoader's current
 * one and reloads on a mismatch, so a language switch shows up on the next title read.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace QUADABEX
{
    public class TableEmoticonData
    {
        protected int               _no;
        protected string            _titleEmotiocnResourceName;
        protected string            _titleEmoticonString;
        protected string            _baseResourceName;
        /// <summary>
        /// Holds up to eight names from columns 4 to 11 in column order, with each "-1" column left
        /// out, so indexes close up: columns a, -1, b give the list [a, b], and index 1 is b rather
        /// than the third column.
        /// </summary>
        protected List<string>      _resourceNameList               = new List<string>();
        
        public TableEmoticonData(string[] splitData)
        {
            // The row needs at least twelve tab-separated fields; a shorter row throws
            // IndexOutOfRangeException, and a non-numeric key makes Convert.ToInt32 throw.
            _no                             = Convert.ToInt32(splitData[0]);
            _titleEmotiocnResourceName      = splitData[1];
            _titleEmoticonString            = splitData[2];
            _baseResourceName               = splitData[3];
            if(splitData[4] != "-1")   _resourceNameList.Add(splitData[4]);
            if(splitData[5] != "-1")   _resourceNameList.Add(splitData[5]);
            if(splitData[6] != "-1")   _resourceNameList.Add(splitData[6]);
            if(splitData[7] != "-1")   _resourceNameList.Add(splitData[7]);
            if(splitData[8] != "-1")   _resourceNameList.Add(splitData[8]);
            if(splitData[9] != "-1")   _resourceNameList.Add(splitData[9]);
            if(splitData[10] != "-1")   _resourceNameList.Add(splitData[10]);
            if(splitData[11] != "-1")   _resourceNameList.Add(splitData[11]);
        }
        
        public int no { get { return _no; } }
        public string titleEmotiocnResourceName { get { return _titleEmotiocnResourceName; } }
        public string titleEmoticonString { get { return _titleEmoticonString; } }
        public string baseResourceName { get { return _baseResourceName; } }
        public List<string> resourceNameList { get { return _resourceNameList; } }

        public void ChangeLocalizeData(List<string> localizeString)
        {
            // Only the first localized column is used here; any further columns in the localized
            // row are ignored.
            _titleEmoticonString = localizeString[0];
        }
    }
     
    class TableEmoticon : TableSingleton<TableEmoticon>
    {
        private LocalizingNations              _localize;
        /// <summary>
        /// Rebuilt from the current nation's localized sheet on each reload, and used there to
        /// catch repeated keys.
        /// </summary>
        private Dictionary<int, List<string>>   _stringSheet    = new Dictionary<int, List<string>>();
        private Dictionary<int, TableEmoticonData>  _sheet      = new Dictionary<int, TableEmoticonData>();
        public TableEmoticon()
        {
            string resourcePath = "tabledata/1201_Emoticon";

            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);
            string[] sheetData = textSheet.text.Split('\n');

            for (int i = 1; i < sheetData.Length; ++i) // 1줄은 스킵
            {
                // Anything from the first carriage return onward is cut off, so "3\tabc\r" becomes
                // "3\tabc" and CRLF files parse the same as LF files.
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');

                // A blank line, such as the one after a final newline, splits into a single field
                // and is skipped.
                if (splitData.Length <= 1)
                    continue;

                TableEmoticonData data = new TableEmoticonData(splitData);
                // A repeated key makes Dictionary.Add throw ArgumentException, which aborts
                // construction.
                _sheet.Add(data.no, data);
            }

            // Must run after the loop, since each localized row is applied to the _sheet entry
            // with the same key.
            ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
        }

        public LocalizingNations localize           { get { return _localize; } }
        public static int GetTableCount()           { return instance._sheet.Count; }
        public static TableEmoticonData GetData(int tableNo)
        {
            // Returns null for an unknown key; the other getters log the key and then let the
            // indexer throw KeyNotFoundException.
            if (!instance._sheet.ContainsKey(tableNo))
                return null;
            return instance._sheet[tableNo];
        }
        public static Dictionary<int, TableEmoticonData> GetSheet()     { return instance._sheet; }
        public static int GetNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].no;
        }
        public static string GetTitleEmotiocnResourceName(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].titleEmotiocnResourceName;
        }
        public static string GetTitleEmoticonString(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // Reloads first when the language setting changed since the last load, so the returned
            // title is in the current language.
            if (instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
                instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
            return instance._sheet[tableNo].titleEmoticonString;
        }
        public static string GetBaseResourceName(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].baseResourceName;
        }
        public static List<string> GetResourceNameList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].resourceNameList;
        }
        public static string GetResourceNameByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // order indexes the compacted list, so it runs from 0 to the number of non "-1"
            // columns minus one; beyond that the list throws ArgumentOutOfRangeException.
            return instance._sheet[tableNo].resourceNameList[order];
        }
        
        public void ReloadStringSheet(LocalizingNations nation)
        {
            // _localize starts at the enum's default value, so if the first requested nation
            // equals that default this returns without reading the localized sheet and titles keep
            // their base-table text.
            if (_localize == nation)
                return;
            
            _localize = nation;
            // Cleared before loading so the repeated-key check sees only the new nation's rows.
            _stringSheet.Clear();
            
            // The enum name is appended to the path, so each nation needs its own asset under
            // tabledatalocalize.
            string resourcePath = "tabledatalocalize/1201_Emoticon_" + nation.ToString();

            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);
            string[] sheetData = textSheet.text.Split('\n');

            for (int i = 1; i < sheetData.Length; ++i) // 1줄은 스킵
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');

                if (splitData.Length <= 1)
                    continue;

                int no = 0;
                // A key that does not parse is logged with its row index and that row is skipped,
                // whereas the same failure in the base table throws.
                try
                {
                    no = Convert.ToInt32(splitData[0]);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("[TableEmoticonData] ReloadStringSheet Exception, Message = " + e.Message + " Line = " + i);
                    continue;
                }

                List<string> localizeStringList = new List<string>();
                for (int j = 1; j < splitData.Length; ++j)
                {
                    // Turns the two-character sequence backslash-n into a real newline, so one
                    // tab-separated cell can hold line breaks.
                    localizeStringList.Add(splitData[j].Replace("\\n", "\n"));
                }

                // A repeated key is logged, and the Add below then throws ArgumentException.
                if (_stringSheet.ContainsKey(no))
                {
                    Debug.LogError("[TableEmoticonData] ReloadStringSheet, 1201_Emoticon_" + nation.ToString() + " has same key. Key= " + no);
                }

                _stringSheet.Add(no, localizeStringList);

                // The key must also exist in the base table, or this indexer throws
                // KeyNotFoundException.
                _sheet[no].ChangeLocalizeData(localizeStringList);
            }
        }
    }
}
