/*
 * Holds the state and timing shared by every unit placed on the battlefield, and leaves the
 * per-state behaviour to subclasses. The constructor reads one entry of the spawn data, loads the
 * table data through InitData, and then picks the creation time and starting position by spawn
 * type. The state handlers are registered last, after those steps. Units reach one another through
 * a shared sorted dictionary keyed by sequence number. ChangeState is the single way to change
 * state: it fires the idle callbacks, the registered handler and the change-state callback, in
 * that order. Clone copies the fields into a fresh object made by CloneData, shares the table data
 * and the field dictionary, and gives the clone its own copies of the tick list, the target list
 * and the cooldown entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using QUADABEX;
using Protocol;

namespace FENNODEX
{
	public abstract class InGameSummonDataBase
	{
		/// <summary>
		/// Callback type for the special attack; the flag says whether an animation should play.
		/// </summary>
		public delegate void SpecialAction(bool isPlayAni);

		protected ulong _userNo;

		protected ulong _unitNo;

		protected ulong _objSeqNo;

		protected int _curPositionX;

		protected int _prevPositionX;

		protected long _spawnTimeTicks;

		/// <summary>
		/// Used from 1 upward as an index into the stat table links: level 1 reads index 0.
		/// </summary>
		protected int _cardLevel = 1;

		protected long _creationTimeTicks;

		protected UnitDirection _originDirection;

		protected UnitDirection _curDirection;

		protected TeamDirection _originTeamDirection;

		protected TeamDirection _teamDirection;

		protected LineType _curLine;

		/// <summary>
		/// Stays -1 until the constructor works out the tile from the position.
		/// </summary>
		protected int _curTileNo = -1;

		protected int _stageTileSize;

		protected int _strikeRange;

		protected UnitSummonType _summonType;

		protected float _summonCoolTime;

		protected float _returnMana;

		protected string _summonSoundName = string.Empty;

		protected float _summonSoundDelayTime;

		/// <summary>
		/// -1 means no override; any other value replaces the table attack in GetAttackDamage.
		/// </summary>
		protected float _statusDamage = -1f;

		protected TableUnitData _tableUnitData;

		protected TableUnitStatData _tableUnitStatData;

		protected TableUnitStatusEffectAddData _statusEffectDataList;

		protected UnitState _curState = UnitState.PreSummoning;

		protected Action _idleDelegate;

		protected Action _attackDelegate;

		protected Action _preSummoningDelegate;

		protected Action _summoningDelegate;

		protected Action _moveDelegate;

		protected Action _dieDelegate;

		protected Action _removeDelegate;

		protected Action _damageDelegate;

		protected Action _consumeDelegate;

		protected Action _specialIdleDelegate;

		protected InGameSummonDataBase.SpecialAction _specialAttackDelegate;

		protected Action _specialMoveDelegate;

		protected ChangeStateAction _changeStateDelegate;

		protected List<float> _multiAttackTriggerTimeList;

		protected List<float> _multiSpecialAttackTriggerTimeList;

		/// <summary>
		/// Ticks left before each pending hit, owned by this instance; Clone gives the copy its own
		/// list.
		/// </summary>
		protected List<long> _multiTriggerTickList;

		protected List<ulong> _targetList = new List<ulong>();

		protected bool _isClone;

		/// <summary>
		/// Filled by SetStateFunctionList in subclasses; ChangeState calls the handler for a state
		/// when that state is entered.
		/// </summary>
		protected Dictionary<UnitState, Action> _stateFunctionList = new Dictionary<UnitState, Action>();

		/// <summary>
		/// While an effect type has an entry here, IsStatusEffectPossible refuses that effect.
		/// </summary>
		protected Dictionary<UnitStatusEffectType, StatusEffectCoolTime> _statusEffectCoolTimeList = new Dictionary<UnitStatusEffectType, StatusEffectCoolTime>();

		/// <summary>
		/// The same dictionary object is shared by all units that were given it, and clones share
		/// it too; GetUnit looks units up in it by sequence number.
		/// </summary>
		protected SortedDictionary<ulong, InGameSummonDataBase> _fieldUnitList;

		/// <summary>
		/// The reciprocal of the tile size, so a position can be turned into a tile number by
		/// multiplying.
		/// </summary>
		protected float _stageTilePerMultiply;

		public UnitDirection originDirection
		{
			get
			{
				return this._originDirection;
			}
		}

		public UnitDirection curDirection
		{
			get
			{
				return this._curDirection;
			}
		}

		protected TeamDirection originTeamDirection
		{
			get
			{
				return this._originTeamDirection;
			}
		}

		public TeamDirection teamDirection
		{
			get
			{
				return this._teamDirection;
			}
		}

		public UnitSummonType summonType
		{
			get
			{
				return this._summonType;
			}
		}

		public float returnMana
		{
			get
			{
				return this._returnMana;
			}
		}

		public string summonSoundName
		{
			get
			{
				return this._summonSoundName;
			}
		}

		public float summonSoundDelayTime
		{
			get
			{
				return this._summonSoundDelayTime;
			}
		}

		public float statusDamage
		{
			get
			{
				return this._statusDamage;
			}
		}

		public UnitState state
		{
			get
			{
				return this._curState;
			}
		}

		public List<float> multiAttackTriggerTimeList
		{
			get
			{
				return this._multiAttackTriggerTimeList;
			}
		}

		public bool isClone
		{
			get
			{
				return this._isClone;
			}
		}

		public Action idleDelegate
		{
			set
			{
				this._idleDelegate = value;
			}
		}

		public Action attackDelegate
		{
			set
			{
				this._attackDelegate = value;
			}
		}

		public Action preSummoningDelegate
		{
			set
			{
				this._preSummoningDelegate = value;
			}
		}

		public Action summoningDelegate
		{
			set
			{
				this._summoningDelegate = value;
			}
		}

		public Action moveDelegate
		{
			set
			{
				this._moveDelegate = value;
			}
		}

		public Action deadDelegate
		{
			set
			{
				this._dieDelegate = value;
			}
		}

		public Action removeDelegate
		{
			set
			{
				this._removeDelegate = value;
			}
		}

		public Action damageDelegate
		{
			set
			{
				this._damageDelegate = value;
			}
		}

		public Action consumeDelegate
		{
			set
			{
				this._consumeDelegate = value;
			}
		}

		public Action specialIdleDelegate
		{
			set
			{
				this._specialIdleDelegate = value;
			}
		}

		public InGameSummonDataBase.SpecialAction specialAttackDelegate
		{
			set
			{
				this._specialAttackDelegate = value;
			}
		}

		public Action specialMoveDelegate
		{
			set
			{
				this._specialMoveDelegate = value;
			}
		}

		public ChangeStateAction changeStateDelegate
		{
			set
			{
				this._changeStateDelegate = value;
			}
		}

		public ulong userNo
		{
			get
			{
				return this._userNo;
			}
		}

		public ulong unitNo
		{
			get
			{
				return this._unitNo;
			}
		}

		public ulong objSeqNo
		{
			get
			{
				return this._objSeqNo;
			}
		}

		public int curPositionX
		{
			get
			{
				return this._curPositionX;
			}
		}

		/// <summary>
		/// Scales the integer position down by 1000: for example, 2500 becomes 2.5.
		/// </summary>
		public float curResourcePositionX
		{
			get
			{
				return (float)this._curPositionX / 1000f;
			}
		}

		public int prevPositionX
		{
			get
			{
				return this._prevPositionX;
			}
		}

		public int curTileNo
		{
			get
			{
				return this._curTileNo;
			}
		}

		public LineType curLine
		{
			get
			{
				return this._curLine;
			}
		}

		public TableUnitData tableUnitData
		{
			get
			{
				return this._tableUnitData;
			}
		}

		public TableUnitStatData tableUnitStatData
		{
			get
			{
				return this._tableUnitStatData;
			}
		}

		public TableUnitStatusEffectAddData statusEffectDataList
		{
			get
			{
				return this._statusEffectDataList;
			}
		}

		public long creationTimeTicks
		{
			get
			{
				return this._creationTimeTicks;
			}
		}

		/// <summary>
		/// Reads the local user's team from StorageBattle on every call and compares it with this
		/// unit's team.
		/// </summary>
		public bool isAlly
		{
			get
			{
				return GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.teamDirection == this._teamDirection;
			}
		}

		public InGameSummonDataBase()
		{
		}

		/// <summary>
		/// Constructor for a new unit from one entry of the spawn data. With spawn type None, a
		/// summonCoolTime of 1.5 gives a creation time of spawn + 15,000,000 ticks, and the
		/// position comes from the tile number. The clone and move spawn types are created at once
		/// at forcedPositionX: the offset is added for allies and subtracted for others, and they
		/// skip straight to Summoning.
		/// </summary>
		public InGameSummonDataBase(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
		{
			this._stageTilePerMultiply = 1f / (float)tileSize;
			this.InitData(fieldUnitList, data.unitNo, data.userNo, objSeqNo, data.summonUnitList[summonUnitIdx].tableNo, data.summonUnitList[summonUnitIdx].statControlLinkNo, data.summonUnitList[summonUnitIdx].summonType, data.summonUnitList[summonUnitIdx].summonCoolTime, data.summonUnitList[summonUnitIdx].returnMana, data.summonSoundName, data.summonSoundDelayTime, data.cardLevel, data.lineType, data.spawnTimeTicks, (float)tileSize, data.tileNo, offsetPosX);
			switch (data.spawnType)
			{
			case UnitSpawnType.None:
				this._creationTimeTicks = this._spawnTimeTicks + (long)(this._summonCoolTime * 1E+07f);
				this._curPositionX = GSingleton<StageManager>.instance.ConvertUnitPositionFromTileNo(!this.isAlly, data.lineType, data.tileNo, offsetPosX);
				this._isClone = false;
				break;
			case UnitSpawnType.Clone:
			case UnitSpawnType.MoveToRight:
			case UnitSpawnType.MoveToLeft:
				this._creationTimeTicks = this._spawnTimeTicks;
				if (this.isAlly)
				{
					this._curPositionX = data.forcedPositionX + offsetPosX;
				}
				else
				{
					this._curPositionX = data.forcedPositionX - offsetPosX;
				}
				this._isClone = true;
				this.ChangeState(UnitState.Summoning);
				break;
			}
			// Starts the previous position equal to the current one.
			this._prevPositionX = this._curPositionX;
			this._curTileNo = this.ConvertTileNoFromPositionX();
			// Registered last, so the ChangeState calls made above (PreSummoning in InitData, and
			// Summoning for clones) find no handler to run.
			this.SetStateFunctionList();
		}

		protected abstract object CloneData();

		public virtual InGameSummonDataBase Clone()
		{
			// CloneData supplies the subclass instance; its cooldown dictionary starts empty from
			// the field initializer, so the Add calls below cannot collide. Delegates are not
			// copied, so a clone has no callbacks until they are assigned.
			InGameSummonDataBase inGameSummonDataBase = this.CloneData() as InGameSummonDataBase;
			inGameSummonDataBase._userNo = this._userNo;
			inGameSummonDataBase._unitNo = this._unitNo;
			inGameSummonDataBase._objSeqNo = this._objSeqNo;
			inGameSummonDataBase._curPositionX = this._curPositionX;
			inGameSummonDataBase._prevPositionX = this._prevPositionX;
			inGameSummonDataBase._spawnTimeTicks = this._spawnTimeTicks;
			inGameSummonDataBase._cardLevel = this._cardLevel;
			inGameSummonDataBase._creationTimeTicks = this._creationTimeTicks;
			inGameSummonDataBase._originDirection = this._originDirection;
			inGameSummonDataBase._curDirection = this._curDirection;
			inGameSummonDataBase._originTeamDirection = this._originTeamDirection;
			inGameSummonDataBase._teamDirection = this._teamDirection;
			inGameSummonDataBase._curLine = this._curLine;
			inGameSummonDataBase._curTileNo = this._curTileNo;
			inGameSummonDataBase._stageTileSize = this._stageTileSize;
			inGameSummonDataBase._strikeRange = this._strikeRange;
			inGameSummonDataBase._summonType = this._summonType;
			inGameSummonDataBase._summonCoolTime = this._summonCoolTime;
			inGameSummonDataBase._returnMana = this._returnMana;
			inGameSummonDataBase._summonSoundName = this._summonSoundName;
			inGameSummonDataBase._summonSoundDelayTime = this._summonSoundDelayTime;
			inGameSummonDataBase._statusDamage = this._statusDamage;
			inGameSummonDataBase._tableUnitData = this._tableUnitData;
			inGameSummonDataBase._tableUnitStatData = this._tableUnitStatData;
			inGameSummonDataBase._statusEffectDataList = this._statusEffectDataList;
			inGameSummonDataBase._curState = this._curState;
			inGameSummonDataBase._multiAttackTriggerTimeList = this._multiAttackTriggerTimeList;
			inGameSummonDataBase._multiSpecialAttackTriggerTimeList = this._multiSpecialAttackTriggerTimeList;
			inGameSummonDataBase._multiTriggerTickList = new List<long>(this._multiTriggerTickList);
			inGameSummonDataBase._isClone = this._isClone;
			inGameSummonDataBase._targetList = new List<ulong>(this._targetList);
			inGameSummonDataBase._fieldUnitList = this._fieldUnitList;
			inGameSummonDataBase.SetStateFunctionList();
			IDictionaryEnumerator enumerator = this._statusEffectCoolTimeList.GetEnumerator();
			UnitStatusEffectType key = UnitStatusEffectType.NONE;
			StatusEffectCoolTime statusEffectCoolTime = null;
			while (enumerator.MoveNext())
			{
				key = (UnitStatusEffectType)enumerator.Key;
				statusEffectCoolTime = (enumerator.Value as StatusEffectCoolTime);
				inGameSummonDataBase._statusEffectCoolTimeList.Add(key, statusEffectCoolTime.Clone());
			}
			inGameSummonDataBase._stageTilePerMultiply = this._stageTilePerMultiply;
			return inGameSummonDataBase;
		}

		/// <summary>
		/// _teamDirection must be set before isAlly is read, because isAlly compares against it:
		/// allies face right and others face left.
		/// </summary>
		protected void InitData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitData, ulong unitNo_, ulong userNo_, ulong unitSeq_, int unitTableNo_, int statControlLinkNo_, UnitSummonType summonType_, float summonCoolTime_, float returnMana_, string summonSoundName_, float summonSoundDelayTime_, int level_, LineType summonLine_, long spawnTimeTicks_, float tileSize_, int tileNo_, int offsetPosX)
		{
			this._fieldUnitList = fieldUnitData;
			TeamDirection teamDirection = GSingleton<StorageBattle>.instance.GetUserData(userNo_).inGameUserData.teamDirection;
			this._teamDirection = teamDirection;
			this._originTeamDirection = this._teamDirection;
			this._originDirection = ((!this.isAlly) ? UnitDirection.left : UnitDirection.right);
			this._curDirection = this._originDirection;
			this._userNo = userNo_;
			this._unitNo = unitNo_;
			this._objSeqNo = unitSeq_;
			this._tableUnitData = TableUnit.GetData(unitTableNo_);
			this._summonType = summonType_;
			this._summonCoolTime = summonCoolTime_;
			this._returnMana = returnMana_;
			this._summonSoundName = summonSoundName_;
			this._summonSoundDelayTime = summonSoundDelayTime_;
			this._cardLevel = level_;
			TableUnitStatControlData data = TableUnitStatControl.GetData(statControlLinkNo_);
			// Picks the stat table for the card level, which counts from 1: level 3 reads
			// statTableLinkList[2].
			this._tableUnitStatData = TableUnitStat.GetData(data.statTableLinkList[this._cardLevel - 1]);
			// A statusEffect of -1 leaves _statusEffectDataList null, which PullTheAttackTrigger
			// checks before applying effects.
			if (this._tableUnitData.statusEffect != -1)
			{
				this._statusEffectDataList = TableUnitStatusEffectAdd.GetData(this._tableUnitData.statusEffect);
			}
			this._stageTileSize = (int)tileSize_;
			this._spawnTimeTicks = spawnTimeTicks_;
			this._curLine = summonLine_;
			this.ChangeState(UnitState.PreSummoning);
		}

		protected abstract void SetStateFunctionList();

		public abstract UnitState UpdateState(long deltaTimeTicks, long playTimeTicks);

		protected abstract void UpdatePreSummoning(long deltaTimeTicks, long playTimeTicks);

		protected abstract void UpdateSummoning(long deltaTimeTicks, long playTimeTicks);

		protected abstract void UpdateMove(long deltaTimeTicks, long playTimeTicks);

		protected abstract void UpdateAttack(long deltaTimeTicks, long playTimeTicks);

		protected abstract void UpdateSpecialIdle(long deltaTimeTicks, long playTimeTicks);

		protected abstract void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks);

		protected abstract void UpdateSpecialMove(long deltaTimeTicks, long playTimeTicks);

		protected abstract ulong SearchingAttackPossibleTargetSeq();

		protected abstract void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks);

		/// <summary>
		/// Changes only the current position; the previous position and the tile number are left as
		/// they were.
		/// </summary>
		public void SetPositionX(int posX)
		{
			this._curPositionX = posX;
		}

		/// <summary>
		/// With a tileSize of 100, position 250 gives tile 2 when facing right. Facing left, it is
		/// moved one tile forward to 350, giving 3. An exact boundary such as 300 facing left first
		/// drops to 299 and then becomes 399, so it also gives tile 3.
		/// </summary>
		protected int ConvertTileNoFromPositionX()
		{
			int num = this._curPositionX;
			if (this._curDirection == UnitDirection.left)
			{
				if (num % this._stageTileSize == 0)
				{
					num--;
				}
				num += this._stageTileSize;
			}
			int result = (int)((float)num * this._stageTilePerMultiply);
			return result;
		}

		/// <summary>
		/// On entering Attack or SpecialAttack, the idle callback fires (the special-move callback
		/// for a Camp) before the state changes. The registered handler and then the change-state
		/// callback run afterwards and see the new state.
		/// </summary>
		protected void ChangeState(UnitState state)
		{
			if (state == UnitState.Attack || state == UnitState.SpecialAttack)
			{
				if (this._summonType == UnitSummonType.Camp)
				{
					if (this._specialMoveDelegate != null)
					{
						this._specialMoveDelegate.Invoke();
					}
				}
				else if (this._idleDelegate != null)
				{
					this._idleDelegate.Invoke();
				}
			}
			this._curState = state;
			if (this._stateFunctionList.ContainsKey(state))
			{
				this._stateFunctionList[state].Invoke();
			}
			if (this._changeStateDelegate != null)
			{
				this._changeStateDelegate.Invoke(state);
			}
		}

		/// <summary>
		/// The table attack is used unless the target is a building, camp or guardian and
		/// buildingAttack is above 0. A status damage that is not -1 overrides both. The result is
		/// then divided by the hit count: an attack of 120 with 3 trigger times gives 40 per hit,
		/// and an empty list leaves the damage whole.
		/// </summary>
		protected float GetAttackDamage(UnitSummonType targetSummonType, bool isSpecialAttack)
		{
			float num = this._tableUnitStatData.attack;
			UnitSummonType unitSummonType = targetSummonType;
			switch (unitSummonType)
			{
			case UnitSummonType.Building:
			case UnitSummonType.Camp:
			case UnitSummonType.Guardian:
				if (this._tableUnitStatData.buildingAttack > 0f)
				{
					num = this._tableUnitStatData.buildingAttack;
				}
				break;
			}
			if (this._statusDamage != -1f)
			{
				num = this._statusDamage;
			}
			if (isSpecialAttack)
			{
				if (this._multiSpecialAttackTriggerTimeList.Count > 0)
				{
					num /= (float)this._multiSpecialAttackTriggerTimeList.Count;
				}
			}
			else if (this._multiAttackTriggerTimeList.Count > 0)
			{
				num /= (float)this._multiAttackTriggerTimeList.Count;
			}
			return num;
		}

		protected abstract long UpdateAttackCoolTime(long deltaTimeTicks);

		/// <summary>
		/// Returns null when the sequence number is not on the field.
		/// </summary>
		protected InGameSummonDataBase GetUnit(ulong unitSeq)
		{
			if (!this._fieldUnitList.ContainsKey(unitSeq))
			{
				return null;
			}
			return this._fieldUnitList[unitSeq];
		}

		/// <summary>
		/// NONE is always refused. Fear, Charmed and MindControl check their own immunity;
		/// Knockback and Magnet are also blocked by PositionFixed immunity. Every other type is
		/// checked only against the cooldowns.
		/// </summary>
		protected bool IsStatusEffectPossible(InGameObjDataBase target, UnitStatusEffectType statusEffect)
		{
			if (statusEffect == UnitStatusEffectType.NONE)
			{
				return false;
			}
			switch (statusEffect)
			{
			case UnitStatusEffectType.Fear:
				if (target.tableUnitData.statusEffectImmunityList.Contains(StatusEffectImmunityType.Fear))
				{
					return false;
				}
				break;
			case UnitStatusEffectType.Charmed:
				if (target.tableUnitData.statusEffectImmunityList.Contains(StatusEffectImmunityType.Charmed))
				{
					return false;
				}
				break;
			case UnitStatusEffectType.Knockback:
				if (target.tableUnitData.statusEffectImmunityList.Contains(StatusEffectImmunityType.KnockBack) || target.tableUnitData.statusEffectImmunityList.Contains(StatusEffectImmunityType.PositionFixed))
				{
					return false;
				}
				break;
			case UnitStatusEffectType.Magnet:
				if (target.tableUnitData.statusEffectImmunityList.Contains(StatusEffectImmunityType.Magnet) || target.tableUnitData.statusEffectImmunityList.Contains(StatusEffectImmunityType.PositionFixed))
				{
					return false;
				}
				break;
			case UnitStatusEffectType.MindControl:
				if (target.tableUnitData.statusEffectImmunityList.Contains(StatusEffectImmunityType.MindControl))
				{
					return false;
				}
				break;
			}
			return !this._statusEffectCoolTimeList.ContainsKey(statusEffect);
		}
	}
}
