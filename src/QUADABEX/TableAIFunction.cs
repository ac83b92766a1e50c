/*
 * Turns one tab-separated text asset of AI behaviour settings into an in-memory sheet keyed by row
 * number, and exposes its cells through static getters. The TableAIFunction constructor loads the
 * asset, splits it into rows, builds one TableAIFunctionData per data row and adds it to a
 * dictionary. Every other static member reads that dictionary through the singleton instance.
 * TableAIFunctionData parses a row by fixed column position. It folds the scattered function-type,
 * activate-type and random-emoji columns into lists and keeps the other cells as scalar fields.
 * Rows are parsed once, in the constructor, and the getters hand back the stored values and list
 * references themselves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace QUADABEX
{
	/// <summary>
	/// Holds one parsed row; every field is set only in the constructor and read through the
	/// matching get-only property.
	/// </summary>
	public class TableAIFunctionData
	{
		protected int _no;
		/// <summary>
		/// Receives the function-type cells at columns 1, 6, 10, 12, 17, 20, 22, 24, 26, 28, 30,
		/// 33, 35, 38, 42, 46, 49, 52, 58, 66 and 68 that are not "-1", in column order, so it
		/// holds between 0 and 21 entries.
		/// </summary>
		protected List<AIFunctionType> _aIFunctionTypeList = new List<AIFunctionType>();
		/// <summary>
		/// Filled from the column right after each function-type column (2, 7, 11, ..., 67, 69).
		/// Each cell of a pair is checked on its own, so an entry here lines up with the function
		/// type at the same index only while every pair is either fully set or fully "-1". For
		/// example, column 1 = "-1" with column 2 = "4" shifts every later pairing by one.
		/// </summary>
		protected List<AIFunctionActivateType> _aIFunctionActivateTypeList = new List<AIFunctionActivateType>();
		protected int _middleUnitCount;
		protected float _middleUnitManaTotal;
		protected float _unitMiddleSummonPercentage;
		protected int _unitLineWeightMagnification;
		protected int _castleGuardianWeightMagnification;
		protected float _tileScrambleActivateTime;
		protected int _activateTileCount;
		protected float _tileScrambleActivatePercentage;
		protected float _unitMiddleSummonSpecialActivatePercentage;
		protected float _spellAttackSearchTime;
		protected int _spellUnitAttackCount;
		protected float _reservationStartTime;
		protected EmoticonType _reservationStartEmojiData;
		protected float _reservationEndTime;
		protected EmoticonType _reservationEndEmojiData;
		protected EmoticonType _situationUserDestroyEmojiData;
		protected EmoticonType _situationAIDestroyEmojiData;
		protected float _situationUnitDestroyUpdateTime;
		protected float _situationUnitDestroyPercentage;
		protected EmoticonType _userUnitDiminishEmojiData;
		protected EmoticonType _aIUnitDiminishEmojiData;
		protected int _randomEmojiActivateTime;
		/// <summary>
		/// Gets up to five entries from columns 61 to 65, skipping "-1" cells the same way.
		/// </summary>
		protected List<EmoticonType> _randomEmojiDataList = new List<EmoticonType>();

		/// <summary>
		/// Reads the row strictly by index, so splitData must have at least 70 cells (0 to 69); a
		/// shorter row throws IndexOutOfRangeException. An empty or non-numeric number cell makes
		/// Convert throw FormatException, which escapes the table constructor and ends the whole
		/// load.
		/// </summary>
		public TableAIFunctionData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			// The literal "-1" marks an unused slot; the check is an exact string comparison made
			// before conversion. Example: cells 1 = "3" and 2 = "0" make AIFunctionType 3 and
			// AIFunctionActivateType 0 the first entries of their lists.
			if (splitData[1] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[1])); }
			if (splitData[2] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[2])); }
			_middleUnitCount = Convert.ToInt32(splitData[3]);
			// The table is read with the invariant culture (TableSingleton), so a cell like "0.5"
			// reads the same under a culture that uses a comma decimal separator.
			_middleUnitManaTotal = Convert.ToSingle(splitData[4]);
			_unitMiddleSummonPercentage = Convert.ToSingle(splitData[5]);
			// Later pairs append after earlier ones. With column 1 = "3", column 6 = "-1" and
			// column 10 = "5", the type list becomes [3, 5], and index 1 refers to column 10, not
			// column 6.
			if (splitData[6] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[6])); }
			if (splitData[7] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[7])); }
			_unitLineWeightMagnification = Convert.ToInt32(splitData[8]);
			_castleGuardianWeightMagnification = Convert.ToInt32(splitData[9]);
			if (splitData[10] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[10])); }
			if (splitData[11] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[11])); }
			if (splitData[12] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[12])); }
			if (splitData[13] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[13])); }
			_tileScrambleActivateTime = Convert.ToSingle(splitData[14]);
			_activateTileCount = Convert.ToInt32(splitData[15]);
			_tileScrambleActivatePercentage = Convert.ToSingle(splitData[16]);
			if (splitData[17] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[17])); }
			if (splitData[18] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[18])); }
			_unitMiddleSummonSpecialActivatePercentage = Convert.ToSingle(splitData[19]);
			if (splitData[20] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[20])); }
			if (splitData[21] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[21])); }
			if (splitData[22] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[22])); }
			if (splitData[23] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[23])); }
			if (splitData[24] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[24])); }
			if (splitData[25] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[25])); }
			if (splitData[26] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[26])); }
			if (splitData[27] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[27])); }
			if (splitData[28] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[28])); }
			if (splitData[29] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[29])); }
			if (splitData[30] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[30])); }
			if (splitData[31] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[31])); }
			// Scalar cells are interleaved with the list pairs at fixed positions, so inserting or
			// moving a sheet column shifts every later index in this constructor.
			_spellAttackSearchTime = Convert.ToSingle(splitData[32]);
			if (splitData[33] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[33])); }
			if (splitData[34] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[34])); }
			if (splitData[35] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[35])); }
			if (splitData[36] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[36])); }
			_spellUnitAttackCount = Convert.ToInt32(splitData[37]);
			if (splitData[38] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[38])); }
			if (splitData[39] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[39])); }
			_reservationStartTime = Convert.ToSingle(splitData[40]);
			// Unlike the list columns, the single emoticon cells are cast without a "-1" check, so
			// a "-1" cell is stored as the value -1 of EmoticonType.
			_reservationStartEmojiData = (EmoticonType)Convert.ToInt32(splitData[41]);
			if (splitData[42] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[42])); }
			if (splitData[43] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[43])); }
			_reservationEndTime = Convert.ToSingle(splitData[44]);
			_reservationEndEmojiData = (EmoticonType)Convert.ToInt32(splitData[45]);
			if (splitData[46] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[46])); }
			if (splitData[47] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[47])); }
			_situationUserDestroyEmojiData = (EmoticonType)Convert.ToInt32(splitData[48]);
			if (splitData[49] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[49])); }
			if (splitData[50] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[50])); }
			_situationAIDestroyEmojiData = (EmoticonType)Convert.ToInt32(splitData[51]);
			if (splitData[52] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[52])); }
			if (splitData[53] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[53])); }
			_situationUnitDestroyUpdateTime = Convert.ToSingle(splitData[54]);
			_situationUnitDestroyPercentage = Convert.ToSingle(splitData[55]);
			_userUnitDiminishEmojiData = (EmoticonType)Convert.ToInt32(splitData[56]);
			_aIUnitDiminishEmojiData = (EmoticonType)Convert.ToInt32(splitData[57]);
			if (splitData[58] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[58])); }
			if (splitData[59] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[59])); }
			// Parsed as an int, unlike the other timing cells, which are floats, so a cell such as
			// "2.5" throws FormatException here.
			_randomEmojiActivateTime = Convert.ToInt32(splitData[60]);
			if (splitData[61] != "-1") { _randomEmojiDataList.Add((EmoticonType)Convert.ToInt32(splitData[61])); }
			if (splitData[62] != "-1") { _randomEmojiDataList.Add((EmoticonType)Convert.ToInt32(splitData[62])); }
			if (splitData[63] != "-1") { _randomEmojiDataList.Add((EmoticonType)Convert.ToInt32(splitData[63])); }
			if (splitData[64] != "-1") { _randomEmojiDataList.Add((EmoticonType)Convert.ToInt32(splitData[64])); }
			if (splitData[65] != "-1") { _randomEmojiDataList.Add((EmoticonType)Convert.ToInt32(splitData[65])); }
			// Columns 66 to 69 are the last pairs; 69 is the highest index read, which sets the
			// 70-cell minimum.
			if (splitData[66] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[66])); }
			if (splitData[67] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[67])); }
			if (splitData[68] != "-1") { _aIFunctionTypeList.Add((AIFunctionType)Convert.ToInt32(splitData[68])); }
			if (splitData[69] != "-1") { _aIFunctionActivateTypeList.Add((AIFunctionActivateType)Convert.ToInt32(splitData[69])); }
		}
		/// <summary>
		/// Holds the column-0 value, which TableAIFunction uses as the dictionary key.
		/// </summary>
		public int no { get { return _no; } }
		/// <summary>
		/// The list properties return the stored List instances, so a caller that adds to or clears
		/// one changes the shared table data for every later reader.
		/// </summary>
		public List<AIFunctionType> aIFunctionTypeList { get { return _aIFunctionTypeList; } }
		public List<AIFunctionActivateType> aIFunctionActivateTypeList { get { return _aIFunctionActivateTypeList; } }
		public int middleUnitCount { get { return _middleUnitCount; } }
		public float middleUnitManaTotal { get { return _middleUnitManaTotal; } }
		public float unitMiddleSummonPercentage { get { return _unitMiddleSummonPercentage; } }
		public int unitLineWeightMagnification { get { return _unitLineWeightMagnification; } }
		public int castleGuardianWeightMagnification { get { return _castleGuardianWeightMagnification; } }
		public float tileScrambleActivateTime { get { return _tileScrambleActivateTime; } }
		public int activateTileCount { get { return _activateTileCount; } }
		public float tileScrambleActivatePercentage { get { return _tileScrambleActivatePercentage; } }
		public float unitMiddleSummonSpecialActivatePercentage { get { return _unitMiddleSummonSpecialActivatePercentage; } }
		public float spellAttackSearchTime { get { return _spellAttackSearchTime; } }
		public int spellUnitAttackCount { get { return _spellUnitAttackCount; } }
		public float reservationStartTime { get { return _reservationStartTime; } }
		public EmoticonType reservationStartEmojiData { get { return _reservationStartEmojiData; } }
		public float reservationEndTime { get { return _reservationEndTime; } }
		public EmoticonType reservationEndEmojiData { get { return _reservationEndEmojiData; } }
		public EmoticonType situationUserDestroyEmojiData { get { return _situationUserDestroyEmojiData; } }
		public EmoticonType situationAIDestroyEmojiData { get { return _situationAIDestroyEmojiData; } }
		public float situationUnitDestroyUpdateTime { get { return _situationUnitDestroyUpdateTime; } }
		public float situationUnitDestroyPercentage { get { return _situationUnitDestroyPercentage; } }
		public EmoticonType userUnitDiminishEmojiData { get { return _userUnitDiminishEmojiData; } }
		public EmoticonType aIUnitDiminishEmojiData { get { return _aIUnitDiminishEmojiData; } }
		public int randomEmojiActivateTime { get { return _randomEmojiActivateTime; } }
		public List<EmoticonType> randomEmojiDataList { get { return _randomEmojiDataList; } }
	}

	/// <summary>
	/// Static accessors over one sheet that only the constructor fills; each accessor goes through
	/// the TableSingleton instance.
	/// </summary>
	class TableAIFunction : TableSingleton<TableAIFunction>
	{
		LocalizingNations _localize;

		/// <summary>
		/// Maps column 0 of each row to its parsed row; keys must be unique across the asset.
		/// </summary>
		Dictionary<int, TableAIFunctionData> _sheet = new Dictionary<int, TableAIFunctionData>();

		public TableAIFunction()
		{
			const string tablePath = "tabledata/705_AIFunction";

			// The asset must be present, because its text is read directly on the next line.
			TextAsset tabletext = ResourceLoader.LoadResource<TextAsset>(tablePath, true);
			// Splitting on '\n' alone leaves the '\r' of CRLF line endings at the end of each
			// line; the loop strips it below.
			string[] tableline = tabletext.text.Split('\n');
			for (int i = 1; i < tableline.Length; ++i)
			{
				// Taking the part before the first '\r' drops the carriage return. Otherwise it
				// would stay on the last cell, and a final "-1" would read as "-1\r" and miss the
				// sentinel check.
				string[] linemerge = tableline[i].Split('\r');
				string[] splitData = linemerge[0].Split('\t');
				// A blank line splits into a single empty cell, so rows with at most one cell are
				// skipped; this also drops any line without a tab.
				if (splitData.Length <= 1)
					continue;

				TableAIFunctionData tableData = new TableAIFunctionData(splitData);
				// Dictionary.Add throws ArgumentException on a repeated no, so each row number
				// must be unique in the asset.
				_sheet.Add(tableData.no, tableData);
			}
		}

		public LocalizingNations localize { get { return _localize; } }

		/// <summary>
		/// Counts parsed data rows only; header and skipped lines are never added.
		/// </summary>
		public static int GetTableCount() { return instance._sheet.Count; }

		/// <summary>
		/// The one lookup that reports a missing key by returning null instead of throwing, so
		/// callers can use it to test whether a row exists.
		/// </summary>
		public static TableAIFunctionData GetData(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { return null; }
			return instance._sheet[tableNo];
		}

		/// <summary>
		/// Returns the live dictionary, so changes made through it are seen by every other
		/// accessor.
		/// </summary>
		public static Dictionary<int, TableAIFunctionData> GetSheet() { return instance._sheet; }

		/// <summary>
		/// Every field getter below follows this pattern: a missing key is logged with
		/// Debug.LogError, and then the indexer still runs and throws KeyNotFoundException.
		/// </summary>
		public static int GetNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].no;
		}

		public static List<AIFunctionType> GetAIFunctionTypeList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].aIFunctionTypeList;
		}
		/// <summary>
		/// order indexes the filtered list, not a sheet column. With types only in columns 1 and
		/// 10, order 1 returns the column-10 value, and any order at or beyond the list's Count
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		public static AIFunctionType GetAIFunctionTypeByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].aIFunctionTypeList[order];
		}

		public static List<AIFunctionActivateType> GetAIFunctionActivateTypeList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].aIFunctionActivateTypeList;
		}
		/// <summary>
		/// Indexes the activate-type list separately from the function-type list; the same order
		/// refers to the same pair only when no pair has just one of its two cells set to "-1".
		/// </summary>
		public static AIFunctionActivateType GetAIFunctionActivateTypeByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].aIFunctionActivateTypeList[order];
		}

		public static int GetMiddleUnitCount(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].middleUnitCount;
		}

		public static float GetMiddleUnitManaTotal(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].middleUnitManaTotal;
		}

		public static float GetUnitMiddleSummonPercentage(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].unitMiddleSummonPercentage;
		}

		public static int GetUnitLineWeightMagnification(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].unitLineWeightMagnification;
		}

		public static int GetCastleGuardianWeightMagnification(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].castleGuardianWeightMagnification;
		}

		public static float GetTileScrambleActivateTime(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].tileScrambleActivateTime;
		}

		public static int GetActivateTileCount(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].activateTileCount;
		}

		public static float GetTileScrambleActivatePercentage(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].tileScrambleActivatePercentage;
		}

		public static float GetUnitMiddleSummonSpecialActivatePercentage(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].unitMiddleSummonSpecialActivatePercentage;
		}

		public static float GetSpellAttackSearchTime(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].spellAttackSearchTime;
		}

		public static int GetSpellUnitAttackCount(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].spellUnitAttackCount;
		}

		public static float GetReservationStartTime(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].reservationStartTime;
		}

		public static EmoticonType GetReservationStartEmojiData(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].reservationStartEmojiData;
		}

		public static float GetReservationEndTime(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].reservationEndTime;
		}

		public static EmoticonType GetReservationEndEmojiData(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].reservationEndEmojiData;
		}

		public static EmoticonType GetSituationUserDestroyEmojiData(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].situationUserDestroyEmojiData;
		}

		public static EmoticonType GetSituationAIDestroyEmojiData(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].situationAIDestroyEmojiData;
		}

		public static float GetSituationUnitDestroyUpdateTime(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].situationUnitDestroyUpdateTime;
		}

		public static float GetSituationUnitDestroyPercentage(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].situationUnitDestroyPercentage;
		}

		public static EmoticonType GetUserUnitDiminishEmojiData(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].userUnitDiminishEmojiData;
		}

		public static EmoticonType GetAIUnitDiminishEmojiData(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].aIUnitDiminishEmojiData;
		}

		public static int GetRandomEmojiActivateTime(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].randomEmojiActivateTime;
		}

		public static List<EmoticonType> GetRandomEmojiDataList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].randomEmojiDataList;
		}
		/// <summary>
		/// order runs from 0 to one less than the number of non-"-1" cells in columns 61 to 65, so
		/// its highest valid value is 4.
		/// </summary>
		public static EmoticonType GetRandomEmojiDataByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].randomEmojiDataList[order];
		}
	}
}
