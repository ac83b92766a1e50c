/*
 * Runs a plain field unit with no special attack. It overrides only target search, movement and
 * the attack cycle. The search looks for the nearest reachable non-spell target, judged by its
 * expected position. Movement tries a fresh search before falling back to a tracking target.
 * During an attack cycle the unit may switch to a newly found target until its first trigger
 * fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
	public class InGameUnitBusinessManData : InGameUnitData
	{
		public InGameUnitBusinessManData()
		{

		}


		public InGameUnitBusinessManData(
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
		}


		protected override object CloneData()
		{
			InGameUnitBusinessManData cloneData = new InGameUnitBusinessManData();

			return cloneData;
		}


		/// <summary>
		/// There are no extra fields, so the base clone is returned as it is.
		/// </summary>
		public override InGameSummonDataBase Clone()
		{
			InGameSummonDataBase orgData = base.Clone();

			return orgData;
		}


		/// <summary>
		/// Picks the closest target whose expected position lies within [min, max] reach, among
		/// non-spell units that pass IsAttackableMainTargetCheck. The result is reported through
		/// _setAttackTargetDelegate, and 0 is returned when none is found.
		/// </summary>
		protected override ulong SearchingAttackPossibleTargetSeq()
		{
			// A feared or charmed unit returns 0 at once, without clearing _targetList or calling
			// the delegate.
			if (HasStatusEffectByEffectType(UnitStatusEffectType.Fear) == true ||
			    HasStatusEffectByEffectType(UnitStatusEffectType.Charmed) == true)
			{
				return 0;
			}

			// 공격 범위 내 타겟 체크(범위가 가장 가까운 대상 중에 유닛 > 보스 > 성 우선순위)

			_targetList.Clear();

			// A max reach of 0 or less means the unit cannot attack, so it returns 0 without
			// calling the delegate.
			if (_attackMaxReach <= 0)
			{
				return 0;
			}

			IDictionaryEnumerator enumerator = _fieldUnitList.GetEnumerator();


			int tempMinDistance = int.MaxValue;
			ulong tempSeqNo = 0;

			InGameObjDataBase checkUnit = null;

			while (enumerator.MoveNext())
			{
				InGameSummonDataBase unit = (InGameSummonDataBase)enumerator.Value;

				if (unit.summonType == UnitSummonType.Spell)
				{
					continue;
				}

				InGameObjDataBase objUnit = enumerator.Value as InGameObjDataBase;

				if (IsAttackableMainTargetCheck(this, objUnit) == true)
				{
					// Reach is measured to the position the target is expected to reach, not to
					// its current position.
					int expectedPosX = GetTargetExpectedPosX(this, objUnit);
					
					int reachDistance = Mathf.Abs(expectedPosX - _curPositionX);

					if (_attackMinReach > reachDistance || reachDistance > _attackMaxReach)
					{
						continue;
					}

					// Once a Unit-type target is held, non-Unit candidates are skipped. Otherwise
					// the nearest wins. For example, a castle 80 away found first is replaced by a
					// unit 60 away, but not by a unit 90 away.
					if (checkUnit != null)
					{
						if (objUnit.summonType != UnitSummonType.Unit)
						{
							if (checkUnit.summonType == UnitSummonType.Unit)
							{
								continue;
							}
						}
					}

					if (tempMinDistance > reachDistance)
					{
						tempMinDistance = reachDistance;
						tempSeqNo = objUnit.objSeqNo;
						checkUnit = objUnit;
					}
				}
			}
			
			ulong returnTargetSeq = 0;

			if (checkUnit != null)
			{
				returnTargetSeq = checkUnit.objSeqNo;
			}
			
			// The delegate also receives 0 when nothing is found.
			if (_setAttackTargetDelegate != null)
			{
				_setAttackTargetDelegate(returnTargetSeq);
			}

			return returnTargetSeq;
		}

		
		#region Update

		/// <summary>
		/// Unlike the unit that keeps its tracking target first, a fresh search always comes first
		/// here. The tracking target is used only when the search finds nothing.
		/// </summary>
		protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
		{
			bool isSearchingAttackTaget = false;

			if (_tableUnitData.attackSpeed > 0f)
			{
				// 공격 대상 체크
				_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
					
				if (attackFirstTargetUnit != null)
				{
					_trackingTargetUnitSeq = 0;

					isSearchingAttackTaget = true;
				}
				else
				{
					if (trackingTargetUnit != null)
					{
						if (IsTrackingTargetAttackPossible() == true)
						{
							// 추적하자
							_attackFirstTargetUnitSeq = _trackingTargetUnitSeq;
							isSearchingAttackTaget = true;
						}
					}
				}
			}
			
			if (isSearchingAttackTaget == true)
			{
				ResetAttackData(-deltaTimeTicks);
				
				ChangeState(UnitState.Attack);
			}
			else
			{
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
		/// Same attack cycle as the other units, with no special check and no special counter. The
		/// main difference is the retarget step when the target is unchanged.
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
				// 2016-10-04 - 좀 더 가까이 오는 유닛을 타겟으로 잡도록 추가
				ulong newAttackUnitSeqNo = SearchingAttackPossibleTargetSeq();

				// While the target stays the same, a new search runs each tick. Its result
				// replaces the target only before the first trigger of the cycle fires. For
				// example, if seq 7 comes into reach before the hit, the unit attacks 7; after the
				// hit it stays on its current target.
				if (newAttackUnitSeqNo > 0 && _isAttackTriggerInvoking == false)
				{
					_attackFirstTargetUnitSeq = newAttackUnitSeqNo;
				}

				if (attackFirstTargetUnit != null)
				{
					isMoveCheck = false;
				}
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

			// A cooldown at or below zero starts the next cycle, and the overshoot is passed on.
			if (attackCoolTimeTicks <= 0)
			{
				ResetAttackData(attackCoolTimeTicks);
			}
		}
		#endregion
	}
}
