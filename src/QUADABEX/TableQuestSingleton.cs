/*
 * Loads the quest list, one row per quest, into a dictionary keyed by quest number. Each row holds
 * a type, a title, a sort order, a beginning detail number, and reset, target and repeat settings.
 * The constructor parses the base file and then applies the localized title file for
 * StringTableLoader's current locale. GetQuestTitle reloads that file when the locale has changed,
 * and the other getters read fields directly. Localized text replaces _questTitle inside the row
 * objects, so the dictionary and rows already handed out see the change.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX {
	public class TableQuestData
	{
		protected int							_no;
		protected QuestType						_questType;
		protected string						_questTitle;
		protected int							_questOrder;
		protected int							_beginDetailNo;
		protected QuestCountResetType			_questCountReset;
		protected QuestTargetType				_questTargetType;
		protected RepeatType					_repeatType;

		/// <summary>
		/// Needs at least 8 tab columns. Each numeric column must parse, or Convert.ToInt32 throws
		/// FormatException, which the load loop does not catch.
		/// </summary>
		public TableQuestData(string[] splitData)
		{
			_no = System.Convert.ToInt32(splitData[0]);
			// Enum fields are cast straight from the int, so a number with no matching member is
			// stored without error.
			_questType = (QuestType)System.Convert.ToInt32(splitData[1]);
			_questTitle = splitData[2];
			_questOrder = System.Convert.ToInt32(splitData[3]);
			_beginDetailNo = System.Convert.ToInt32(splitData[4]);
			_questCountReset = (QuestCountResetType)System.Convert.ToInt32(splitData[5]);
			_questTargetType = (QuestTargetType)System.Convert.ToInt32(splitData[6]);
			_repeatType = (RepeatType)System.Convert.ToInt32(splitData[7]);
		}

		public int			no			{ get { return _no; } }
		public QuestType	questType	{ get { return _questType; } }
		public string	questTitle	{ get { return _questTitle; } }
		public int			questOrder	{ get { return _questOrder; } }
		public int			beginDetailNo	{ get { return _beginDetailNo; } }
		public QuestCountResetType	questCountReset	{ get { return _questCountReset; } }
		public QuestTargetType	questTargetType	{ get { return _questTargetType; } }
		public RepeatType	repeatType	{ get { return _repeatType; } }
		public void ChangeLocalizeData(List<string> localizeString)
		{
			// Only the title is localized; the first localized column replaces it in place.
			_questTitle = localizeString[0];
		}
	}

	class TableQuest : TableSingleton<TableQuest>
	{
		LocalizingNations _localize;

		Dictionary<int, List<string>>				_stringSheet = new Dictionary<int, List<string>>();
		Dictionary<int, TableQuestData>		_sheet = new Dictionary<int, TableQuestData>();


		public TableQuest() {
			string path = "tabledata/" + @"601_Quest";
			TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(path, true);
			string[] lines = textAsset.text.Split('\n');
			// Index 0 is the header row. '\r' is split off to handle CRLF files, and rows with
			// fewer than two tab fields are skipped.
			for (int i = 1; i < lines.Length; i++) {
				string[] fields = lines[i].Split('\r');
				string[] data = fields[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TableQuestData newData = new TableQuestData(data);
				// Add throws ArgumentException if two rows share a quest number.
				_sheet.Add(newData.no, newData);
			}

			// LocalizeData
			ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
		}

		public LocalizingNations localize			{ get { return _localize; } }

		public static int GetTableCount()
		{
			return TableQuest.instance._sheet.Count;
		}

		public static TableQuestData GetData(int tableNo)
		{
			// The only lookup that returns null for an unknown number; the named getters log and
			// then throw KeyNotFoundException.
			if (TableQuest.instance._sheet.ContainsKey(tableNo) == false)
				return null;

			return TableQuest.instance._sheet[tableNo];
		}

		public static Dictionary<int, TableQuestData> GetSheet()
		{
			return TableQuest.instance._sheet;
		}


		public static int GetNo(int tableNo)
		{
			if (TableQuest.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuest.instance._sheet[tableNo].no;
		}

		public static QuestType GetQuestType(int tableNo)
		{
			if (TableQuest.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuest.instance._sheet[tableNo].questType;
		}

		public static string GetQuestTitle(int tableNo)
		{
			if (TableQuest.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			// Applies a pending language change before reading, so the returned title is in the
			// current locale.
			if (TableQuest.instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
				TableQuest.instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);

			return TableQuest.instance._sheet[tableNo].questTitle;
		}

		public static int GetQuestOrder(int tableNo)
		{
			if (TableQuest.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuest.instance._sheet[tableNo].questOrder;
		}

		public static int GetBeginDetailNo(int tableNo)
		{
			if (TableQuest.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuest.instance._sheet[tableNo].beginDetailNo;
		}

		public static QuestCountResetType GetQuestCountReset(int tableNo)
		{
			if (TableQuest.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuest.instance._sheet[tableNo].questCountReset;
		}

		public static QuestTargetType GetQuestTargetType(int tableNo)
		{
			if (TableQuest.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuest.instance._sheet[tableNo].questTargetType;
		}

		public static RepeatType GetRepeatType(int tableNo)
		{
			if (TableQuest.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuest.instance._sheet[tableNo].repeatType;
		}

		public void ReloadStringSheet(LocalizingNations nation)
		{
			// Skips work when nation is already applied. Since _localize begins at the enum
			// default, a current locale equal to that default is not loaded by the constructor.
			if (_localize == nation)
				return;
			_localize = nation;

			_stringSheet.Clear();

			string path = "tabledatalocalize/" + @"601_Quest_" + nation.ToString();
			TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(path, true);
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; i++) {
				string[] fields = lines[i].Split('\r');
				string[] data = fields[0].Split('\t');
				if (data.Length <= 1)
					continue;

				int tableNo = 0;
				try {
					// A non-numeric key is logged with its line index, and the row is skipped.
					tableNo = System.Convert.ToInt32(data[0]);
				}
				catch (System.Exception e) {
					Debug.LogError("[TableQuestData] ReloadStringSheet Exception, Message = " + e.Message + " Line = " + i);
					continue;
				}

				List<string> localizeString = new List<string>();
				for (int j = 1; j < data.Length; j++)
					localizeString.Add(data[j].Replace(@"\n", "\n"));
				if (_stringSheet.ContainsKey(tableNo))
					Debug.LogError("[TableQuestData] ReloadStringSheet, 601_Quest_" + nation.ToString() + " has same key. Key= " + tableNo);
				_stringSheet.Add(tableNo, localizeString);
				// A localized number absent from the base table throws KeyNotFoundException, and
				// any rows after it stay in the old language.
				_sheet[tableNo].ChangeLocalizeData(localizeString);
			}
		}
	}
}
