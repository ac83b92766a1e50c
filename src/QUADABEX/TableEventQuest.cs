/*
 * Loads the event quest table from a tab-separated text asset into a dictionary keyed by its first
 * column. It then replaces each row's title and description with the matching row of a per-nation
 * localized sheet. The constructor parses every base row before calling ReloadStringSheet, since
 * that method writes into entries already in _sheet. Static getters read through the singleton
 * instance. The title and description getters first compare the stored nation with
 * StringTableLoader's current one and reload on a mismatch, so a language change applies on the
 * next such read. The other columns are plain integers or enum casts kept as parsed.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace QUADABEX
{
    public class TableEventQuestData
    {
        protected int               _no;
        protected EventUIType        _eventUIType;
        protected EventType        _eventType;
        protected int               _questTableLink;
        protected string            _eventTitleName;
        protected string            _eventDescription;
        protected int               _eventStartDay;
        protected int               _eventStartTime;
        protected int               _eventEndDay;
        protected int               _eventEndTime;
        
        public TableEventQuestData(string[] splitData)
        {
            // A row needs at least ten tab-separated fields; a shorter row throws
            // IndexOutOfRangeException, and any non-numeric number column makes Convert.ToInt32
            // throw.
            _no                         = Convert.ToInt32(splitData[0]);
            // Enum casts do not check that the value is defined, so an unknown number is stored
            // unchanged.
            _eventUIType                  = (EventUIType)Convert.ToInt32(splitData[1]);
            _eventType                  = (EventType)Convert.ToInt32(splitData[2]);
            _questTableLink             = Convert.ToInt32(splitData[3]);
            _eventTitleName             = splitData[4];
            _eventDescription           = splitData[5];
            // Start and end day and time are stored as raw integers; nothing in this class
            // interprets or compares them.
            _eventStartDay              = Convert.ToInt32(splitData[6]);
            _eventStartTime             = Convert.ToInt32(splitData[7]);
            _eventEndDay                = Convert.ToInt32(splitData[8]);
            _eventEndTime               = Convert.ToInt32(splitData[9]);
        }
        
        public int no { get { return _no; } }
        public EventUIType eventUIType { get { return _eventUIType; } }
        public EventType eventType { get { return _eventType; } }
        public int questTableLink { get { return _questTableLink; } }
        public string eventTitleName { get { return _eventTitleName; } }
        public string eventDescription { get { return _eventDescription; } }
        public int eventStartDay { get { return _eventStartDay; } }
        public int eventStartTime { get { return _eventStartTime; } }
        public int eventEndDay { get { return _eventEndDay; } }
        public int eventEndTime { get { return _eventEndTime; } }

        /// <summary>
        /// The first localized column becomes the title and the second the description; a localized
        /// row with fewer than two columns after its key throws ArgumentOutOfRangeException here.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _eventTitleName = localizeString[0];
            _eventDescription = localizeString[1];
        }
    }
     
    class TableEventQuest : TableSingleton<TableEventQuest>
    {
        private LocalizingNations              _localize;
        /// <summary>
        /// Rebuilt from the current nation's localized sheet on each reload, and used there to
        /// catch repeated keys.
        /// </summary>
        private Dictionary<int, List<string>>   _stringSheet    = new Dictionary<int, List<string>>();
        private Dictionary<int, TableEventQuestData>  _sheet      = new Dictionary<int, TableEventQuestData>();
        public TableEventQuest()
        {
            string resourcePath = "tabledata/1105_EventQuest";

            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);
            string[] sheetData = textSheet.text.Split('\n');

            for (int i = 1; i < sheetData.Length; ++i) // 1줄은 스킵
            {
                // Anything from the first carriage return onward is dropped, so CRLF files split
                // into the same fields as LF files.
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');

                // A blank line, such as the one after a final newline, yields a single field and
                // is skipped.
                if (splitData.Length <= 1)
                    continue;

                TableEventQuestData data = new TableEventQuestData(splitData);
                // A repeated key makes Dictionary.Add throw ArgumentException, which aborts
                // construction.
                _sheet.Add(data.no, data);
            }

            // Has to follow the loop, because every localized row is written into the _sheet entry
            // with the same key.
            ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
        }

        public LocalizingNations localize           { get { return _localize; } }
        public static int GetTableCount()           { return instance._sheet.Count; }
        public static TableEventQuestData GetData(int tableNo)
        {
            // Returns null for an unknown key; the getters below log the key and then let the
            // indexer throw KeyNotFoundException.
            if (!instance._sheet.ContainsKey(tableNo))
                return null;
            return instance._sheet[tableNo];
        }
        public static Dictionary<int, TableEventQuestData> GetSheet()     { return instance._sheet; }
        public static int GetNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].no;
        }
        public static EventUIType GetEventUIType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].eventUIType;
        }
        public static EventType GetEventType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].eventType;
        }
        public static int GetQuestTableLink(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].questTableLink;
        }
        public static string GetEventTitleName(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // Reloads when the language setting changed since the last load, so the title comes
            // from the current nation's sheet.
            if (instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
                instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
            return instance._sheet[tableNo].eventTitleName;
        }
        public static string GetEventDescription(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // Performs the same language check as the title getter, so either read can trigger the
            // reload for both fields.
            if (instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
                instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
            return instance._sheet[tableNo].eventDescription;
        }
        public static int GetEventStartDay(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].eventStartDay;
        }
        public static int GetEventStartTime(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].eventStartTime;
        }
        public static int GetEventEndDay(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].eventEndDay;
        }
        public static int GetEventEndTime(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].eventEndTime;
        }
        
        public void ReloadStringSheet(LocalizingNations nation)
        {
            // _localize starts at the enum's default value, so if the first requested nation
            // equals that default this returns at once and the base-table title and description
            // stay in place.
            if (_localize == nation)
                return;
            
            _localize = nation;
            // Cleared first so the repeated-key check covers only the rows of the nation being
            // loaded.
            _stringSheet.Clear();
            
            // The nation's enum name is appended, so each nation needs its own asset under
            // tabledatalocalize.
            string resourcePath = "tabledatalocalize/1105_EventQuest_" + nation.ToString();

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
                    // skipped instead of aborting the reload.
                    no = Convert.ToInt32(splitData[0]);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("[TableEventQuestData] ReloadStringSheet Exception, Message = " + e.Message + " Line = " + i);
                    continue;
                }

                List<string> localizeStringList = new List<string>();
                for (int j = 1; j < splitData.Length; ++j)
                {
                    // Turns the two characters backslash and n into a real newline, so a single
                    // cell can hold multi-line description text.
                    localizeStringList.Add(splitData[j].Replace("\\n", "\n"));
                }

                if (_stringSheet.ContainsKey(no))
                {
                    // A repeated key is logged, and the Add below then throws ArgumentException.
                    Debug.LogError("[TableEventQuestData] ReloadStringSheet, 1105_EventQuest_" + nation.ToString() + " has same key. Key= " + no);
                }

                _stringSheet.Add(no, localizeStringList);

                // The key must also exist in the base table, or this indexer throws
                // KeyNotFoundException.
                _sheet[no].ChangeLocalizeData(localizeStringList);
            }
        }
    }
}
