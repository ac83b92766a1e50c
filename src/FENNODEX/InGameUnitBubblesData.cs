/*
 * Runs a field unit that heals itself instead of striking after a set number of basic attack
 * cycles. Property value 0 gives the cycle count, and property value 1 times the attack stat gives
 * the heal amount. The counter moves as in the other special units: UpdateSummoning reloads it,
 * and the first trigger of each attack cycle lowers it through CheckSpecialMotion. When it runs
 * out, UpdateAttack switches to SpecialAttack, which does not turn the unit and heals only while
 * HP after pending damage is above zero. The unit then returns to Attack or Move once the special
 * cooldown expires.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	// 눈먼 우울 전사
	public class InGameUnitBubblesData : InGameUnitData
	{
		/// <summary>
		/// Attack cycles left before the heal is armed; the constructor loads it from property
		/// value 0.
		/// </summary>
		private int _specialMotionPossibleCount;
		/// <summary>
		/// Flat heal amount. For example, an attack stat of 50 and property value "0.3" give 15.
		/// </summary>
		private float _specialMotionHeal;
	
		

		public InGameUnitBubblesData()
		{
			
		}

		
		public InGameUnitBubblesData(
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
			_specialMotionPossibleCount = Convert.ToInt32(_tableUnitData.propertyValueList[0]);

			float healVal = Convert.ToSingle(_tableUnitData.propertyValueList[1], System.Globalization.CultureInfo.InvariantCulture);
			_specialMotionHeal = _tableUnitStatData.attack * healVal; 
		}


		protected override object CloneData()
		{
			InGameUnitBubblesData cloneData = new InGameUnitBubblesData();

			return cloneData;
		}


		/// <summary>
		/// Copies the counter and heal amount onto the object from base.Clone, whose type must be
		/// InGameUnitBubblesData for the cast to work.
		/// </summary>
		public override InGameSummonDataBase Clone()
		{
			InGameSummonDataBase orgData = base.Clone();
			InGameUnitBubblesData cloneData = orgData as InGameUnitBubblesData;

			cloneData._specialMotionPossibleCount = this._specialMotionPossibleCount;
			cloneData._specialMotionHeal = this._specialMotionHeal;

			return orgData;
		}


		/// <summary>
		/// Runs at the first trigger of each attack cycle. When the count reaches zero it reloads
		/// from the table and arms the heal.
		/// </summary>
		private void CheckSpecialMotion()
		{
			_specialMotionPossibleCount--;

			if (_specialMotionPossibleCount <= 0)
			{
				ResetSpecialMotionPossibleCount();

				_isSpecialState = true;
			}
		}


		private void ResetSpecialMotionPossibleCount()
		{
			_specialMotionPossibleCount = Convert.ToInt32(_tableUnitData.propertyValueList[0]);
		}


		#region Update

		/// <summary>
		/// Unlike the area-strike unit, any target found here gives Attack without a further
		/// attack-possible check.
		/// </summary>
		protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			// 2016-10-07 - Dead Zone 밑으로 꺼져도 
			long offsetTimeTicks = _creationTimeTicks - playTimeTicks;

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
			
			_isSpecialState = false;
			
			UnitState nextUnitState = UnitState.Move;

			// 다음 URL상태 값 체크

			// 공격 대상 체크
			_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();

			if (attackFirstTargetUnit != null)
			{
				nextUnitState = UnitState.Attack;
			}

			switch (nextUnitState)
			{
			case UnitState.Move:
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

			// The counter is reloaded on every exit from summoning, so the first heal needs the
			// full number of attack cycles.
			ResetSpecialMotionPossibleCount();

			ChangeState(nextUnitState);
		}


		/// <summary>
		/// Same attack cycle as the other units. The only difference is the special check at the
		/// end, which does not look at isMoveCheck.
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
				preCoolTimeTicks = _multiTriggerTickList[0];

				if (preCoolTimeTicks <= 0)
				{
					_multiTriggerTickList.RemoveAt(0);
					
					PullTheAttackTrigger(playTimeTicks, preCoolTimeTicks);

					// Only the first trigger of a cycle counts toward the heal, so a multi-hit
					// attack counts once.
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
			if (_isSpecialState == true && attackCoolTimeTicks <= _attackAnimationFinishTimeTicks)
			{
				// Runs whenever the heal is armed and the animation has finished, even if this
				// tick just switched to Move. The heal then replaces that state.
				ResetSpecialAttackData(-deltaTimeTicks);

				ChangeState(UnitState.SpecialAttack);
			}


			if (attackCoolTimeTicks <= 0)
			{
				ResetAttackData(attackCoolTimeTicks);
			}
		}

		
		/// <summary>
		/// The heal has no target, so the unit keeps its facing. The state ends only when the
		/// special cooldown runs out, never early.
		/// </summary>
		protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks)
		{

			long attackCoolTimeTicks = UpdateSpecialAttackCoolTime(deltaTimeTicks);

			// 공격 애니메이션 시작일 때 투사체 타이밍 갱신
			if (_isSpecialAttackAnimationInvoking == false)
			{
				// SpecialAttack 상태에서는 방향을 돌리지 않는다.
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

					// The heal is skipped when HP after pending damage is zero or below. The
					// trigger still counts as fired.
					if (GetAfterHP() > 0)
					{
						PullTheSpecialAttackTrigger(playTimeTicks, preCoolTimeTicks);
					}

					_isSpecialAttackTriggerInvoking = true;
				}
			}
			

			// 다음 URL상태 값 체크
			// 행동 완료 or 행동 패턴 변경
			if (attackCoolTimeTicks <= 0)
			{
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
		/// Adds _specialMotionHeal through AdjustCurrentHP; curHP is read before and after only for
		/// the single-play log.
		/// </summary>
		protected override void PullTheSpecialAttackTrigger(long playTimeTicks, long offsetTimeTicks)
		{
			float prevHP = curHP;

			// 체력 채우기
			AdjustCurrentHP(_specialMotionHeal);

			if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
			{
				Debug.LogWarning("=== Target : "
				                 + _tableUnitData.no
				                 + " / prevHP : "
				                 + prevHP
				                 + " / addHP : "
				                 + _specialMotionHeal
				                 + " / curHP : "
				                 + curHP
				                 + " ===");
			}
		}


		/// <summary>
		/// Stun and knockback cancel the heal only while in a Special state, and stun also drops
		/// the attack target. Fear and charm always cancel and force Move.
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

                ResetSpecialMotionPossibleCount();
				ChangeState(UnitState.Move);
			}
		}

		#endregion
	}
}
