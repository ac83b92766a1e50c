/*
 * Loads the stage table from a tab-separated text resource into TableStageData rows keyed by stage
 * number, then overlays names and season descriptions from a per-language resource. The
 * constructor parses the base rows first and calls ReloadStringSheet last, because the localized
 * rows are written into rows that must already exist. The text getters compare the loaded language
 * with StringTableLoader's current one and reload when it differs. Per-LadderTier tile counts
 * treat the tier's integer value as a stage number, are computed on first request and are cached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;



namespace QUADABEX
{
	/// <summary>
	/// One parsed stage row. Fields come from fixed column positions 0 to 40, so the resource must
	/// have at least 41 tab-separated columns or the constructor throws IndexOutOfRangeException.
	/// Numeric columns go through Convert and throw FormatException on non-numeric text.
	/// </summary>
	public class TableStageData
	{
		protected int _no;
		protected string _name;
		protected IPType _iPType;
		protected string _mapResourceName;
		protected string _mapLineResourceName;
		protected string _mapStartSound;
		protected string _mapMainSound;
		protected float _baseMana;
		protected float _maxMana;
		protected int _inGameBattleTime;
		protected float _increaseMana;
		protected int _inGameBattleBurningTime;
		protected float _burningIncreaseMana;
		protected string _mapTimeAttackSound;
		/// <summary>
		/// Holds zero, one or two entries, because columns 14 and 15 are each added only when they
		/// are not the literal "-1".
		/// </summary>
		protected List<string> _seasonDescriptionList = new List<string>();
		protected int _tileSize;
		protected int _plunderNormalSetting;
		protected int _plunderHardSetting;
		protected int _plunderHellSetting;
		/// <summary>
		/// These three lists come from seven column triples (tile count, placement unit, tile-init
		/// table) in columns 20 to 40. Each list skips its own "-1" cells, so the lists can differ
		/// in length.
		/// </summary>
		protected List<int> _tileCountList = new List<int>();
		protected List<int> _placementUnitList = new List<int>();
		protected List<int> _tileInitTableList = new List<int>();
		
		public TableStageData (string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_name = splitData[1];
			_iPType = (IPType)Convert.ToInt32(splitData[2]);
			_mapResourceName = splitData[3];
			_mapLineResourceName = splitData[4];
			_mapStartSound = splitData[5];
			_mapMainSound = splitData[6];
			_baseMana = Convert.ToSingle(splitData[7]);
			_maxMana = Convert.ToSingle(splitData[8]);
			_inGameBattleTime = Convert.ToInt32(splitData[9]);
			_increaseMana = Convert.ToSingle(splitData[10]);
			_inGameBattleBurningTime = Convert.ToInt32(splitData[11]);
			_burningIncreaseMana = Convert.ToSingle(splitData[12]);
			_mapTimeAttackSound = splitData[13];
			// The comparison is an exact string match, so " -1" or "-1.0" would be kept as a
			// description.
			if(splitData[14] != "-1"){ _seasonDescriptionList.Add(splitData[14]); }
			if(splitData[15] != "-1"){ _seasonDescriptionList.Add(splitData[15]); }
			_tileSize = Convert.ToInt32(splitData[16]);
			_plunderNormalSetting = Convert.ToInt32(splitData[17]);
			_plunderHardSetting = Convert.ToInt32(splitData[18]);
			_plunderHellSetting = Convert.ToInt32(splitData[19]);
			// Example: if columns 20, 23 and 26 hold 10, "-1" and 8, tileCountList becomes [10,
			// 8]. Index 1 is then the third triple's count, not the second's, and it need not line
			// up with index 1 of the other two lists.
			if(splitData[20] != "-1") { _tileCountList.Add(Convert.ToInt32(splitData[20])); }
			if(splitData[21] != "-1") { _placementUnitList.Add(Convert.ToInt32(splitData[21])); }
			if(splitData[22] != "-1") { _tileInitTableList.Add(Convert.ToInt32(splitData[22])); }
			if(splitData[23] != "-1") { _tileCountList.Add(Convert.ToInt32(splitData[23])); }
			if(splitData[24] != "-1") { _placementUnitList.Add(Convert.ToInt32(splitData[24])); }
			if(splitData[25] != "-1") { _tileInitTableList.Add(Convert.ToInt32(splitData[25])); }
			if(splitData[26] != "-1") { _tileCountList.Add(Convert.ToInt32(splitData[26])); }
			if(splitData[27] != "-1") { _placementUnitList.Add(Convert.ToInt32(splitData[27])); }
			if(splitData[28] != "-1") { _tileInitTableList.Add(Convert.ToInt32(splitData[28])); }
			if(splitData[29] != "-1") { _tileCountList.Add(Convert.ToInt32(splitData[29])); }
			if(splitData[30] != "-1") { _placementUnitList.Add(Convert.ToInt32(splitData[30])); }
			if(splitData[31] != "-1") { _tileInitTableList.Add(Convert.ToInt32(splitData[31])); }
			if(splitData[32] != "-1") { _tileCountList.Add(Convert.ToInt32(splitData[32])); }
			if(splitData[33] != "-1") { _placementUnitList.Add(Convert.ToInt32(splitData[33])); }
			if(splitData[34] != "-1") { _tileInitTableList.Add(Convert.ToInt32(splitData[34])); }
			if(splitData[35] != "-1") { _tileCountList.Add(Convert.ToInt32(splitData[35])); }
			if(splitData[36] != "-1") { _placementUnitList.Add(Convert.ToInt32(splitData[36])); }
			if(splitData[37] != "-1") { _tileInitTableList.Add(Convert.ToInt32(splitData[37])); }
			if(splitData[38] != "-1") { _tileCountList.Add(Convert.ToInt32(splitData[38])); }
			if(splitData[39] != "-1") { _placementUnitList.Add(Convert.ToInt32(splitData[39])); }
			if(splitData[40] != "-1") { _tileInitTableList.Add(Convert.ToInt32(splitData[40])); }
		}
		
		public int no { get { return _no; } }//SysStage NO
		public string name { get { return _name; } }
		public IPType iPType { get { return _iPType; } }
		public string mapResourceName { get { return _mapResourceName; } }
		public string mapLineResourceName { get { return _mapLineResourceName; } }
		public string mapStartSound { get { return _mapStartSound; } }
		public string mapMainSound { get { return _mapMainSound; } }
		public float baseMana { get { return _baseMana; } }//시작시 유저 마나 비율
		public float maxMana { get { return _maxMana; } }//유저 최대 마나
		public int inGameBattleTime { get { return _inGameBattleTime; } }//인게임 전투 시간
		public float increaseMana { get { return _increaseMana; } }//시간당 마나 증가량
		public int inGameBattleBurningTime { get { return _inGameBattleBurningTime; } }//인게임 전투 버닝 시간
		public float burningIncreaseMana { get { return _burningIncreaseMana; } }//버닝상태일때 시간당 마나 증가량
		public string mapTimeAttackSound { get { return _mapTimeAttackSound; } }
		/// <summary>
		/// Returns the live list, which ChangeLocalizeData overwrites in place, so a caller holding
		/// it sees later language changes.
		/// </summary>
		public List<string> seasonDescriptionList { get { return _seasonDescriptionList; } }
		public int tileSize { get { return _tileSize; } }
		public int plunderNormalSetting { get { return _plunderNormalSetting; } }
		public int plunderHardSetting { get { return _plunderHardSetting; } }
		public int plunderHellSetting { get { return _plunderHellSetting; } }
		public List<int> tileCountList { get { return _tileCountList; } }
		public List<int> placementUnitList { get { return _placementUnitList; } }
		public List<int> tileInitTableList { get { return _tileInitTableList; } }

        /// <summary>
        /// Expects the localized row without its key: index 0 is the name, and indices 1 and 2
        /// replace the season descriptions that exist. Example: a stage with one description reads
        /// indices 0 and 1 and ignores index 2. A stage with two descriptions needs at least three
        /// entries or the indexer throws.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _name = localizeString[0];
            if (_seasonDescriptionList.Count > 0)
            {
                _seasonDescriptionList[0] = localizeString[1];
            }
            if (_seasonDescriptionList.Count > 1)
            {
                _seasonDescriptionList[1] = localizeString[2];
            }
        }
	}
	
	/// <summary>
	/// Singleton holding the parsed stages, the currently loaded language, and lazily filled
	/// tile-count caches. All static methods go through the singleton instance.
	/// </summary>
	internal class TableStage : TableSingleton<TableStage>
	{
		private LocalizingNations _localize;
		/// <summary>
		/// Raw localized rows keyed by stage number, rebuilt on each language change. The values
		/// passed to ChangeLocalizeData are what update the rows.
		/// </summary>
		Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
		
		private Dictionary<int, TableStageData> _sheet = new Dictionary<int, TableStageData>();
		
		public TableStage()
		{
			string path = "tabledata/210_Stage";
			TextAsset xmlText = ResourceLoader.LoadResource<TextAsset>(path, true);
			string[] lines = xmlText.text.Split('\n');
			
			// Starting at 1 skips the header line. Cutting at '\r' makes CRLF files parse like LF
			// files. Rows with one field or fewer, such as a trailing empty line, are skipped.
			for(int i = 1; i < lines.Length; i++)
			{
				string[] lineSplit = lines[i].Split('\r');
				string[] values = lineSplit[0].Split('\t');
				
				if(values.Length <= 1) continue;
				
				TableStageData newData = new TableStageData(values);
				_sheet.Add(newData.no, newData);
			}
			
			// Runs after the loop because ReloadStringSheet writes into _sheet entries by key.
			ReloadStringSheet (TableSingleton<StringTableLoader>.instance.localizing);
		}
		
		
		
		public LocalizingNations localize { get { return _localize; } }
		public static int GetTableCount(){ return instance._sheet.Count; }

		/// <summary>
		/// The only lookup that returns null for a missing key instead of throwing. It does not
		/// trigger a language reload, so the name it exposes may lag until GetName or a season
		/// getter runs.
		/// </summary>
		public static TableStageData GetData(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false) return null;
			
			return instance._sheet[tableNo];
		}
		
		/// <summary>
		/// Returns the live dictionary, so changes made by callers alter the table for every other
		/// reader.
		/// </summary>
		public static Dictionary<int, TableStageData> GetSheet()
		{
			return instance._sheet;
		}
		
		/// <summary>
		/// Each Get* accessor below follows this pattern: a missing key is logged, then the
		/// dictionary indexer throws KeyNotFoundException.
		/// </summary>
		public static int GetNo(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].no;
		}
		
		public static string GetName(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			// Reloads localized text when the loader's language has changed since the last load,
			// so the returned name matches the current language.
			if(TableSingleton<TableStage>.instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
				TableSingleton<TableStage>.instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
			
			return instance._sheet[tableNo].name;
		}
		
		public static IPType GetIPType(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].iPType;
		}
		
		public static string GetMapResourceName(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].mapResourceName;
		}
		
		public static string GetMapLineResourceName(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].mapLineResourceName;
		}
		
		public static string GetMapStartSound(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].mapStartSound;
		}
		
		public static string GetMapMainSound(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].mapMainSound;
		}
		
		public static float GetBaseMana(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].baseMana;
		}
		
		public static float GetMaxMana(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].maxMana;
		}
		
		public static int GetInGameBattleTime(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].inGameBattleTime;
		}
		
		public static float GetIncreaseMana(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].increaseMana;
		}
		
		public static int GetInGameBattleBurningTime(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].inGameBattleBurningTime;
		}
		
		public static float GetBurningIncreaseMana(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].burningIncreaseMana;
		}
		
		public static string GetMapTimeAttackSound(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].mapTimeAttackSound;
		}
		
		public static List<string> GetSeasonDescriptionList(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			if(TableSingleton<TableStage>.instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
				TableSingleton<TableStage>.instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
			
			return instance._sheet[tableNo].seasonDescriptionList;
		}
		
		public static string GetSeasonDescriptionByOrder(int tableNo, int order)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			if(TableSingleton<TableStage>.instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
				TableSingleton<TableStage>.instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
			
			// order indexes the compacted list, so valid values run from 0 to Count - 1, which is
			// at most 1.
			return instance._sheet[tableNo].seasonDescriptionList[order];
		}
		
		public static int GetTileSize(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].tileSize;
		}
		
		public static int GetPlunderNormalSetting(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].plunderNormalSetting;
		}
		
		public static int GetPlunderHardSetting(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].plunderHardSetting;
		}
		
		public static int GetPlunderHellSetting(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].plunderHellSetting;
		}
		
		public static List<int> GetTileCountList(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].tileCountList;
		}
		
		/// <summary>
		/// order counts only the triples whose tile-count cell was not "-1", as traced in the
		/// TableStageData constructor.
		/// </summary>
		public static int GetTileCountByOrder(int tableNo, int order)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].tileCountList[order];
		}
		
		public static List<int> GetPlacementUnitList(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].placementUnitList;
		}
		
		public static int GetPlacementUnitByOrder(int tableNo, int order)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].placementUnitList[order];
		}
		
		public static List<int> GetTileInitTableList(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].tileInitTableList;
		}
		
		public static int GetTileInitTableByOrder(int tableNo, int order)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].tileInitTableList[order];
		}
		
		/// <summary>
		/// Replaces localized names and season descriptions for every stage listed in the language
		/// file named by the nation. Stages absent from that file keep their previous text.
		/// </summary>
		public void ReloadStringSheet(LocalizingNations nation)
		{
			// _localize is updated before loading, so repeated calls for the same nation do
			// nothing. It starts at the enum's default value, so a first call with that value also
			// returns without loading.
			if(_localize == nation) return;
			_localize = nation;
			
			// Only the raw string cache is cleared. Rows not listed in the new file are not reset.
			_stringSheet.Clear();
			
			string path = "tabledatalocalize/210_Stage_" + nation.ToString();
			TextAsset xmlText = ResourceLoader.LoadResource<TextAsset>(path, true);
			string[] lines = xmlText.text.Split('\n');
			
			for(int i = 1; i < lines.Length; i++)
			{
				string[] lineSplit = lines[i].Split('\r');
				string[] values = lineSplit[0].Split('\t');
				
				if(values.Length <= 1) continue;
				
				// A first column that is not an integer is logged with its line index and the row
				// is skipped, so one bad row does not stop the rest from loading.
				int key = 0;
				
				try {
					key = Convert.ToInt32(values[0]);
				}catch(Exception e){
					Debug.LogError ("[TableStageData] ReloadStringSheet Exception, Message = " + e.Message + " Line = " + i);
					continue;
				}
				
				List<string> temp = new List<string>();
				
				for(int j = 1; j < values.Length; j++)
				{
					// The file stores line breaks as the two characters backslash and n. Here they
					// become real newlines. temp[0] is the name because column 0, the key, is not
					// copied.
					temp.Add(values[j].Replace("\\n", "\n"));
				}
				
				// A duplicate key is only logged here. The Add below throws ArgumentException for
				// it, which ends the reload partway.
				if(_stringSheet.ContainsKey(key) == true) {
					Debug.LogError("[TableStageData] ReloadStringSheet, 210_Stage_" + nation.ToString()
					               + " has same key. Key= " + key);
				}
				_stringSheet.Add(key, temp);
                // The key must exist in the base table, or the indexer throws
                // KeyNotFoundException.
                _sheet[key].ChangeLocalizeData(temp);
			}
		}

		/// <summary>
		/// Per-tier caches filled on first request and never cleared, so later edits to the base
		/// table through GetSheet are not reflected in cached counts.
		/// </summary>
		private Dictionary<LadderTier, int> _alliesFixedTileCountContainer = new Dictionary<LadderTier, int>();
		private Dictionary<LadderTier, int> _enemiesFixedTileCountContainer = new Dictionary<LadderTier, int>();
		private Dictionary<LadderTier, int> _totalTileCountContainer = new Dictionary<LadderTier, int>();
		
		public Dictionary<LadderTier, int> alliesFixedTileCountContainer { get { return _alliesFixedTileCountContainer; } }
		public Dictionary<LadderTier, int> enemiesFixedTileCountContainer { get { return _enemiesFixedTileCountContainer; } }
		public Dictionary<LadderTier, int> totalTileCountContainer { get { return _totalTileCountContainer; } }
		
		/// <summary>
		/// Example: 5 allied plus 4 enemy fixed tiles gives 9. Both parts are cached separately.
		/// </summary>
		public static int GetTotalFixedTileCount(LadderTier tierNo)
		{
			return GetAlliesFixedTileCount(tierNo) + GetEnemiesFixedTileCount(tierNo);
		}
		
		/// <summary>
		/// Counts team 1's fixed tiles across every tile-init table the stage lists. Example:
		/// tables with 3 and 2 team 1 entries give 5, which is then cached.
		/// </summary>
		public static int GetAlliesFixedTileCount(LadderTier tierNo)
		{
			if(TableSingleton<TableStage>.instance.alliesFixedTileCountContainer.ContainsKey(tierNo) == true)
			{
				return TableSingleton<TableStage>.instance.alliesFixedTileCountContainer[tierNo];
			}
			
			// The tier's integer value is used directly as a stage number, so a tier without a
			// matching stage row throws KeyNotFoundException after the log.
			List<int> tileInitTableList = GetTileInitTableList((int)tierNo);
			int count = 0;
			for(int i = 0; i < tileInitTableList.Count; i++)
			{
				int value = TableStageFixedTIleInit.GetTeam1FixedTileNoList(tileInitTableList[i]).Count;
				
				// Logged once per table on the first computation only, because later calls return
				// from the cache.
				Debug.LogWarning("#################Allies Tile Count : " + value);
				count += value;
			}
			
			// Add cannot collide here because the cache was checked at the top of the method.
			TableSingleton<TableStage>.instance.alliesFixedTileCountContainer.Add(tierNo, count);
			return count;
		}

		/// <summary>
		/// Mirrors GetAlliesFixedTileCount, but counts team 2's fixed tiles into its own cache.
		/// </summary>
		public static int GetEnemiesFixedTileCount(LadderTier tierNo)
		{
			if(TableSingleton<TableStage>.instance.enemiesFixedTileCountContainer.ContainsKey(tierNo) == true)
			{
				return TableSingleton<TableStage>.instance.enemiesFixedTileCountContainer[tierNo];
			}
			
			List<int> tileInitTableList = GetTileInitTableList((int)tierNo);
			int count = 0;
			for(int i = 0; i < tileInitTableList.Count; i++)
			{
				int value = TableStageFixedTIleInit.GetTeam2FixedTileNoList(tileInitTableList[i]).Count;
				
				Debug.LogWarning("#################Enemies Tile Count : " + value);
				count += value;
			}
			
			TableSingleton<TableStage>.instance.enemiesFixedTileCountContainer.Add(tierNo, count);
			return count;
		}

		/// <summary>
		/// Sums the stage's tile counts across all non-skipped triples. Example: [10, 12, 8] gives
		/// 30, cached for the tier. An empty list gives 0.
		/// </summary>
		public static int GetTotalTileCount(LadderTier tierNo)
		{
			if(TableSingleton<TableStage>.instance.totalTileCountContainer.ContainsKey(tierNo) == true)
			{
				return TableSingleton<TableStage>.instance.totalTileCountContainer[tierNo];
			}
			
			int count = 0;
			for(int i = 0; i < GetTileCountList((int)tierNo).Count; i++)
				count += GetTileCountList((int)tierNo)[i];
			
			TableSingleton<TableStage>.instance.totalTileCountContainer.Add(tierNo, count);
			return count;
		}
		
		/// <summary>
		/// Tiles left after the fixed ones. Example: 30 total minus 9 fixed gives 21. Nothing
		/// clamps the result, so it is negative if the fixed counts exceed the total.
		/// </summary>
		public static int GetTotalStarTileCount(LadderTier tierNo)
		{
			int count = GetTotalTileCount(tierNo) - GetTotalFixedTileCount(tierNo);
			return count;
		}
	}
}
