/*
 * Simulates one battlefield unit tick by tick. UpdateState kills the unit when HP reaches 0, then
 * replays queued damage packs, updates status effects and their cool-downs, and finally runs the
 * update for the current state (summoning, moving, attacking) only while the move-speed rate is
 * positive. Incoming hits go through UpdateHp, which either applies damage at once (shield first,
 * then HP) or queues a DamagePack that UpdateDamagePack replays once its timer runs out. Targets
 * are stored as sequence numbers and looked up again through GetUnit on every read, so a unit that
 * leaves the field reads back as null. Times are kept in TimeSpan ticks (10,000,000 per second),
 * and Clone copies the full state, deep-copying damage packs and status effects.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Protocol;
using QUADABEX;

namespace FENNODEX
{
	/// <summary>
	/// Base for summoned objects that move along a lane, pick targets, attack and take damage. It
	/// registers a handler for each UnitState and owns the HP and shield bookkeeping, targeting
	/// rules and status-effect handling. The special-state update and trigger methods are empty
	/// here.
	/// </summary>
	public abstract class InGameObjDataBase : InGameSummonDataBase
	{
		protected bool _tileChanged = false; // 유닛의 진행 방향이 바뀌었는지 체크

		// 유닛 공격 관련
		protected long _attackCoolTimeTicks = 1; // 유닛 tick 단위 공격 쿨타임 현재 남은값
		protected float _attackSpeedRate = 1f; // 이동속도 감소에 따른 공격속도를 줄입니다.
		/// <summary>
		/// Table shield value. AdjustCurrentHP resets _curMaxShieldHP to this value once the shield
		/// is used up, which drops any bonus added through AddShieldHP.
		/// </summary>
		private float _originMaxShieldHP = 0; // 원래의 유닛 실드 피 초기화용
		private float _curMaxShieldHP = 0; // 현재의 유닛 실드 피
		private float _curShieldHP = 0; // 유닛 실드 피
		protected float _curHP = 0; // 유닛 피
		/// <summary>
		/// _afterShieldHP and _afterHP track shield and HP as if every queued DamagePack had
		/// already landed. Targeting reads them through GetAfterHP, so a unit whose pending damage
		/// is already lethal stops being picked as a target.
		/// </summary>
		private float _afterShieldHP = 0; // 시간차 미리 쌓인 데미지를 받으면 실드피
		private float _afterHP = 0; // 시간차 미리 쌓인 데미지를 받으면 피
		protected float _speed = 1; // 유닛 이동속도

		protected float _speedRate = 1f; // 유닛 이동속도

		protected int _trackingReach = 0; // 유닛의 타겟탐색 범위
		protected int _attackMinReach = 0; // 유닛의 최소 공격 범위
		protected int _attackMaxReach = 1; // 유닛의 발견시 공격 범위를 지정합니다.
		protected float _attackTriggerTime; // 유닛 애니메이션 상 공격의 타이밍
		private float _attackDamageTriggerTime; // 유닛 공격이 끝나는 타이밍
		private float _specialAttackTriggerTime = 0; // 유닛 특성기 발동 시전 시간
		private float _specialAttackDamageTriggerTime = 0; // 유닛 특성기 데미지 발동 시전 시간
		protected long _attackAnimationFinishTimeTicks; // 유닛 공격 모션 종료 시간
		protected long _attackDamageTriggerTimeTicks; // 유닛의 공격이 hit하는 시간.
		protected long _attackTriggerTimeTicks = 0;//유닛의 공격이 총알을 올리는 시간
		protected long _specialAttackAnimationTimeTicks; // 유닛 특성기 모션 종료 타이밍 
		protected long _specialAttackDamageTriggerTimeTicks; // 유닛 특성기의 hit 모션 타이밍
		protected long _specialAttackTriggerTimeTicks = 0;//유닛의 특성기 공격이 총알을 올리는 시간
		/// <summary>
		/// Starts at 10,000,000 ticks, which is one second. UpdateSpecialAttackCoolTime counts it
		/// down and ResetSpecialCoolTime refills it.
		/// </summary>
		protected long _specialCoolTimeTicks = 10000000; // 유닛 tick 단위 특성기 쿨타임 현재 남은 값
		protected List<BulletMoveType> _attackBulletMoveTypeList; // 공격 이동 타입
		protected List<BulletMoveType> _specialBulletMoveTypeList; //특성기 이동 타입
		protected ulong _trackingTargetUnitSeq; // 유닛이 추적하는 자신보다 앞에 있는 적 유닛의 고유 넘버
		/// <summary>
		/// The *Cached fields are overwritten from the matching *Seq field on every property read,
		/// so they never hold anything beyond the last lookup. The Seq fields are the real state,
		/// and 0 means no target.
		/// </summary>
		private InGameObjDataBase _trackingTargetUnitCached; // 유닛이 추적하는 적 캐시
		protected ulong _attackFirstTargetUnitSeq; // 공격범위 내에 있는 여러 타겟 중 자기 자신과 가장 가까운 적 첫번째 유닛 시퀀스 넘버
		private InGameObjDataBase _attackFirstTargetUnitCached; // 공격 범위내에 있는 여러 타겟 중 자기 자신과 가장 가까운 적 첫번째 유닛 캐시
		protected ulong _specialFirstTargetUnitSeq = 0; // 특성기 범위 내에 있는 첫번째 적 유닛 시퀀스 넘버
		private InGameObjDataBase _specialFirstTargetUnitCached; // 특성기 범위 내에 있는 첫번째 적 유닛 캐시

		// 사망 및 카운트 관련
		protected ulong _lastAttackerSeq; // 이 유닛을 마지막으로 공격한 적 유닛의 시퀀스 넘버
		private bool _isConsume; // 유닛이 소멸 상태인지 체크
		protected ulong _lastAttackerUserNo; // 마지막에 이 유닛을 공격한 적의 넘버

		/// <summary>
		/// True from the frame a swing starts until the cool-down reaches 0 and ResetAttackData
		/// clears it. While it is set, UpdateAttack does not start a new swing.
		/// </summary>
		protected bool _isAttackAnimationInvoking;
		protected bool _isAttackTriggerInvoking = false; // 공격이 타격을 하는지 체크
		protected bool _isSpecialAttackAnimationInvoking;
		protected bool _isSpecialAttackTriggerInvoking = false; // 특성기 타격을 하는지 체크

		protected Dictionary<UnitStatusEffectType, StatusEffect> _statusEffectList; // 유닛에 걸려 있는 스탯
		/// <summary>
		/// Packs that were blocked by a non-overlapping effect, one per effect type. A later
		/// blocked pack of the same type replaces the earlier one. UpdateWatingStatusEffectList
		/// retries them every frame.
		/// </summary>
		protected Dictionary<UnitStatusEffectType, StatusEffectPack> _watingStatusEffectPackList; // 중첩 스탯
		protected List<DamagePack> _gainDamagePackList = new List<DamagePack>(); // 이 유닛에 데미지를 준 데미지 팩 리스트
		/// <summary>
		/// Scratch list for UpdateDamagePack. Packs are collected here and removed after the loop,
		/// so list indices stay stable while the loop walks them.
		/// </summary>
		private List<DamagePack> _removeDamagePack = new List<DamagePack>(); // 데미지 주고 지워진 데미지 팩 리스트

		protected bool _isSpecialState; // 유닛이 특성기 상태인지 체크
		protected System.Action _statusEffectDelegate;
		protected System.Action<ulong> _setAttackTargetDelegate;

		protected AttackRangeType _attackRangeType;
		/// <summary>
		/// Threshold in tiles. attackReach below 2 marks a unit Near, and 2 or above marks it Far;
		/// UpdateAttack skips its range check for Far units while their attack animation is still
		/// playing.
		/// </summary>
		private readonly float ATTACK_RANGE_TYPE_STANDARD_VALUE = 2;
		public enum AttackRangeType
		{
			Near = 0,
			Far = 1
		}

		public InGameObjDataBase()
		{
		}

		public InGameObjDataBase(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
			: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			// Animation timings come from the controller data. Without an entry for this unit
			// number, the tick fields keep their defaults and no multi-trigger or bullet-type
			// lists are assigned here.
			UnitControllerData controllerData = GSingleton<StorageUnit>.instance.GetUnitControllerData(_tableUnitData.no);
			if (controllerData != null)
			{
				// This is the remaining cool-down at which the swing animation has finished. With
				// attackSpeed 1.5 s and an animation of 0.5 s it is 1.0 s, or 10,000,000 ticks, so
				// once the cool-down has counted down to 1.0 s the motion is over.
				_attackAnimationFinishTimeTicks = (long)((_tableUnitData.attackSpeed - controllerData.attackAnimationTime) * TimeSpan.TicksPerSecond);
				_attackDamageTriggerTime = controllerData.attackDamageTriggerTime;
				_attackDamageTriggerTimeTicks = (long)(_attackDamageTriggerTime * TimeSpan.TicksPerSecond);
				_attackTriggerTime = controllerData.attackTriggerTime;
				_attackTriggerTimeTicks = (long)(_attackTriggerTime * TimeSpan.TicksPerSecond);
				_specialAttackAnimationTimeTicks = (long)(controllerData.specialAnimationTime * TimeSpan.TicksPerSecond);
				_specialAttackDamageTriggerTime = controllerData.specialDamageTriggerTime;
				_specialAttackTriggerTimeTicks = (long)(controllerData.specialAttackTriggerTime * TimeSpan.TicksPerSecond);
				_specialAttackDamageTriggerTimeTicks = (long)(_specialAttackDamageTriggerTime * TimeSpan.TicksPerSecond);
				
				_multiAttackTriggerTimeList = controllerData.attackMultiTriggerTimeList;
				_multiSpecialAttackTriggerTimeList = controllerData.specialMultiTriggerTimeList;

				_attackBulletMoveTypeList = controllerData.attackBulletMoveTypeList;
				_specialBulletMoveTypeList = controllerData.specialBulletMoveTypeList;
			}
			// Created empty. UpdateAttack refills it with countdown ticks each time a swing
			// starts.
			_multiTriggerTickList = new List<long>();

			// Until another unit hits this one, the last attacker is recorded as its own owner.
			_lastAttackerUserNo = _userNo;

			// Shield and HP start full, and the predicted values start equal to the real ones, so
			// GetAfterHP and curHP agree before any pack is queued.
			_originMaxShieldHP = _tableUnitStatData.shieldHP;
			_curMaxShieldHP = _originMaxShieldHP;
			_curShieldHP = _originMaxShieldHP; // 실드 체력
			_curHP = _tableUnitStatData.baseHp; // 체력
			_afterHP = _curHP; // 데미지 팩 적용 이후의 체력
			_afterShieldHP = _curShieldHP;
			
			// 유닛의 속도 반영
			_speed = _tableUnitData.moveSpeed * tileSize;

			// 유닛의 공격 범위 타입 선별
			if (_tableUnitData.attackReach < ATTACK_RANGE_TYPE_STANDARD_VALUE)
			{
				// Example: attackReach 1.5 gives Near; attackReach 2 or 3 gives Far.
				_attackRangeType = AttackRangeType.Near;
			}
			else
			{
				_attackRangeType = AttackRangeType.Far;
			}

			// 유닛의 공격 범위 적용
			_attackMinReach = (int)(_tableUnitData.attackMinReach * tileSize);
			// Reaches are table values in tiles converted to position units. With tileSize 100 and
			// attackReach 1.5, _attackMaxReach is 150, and the int cast truncates any fraction.
			_attackMaxReach = (int)(_tableUnitData.attackReach * tileSize);
			// _strikeRange is half of the table width, so strikeRange 2 at tileSize 100 gives 100.
			// That covers plus or minus 100 around the main target in
			// IsRangeAttackableTargetCheck.
			_strikeRange = (int)(_tableUnitData.strikeRange * 0.5f * tileSize);
			// An eyesightRange of 0 or less makes the tracking reach equal to the maximum attack
			// reach, so such a unit tracks only what it could already hit.
			if (_tableUnitData.eyesightRange > 0)
			{
				_trackingReach = (int)(_tableUnitData.eyesightRange * tileSize);
			}
			else
			{
				_trackingReach = _attackMaxReach;
			}

			// 데미지 체크용
			_statusEffectList = new Dictionary<UnitStatusEffectType, StatusEffect>();
			_watingStatusEffectPackList = new Dictionary<UnitStatusEffectType, StatusEffectPack>();
		}

		public bool tileChanged
		{
			get
			{
				return _tileChanged;
			}
		}
		public float attackSpeedRate
		{
			get
			{
				return _attackSpeedRate;
			}
		}
		public float curMaxShieldHP
		{
			get
			{
				return _curMaxShieldHP;
			}
		}
		public float curShieldHP
		{
			get
			{
				return _curShieldHP;
			}
		}
		public float curHP
		{
			get
			{
				return _curHP;
			}
		}
		public float speed
		{
			get
			{
				return _speed;
			}
		}
		public float speedRate
		{
			get
			{
				return _speedRate;
			}
		}
		public int trackingReach
		{
			get
			{
				return _trackingReach;
			}
		}
		public int attackMinReach
		{
			get
			{
				return _attackMinReach;
			}
		}
		public int attackMaxReach
		{
			get
			{
				return _attackMaxReach;
			}
		}
		public float attackTriggerTime
		{
			get
			{
				return _attackTriggerTime;
			}
		}
		public ulong trackingTargetUnitSeq
		{
			get
			{
				return _trackingTargetUnitSeq;
			}
		}
		/// <summary>
		/// Looks the target up by sequence each time. A sequence of 0, a unit no longer in the
		/// field list, or a unit that is not an InGameObjDataBase reads back as null.
		/// </summary>
		public InGameObjDataBase trackingTargetUnit
		{
			get
			{
				if (_trackingTargetUnitSeq == 0)
				{
					_trackingTargetUnitCached = null;
				}
				else
				{
					_trackingTargetUnitCached = GetUnit(_trackingTargetUnitSeq) as InGameObjDataBase;
				}
				return _trackingTargetUnitCached;
			}
		}
		public ulong attackFirstTargetUnitSeq
		{
			get
			{
				return _attackFirstTargetUnitSeq;
			}
		}
		public InGameObjDataBase attackFirstTargetUnit
		{
			get
			{
				if (_attackFirstTargetUnitSeq == 0)
				{
					_attackFirstTargetUnitCached = null;
				}
				else
				{
					_attackFirstTargetUnitCached = GetUnit(_attackFirstTargetUnitSeq) as InGameObjDataBase;
				}
				return _attackFirstTargetUnitCached;
			}
		}
		public ulong specialFirstTargetUnitSeq
		{
			get
			{
				return _specialFirstTargetUnitSeq;
			}
		}
		public InGameObjDataBase specialFirstTargetUnit
		{
			get
			{
				if (_specialFirstTargetUnitSeq == 0)
				{
					_specialFirstTargetUnitCached = null;
				}
				else
				{
					_specialFirstTargetUnitCached = GetUnit(_specialFirstTargetUnitSeq) as InGameObjDataBase;
				}
				return _specialFirstTargetUnitCached;
			}
		}
		public ulong lastAttackerSeq
		{
			get
			{
				return _lastAttackerSeq;
			}
		}
		/// <summary>
		/// Only the attacker sequence is cleared. The attacker's user number stays as it was.
		/// </summary>
		public void ResetLastAttacker()
		{
			_lastAttackerSeq = 0;
		}
		public bool isConsume
		{
			get
			{
				return _isConsume;
			}
		}
		public ulong lastAttackerUserNo
		{
			get
			{
				return _lastAttackerUserNo;
			}
		}
		public long attackDamageTriggerTimeTicks
		{
			get
			{
				return _attackDamageTriggerTimeTicks;
			}
		}
		public long specialDamageTriggerTimeTicks
		{
			get
			{
				return _specialAttackDamageTriggerTimeTicks;
			}
		}
		public Dictionary<UnitStatusEffectType, StatusEffect> statusEffectList
		{
			get
			{
				return _statusEffectList;
			}
		}
		public bool HasStatusEffectByEffectType(UnitStatusEffectType effectType)
		{
			return _statusEffectList.ContainsKey(effectType);
		}
		public bool isSpecialState
		{
			get
			{
				return _isSpecialState;
			}
		}
		/// <summary>
		/// Write-only. SetStatusEffectSequence invokes it after each effect that is actually
		/// applied or refreshed, but not for packs that are parked as waiting.
		/// </summary>
		public System.Action statusEffectDelegate
		{
			set
			{
				_statusEffectDelegate = value;
			}
		}
		public System.Action<ulong> setAttackTargetDelegate
		{
			set
			{
				_setAttackTargetDelegate = value;
			}
		}


		/// <summary>
		/// Needs base.Clone to return an InGameObjDataBase. Damage packs and status effects are
		/// cloned one by one, while the bullet move-type lists are shared by reference. The cached
		/// target fields are not copied because the target properties rebuild them on read.
		/// </summary>
		public override InGameSummonDataBase Clone()
		{
			InGameSummonDataBase obj = base.Clone();
			InGameObjDataBase baseUnit = obj as InGameObjDataBase;

			baseUnit._tileChanged = _tileChanged;
			baseUnit._attackCoolTimeTicks = _attackCoolTimeTicks;
			baseUnit._attackSpeedRate = _attackSpeedRate;
			baseUnit._originMaxShieldHP = _originMaxShieldHP;
			baseUnit._curMaxShieldHP = _curMaxShieldHP;
			baseUnit._curShieldHP = _curShieldHP;
			baseUnit._curHP = _curHP;
			baseUnit._afterShieldHP = _afterShieldHP;
			baseUnit._afterHP = _afterHP;
			baseUnit._speed = _speed;
			baseUnit._speedRate = _speedRate;
			baseUnit._trackingReach = _trackingReach;
			baseUnit._attackMinReach = _attackMinReach;
			baseUnit._attackMaxReach = _attackMaxReach;
			baseUnit._attackTriggerTime = _attackTriggerTime;
			baseUnit._attackDamageTriggerTime = _attackDamageTriggerTime;
			baseUnit._specialAttackTriggerTime = _specialAttackTriggerTime;
			baseUnit._specialAttackDamageTriggerTime = _specialAttackDamageTriggerTime;
			baseUnit._attackAnimationFinishTimeTicks = _attackAnimationFinishTimeTicks;
			baseUnit._attackDamageTriggerTimeTicks = _attackDamageTriggerTimeTicks;
			baseUnit._attackTriggerTimeTicks = _attackTriggerTimeTicks;
			baseUnit._specialAttackAnimationTimeTicks = _specialAttackAnimationTimeTicks;
			baseUnit._specialAttackDamageTriggerTimeTicks = _specialAttackDamageTriggerTimeTicks;
			baseUnit._specialAttackTriggerTimeTicks = _specialAttackTriggerTimeTicks;
			baseUnit._specialCoolTimeTicks = _specialCoolTimeTicks;
			baseUnit._attackBulletMoveTypeList = _attackBulletMoveTypeList;
			baseUnit._specialBulletMoveTypeList = _specialBulletMoveTypeList;
			baseUnit._trackingTargetUnitSeq = _trackingTargetUnitSeq;
			baseUnit._attackFirstTargetUnitSeq = _attackFirstTargetUnitSeq;
			baseUnit._specialFirstTargetUnitSeq = _specialFirstTargetUnitSeq;
			baseUnit._lastAttackerSeq = _lastAttackerSeq;
			baseUnit._isConsume = _isConsume;
			baseUnit._lastAttackerUserNo = _lastAttackerUserNo;

			// Copied packs are appended to whatever lists the clone already holds, not assigned in
			// their place.
			for (int i = 0; i < _gainDamagePackList.Count; i++)
			{
				baseUnit._gainDamagePackList.Add(_gainDamagePackList[i].Clone());
			}
			for (int i = 0; i < _removeDamagePack.Count; i++)
			{
				baseUnit._removeDamagePack.Add(_removeDamagePack[i].Clone());
			}

			baseUnit._isAttackAnimationInvoking = _isAttackAnimationInvoking;
			baseUnit._isAttackTriggerInvoking = _isAttackTriggerInvoking;
			baseUnit._isSpecialAttackAnimationInvoking = _isSpecialAttackAnimationInvoking;
			baseUnit._isSpecialAttackTriggerInvoking = _isSpecialAttackTriggerInvoking;

			// The clone gets new dictionaries, so removing or refreshing effects on one copy does
			// not affect the other.
			if (_statusEffectList != null)
			{
				baseUnit._statusEffectList = new Dictionary<UnitStatusEffectType, StatusEffect>();
				IDictionaryEnumerator dic = (IDictionaryEnumerator)_statusEffectList.GetEnumerator();
				UnitStatusEffectType key = UnitStatusEffectType.NONE;
				StatusEffect value = null;
				while (dic.MoveNext())
				{
					key = (UnitStatusEffectType)dic.Key;
					value = dic.Value as StatusEffect;
					baseUnit._statusEffectList.Add(key, value.Clone() as StatusEffect);
				}
			}
			if (_watingStatusEffectPackList != null)
			{
				baseUnit._watingStatusEffectPackList = new Dictionary<UnitStatusEffectType, StatusEffectPack>();
				IDictionaryEnumerator dic = (IDictionaryEnumerator)_watingStatusEffectPackList.GetEnumerator();
				UnitStatusEffectType key = UnitStatusEffectType.NONE;
				StatusEffectPack value = null;
				while (dic.MoveNext())
				{
					key = (UnitStatusEffectType)dic.Key;
					value = dic.Value as StatusEffectPack;
					baseUnit._watingStatusEffectPackList.Add(key, value.Clone() as StatusEffectPack);
				}
			}

			baseUnit._isSpecialState = _isSpecialState;
			baseUnit._attackRangeType = _attackRangeType;
			return obj;
		}

		/// <summary>
		/// Registers the On* entry handler for each of the eleven states, including the special
		/// states whose update methods are empty here.
		/// </summary>
		protected override void SetStateFunctionList()
		{
			_stateFunctionList.Add(UnitState.Idle, OnIdle);
			_stateFunctionList.Add(UnitState.PreSummoning, OnPreSummoning);
			_stateFunctionList.Add(UnitState.Summoning, OnSummoning);
			_stateFunctionList.Add(UnitState.Move, OnMove);
			_stateFunctionList.Add(UnitState.Attack, OnAttack);
			_stateFunctionList.Add(UnitState.Dead, OnDead);
			_stateFunctionList.Add(UnitState.Remove, OnRemove);
			_stateFunctionList.Add(UnitState.Consume, OnConsume);
			_stateFunctionList.Add(UnitState.SpecialIdle, OnSpecialIdle);
			_stateFunctionList.Add(UnitState.SpecialAttack, OnSpecialAttack);
			_stateFunctionList.Add(UnitState.SpecialMove, OnSpecialMove);
		}

		/// <summary>
		/// state별 로직
		/// </summary>
		public override UnitState UpdateState(long deltaTimeTicks, long playTimeTicks)
		{
			// The death check runs first and returns at once, so a unit at 0 or less HP skips
			// damage packs and status updates that frame. Only states ordered before Dead are
			// checked, and HP is clamped to 0 here because AdjustCurrentHP never clamps it from
			// below.
			if (_curState < UnitState.Dead && _curHP <= 0)
			{
				_curHP = 0;
				ChangeState(UnitState.Dead);
				return _curState;
			}

			// The order matters. Waiting packs are promoted before queued damage lands, and
			// UpdateStatusEffect rebuilds _speedRate and _attackSpeedRate just before the check
			// below reads them.
			UpdateWatingStatusEffectList(playTimeTicks);
			UpdateDamagePack(deltaTimeTicks, playTimeTicks);
			FrameMove(deltaTimeTicks, playTimeTicks);
			UpdateStatusEffectCoolTimeList(playTimeTicks);
			UpdateStatusEffect(playTimeTicks);
			// When any active effect brings the move-speed rate to 0 or below, all per-state
			// updates are skipped, so movement, attack countdown and triggers all pause. Idle,
			// Dead, Remove and Consume have no per-state update here.
			if (_speedRate > 0)
			{
				switch (_curState)
				{
					case UnitState.PreSummoning:
						UpdatePreSummoning(deltaTimeTicks, playTimeTicks);
						break;
					case UnitState.Summoning:
						UpdateSummoning(deltaTimeTicks, playTimeTicks);
						break;
					case UnitState.Move:
						UpdateMove(deltaTimeTicks, playTimeTicks);
						break;
					case UnitState.Attack:
						UpdateAttack(deltaTimeTicks, playTimeTicks);
						break;
					case UnitState.SpecialIdle:
						UpdateSpecialIdle(deltaTimeTicks, playTimeTicks);
						break;
					case UnitState.SpecialAttack:
						UpdateSpecialAttack(deltaTimeTicks, playTimeTicks);
						break;
					case UnitState.SpecialMove:
						UpdateSpecialMove(deltaTimeTicks, playTimeTicks);
						break;
				}
			}

			return _curState;
		}

		/// <summary>
		/// Per-frame hook that runs after damage packs and before status effects. It is empty here.
		/// </summary>
		protected virtual void FrameMove(long deltaTimeTicks, long playTimeTicks)
		{ }

		/// <summary>
		/// state별 피격 업데이트
		/// </summary>
		public virtual float UpdateHp(long playTimeTicks, long offsetTimeTicks, float deltaHp, ulong lastAttackerUserNo, ulong lastAttackerSeq = 0, long damageTriggerTime = 0, List<StatusEffectPack> statusEffectList = null)
		{
			if (damageTriggerTime >= 0)
			{
				AdjustAfterHP(-deltaHp);
			}

			if (damageTriggerTime > 0)  // 타이머가 달린 데미지 팩을 쌓습니다.
			{
				// The pack timer is the trigger delay plus offsetTimeTicks. A trigger that fired
				// late passes a negative offset: a delay of 3,000,000 with offset -200,000 gives
				// 2,800,000.
				DamagePack dp = new DamagePack(deltaHp, damageTriggerTime + offsetTimeTicks, lastAttackerUserNo, lastAttackerSeq, statusEffectList);
				_gainDamagePackList.Add(dp);
				return _curHP;
			}


			// The previous shield and HP are kept only for the single-play log below.
			float prevShield = _curShieldHP;
			float prevHP = _curHP;
			AdjustCurrentHP(-deltaHp);
			_lastAttackerSeq = lastAttackerSeq;
			_lastAttackerUserNo = lastAttackerUserNo;

			// Status effects carried by the hit are applied only if the unit survives it.
			if (_curHP > 0)
			{
				SetStatusEffectSequence(statusEffectList, playTimeTicks, offsetTimeTicks);
			}

			if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
				QUADABEX.Debug.LogWarning("=== Target : " + _tableUnitData.no + " / prevHP : " + prevHP + " / curHP : " + _curHP + " / prevShield : " + prevShield + " / curShield : " + _curShieldHP + " ===");

			// With the reporter on, each hit is saved to the log. The position is converted
			// through ConvertToEnemyPosition when allies play from the left.
			if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
			{
				int stagePosition = _curPositionX;

				if (GSingleton<StorageBattle>.instance.alliesTeamDirection == TeamDirection.TEAM_LEFT)
				{
					stagePosition = GSingleton<StageManager>.instance.ConvertToEnemyPosition(curLine, stagePosition);
				}

				string tempMsg = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnit: ", _tableUnitData.no.ToString()
															, "\tUserNo : ", _lastAttackerUserNo.ToString(), "\tASeq : ", _lastAttackerSeq.ToString(), "\tTSeq : ", _objSeqNo.ToString()
															, "\tDmg : ", deltaHp.ToString(), "\tLeftHP : ", _curHP.ToString(), "\tCurPosX : ", stagePosition.ToString());
				
				QUADABEX.Debug.LogSave(tempMsg);
			}

			// 유닛의 데미지 체크 밑 씬 변경
			if(_damageDelegate != null) _damageDelegate();

			return _curHP;
		}


		/// <summary>
		/// Each pack counts down by the frame delta. Once its timer is strictly negative, it is
		/// applied through UpdateHp with trigger time -1 and the overshoot as offset. A pack that
		/// lands exactly on 0 waits one more frame.
		/// </summary>
		protected virtual void UpdateDamagePack(long deltaTimeTicks, long playTimeTicks)
		{
			for (int i = 0; i < _gainDamagePackList.Count; i++)
			{
				long timer = _gainDamagePackList[i].DecreaseTimer(deltaTimeTicks);
				if (timer < 0)
				{
					// The negative timer is passed as the offset, so effects started by this hit
					// are stamped with how late in the frame the hit really landed.
					UpdateHp(playTimeTicks, timer, _gainDamagePackList[i].deltaHP, _gainDamagePackList[i].lastAttackerUserNo, _gainDamagePackList[i].lastAttackerSeq, -1, _gainDamagePackList[i].statusEffectList);
					_removeDamagePack.Add(_gainDamagePackList[i]);
				}
			}
			for (int i = 0; i < _removeDamagePack.Count; i++)
			{
				_gainDamagePackList.Remove(_removeDamagePack[i]);
			}
			_removeDamagePack.Clear();
		}

		/// <summary>
		/// Raises both the current shield and its maximum by the same amount. Nothing is clamped,
		/// so a negative addValue lowers both.
		/// </summary>
		public void AddShieldHP(float addValue)
		{
			_curShieldHP += addValue;
			_curMaxShieldHP += addValue;
			if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
				QUADABEX.Debug.LogWarning("=== Target : " + _tableUnitData.no + " / prevShield : ??? / AddShield : " + addValue + " / curShield : " + _curShieldHP + " ===");
		}

		/// <summary>
		/// 데미지 피 적용전 예상 HP
		/// </summary>
		public float GetAfterHP()
		{
			if (_gainDamagePackList.Count == 0) { return _curHP; }
			_afterShieldHP = _curShieldHP;
			_afterHP = _curHP;

			DamagePack dp = null;
			for (int i = 0; i < _gainDamagePackList.Count; i++)
			{
				dp = _gainDamagePackList[i];
				AdjustAfterHP(-dp.deltaHP);
			}
			return _afterHP;
		}
		/// <summary>
		/// While any shield is left, a negative delta goes only to the shield, and damage beyond
		/// the remaining shield is dropped instead of carried into HP. Positive deltas, and damage
		/// once the shield is 0, change HP, which is capped at table baseHp but not clamped at 0.
		/// </summary>
		public void AdjustAfterHP(float deltaValue)
		{
			if (deltaValue < 0 && _afterShieldHP > 0)
			{
				_afterShieldHP += deltaValue;
				if (_afterShieldHP <= 0)
				{
					_afterShieldHP = 0;
				}
				return;
			}

			_afterHP += deltaValue;
			if (_afterHP > _tableUnitStatData.baseHp)
			{
				_afterHP = _tableUnitStatData.baseHp;
			}
		}

		/// <summary>
		/// Uses the same shield-first rule as AdjustAfterHP on the real values. When the shield
		/// runs out, the shield maximum returns to its original table value.
		/// </summary>
		public void AdjustCurrentHP(float deltaValue)
		{
			if (deltaValue < 0 && _curShieldHP > 0)
			{
				_curShieldHP += deltaValue;

				if (_curShieldHP <= 0)
				{
					_curShieldHP = 0;
					_curMaxShieldHP = _originMaxShieldHP;
				}
				return;
			}

			_curHP += deltaValue;
			if (_curHP > _tableUnitStatData.baseHp)
			{
				_curHP = _tableUnitStatData.baseHp;
			}
		}

		/// <summary>
		/// Fear or Charmed clears the tracking target first, so the null check fails. Otherwise the
		/// target is trackable when its predicted HP is positive, it belongs to the other team, it
		/// is before Dead, and its current X is within _trackingReach.
		/// </summary>
		protected bool IsTrackingPossible()
		{
			if (HasStatusEffectByEffectType(UnitStatusEffectType.Fear) || HasStatusEffectByEffectType(UnitStatusEffectType.Charmed))
			{
				_trackingTargetUnitSeq = 0;
			}
			if (trackingTargetUnit == null)
			{
				return false;
			}
			else if (trackingTargetUnit.GetAfterHP() <= 0 || trackingTargetUnit.teamDirection == _teamDirection || trackingTargetUnit.state >= UnitState.Dead)
			{
				return false;
			}
			int distance = Mathf.Abs(trackingTargetUnit.curPositionX - _curPositionX);
			if (_trackingReach < distance)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Leads moving Unit targets only. Other summon types use their current X. The target is
		/// pushed ahead only when attacker and target face the same way; head-on, the offset is 0.
		/// The last multi-trigger time replaces attackTriggerTime when there is one. Example: speed
		/// 200, trigger 0.5 s, rate 1, facing right gives 100 added to X.
		/// </summary>
		protected int GetTargetExpectedPosX(InGameObjDataBase attacker, InGameObjDataBase target)
		{
			if (target.summonType != UnitSummonType.Unit)
			{
				return target.curPositionX;
			}

			int expectedDistance = 0;
			float originAttackTriggerTime = attacker.attackTriggerTime;
			if (attacker.multiAttackTriggerTimeList.Count > 0)
			{
				originAttackTriggerTime = attacker.multiAttackTriggerTimeList[attacker.multiAttackTriggerTimeList.Count - 1];
			}

			if (attacker.curDirection == target.curDirection)
			{
				expectedDistance = (int)(target.speed * originAttackTriggerTime * target.speedRate);
			}

			int expectedPos = target.curPositionX;
			switch (target.curDirection)
			{
				case UnitDirection.left:
					expectedPos -= expectedDistance;
					break;
				case UnitDirection.right:
					expectedPos += expectedDistance;
					break;
			}
			return expectedPos;
		}

		/// <summary>
		/// A dead, friendly or doomed tracking target clears the track and returns true. A live one
		/// can be attacked when its predicted X is within [_attackMinReach, _attackMaxReach] of
		/// this unit; with no tracking target at all, the result is false.
		/// </summary>
		protected bool IsTrackingTargetAttackPossible()
		{
			if (HasStatusEffectByEffectType(UnitStatusEffectType.Fear) || HasStatusEffectByEffectType(UnitStatusEffectType.Charmed))
			{
				_trackingTargetUnitSeq = 0;
			}
			if (trackingTargetUnit == null)
			{
				return false;
			}
			else if (trackingTargetUnit.GetAfterHP() <= 0 || trackingTargetUnit.teamDirection == _teamDirection || trackingTargetUnit.state >= UnitState.Dead)
			{
				_trackingTargetUnitSeq = 0;
				return true;
			}
			int expectPos = GetTargetExpectedPosX(this, trackingTargetUnit);
			int distance = Mathf.Abs(expectPos - _curPositionX);

			if (_attackMinReach > distance || distance > _attackMaxReach)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Scans every non-spell unit in the field list and keeps those that pass
		/// IsAttackableMainTargetCheck and whose predicted distance falls within the attack band.
		/// It returns the nearest one's sequence, or 0. Because the comparison is strict, a tie
		/// keeps the unit with the lower key in the SortedDictionary. The result is also passed to
		/// _setAttackTargetDelegate, 0 included.
		/// </summary>
		protected override ulong SearchingAttackPossibleTargetSeq()
		{
			if (HasStatusEffectByEffectType(UnitStatusEffectType.Fear) || HasStatusEffectByEffectType(UnitStatusEffectType.Charmed))
			{
				return 0;
			}

			_targetList.Clear();

			// A unit with no positive attack reach never finds a target and does not call the
			// delegate.
			if (_attackMaxReach <= 0)
			{
				return 0;
			}

			int standardDis = int.MaxValue;
			ulong firstTargetSeq = 0;
			IDictionaryEnumerator dic = (IDictionaryEnumerator)_fieldUnitList.GetEnumerator();
			InGameObjDataBase mainTarget = null;
			while (dic.MoveNext())
			{
				InGameSummonDataBase summonUnit = (InGameSummonDataBase)dic.Value;
				if (summonUnit.summonType == UnitSummonType.Spell)
					continue;

				InGameObjDataBase target = dic.Value as InGameObjDataBase;
				if (IsAttackableMainTargetCheck(this, target))
				{
					int expectPos = GetTargetExpectedPosX(this, target);
					int distance = Mathf.Abs(expectPos - _curPositionX);
					if (_attackMinReach > distance || distance > _attackMaxReach)
					{
						continue;
					}

					// After the band check, Camp and Guardian units take half a tile off the
					// distance to a target in their own lane. At tileSize 100, a same-lane target
					// at 150 ranks as 100 and beats another lane's target at 120.
					if (_summonType == UnitSummonType.Camp || _summonType == UnitSummonType.Guardian)
					{
						if (_curLine == target.curLine)
						{
							distance -= (int)(_stageTileSize * 0.5f); // 성, 가디언 유닛이 같은 레인의 타겟 앞에 갔을 때 멈추게 하도록 
						}
					}

					if (standardDis > distance)
					{
						standardDis = distance;
						firstTargetSeq = target.objSeqNo;
						mainTarget = target;
					}
				}
			}

			ulong attackFirstSeq = 0;
			if (mainTarget != null)
			{
				attackFirstSeq = mainTarget.objSeqNo;
			}

			if (_setAttackTargetDelegate != null) _setAttackTargetDelegate(attackFirstSeq);

			return attackFirstSeq;
		}

		/// <summary>
		/// Rebuilds speed from the table and stage tile size, undoing any direct change to _speed.
		/// </summary>
		public void ResetSpeed()
		{
			_speed = _tableUnitData.moveSpeed * _stageTileSize;
		}

		/// <summary>
		/// offsetTimeTicks carries the frame overshoot into the new cool-down; a negative value
		/// shortens it.
		/// </summary>
		protected virtual void ResetAttackData(long offsetTimeTicks)
		{
			_isAttackAnimationInvoking = false;
			_isAttackTriggerInvoking = false;
			ResetAttackCoolTime(offsetTimeTicks);
		}

		protected void ResetSpecialAttackData(long offsetTimeTicks)
		{
			_isSpecialAttackAnimationInvoking = false;
			_isSpecialAttackTriggerInvoking = false;
			ResetSpecialCoolTime(offsetTimeTicks);
		}

		#region state별 상태 변이
		protected virtual void OnIdle() {
			if (_idleDelegate != null) _idleDelegate();
		}
		public void ChangeStateIdle()
		{
			ChangeState(UnitState.Idle);
		}

		protected virtual void OnSpecialIdle()
		{
			if(_specialIdleDelegate != null) _specialIdleDelegate();
		}
		protected override void UpdateSpecialIdle(long deltaTimeTicks, long playTimeTicks)
		{ }

		protected virtual void OnPreSummoning()
		{
			if (_preSummoningDelegate != null) _preSummoningDelegate();
		}
		/// <summary>
		/// Waits until play time reaches the spawn time, inclusive, then enters Summoning.
		/// </summary>
		protected override void UpdatePreSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			long offsetTimeTicks = _spawnTimeTicks - playTimeTicks;

			if (offsetTimeTicks > 0)
			{
				return;
			}
			ChangeState(UnitState.Summoning);
		}

		protected virtual void OnSummoning()
		{
			if (_summoningDelegate != null) _summoningDelegate();
		}
		/// <summary>
		/// Leaves Summoning only strictly after the creation time, so offsetTimeTicks is negative
		/// and tells how late this frame is.
		/// </summary>
		protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			long offsetTimeTicks = _creationTimeTicks - playTimeTicks;

			if (offsetTimeTicks >= 0)
			{
				return;
			}

			if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
			{
				string tempMsg = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tUpdateSummoning Off Set : ", offsetTimeTicks.ToString());
				QUADABEX.Debug.LogSave(tempMsg);
			}

			_isSpecialState = false;
			UnitState nextState = UnitState.Move;
			_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();

			// Attack is chosen only when a target was found and the tracking check also passes.
			// With no tracking target that check returns false, so the unit moves instead.
			if (attackFirstTargetUnit != null && IsTrackingTargetAttackPossible())
			{
				nextState = UnitState.Attack;
			}

			switch (nextState)
			{
				case UnitState.Move:
					// The unit catches up on the time it spent past creation. At speed 300 per
					// second and 0.2 s late (offset -2,000,000), it moves 60 before the usual rate
					// scaling.
					UpdateObjPosition((int)(_speed * (-offsetTimeTicks / 10000000f)));

					if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
					{
						int stagePosition = curPositionX;

						if (GSingleton<StorageBattle>.instance.alliesTeamDirection == TeamDirection.TEAM_LEFT)
						{
							stagePosition = GSingleton<StageManager>.instance.ConvertToEnemyPosition(curLine, stagePosition);
						}

						string tempMsg = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove, Spawn PosX : "
							, stagePosition.ToString());
						
						QUADABEX.Debug.LogSave(tempMsg);
					}
					break;
				case UnitState.Attack:
					// The first cool-down is shortened by how late the summon completed.
					ResetAttackData(offsetTimeTicks);

					if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
					{
						string tempMsg = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tAttack Target : ", _attackFirstTargetUnitSeq.ToString());
						QUADABEX.Debug.LogSave(tempMsg);
					}
					break;

			}
			ChangeState(nextState);
		}
		protected virtual void OnMove()
		{
			if (_moveDelegate != null) _moveDelegate();
		}
		/// <summary>
		/// Units with attackSpeed 0 or less never attack and only move. With a tracking target, the
		/// unit attacks only if that target is still trackable and in attack range; an untrackable
		/// one is dropped. With none, a fresh search runs, and a hit clears tracking.
		/// </summary>
		protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
		{
			bool isAttackPossible = false;
			if (_tableUnitData.attackSpeed > 0)
			{
				if (trackingTargetUnit != null)
				{
					if (IsTrackingPossible())
					{
						if (IsTrackingTargetAttackPossible())
						{
							_attackFirstTargetUnitSeq = _trackingTargetUnitSeq;
							isAttackPossible = true;
						}
					}
					else
					{
						_trackingTargetUnitSeq = 0;
					}
				}
				else
				{
					_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
					if (attackFirstTargetUnit != null)
					{
						_trackingTargetUnitSeq = 0;
						isAttackPossible = true;
					}
				}
			}

			if (isAttackPossible)
			{
				// Passing -deltaTimeTicks shortens the first cool-down by this frame's time.
				ResetAttackData(-deltaTimeTicks);
				ChangeState(UnitState.Attack);
				return;
			}

			// 이동
			if (_tableUnitData.moveSpeed > 0)
			{
				// Distance is speed times elapsed seconds, at 10,000,000 ticks per second; after
				// the move, reaching the lane end may switch the unit to Consume.
				UpdateObjPosition((int)(_speed * (deltaTimeTicks / 10000000f)));

				// check Consume
				if (CheckConsumeState(_teamDirection, _curLine, _curPositionX))
				{
					ChangeState(UnitState.Consume);
				}
			}
		}

		/// <summary>
		/// _prevPositionX is saved first. The direction is then chosen, the step is scaled by
		/// _speedRate, and the result is clamped to the lane end from GetLineLimitPosition. A
		/// direction other than left or right leaves X unchanged.
		/// </summary>
		protected virtual void UpdateObjPosition(int deltaPos)
		{
			_prevPositionX = _curPositionX;
			UpdateObjDirection();

			int movePos = (int)(deltaPos * _speedRate);
			int limitPos = 0;

			switch (_curDirection)
			{
				case UnitDirection.right:
					_curPositionX += movePos;
					limitPos = GSingleton<StageManager>.instance.GetLineLimitPosition(curLine, true);
					if (_curPositionX >= limitPos)
					{
						_curPositionX = limitPos;
					}
					break;

				case UnitDirection.left:
					_curPositionX -= movePos;
					limitPos = GSingleton<StageManager>.instance.GetLineLimitPosition(curLine, false);
					if (_curPositionX <= limitPos)
					{
						_curPositionX = limitPos;
					}
					break;
			}
		}

		/// <summary>
		/// Fear sends allies left and enemies right, and Charmed does the reverse; Fear is checked
		/// first. Otherwise the unit heads toward the tracked target, and with no target, or one at
		/// the same X, allies go right and enemies go left.
		/// </summary>
		private void UpdateObjDirection()
		{
			if (HasStatusEffectByEffectType(UnitStatusEffectType.Fear))
			{
				if (isAlly)
				{
					_curDirection = UnitDirection.left;
				}
				else
				{
					_curDirection = UnitDirection.right;
				}
				return;
			}
			else if (HasStatusEffectByEffectType(UnitStatusEffectType.Charmed))
			{
				if (isAlly)
				{
					_curDirection = UnitDirection.right;
				}
				else
				{
					_curDirection = UnitDirection.left;
				}
				return;
			}

			if (trackingTargetUnit != null)
			{
				if (trackingTargetUnit.curPositionX > _curPositionX)
				{
					_curDirection = UnitDirection.right;
				}
				else if (trackingTargetUnit.curPositionX == _curPositionX)
				{
					if (isAlly)
					{
						_curDirection = UnitDirection.right;
					}
					else
					{
						_curDirection = UnitDirection.left;
					}
				}
				else
				{
					_curDirection = UnitDirection.left;
				}
			}
			else
			{
				if (isAlly)
				{
					_curDirection = UnitDirection.right;
				}
				else
				{
					_curDirection = UnitDirection.left;
				}
			}
		}

		protected virtual void OnSpecialMove()
		{
			if (_specialMoveDelegate != null) _specialMoveDelegate();
		}
		protected override void UpdateSpecialMove(long deltaTimeTicks, long playTimeTicks)
		{ }
		
		protected virtual void OnAttack()
		{
		}
		protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
		{
			// The cool-down runs every frame. A new swing starts only when no animation is in
			// progress, and ResetAttackData at the bottom clears that flag once the cool-down
			// reaches 0.
			long restCoolTimeTicks = UpdateAttackCoolTime(deltaTimeTicks);

			if (!_isAttackAnimationInvoking)
			{
				if (attackFirstTargetUnit != null)
				{
					if (attackFirstTargetUnit.curPositionX > _curPositionX)
					{
						_curDirection = UnitDirection.right;
					}
					else if (attackFirstTargetUnit.curPositionX == _curPositionX)
					{
						if (isAlly)
						{
							_curDirection = UnitDirection.right;
						}
						else
						{
							_curDirection = UnitDirection.left;
						}
					}
					else
					{
						_curDirection = UnitDirection.left;
					}
				}
				// The bullet delay is computed once per swing from the distance at swing start. A
				// null target keeps the previous delay.
				SetAttackBulletTriggerTime(attackFirstTargetUnit);

				if (_attackDelegate != null) _attackDelegate();

				_isAttackAnimationInvoking = true;

				// Trigger times are rebuilt for each swing: one entry per multi-hit time, or the
				// single _attackTriggerTimeTicks when there are none.
				_multiTriggerTickList.Clear();
				// 애니메이션의 여러 타격 설정을 추가
				if (_multiAttackTriggerTimeList.Count > 0)
				{
					for (int i = 0; i < _multiAttackTriggerTimeList.Count; ++i)
					{
						_multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[i] * TimeSpan.TicksPerSecond));
					}
				}
				else
				{
					_multiTriggerTickList.Add(_attackTriggerTimeTicks);
				}
			}

			// Trigger entries count down by the raw frame delta. Only the cool-down is scaled by
			// _attackSpeedRate.
			for (int i = 0; i < _multiTriggerTickList.Count; ++i)
			{
				_multiTriggerTickList[i] -= deltaTimeTicks;
			}

			// At most the head entry fires in one frame, and its non-positive value becomes the
			// offset that shortens the hit delay. Example: 50,000 left with a 166,667-tick frame
			// gives -116,667, which fires, and the damage pack starts 116,667 ticks shorter.
			long triggerTimeTicks = restCoolTimeTicks;
			// 0번째 애니메이션 타격의 경우 0번째만 지우고 현재 프레임부터 시작
			if (_multiTriggerTickList.Count > 0)
			{
				triggerTimeTicks = _multiTriggerTickList[0];
				if (triggerTimeTicks <= 0)
				{
					_multiTriggerTickList.RemoveAt(0);
					PullTheAttackTrigger(playTimeTicks, triggerTimeTicks);
					_isAttackTriggerInvoking = true;
				}
			}

			// An invalid target is replaced only before the first hit of the swing lands or after
			// the animation has finished (remaining cool-down at or under the finish threshold).
			// Mid-animation, the unit stays in Attack.
			bool isTargetOut = true;
			// 타겟이 죽었는지 확인 
			if (ChangeAttackTarget(attackFirstTargetUnit))
			{
				if ((!_isAttackTriggerInvoking || restCoolTimeTicks <= _attackAnimationFinishTimeTicks))
				{
					_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
					if (attackFirstTargetUnit != null)
					{
						isTargetOut = false;
					}
				}
			}
			else
			{
				isTargetOut = false;
			}

			// 타겟이 멀어졌는지 확인 , 사거리가 긴 유닛(2이상)만 함
			if (attackFirstTargetUnit != null)
			{
				// Near units check range every frame. Far units skip the check until their
				// animation finishes. The check uses current X rather than the predicted X, and a
				// target out of range becomes the tracking target.
				bool isFarChecking = true;
				if (_attackRangeType == AttackRangeType.Far)
				{
					if (restCoolTimeTicks > _attackAnimationFinishTimeTicks)
					{
						isFarChecking = false;
					}
				}

				if (isFarChecking)
				{
					int distance = Mathf.Abs(attackFirstTargetUnit.curPositionX - _curPositionX);
					if (_attackMinReach > distance || distance > _attackMaxReach)
					{
						_trackingTargetUnitSeq = _attackFirstTargetUnitSeq;
						isTargetOut = true;
					}
				}
			}


			// Falling back to Move waits for the same condition as retargeting, so a swing that
			// has already hit finishes its animation first.
			if (isTargetOut)
			{
				if (!_isAttackTriggerInvoking || restCoolTimeTicks <= _attackAnimationFinishTimeTicks)
				{
					_attackFirstTargetUnitSeq = 0;
					ChangeState(UnitState.Move);
				}
			}

			// 애니메이션 이코드에서는 공격의 끝은 쿨타임이 0이상으로 왔다가 다시 0이되면 끝이다~ 
			// 공격 모션이나 계산은 끝났어도 그 다음 공격의 쿨타임까지 계산하면 무브로 넘어감
			if (restCoolTimeTicks <= 0)
			{
				// restCoolTimeTicks is 0 or less here, so the overshoot shortens the next
				// cool-down.
				ResetAttackData(restCoolTimeTicks);
			}
		}

		/// <summary>
		/// The main target goes in first. Splash targets are collected only when targetCount is 0
		/// (no limit) or greater than 1. Each target then gets status packs, the attack damage and
		/// UpdateHp with the bullet delay, so the hit usually arrives as a queued DamagePack.
		/// </summary>
		protected override void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks)
		{
			if (attackFirstTargetUnit == null) { return; }

			_targetList.Clear();
			
			_targetList.Add(_attackFirstTargetUnitSeq);
			if (_tableUnitData.targetCount == 0 || _tableUnitData.targetCount > _targetList.Count)
			{
				// 처음 타겟 밖에 다른 타겟 수집
				IDictionaryEnumerator dic = (IDictionaryEnumerator)_fieldUnitList.GetEnumerator();
				while (dic.MoveNext())
				{
					InGameSummonDataBase summonUnit = (InGameSummonDataBase)dic.Value;
					if (summonUnit.summonType == UnitSummonType.Spell)
						continue;

					InGameObjDataBase target = dic.Value as InGameObjDataBase;
					if (IsRangeAttackableTargetCheck(this, attackFirstTargetUnit, target, _strikeRange))
					{
						_targetList.Add(target.objSeqNo);
					}

					// With targetCount 0 or less the loop never breaks and every qualifying unit
					// is hit. With targetCount 3 it stops after the main target plus two others,
					// in field-list order rather than by distance.
					if (_tableUnitData.targetCount <= 0)
					{
						continue;
					}

					if (_targetList.Count >= _tableUnitData.targetCount)
					{
						break;
					}
				}
			}

			List<int> statusTriggerCheckList = new List<int>();

			InGameSummonDataBase targetSummonUnit = null;
			for (int i = 0; i < _targetList.Count; ++i)
			{
				targetSummonUnit = GetUnit(_targetList[i]);

				if (targetSummonUnit.summonType == UnitSummonType.Spell)
					continue;

				InGameObjDataBase target = targetSummonUnit as InGameObjDataBase;

				List<StatusEffectPack> statusEffectList = new List<StatusEffectPack>();
				// 상태이상 셋팅
				if (_statusEffectDataList != null)
				{
					UnitStatusEffectType statusEffectType = UnitStatusEffectType.NONE;
					StatusEffectPack pack = null;
					int level = 0;
					for (int t = 0; t < _statusEffectDataList.statusEffectStatList.Count; ++t)
					{
						statusEffectType = _statusEffectDataList.statusEffectTypeList[t];
						bool isStatusEffectPossible = IsStatusEffectPossible(target, statusEffectType);

						if (isStatusEffectPossible == true)
						{
							// The pack level is the list entry plus card level minus 1: entry 10
							// at card level 3 gives 12.
							level = _statusEffectDataList.statusEffectStatList[t] + (_cardLevel - 1);
							pack = new StatusEffectPack(_userNo, statusEffectType, level, _curPositionX);
							statusEffectList.Add(pack);
							if (!statusTriggerCheckList.Contains(t))
							{
								statusTriggerCheckList.Add(t);
							}
						}
					}
				}

				// 실제 해당 대상자에게 데미지를 입히는 부분입니다.
				float correctedDamage = GetAttackDamage(target.summonType, false);

				if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
					QUADABEX.Debug.LogWarning("=== Attacker : " + _tableUnitData.no + " / AttackDmg : " + correctedDamage + " ===");

				target.UpdateHp(playTimeTicks, offsetTimeTicks, correctedDamage, _userNo, _objSeqNo, _attackDamageTriggerTimeTicks, statusEffectList);

				// A main target whose predicted HP reaches 0 is cleared at once, so UpdateAttack
				// will search again for a new target.
				if (target.GetAfterHP() <= 0 && _targetList[i] == _attackFirstTargetUnitSeq)
				{
					_attackFirstTargetUnitSeq = 0;
				}
			}

			// Each effect index applied to at least one target starts a restart cool-down, keyed
			// by effect type, when its table reStartTime is positive; a reStartTime of 1.5 gives
			// 15,000,000 ticks.
			for (int i = 0; i < statusTriggerCheckList.Count; i++)
			{
				int statusIndex = statusTriggerCheckList[i];
				QUADABEX.TableUnitStatusEffectData itemStatus = QUADABEX.TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[statusIndex]);

				if (itemStatus.reStartTime > 0)
				{
					long coolTimeTicks = (long)(itemStatus.reStartTime * TimeSpan.TicksPerSecond);
					_statusEffectCoolTimeList.Add(_statusEffectDataList.statusEffectTypeList[statusIndex],
																	new StatusEffectCoolTime(playTimeTicks, coolTimeTicks));
				}
			}
		}

		/// <summary>
		/// Example: a 166,667-tick frame at rate 0.5 removes 83,333 ticks, so the swing takes twice
		/// as long.
		/// </summary>
		protected override long UpdateAttackCoolTime(long deltaTimeTicks)
		{
			// The attack speed rate scales the step only. A rate under 1
			// slows the countdown.
			long restCoolTimeTicks = _attackCoolTimeTicks - (long)(deltaTimeTicks * _attackSpeedRate);
			_attackCoolTimeTicks = restCoolTimeTicks;
			return restCoolTimeTicks;
		}

		/// <summary>
		/// Refills from the table attackSpeed in seconds plus the offset: 1.5 s with offset
		/// -100,000 gives 14,900,000 ticks.
		/// </summary>
		protected void ResetAttackCoolTime(long deltaTimeTicks)
		{
			_attackCoolTimeTicks = (long)(_tableUnitData.attackSpeed * TimeSpan.TicksPerSecond) + deltaTimeTicks;
		}

		/// <summary>
		/// Returns true when the target must be replaced: it is missing, its predicted HP is 0 or
		/// less, it is on this team (for example after MindControl), or it is Dead or later.
		/// </summary>
		protected bool ChangeAttackTarget(InGameObjDataBase attackTarget)
		{
			if (attackTarget == null)
			{
				return true;
			}

			if (attackTarget.GetAfterHP() <= 0 || attackTarget.teamDirection == _teamDirection || attackTarget.state >= UnitState.Dead)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Rejects self, null, doomed, same-team, Dead-or-later and PreSummoning targets, targets
		/// of the wrong flying type, and summon types not in the attacker's list. Lanes: by default
		/// the same lane; Camp any lane; Guardian within one lane. A Building attacker hits its own
		/// lane or the next higher one, and a Building target is hit from its own lane or one lane
		/// above. The Building-target rule is applied last and overrides the others.
		/// </summary>
		protected bool IsAttackableMainTargetCheck(InGameObjDataBase attacker, InGameObjDataBase target)
		{
			if (target == this)
			{
				return false;
			}

			if (target == null)
			{
				return false;
			}
			if (target.GetAfterHP() <= 0)
			{
				return false;
			}
			if (target.teamDirection == attacker.teamDirection)
			{
				return false;
			}
			if (target.state >= UnitState.Dead || target.state == UnitState.PreSummoning)
			{
				return false;
			}
			if (_tableUnitData.attackPossibleFlyingType != QUADABEX.eUnitFlyingType.NONE &&
							_tableUnitData.attackPossibleFlyingType != target.tableUnitData.flyingType)
			{
				return false;
			}

			bool isPossibleSummonAttack = false;
			// NONE entries are skipped, and an All entry accepts every summon type.
			for (int i = 0; i < attacker._tableUnitData.attackPossibleSummonTypeList.Count; i++)
			{
				if (attacker._tableUnitData.attackPossibleSummonTypeList[i] == UnitSummonType.NONE)
					continue;

				if (attacker._tableUnitData.attackPossibleSummonTypeList[i] == UnitSummonType.All ||
					attacker._tableUnitData.attackPossibleSummonTypeList[i] == target.summonType)
				{
					isPossibleSummonAttack = true;
				}
			}
			if (!isPossibleSummonAttack)
			{
				return false;
			}

			isPossibleSummonAttack = (target.curLine == attacker.curLine);
			if (attacker.summonType == UnitSummonType.Camp)
			{
				isPossibleSummonAttack = true;
			}
			if (attacker.summonType == UnitSummonType.Guardian)
			{
				int line = target.curLine - attacker.curLine;
				isPossibleSummonAttack = Math.Abs(line) < 2;
			}
			if (attacker.summonType == UnitSummonType.Building)
			{
				int line = attacker.curLine - target.curLine;
				isPossibleSummonAttack = (-2 < line && line < 1);
			}
			if (target.summonType == UnitSummonType.Building)
			{
				int line = attacker.curLine - target.curLine;
				isPossibleSummonAttack = (-1 < line && line < 2);
			}
			
			return isPossibleSummonAttack;
		}

		/// <summary>
		/// Splash check. The target must belong to the same user as the main target but not be the
		/// main target, be alive and attackable, and stand within ±_strikeRange of the main
		/// target's X. Lanes: a Building target must share the main target's lane; around a
		/// Building main target, non-buildings must share the attacker's lane.
		/// </summary>
		protected bool IsRangeAttackableTargetCheck(InGameObjDataBase attacker, InGameObjDataBase mainTarget, InGameObjDataBase target, float strikeRange)
		{
			if (attacker == null || mainTarget == null || target == null)
			{
				return false;
			}
			if (mainTarget.userNo != target.userNo)
			{
				return false;
			}
			if (mainTarget == target)
			{
				return false;
			}
			if (attacker.teamDirection == target.teamDirection)
			{
				return false;
			}
			if (target.state >= UnitState.Dead || target.state == UnitState.PreSummoning)
			{
				return false;
			}
			if (target.GetAfterHP() <= 0)
			{
				return false;
			}
			if (_tableUnitData.attackPossibleFlyingType != QUADABEX.eUnitFlyingType.NONE &&
					_tableUnitData.attackPossibleFlyingType != target.tableUnitData.flyingType)
			{
				return false;
			}

			bool isPossibleSummonAttack = false;
			for (int i = 0; i < attacker.tableUnitData.attackPossibleSummonTypeList.Count; i++)
			{
				if (attacker.tableUnitData.attackPossibleSummonTypeList[i] == UnitSummonType.NONE)
					continue;
				
				if (attacker.tableUnitData.attackPossibleSummonTypeList[i] == UnitSummonType.All ||
					attacker.tableUnitData.attackPossibleSummonTypeList[i] == target.summonType)
				{
					isPossibleSummonAttack = true;
				}
			}

			if (isPossibleSummonAttack == false)
			{
				return false;
			}

			// Example: main target at 500 with _strikeRange 100 gives the inclusive window 400 to
			// 600.
			int curPos = target.curPositionX;
			int startPos = mainTarget.curPositionX - _strikeRange;
			int endPos = mainTarget.curPositionX + _strikeRange;

			if (startPos <= curPos && curPos <= endPos)
			{
				if (mainTarget.summonType == UnitSummonType.Building)
				{
					if (target.summonType == UnitSummonType.Building)
					{
						if (target.curLine == mainTarget.curLine)
						{
							return true;
						}
					}
					else
					{
						if (target.curLine == _curLine)
						{
							return true;
						}
					}

				}
				else
				{
					// Around a non-building main target, buildings in its lane or the lane just
					// below it also count.
					if (target.summonType == UnitSummonType.Building)
					{
						if (mainTarget.curLine == target.curLine || mainTarget.curLine - 1 == target.curLine)
						{
							return true;
						}
					}
					else
					{
						if (target.curLine == mainTarget.curLine)
						{
							return true;
						}
					}
				}
			}
			
			return false;
		}

		protected void SetAttackBulletTriggerTime(InGameObjDataBase target)
		{
			if (target == null) return;
			_attackDamageTriggerTimeTicks = GetAttackBulletTriggerTime(target);
		}

		/// <summary>
		/// Starts from the configured damage delay. Each Forward entry multiplies it by the
		/// resource-space distance over the stage's standard bullet distance: 0.5 s, distance 600
		/// and standard 300 give 1.0 s for one entry. Non-Forward entries leave it as is, and a
		/// null list returns 0, which makes UpdateHp apply the hit at once.
		/// </summary>
		private long GetAttackBulletTriggerTime(InGameObjDataBase target)
		{
			long ticks = (long)(_attackDamageTriggerTime * TimeSpan.TicksPerSecond);
			if (_attackBulletMoveTypeList != null)
			{
				for (int i = 0; i < _attackBulletMoveTypeList.Count; i++)
				{
					if (_attackBulletMoveTypeList[i] != BulletMoveType.Forward)
						continue;
					
					float distance = Mathf.Abs(curResourcePositionX - target.curResourcePositionX);
					float localVal = distance / GSingleton<StageManager>.instance.GetBulletSpeedStandardDistance();
					ticks = (long)((ticks * localVal));
				}
			}
			else
			{
				ticks = 0;
			}
			return ticks;
		}

		protected virtual void OnSpecialAttack()
		{ }
		protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks)
		{ }

		protected virtual void PullTheSpecialAttackTrigger(long playTimeTicks, long offsetTimeTicks)
		{ }

		/// <summary>
		/// Counts down at the same _attackSpeedRate scaling as the normal attack cool-down.
		/// </summary>
		protected long UpdateSpecialAttackCoolTime(long deltaTimeTicks)
		{
			long restCoolTimeTicks = _specialCoolTimeTicks - (long)(deltaTimeTicks * _attackSpeedRate);
			_specialCoolTimeTicks = restCoolTimeTicks;
			return restCoolTimeTicks;
		}

		/// <summary>
		/// Refills with the special animation time plus the offset; no separate special cool-down
		/// value is used here.
		/// </summary>
		protected void ResetSpecialCoolTime(long deltaTimeTicks)
		{
			_specialCoolTimeTicks = _specialAttackAnimationTimeTicks + deltaTimeTicks;
		}

		protected void SetSpecialAttackBulletTriggerTime(InGameObjDataBase target)
		{
			if (target == null) return;
			_specialAttackDamageTriggerTimeTicks = GetSpecialBulletTriggerTime(target);
		}

		/// <summary>
		/// Uses the same distance scaling as GetAttackBulletTriggerTime, but with the special
		/// damage delay and the special move-type list.
		/// </summary>
		private long GetSpecialBulletTriggerTime(InGameObjDataBase target)
		{
			long ticks = (long)(_specialAttackDamageTriggerTime * TimeSpan.TicksPerSecond);
			if (_specialBulletMoveTypeList != null)
			{
				for (int i = 0; i < _specialBulletMoveTypeList.Count; i++)
				{
					if (_specialBulletMoveTypeList[i] != BulletMoveType.Forward)
						continue;

					float distance = Mathf.Abs(curResourcePositionX - target.curResourcePositionX);
					float localVal = distance / GSingleton<StageManager>.instance.GetBulletSpeedStandardDistance();
					ticks = (long)((ticks * localVal));
				}
			}
			else
			{
				ticks = 0;
			}
			return ticks;
		}

		/// <summary>
		/// Clones skip the delegate and never set _isConsume, but they still drop their target and
		/// move to Remove.
		/// </summary>
		protected virtual void OnConsume()
		{
			if (!_isClone)
			{
				if (_consumeDelegate != null) _consumeDelegate();
				_isConsume = true;
			}

			_attackFirstTargetUnitSeq = 0;
			ChangeState(UnitState.Remove);
		}

		/// <summary>
		/// An allied unit is consumed at or past the right lane limit, and an enemy unit at or past
		/// the left limit. In both cases the battle manager must allow consuming on the opposing
		/// side's lane.
		/// </summary>
		protected bool CheckConsumeState(TeamDirection teamDirection_, LineType curLine_, int curPositionX_)
		{
			int limitTileType = 0;
			if (teamDirection_ == GSingleton<StorageBattle>.instance.alliesTeamDirection)
			{
				if (QUADABEX.MonoSingleton<BattleController>.instance.battleManager.IsConsumePossible(GSingleton<StorageBattle>.instance.enemiesTeamDirection, curLine_))
				{
					limitTileType = GSingleton<StageManager>.instance.GetLineLimitPosition(curLine_, true);
					if (curPositionX_ >= limitTileType)
					{
						return true;
					}
				}
			}
			else
			{
				if (QUADABEX.MonoSingleton<BattleController>.instance.battleManager.IsConsumePossible(GSingleton<StorageBattle>.instance.alliesTeamDirection, curLine_))
				{
					limitTileType = GSingleton<StageManager>.instance.GetLineLimitPosition(curLine_, false);
					if (curPositionX_ <= limitTileType)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Fires the die delegate, drops the attack target and moves straight to Remove.
		/// </summary>
		protected virtual void OnDead()
		{
			if (_dieDelegate != null) _dieDelegate();
			_attackFirstTargetUnitSeq = 0;
			ChangeState(UnitState.Remove);
		}

		/// <summary>
		/// Skips the HP check and the per-frame updates that UpdateState runs before dying.
		/// </summary>
		public void ForceDead()
		{
			ChangeState(UnitState.Dead);
		}

		protected virtual void OnRemove()
		{
			if (_removeDelegate != null) _removeDelegate();
		}

		/// <summary>
		/// For each pack, Building, Camp and Guardian units use the table's building damage. A pack
		/// blocked by an active non-overlapping effect is parked as waiting. Otherwise an active
		/// effect of the same type only gets its duration refreshed, and a new one is added with
		/// the pack owner and position.
		/// </summary>
		public void SetStatusEffectSequence(List<StatusEffectPack> statusList, long playTimeTicks, long offsetTimeTicks)
		{
			if (statusList == null) { return; }

			StatusEffectPack pack = null;
			for (int i = 0; i < statusList.Count; i++)
			{
				pack = statusList[i];
				QUADABEX.TableUnitStatusEffectData dataStatus = QUADABEX.TableUnitStatusEffect.GetData(pack.statusEffectDataNo);
				float statusSpecialDamage = dataStatus.specialDamage;
				switch (_summonType)
				{
					case UnitSummonType.Building:
					case UnitSummonType.Camp:
					case UnitSummonType.Guardian:
						statusSpecialDamage = dataStatus.specialBuildingDamage;
						break;
				}

				if (CheckNotOverlabStatusEffect(pack.statusEffectType))
				{ // 상태이상 중첩대기 시 다른 상태이상이 걸려있으면 상태 이상을 예약걸기
					_watingStatusEffectPackList[pack.statusEffectType] = pack;
				}
				else
				{
					// 상태이상 유지 시간을 갱신
					if (HasStatusEffectByEffectType(pack.statusEffectType))
					{ // 중첩으로 인한 시간 연장
						_statusEffectList[pack.statusEffectType].ReSettingStatusEffectDuration(dataStatus.statusEffectDuration, playTimeTicks);
					}
					else
					{ // 상태이상 딕션너리에 추가
						StatusEffect effect = new StatusEffect(pack.useUserNo, dataStatus, statusSpecialDamage, playTimeTicks, pack.posX);
						_statusEffectList.Add(pack.statusEffectType, effect);
					}

					// 상태이상에 걸려만 변하는 부분
					if (pack.statusEffectType == UnitStatusEffectType.MindControl)
					{
						// The team flips on every MindControl application, including a duration
						// refresh. UpdateStatusEffect restores _originTeamDirection when the
						// effect expires.
						if (_teamDirection == TeamDirection.TEAM_LEFT)
						{
							_teamDirection = TeamDirection.TEAM_RIGHT;
						}
						else
						{
							_teamDirection = TeamDirection.TEAM_LEFT;
						}
					}

					// UpdateStatusEffect resets _statusDamage to -1 when this effect expires.
					if (pack.statusEffectType == UnitStatusEffectType.DamageDecrease)
					{
						_statusDamage = dataStatus.damageValue;
					}

					SetStatusAfterUnitStateChangeAction(pack.statusEffectType);

					if (_statusEffectDelegate != null) _statusEffectDelegate();
				}
			}
		}

		/// <summary>
		/// Returns true when any type in this effect's no-overlap list is active; an empty list
		/// never blocks.
		/// </summary>
		protected bool CheckNotOverlabStatusEffect(UnitStatusEffectType effectType)
		{
			QUADABEX.TableStatusInfoData statusData = QUADABEX.TableStatusInfo.GetStatusInfoData(effectType);
			for (int i = 0; i < statusData.statusNotOverlapList.Count; i++)
			{
				if (HasStatusEffectByEffectType(statusData.statusNotOverlapList[i]))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Stun always drops the attack target. Stun and Knockback move the unit to Move only if it
		/// is in a special state. Fear and Charmed always force Move and clear the special flag.
		/// </summary>
		protected virtual void SetStatusAfterUnitStateChangeAction(UnitStatusEffectType statusEffectType)
		{
			bool isChangeState = false;
			switch(statusEffectType)
			{
				case UnitStatusEffectType.Stun:
					if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove || _curState == UnitState.SpecialAttack)
					{
						isChangeState = true;
					}
					_attackFirstTargetUnitSeq = 0;
					break;
				case UnitStatusEffectType.Knockback:
					if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove || _curState == UnitState.SpecialAttack)
					{
						isChangeState = true;
					}
					break;
				case UnitStatusEffectType.Fear:
				case UnitStatusEffectType.Charmed:
					isChangeState = true;
					break;
			}

			if (isChangeState)
			{
				_isSpecialState = false;
				ChangeState(UnitState.Move);
			}
		}

		/// <summary>
		/// A waiting pack is released when no effect of its own type is active; the check is on the
		/// pack's type, not on the types that blocked it. Released packs go back through
		/// SetStatusEffectSequence with offset 0 and may be parked again.
		/// </summary>
		protected void UpdateWatingStatusEffectList(long playTimeTicks)
		{
			IDictionaryEnumerator dic = (IDictionaryEnumerator)_watingStatusEffectPackList.GetEnumerator();
			List<StatusEffectPack> removeList = new List<StatusEffectPack>();
			StatusEffectPack pack = null;
			while (dic.MoveNext())
			{
				pack = dic.Value as StatusEffectPack;
				if (!HasStatusEffectByEffectType(pack.statusEffectType))
				{ // 상태이상이 중첩 대기상태이지만 다른 상태이상이 걸려있지 않으면 상태이상 등록
					removeList.Add(pack);
				}
			}
			for (int i = 0; i < removeList.Count; i++)
			{
				_watingStatusEffectPackList.Remove(removeList[i].statusEffectType);
			}
			SetStatusEffectSequence(removeList, playTimeTicks, 0);
		}

		/// <summary>
		/// Removes cool-downs that report they are finished; removal happens after the scan so the
		/// dictionary is not changed while it is enumerated.
		/// </summary>
		protected void UpdateStatusEffectCoolTimeList(long playTimeTicks)
		{
			IDictionaryEnumerator dic = (IDictionaryEnumerator)_statusEffectCoolTimeList.GetEnumerator();
			List<UnitStatusEffectType> removeList = new List<UnitStatusEffectType>();

			StatusEffectCoolTime coolTime = null;
			while (dic.MoveNext())
			{
				coolTime = dic.Value as StatusEffectCoolTime;
				if (coolTime.UpdateCoolTimeAfterFinish(playTimeTicks))
				{
					removeList.Add((UnitStatusEffectType)dic.Key);
				}
			}
			for (int i = 0; i < removeList.Count; i++)
			{
				_statusEffectCoolTimeList.Remove(removeList[i]);
			}
		}

		/// <summary>
		/// Both rates reset to 1 each frame and then take the lowest value among active effects, so
		/// slows do not stack and the strongest one wins. Knockback never expires by time: it is
		/// removed right after its push is applied.
		/// </summary>
		protected void UpdateStatusEffect(long playTimeTicks)
		{
			_speedRate = 1;
			_attackSpeedRate = 1;

			List<UnitStatusEffectType> removeList = new List<UnitStatusEffectType>();
			Dictionary<UnitStatusEffectType, StatusEffect>.Enumerator dic = _statusEffectList.GetEnumerator();

			while (dic.MoveNext())
			{
				long remainTimeTicks = 0;
				if (dic.Current.Key != UnitStatusEffectType.Knockback)
				{
					// An expired effect is removed without applying its damage over time, position
					// change or rates for this frame.
					remainTimeTicks = dic.Current.Value.UpdateAliveStatusEffectCoolTime(playTimeTicks);
					if (remainTimeTicks < 0)
					{
						removeList.Add(dic.Current.Key);
						continue;
					}
				}

				float dotDamage = dic.Current.Value.UpdateDotHp(playTimeTicks);
				if (dotDamage > 0)
				{
					// Damage over time uses UpdateHp's immediate path (trigger time 0), with the
					// remaining ticks as offset and no attacker sequence.
					UpdateHp(playTimeTicks, remainTimeTicks, dotDamage, dic.Current.Value.useUserNo);
				}

				_curPositionX += dic.Current.Value.UpdatePosition(playTimeTicks, _curPositionX, this);
				if (dic.Current.Value.knockbackPow > 0)
				{
					// The push moves the unit away from the effect's source X: a unit left of the
					// source goes further left, otherwise right, clamped to the lane ends.
					if (_curPositionX < dic.Current.Value.objPostionX)
					{
						_curPositionX = _curPositionX - dic.Current.Value.knockbackPow;
						if (_curPositionX < GSingleton<StageManager>.instance.GetLineLimitPosition(_curLine, false))
						{
							_curPositionX = GSingleton<StageManager>.instance.GetLineLimitPosition(_curLine, false);
						}
					}
					else
					{
						_curPositionX = _curPositionX + dic.Current.Value.knockbackPow;
						if (_curPositionX > GSingleton<StageManager>.instance.GetLineLimitPosition(_curLine, true))
						{
							_curPositionX = GSingleton<StageManager>.instance.GetLineLimitPosition(_curLine, true);
						}
					}
					// When the loop ends, expired MindControl restores the original team and
					// DamageDecrease resets _statusDamage, before each effect is removed.
					removeList.Add(dic.Current.Key);
				}

				if (_speedRate > dic.Current.Value.moveSpeedRate)
				{
					_speedRate = dic.Current.Value.moveSpeedRate;
				}

				if (_attackSpeedRate > dic.Current.Value.attackSpeedRate)
				{
					_attackSpeedRate = dic.Current.Value.attackSpeedRate;
				}
			}

			for (int i = 0; i < removeList.Count; i++)
			{
				switch (removeList[i])
				{
					case UnitStatusEffectType.MindControl:
						_teamDirection = _originTeamDirection;
						break;
					case UnitStatusEffectType.DamageDecrease:
						_statusDamage = -1;
						break;
				}
				_statusEffectList.Remove(removeList[i]);
			}
		}
		#endregion
		/// <summary>
		/// One delayed hit: the damage, the ticks left until it lands, who dealt it and the status
		/// packs it carries. UpdateDamagePack applies it once damageTimer drops below 0.
		/// </summary>
		public class DamagePack
		{
			public bool hasDamage;
			public float deltaHP;
			public long damageTimer;
			public ulong lastAttackerUserNo;
			public ulong lastAttackerSeq;
			public List<StatusEffectPack> statusEffectList;

			public DamagePack(float deltaHP_, long damageTimer_, ulong lastAttackerUserNo_, ulong lastAttackerSeq_, List<StatusEffectPack> statusEffectList_)
			{
				hasDamage = true;
				deltaHP = deltaHP_;
				damageTimer = damageTimer_;
				lastAttackerUserNo = lastAttackerUserNo_;
				lastAttackerSeq = lastAttackerSeq_;
				statusEffectList = statusEffectList_;
			}
			public DamagePack()
			{
			}

			/// <summary>
			/// The timer may go negative, and the caller uses that overshoot as the offset when the
			/// hit is applied.
			/// </summary>
			public long DecreaseTimer(long deltaTimer_)
			{
				damageTimer -= deltaTimer_;
				return damageTimer;
			}

			/// <summary>
			/// Status packs are cloned one by one. A null list stays null in the copy.
			/// </summary>
			public DamagePack Clone()
			{
				DamagePack obj = new DamagePack();
				obj.hasDamage = hasDamage;
				obj.deltaHP = deltaHP;
				obj.damageTimer = damageTimer;
				obj.lastAttackerUserNo = lastAttackerUserNo;
				obj.lastAttackerSeq = lastAttackerSeq;
				if (statusEffectList != null)
				{
					obj.statusEffectList = new List<StatusEffectPack>();
					for (int i = 0; i < statusEffectList.Count; i++)
					{
						obj.statusEffectList.Add(statusEffectList[i].Clone());
					}
				}
				return obj;
			}
		}
	}
}
