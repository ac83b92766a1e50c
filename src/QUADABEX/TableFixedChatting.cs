/*
 * Loads the fixed chatting table from a tab-separated text asset into a dictionary keyed by its
 * first column. It then overlays each row's button string with the matching row of a per-nation
 * localized sheet. The constructor parses all base rows before calling ReloadStringSheet, because
 * that method writes into entries that must already exist. Static getters read through the
 * singleton instance. GetButtonString checks the stored nation against StringTableLoader's current
 * one and reloads on a mismatch, so the label follows the active language.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace QUADABEX
{
    public class TableFixedChattingData
    {
        protected int               _no;
        protected FixedChattingType   _fixedChattingType;
        protected int               _buttonOrder;
        protected int               _fixedChattingDetailInfo;
        protected string            _buttonString;
        
        public TableFixedChattingData(string[] splitData)
        {
            // A row needs at least five fields; a shorter row throws IndexOutOfRangeException, and
            // a non-numeric number column makes Convert.ToInt32 throw.
            _no                         = Convert.ToInt32(splitData[0]);
            // The enum cast does not check that the value is defined, so an unknown number is
            // stored unchanged.
            _fixedChattingType            = (FixedChattingType)Convert.ToInt32(splitData[1]);
            // Button order is stored as parsed; nothing in this file sorts rows by it.
            _buttonOrder                = Convert.ToInt32(splitData[2]);
            _fixedChattingDetailInfo            = Convert.ToInt32(splitData[3]);
            _buttonString               = splitData[4];
        }
        
        public int no { get { return _no; } }
        public FixedChattingType fixedChattingType { get { return _fixedChattingType; } }
        public int buttonOrder { get { return _buttonOrder; } }
        public int fixedChattingDetailInfo { get { return _fixedChattingDetailInfo; } }
        public string buttonString { get { return _buttonString; } }

        public void ChangeLocalizeData(List<string> localizeString)
        {
            // Only the first localized column replaces the button string; extra columns are
            // ignored.
            _buttonString = localizeString[0];
        }
    }
     
    class TableFixedChatting : TableSingleton<TableFixedChatting>
    {
        private LocalizingNations              _localize;
        private Dictionary<int, List<string>>   _stringSheet    = new Dictionary<int, List<string>>();
        private Dictionary<int, TableFixedChattingData>  _sheet      = new Dictionary<int, TableFixedChattingData>();
        public TableFixedChatting()
        {
            string resourcePath = "tabledata/1701_FixedChatting";

            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);
            string[] sheetData = textSheet.text.Split('\n');

            for (int i = 1; i < sheetData.Length; ++i) // 1줄은 스킵
            {
                // Cutting at the first carriage return makes CRLF and LF files split into the same
                // tab fields.
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');

                // A blank line splits into a single field and is skipped.
                if (splitData.Length <= 1)
                    continue;

                TableFixedChattingData data = new TableFixedChattingData(splitData);
                // A repeated key makes Dictionary.Add throw ArgumentException, which aborts
                // construction.
                _sheet.Add(data.no, data);
            }

            // Runs only after every base row is in _sheet, since each localized row updates the
            // entry with its key.
            ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
        }

        public LocalizingNations localize           { get { return _localize; } }
        public static int GetTableCount()           { return instance._sheet.Count; }
        public static TableFixedChattingData GetData(int tableNo)
        {
            // Returns null for an unknown key; the getters below log it and then throw
            // KeyNotFoundException from the indexer.
            if (!instance._sheet.ContainsKey(tableNo))
                return null;
            return instance._sheet[tableNo];
        }
        public static Dictionary<int, TableFixedChattingData> GetSheet()     { return instance._sheet; }
        public static int GetNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].no;
        }
        public static FixedChattingType GetFixedChattingType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].fixedChattingType;
        }
        public static int GetButtonOrder(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].buttonOrder;
        }
        public static int GetFixedChattingDetailInfo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].fixedChattingDetailInfo;
        }
        public static string GetButtonString(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // Reloads when the language setting changed since the last load, so the label comes
            // from the current nation's sheet.
            if (instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
                instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
            return instance._sheet[tableNo].buttonString;
        }
        
        public void ReloadStringSheet(LocalizingNations nation)
        {
            // _localize starts at the enum's default value, so if the first requested nation
            // equals that default this returns without loading and labels keep their base-table
            // text.
            if (_localize == nation)
                return;
            
            _localize = nation;
            // Cleared first so the repeated-key check sees only the new nation's rows.
            _stringSheet.Clear();
            
            string resourcePath = "tabledatalocalize/1701_FixedChatting_" + nation.ToString();

            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);
            string[] sheetData = textSheet.text.Split('\n');

            for (int i = 1; i < sheetData.Length; ++i) // 1줄은 스킵
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');

                if (splitData.Length <= 1)
                    continue;

                int no = 0;
                try
                {
                    // A key that does not parse is logged with its row index and the row is
                    // skipped.
                    no = Convert.ToInt32(splitData[0]);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("[TableFixedChattingData] ReloadStringSheet Exception, Message = " + e.Message + " Line = " + i);
                    continue;
                }

                List<string> localizeStringList = new List<string>();
                for (int j = 1; j < splitData.Length; ++j)
                {
                    // Replaces the two-character sequence backslash-n with a real newline, so a
                    // label can span lines.
                    localizeStringList.Add(splitData[j].Replace("\\n", "\n"));
                }

                if (_stringSheet.ContainsKey(no))
                {
                    // A repeated key is logged, and the Add below then throws ArgumentException.
                    Debug.LogError("[TableFixedChattingData] ReloadStringSheet, 1701_FixedChatting_" + nation.ToString() + " has same key. Key= " + no);
                }

                _stringSheet.Add(no, localizeStringList);

                // The key must also exist in the base table, or this indexer throws
                // KeyNotFoundException.
                _sheet[no].ChangeLocalizeData(localizeStringList);
            }
        }
    }
}
