/*
 * Holds, as a serializable value type, what is needed to spawn one unit from a card. Every field
 * is set once in the constructor and exposed only through getters, so a value never changes after
 * creation.
 */
using System;
using System.Collections.Generic;

namespace FENNODEX
{
	[Serializable]
	public struct UnitSpawnData
	{
		private ulong _userNo;
		private ulong _unitNo;
		private ulong _linkUnitSeqNo;
		private int _cardTableNo;
		private List<SummonUnit> _summonUnitList;
		private long _spawnTimeTicks;
		private int _cardLevel;
		private QUADABEX.LineType _lineType;
		private int _tileNo;
		private UnitSpawnType _spawnType;
		private int _forcedPositionX;

		private string _summonSoundName;
		private float _summonSoundDelayTime;

		/// <summary>
		/// The last three parameters are optional, so callers that omit them get tile 0,
		/// UnitSpawnType.None and a forced X of 0. linkUnitSeqNo_ comes after lineType_ in the
		/// parameter list even though it is stored third.
		/// </summary>
		public UnitSpawnData(ulong userNo_, ulong unitNo_, int cardTableNo_, List<SummonUnit> summonUnitList_, long spawnTimeTicks_, int cardLevel_, QUADABEX.LineType lineType_, ulong linkUnitSeqNo_, string summonSoundName_, float summonSoundDelayTime_, int tileNo_ = 0, UnitSpawnType spawnType_ = UnitSpawnType.None, int positionX_ = 0)
		{
			this._userNo = userNo_;
			this._unitNo = unitNo_;
			this._linkUnitSeqNo = linkUnitSeqNo_;
			this._cardTableNo = cardTableNo_;
			this._summonUnitList = summonUnitList_;
			this._spawnTimeTicks = spawnTimeTicks_;
			this._cardLevel = cardLevel_;
			this._lineType = lineType_;
			this._tileNo = tileNo_;
			this._spawnType = spawnType_;
			this._forcedPositionX = positionX_;

			this._summonSoundName = summonSoundName_;
			this._summonSoundDelayTime = summonSoundDelayTime_;
		}


		public ulong userNo
		{
			get { return this._userNo; }
		}

		public ulong unitNo
		{
			get { return this._unitNo; }
		}

		public ulong linkUnitSeqNo
		{
			get { return this._linkUnitSeqNo; }
		}

		public int cardTableNo
		{
			get { return this._cardTableNo; }
		}

		public List<SummonUnit> summonUnitList
		{
			get { return this._summonUnitList; }
		}

		public long spawnTimeTicks
		{
			get { return this._spawnTimeTicks; }
		}

		public int cardLevel
		{
			get { return this._cardLevel; }
		}

		public QUADABEX.LineType lineType
		{
			get { return this._lineType; }
		}

		public int tileNo
		{
			get { return this._tileNo; }
		}

		public UnitSpawnType spawnType
		{
			get { return this._spawnType; }
		}

		public int forcedPositionX
		{
			get { return this._forcedPositionX; }
		}

		public string summonSoundName
		{
			get { return this._summonSoundName; }
		}

		public float summonSoundDelayTime
		{
			get { return this._summonSoundDelayTime; }
		}

		/// <summary>
		/// Rebuilds the struct through the constructor with every field passed back in constructor
		/// order. The summon unit list is passed by reference rather than duplicated, so changes to
		/// that list show in both the original and the clone.
		/// </summary>
		public UnitSpawnData Clone()
		{
			UnitSpawnData cloned = new UnitSpawnData(this._userNo,
													this._unitNo,
													this._cardTableNo,
													this._summonUnitList,
													this._spawnTimeTicks,
													this._cardLevel,
													this._lineType,
													this._linkUnitSeqNo,
													this._summonSoundName,
													this._summonSoundDelayTime,
													this._tileNo,
													this._spawnType,
													this._forcedPositionX);
			return cloned;
		}
	}
}
