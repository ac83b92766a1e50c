/*
 * Runs a unit whose attack summons minions instead of dealing damage. When each attack animation
 * starts, UpdateAttack queues two spawns of the minion card given by the table's minionNo through
 * the battle manager. Link 0 spawns at the attack trigger time, ahead of the unit and moving away
 * from it. Link 1 spawns after a table delay, at max reach, moving back toward the unit. The rest
 * of UpdateAttack retargets and sends the unit back to Move when the target is gone or out of
 * reach.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using QUADABEX;

namespace FENNODEX
{
    public class InGameUnitProhyasWarriorBMData : InGameUnitData
	{
		//---------------------------------------------------------------------
		// Members
		//---------------------------------------------------------------------
		private long _secondAttackSummonDelayTimeTicks;
		private int _summonPosAddValue;

		//---------------------------------------------------------------------
		// Constructor
		//---------------------------------------------------------------------
		public InGameUnitProhyasWarriorBMData()
		{
		}

		public InGameUnitProhyasWarriorBMData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo
										, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
		: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			// Slot 0 is a delay in seconds stored as ticks, for example 0.5 becomes 5,000,000.
			// Slot 1 is scaled by 1000, for example 1.2 becomes 1200 position units.
			_secondAttackSummonDelayTimeTicks = (long)(Convert.ToSingle(_tableUnitData.propertyValueList[0], System.Globalization.CultureInfo.InvariantCulture) * 10000000f);
			_summonPosAddValue = (int)(Convert.ToSingle(_tableUnitData.propertyValueList[1], System.Globalization.CultureInfo.InvariantCulture) * 1000f);
		}

		protected override System.Object CloneData()
		{
			var clone = new InGameUnitProhyasWarriorBMData();
			return clone;
		}

		public override InGameSummonDataBase Clone()
		{
			var classData = base.Clone();
			var clone = classData as InGameUnitProhyasWarriorBMData;

			clone._secondAttackSummonDelayTimeTicks = _secondAttackSummonDelayTimeTicks;
			clone._summonPosAddValue = _summonPosAddValue;

			return classData;
		}

		protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
		{
			var cooltimeOffset = UpdateAttackCoolTime(deltaTimeTicks);

			if (!_isAttackAnimationInvoking)
			{
				// There is no null check here, so attackFirstTargetUnit must already be set when
				// Attack starts.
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

				SetAttackBulletTriggerTime(attackFirstTargetUnit);

				if (_attackDelegate != null)
				{
					_attackDelegate();
				}

				_isAttackAnimationInvoking = true;

				// For the non-ally team, the tile number is mirrored through ReverseTileNo.
				var objectMap = _curTileNo;
				if (_teamDirection != GSingleton<StorageBattle>.instance.alliesTeamDirection)
				{
					objectMap = GSingleton<StageManager>.instance.ReverseTileNo(_curLine, _curTileNo);
				}

				var unitSpawnType = UnitSpawnType.None;
				var summonUnitList = new List<SummonUnit>();
				var movePositionX = 0;

				// The first spawn is timed for when the attack trigger would fire, minus the tick
				// already elapsed.
				var addTime = _attackTriggerTimeTicks - deltaTimeTicks;
				var summonTime = playTimeTicks + addTime;
				var tableData = TableCard.GetData(_tableUnitData.minionNo);
				// The minion card needs at least two entries in unitLinkList, returnManaList and
				// unitLinkStatList.
				summonUnitList.Add(new SummonUnit(GSingleton<StorageBattle>.instance.GetCloneSeqNo(
												   _objSeqNo, _userNo, tableData.unitLinkList[0], playTimeTicks),
												   tableData.unitLinkList[0],
												   _cardLevel,
												   tableData.unitSummonType,
												   tableData.summonCoolTime,
												   tableData.returnManaList[0],
												   tableData.unitLinkStatList[0]));

				// Example: at x 1000 facing right, with an add value of 1200 and max reach 3000,
				// the first spawn is at 2200 moving right and the second is at 4000 moving left.
				if (_curDirection == UnitDirection.right)
				{
					unitSpawnType = UnitSpawnType.MoveToRight;
					movePositionX = _curPositionX + _summonPosAddValue;
				}
				else
				{
					unitSpawnType = UnitSpawnType.MoveToLeft;
					movePositionX = _curPositionX - _summonPosAddValue;
				}

				MonoSingleton<BattleController>.instance.battleManager.PushUnitSpawnData(
										_userNo, _unitNo, tableData.no,
										summonTime, summonUnitList,
										_cardLevel, _curLine, _objSeqNo,
										string.Empty, 0, objectMap, unitSpawnType, movePositionX);

				//==============================
				// 딜레이 후 추가 유닛 소환.
				summonTime += _secondAttackSummonDelayTimeTicks;

				summonUnitList = new List<SummonUnit>();
				summonUnitList.Add(new SummonUnit(GSingleton<StorageBattle>.instance.GetCloneSeqNo(
												   _objSeqNo, _userNo, tableData.unitLinkList[1], playTimeTicks),
												   tableData.unitLinkList[1],
												   _cardLevel,
												   tableData.unitSummonType,
												   tableData.summonCoolTime,
												   tableData.returnManaList[1],
												   tableData.unitLinkStatList[1]));

				if (_curDirection == UnitDirection.right)
				{
					unitSpawnType = UnitSpawnType.MoveToLeft;
					movePositionX = _curPositionX + _attackMaxReach;
				}
				else
				{
					unitSpawnType = UnitSpawnType.MoveToRight;
					movePositionX = _curPositionX - _attackMaxReach;
				}

				MonoSingleton<BattleController>.instance.battleManager.PushUnitSpawnData(
										_userNo, _unitNo, tableData.no,
										summonTime, summonUnitList,
										_cardLevel, _curLine, _objSeqNo,
										string.Empty, 0, objectMap, unitSpawnType, movePositionX);
			}

			// 유효성 검사.
			bool isDetermine = true;

			// 대상 유효성 검사.
			if (ChangeAttackTarget(attackFirstTargetUnit))
			{
				// The search runs again whenever ChangeAttackTarget reports true, with no
				// condition on hit timing.
				_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
				if (attackFirstTargetUnit != null)
				{
					isDetermine = false;
				}
			}
			else
			{
				isDetermine = false;
			}

			// 재타겟팅.
			if (attackFirstTargetUnit != null)
			{
				int posDiff = Mathf.Abs(attackFirstTargetUnit.curPositionX - _curPositionX);

				if (_attackMinReach > posDiff || posDiff > _attackMaxReach)
				{
					_trackingTargetUnitSeq = _attackFirstTargetUnitSeq;
					// An out-of-reach target is marked for tracking so this unit leaves Attack
					// and moves.
					isDetermine = true;
				}
			}

			// 상태 전이.
			if (isDetermine == true)
			{
				// Leaving for Move waits until the cooldown has reached the animation finish time.
				if (cooltimeOffset <= _attackAnimationFinishTimeTicks)
				{
					_attackFirstTargetUnitSeq = 0;
					ChangeState(UnitState.Move);
				}
			}

			if (cooltimeOffset <= 0)
			{
				// The cooldown has run out, so the cycle restarts and the overshoot is passed
				// along.
				ResetAttackData(cooltimeOffset);
			}
		}
	}
}
