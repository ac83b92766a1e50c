/*
 * Replaces target search, movement and the attack cycle of InGameUnitData for a unit with no extra
 * table data. SearchingAttackPossibleTargetSeq picks the nearest attackable object inside the
 * reach band, measured at the target's expected position. UpdateMove attacks that target, or falls
 * back to a tracked target, or else walks and checks for Consume. UpdateAttack runs timed hits and
 * retargets. It also stores an out-of-reach target in _trackingTargetUnitSeq, which lets
 * UpdateMove resume it later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using QUADABEX;

namespace FENNODEX
{
    public class InGameUnitPrincessBubblegumData : InGameUnitData
	{
		//---------------------------------------------------------------------
		// Members
		//---------------------------------------------------------------------

		//---------------------------------------------------------------------
		// Constructor
		//---------------------------------------------------------------------
		public InGameUnitPrincessBubblegumData()
		{
		}

		public InGameUnitPrincessBubblegumData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo
										, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
		: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
		}

		protected override System.Object CloneData()
		{
			var clone = new InGameUnitPrincessBubblegumData();
			return clone;
		}

		public override InGameSummonDataBase Clone()
		{
			var classData = base.Clone();
			// There are no subclass fields, so the base clone is returned as is.
			return classData;
		}

		protected override UInt64 SearchingAttackPossibleTargetSeq()
		{
			// Fear or Charmed disables targeting and returns 0 without notifying the delegate.
			if(HasStatusEffectByEffectType(UnitStatusEffectType.Fear) || HasStatusEffectByEffectType(UnitStatusEffectType.Charmed))
			{
				return 0;
			}

			_targetList.Clear();

			if (_attackMaxReach <= 0)
			{
				return 0;
			}

			int minPosDiff = int.MaxValue;
			UInt64 findUnitSeq = 0;

			var dictionaryEnumerator = (System.Collections.IDictionaryEnumerator)_fieldUnitList.GetEnumerator();

			InGameObjDataBase findUnitData = null;
			while (dictionaryEnumerator.MoveNext())
			{
				// 스펠 카드 예외 처리.
				var objData = (InGameSummonDataBase)(dictionaryEnumerator.Value);
				if(objData.summonType == QUADABEX.UnitSummonType.Spell)
				{
					continue;
				}

				var unitData = dictionaryEnumerator.Value as InGameObjDataBase;
				if (IsAttackableMainTargetCheck(this, unitData) == false)
				{
					continue; // 제외.
				}

				// Distance is measured to the position GetTargetExpectedPosX predicts, and the
				// band is inclusive: min reach ≤ distance ≤ max reach.
				var pTargetPosX = GetTargetExpectedPosX(this, unitData);
				var posDiff = Mathf.Abs(pTargetPosX - _curPositionX);
				if (_attackMinReach > posDiff || posDiff > _attackMaxReach)
				{
					continue; // 제외.
				}

				// Once a Unit is held, closer non-Unit objects are skipped. Before that only
				// distance decides, so a later Unit replaces a non-Unit only if it is nearer.
				if (findUnitData != null)
				{
					if (unitData.summonType != UnitSummonType.Unit &&
						findUnitData.summonType == UnitSummonType.Unit)
					{
						continue;
					}
				}

				// The strict comparison keeps the first object found when distances are equal, in
				// ascending key order.
				if (minPosDiff > posDiff)
				{
					minPosDiff = posDiff;
					findUnitSeq = unitData.objSeqNo;
					findUnitData = unitData;
				}
			}

			UInt64 resultSeq = 0;
			if (findUnitData != null)
			{
				resultSeq = findUnitData.objSeqNo;
			}

			// The delegate hears the result of every search that gets this far, including 0 when
			// nothing qualifies.
			if (_setAttackTargetDelegate != null)
			{
				_setAttackTargetDelegate(resultSeq);
			}

			return resultSeq;
		}

		protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
		{
			var invokeAttack = false;

			// A unit with zero attack speed never searches and only moves.
			if (_tableUnitData.attackSpeed > 0f)
			{
				_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
				if (attackFirstTargetUnit != null)
				{
					_trackingTargetUnitSeq = 0;
					invokeAttack = true;
				}
				else if (trackingTargetUnit != null)
				{
					// With no target in the band, a tracked target is attacked again if
					// IsTrackingTargetAttackPossible allows it.
					if (IsTrackingTargetAttackPossible())
					{
						_attackFirstTargetUnitSeq = _trackingTargetUnitSeq;
						invokeAttack = true;
					}
				}
			}

			if (invokeAttack)
			{
				ResetAttackData(-deltaTimeTicks);
				ChangeState(UnitState.Attack);
			}
			else
			{
				if (_tableUnitData.moveSpeed > 0f)
				{
					// 이동값 이상.
					UpdateObjPosition((int)(_speed * (deltaTimeTicks / 10000000f)));
					// Consume is checked only after an actual move.
					if (CheckConsumeState(_teamDirection, _curLine, _curPositionX))
					{
						ChangeState(UnitState.Consume);
					}
				}
			}
		}

		protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
		{
			var cooltimeOffset = UpdateAttackCoolTime(deltaTimeTicks);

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
						_curDirection = (isAlly) ? UnitDirection.right : UnitDirection.left;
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

				// 경로 초기화
				_multiTriggerTickList.Clear();
				if (_multiAttackTriggerTimeList.Count > 0)
				{
					// 멀티 타격 세팅
					for (int i = 0; i < _multiAttackTriggerTimeList.Count; ++i)
					{
						// Seconds converted to ticks.
						_multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[i] * 10000000.0000f));
					}
				}
				else
				{
					_multiTriggerTickList.Add(_attackTriggerTimeTicks);
				}
			}

			// 타이머 가감
			for (int i = 0; i < _multiTriggerTickList.Count; ++i)
			{
				_multiTriggerTickList[i] -= deltaTimeTicks;
			}

			// 발동.
			var curPlayTime = cooltimeOffset;
			if (_multiTriggerTickList.Count > 0)
			{
				curPlayTime = _multiTriggerTickList[0];
				// At most one hit fires per tick, and the overshoot goes to PullTheAttackTrigger
				// as its offset.
				if (curPlayTime <= 0)
				{
					_multiTriggerTickList.RemoveAt(0);

					// 지정된 시간에 공격을 내보낸다.
					PullTheAttackTrigger(playTimeTicks, curPlayTime);
					_isAttackTriggerInvoking = true;
				}
			}

			// 유효성 검사.
			bool isDetermine = true;

			// 대상 유효성 검사.
			if (ChangeAttackTarget(attackFirstTargetUnit))
			{
				// Retargets before the first hit, or once the cooldown has reached the animation
				// finish time.
				if (_isAttackTriggerInvoking == false || cooltimeOffset <= _attackAnimationFinishTimeTicks)
				{
					_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
					if (attackFirstTargetUnit != null)
					{
						isDetermine = false;
					}
				}
			}
			else
			{
				var findUnitData = SearchingAttackPossibleTargetSeq();

				// A fresh result replaces the target only before any hit has fired.
				if (findUnitData > 0 && _isAttackTriggerInvoking == false)
				{
					_attackFirstTargetUnitSeq = findUnitData;
				}

				if (attackFirstTargetUnit != null)
				{
					isDetermine = false;
				}
			}

			// 재타겟팅.
			if (attackFirstTargetUnit != null)
			{
				var isAttackFinishCheck = true;

				if (_attackRangeType == AttackRangeType.Far)
				{
					// A Far attack skips the reach check until the cooldown reaches the animation
					// finish time.
					if (cooltimeOffset > _attackAnimationFinishTimeTicks)
					{
						isAttackFinishCheck = false;
					}
				}

				if (isAttackFinishCheck)
				{
					int posDiff = Mathf.Abs(attackFirstTargetUnit.curPositionX - _curPositionX);

					// The target has left the band, so it is kept for tracking and the unit
					// prepares to leave Attack.
					if (_attackMinReach > posDiff || posDiff > _attackMaxReach)
					{
						_trackingTargetUnitSeq = _attackFirstTargetUnitSeq;
						isDetermine = true;
					}
				}
			}

			// 상태 전이.
			if (isDetermine == true)
			{
				// Returns to Move only before the first hit or after the animation finish time.
				if (_isAttackTriggerInvoking == false || cooltimeOffset <= _attackAnimationFinishTimeTicks)
				{
					_attackFirstTargetUnitSeq = 0;
					ChangeState(UnitState.Move);
				}
			}

			if (cooltimeOffset <= 0)
			{
				// Once the cooldown ends, the next cycle starts and the overshoot is passed along.
				ResetAttackData(cooltimeOffset);
			}
		}
	}
}
