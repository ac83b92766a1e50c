/*
 * Loads the item box table from a tab-separated text resource into a dictionary keyed by box
 * number, then overlays localized strings from a second, per-language resource. The constructor
 * parses the base rows and then calls ReloadStringSheet, which passes each localized row to the
 * matching TableItemBoxData through ChangeLocalizeData. Static getters reach the single instance
 * through TableSingleton. The two getters that return display text first compare the stored
 * language with StringTableLoader's current one and reload if it changed, so text follows a
 * language switch without rebuilding the table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace QUADABEX
{
	class TableItemBox : TableSingleton<TableItemBox>
	{
		/// <summary>
		/// Language of the string sheet last applied; ReloadStringSheet compares against it to
		/// decide whether to read the localized resource again.
		/// </summary>
		LocalizingNations m_localize = default(LocalizingNations);

		/// <summary>
		/// Localized text per box number: columns 1 onward of each localized row, in file order,
		/// with column 0 used as the key.
		/// </summary>
		Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
		Dictionary<int, TableItemBoxData> _sheet = new Dictionary<int, TableItemBoxData>();

		public TableItemBox()
		{
			var fileName = "tabledata/806_ItemBox";
			TextAsset file = ResourceLoader.LoadResource<TextAsset>(fileName, true);
			// Row 0 is skipped as a header; splitting on '\n' and then cutting each row at '\r'
			// handles both LF and CRLF line endings.
			string[] lines = file.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] splitComma = lines[i].Split('\r');
				string[] splitSheetData = splitComma[0].Split('\t');

				// 파일 마지막에 공백문자 처리.
				if (1 >= splitSheetData.Length)
				{
					continue;
				}

				TableItemBoxData TableData = new TableItemBoxData(splitSheetData);
				// Dictionary.Add throws ArgumentException on a repeated box number, so each number
				// may appear only once in the resource.
				_sheet.Add(TableData.no, TableData);
			}


			// Runs only after every base row is in _sheet, because ReloadStringSheet writes into
			// _sheet[key] for each localized row.
			ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
		}

		public LocalizingNations localize { get { return m_localize; } }

		/// <summary>
		/// 테이블의 데이터 수를 반환.</summary>
		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		/// <summary>
		/// 주어진 키에 해당하는 데이터를 반환.</summary>
		public static TableItemBoxData GetData(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				// Unlike the getters below, a missing key gives null here instead of an exception.
				return null;
			}
			return instance._sheet[tableNo];
		}

		/// <summary>
		/// 테이블의 모든 데이터를 반환.</summary>
		public static Dictionary<int, TableItemBoxData> GetSheet()
		{
			// Returns the live dictionary, not a copy, so a caller's changes alter the table for
			// everyone.
			return instance._sheet;
		}

		/// <summary>
		/// 주어진 키에 해당하는 데이터가 존재하는지 검증.
		/// 만일 데이터가 없다면 로그에 오류를 표시한다.</summary>
		static bool IsValidKey(int name)
		{
			bool found = instance._sheet.ContainsKey(name);
			if (!found)
			{
				Debug.LogError("The key is not valid : " + name);
			}

			return found;
		}

		/// <summary>
		/// 테이블의 키</summary>
		public static int GetNo(int tableNo)
		{
			// IsValidKey only logs; for a missing key the indexer below still throws
			// KeyNotFoundException, so this and every later getter require an existing key
			// (GetData can probe first).
			IsValidKey(tableNo);

			return instance._sheet[tableNo].no;
		}

		/// <summary>
		/// 아이템 박스 명칭</summary>
		public static string GetItemBoxString(int tableNo)
		{
			IsValidKey(tableNo);

			// Reloading before the read makes the returned name match the language currently
			// selected in StringTableLoader.
			if (instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
			{
				instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
			}

			return instance._sheet[tableNo].itemBoxString;
		}

		/// <summary>
		/// 아이템 박스 이미지}리</summary>
		public static string GetItemBoxRoute(int tableNo)
		{
			IsValidKey(tableNo);

			return instance._sheet[tableNo].itemBoxRoute;
		}

		/// <summary>
		/// 아이템 박스 이미지 이름</summary>
		public static string GetItemBoxImageName(int tableNo)
		{
			IsValidKey(tableNo);

			return instance._sheet[tableNo].itemBoxImageName;
		}

		/// <summary>
		/// 아이템 박스 pack 이미지}리</summary>
		public static string GetItemBoxPackRoute(int tableNo)
		{
			IsValidKey(tableNo);

			return instance._sheet[tableNo].itemBoxPackRoute;
		}

		/// <summary>
		/// 아이템 박스 pack 이미지 이름</summary>
		public static string GetItemBoxPackImageName(int tableNo)
		{
			IsValidKey(tableNo);

			return instance._sheet[tableNo].itemBoxPackImageName;
		}

		/// <summary>
		/// 아이템 박스 pack 사운드 이름</summary>
		public static string GetItemBoxPackSoundName(int tableNo)
		{
			IsValidKey(tableNo);

			return instance._sheet[tableNo].itemBoxPackSoundName;
		}

		static public ItemProvideType GetItemProvideType(int tableNo)
		{
			IsValidKey(tableNo);

			return instance._sheet[tableNo].itemProvideType;
		}

		static public int GetItemProvideTypeValue(int tableNo)
		{
			IsValidKey(tableNo);

			return instance._sheet[tableNo].itemProvideTypeValue;
		}

		/// <summary>
		/// 아이템 박스-아이템 구성 Link</summary>
		public static List<int> GetRewardLinkList(int tableNo)
		{
			IsValidKey(tableNo);

			return instance._sheet[tableNo].rewardLinkList;
		}

		/// <summary>
		/// 아이템 박스-아이템 구성 Link</summary>
		public static int GetRewardLinkByOrder(int tableNo, int order)
		{
			IsValidKey(tableNo);

			// order is a zero-based index into the box's reward list; an index outside it throws
			// ArgumentOutOfRangeException.
			return instance._sheet[tableNo].rewardLinkList[order];
		}

		/// <summary>
		/// 아이템 박스-아이템 구성 Probability</summary>
		public static List<float> GetItemProbabilityList(int tableNo)
		{
			IsValidKey(tableNo);

			return instance._sheet[tableNo].itemProbabilityList;
		}

		/// <summary>
		/// 아이템 박스-아이템 구성 Probability</summary>
		public static float GetItemProbabilityByOrder(int tableNo, int order)
		{
			IsValidKey(tableNo);

			return instance._sheet[tableNo].itemProbabilityList[order];
		}

		/// <summary>
		/// 박스 상세보기창에 들어가는 텍스트</summary>
		public static string GetItemBoxDatailsString(int tableNo)
		{
			IsValidKey(tableNo);

			if (instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
			{
				instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
			}

			return instance._sheet[tableNo].itemBoxDatailsString;
		}

		// 로컬 변경 시 로컬라이징 데이터를 다시 읽어들인다.
		public void ReloadStringSheet(LocalizingNations nation)
		{
			if (m_localize == nation)
				return;

			m_localize = nation;
			_stringSheet.Clear();

			// The enum member's name is appended, so a member named Xyz would read
			// tabledatalocalize/806_ItemBox_Xyz.
			string localizedFileName = "tabledatalocalize/806_ItemBox_" + nation.ToString();
			TextAsset stringSheetFile = ResourceLoader.LoadResource<TextAsset>(localizedFileName, true);
			string[] stringLines = stringSheetFile.text.Split('\n');
			for (int i = 1; i < stringLines.Length; ++i)
			{
				string[] splitComma = stringLines[i].Split('\r');
				string[] splitSheetData = splitComma[0].Split('\t');

				// 파일 마지막에 공백문자 처리.
				if (1 >= splitSheetData.Length)
				{
					continue;
				}

				int key = 0;
				try
				{
					// A first column that is not an integer, e.g. "abc", throws FormatException
					// here; the row is logged with its index and skipped.
					key = Convert.ToInt32(splitSheetData[0]);
				}
				catch (Exception e)
				{
					Debug.LogError("[TableItemBoxData] ReloadStringSheet Exception, Message = " + e.Message + " Line = " + i);
					continue;
				}
				List<string> stringValues = new List<string>();
				for (int j = 1; j < splitSheetData.Length; ++j)
				{
					// A literal two-character backslash-n in the sheet becomes a real line break,
					// so "Line1\nLine2" written that way displays on two lines.
					stringValues.Add(splitSheetData[j].Replace(@"\n", "\n"));
				}
				if (true == _stringSheet.ContainsKey(key))
				{
					// The duplicate is only logged here; the Add below then throws
					// ArgumentException for the same key.
					Debug.LogError("[TableItemBoxData] ReloadStringSheet, 806_ItemBox_" + nation + " has same key. Key= " + key);
				}
				_stringSheet.Add(key, stringValues);

				// Each localized key must also exist in the base sheet, or this indexer throws
				// KeyNotFoundException.
				_sheet[key].ChangeLocalizeData(stringValues);
			}
		}
	}
}
