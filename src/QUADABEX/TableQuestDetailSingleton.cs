/*
 * Loads a quest-step table in which each row carries text, image paths, a link to the next step's
 * number, up to three reward slots and clear experience. Localized title and explanation text is
 * read from a per-language file. TableQuestDetail parses the base file in its constructor, then
 * calls ReloadStringSheet, which writes localized strings into the same row objects. Text getters
 * reload first when StringTableLoader's locale has changed. The other getters look rows up by
 * number and log an unknown key before indexing. GetQuestStepCount follows the link field from row
 * to row to count the steps in a chain.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX {
	public class TableQuestDetailData
	{
		protected int							_no;
		protected string						_questTitle;
		protected int							_questLinkTableNo;
		protected int							_questCount;
		protected QuestTargetPath				_questTargetPath;
		protected string						_eventImageRoute;
		protected string						_eventBackGround;
		protected string						_eventDescriptionImage;
		protected string						_imageRoute;
		protected List<string>					_itemImageNameList = new List<string>();
		protected List<string>					_imageStringColorList = new List<string>();
		protected List<int>						_itemCodeList = new List<int>();
		protected List<int>						_questRewardCountList = new List<int>();
		protected int							_questClearExp;
		protected string						_questExplanation;

		/// <summary>
		/// Needs at least 23 tab columns, or indexing throws IndexOutOfRangeException. Numeric
		/// columns that fail to parse throw FormatException, which the constructor's load loop does
		/// not catch.
		/// </summary>
		public TableQuestDetailData(string[] splitData)
		{
			_no = System.Convert.ToInt32(splitData[0]);
			_questTitle = splitData[1];
			_questLinkTableNo = System.Convert.ToInt32(splitData[2]);
			_questCount = System.Convert.ToInt32(splitData[3]);
			// The int is cast straight to QuestTargetPath. A number with no matching enum member
			// is kept as is, without any error.
			_questTargetPath = (QuestTargetPath)System.Convert.ToInt32(splitData[4]);
			_eventImageRoute = splitData[5];
			_eventBackGround = splitData[6];
			_eventDescriptionImage = splitData[7];
			_imageRoute = splitData[8];
			// Columns 9 to 21 hold three reward slots: image name, color, item code and reward
			// count. Column 11 (clear experience) sits inside the first slot. Only the exact text
			// "-1" marks an empty cell, and that cell is left out of its list.
			if (splitData[9] != "-1")
				_itemImageNameList.Add(splitData[9]);
			if (splitData[10] != "-1")
				_imageStringColorList.Add(splitData[10]);
			_questClearExp = System.Convert.ToInt32(splitData[11]);
			// Each list skips "-1" on its own, so lists line up index by index only when the sheet
			// empties whole slots. For example, slot 1 code "-1" with count "5" gives itemCodeList
			// [] but questRewardCountList [5].
			if (splitData[12] != "-1")
				_itemCodeList.Add(System.Convert.ToInt32(splitData[12]));
			if (splitData[13] != "-1")
				_questRewardCountList.Add(System.Convert.ToInt32(splitData[13]));
			if (splitData[14] != "-1")
				_itemImageNameList.Add(splitData[14]);
			if (splitData[15] != "-1")
				_imageStringColorList.Add(splitData[15]);
			if (splitData[16] != "-1")
				_itemCodeList.Add(System.Convert.ToInt32(splitData[16]));
			if (splitData[17] != "-1")
				_questRewardCountList.Add(System.Convert.ToInt32(splitData[17]));
			if (splitData[18] != "-1")
				_itemImageNameList.Add(splitData[18]);
			if (splitData[19] != "-1")
				_imageStringColorList.Add(splitData[19]);
			if (splitData[20] != "-1")
				_itemCodeList.Add(System.Convert.ToInt32(splitData[20]));
			if (splitData[21] != "-1")
				_questRewardCountList.Add(System.Convert.ToInt32(splitData[21]));
			// Column 22 is the default explanation; the localized sheet may replace it.
			_questExplanation = splitData[22];
		}

		public int			no			{ get { return _no; } }
		public string	questTitle	{ get { return _questTitle; } }
		public int			questLinkTableNo	{ get { return _questLinkTableNo; } }
		public int			questCount	{ get { return _questCount; } }
		public QuestTargetPath	questTargetPath	{ get { return _questTargetPath; } }
		public string	eventImageRoute	{ get { return _eventImageRoute; } }
		public string	eventBackGround	{ get { return _eventBackGround; } }
		public string	eventDescriptionImage	{ get { return _eventDescriptionImage; } }
		public string	imageRoute	{ get { return _imageRoute; } }
		public List<string>	itemImageNameList	{ get { return _itemImageNameList; } }
		public List<string>	imageStringColorList	{ get { return _imageStringColorList; } }
		public int			questClearExp	{ get { return _questClearExp; } }
		public List<int>	itemCodeList	{ get { return _itemCodeList; } }
		public List<int>	questRewardCountList	{ get { return _questRewardCountList; } }
		public string	questExplanation	{ get { return _questExplanation; } }
		/// <summary>
		/// The localized row must give at least two strings, title then explanation. With only one,
		/// localizeString[1] throws ArgumentOutOfRangeException.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			_questTitle = localizeString[0];
			_questExplanation = localizeString[1];
		}
	}

	class TableQuestDetail : TableSingleton<TableQuestDetail>
	{
		LocalizingNations _localize;

		Dictionary<int, List<string>>				_stringSheet = new Dictionary<int, List<string>>();
		Dictionary<int, TableQuestDetailData>		_sheet = new Dictionary<int, TableQuestDetailData>();


		public TableQuestDetail() {
			string path = "tabledata/" + @"602_QuestDetail";
			TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(path, true);
			string[] lines = textAsset.text.Split('\n');
			// Row 0 is the header. Splitting on '\r' strips CRLF endings, and rows with fewer than
			// two tab fields, including a trailing blank line, are skipped.
			for (int i = 1; i < lines.Length; i++) {
				string[] fields = lines[i].Split('\r');
				string[] data = fields[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TableQuestDetailData newData = new TableQuestDetailData(data);
				// Add throws ArgumentException on a duplicate row number.
				_sheet.Add(newData.no, newData);
			}

			// LocalizeData
			ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
		}

		public LocalizingNations localize			{ get { return _localize; } }

		public static int GetTableCount()
		{
			return TableQuestDetail.instance._sheet.Count;
		}

		public static TableQuestDetailData GetData(int tableNo)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				return null;

			return TableQuestDetail.instance._sheet[tableNo];
		}

		public static Dictionary<int, TableQuestDetailData> GetSheet()
		{
			return TableQuestDetail.instance._sheet;
		}


		public static int GetNo(int tableNo)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuestDetail.instance._sheet[tableNo].no;
		}

		public static string GetQuestTitle(int tableNo)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			// Reloads lazily before reading, so a language switch elsewhere shows up on the next
			// title or explanation read.
			if (TableQuestDetail.instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
				TableQuestDetail.instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);

			return TableQuestDetail.instance._sheet[tableNo].questTitle;
		}

		public static int GetQuestLinkTableNo(int tableNo)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuestDetail.instance._sheet[tableNo].questLinkTableNo;
		}

		public static int GetQuestCount(int tableNo)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuestDetail.instance._sheet[tableNo].questCount;
		}

		public static QuestTargetPath GetQuestTargetPath(int tableNo)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuestDetail.instance._sheet[tableNo].questTargetPath;
		}

		public static string GetEventImageRoute(int tableNo)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuestDetail.instance._sheet[tableNo].eventImageRoute;
		}

		public static string GetEventBackGround(int tableNo)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuestDetail.instance._sheet[tableNo].eventBackGround;
		}

		public static string GetEventDescriptionImage(int tableNo)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuestDetail.instance._sheet[tableNo].eventDescriptionImage;
		}

		public static string GetImageRoute(int tableNo)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuestDetail.instance._sheet[tableNo].imageRoute;
		}

		public static List<string> GetItemImageNameList(int tableNo)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			// Returns the row's own list, not a copy, so a caller that changes it changes the
			// cached row for every later reader.
			return TableQuestDetail.instance._sheet[tableNo].itemImageNameList;
		}

		public static string GetItemImageNameByOrder(int tableNo, int order)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			// order is a zero-based index into the compacted list. It can be at most Count - 1,
			// because "-1" cells were skipped; outside that range the list throws
			// ArgumentOutOfRangeException.
			return TableQuestDetail.instance._sheet[tableNo].itemImageNameList[order];
		}

		public static List<string> GetImageStringColorList(int tableNo)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuestDetail.instance._sheet[tableNo].imageStringColorList;
		}

		public static string GetImageStringColorByOrder(int tableNo, int order)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuestDetail.instance._sheet[tableNo].imageStringColorList[order];
		}

		public static int GetQuestClearExp(int tableNo)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuestDetail.instance._sheet[tableNo].questClearExp;
		}

		public static List<int> GetItemCodeList(int tableNo)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuestDetail.instance._sheet[tableNo].itemCodeList;
		}

		public static int GetItemCodeByOrder(int tableNo, int order)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuestDetail.instance._sheet[tableNo].itemCodeList[order];
		}

		public static List<int> GetQuestRewardCountList(int tableNo)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuestDetail.instance._sheet[tableNo].questRewardCountList;
		}

		public static int GetQuestRewardCountByOrder(int tableNo, int order)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TableQuestDetail.instance._sheet[tableNo].questRewardCountList[order];
		}

		public static string GetQuestExplanation(int tableNo)
		{
			if (TableQuestDetail.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			if (TableQuestDetail.instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
				TableQuestDetail.instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);

			return TableQuestDetail.instance._sheet[tableNo].questExplanation;
		}

		public void ReloadStringSheet(LocalizingNations nation)
		{
			// _localize starts at the enum's default value, so when the current locale equals it,
			// the constructor's call returns here and base-file text is kept.
			if (_localize == nation)
				return;
			_localize = nation;

			// _stringSheet is rebuilt from scratch for each language, so only the latest
			// language's strings are kept.
			_stringSheet.Clear();

			string path = "tabledatalocalize/" + @"602_QuestDetail_" + nation.ToString();
			TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(path, true);
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; i++) {
				string[] fields = lines[i].Split('\r');
				string[] data = fields[0].Split('\t');
				if (data.Length <= 1)
					continue;

				int tableNo = 0;
				try {
					// A row whose first column is not a number is logged with its line index and
					// skipped, instead of stopping the reload.
					tableNo = System.Convert.ToInt32(data[0]);
				}
				catch (System.Exception e) {
					Debug.LogError("[TableQuestDetailData] ReloadStringSheet Exception, Message = " + e.Message + " Line = " + i);
					continue;
				}

				List<string> localizeString = new List<string>();
				// Every column after the number is kept in order, and a literal backslash-n
				// becomes a real newline.
				for (int j = 1; j < data.Length; j++)
					localizeString.Add(data[j].Replace(@"\n", "\n"));
				if (_stringSheet.ContainsKey(tableNo))
					Debug.LogError("[TableQuestDetailData] ReloadStringSheet, 602_QuestDetail_" + nation.ToString() + " has same key. Key= " + tableNo);
				// After a duplicate is logged, this Add throws ArgumentException, which is not
				// caught here.
				_stringSheet.Add(tableNo, localizeString);
				// Writes into the same object that _sheet and earlier GetData callers hold. A
				// number missing from the base file throws KeyNotFoundException.
				_sheet[tableNo].ChangeLocalizeData(localizeString);
			}
		}
		/// <summary>
		/// Counts the rows reached by following questLinkTableNo from the start row until a link of
		/// -1. Example: 10 links to 11, and 11 links to -1, giving 2; a start of -1 gives 0.
		/// </summary>
		public static int GetQuestStepCount(int startDetailTableNo)
		{
			int count = 0;
			// Each linked number must exist, or GetQuestLinkTableNo logs and throws. The chain
			// must end in -1, because a link back to an earlier row keeps the loop running.
			for(int tableNo =startDetailTableNo; tableNo != -1; tableNo = GetQuestLinkTableNo(tableNo))
			{
				count++;
			}
			return count;
		}
	}
}
