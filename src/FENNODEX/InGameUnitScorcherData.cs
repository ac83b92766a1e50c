/*
 * Runs a unit that can swap positions with an enemy a limited number of times. Table slot 0 gives
 * the swap count and slot 1 a range in tiles. While the speed rate is positive and swaps remain,
 * UpdateSummoning and every UpdateMove call ExchangePosition. ExchangePosition finds the nearest
 * eligible enemy unit on the same line, and OnSpecialState swaps the two x positions and spends
 * one swap. Swapping comes before the attack target search, so the target is chosen from the new
 * position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public class InGameUnitScorcherData : InGameUnitData
	{
		//---------------------------------------------------------------------
		// Members
		//---------------------------------------------------------------------
		private int _exchangePositionCount;
		private int _exchangeRange;

		//---------------------------------------------------------------------
		// Constructor
		//---------------------------------------------------------------------
		public InGameUnitScorcherData()
		{
		}

		public InGameUnitScorcherData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo
										, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
		: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			_exchangePositionCount = Convert.ToInt32(_tableUnitData.propertyValueList[0]);
			// The range is scaled by the base _stageTileSize rather than the tileSize argument;
			// for example 2 tiles at 100 gives 200.
			_exchangeRange = (int)(Convert.ToSingle(_tableUnitData.propertyValueList[1], System.Globalization.CultureInfo.InvariantCulture) * _stageTileSize);
		}

		protected override System.Object CloneData()
		{
			var clone = new InGameUnitScorcherData();
			return clone;
		}

		public override InGameSummonDataBase Clone()
		{
			var classData = base.Clone();
			var clone = classData as InGameUnitScorcherData;

			clone._exchangePositionCount = _exchangePositionCount;
			clone._exchangeRange = _exchangeRange;

			return classData;
		}

		protected void ExchangePosition()
		{
			var dictionaryEnumerator = (System.Collections.IDictionaryEnumerator)_fieldUnitList.GetEnumerator();

			InGameSummonDataBase tempData = null;
			InGameObjDataBase findUnitData = null;
			// The search starts at the range with a strict test, so a unit exactly at the range is
			// excluded; with range 200, distance 199 qualifies but 200 does not. On equal distance
			// the first one found is kept.
			var closestDiff = _exchangeRange;

			while (dictionaryEnumerator.MoveNext())
			{
				tempData = (InGameSummonDataBase)(dictionaryEnumerator.Value);

				if (tempData == this)
				{
					continue;
				}

				if (tempData.teamDirection == _teamDirection)
				{
					continue;
				}

				if (_curLine != tempData.curLine)
				{
					continue;
				}

				// Units immune to ExchangePosition or PositionFixed are never swapped.
				if (tempData.tableUnitData.statusEffectImmunityList.Contains(StatusEffectImmunityType.ExchangePosition))
				{
					continue;
				}

				if (tempData.tableUnitData.statusEffectImmunityList.Contains(StatusEffectImmunityType.PositionFixed))
				{
					continue;
				}

				if (tempData.summonType != UnitSummonType.Unit)
				{
					continue;
				}

				var obj = dictionaryEnumerator.Value as InGameObjDataBase;
				// States at or after Death in enum order, and PreSummoning, are skipped.
				if ((int)obj.state >= (int)UnitState.Death ||
					obj.state == UnitState.PreSummoning)
				{
					continue;
				}

				var posDiff = Mathf.Abs(obj.curPositionX - _curPositionX);
				if (closestDiff > posDiff)
				{
					// Keep the closest candidate found so far in this search.
					closestDiff = posDiff;
					findUnitData = obj;
				}
			}

			if (findUnitData != null)
			{
				OnSpecialState(findUnitData);
			}
		}

		protected void OnSpecialState(InGameObjDataBase target)
		{
			var tempPosition = _curPositionX;
			// This unit's x is written directly, while the target's goes through SetPositionX.
			_curPositionX = target.curPositionX;
			target.SetPositionX(tempPosition);

			// Each swap spends one count; once it reaches 0, the update paths stop calling
			// ExchangePosition.
			--_exchangePositionCount;

			if (_specialAttackDelegate != null)
			{
				_specialAttackDelegate(false);
			}
		}

		protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
		{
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

			//==========================
			if (_speedRate > 0f && _exchangePositionCount > 0)
			{
				ExchangePosition();
			}
			//==========================

			var nextState = UnitState.Move;

			_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
			if (attackFirstTargetUnit != null)
			{
				nextState = UnitState.Attack;
			}

			switch (nextState)
			{
			case UnitState.Move:
				// Catches up by the time already past creation, with ticks divided by 10,000,000
				// to give seconds.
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
			}
			ChangeState(nextState);
		}

		protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
		{
			//==========================
			if (_speedRate > 0f && _exchangePositionCount > 0)
			{
				// At most one swap happens per move tick, and base movement then continues from
				// the swapped position.
				ExchangePosition();
			}
			//==========================

			base.UpdateMove(deltaTimeTicks, playTimeTicks);
		}
	}
}
