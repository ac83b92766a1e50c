/*
 * Loads a tab-separated table from Resources into rows keyed by their first column. Each row holds
 * a next link, a time increase, up to two condition types and up to two float condition values.
 * The constructor parses every line into _sheet once. The static getters read through the
 * singleton instance, and the ByOrder getters index into the per-row lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace QUADABEX
{
	public class TableMainMatchingConditionData
	{
		protected int _no = 0;
		protected int _nextLink = 0;
		protected int _timeIncrease = 0;
		protected List<MatchingConditionType> _mainMatchingConditionTypeList = new List<MatchingConditionType>();
		protected List<float> _mainMatchingConditionList = new List<float>();
	
		/// <summary>
		/// Columns 3 and 5 feed the type list and columns 4 and 6 feed the value list. A cell equal
		/// to "-1" is left out, so each list holds zero to two entries. For example, cells 3 to 6
		/// of "-1", "-1", "2", "0.5" give types [2] and values [0.5], so the type from column 5
		/// sits at order 0.
		/// </summary>
		public TableMainMatchingConditionData(string[] splitData)
		{
			_no = Convert.ToInt32( splitData[0]); 
			_nextLink = Convert.ToInt32( splitData[1]); 
			_timeIncrease = Convert.ToInt32( splitData[2]); 
			// The test is an exact string match, so "-1.0" is not treated as absent and goes
			// through Convert. The int is cast to the enum without checking that it names a
			// member.
			if( splitData[3] != "-1" )
			{
				_mainMatchingConditionTypeList.Add( (MatchingConditionType)Convert.ToInt32(splitData[3]) );
			}
			if( splitData[4] != "-1" )
			{
				// The table is read with the invariant culture (TableSingleton), so a decimal such
				// as "1.5" does not depend on the device's decimal separator.
				_mainMatchingConditionList.Add( Convert.ToSingle(splitData[4]) );
			}
			if( splitData[5] != "-1" )
			{
				_mainMatchingConditionTypeList.Add( (MatchingConditionType)Convert.ToInt32(splitData[5]) );
			}
			// The two lists are filled independently, so a row may have a type without a value at
			// the same order, or the reverse.
			if( splitData[6] != "-1" )
			{
				_mainMatchingConditionList.Add( Convert.ToSingle(splitData[6]) );
			}
		}
	
		public int no  { get { return _no; } }
		public int nextLink  { get { return _nextLink; } }
		public int timeIncrease  { get { return _timeIncrease; } }
		public List<MatchingConditionType> mainMatchingConditionTypeList  { get { return _mainMatchingConditionTypeList; } }
		public List<float> mainMatchingConditionList  { get { return _mainMatchingConditionList; } }
	}

	// 메인 매칭 생성 조건의 순서대로 정의한다.
	internal class TableMainMatchingCondition : TableSingleton<TableMainMatchingCondition>
	{
		private LocalizingNations _localize;
		private Dictionary<int, TableMainMatchingConditionData>	_sheet = new Dictionary<int, TableMainMatchingConditionData>();
	
		public TableMainMatchingCondition()
		{
			// Resources 폴더 안에 파일이름을 통해 불러온다.
			string asset = "tabledata/304_MainMatchingCondition";
			
			// 객체 형태로 에셋을 가져온다.
			TextAsset data = ResourceLoader.LoadResource<TextAsset>(asset, true);
		
			// 한 줄 단위로 짜른다.
			string[] tokenRow = data.text.Split('\n');
	
			for(int i = 1; i < tokenRow.Length; i++)
			{
				// 엑셀에서 미리 \t를 Tap으로 바꾼 이유가 바로 여기에 있다.
				string[] tokenCell = tokenRow[i].Split('\r');
				
				string[] cell = tokenCell[0].Split('\t');

				// A blank line, such as the one after a trailing newline, yields one empty cell
				// and is skipped.
				if(cell.Length <= 1)
					continue;
		
				TableMainMatchingConditionData elem = new TableMainMatchingConditionData(cell);
				
				// A repeated number makes Add throw ArgumentException during loading.
				_sheet.Add(elem.no, elem);
			}
		}

		public LocalizingNations localize
		{
			get { return _localize; }
		}

		public static int GetTableCount()
		{
			return instance._sheet.Count;			
		}
		
		/// <summary>
		/// Returns null for an unknown number; the other getters log an error and then throw
		/// KeyNotFoundException from the indexer.
		/// </summary>
		public static TableMainMatchingConditionData GetData(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				return null;

			return instance._sheet[tableNo];
		}

		public static Dictionary<int, TableMainMatchingConditionData> GetSheet()
		{
			return instance._sheet;
		}

		public static int GetNo(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].no;
		}

		public static int GetNextLink(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].nextLink;
		}

		public static int GetTimeIncrease(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].timeIncrease;
		}

		public static List<MatchingConditionType> GetMainMatchingConditionTypeList(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].mainMatchingConditionTypeList;
		}		

		/// <summary>
		/// order is a position in the filtered list, not a column; a position at or beyond its
		/// Count throws ArgumentOutOfRangeException.
		/// </summary>
		public static MatchingConditionType GetMainMatchingConditionTypeByOrder(int tableNo, int order)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].mainMatchingConditionTypeList[order]; 
		}	

		public static List<float> GetMainMatchingConditionList(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].mainMatchingConditionList;
		}		

		/// <summary>
		/// Positions here follow the value list, which can differ in length from the type list for
		/// the same row.
		/// </summary>
		public static float GetMainMatchingConditionByOrder(int tableNo, int order)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].mainMatchingConditionList[order]; 
		}	
	}
} // end QUADABEX
