/*
 * Loads the tab-separated tutorial AI table into a dictionary keyed by each row's number, then
 * overlays localized strings for the current language, and serves each column through static
 * getters on the shared instance. The constructor parses the base sheet first and only then calls
 * ReloadStringSheet, because the reload writes into rows that must already exist in _sheet.
 * GetAiName compares the cached language with StringTableLoader's current one and reloads when
 * they differ before reading, so a language switch reaches the name at its next lookup. The other
 * column getters read whatever values the rows hold. Per-column getters log a missing key and then
 * index anyway, while GetData returns null instead.
 */
using System;
using System.Collections.Generic;

namespace QUADABEX
{    
	    
	        
	//----------------------------------------
	// Generic Script - Table
	//----------------------------------------
    internal class TableTutorialAI : TableSingleton<TableTutorialAI>
    {        
        /// <summary>
        /// Language of the strings last overlaid onto the rows; ReloadStringSheet compares against
        /// it to skip reloading the same language.
        /// </summary>
        LocalizingNations _localize;

		/// <summary>
		/// Localized values per row number, in column order after the key; cleared and refilled on
		/// each language change.
		/// </summary>
		private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
		/// <summary>
		/// Parsed rows keyed by their no value; a duplicate number in the base sheet makes Add
		/// throw ArgumentException and stops construction.
		/// </summary>
		private Dictionary<int, TableTutorialAIData> _sheet = new Dictionary<int, TableTutorialAIData>();

		public LocalizingNations localize
        {
            get { return _localize; }
        }
        
		public TableTutorialAI()
        {
			string fileName = "tabledata/703_TutorialAI";
			
			UnityEngine.TextAsset text = ResourceLoader.LoadResource<UnityEngine.TextAsset>(fileName, true);
			// Splitting on '\n' leaves a trailing '\r' on each line of a CRLF sheet, which the
			// loop strips below.
			string[] data = text.text.Split('\n');
			
			// Starts at 1 to skip the header row.
			for (int i = 1; i < data.Length; ++i)
			{
				// Keeps only the text before the first '\r'; for example "5\tScout\r" gives
				// "5\tScout", which then splits into ["5", "Scout"].
				string[] splitEnterData = data[i].Split('\r');
				string[] splitData = splitEnterData[0].Split('\t');
				// Blank lines, such as the empty piece after a final newline, yield a single field
				// and are skipped.
				if (splitData.Length <= 1)
					continue;
				TableTutorialAIData tableData = new TableTutorialAIData(splitData);
				_sheet.Add(tableData.no, tableData);
			}

            // Must follow the parse loop, because ReloadStringSheet indexes _sheet by each
            // localized key.
            ReloadStringSheet(StringTableLoader.instance.localizing);
		}

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableTutorialAIData GetData(int tableNo)
        {
			// Unlike the per-column getters, a missing key returns null without logging, so
			// callers can probe for rows.
			if (!instance._sheet.ContainsKey(tableNo))
				return null;
			return instance._sheet[tableNo];
        }

		public static Dictionary<int, TableTutorialAIData> GetSheet()
		{
			// Returns the live dictionary, not a copy, so a caller that adds or removes entries
			// changes what every getter sees.
			return instance._sheet;
		}

        public static int GetNo(int tableNo)
        {
			// The log does not return: a missing key still reaches the indexer, which throws
			// KeyNotFoundException. The other per-column getters follow the same pattern.
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].no;
        }

        public static string GetAiName(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			// Reloads when the global language has changed since the last overlay, so the name
			// returned matches the current language.
			if (instance.localize != StringTableLoader.instance.localizing)
                instance.ReloadStringSheet(StringTableLoader.instance.localizing);
			return instance._sheet[tableNo].aiName;
        }

        public static int GetAITrophymin(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].aITrophymin;
        }

        public static int GetAITrophymax(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].aITrophymax;
        }

        public static int GetAITrophyMinusPermissibleRange(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].aITrophyMinusPermissibleRange;
        }

        public static int GetAITrophyPlusPermissibleRange(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].aITrophyPlusPermissibleRange;
        }

        public static MapSelectType GetMapSelectType(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].mapSelectType;
        }

		public static LadderTier GetMapData(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].mapData;
        }

        public static int GetTutorialBattleAICondition(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].tutorialBattleAICondition;
        }

        public static int GetAICastleRevise(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].aICastleRevise;
        }

        public static int GetAIGuardianRevise(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].aIGuardianRevise;
        }

        public static int GetWinCondition(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].winCondition;
        }

        public static int GetAIEmoticon(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].aIEmoticon;
        }

        public static LVCalibrationType GetLVCalibrationType(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].lVCalibrationType;
        }

        public static int GetCalibrationData(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].calibrationData;
        }

        public static int GetInitMana(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].initMana;
        }

        public static int GetLimitTime(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].limitTime;
        }

        public static int GetAIFunctionData(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].aIFunctionData;
        }

        public static List<LineType> GetSummonLineList(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].summonLineList;
        }

        public static LineType GetSummonLineByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            // order indexes the row's list directly; a value outside 0 to Count-1 throws
            // ArgumentOutOfRangeException.
            return instance._sheet[tableNo].summonLineList[order];
        }

        public static List<int> GetSummonTimeList(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].summonTimeList;
        }

        public static int GetSummonTimeByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].summonTimeList[order];
        }

        public static List<int> GetUnitNoLinkList(int tableNo)
        {
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].unitNoLinkList;
        }

        public static int GetUnitNoLinkByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].unitNoLinkList[order];
        }

        /// <summary>
        /// Overwrites localized values for every row listed in the localized sheet for nation; rows
        /// absent from that sheet keep their previous text.
        /// </summary>
        public void ReloadStringSheet(LocalizingNations nation)
        {
            // A nation equal to the last overlay means the rows already hold these strings.
            if (_localize == nation)
                return;
            // Recorded before loading, so any later call for the same nation returns early.
            _localize = nation;
            _stringSheet.Clear();
            // The resource name joins the base sheet name with the enum name of nation.
            string fileName = "tabledatalocalize/703_TutorialAI_" + nation.ToString();
			
			UnityEngine.TextAsset text = ResourceLoader.LoadResource<UnityEngine.TextAsset>(fileName, true);
			string[] data = text.text.Split('\n');
			
			for (int i = 1; i < data.Length; ++i)
			{
				string[] splitEnterData = data[i].Split('\r');
				string[] splitData = splitEnterData[0].Split('\t');
				if (splitData.Length <= 1)
					continue;

                // A key that is not an integer is logged with its line index and the row is
                // skipped, so one bad row does not stop the reload.
                int key = 0;
                try
                {
                    key = Convert.ToInt32(splitData[0]);

                }
                catch (Exception error)
                {
                    Debug.LogError("[TableTutorialAIData] ReloadStringSheet Exception, Message = " + error.Message + " Line = " + i);
                    continue;
                }

                List<string> valueList = new List<string>();
                // Values start at column 1 because column 0 is the key; the two-character sequence
                // backslash-n in a cell becomes a real newline, so "Hi\\nthere" shows on two
                // lines.
                for (int j = 1; j < splitData.Length; ++j)
                    valueList.Add(splitData[j].Replace("\\n", "\n"));

                // A repeated key is logged, and the Add that follows then throws ArgumentException
                // for it.
                if (_stringSheet.ContainsKey(key))
                {
                    Debug.LogError("[TableTutorialAIData] ReloadStringSheet, 703_TutorialAI_" + nation.ToString() + " has same key. Key= " + key);
                }
                _stringSheet.Add(key, valueList);
                // Every key here must also exist in the base sheet; a key found only in the
                // localized sheet makes the indexer throw KeyNotFoundException.
                _sheet[key].ChangeLocalizeData(valueList);
			}
        }
    }
}
