/*
 * Runs a field unit that, after a set number of basic attack cycles, turns its next attack into a
 * strike on an area. The constructor reads table property values for the strike radius, the damage
 * multiplier and the status effect row. UpdateSummoning loads the hit counter, and the first
 * trigger of each basic attack cycle lowers it through CheckSpecialMotion, which sets
 * _isSpecialState when it reaches zero. UpdateMove and UpdateAttack then switch to SpecialAttack,
 * whose trigger damages the target and nearby non-spell units. UpdateSpecialAttack hands control
 * back to Attack or Move, and stun, knockback, fear or charm can cancel the pending special.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	// 무상 - 플라워윌
	public class InGameUnitBlossomData : InGameUnitData
	{
		/// <summary>
		/// Attack cycles left before the special is armed. It is loaded from property value 0 by
		/// ResetSpecialAttackPossibleCount, not by the constructor, so it stays 0 until
		/// UpdateSummoning runs.
		/// </summary>
		private int _specialAttackPossibleCount;
		/// <summary>
		/// Radius in position units around the special target, from property value 1 times half a
		/// tile. For example, "3" with tileSize 100 gives (int)(3 * 0.5 * 100) = 150; the cast
		/// drops any fraction.
		/// </summary>
		private int _specialAttackRange;
		/// <summary>
		/// Multiplier from property value 2, applied to GetAttackDamage for every unit the special
		/// hits.
		/// </summary>
		private float _specialAttackDamage;
		/// <summary>
		/// Status effect row looked up by the id in property value 3. When it is null,
		/// PullTheSpecialAttackTrigger sends an empty effect list and deals damage only.
		/// </summary>
		private TableUnitStatusEffectAddData _specialAttackStatusEffectDataList;


		/// <summary>
		/// Leaves every special field at its default; Clone fills them in afterwards.
		/// </summary>
		public InGameUnitBlossomData()
		{
			
		}

		
		public InGameUnitBlossomData(
			SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList,
			ulong objSeqNo,
			UnitSpawnData data,
			int summonUnitIdx,
			int tileSize,
			int offsetPosX)
			: base(
			fieldUnitList, 
			objSeqNo, 
			data, 
			summonUnitIdx,
			tileSize,
			offsetPosX)
		{
			// Value1 : 몇 번을 때리면 스킬이 발동되는가?
			// Value2 : 스킬 범위는?
			// Value3 : 스킬 데미지는?
			// Value4 : 스킬 스테이터스 이펙트 번호

			_specialAttackRange = (int) (Convert.ToSingle(_tableUnitData.propertyValueList[1], System.Globalization.CultureInfo.InvariantCulture) * 0.5f * tileSize);
			_specialAttackDamage = Convert.ToSingle(_tableUnitData.propertyValueList[2], System.Globalization.CultureInfo.InvariantCulture);
			_specialAttackStatusEffectDataList = TableUnitStatusEffectAdd.GetData(Convert.ToInt32(_tableUnitData.propertyValueList[3]));
		}

		/// <summary>
		/// Returns a bare instance of this type; the special-attack fields are copied by Clone, not
		/// here.
		/// </summary>
		protected override object CloneData()
		{
			InGameUnitBlossomData cloneData = new InGameUnitBlossomData();

			return cloneData;
		}


		/// <summary>
		/// Copies the four special fields onto the object from base.Clone, whose type must be
		/// InGameUnitBlossomData for the 'as' cast to work. The status effect row is shared by
		/// reference, not duplicated.
		/// </summary>
		public override InGameSummonDataBase Clone()
		{
			InGameSummonDataBase orgData = base.Clone();
			InGameUnitBlossomData cloneData = orgData as InGameUnitBlossomData;

			cloneData._specialAttackPossibleCount = this._specialAttackPossibleCount;
			cloneData._specialAttackRange = this._specialAttackRange;
			cloneData._specialAttackDamage = this._specialAttackDamage;
			cloneData._specialAttackStatusEffectDataList = this._specialAttackStatusEffectDataList;

			return orgData;
		}


		/// <summary>
		/// Runs once per basic attack cycle. With property value 0 set to "3", the count goes 3, 2,
		/// 1, 0: on the third cycle it reloads to 3 and arms _isSpecialState. The switch to
		/// SpecialAttack happens later, in UpdateAttack or UpdateMove.
		/// </summary>
		private void CheckSpecialMotion()
		{
			_specialAttackPossibleCount--;

			if (_specialAttackPossibleCount <= 0)
			{
				ResetSpecialAttackPossibleCount();

				_isSpecialState = true;
			}
		}


		private void ResetSpecialAttackPossibleCount()
		{
			_specialAttackPossibleCount = Convert.ToInt32(_tableUnitData.propertyValueList[0]);
		}


		#region Update

		/// <summary>
		/// Waits until play time reaches the creation time, then picks Move or Attack. Past the
		/// early return, offsetTimeTicks is zero or negative, so -offsetTimeTicks is the time
		/// already overdue.
		/// </summary>
		protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			// 2016-10-07 - Dead Zone 밑으로 꺼져도 
			long offsetTimeTicks = _creationTimeTicks - playTimeTicks;

			// A positive offset means creation time lies in the future, so the unit stays in the
			// summoning state for this tick.
			if (offsetTimeTicks > 0)
			{
				return;
			}

			if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
			{
				string logStr = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(),
					"\tUnitSeq : ", _objSeqNo.ToString(),
					"\tUpdateSummoning Off Set : ", offsetTimeTicks.ToString());

				Debug.LogSave(logStr);
			}
			
			// A newly summoned unit never starts with the special armed.
			_isSpecialState = false;

			UnitState nextUnitState = UnitState.Move;

			// 다음 URL상태 값 체크

			// 공격 대상 체크
			_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();

			if (attackFirstTargetUnit != null)
			{
				// A target found by the search gives Attack only if IsTrackingTargetAttackPossible
				// also passes; otherwise the unit moves.
				if (IsTrackingTargetAttackPossible() == true)
				{
					nextUnitState = UnitState.Attack;
				}
			}
			
			switch (nextUnitState)
			{
			case UnitState.Move:
				// Advances the position by the distance covered during the overdue time, so a late
				// summon catches up.
				UpdateObjPosition((int)(_speed * (-offsetTimeTicks/ PJBattleMain.SecondToTick)));
				
				if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
				{
					string logStr = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(),
						"\tUnitSeq : ", _objSeqNo.ToString(),
						"\tMove");

					Debug.LogSave(logStr);
				}
				break;

			case UnitState.Attack:
				// The non-positive offset is passed on so the attack timing accounts for the time
				// already overdue.
				ResetAttackData(offsetTimeTicks);
				
				if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
				{
					string logStr = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(),
						"\tUnitSeq : ", _objSeqNo.ToString(),
						"\tAttack Target : ", _attackFirstTargetUnitSeq.ToString());

					Debug.LogSave(logStr);
				}
				break;
			}

			// The counter is reloaded on every exit from summoning, so the first special needs the
			// full number of attack cycles.
			ResetSpecialAttackPossibleCount();

			ChangeState(nextUnitState);
		}


		/// <summary>
		/// While a tracking target exists, the unit stays on it until it can be attacked and drops
		/// it when IsTrackingPossible fails. Only without a tracking target does it search afresh.
		/// An attackSpeed of 0 or less skips all targeting, so the unit only moves.
		/// </summary>
		protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
		{
			bool isSearchingAttackTaget = false;

			if (_tableUnitData.attackSpeed > 0f)
			{
				if (trackingTargetUnit != null)
				{
					if (IsTrackingPossible() == true)
					{
						// 추적하자
						if (IsTrackingTargetAttackPossible() == true)
						{
							_attackFirstTargetUnitSeq = _trackingTargetUnitSeq;

							isSearchingAttackTaget = true;
						}
					}
					else
					{
						// 추적 대상을 놓쳤다.
						_trackingTargetUnitSeq = 0;
					}
				}
				else
				{
					// 공격 대상 체크
					_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();

					if (attackFirstTargetUnit != null)
					{
						_trackingTargetUnitSeq = 0;

						isSearchingAttackTaget = true;
					}
				}
			}
			
			if (isSearchingAttackTaget == true)
			{
				// A special armed during an earlier attack cycle is spent on the next target found
				// while moving, so the unit goes straight to SpecialAttack instead of a basic
				// attack.
				if (_isSpecialState == true)
				{
					_specialFirstTargetUnitSeq = _attackFirstTargetUnitSeq;
					ResetSpecialAttackData(-deltaTimeTicks);

					// attack 상태가 아닌 special 상태로
					ChangeState(UnitState.SpecialAttack);
					
				}
				else
				{
					ResetAttackData(-deltaTimeTicks);
					
					ChangeState(UnitState.Attack);
				}
			}
			else
			{
				// With moveSpeed 0 or less the unit stays where it is and never checks the consume
				// condition.
				if (_tableUnitData.moveSpeed > 0f)
				{
					UpdateObjPosition((int)(_speed * (deltaTimeTicks/PJBattleMain.SecondToTick)));

					if (CheckConsumeState(_teamDirection, _curLine, _curPositionX) == true)
					{
						ChangeState(UnitState.Consume);
					}
				}
			}
		}


		/// <summary>
		/// On the first tick of a cycle it faces the target, sets trigger times and fills
		/// _multiTriggerTickList. Every tick counts those triggers down and fires the earliest one
		/// that is due. It then chooses between retargeting, moving, the special and the next
		/// cycle.
		/// </summary>
		protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
		{
			long attackCoolTimeTicks = UpdateAttackCoolTime(deltaTimeTicks);

			// 공격 애니메이션 시작일 때 투사체 타이밍 갱신
			if (_isAttackAnimationInvoking == false)
			{
				// 2016-09-27 - 애니메이션 시작체크 변경
				// 공격 중 방향 체크
				if (attackFirstTargetUnit != null)
				{
					if (attackFirstTargetUnit.curPositionX > _curPositionX)
					{
						_curDirection = UnitDirection.right;
					}
					else if (attackFirstTargetUnit.curPositionX == _curPositionX)
					{
						// When the target stands on the same position, allies face right and other
						// units face left.
						if (isAlly == true)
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

				SetAttackBulletTriggerTime(attackFirstTargetUnit);
				
				if (_attackDelegate != null)
				{
					_attackDelegate();
				}

				_isAttackAnimationInvoking = true;

				_multiTriggerTickList.Clear();

				// Trigger times for multi-hit attacks are given in seconds and turned into ticks.
				// Without them, the single _attackTriggerTimeTicks is used.
				if (_multiAttackTriggerTimeList.Count > 0)
				{
					for (int idx = 0; idx < _multiAttackTriggerTimeList.Count; idx++)
					{
						_multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[idx] * PJBattleMain.SecondToTick));
					}
				}
				else
				{
					_multiTriggerTickList.Add(_attackTriggerTimeTicks);
				}
			}

			for (int idx = 0; idx < _multiTriggerTickList.Count; idx++)
			{
				_multiTriggerTickList[idx] -= deltaTimeTicks;
			}

			long preCoolTimeTicks = attackCoolTimeTicks;

			if (_multiTriggerTickList.Count > 0)
			{
				// Only the head of the list is checked, so at most one trigger fires per tick even
				// if several are due.
				preCoolTimeTicks = _multiTriggerTickList[0];

				if (preCoolTimeTicks <= 0)
				{
					_multiTriggerTickList.RemoveAt(0);

					PullTheAttackTrigger(playTimeTicks, preCoolTimeTicks);

					// The flag is still false only at the first trigger fired in a cycle, so a
					// multi-hit attack counts as one cycle toward the special.
					if (_isAttackTriggerInvoking == false)
					{
                        CheckSpecialMotion();
					}
					
					_isAttackTriggerInvoking = true;
				}
			}

			// 다음 URL상태 값 체크
			// Attack 리턴은 다 끝났을 때 false
			bool isMoveCheck = true;

			// 다른 타겟으로 바뀌면, 그 순간 다시 공격으로. 단, 투사체 기다리는 순간은 예외. 대기가 끝나야 한다.
			if (ChangeAttackTarget(attackFirstTargetUnit) == true)
			{
				// 공격 대기 상황이 아닐 때
				if (_isAttackTriggerInvoking == false || attackCoolTimeTicks <= _attackAnimationFinishTimeTicks)
				{
					if (isMoveCheck == true)
					{
						_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
						if (attackFirstTargetUnit != null)
						{
							isMoveCheck = false;
						}
					}
				}
			}
			else
			{
				isMoveCheck = false;
			}

			if (attackFirstTargetUnit != null)
			{
				bool isCheckReach = true;

				// While the cooldown is above the animation finish time, far-range units skip the
				// reach check, so a shot in flight is not dropped.
				if (_attackRangeType == AttackRangeType.Far)
				{
					if (attackCoolTimeTicks > _attackAnimationFinishTimeTicks)
					{
						isCheckReach = false;
					}
				}

				if (isCheckReach == true)
				{
					int reachDistance = Mathf.Abs(attackFirstTargetUnit.curPositionX - _curPositionX);

					// For example, with min reach 0, max reach 200 and a target 250 away, the
					// target becomes the tracking target and the unit heads for Move.
					if (_attackMinReach > reachDistance || reachDistance > _attackMaxReach)
					{
						// 2016-09-21 - 투사체 방식은 대기
						// 추적 대상 정하기
						_trackingTargetUnitSeq = _attackFirstTargetUnitSeq;

						isMoveCheck = true;
					}
				}
			}

			// 이동 조건
			if (isMoveCheck == true)
			{
				if (_isAttackTriggerInvoking == false || attackCoolTimeTicks <= _attackAnimationFinishTimeTicks)
				{
					_attackFirstTargetUnitSeq = 0;

					// 공격 대상 없으니 이동 상태로
					ChangeState(UnitState.Move);
				}
			}

			// Special Update
			if (_isSpecialState == true && isMoveCheck == false && attackCoolTimeTicks <= _attackAnimationFinishTimeTicks)
			{
				// The special starts only when the unit is staying in attack and the current
				// animation has finished. The basic target becomes the special target.
				_specialFirstTargetUnitSeq = _attackFirstTargetUnitSeq;
				ResetSpecialAttackData(-deltaTimeTicks);

				ChangeState(UnitState.SpecialAttack);
			}

			// A cooldown at or below zero starts the next cycle, and the overshoot is passed on so
			// no time is lost.
			if (attackCoolTimeTicks <= 0)
			{
				ResetAttackData(attackCoolTimeTicks);
			}
		}

		
		/// <summary>
		/// Same trigger countdown as UpdateAttack, but driven by the special cooldown and special
		/// trigger times. The special fires through PullTheSpecialAttackTrigger and does not call
		/// CheckSpecialMotion.
		/// </summary>
		protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks)
		{

			long attackCoolTimeTicks = UpdateSpecialAttackCoolTime(deltaTimeTicks);

			// 공격 애니메이션 시작일 때 투사체 타이밍 갱신
			if (_isSpecialAttackAnimationInvoking == false)
			{
				// 2016-09-27 - 애니메이션 시작체크 변경
				// 공격 중 방향 체크
				if (specialFirstTargetUnit != null)
				{
					if (specialFirstTargetUnit.curPositionX > _curPositionX)
					{
						_curDirection = UnitDirection.right;
					}
					else if (specialFirstTargetUnit.curPositionX == _curPositionX)
					{
						if (isAlly == true)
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

				SetSpecialAttackBulletTriggerTime(specialFirstTargetUnit);
				
				if (_specialAttackDelegate != null)
				{
					_specialAttackDelegate(true);
				}

				_isSpecialAttackAnimationInvoking = true;

				_multiTriggerTickList.Clear();

				if (_multiSpecialAttackTriggerTimeList.Count > 0)
				{
					for (int idx = 0; idx < _multiSpecialAttackTriggerTimeList.Count; idx++)
					{
						_multiTriggerTickList.Add((long)(_multiSpecialAttackTriggerTimeList[idx] * PJBattleMain.SecondToTick));
					}
				}
				else
				{
					_multiTriggerTickList.Add(_specialAttackTriggerTimeTicks);
				}
			}

			for (int idx = 0; idx < _multiTriggerTickList.Count; idx++)
			{
				_multiTriggerTickList[idx] -= deltaTimeTicks;
			}

			long preCoolTimeTicks = attackCoolTimeTicks;

			if (_multiTriggerTickList.Count > 0)
			{
				preCoolTimeTicks = _multiTriggerTickList[0];

				if (preCoolTimeTicks <= 0)
				{
					_multiTriggerTickList.RemoveAt(0);

					PullTheSpecialAttackTrigger(playTimeTicks, preCoolTimeTicks);

					_isSpecialAttackTriggerInvoking = true;
				}
			}

			if (specialFirstTargetUnit != null)
			{
				// Units that are not far-range drop the special target once it leaves [min, max]
				// reach.
				if (_attackRangeType != AttackRangeType.Far)
				{
					int reachDistance = Mathf.Abs(specialFirstTargetUnit.curPositionX - _curPositionX);

					if (_attackMinReach > reachDistance || reachDistance > _attackMaxReach)
					{
						_specialFirstTargetUnitSeq = 0;
					}
				}
			}
			

			// 다음 URL상태 값 체크
			bool isMoveCheck = true;

			// 다른 타겟으로 바뀌면, 그 순간 다시 공격으로. 단, 투사체 기다리는 순간은 예외. 대기가 끝나야 한다.
			if (ChangeAttackTarget(specialFirstTargetUnit) == true)
			{
				// 공격 대기 상황이 아닐 때
				if (_isSpecialAttackTriggerInvoking == false)
				{
					_specialFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
					if (specialFirstTargetUnit != null)
					{
						isMoveCheck = false;
					}
				}
			}
			else
			{
				isMoveCheck = false;
			}

			// 행동 완료 or 행동 패턴 변경
			bool isAttackStateNMotionStateChange = false;
			
			// Ends early only when no target remains and no special trigger has fired yet.
			// Otherwise it waits for the cooldown below.
			if (isMoveCheck == true)
			{
				if (_isSpecialAttackTriggerInvoking == false)
				{
					isAttackStateNMotionStateChange = true;
				}
			}

			if (attackCoolTimeTicks <= 0)
			{
				isAttackStateNMotionStateChange = true;
			}

			if (isAttackStateNMotionStateChange == true)
			{
				// Disarms the special; the hit counter was already reloaded in CheckSpecialMotion
				// when it was armed.
				_isSpecialState = false;

				_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();

				if (attackFirstTargetUnit != null)
				{
					ResetAttackData(-deltaTimeTicks);
					
					ChangeState(UnitState.Attack);
				}
				else
				{
					ChangeState(UnitState.Move);
				}
			}
		}

		#endregion


		#region Util
		
		/// <summary>
		/// Hits the special target plus every non-spell unit within _specialAttackRange of it. The
		/// special target is added first and is not added again by the range check.
		/// </summary>
		protected override void PullTheSpecialAttackTrigger(long playTimeTicks, long offsetTimeTicks)
		{
			// Nothing fires without a special target, so neither damage nor effects are applied.
			if (specialFirstTargetUnit == null)
			{
				return;
			}

			_targetList.Clear();
			_targetList.Add(_specialFirstTargetUnitSeq);

			IDictionaryEnumerator enumerator = _fieldUnitList.GetEnumerator();

			while(enumerator.MoveNext())
			{
				InGameSummonDataBase unit = (InGameSummonDataBase)enumerator.Value;

				// Spell summons are never hit by the area strike.
				if (unit.summonType == UnitSummonType.Spell)
				{
					continue;
				}

				InGameObjDataBase objUnit = enumerator.Value as InGameObjDataBase;

				if (IsRangeAttackableTargetCheck(this, specialFirstTargetUnit, objUnit, _specialAttackRange) == true)
				{
					_targetList.Add(objUnit.objSeqNo);
				}
			}


			InGameSummonDataBase unitData = null;

			for (int i = 0; i < _targetList.Count; i++)
			{
				// The result of GetUnit is used without a null check, so every seq in _targetList
				// must still resolve to a unit.
				unitData = GetUnit(_targetList[i]);
				
				if (unitData.summonType == UnitSummonType.Spell)
				{
					continue;
				}

				InGameObjDataBase objUnitData = unitData as InGameObjDataBase;
					
				List<StatusEffectPack> sendStatusEffectList = new List<StatusEffectPack>();
					
				if (_specialAttackStatusEffectDataList != null)
				{
					UnitStatusEffectType type = UnitStatusEffectType.NONE;
					StatusEffectPack statusEffect = null;
					int value = 0;


					for (int svi = 0; svi < _specialAttackStatusEffectDataList.statusEffectStatList.Count; svi++)
					{
						type = _specialAttackStatusEffectDataList.statusEffectTypeList[svi];

						bool isStatusEffectPossible = IsStatusEffectPossible(objUnitData, type);

						if (isStatusEffectPossible == true)
						{
							// The table value is raised by one per card level above 1. For
							// example, a stat of 3 at card level 4 gives 3 + 3 = 6.
							value = _specialAttackStatusEffectDataList.statusEffectStatList[svi] + (_cardLevel - 1);

							statusEffect = new StatusEffectPack(_userNo, type, value, _curPositionX);
							sendStatusEffectList.Add(statusEffect);
						}
					}
				}

				// 특수 스킬은 1타 때리고 끝.
				float attackDamage = GetAttackDamage(objUnitData.summonType, true) * _specialAttackDamage;
					
				if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
				{
					Debug.LogWarning("=== Attacker : "
					                 	+ _tableUnitData.no
					                 	+ " / AttackDmg : "
					                 	+ attackDamage
					                 	+ " ===");
				}

				// The damage is GetAttackDamage for the target's summon type times the multiplier.
				// For example, 100 with a multiplier of 1.5 gives 150, applied once per target.
				objUnitData.UpdateHp(playTimeTicks,
				                  offsetTimeTicks,
				                  attackDamage,
				                  _userNo,
				                  _objSeqNo,
				                  _attackDamageTriggerTimeTicks,
				                  sendStatusEffectList);
					
				// When the hit leaves the current basic attack target with no HP, its seq is
				// cleared so a new target is chosen later.
				if (objUnitData.GetAfterHP() <= 0 && _targetList[i] == _attackFirstTargetUnitSeq)
				{
					_attackFirstTargetUnitSeq = 0;
				}
			}
		}


		/// <summary>
		/// Stun and knockback cancel the special only while the unit is in a Special state, and
		/// stun always drops the attack target. Fear and charm always cancel and force Move. Other
		/// effect types change nothing here.
		/// </summary>
		protected override void SetStatusAfterUnitStateChangeAction(UnitStatusEffectType statusEffectType)
		{
			bool isStateChange = false;

			switch (statusEffectType)
			{
			case UnitStatusEffectType.Stun:
				if (_curState == UnitState.SpecialIdle ||
				    _curState == UnitState.SpecialMove ||
				    _curState == UnitState.SpecialAttack)
				{
					isStateChange = true;
				}

				_attackFirstTargetUnitSeq = 0;
				break;

			case UnitStatusEffectType.Knockback:
				if (_curState == UnitState.SpecialIdle ||
				    _curState == UnitState.SpecialMove ||
				    _curState == UnitState.SpecialAttack)
				{
					isStateChange = true;
				}
				break;
				
			case UnitStatusEffectType.Fear:
			case UnitStatusEffectType.Charmed:
				isStateChange = true;
				break;
			}

			if (isStateChange == true)
			{
				_isSpecialState = false;

                ResetSpecialAttackPossibleCount();
				ChangeState(UnitState.Move);
			}
		}

		#endregion
	}
}
