/*
 * Parses one tab-separated battle-mode row into typed, read-only fields. Integer cells become ints
 * or are cast to BattleModeType, LadderTier and BattleRevisionActivateType, and cell 6 is kept as
 * a prefab name string.
 */
using System;
using UnityEngine;


namespace QUADABEX
{
	public class TableBattleModeData
	{
		protected int _no;
		protected BattleModeType _modeType;
		protected int _gameStartWaitTime;
		protected int _memberCount;
		protected LadderTier _battleModeTierLimit;
		protected int _battleModeCardHandCount;
		protected string _battleModeMatchingPrefabName;
		protected BattleRevisionActivateType _battleRevisionActivateType;
		protected int _castleLvRevision;
		protected int _guardianLvRevision;
		protected int _normalCardLvRevision;
		protected int _rareCardLvRevision;
		protected int _uniqueCardLvRevision;
		protected int _heroCardLvRevision;
		protected int _legendCardLvRevision;
		
		/// <summary>
		/// Reads cells 0 to 14 by fixed position, so splitData needs at least 15 cells; a shorter
		/// row throws IndexOutOfRangeException, and an empty or non-numeric number cell throws
		/// FormatException. No "-1" sentinel handling is done here, so every cell is converted as
		/// it is.
		/// </summary>
		public TableBattleModeData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			// The enum casts do not check the value, so an integer with no named member is still
			// stored as that number.
			_modeType = (BattleModeType)Convert.ToInt32(splitData[1]);
			_gameStartWaitTime = Convert.ToInt32(splitData[2]);
			_memberCount = Convert.ToInt32(splitData[3]);
			_battleModeTierLimit = (LadderTier)Convert.ToInt32(splitData[4]);
			_battleModeCardHandCount = Convert.ToInt32(splitData[5]);
			// Stored without conversion, so the name keeps any spaces present in the cell.
			_battleModeMatchingPrefabName = splitData[6];
			_battleRevisionActivateType = (BattleRevisionActivateType)Convert.ToInt32(splitData[7]);
			// The castle and guardian revisions sit in cells 8 and 9, and each of the five card
			// rarities has its own level-revision cell in cells 10 to 14.
			_castleLvRevision = Convert.ToInt32(splitData[8]);
			_guardianLvRevision = Convert.ToInt32(splitData[9]);
			_normalCardLvRevision = Convert.ToInt32(splitData[10]);
			_rareCardLvRevision = Convert.ToInt32(splitData[11]);
			_uniqueCardLvRevision = Convert.ToInt32(splitData[12]);
			_heroCardLvRevision = Convert.ToInt32(splitData[13]);
			_legendCardLvRevision = Convert.ToInt32(splitData[14]);
		}
		public int no { get { return _no; } }
		public BattleModeType modeType { get { return _modeType; } }
		public int gameStartWaitTime { get { return _gameStartWaitTime; } }
		public int memberCount { get { return _memberCount; } }
		public LadderTier battleModeTierLimit { get { return _battleModeTierLimit; } }
		public int battleModeCardHandCount { get { return _battleModeCardHandCount; } }
		public string battleModeMatchingPrefabName { get { return _battleModeMatchingPrefabName; } }
		public BattleRevisionActivateType battleRevisionActivateType { get { return _battleRevisionActivateType; } }
		public int castleLvRevision { get { return _castleLvRevision; } }
		public int guardianLvRevision { get { return _guardianLvRevision; } }
		public int normalCardLvRevision { get { return _normalCardLvRevision; } }
		public int rareCardLvRevision { get { return _rareCardLvRevision; } }
		public int uniqueCardLvRevision { get { return _uniqueCardLvRevision; } }
		public int heroCardLvRevision { get { return _heroCardLvRevision; } }
		public int legendCardLvRevision { get { return _legendCardLvRevision; } }
	}
}
