/*
 * Runs a lane unit that attacks the nearest enemy within reach and otherwise walks forward.
 * UpdateMove calls SearchingAttackPossibleTargetSeq and switches to Attack once a target is found.
 * UpdateAttack faces the target, counts down trigger ticks, hits through PullTheAttackTrigger and
 * returns to Move when the target is lost or out of reach. The methods share
 * _attackFirstTargetUnitSeq and _trackingTargetUnitSeq, and every search that passes its early
 * checks clears _targetList and reports its pick through _setAttackTargetDelegate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
	public class InGameUnitSkeletonData : InGameUnitData
	{
		public InGameUnitSkeletonData()
		{
		}

		public InGameUnitSkeletonData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
			: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
		}

		protected override object CloneData()
		{
			InGameUnitSkeletonData data = new InGameUnitSkeletonData();
			return data;
		}

		public override InGameSummonDataBase Clone()
		{
			InGameSummonDataBase data = base.Clone();
			return data;
		}

		/// <summary>
		/// Returns the chosen objSeqNo, or 0 for none. Fear, Charmed or a max reach of 0 or less
		/// return 0 before the delegate is told anything. Reach is measured to the target's
		/// expected position from GetTargetExpectedPosX, not to its current one.
		/// </summary>
		protected override ulong SearchingAttackPossibleTargetSeq()
		{
			if (HasStatusEffectByEffectType(QUADABEX.UnitStatusEffectType.Fear) || HasStatusEffectByEffectType(QUADABEX.UnitStatusEffectType.Charmed))
			{
				return 0;
			}

			_targetList.Clear();

			if (_attackMaxReach <= 0)
			{
				return 0;
			}

			int minDistance = int.MaxValue;
			ulong minDistanceUnitSeq = 0;

			IDictionaryEnumerator e = _fieldUnitList.GetEnumerator();
			InGameObjDataBase minAttackUnitData = null;

			while (e.MoveNext())
			{
				InGameSummonDataBase data = e.Value as InGameSummonDataBase;

				if (data.summonType == QUADABEX.UnitSummonType.Spell)
				{
					continue;
				}

				InGameObjDataBase targetDataBase = e.Value as InGameObjDataBase;
				if (IsAttackableMainTargetCheck(this as InGameObjDataBase, targetDataBase))
				{
					int expectedTargetPosX = GetTargetExpectedPosX(this as InGameObjDataBase, targetDataBase);
					int myCurPosX = _curPositionX;

					int attackRange = Mathf.Abs(expectedTargetPosX - myCurPosX);
					if (_attackMinReach <= attackRange && attackRange <= _attackMaxReach)
					{
						// Once a Unit-type target is held, non-Unit candidates are skipped, but a
						// held non-Unit is replaced only by a closer candidate, so key order
						// matters: a non-Unit at 50 seen before a Unit at 80 is kept, while the
						// Unit seen first wins.
						if (minAttackUnitData != null && targetDataBase.summonType != QUADABEX.UnitSummonType.Unit && minAttackUnitData.summonType == QUADABEX.UnitSummonType.Unit)
						{
							continue;
						}

						if (minDistance > attackRange)
						{
							minDistance = attackRange;
							minDistanceUnitSeq = targetDataBase.objSeqNo;
							minAttackUnitData = targetDataBase;
						}
					}
				}
			}

			ulong target = 0;

			if (minAttackUnitData != null)
			{
				target = minAttackUnitData.objSeqNo;
			}

			if (_setAttackTargetDelegate != null)
			{
				_setAttackTargetDelegate(target);
			}

			return target;
		}

		protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
		{
			bool isAttack = false;

			// A fresh in-reach target wins; the tracked target is used only when the search finds
			// none and IsTrackingTargetAttackPossible agrees.
			if (_tableUnitData.attackSpeed > 0)
			{
				_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
				if (attackFirstTargetUnit != null)
				{
					_trackingTargetUnitSeq = 0;
					isAttack = true;
				}
				else if (trackingTargetUnit != null)
				{
					if (IsTrackingTargetAttackPossible())
					{
						_attackFirstTargetUnitSeq = _trackingTargetUnitSeq;
						isAttack = true;
					}
				}
			}

			if (isAttack)
			{
				ResetAttackData(-deltaTimeTicks);
				ChangeState(UnitState.Attack);
				return;
			}

			if (_tableUnitData.moveSpeed > 0)
			{
				// Ticks become seconds at 10,000,000 per second and the distance is truncated:
				// speed 300 over 166,667 ticks moves 5.
				UpdateObjPosition((int)(_speed * (deltaTimeTicks / 10000000f)));

				if (CheckConsumeState(_teamDirection, _curLine, _curPositionX))
				{
					ChangeState(UnitState.Consume);
				}
			}
		}

		protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
		{
			long offsetTimeTicks = UpdateAttackCoolTime(deltaTimeTicks);

			if (_isAttackAnimationInvoking == false)
			{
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

				// Trigger times are in seconds and become ticks, so 0.2 and 0.5 give 2,000,000 and
				// 5,000,000; with none, the single _attackTriggerTimeTicks is used.
				if (_multiAttackTriggerTimeList.Count > 0)
				{
					for (int i = 0; i < _multiAttackTriggerTimeList.Count; i++)
					{
						_multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[i] * 10000000f));
					}
				}
				else
				{
					_multiTriggerTickList.Add(_attackTriggerTimeTicks);
				}
			}

			for (int i = 0; i < _multiTriggerTickList.Count; i++)
			{
				_multiTriggerTickList[i] -= deltaTimeTicks;
			}

			long curTriggerTick = offsetTimeTicks;

			if (_multiTriggerTickList.Count > 0)
			{
				curTriggerTick = _multiTriggerTickList[0];

				// Only the front entry is checked, so at most one hit fires per frame, and its
				// negative remainder is passed on as the overshoot.
				if (curTriggerTick <= 0)
				{
					_multiTriggerTickList.RemoveAt(0);

					PullTheAttackTrigger(playTimeTicks, curTriggerTick);
					_isAttackTriggerInvoking = true;
				}
			}

			bool isChangeTarget = true;
			if (ChangeAttackTarget(attackFirstTargetUnit))
			{
				if (_isAttackTriggerInvoking == false || offsetTimeTicks <= _attackAnimationFinishTimeTicks)
				{
					_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();

					if (attackFirstTargetUnit != null)
					{
						isChangeTarget = false;
					}
				}
			}
			else
			{
				// This search runs even when its result is not adopted, still clearing _targetList
				// and notifying the delegate; after a hit has fired the current target is kept.
				ulong target = SearchingAttackPossibleTargetSeq();
				if (target > 0 && _isAttackTriggerInvoking == false)
				{
					_attackFirstTargetUnitSeq = target;
				}

				if (attackFirstTargetUnit != null)
				{
					isChangeTarget = false;
				}
			}

			if (attackFirstTargetUnit != null)
			{
				bool isAttackRangeCheck = true;
				// Far attackers skip the reach check until the cooldown falls to the animation
				// finish point, so a target leaving reach does not end the swing.
				if (_attackRangeType == AttackRangeType.Far && offsetTimeTicks > _attackAnimationFinishTimeTicks)
				{
					isAttackRangeCheck = false;
				}

				if (isAttackRangeCheck == true)
				{
					int attackRange = Mathf.Abs(attackFirstTargetUnit.curPositionX - _curPositionX);
					if (_attackMinReach > attackRange || attackRange > _attackMaxReach)
					{
						_trackingTargetUnitSeq = _attackFirstTargetUnitSeq;
						isChangeTarget = true;
					}
				}
			}

			if (isChangeTarget)
			{
				// Leaving Attack waits while a hit has fired and the cooldown is still above the
				// animation finish point.
				if (_isAttackTriggerInvoking == false || offsetTimeTicks <= _attackAnimationFinishTimeTicks)
				{
					_attackFirstTargetUnitSeq = 0;
					ChangeState(UnitState.Move);
				}
			}

			if (offsetTimeTicks <= 0)
			{
				// Once the cooldown runs out, ResetAttackData receives the non-positive overshoot.
				ResetAttackData(offsetTimeTicks);
			}
		}
	}
}
