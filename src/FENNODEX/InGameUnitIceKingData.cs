/*
 * Controls a unit that schedules a clone group from its minion card when it spawns, and then
 * attacks while walking. UpdatePreSummoning pushes the clone spawn once, delayed by a table time,
 * before the base spawn logic runs. UpdateMove looks for a target every frame through the
 * overridden SearchingAttackPossibleTargetSeq, which picks the nearest enemy by predicted position
 * and ignores non-unit candidates once a unit is chosen. When a target is found it switches to
 * Attack; otherwise it walks and checks whether it has reached a building. UpdateAttack fires the
 * timed triggers and can adopt a newly found target before the hit lands.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX
{
	public class InGameUnitIceKingData : InGameUnitData
	{
		// 클론 소환 체크
		private bool _isSummonAttack;
		// 클론 소환 시간
		private long _cloneSummonTimeTicks;

		//--------------------------------------------------------------------------------
		// 생성자
		public InGameUnitIceKingData() : base()
		{

		}

		public InGameUnitIceKingData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
			: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			_isSummonAttack = false;
			// Property 0 is the clone delay in seconds, converted to ticks.
			_cloneSummonTimeTicks = (long)(Convert.ToSingle(_tableUnitData.propertyValueList[0], System.Globalization.CultureInfo.InvariantCulture) * GameUtil.TIME_SECONDS_TO_TICKS_FACTOR);
		}

		protected override object CloneData()
		{
			InGameUnitIceKingData newData = new InGameUnitIceKingData();
			return newData;
		}
		
		public override InGameSummonDataBase Clone()
		{
			InGameSummonDataBase newData = base.Clone();
			InGameUnitIceKingData castingData = newData as InGameUnitIceKingData;
			castingData._isSummonAttack = _isSummonAttack;
			// Copying _isSummonAttack stops a copy made after spawning from scheduling the clone
			// group again.
			castingData._cloneSummonTimeTicks = _cloneSummonTimeTicks;
			return newData;
		}
		//--------------------------------------------------------------------------------


		// 소환
		protected override void UpdatePreSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			// Waits until the spawn time. Afterwards, diffTimeTick is zero or negative.
			long diffTimeTick = _spawnTimeTicks - playTimeTicks;
			if (diffTimeTick > 0L)		return;

			// 스킬로 인한 클론 유닛 생성
			if (!_isSummonAttack)
			{
				// playTimeTicks + diffTimeTick equals _spawnTimeTicks. The clone therefore spawns
				// exactly the clone delay after the scheduled spawn, however late this frame runs.
				long cloneSpawnTimeTicks = playTimeTicks + diffTimeTick + _cloneSummonTimeTicks;

				QUADABEX.TableCardData data = QUADABEX.TableCard.GetData(_tableUnitData.minionNo);
				if (data != null)
				{
					// One SummonUnit is built per linked unit of the minion card, each with its
					// own clone sequence number and with the mana return and stat entry at the
					// same index.
					List<SummonUnit> summonUnitList = new List<SummonUnit>();
					for (int ii = 0; ii < data.unitLinkList.Count; ii++)
					{
						summonUnitList.Add(
							new SummonUnit(GSingleton<StorageBattle>.instance.GetCloneSeqNo(objSeqNo, _userNo, data.unitLinkList[ii], playTimeTicks), 
							               data.unitLinkList[ii], _tableUnitStatData.minionLV, data.unitSummonType, 
										   data.summonCoolTime, data.returnManaList[ii], data.unitLinkStatList[ii])
							);
					}

					string startSoundPath = string.Empty;
					float startSoundVolume = 0f;
					// Spell cards use the effect sound and every other type uses the unit sound.
					// The volume stays 0.
					switch (data.unitSummonType)
					{
					default:
						startSoundPath = data.startUnitSound;
						break;
					case QUADABEX.UnitSummonType.Spell:
						startSoundPath = data.startEffectSound;
						break;
					}
					BattleController.instance.battleManager.PushUnitSpawnData(_userNo, _unitNo, data.no, cloneSpawnTimeTicks, 
					                                                          summonUnitList, _tableUnitStatData.minionLV, _curLine, _objSeqNo, 
					                                                          startSoundPath, startSoundVolume, 
					                                                          _curTileNo, UnitSpawnType.Clone, _curPositionX);

				}

				// The flag is set even when the card lookup fails, so the clone push is attempted
				// only once.
				_isSummonAttack = true;
			}

			// 생성
			base.UpdatePreSummoning(deltaTimeTicks, playTimeTicks);
		}


		// 공격 대상 검색
		protected override ulong SearchingAttackPossibleTargetSeq()
		{
			// 공포, 매혹 상태면 리턴
			if (HasStatusEffectByEffectType(QUADABEX.UnitStatusEffectType.Fear) 
			    	|| HasStatusEffectByEffectType(QUADABEX.UnitStatusEffectType.Charmed))
				return 0L;

			_targetList.Clear();
			
			// Units with no maximum reach never target. Like the Fear and Charmed return above,
			// this early exit skips the delegate notification below.
			if (_attackMaxReach <= 0)		return 0L;

			int minX = int.MaxValue;
			ulong targetMinSeqNo = 0L;
			InGameObjDataBase targetUnit = null;
			foreach (DictionaryEntry pair in (IDictionary)_fieldUnitList)
			{
				InGameSummonDataBase seqNo = (InGameSummonDataBase)pair.Value;
				if (seqNo.summonType == QUADABEX.UnitSummonType.Spell)
					continue;

				InGameObjDataBase objData = pair.Value as InGameObjDataBase;
				if (IsAttackableMainTargetCheck(this, objData) == true)
				{
					// Distance is taken to the target's expected position rather than its current
					// one, so reach is judged where the target is predicted to be.
					int expectedTargetX = GetTargetExpectedPosX(this, objData);

					// 예상 지점과의 거리를 기준으로 확인
					int distanceInt = Mathf.Abs(expectedTargetX - _curPositionX);
					//공격 사거리 외에 위치해 있다면 패스
					if (_attackMinReach > distanceInt || distanceInt > _attackMaxReach)
						continue;
					// Once a Unit is chosen, buildings and other non-Unit candidates are skipped.
					// A building chosen earlier can still be replaced by a nearer Unit.
					if (targetUnit != null)
					{
						//유닛을 타겟으로 잡은 뒤에는 건물이 근처에 있더라도 무시
						if (objData.summonType != QUADABEX.UnitSummonType.Unit 
						    &&targetUnit.summonType == QUADABEX.UnitSummonType.Unit)
						{
							continue;
						}
					}
					//새로 측정한 거리가 가장 가까울 경우 타겟으로 지정
					if (minX > distanceInt)
					{
						minX = distanceInt;
						targetMinSeqNo = objData.objSeqNo;
						targetUnit = objData;
					}
				}
			}

			ulong resultTargetSeqNo = 0;
			if (targetUnit != null)
				resultTargetSeqNo = targetUnit.objSeqNo;
			// The delegate receives the result of every search that gets this far, including 0
			// when nothing qualified.
			if (_setAttackTargetDelegate != null)
				_setAttackTargetDelegate( resultTargetSeqNo );
			return resultTargetSeqNo;
		}


		// 이동	(공격과 동시에 이동)
		protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
		{
			bool isAttackStateChange = false;

			// 타겟 결정
			if (_tableUnitData.attackSpeed > 0.0f)
			{
				// Targets are searched on every moving frame, so attacking starts as soon as an
				// enemy enters reach. A unit with zero attack speed never attacks.
				_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
				if (attackFirstTargetUnit != null)
				{
					// A fresh target cancels tracking. The tracked target is used only when
					// nothing in reach is found and it can still be attacked.
					_trackingTargetUnitSeq = 0L;
					isAttackStateChange = true;
				}
				else if (trackingTargetUnit != null && IsTrackingTargetAttackPossible())
				{
					// 타겟 못찾았지만 타겟 찾아놓은 것 있으면 그 대상을 공격한다
					_attackFirstTargetUnitSeq = _trackingTargetUnitSeq;
					isAttackStateChange = true;
				}
			}

			// 공격
			if (isAttackStateChange)
			{
				ResetAttackData(-deltaTimeTicks);
				ChangeState(UnitState.Attack);
				return;
			}

			// 이동
			if (_tableUnitData.moveSpeed > 0.0f)
			{
				// Moves by speed times the frame's seconds. For example, speed 300 over a frame
				// worth 0.02 s gives 6. Movement happens only here, not through the base move.
				UpdateObjPosition((int)(_speed * (deltaTimeTicks / (float)GameUtil.TIME_SECONDS_TO_TICKS_FACTOR)));

				// 건물 도달 체크
				if (CheckConsumeState(_teamDirection, _curLine, _curPositionX) == true)
					ChangeState(UnitState.Consume);
			}
		}


		// 공격
		protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
		{
			long attackCoolTime = UpdateAttackCoolTime(deltaTimeTicks);

			// [이펙트 이벤트 체킹] 타격 타입의 경우 공격 순간의 타겟 유닛의 멈춰 있는 위치로 이펙트를 생성하고, 투사체 타입의 경우 타격 대상을 고정시킨다.
			if (!_isAttackAnimationInvoking)
			{
				// 유닛 방향 결정
				if (attackFirstTargetUnit != null)
				{
					if (attackFirstTargetUnit.curPositionX > _curPositionX)
						_curDirection = UnitDirection.right;
					else if (attackFirstTargetUnit.curPositionX == _curPositionX)
					{
						if (isAlly == true)
							_curDirection = UnitDirection.right;
						else
							_curDirection = UnitDirection.left;
					}
					else
						_curDirection = UnitDirection.left;
				}

				// 투사체 발사 시간 체크를 위해 계산
				SetAttackBulletTriggerTime(attackFirstTargetUnit);

				// 애니메이션 실행
				if (_attackDelegate != null)
				{
					_attackDelegate();
				}
				_isAttackAnimationInvoking = true;

				_multiTriggerTickList.Clear();
				if (_multiAttackTriggerTimeList.Count > 0)
				{
					for (int ii=0; ii<_multiAttackTriggerTimeList.Count; ii++)
					{
						_multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[ii] * (float)GameUtil.TIME_SECONDS_TO_TICKS_FACTOR));
					}
				}
				else
					_multiTriggerTickList.Add(_attackTriggerTimeTicks);
			}

			for (int ii=0; ii<_multiTriggerTickList.Count; ii++)
			{
				_multiTriggerTickList[ii] -= deltaTimeTicks;
			}

			long triggerTicks = attackCoolTime;
			if (_multiTriggerTickList.Count > 0)
			{
				triggerTicks = _multiTriggerTickList[0];

				if (triggerTicks <= 0L)
				{
					_multiTriggerTickList.RemoveAt(0);

					PullTheAttackTrigger(playTimeTicks, triggerTicks);
					_isAttackTriggerInvoking = true;
				}
			}

			bool isChangeTargetUnit = true;
			if (ChangeAttackTarget(attackFirstTargetUnit))
			{
				if (_isAttackTriggerInvoking == false || attackCoolTime <= _attackAnimationFinishTimeTicks)
				{
					// 공격 범위 안에 다른 타겟이 있는지 체크
					_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
					if (attackFirstTargetUnit != null)
						isChangeTargetUnit = false;
				}
			}
			else
			{
				// 공격 범위 안에 타겟이 없다가 생겼는지 체크
				ulong attackTargetSeq = SearchingAttackPossibleTargetSeq();
				// While the current target is kept, a fresh search still runs and reports to the
				// target delegate. Its result replaces the target only before the hit fires, so an
				// attack that has fired stays on its target.
				if (attackTargetSeq > 0 && _isAttackTriggerInvoking == false)
				{
					_attackFirstTargetUnitSeq = attackTargetSeq;
				}
				if (attackFirstTargetUnit != null)
					isChangeTargetUnit = false;
			}

			if (attackFirstTargetUnit != null)
			{
				bool enableAttack = true;
				if (_attackRangeType == InGameObjDataBase.AttackRangeType.Far && attackCoolTime > _attackAnimationFinishTimeTicks)
					enableAttack = false;

				if (enableAttack)
				{
					int distanceInt = Mathf.Abs(attackFirstTargetUnit.curPositionX - _curPositionX);
					if (_attackMinReach > distanceInt || distanceInt > _attackMaxReach)
					{
						// An out-of-reach target is remembered for tracking, and the unit returns
						// to Move once the attack allows it.
						_trackingTargetUnitSeq = _attackFirstTargetUnitSeq;
						isChangeTargetUnit = true;
					}
				}
			}
			if (isChangeTargetUnit)
			{
				if (_isAttackTriggerInvoking == false || attackCoolTime <= _attackAnimationFinishTimeTicks)
				{
					_attackFirstTargetUnitSeq = 0L;
					ChangeState(UnitState.Move);
				}
			}

			if (attackCoolTime <= 0L)			// => 카메라 쉐이크 같은 경우, RANGE ATTACK일 경우 Bullet이 발사될 때까지 데이터가 유지되야 하기 때문에 '_attackCoolTimeTicks <= 0L' 체크로 변경
			{
				ResetAttackData(attackCoolTime);
			}
		}
	}
}
