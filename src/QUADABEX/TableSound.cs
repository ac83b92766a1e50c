/*
 * Loads the sound table from a tab-separated resource into TableSoundData rows keyed by no. It
 * then replaces each row's BGM title with text from the per-nation resource for the
 * StringTableLoader's current language. The TableSound singleton parses the rows in its
 * constructor and calls ReloadStringSheet once. GetBGMTitle checks the nation again on every call
 * and reloads when it has changed, while the other getters read the cached sheet directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace QUADABEX
{
	public class TableSoundData
	{
		protected int _no;
		/// <summary>
		/// Kept as a plain int, while the tier column next to it is cast to an enum.
		/// </summary>
		protected int _soundUseType;
		protected LadderTier _bGMActivateTier;
		protected string _bGMResourceName;
		protected string _bGMTitle;

		/// <summary>
		/// Needs at least five columns. Missing columns throw IndexOutOfRangeException, and
		/// non-numeric values in columns 0 to 2 throw FormatException.
		/// </summary>
		public TableSoundData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_soundUseType = Convert.ToInt32(splitData[1]);
			_bGMActivateTier = (LadderTier)Convert.ToInt32(splitData[2]);
			_bGMResourceName = splitData[3];
			_bGMTitle = splitData[4];
		}

		public int no
		{
			get { return _no; }
		}

		public int soundUseType
		{
			get { return _soundUseType; }
		}

		public LadderTier bGMActivateTier
		{
			get { return _bGMActivateTier; }
		}

		public string bGMResourceName
		{
			get { return _bGMResourceName; }
		}

		public string bGMTitle
		{
			get { return _bGMTitle; }
		}

		/// <summary>
		/// Uses only the first localized column, which replaces the title; any extra columns are
		/// ignored.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			_bGMTitle = localizeString[0];
		}
	}

	class TableSound : TableSingleton<TableSound>
	{
		private LocalizingNations _localize;
		private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
		private Dictionary<int, TableSoundData> _sheet = new Dictionary<int, TableSoundData>();

		public TableSound()
		{
			string resourcePath = "tabledata/1401_Sound";

			TextAsset csv = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);

			// Parses the same way as the other tables: row 0 is skipped as a header, carriage
			// returns are cut off, lines with one column or fewer are skipped, and a duplicate no
			// throws on Add.
			string[] rowData = csv.text.Split('\n');

			for(int rowNumber = 1 ; rowNumber < rowData.Length ; ++rowNumber)
			{
				string[] row = rowData[rowNumber].Split('\r');
				string[] columnData = row[0].Split('\t');

				if(columnData.Length <= 1)
				{
					continue;
				}

				TableSoundData element = new TableSoundData(columnData);
				_sheet.Add(element.no, element);
			}

			ReloadStringSheet( TableSingleton<StringTableLoader>.instance.localizing );
		}

		public LocalizingNations localize{ get { return _localize; } }

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableSoundData GetData(int tableNo)
		{
			if( instance._sheet.ContainsKey(tableNo) == false )
			{
				return null;
			}
			else
			{
				return instance._sheet[tableNo];
			}
		}

		public static Dictionary<int, TableSoundData> GetSheet()
		{
			return instance._sheet;
		}

		/// <summary>
		/// As with every per-field getter here, a missing key is logged and the indexer then throws
		/// KeyNotFoundException.
		/// </summary>
		public static int GetNo(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].no;
		}

		public static int GetSoundUseType(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].soundUseType;
		}

		public static LadderTier GetBGMActivateTier(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].bGMActivateTier;
		}

		public static string GetBGMResourceName(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].bGMResourceName;
		}

		public static string GetBGMTitle(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			// The title is the only localized field, so this is the only getter that checks for a
			// nation change before reading.
			if( instance.localize != TableSingleton<StringTableLoader>.instance.localizing )
			{
				instance.ReloadStringSheet( TableSingleton<StringTableLoader>.instance.localizing );
			}

			return instance._sheet[tableNo].bGMTitle;
		}

		/// <summary>
		/// Does nothing when nation matches the loaded one. Otherwise it loads
		/// tabledatalocalize/1401_Sound_ plus the nation name, logs and skips rows whose key is not
		/// numeric, and lets duplicate keys or keys missing from _sheet throw.
		/// </summary>
		public void ReloadStringSheet(LocalizingNations nation)
		{
			if( _localize == nation )
			{
				return;
			}

			_localize = nation;
			_stringSheet.Clear();

			string resourcePath = "tabledatalocalize/1401_Sound_" + nation.ToString();

			TextAsset csv = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);

			string[] rowData = csv.text.Split('\n');

			for(int rowNumber = 1 ; rowNumber < rowData.Length ; ++rowNumber)
			{
				string[] row = rowData[rowNumber].Split('\r');
				string[] columnData = row[0].Split('\t');

				if(columnData.Length <= 1)
				{
					continue;
				}

				int key = 0;

				try
				{
					key = Convert.ToInt32(columnData[0]);
				}
				catch(Exception exception)
				{
					Debug.LogError("[TableSoundData] ReloadStringSheet Exception, Message = " + exception.Message + " Line = " + rowNumber);
					continue;
				}

				List<string> localString = new List<string>();

				for(int i = 1 ; i < columnData.Length ; ++i)
				{
					// Turns each literal backslash-n sequence in the text into a real newline.
					localString.Add(columnData[i].Replace("\\n", "\n"));
				}

				if(_stringSheet.ContainsKey(key) )
				{
					Debug.LogError("[TableSoundData] ReloadStringSheet, 1401_Sound_" + nation.ToString() + " has same key. Key= " + key);
				}

				_stringSheet.Add(key, localString);
				_sheet[key].ChangeLocalizeData(localString);
			}
		}
	}
}
