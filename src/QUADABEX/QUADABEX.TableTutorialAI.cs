/*
 * Turns one tab-split row of the tutorial AI sheet into a read-only record. Columns 0 through 17
 * are read by position into numbers and enum values. Columns 18 through 47 form ten groups of
 * three (summon line, summon time, unit number), and each value is appended to its own list unless
 * the column is exactly "-1". Properties hand back the stored values, and ChangeLocalizeData later
 * swaps the AI name for a localized one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


namespace QUADABEX
{
	#region **Base class**

	/// <summary>
	/// 튜토리얼 AI 기본 구조.
	/// </summary>
	/// <remarks>
	/// AI Sheet를 전용으로 읽는 구조입니다.<br/>
	/// </remarks>
	public class TableTutorialAIData
	{
		protected int _no;
		protected string _aiName;
		protected int _aITrophymin;
		protected int _aITrophymax;
		protected int _aITrophyMinusPermissibleRange;
		protected int _aITrophyPlusPermissibleRange;
		protected MapSelectType _mapSelectType;
		protected LadderTier _mapData;
		protected int _tutorialBattleAICondition;
		protected int _aICastleRevise;
		protected int _aIGuardianRevise;
		protected int _winCondition;
		protected int _aIEmoticon;
		protected LVCalibrationType _lVCalibrationType;
		protected int _calibrationData;
		protected int _initMana;
		protected int _limitTime;
		protected int _aIFunctionData;
		/// <summary>
		/// These three lists are read in parallel and hold at most ten entries each. They only stay
		/// index-aligned if the sheet marks a whole group of three as "-1", or none of it.
		/// </summary>
		protected List<LineType> _summonLineList = new List<LineType>();
		protected List<int> _summonTimeList = new List<int>();
		protected List<int> _unitNoLinkList = new List<int>();

		/// <summary>
		/// The array needs at least 48 entries, or the later columns throw
		/// IndexOutOfRangeException. Any numeric column with non-numeric or empty text makes
		/// Convert.ToInt32 throw FormatException, and the row is then not built.
		/// </summary>
		public TableTutorialAIData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_aiName = splitData[1];
			_aITrophymin = Convert.ToInt32(splitData[2]);
			_aITrophymax = Convert.ToInt32(splitData[3]);
			_aITrophyMinusPermissibleRange = Convert.ToInt32(splitData[4]);
			_aITrophyPlusPermissibleRange = Convert.ToInt32(splitData[5]);
			// Casting an int to an enum does no range check. A number with no matching member is
			// kept as that raw value.
			_mapSelectType = (MapSelectType)Convert.ToInt32(splitData[6]);
			_mapData = (LadderTier)Convert.ToInt32(splitData[7]);
			_tutorialBattleAICondition = Convert.ToInt32(splitData[8]);
			_aICastleRevise = Convert.ToInt32(splitData[9]);
			_aIGuardianRevise = Convert.ToInt32(splitData[10]);
			_winCondition = Convert.ToInt32(splitData[11]);
			_aIEmoticon = Convert.ToInt32(splitData[12]);
			_lVCalibrationType = (LVCalibrationType)Convert.ToInt32(splitData[13]);
			_calibrationData = Convert.ToInt32(splitData[14]);
			_initMana = Convert.ToInt32(splitData[15]);
			_limitTime = Convert.ToInt32(splitData[16]);
			_aIFunctionData = Convert.ToInt32(splitData[17]);

			// The "-1" test is an exact string comparison. Text such as " -1" or "-1.0" is not
			// skipped; it goes to Convert.ToInt32 instead, which parses " -1" as -1 and throws on
			// "-1.0". For example, columns 18, 19 and 20 holding "2", "-1" and "5" give
			// summonLineList [2] and unitNoLinkList [5]. summonTimeList stays empty for that
			// group, so its index 0 is filled by the next group's time column.
			if (splitData[18] != "-1")
				_summonLineList.Add((LineType)Convert.ToInt32(splitData[18]));
			if (splitData[19] != "-1")
				_summonTimeList.Add(Convert.ToInt32(splitData[19]));
			if (splitData[20] != "-1")
				_unitNoLinkList.Add(Convert.ToInt32(splitData[20]));

			if (splitData[21] != "-1")
				_summonLineList.Add((LineType)Convert.ToInt32(splitData[21]));
			if (splitData[22] != "-1")
				_summonTimeList.Add(Convert.ToInt32(splitData[22]));
			if (splitData[23] != "-1")
				_unitNoLinkList.Add(Convert.ToInt32(splitData[23]));

			if (splitData[24] != "-1")
				_summonLineList.Add((LineType)Convert.ToInt32(splitData[24]));
			if (splitData[25] != "-1")
				_summonTimeList.Add(Convert.ToInt32(splitData[25]));
			if (splitData[26] != "-1")
				_unitNoLinkList.Add(Convert.ToInt32(splitData[26]));

			if (splitData[27] != "-1")
				_summonLineList.Add((LineType)Convert.ToInt32(splitData[27]));
			if (splitData[28] != "-1")
				_summonTimeList.Add(Convert.ToInt32(splitData[28]));
			if (splitData[29] != "-1")
				_unitNoLinkList.Add(Convert.ToInt32(splitData[29]));

			if (splitData[30] != "-1")
				_summonLineList.Add((LineType)Convert.ToInt32(splitData[30]));
			if (splitData[31] != "-1")
				_summonTimeList.Add(Convert.ToInt32(splitData[31]));
			if (splitData[32] != "-1")
				_unitNoLinkList.Add(Convert.ToInt32(splitData[32]));

			if (splitData[33] != "-1")
				_summonLineList.Add((LineType)Convert.ToInt32(splitData[33]));
			if (splitData[34] != "-1")
				_summonTimeList.Add(Convert.ToInt32(splitData[34]));
			if (splitData[35] != "-1")
				_unitNoLinkList.Add(Convert.ToInt32(splitData[35]));

			if (splitData[36] != "-1")
				_summonLineList.Add((LineType)Convert.ToInt32(splitData[36]));
			if (splitData[37] != "-1")
				_summonTimeList.Add(Convert.ToInt32(splitData[37]));
			if (splitData[38] != "-1")
				_unitNoLinkList.Add(Convert.ToInt32(splitData[38]));

			if (splitData[39] != "-1")
				_summonLineList.Add((LineType)Convert.ToInt32(splitData[39]));
			if (splitData[40] != "-1")
				_summonTimeList.Add(Convert.ToInt32(splitData[40]));
			if (splitData[41] != "-1")
				_unitNoLinkList.Add(Convert.ToInt32(splitData[41]));

			if (splitData[42] != "-1")
				_summonLineList.Add((LineType)Convert.ToInt32(splitData[42]));
			if (splitData[43] != "-1")
				_summonTimeList.Add(Convert.ToInt32(splitData[43]));
			if (splitData[44] != "-1")
				_unitNoLinkList.Add(Convert.ToInt32(splitData[44]));

			if (splitData[45] != "-1")
				_summonLineList.Add((LineType)Convert.ToInt32(splitData[45]));
			if (splitData[46] != "-1")
				_summonTimeList.Add(Convert.ToInt32(splitData[46]));
			if (splitData[47] != "-1")
				_unitNoLinkList.Add(Convert.ToInt32(splitData[47]));
		}

		public int no
		{
			get
			{
				return _no;
			}
		}
		public string aiName
		{
			get
			{
				return _aiName;
			}
		}
		public int aITrophymin
		{
			get
			{
				return _aITrophymin;
			}
		}
		public int aITrophymax
		{
			get
			{
				return _aITrophymax;
			}
		}
		public int aITrophyMinusPermissibleRange
		{
			get
			{
				return _aITrophyMinusPermissibleRange;
			}
		}
		public int aITrophyPlusPermissibleRange
		{
			get
			{
				return _aITrophyPlusPermissibleRange;
			}
		}
		public MapSelectType mapSelectType
		{
			get
			{
				return _mapSelectType;
			}
		}
		public LadderTier mapData
		{
			get
			{
				return _mapData;
			}
		}
		public int tutorialBattleAICondition
		{
			get
			{
				return _tutorialBattleAICondition;
			}
		}
		public int aICastleRevise
		{
			get
			{
				return _aICastleRevise;
			}
		}
		public int aIGuardianRevise
		{
			get
			{
				return _aIGuardianRevise;
			}
		}
		public int winCondition
		{
			get
			{
				return _winCondition;
			}
		}
		public int aIEmoticon
		{
			get
			{
				return _aIEmoticon;
			}
		}
		public LVCalibrationType lVCalibrationType
		{
			get
			{
				return _lVCalibrationType;
			}
		}
		public int calibrationData
		{
			get
			{
				return _calibrationData;
			}
		}
		public int initMana
		{
			get
			{
				return _initMana;
			}
		}
		public int limitTime
		{
			get
			{
				return _limitTime;
			}
		}
		public int aIFunctionData
		{
			get
			{
				return _aIFunctionData;
			}
		}
		/// <summary>
		/// The same List instance is returned on every call, not a copy. Changes a caller makes to
		/// it change this row for every other reader.
		/// </summary>
		public List<LineType> summonLineList
		{
			get
			{
				return _summonLineList;
			}
		}
		public List<int> summonTimeList
		{
			get
			{
				return _summonTimeList;
			}
		}

		public List<int> unitNoLinkList
		{
			get
			{
				return _unitNoLinkList;
			}
		}

		/// <summary>
		/// Only element 0 of localizeString is used, and any further elements are ignored. An empty
		/// list throws ArgumentOutOfRangeException, leaving the previous name in place.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			_aiName = localizeString[0];
		}
	}

	#endregion
}
