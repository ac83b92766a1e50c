/*
 * Runs a unit that, besides its inherited normal attack, has a limited number of special attacks.
 * Four table property values set the charge count, the targeting range in tiles, a status-effect
 * table id and a damage multiplier. GetSpecialAttackPossibleTarget chooses an enemy unit in range
 * on the same line. UpdateSummoning and UpdateMove consult it first, spend one charge and switch
 * to SpecialAttack when it finds one. UpdateSpecialAttack then counts down the hit times, calls
 * PullTheSpecialAttackTrigger for each hit and returns the unit to Attack or Move. The remaining
 * charges and _specialFirstTargetUnitSeq are the state these calls share.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public class InGameUnitPandaBearData : InGameUnitData
	{
		//---------------------------------------------------------------------
		// Members
		//---------------------------------------------------------------------
		private int _specialAttackCount;
		private int _specialAttackTargetingRange;
		private TableUnitStatusEffectAddData _specialAttackStatusEffectDataList;

		/// <summary>
		/// Multiplier applied to GetAttackDamage for special hits only; normal attacks do not use
		/// it.
		/// </summary>
		private float _specialAttackDamage;

		//---------------------------------------------------------------------
		// Constructor
		//---------------------------------------------------------------------
		public InGameUnitPandaBearData()
		{
		}

		public InGameUnitPandaBearData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo
										, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
		: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			// Property slots are positional: 0 is the charge count, 1 the range in tiles, 2 the
			// status-effect table id and 3 the damage multiplier.
			_specialAttackCount = Convert.ToInt32(_tableUnitData.propertyValueList[0]);
			// Invariant culture makes "1.5" parse the same on every locale; for example 1.5 tiles
			// with tileSize 100 gives a range of 150 position units.
			_specialAttackTargetingRange = (int)(Convert.ToSingle(_tableUnitData.propertyValueList[1], System.Globalization.CultureInfo.InvariantCulture) * tileSize);
			_specialAttackStatusEffectDataList = TableUnitStatusEffectAdd.GetData(
				Convert.ToInt32(_tableUnitData.propertyValueList[2]));
			_specialAttackDamage = Convert.ToSingle(_tableUnitData.propertyValueList[3], System.Globalization.CultureInfo.InvariantCulture);
		}

		protected override System.Object CloneData()
		{
			var clone = new InGameUnitPandaBearData();
			return clone;
		}

		public override InGameSummonDataBase Clone()
		{
			// The four special-attack fields are copied onto the object base.Clone returns, so
			// that object must be an InGameUnitPandaBearData; the cast would give null otherwise.
			var classData = base.Clone();
			var clone = classData as InGameUnitPandaBearData;

			clone._specialAttackCount = _specialAttackCount;
			clone._specialAttackTargetingRange = _specialAttackTargetingRange;
			clone._specialAttackStatusEffectDataList = _specialAttackStatusEffectDataList;
			clone._specialAttackDamage = _specialAttackDamage;

			return classData;
		}

		private UInt64 GetSpecialAttackPossibleTarget()
		{
			// With no charges left this returns 0, meaning no target, so no caller enters
			// SpecialAttack again.
			if (_specialAttackCount <= 0)
			{
				return 0;
			}

			var dictionaryEnumerator = (System.Collections.IDictionaryEnumerator)_fieldUnitList.GetEnumerator();
			var posibleSpecialAttackTargetList = new List<InGameSummonDataBase>();
			InGameSummonDataBase unitData = null;

			while (dictionaryEnumerator.MoveNext())
			{
				// 스펠 카드 예외 처리.
				unitData = dictionaryEnumerator.Value as InGameSummonDataBase;
				if (unitData == this)
				{
					continue;
				}

				if (unitData.teamDirection == _teamDirection)
				{
					continue;
				}

				if (unitData.curLine != _curLine)
				{
					continue;
				}

				if (unitData.summonType != UnitSummonType.Unit)
				{
					continue;
				}

				// States at or after Death in enum order count as gone, and PreSummoning units are
				// skipped as well.
				if ((int)unitData.state >= (int)UnitState.Death ||
					unitData.state == UnitState.PreSummoning)
				{
					continue;
				}

				// Units immune to Charmed are never chosen.
				if (unitData.tableUnitData.statusEffectImmunityList.Contains(StatusEffectImmunityType.Charmed))
				{
					continue;
				}

				var posDiff = Mathf.Abs((float)(unitData.curPositionX - _curPositionX));
				// The range check is inclusive: a unit exactly at the range limit still qualifies.
				if (_specialAttackTargetingRange < posDiff)
				{
					continue;
				}
				posibleSpecialAttackTargetList.Add(unitData);
			}

			// The candidate with the largest attackMaxReach wins. On equal reach the one nearer
			// this unit wins, and an exact tie in distance goes to the later candidate in key
			// order. Example: A with reach 300 at distance 50, then B with reach 300 at distance
			// 80; B is skipped and A stays.
			InGameObjDataBase mainUnit = null;
			InGameObjDataBase possibleUnit = null;
			float maxReach = 0f;
			for (int i = 0; i < posibleSpecialAttackTargetList.Count; ++i)
			{
				mainUnit = posibleSpecialAttackTargetList[i] as InGameObjDataBase;
				if (maxReach <= mainUnit.attackMaxReach)
				{
					int curUnitPosDiff = 0;
					int posDiff = 0;
					if (possibleUnit != null)
					{
						curUnitPosDiff = Mathf.Abs(possibleUnit.curPositionX - _curPositionX);
						posDiff = Mathf.Abs(mainUnit.curPositionX - _curPositionX);
						if (maxReach == mainUnit.attackMaxReach && curUnitPosDiff < posDiff)
						{
							continue;
						}
					}

					possibleUnit = mainUnit;
					maxReach = possibleUnit.attackMaxReach;
				}
			}

			if (possibleUnit == null)
			{
				return 0;
			}

			return possibleUnit.objSeqNo;
		}

		protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			// offSetTime stays positive until the creation time is reached. After that, its
			// magnitude is how late this update is, and that lateness is used to catch up movement
			// and timers.
			var offSetTime = _creationTimeTicks - playTimeTicks;
			if (offSetTime > 0)
			{
				return;
			}

			//============================
			if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
			{
				var logMsg = Util.StringFormat(
								"PlayTime : ",
								playTimeTicks.ToString(),
								"\tUnitSeq : ",
								_objSeqNo.ToString(),
								"\tUpdateSummoning Off Set : ",
								offSetTime.ToString());
				Debug.LogSave(logMsg);
			}
			//============================

			_isSpecialState = false;

			// Move is the default. A normal target upgrades it to Attack, and a special target
			// overrides both, so the special attack has priority.
			var nextState = UnitState.Move;

			_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
			if (attackFirstTargetUnit != null)
			{
				nextState = UnitState.Attack;
			}

			_specialFirstTargetUnitSeq = GetSpecialAttackPossibleTarget();
			if (specialFirstTargetUnit != null)
			{
				nextState = UnitState.SpecialAttack;
			}

			switch (nextState)
			{
			case UnitState.Move:
				// Catches up by the time already past creation, converting ticks to seconds by
				// dividing by 10,000,000; for example speed 500 and offSetTime -2,000,000 move the
				// unit 100.
				UpdateObjPosition((int)(_speed * (-offSetTime / 10000000f)));

				if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
				{
					var logMsg = Util.StringFormat(
									"PlayTime : ",
									playTimeTicks.ToString(),
									"\tUnitSeq : ",
									_objSeqNo.ToString(),
									"\tMove");
					Debug.LogSave(logMsg);
				}
				break;

			case UnitState.Attack:
				ResetAttackData(offSetTime);

				//============================
				if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
				{
					var logMsg = Util.StringFormat(
									"PlayTime : ",
									playTimeTicks.ToString(),
									"\tUnitSeq : ",
									_objSeqNo.ToString(),
									"\tAttack Target : ",
									_attackFirstTargetUnitSeq.ToString());
					Debug.LogSave(logMsg);
				}
				//============================
				break;

			case UnitState.SpecialAttack:
				// One charge is spent when the special attack starts, not when it hits.
				_specialAttackCount--;

				ResetSpecialAttackData(offSetTime);
				//============================
				if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
				{
					var logMsg = Util.StringFormat(
									"PlayTime : ",
									playTimeTicks.ToString(),
									"\tUnitSeq : ",
									_objSeqNo.ToString(),
									"\tSpecialAttack Target : ",
									_specialFirstTargetUnitSeq.ToString());
					Debug.LogSave(logMsg);
				}
				//============================
				break;
			}
			ChangeState(nextState);
		}

		protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
		{
			// This is checked on every move tick before moving, so a target that enters range
			// interrupts movement at once.
			_specialFirstTargetUnitSeq = GetSpecialAttackPossibleTarget();
			if (specialFirstTargetUnit != null)
			{
				_specialAttackCount--;
				// The negative delta is passed as the offset, the same sign UpdateSummoning
				// passes.
				ResetSpecialAttackData(-deltaTimeTicks);
				ChangeState(UnitState.SpecialAttack);
			}
			else
			{
				base.UpdateMove(deltaTimeTicks, playTimeTicks);
			}
		}

		protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks)
		{
			var cooltimeOffset = UpdateSpecialAttackCoolTime(deltaTimeTicks);

			if (!_isSpecialAttackAnimationInvoking)
			{
				// Face the target; at the same x an ally faces right and an enemy faces left.
				if (specialFirstTargetUnit != null)
				{
					if (specialFirstTargetUnit.curPositionX > _curPositionX)
					{
						_curDirection = UnitDirection.right;
					}
					else if (specialFirstTargetUnit.curPositionX == _curPositionX)
					{
						_curDirection = (isAlly) ? UnitDirection.right : UnitDirection.left;
					}
					else
					{
						_curDirection = UnitDirection.left;
					}
				}

				SetSpecialAttackBulletTriggerTime(specialFirstTargetUnit);

				if (_specialAttackDelegate != null)
				{
					_specialAttackDelegate(true);
				}

				_isSpecialAttackAnimationInvoking = true;

				// 경로 초기화
				_multiTriggerTickList.Clear();
				// Each listed multi-hit time, given in seconds, becomes a tick countdown; with no
				// list, the single trigger time is used once.
				if (_multiSpecialAttackTriggerTimeList.Count > 0)
				{
					// 멀티 타격 세팅
					for (int i = 0; i < _multiSpecialAttackTriggerTimeList.Count; ++i)
					{
						_multiTriggerTickList.Add((long)(_multiSpecialAttackTriggerTimeList[i] * 10000000.0000f));
					}
				}
				else
				{
					_multiTriggerTickList.Add(_specialAttackTriggerTimeTicks);
				}
			}

			// 타이머 가감
			for (int i = 0; i < _multiTriggerTickList.Count; ++i)
			{
				_multiTriggerTickList[i] -= deltaTimeTicks;
			}

			// 발동.
			var curPlayTime = cooltimeOffset;
			// Only the head of the list is checked, so at most one hit fires per tick. A
			// curPlayTime at or below 0 is the overshoot, and it is passed to the trigger as its
			// offset.
			if (_multiTriggerTickList.Count > 0)
			{
				curPlayTime = _multiTriggerTickList[0];
				// Fires when the countdown reaches zero, as the normal attack does.
				if (curPlayTime <= 0)
				{
					_multiTriggerTickList.RemoveAt(0);

					// 지정된 시간에 스킬을 내보낸다.
					PullTheSpecialAttackTrigger(playTimeTicks, curPlayTime);
					_isSpecialAttackTriggerInvoking = true;
				}
			}

			bool isDetermine = true;

			// 대상 유효성 검사.
			if (ChangeAttackTarget(specialFirstTargetUnit))
			{
				// Before any hit has fired, a true result from ChangeAttackTarget prompts a new
				// special search. Because the charge was already spent, a unit that used its last
				// charge gets 0 here and leaves without firing.
				if (_isSpecialAttackTriggerInvoking == false)
				{
					_specialFirstTargetUnitSeq = GetSpecialAttackPossibleTarget();
					if (specialFirstTargetUnit != null)
					{
						isDetermine = false;
					}
				}
			}
			else
			{
				isDetermine = false;
			}

			var stateNext = false;
			// The unit leaves early only when no hit has fired; otherwise it waits for the
			// cooldown to run out.
			if (isDetermine == true && _isSpecialAttackTriggerInvoking == false)
			{
				stateNext = true;
			}

			// 애니메이션이 끝났다.
			if (cooltimeOffset <= 0)
			{
				stateNext = true;
			}

			if (stateNext == true)
			{
				_isSpecialState = false;

				// 다음 상태로.
				_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
				if (attackFirstTargetUnit != null)
				{
					ResetAttackData(-deltaTimeTicks);
					ChangeState(UnitState.Attack);
				}
				else
				{
					_attackFirstTargetUnitSeq = 0;
					ChangeState(UnitState.Move);
				}
			}
		}

		protected override void PullTheSpecialAttackTrigger(long playTimeTicks, long offsetTimeTicks)
		{
			if (specialFirstTargetUnit == null)
				return;

			List<StatusEffectPack> statePackList = new List<StatusEffectPack>();
			if (_specialAttackStatusEffectDataList != null)
			{
				UnitStatusEffectType effectType = UnitStatusEffectType.NONE;
				StatusEffectPack pack = null;

				int effectStatValue = 0;
				// The loop is bounded by the stat list but also indexes the type list with the
				// same index, so the two lists must be parallel.
				for (int i = 0; i < _specialAttackStatusEffectDataList.statusEffectStatList.Count; ++i)
				{
					effectType = _specialAttackStatusEffectDataList.statusEffectTypeList[i];

					var isStatusEffectPossible = IsStatusEffectPossible(specialFirstTargetUnit, effectType);
					if (isStatusEffectPossible == false)
					{
						continue;
					}

					// The stat grows by one per card level above 1; for example stat 3 at level 4
					// gives 6.
					effectStatValue = _specialAttackStatusEffectDataList.statusEffectStatList[i] + (_cardLevel - 1);
					pack = new StatusEffectPack(_userNo, effectType, effectStatValue, _curPositionX);
					statePackList.Add(pack);
				}
			}

			var damage = GetAttackDamage(specialFirstTargetUnit.summonType, true);
			// For example, base damage 200 with multiplier 1.5 gives 300.
			damage = damage * _specialAttackDamage;

			if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
			{
				Debug.LogWarning("=== Attacker : " + _tableUnitData.no + " / SpAttackDmg : " + damage + " ===");
			}

			specialFirstTargetUnit.UpdateHp(playTimeTicks, offsetTimeTicks, damage, _userNo, _objSeqNo, _specialAttackDamageTriggerTimeTicks, statePackList);

			//=====================================================
			// 일반 공격 대상 변경
			if (specialFirstTargetUnit.GetAfterHP() <= 0f && _specialFirstTargetUnitSeq == _attackFirstTargetUnitSeq)
			{
				// When a special hit drops the target to 0 HP or below and that target is also the
				// normal attack target, the normal target is cleared so the next search picks
				// another one.
				_attackFirstTargetUnitSeq = 0;
			}
			//=====================================================
		}
	}
}
