/*
 * Runs one battlefield unit type through a per-frame state machine that adds a special
 * approach-and-strike cycle to the ordinary move and attack cycle. UpdateState first runs the
 * shared status, damage and cool-time updates, then calls the handler for the current state.
 * Summoning leads to Attack, SpecialIdle or Move, and both Move and Attack can hand off to
 * SpecialIdle. SpecialIdle waits, SpecialMove closes in on the chosen target at a boosted speed,
 * and SpecialAttack strikes and then returns to Attack or Move. IsSpecialAttackPossible chooses
 * the special target and stores its sequence number, and a cool time gates every special entry;
 * Fear, Charmed, Stun and Knockback can force the unit back to Move.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
	/// <summary>
	/// Times are in ticks of 10,000,000 per second, matching every seconds-to-ticks conversion
	/// below, and positions are integers along X.
	/// </summary>
	public class InGameUnitXLR8Data : InGameUnitData
	{
		#region Private Member Variables.
		/// <summary>
		/// Both trigger ranges are stored in position units, the table value in tiles times
		/// tileSize: 2.5 tiles with tileSize 100 gives 250. The wait time and the cool time are
		/// counted down in ticks and refilled from the table.
		/// </summary>
		private int								_specialActionTriggerRange;							// 특수 행동 사거리(트리거 거리).
		private float							_specialAttackDamage;								// 특수 공격력.
		private long							_specialAttackWaitTimeTicks;						// 특수 공격 대기 시간.
		private float							_specialActionIncreaseValue;						// 특수행동 중의 이동속도 %증가량.
		private int								_specialAttackTriggerRange;							// 특수공격 사거리(트리거 거리).
		private long							_specialStatePossibleCoolTimeTicks;					// 특수상태 가능 쿨타임.
		#endregion

		#region Constructor && Destructor.
		public InGameUnitXLR8Data()
		{
		}
		public InGameUnitXLR8Data(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo,
			UnitSpawnData data , int summonUnitIdx, int tileSize, int offsetPosX)
			: base(fieldUnitList, objSeqNo, data , summonUnitIdx, tileSize, offsetPosX)
		{
			// Reads table properties by fixed index: [1] is the special action range in tiles, [2]
			// the damage multiplier, [3] the special attack range in tiles and [4] the move speed
			// multiplier. The invariant culture makes "1.5" parse the same under any locale. The
			// int cast truncates, so 1.25 tiles at tileSize 90 gives 112. The wait time and cool
			// time stay zero here and are set later by the reset methods.
			_specialActionTriggerRange = (int)(Convert.ToSingle(_tableUnitData.propertyValueList[1], System.Globalization.CultureInfo.InvariantCulture) * (float)tileSize);
			_specialAttackDamage = Convert.ToSingle(_tableUnitData.propertyValueList[2], System.Globalization.CultureInfo.InvariantCulture);
			_specialAttackTriggerRange = (int)(Convert.ToSingle(_tableUnitData.propertyValueList[3], System.Globalization.CultureInfo.InvariantCulture) * (float)tileSize);
			_specialActionIncreaseValue = Convert.ToSingle(_tableUnitData.propertyValueList[4], System.Globalization.CultureInfo.InvariantCulture);
		}
		#endregion
		
		#region Public Member Functions.
		/// <summary>
		/// Returns a blank instance from the parameterless constructor. Clone then copies the
		/// special fields onto what base.Clone produces.
		/// </summary>
		protected override object CloneData()
		{
			var resultData = new InGameUnitXLR8Data();
			return resultData;
		}

		public override InGameSummonDataBase Clone()
		{
			// The base clone is cast back to this type so that the six private special fields can
			// be copied across. The two counters keep their current remaining ticks.
			InGameSummonDataBase resultData = base.Clone();
			var cloneData = resultData as InGameUnitXLR8Data;
			
			cloneData._specialActionTriggerRange = _specialActionTriggerRange;
			cloneData._specialAttackDamage = _specialAttackDamage;
			cloneData._specialAttackWaitTimeTicks = _specialAttackWaitTimeTicks;
			cloneData._specialActionIncreaseValue = _specialActionIncreaseValue;
			cloneData._specialAttackTriggerRange = _specialAttackTriggerRange;
			cloneData._specialStatePossibleCoolTimeTicks = _specialStatePossibleCoolTimeTicks;
			
			return resultData;
		}

		public override UnitState UpdateState(long deltaTimeTicks , long playTimeTicks)
		{
			// A unit with no HP left, in a state ordered before Move in UnitState, is switched
			// straight to Dead, and the rest of the frame's updates are skipped.
			if (_curState < UnitState.Move && curHP <= 0f)
			{
				_curHP = 0f;
				ChangeState(UnitState.Dead);
				return _curState;
			}

			// These updates run before any state handler. The special cool time counts down here
			// even while _speedRate is zero and no handler runs.
			UpdateWatingStatusEffectList(playTimeTicks);
			UpdateDamagePack(deltaTimeTicks, playTimeTicks);
			FrameMove(deltaTimeTicks, playTimeTicks);
			UpdateStatusEffectCoolTimeList(playTimeTicks);
			UpdateStatusEffect(playTimeTicks);
			UpdateSpecialStatePossibleCoolTime(deltaTimeTicks);

			// State handlers run only while _speedRate is positive. At zero the unit keeps its
			// state and position for the frame.
			if (0 < _speedRate)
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
					UpdateMove(deltaTimeTicks , playTimeTicks);
					break;
				case UnitState.Attack:
					UpdateAttack(deltaTimeTicks , playTimeTicks);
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
		#endregion

		#region Private Member Functions.
		// 특수상태 가능 쿨타임을 리셋합니다.
		private void ResetSpecialStatePossibleCoolTime()
		{
			// 1 Tick = 0.1 microsecond
			_specialStatePossibleCoolTimeTicks = (long)(Convert.ToSingle(_tableUnitData.propertyValueList[5], System.Globalization.CultureInfo.InvariantCulture) * 10000000.0f);
		}
		
		// 특수상태 가능 쿨타임을 갱신합니다.
		private void UpdateSpecialStatePossibleCoolTime(long deltaTimeTicks)
		{
			// The value goes negative once it has expired and keeps falling;
			// IsSpecialAttackPossible only checks whether it is above zero. The reset refills it
			// from propertyValueList[5] seconds: 1.5 gives 15,000,000 ticks. The wait time is
			// refilled the same way from propertyValueList[0].
			_specialStatePossibleCoolTimeTicks -= deltaTimeTicks;
		}

		// 특수 공격 대기 시간을 리셋합니다.
		private void ResetSpecialAttackWaitTime()
		{
			// 1 Tick = 0.1 microsecond
			_specialAttackWaitTimeTicks = (long)(Convert.ToSingle(_tableUnitData.propertyValueList[0], System.Globalization.CultureInfo.InvariantCulture) * 10000000.0f);
		}
		
		// 특수 공격이 가능한지를 확인합니다.
		private bool IsSpecialAttackPossible()
		{
			// Returns false without touching the stored special target while Fear or Charmed is
			// active or the cool time is still running. Otherwise it looks for the nearest
			// attackable unit in range.
			if( HasStatusEffectByEffectType( UnitStatusEffectType.Fear )	||
				HasStatusEffectByEffectType( UnitStatusEffectType.Charmed ) )
			{
				return false;
			}

			if( _specialStatePossibleCoolTimeTicks > 0 )
			{
				return false;
			}

			// Starting at Int32.MaxValue lets the first unit in range win. A later unit replaces
			// it only when it is strictly closer, so on equal distances the unit met first in
			// enumeration is kept.
			int minValue = Int32.MaxValue;
			IDictionaryEnumerator etr = _fieldUnitList.GetEnumerator();
			InGameObjDataBase targetUnitData = null;
			while (etr.MoveNext())
			{
				var fieldUnitData = (InGameSummonDataBase)etr.Value;
				// Spell summons are skipped before the attackable check, so they never become
				// special targets.
				if (fieldUnitData.summonType == UnitSummonType.Spell)
				{
					continue;
				}
				var target = etr.Value as InGameObjDataBase;

				if (IsAttackableMainTargetCheck(this, target) == false)
				{
					continue;
				}

				// Only the X distance counts. A target at 430 seen from 200 is 230 away, which
				// passes a range of 250.
				int distance = Mathf.Abs(target.curPositionX - this._curPositionX);

				if (_specialActionTriggerRange < distance)
				{
					continue;
				}
				if (minValue > distance)
				{
					minValue = distance;
					targetUnitData = target;
				}
			}
			
			if (targetUnitData == null)
			{
				return false;
			}
			
			// On success the chosen unit's sequence number is stored, and the special states read
			// it back through specialFirstTargetUnit.
			_specialFirstTargetUnitSeq = targetUnitData.objSeqNo;
			return true;
		}

		// Update Unit Special Idle.
		protected override void UpdateSpecialIdle(long deltaTimeTicks , long playTimeTicks)
		{
			// A normal attack target always takes precedence over the pending special action.
			_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
			if (attackFirstTargetUnit != null)
			{
				ResetAttackData(deltaTimeTicks);
				// [중요] 특수상태 진입 자체가 취소되므로 특수상태가능시간 쿨타임 리셋.
				ResetSpecialStatePossibleCoolTime();
				ChangeState(UnitState.Attack);
				return;
			}
			
			// With no stored special target, IsSpecialAttackPossible gets one more chance to find
			// one. If it fails, both timers are reset and the unit walks again.
			if( specialFirstTargetUnit == null &&
				IsSpecialAttackPossible() == false)
			{
				ResetSpecialAttackWaitTime();
				ResetSpecialStatePossibleCoolTime();
				ChangeState(UnitState.Move);
				return;
			}
			
			// Direction Update.
			if (specialFirstTargetUnit.curPositionX > this._curPositionX)
			{
				_curDirection = UnitDirection.right;
			}
			else if (specialFirstTargetUnit.curPositionX == this._curPositionX)
			{
				// Do same position overlap proccess.
				if (isAlly == true)
				{
					// On equal positions allies face right and others face left. Every facing
					// update in this class uses the same rule.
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

			// A higher _attackSpeedRate makes the wait shrink faster. With a 2-second wait
			// (20,000,000 ticks) and a rate of 2, it ends after one second of frames.
			_specialAttackWaitTimeTicks -= (long)(deltaTimeTicks * _attackSpeedRate);
			if (_specialAttackWaitTimeTicks <= 0)
			{
				// The wait is refilled before leaving, so the next SpecialIdle visit starts from
				// the full table value.
				ResetSpecialAttackWaitTime();
			
				ChangeState(UnitState.SpecialMove);
			}
		}
		
		/// <summary>
		/// Update Unit Summong.
		/// </summary>
		protected override void UpdateSummoning(long deltaTimeTicks , long playTimeTicks)
		{
			// waiting after the creation.
			long offsetTimeTicks = _creationTimeTicks - playTimeTicks;
			// offsetTimeTicks is how far the creation time still lies ahead. While it is positive
			// the unit waits; once it is negative, its magnitude is the time already overrun.
			if (offsetTimeTicks > 0)
			{
				return;
			}
			
			if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
			{
				var report = Util.StringFormat(
					"PlayTime : " , playTimeTicks.ToString() , "	" , 
					"UnitSeq : " , _objSeqNo.ToString() , "	" , 
					"UpdateSummoning Off Set : " , offsetTimeTicks.ToString() );
				
				QUADABEX.Debug.LogSave(report);
			}
			// Spawning clears the special flag and the cool time, so a special target in range can
			// be taken on the very first check.
			_isSpecialState = false;
			_specialStatePossibleCoolTimeTicks = 0;
			
			// The priority is normal attack, then special action, then Move.
			// IsSpecialAttackPossible is called only when no normal target exists.
			var nextState = UnitState.Move;
			_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
			if (attackFirstTargetUnit != null)
			{
				nextState = UnitState.Attack;
			}
			else if (IsSpecialAttackPossible() == true)
			{
				nextState = UnitState.SpecialIdle;
			}
			
			switch (nextState)
			{
			case UnitState.Move:
				
				// The overrun is turned into distance. Speed 200 with an overrun of 500,000 ticks
				// (0.05 s) moves the unit 10 units.
				UpdateObjPosition((int)(_speed * (((float)-offsetTimeTicks) / 10000000.0f)));
				if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
				{
					var report = Util.StringFormat(
						"PlayTime : " , playTimeTicks.ToString() , "	" , 
						"UnitSeq : " , _objSeqNo.ToString() , "	" , 
						"Move");
				
					QUADABEX.Debug.LogSave(report);
				}
				break;
			case UnitState.Attack:
				// The non-positive overrun is passed to ResetAttackData.
				ResetAttackData(offsetTimeTicks);
				
				if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
				{
					var report = Util.StringFormat(
						"PlayTime : " , playTimeTicks.ToString() , "	" , 
						"UnitSeq : " , _objSeqNo.ToString() , "	" , 
						"Attack Target : " , _attackFirstTargetUnitSeq.ToString() );
				
					QUADABEX.Debug.LogSave(report);
				}
				break;
			case UnitState.SpecialIdle:
				// The special wait is filled here because the constructor leaves it at zero.
				ResetSpecialAttackWaitTime();

				if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
				{
					var report = Util.StringFormat(
						"PlayTime : " , playTimeTicks.ToString() , "	" , 
						"UnitSeq : " , _objSeqNo.ToString() , "	" , 
						"SpecialAttack Target : " , _specialFirstTargetUnitSeq.ToString() );
				
					QUADABEX.Debug.LogSave(report);
				}
				break;
			}
			
			ChangeState(nextState);
		}
		
		/// <summary>
		///     Update Unit Move.
		/// </summary>
		protected override void UpdateMove(long deltaTimeTicks , long playTimeTicks)
		{
			// Units whose table attackSpeed is not positive never look for attack targets; they go
			// straight to the special and movement checks.
			bool isChangeState = false;

			if (_tableUnitData.attackSpeed > 0.0f)
			{
				if (trackingTargetUnit != null)
				{
					// A tracked target becomes the attack target only when it is both trackable
					// and attackable. One that can no longer be tracked is dropped by clearing its
					// sequence number.
					if (IsTrackingPossible() == true)
					{
						if (IsTrackingTargetAttackPossible() == true)
						{
							_attackFirstTargetUnitSeq = _trackingTargetUnitSeq;
							isChangeState = true;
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
						// A freshly found target ends any tracking.
						_trackingTargetUnitSeq = 0;
						isChangeState = true;
					}
				}
			}
			
			if (isChangeState == true)
			{
				// ResetAttackData receives minus this frame's delta, the same argument the
				// special-state transitions pass.
				ResetAttackData(-deltaTimeTicks);
				ChangeState(UnitState.Attack);
				return;
			}
			
			// The special check comes after the attack check and before movement, so a unit with
			// both options attacks normally.
			if (IsSpecialAttackPossible() == true)
			{
				ResetSpecialAttackWaitTime();
				ChangeState(UnitState.SpecialIdle);
				return;
			}
			
			if (this._tableUnitData.moveSpeed > 0.0f)
			{
				// The step is speed per second times the frame in seconds, truncated to int.
				// Consume is checked only after a step.
				UpdateObjPosition((int)(_speed * ((float)deltaTimeTicks / 10000000.0f)));
					
				if (CheckConsumeState(this._teamDirection, _curLine, _curPositionX))
				{
					ChangeState(UnitState.Consume);
				}
			}
		}

		// Update Special Move State.
		protected override void UpdateSpecialMove(long deltaTimeTicks, long playTimeTicks)
		{
			// This is the same fallback as in SpecialIdle: a lost target is replaced if possible;
			// otherwise both timers are reset and the unit returns to Move.
			if( specialFirstTargetUnit == null &&
				IsSpecialAttackPossible() == false)
			{
				ResetSpecialAttackWaitTime();
				ResetSpecialStatePossibleCoolTime();
				ChangeState(UnitState.Move);
				return;
			}

			int distance = Mathf.Abs(specialFirstTargetUnit.curPositionX - this._curPositionX);
			// Once within the special attack range, the unit switches to SpecialAttack. This range
			// is separate from the one used to pick the target.
			if (distance <= _specialAttackTriggerRange)
			{
				ResetSpecialAttackData(-deltaTimeTicks);
				ChangeState(UnitState.SpecialAttack);
				return;
			}
			
			// _prevPositionX is saved before the step, and then _curPositionX is changed directly
			// instead of through UpdateObjPosition.
			this._prevPositionX = _curPositionX;
			
			// Speed is scaled by the table multiplier and by _speedRate, then truncated. Speed
			// 200, 1,000,000 ticks (0.1 s), multiplier 1.5 and rate 1 give 30 units; a product
			// below 1 gives no movement that frame.
			int moveAmount = (int)(_speed * ((float)deltaTimeTicks / 10000000.0f) * _specialActionIncreaseValue * _speedRate);
			
			if (specialFirstTargetUnit.curPositionX > this._curPositionX)
			{
				_curDirection = UnitDirection.right;
				_curPositionX += moveAmount;
			}
			else if (specialFirstTargetUnit.curPositionX == this._curPositionX)
			{
				// Do same position overlap proccess.
				if (isAlly == true)
				{
					_curDirection = UnitDirection.right;
					_curPositionX += moveAmount;
				}
				else
				{
					_curDirection = UnitDirection.left;
					_curPositionX -= moveAmount;
				}
			}
			else
			{
				_curDirection = UnitDirection.left;
				_curPositionX -= moveAmount;
			}

			// TileNo 정보 갱신 확인.
			int ConvertTileNo = ConvertTileNoFromPositionX();
			// _tileChanged is cleared every frame and set only when the recomputed tile differs,
			// with the old tile kept in _prevTileNo.
			_tileChanged = false;
			
			// (공간분할 Hashdata 를 갱신하기 위함)
			if( _curTileNo != ConvertTileNo )
			{
				this._prevTileNo = this._curTileNo;
				this._curTileNo = ConvertTileNo;
				_tileChanged = true;
			}
		}
		
		/// <summary>
		///     Update Unit Attack.
		/// </summary>
		protected override void UpdateAttack(long deltaTimeTicks , long playTimeTicks)
		{
			// Attack Delay Coolcown.
			long nNextAttackDelayTime = UpdateAttackCoolTime(deltaTimeTicks);

			// This setup runs once per attack cycle: it faces the target, sets the bullet trigger
			// time, notifies the view and builds the list of hit times.
			if (_isAttackAnimationInvoking == false)
			{
				if (attackFirstTargetUnit != null)
				{
					if (attackFirstTargetUnit.curPositionX > this._curPositionX)
					{
						_curDirection = UnitDirection.right;
					}
					else if (attackFirstTargetUnit.curPositionX == this._curPositionX)
					{
						// Do same position overlap proccess.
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
				
				// Invoke Animation.

				// For View.
				if (_attackDelegate != null)
				{
					_attackDelegate();
				}

				_isAttackAnimationInvoking = true;

				// Init MultiTriggerTimeList(_multiAttackTriggerTimeInfoList)
				_multiTriggerTickList.Clear();
				if (0 < _multiAttackTriggerTimeList.Count)
				{
					// Table trigger times are in seconds and are converted to ticks. Without a
					// list, the single _attackTriggerTimeTicks is used, so setup always leaves at
					// least one hit time.
					for (int i = 0; i < _multiAttackTriggerTimeList.Count; ++i)
					{
						// TriggerTime For Code.
						_multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[i] * 10000000.0f));
					}
				}
				else
				{
					_multiTriggerTickList.Add(_attackTriggerTimeTicks);
				}
			}
			
			// Every pending hit counts down, but only the first one can fire in a frame. Its
			// non-positive remainder is passed to PullTheAttackTrigger.
			for (int i = 0; i < _multiTriggerTickList.Count; ++i)
			{
				_multiTriggerTickList[i] -= deltaTimeTicks;
			}
			
			long nAttackTriggerTick = nNextAttackDelayTime;
			if (0 < _multiTriggerTickList.Count)
			{
				nAttackTriggerTick = _multiTriggerTickList[0];
				
				// The hit fires once the trigger tick stored in the list reaches zero.
				if (nAttackTriggerTick <= 0)
				{
					_multiTriggerTickList.RemoveAt(0);
					// Pull the Attack Trigger.
					PullTheAttackTrigger(playTimeTicks , nAttackTriggerTick);
					_isAttackTriggerInvoking = true;
				}
			}
			
			// Update Attack Target.
			bool isUpdateAttackTarget = true;
            // When the target should change, a new search runs only before the trigger fires or
            // once the delay has reached the animation finish time. Finding a target keeps the
            // unit in Attack.
            if (ChangeAttackTarget(attackFirstTargetUnit) == true)
            {
                if (_isAttackTriggerInvoking == false || nNextAttackDelayTime <= _attackAnimationFinishTimeTicks)
                {
                    _attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
                    if (attackFirstTargetUnit != null)
					{
						isUpdateAttackTarget = false;
                    }
                }
            }
            else
            {
                isUpdateAttackTarget = false;
            }
            
            if (attackFirstTargetUnit != null)
			{
				bool isTracking = true;
				// Far-range units skip the reach check while the delay is still above the
				// animation finish time.
				if (this._attackRangeType == AttackRangeType.Far && nNextAttackDelayTime > this._attackAnimationFinishTimeTicks)
				{
					isTracking = false; // 원거리의 경우 금방 타겟을 잃기 때문에 Track을 할 수 있는 만한 시간을 확보 못함.
				}
						
				if (isTracking == true)
				{
					int distance = Mathf.Abs(attackFirstTargetUnit.curPositionX - this._curPositionX);
					// A target outside [_attackMinReach, _attackMaxReach] becomes the tracking
					// target and marks the unit to leave Attack. For example, a target at distance
					// 40 with a minimum of 50 is outside.
					if (_attackMinReach > distance || distance > _attackMaxReach)
					{
						_trackingTargetUnitSeq = _attackFirstTargetUnitSeq;
						isUpdateAttackTarget = true;
					}
				}
			}
			
			// Leaving Attack uses the same window as the retarget, and the special action is
			// preferred over Move.
			if (isUpdateAttackTarget == true)
			{
				if (_isAttackTriggerInvoking == false || nNextAttackDelayTime <= _attackAnimationFinishTimeTicks)
				{
					if( IsSpecialAttackPossible() == true)
					{
						ResetSpecialAttackWaitTime();
						ChangeState(UnitState.SpecialIdle);
					}
					else
					{
						this._attackFirstTargetUnitSeq = 0;
						ChangeState(UnitState.Move);
					}
				}
			}
			// A finished delay restarts the cycle, passing the non-positive remainder.
			if (nNextAttackDelayTime <= 0)
			{
				ResetAttackData(nNextAttackDelayTime);
			}
			
			
		}

		// Update Special Attack State.
		protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks)
		{
			// Attack Delay Coolcown.
			long nNextAttackDelayTime = UpdateSpecialAttackCoolTime(deltaTimeTicks);
			
			// This mirrors UpdateAttack's setup but uses the special trigger lists and delegate.
			// It reuses the same _multiTriggerTickList, which the setup clears.
			if (_isSpecialAttackAnimationInvoking == false)
			{
				if (specialFirstTargetUnit != null)
				{
					if (specialFirstTargetUnit.curPositionX > this._curPositionX)
					{
						_curDirection = UnitDirection.right;
					}
					else if (specialFirstTargetUnit.curPositionX == this._curPositionX)
					{
						// Do same position overlap proccess.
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
				
				// Invoke Animation.

				// For View.
				if (_specialAttackDelegate != null)
				{
					_specialAttackDelegate(true);
				}

				_isSpecialAttackAnimationInvoking = true;

				// Init MultiTriggerTimeList(_multiSpecialAttackTriggerTimeInfoList)
				_multiTriggerTickList.Clear();
				if (0 < _multiSpecialAttackTriggerTimeList.Count)
				{
					for (int i = 0; i < _multiSpecialAttackTriggerTimeList.Count; ++i)
					{
						// TriggerTime For Code.
						_multiTriggerTickList.Add((long)(_multiSpecialAttackTriggerTimeList[i] * 10000000.0f));
					}
				}
				else
				{
					_multiTriggerTickList.Add(_specialAttackTriggerTimeTicks);
				}
			}

			for (int i = 0; i < _multiTriggerTickList.Count; ++i)
			{
				_multiTriggerTickList[i] -= deltaTimeTicks;
			}
		
			long nAttackTriggerTick = nNextAttackDelayTime;
			if (0 < _multiTriggerTickList.Count)
			{
				nAttackTriggerTick = _multiTriggerTickList[0];
			
				// As for the normal attack, the hit fires once the tick reaches zero.
				if (nAttackTriggerTick <= 0)
				{
					_multiTriggerTickList.RemoveAt(0);
					// Pull the Attack Trigger.
					PullTheSpecialAttackTrigger(playTimeTicks , nAttackTriggerTick);
					_isSpecialAttackTriggerInvoking = true;
				}
			}

			// 특수 상태 공격 대기시간이 경과하면 일반 공격인지 체크
			// 공격대상이 있으면 어택 상태, 없으면 무브 상태로 체인지

			if (nNextAttackDelayTime <= 0)
			{
				// The cool time restarts when the special attack ends, so the next special action
				// needs the full table time from this point.
				ResetSpecialStatePossibleCoolTime();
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
		
		protected override void PullTheSpecialAttackTrigger(long playTimeTicks, long offsetTimeTicks)
		{
			if( specialFirstTargetUnit == null )
			{
				return;
			}
			// Damage is the normal attack damage against the target's summon type times the table
			// multiplier: 100 with a multiplier of 1.5 deals 150.
			float damage = GetAttackDamage(specialFirstTargetUnit.summonType, true) * _specialAttackDamage;
			
			if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
			{
				QUADABEX.Debug.LogWarning(Util.StringFormat("=== Attacker : ", _tableUnitData.no.ToString(), " / SpAttackDmg : ", damage.ToString(), " ==="));
			}

			specialFirstTargetUnit.UpdateHp(playTimeTicks, 0L, damage, _userNo, _objSeqNo,
				_specialAttackDamageTriggerTimeTicks, null );
				
			// If the hit leaves the target at or below zero HP, both target sequences are cleared
			// so the next checks search again.
			if (specialFirstTargetUnit.GetAfterHP() <= 0.0f)
			{
				_specialFirstTargetUnitSeq = 0;
				_attackFirstTargetUnitSeq = 0;
			}
		}
		
		protected override void SetStatusAfterUnitStateChangeAction(UnitStatusEffectType statusEffectType)
		{
			// 상태전이 로직 중복 수행 방지.
			bool isNeedToGoSpecialMove = false;
			
			// Stun and Knockback cancel the special cycle only while one of the three special
			// states is active, and Stun also clears the attack target in any state. Fear and
			// Charmed always cancel it.
			switch (statusEffectType)
			{
				case UnitStatusEffectType.Stun :
					if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove
						|| _curState == UnitState.SpecialAttack)
					{
						isNeedToGoSpecialMove = true;
					}
					// Stun 의 경우 공격 대기 중에 각성이 풀렸다.
					// 아직 Attack 상태에 진입하지 않았으므로 공격 대기 시간이 경과하면 타겟을 찾을 수 없다.
					// 처음부터 다시 공격 대상을 찾아 들어가도록 한다.
					this._attackFirstTargetUnitSeq = 0;
					break;
				case UnitStatusEffectType.Knockback :
					if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove
						|| _curState == UnitState.SpecialAttack)
					{
						isNeedToGoSpecialMove = true;
					}
					break;
				case UnitStatusEffectType.Fear :
					isNeedToGoSpecialMove = true;
					break;
				case UnitStatusEffectType.Charmed :
					isNeedToGoSpecialMove = true;
					break;
			}
			
			if( isNeedToGoSpecialMove == true )
			{
				// Cancelling resets both timers, so the special action stays unavailable for the
				// full cool time afterwards.
				_isSpecialState = false;
				ResetSpecialAttackWaitTime();
				ResetSpecialStatePossibleCoolTime();
				ChangeState(UnitState.Move);
			}
		}
		#endregion
	}
}
