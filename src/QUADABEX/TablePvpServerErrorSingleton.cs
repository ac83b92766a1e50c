/*
 * Loads a tab-separated table of numbered error messages into a dictionary keyed by row number,
 * then overwrites each message with text from a per-language file picked by StringTableLoader's
 * current locale. The TablePvpServerError constructor parses the base file once and then applies
 * the localized file. GetMessage compares the cached locale with the current one and reloads
 * before reading, so text follows a language change without rebuilding the table. Rows stay in
 * _sheet as TablePvpServerErrorData objects, which each reload changes in place.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX {
	public class TablePvpServerErrorData
	{
		protected int							_no;
		protected string						_message;

		/// <summary>
		/// Column 0 must parse as an integer, or Convert.ToInt32 throws FormatException. Column 1
		/// is the default message, and any further columns are ignored.
		/// </summary>
		public TablePvpServerErrorData(string[] splitData)
		{
			_no = System.Convert.ToInt32(splitData[0]);
			_message = splitData[1];
		}

		public int			no			{ get { return _no; } }
		public string	message			{ get { return _message; } }
		public void ChangeLocalizeData(List<string> localizeString)
		{
			// Overwrites the message in place with the first localized column, so every holder of
			// this row object sees the new language.
			_message = localizeString[0];
		}
	}

	class TablePvpServerError : TableSingleton<TablePvpServerError>
	{
		LocalizingNations _localize;

		Dictionary<int, List<string>>				_stringSheet = new Dictionary<int, List<string>>();
		Dictionary<int, TablePvpServerErrorData>		_sheet = new Dictionary<int, TablePvpServerErrorData>();


		public TablePvpServerError() {
			string path = "tabledata/" + @"1005_PvpServerError";
			TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(path, true);
			string[] lines = textAsset.text.Split('\n');
			// Starts at 1 to skip the header row. Splitting on '\r' and keeping the first part
			// strips CRLF endings. Rows with fewer than two tab fields, such as the empty string
			// after a final newline, are skipped.
			for (int i = 1; i < lines.Length; i++) {
				string[] fields = lines[i].Split('\r');
				string[] data = fields[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TablePvpServerErrorData newData = new TablePvpServerErrorData(data);
				// Add throws ArgumentException if two rows share a number.
				_sheet.Add(newData.no, newData);
			}

			// LocalizeData
			ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
		}

		public LocalizingNations localize			{ get { return _localize; } }

		public static int GetTableCount()
		{
			return TablePvpServerError.instance._sheet.Count;
		}

		public static TablePvpServerErrorData GetData(int tableNo)
		{
			if (TablePvpServerError.instance._sheet.ContainsKey(tableNo) == false)
				return null;

			return TablePvpServerError.instance._sheet[tableNo];
		}

		public static Dictionary<int, TablePvpServerErrorData> GetSheet()
		{
			return TablePvpServerError.instance._sheet;
		}


		public static int GetNo(int tableNo)
		{
			// A missing key is only logged; the indexer below still throws KeyNotFoundException.
			if (TablePvpServerError.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return TablePvpServerError.instance._sheet[tableNo].no;
		}

		public static string GetMessage(int tableNo)
		{
			if (TablePvpServerError.instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			if (TablePvpServerError.instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
				TablePvpServerError.instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);

			return TablePvpServerError.instance._sheet[tableNo].message;
		}

		public void ReloadStringSheet(LocalizingNations nation)
		{
			// _localize starts at the enum's default value, so if the current locale is that
			// value, the constructor's call returns here and the base-file text stays in place.
			if (_localize == nation)
				return;
			_localize = nation;

			_stringSheet.Clear();

			string path = "tabledatalocalize/" + @"1005_PvpServerError_" + nation.ToString();
			TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(path, true);
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; i++) {
				string[] fields = lines[i].Split('\r');
				string[] data = fields[0].Split('\t');
				if (data.Length <= 1)
					continue;

				int tableNo = 0;
				try {
					tableNo = System.Convert.ToInt32(data[0]);
				}
				catch (System.Exception e) {
					Debug.LogError("[TablePvpServerErrorData] ReloadStringSheet Exception, Message = " + e.Message + " Line = " + i);
					continue;
				}

				List<string> localizeString = new List<string>();
				for (int j = 1; j < data.Length; j++)
					localizeString.Add(data[j].Replace(@"\n", "\n"));
				if (_stringSheet.ContainsKey(tableNo))
					Debug.LogError("[TablePvpServerErrorData] ReloadStringSheet, 1005_PvpServerError_" + nation.ToString() + " has same key. Key= " + tableNo);
				_stringSheet.Add(tableNo, localizeString);
				// A localized row whose number is not in _sheet throws KeyNotFoundException here.
				_sheet[tableNo].ChangeLocalizeData(localizeString);
			}
		}
	}
}
