/*
 * Runs a lane unit that walks until an enemy is within reach, then attacks the closest one.
 * UpdateMove picks a target with SearchingAttackPossibleTargetSeq or resumes a tracked one and
 * enters Attack. UpdateAttack turns toward the target, fires hits as their trigger ticks expire
 * and goes back to Move when the target is lost or leaves reach. State passes between the methods
 * through _attackFirstTargetUnitSeq, _trackingTargetUnitSeq and the shared _targetList.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
	public class InGameUnitSwordFinData : InGameUnitData
	{
		public InGameUnitSwordFinData()
		{
		}

		public InGameUnitSwordFinData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
			: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
		}

		protected override object CloneData()
		{
			InGameUnitSwordFinData data = new InGameUnitSwordFinData();
			return data;
		}

		public override InGameSummonDataBase Clone()
		{
			InGameSummonDataBase data = base.Clone();

			return data;
		}

		/// <summary>
		/// Yields 0 when Fear or Charmed is active or max reach is 0 or less, and in those cases
		/// skips _setAttackTargetDelegate. Otherwise every result, 0 included, goes to the
		/// delegate. Spells are ignored, and distance uses the predicted X from
		/// GetTargetExpectedPosX.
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

			System.Collections.IDictionaryEnumerator e = _fieldUnitList.GetEnumerator();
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
						// A held Unit-type target shuts out non-Unit candidates, but a held
						// non-Unit yields only to a closer one. With a non-Unit at 40 and a Unit
						// at 70, the one met first in key order is returned.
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

			if (_tableUnitData.attackSpeed > 0)
			{
				// A fresh search runs before the tracking target is considered.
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
				// The negated frame time is passed, keeping the offset non-positive like the other
				// ResetAttackData calls.
				ResetAttackData(-deltaTimeTicks);

				ChangeState(UnitState.Attack);

				return;
			}

			if (_tableUnitData.moveSpeed > 0)
			{
				// Distance is speed times seconds, with ticks divided by 10,000,000 and truncated:
				// speed 120 over 500,000 ticks moves 6.
				UpdateObjPosition((int)(_speed * (deltaTimeTicks / 10000000f)));

				if (CheckConsumeState(_teamDirection, _curLine, _curPositionX))
				{
					ChangeState(UnitState.Consume);
				}
			}
		}

		protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
		{
			// The returned offset is the remaining cooldown; the hit timing uses its own
			// per-trigger countdown built on the cycle's first frame.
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
						// On an equal X, allies face right and others face left.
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
					for (int i = 0; i < _multiAttackTriggerTimeList.Count; i++)
					{
						// Seconds are scaled to ticks: 0.3 becomes 3,000,000.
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

				// Just the first pending trigger is tested each frame; its overshoot, zero or
				// negative, goes to PullTheAttackTrigger.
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
				// Searching here still clears _targetList and calls the delegate even when the
				// result is discarded because a hit has already fired.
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
				// While the cooldown is above the animation finish point, Far units are not
				// range-checked.
				if (_attackRangeType == AttackRangeType.Far && offsetTimeTicks > _attackAnimationFinishTimeTicks)
				{
					isAttackRangeCheck = false;
				}

				if (isAttackRangeCheck == true)
				{
					int attackRange = Mathf.Abs(attackFirstTargetUnit.curPositionX - _curPositionX);
					if (_attackMinReach > attackRange || attackRange > _attackMaxReach)
					{
						// The out-of-reach target is kept as the tracking target for UpdateMove to
						// pick up.
						_trackingTargetUnitSeq = _attackFirstTargetUnitSeq;
						isChangeTarget = true;
					}
				}
			}

			if (isChangeTarget)
			{
				// After a hit, the switch to Move is held until the animation finish point.
				if (_isAttackTriggerInvoking == false || offsetTimeTicks <= _attackAnimationFinishTimeTicks)
				{
					_attackFirstTargetUnitSeq = 0;
					ChangeState(UnitState.Move);
				}
			}

			if (offsetTimeTicks <= 0)
			{
				ResetAttackData(offsetTimeTicks);
			}
		}
	}
}
