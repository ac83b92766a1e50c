/*
 * Loads the event control table from a tab-separated text asset into a dictionary keyed by its
 * first column. Static lookups on the singleton instance serve each column. Each row maps a number
 * to an EventConditionType and a ContentsOnType, both read as integers and cast. There is no
 * localized sheet, so rows stay exactly as parsed.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace QUADABEX
{
    public class TableEventControlData
    {
        protected int               _no;
        protected EventConditionType   _eventConditionType;
        protected ContentsOnType      _contentsOnType;
        
        public TableEventControlData(string[] splitData)
        {
            _no                         = Convert.ToInt32(splitData[0]);
            // Casting an int to an enum does not check that the value is defined, so an unknown
            // number is stored as-is rather than rejected.
            _eventConditionType           = (EventConditionType)Convert.ToInt32(splitData[1]);
            _contentsOnType             = (ContentsOnType)Convert.ToInt32(splitData[2]);
        }
        
        public int no { get { return _no; } }
        public EventConditionType eventConditionType { get { return _eventConditionType; } }
        public ContentsOnType contentsOnType { get { return _contentsOnType; } }
    }
     
    class TableEventControl : TableSingleton<TableEventControl>
    {
        private LocalizingNations              _localize;
        private Dictionary<int, TableEventControlData>  _sheet      = new Dictionary<int, TableEventControlData>();
        public TableEventControl()
        {
            string resourcePath = "tabledata/1102_EventControl";

            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; every later row is cut at its first carriage return, split on
            // tabs, and needs at least three fields.
            for (int i = 1; i < sheetData.Length; ++i) // 1줄은 스킵
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');

                // A blank line, such as the one after a final newline, yields a single field and
                // is skipped.
                if (splitData.Length <= 1)
                    continue;

                TableEventControlData data = new TableEventControlData(splitData);
                // A repeated key makes Dictionary.Add throw ArgumentException, which aborts
                // construction.
                _sheet.Add(data.no, data);
            }
        }

        public LocalizingNations localize           { get { return _localize; } }
        public static int GetTableCount()           { return instance._sheet.Count; }
        public static TableEventControlData GetData(int tableNo)
        {
            // Returns null for an unknown key; the getters below log the key and then let the
            // indexer throw KeyNotFoundException.
            if (!instance._sheet.ContainsKey(tableNo))
                return null;
            return instance._sheet[tableNo];
        }
        public static Dictionary<int, TableEventControlData> GetSheet()     { return instance._sheet; }
        public static int GetNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].no;
        }
        public static EventConditionType GetEventConditionType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].eventConditionType;
        }
        public static ContentsOnType GetContentsOnType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].contentsOnType;
        }
    }
}
