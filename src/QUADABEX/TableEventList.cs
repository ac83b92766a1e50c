/*
 * Loads the event list table from a tab-separated text asset into a dictionary keyed by its first
 * column. Static getters on the singleton instance read each column. Each row pairs a number with
 * a ContentsOnType and an EventType, both parsed as integers and cast. The table has no localized
 * sheet, so parsed values never change.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace QUADABEX
{
    public class TableEventListData
    {
        protected int               _no;
        protected ContentsOnType      _contentsOnType;
        protected EventType        _eventType;
        
        public TableEventListData(string[] splitData)
        {
            _no                         = Convert.ToInt32(splitData[0]);
            // The enum casts do not check that the value is defined, so an unknown number is
            // stored as-is rather than rejected.
            _contentsOnType             = (ContentsOnType)Convert.ToInt32(splitData[1]);
            _eventType                  = (EventType)Convert.ToInt32(splitData[2]);
        }
        
        public int no { get { return _no; } }
        public ContentsOnType contentsOnType { get { return _contentsOnType; } }
        public EventType eventType { get { return _eventType; } }
    }
     
    class TableEventList : TableSingleton<TableEventList>
    {
        private LocalizingNations              _localize;
        private Dictionary<int, TableEventListData>  _sheet      = new Dictionary<int, TableEventListData>();
        public TableEventList()
        {
            string resourcePath = "tabledata/1104_EventList";

            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);
            string[] sheetData = textSheet.text.Split('\n');

            for (int i = 1; i < sheetData.Length; ++i) // 1줄은 스킵
            {
                // Cutting at the first carriage return lets CRLF and LF files parse alike before
                // the tab split.
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');

                // A blank line splits into a single field and is skipped; any other row needs at
                // least three fields.
                if (splitData.Length <= 1)
                    continue;

                TableEventListData data = new TableEventListData(splitData);
                // A repeated key makes Dictionary.Add throw ArgumentException, which aborts
                // construction.
                _sheet.Add(data.no, data);
            }
        }

        public LocalizingNations localize           { get { return _localize; } }
        public static int GetTableCount()           { return instance._sheet.Count; }
        public static TableEventListData GetData(int tableNo)
        {
            // Returns null for an unknown key, while the getters below log the key and then throw
            // KeyNotFoundException from the indexer.
            if (!instance._sheet.ContainsKey(tableNo))
                return null;
            return instance._sheet[tableNo];
        }
        public static Dictionary<int, TableEventListData> GetSheet()     { return instance._sheet; }
        public static int GetNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].no;
        }
        public static ContentsOnType GetContentsOnType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].contentsOnType;
        }
        public static EventType GetEventType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].eventType;
        }
    }
}
