using UnityEngine;
using System.Collections;

namespace FENNODEX
{
	/// <summary>
	/// InGame unit earl of lemongrab data.
	/// </summary>
	public class InGameUnitEarlOfLemongrabData : InGameUnitData
	{
		// 특수공격 리셋
		private int _specialAttackPossibleCount = 0;
		/// <summary>
		/// Area radius of the special attack, in position units. propertyValueList[1] is scaled by
		/// half a tile, so a value of 2 with tileSize 100 gives 100.
		/// </summary>
		private int _specialAttackRange = 0;
		private float _specialAttackDamage = 0;
		private QUADABEX.TableUnitStatusEffectAddData _specialAttackStatusEffectDataList = null;

		// 기본 생성자 - 관리 때문에 꼭 필요
		public InGameUnitEarlOfLemongrabData() : base() {}

		// 생성자
		public InGameUnitEarlOfLemongrabData(System.Collections.Generic.SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, 
											ulong objSeqNo, 
											UnitSpawnData data,
											int summonUnitIdx,
											int tileSize,
											int offsetPosX)
										: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX) 
		{
			// Hard code
			_specialAttackRange = (int)(System.Convert.ToSingle(_tableUnitData.propertyValueList[1], System.Globalization.CultureInfo.InvariantCulture) * 0.5f * tileSize);		// 타일 사이즈의 반
			// Multiplier applied to the normal attack damage when the special attack lands, not a
			// flat damage value.
			_specialAttackDamage = System.Convert.ToSingle(_tableUnitData.propertyValueList[2], System.Globalization.CultureInfo.InvariantCulture);			// 반지름이 좁아지며 데미지가 증가
			// May be null when the table has no entry. PullTheSpecialAttackTrigger then deals
			// damage without status effects.
			_specialAttackStatusEffectDataList = QUADABEX.TableUnitStatusEffectAdd.GetData(System.Convert.ToInt32(_tableUnitData.propertyValueList[3]));	// 상태이상 추가
		}

		/// <summary>
		/// Unit 데이터 복사
		/// </summary>
		protected override object CloneData()
		{
			// 데이터는 같다, 내부적으로 쓰이는 변수는 다를 수 있다.
			InGameUnitEarlOfLemongrabData data = new InGameUnitEarlOfLemongrabData();

			return data;
		}

		/// <summary>
		/// 유닛객체를 복사하여 반환한다.
		/// </summary>
		public override InGameSummonDataBase Clone()
		{
			InGameSummonDataBase clon = base.Clone();

			InGameUnitEarlOfLemongrabData data = clon as InGameUnitEarlOfLemongrabData;
			// Counter, range, damage and effect table are copied by hand because CloneData only
			// builds an empty instance. The effect table is shared by reference, not copied.
			data._specialAttackPossibleCount = _specialAttackPossibleCount;
			data._specialAttackRange = _specialAttackRange;
			data._specialAttackDamage = _specialAttackDamage;
			data._specialAttackStatusEffectDataList = _specialAttackStatusEffectDataList;
			return clon;
		}

		/// <summary>
		/// Checks the special motion.
		/// </summary>
		private void CheckSpecialMotion()
		{
			// Called once per normal attack animation. With propertyValueList[0] = 3, the third
			// hit sets the special state.
			_specialAttackPossibleCount--;
			
			if (_specialAttackPossibleCount <= 0)
			{
				// The count is refilled here so the next cycle starts from a full count as soon as
				// the special state is armed.
				ResetSpecialAttackPossibleCount();
				
				_isSpecialState = true;
			}
		}
		
		/// <summary>
		/// 특수공격가능횟수 초기화
		/// </summary>
		private void ResetSpecialAttackPossibleCount()
		{
			// propertyValueList[0] holds the number of normal hits needed before a special attack.
			// A value of 0 or less arms the special state on every hit.
			_specialAttackPossibleCount = System.Convert.ToInt32(_tableUnitData.propertyValueList[0]);
		}

		#region Update functions
		/// <summary>
		/// 소환중일때 Update 처리
		/// </summary>
		protected override void UpdateSummoning(long deltaTimeTicks,
												long playTimeTicks)
		{
			// 소환오프셋 타임을 시간에 추가한다.
			long realTime = _creationTimeTicks - playTimeTicks;
			// realTime is positive while the staggered spawn delay has not elapsed yet, so the
			// unit waits.
			if (realTime > 0)
			{
				// 동시 소환 대기
				return;
			}

			if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
			{
				string log = Util.StringFormat(
					"PlayTime : ", playTimeTicks.ToString(), 
					"\tUnitSeq : ", _objSeqNo.ToString(),
					"\tUpdateSummoning Off Set : ", realTime.ToString());
				QUADABEX.Debug.LogSave(log);
			}
			
			// 특수상태를 리셋
			_isSpecialState = false;
			
			// 적이든 타워든 닿으면 공격 상태로 변경
			UnitState nextState = UnitState.Move;
			
			// 1. 첫번째 타겟을 검색한다.
			_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
			
			// 1-1. 타겟이 있으면 공격 상태로
			if (attackFirstTargetUnit != null)
			{
				nextState = UnitState.Attack;
			}
			
			switch (nextState)
			{
			case UnitState.Move:
				// 위치에 대한 정보를 여기서 바꿔줘도 되지만
				// 3분의 착시를 노린다. 여기서 적용시켜 버린다.
				UpdateObjPosition((int)(_speed * (-realTime/10000000f)));   // 10,000,000으로 나눈다 (Tick Time 10000000)
				
				if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
				{
					string log = Util.StringFormat(
						"PlayTime : ", playTimeTicks.ToString(), 
						"\tUnitSeq : ", _objSeqNo.ToString(),
						"\tMove");
					QUADABEX.Debug.LogSave(log);
				}
				break;
			case UnitState.Attack:
				// Passing the overshoot keeps the first attack's timing aligned with the real
				// spawn time.
				ResetAttackData(realTime);
				
				if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
				{
					string log = Util.StringFormat(
						"PlayTime : ", playTimeTicks.ToString(), 
						"\tUnitSeq : ", _objSeqNo.ToString(),
						"\tAttack Target : ", _attackFirstTargetUnitSeq.ToString());
					QUADABEX.Debug.LogSave(log);
				}
				break;
			}
			
			// Must run after the state is chosen so every new summon starts a full count,
			// whichever state it enters.
			ResetSpecialAttackPossibleCount();
			
			ChangeState(nextState);
		}

		/// <summary>
		/// 움직임에 대한 Update 처리
		/// </summary>
		protected override void UpdateMove(long deltaTimeTicks,
											long playTimeTicks)
		{
			bool hasAttackTarget = false;
			
			// A unit with attack speed 0 never looks for targets and only moves.
			if (_tableUnitData.attackSpeed > 0.0f)
			{
				// 타겟팅 된 객체가 있다면
				if (trackingTargetUnit != null)
				{
					// 팅된 객체와의 거리를 Check 하여 공격 함수 호출
					if (IsTrackingPossible() == true)
					{
						if (IsTrackingTargetAttackPossible() == true)
						{
							// 추적 가능 최대 타겟을 공격 타겟으로 설정
							_attackFirstTargetUnitSeq = _trackingTargetUnitSeq;
							
							hasAttackTarget = true;
						}
					}
					else	// 공격 가능범위 밖이면
					{
						// 타겟 리셋
						_trackingTargetUnitSeq = 0;
					}
				}
				else	// 없다면
				{
					// 첫번째 타겟을 검색한다.
					_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
					
					if (attackFirstTargetUnit != null)
					{
						// A fresh search replaces tracking, so the tracked target is dropped.
						_trackingTargetUnitSeq = 0;
						hasAttackTarget = true;
					}
				}
			}
			
			if (hasAttackTarget == true)
			{
				// A special state armed during the previous attack is used on the next target
				// found while moving, rather than being lost.
				if (_isSpecialState == true)
				{
					// 특수 타겟 저장
					_specialFirstTargetUnitSeq = _attackFirstTargetUnitSeq;
					
					// Negative delta cancels the delta that UpdateSpecialAttack subtracts on its
					// first tick, so the cooldown starts in full.
					ResetSpecialAttackData(-deltaTimeTicks);

					// 특수 공격 전환
					ChangeState(UnitState.SpecialAttack);
				}
				else
				{
					// Negative delta cancels the first tick's subtraction, so the attack cooldown
					// starts in full.
					ResetAttackData(-deltaTimeTicks);

					// 공격 애니메이션으로 전환
					ChangeState(UnitState.Attack);
				}
			}
			else
			{
				if (_tableUnitData.moveSpeed > 0.0f)
				{
					// 위치에 대한 정보를 여기서 바꿔줘도 되지만
					// 3분의 착시를 노린다. 여기서 적용시켜 버린다.
					UpdateObjPosition((int)(_speed * (deltaTimeTicks/10000000f)));   // 10,000,000으로 나눈다 (Tick Time 10000000)
					
					// 변경된 위치에서 본진의 라인 체크
					if (CheckConsumeState(_teamDirection, _curLine, _curPositionX) == true)
					{
						// 발틱 교차로 들어 왔다. 멈춘다.
						ChangeState(UnitState.Consume);
					}
				}
			}
		}
		
		/// <summary>
		/// 공격중 대한 Update 처리
		/// </summary>
		protected override void UpdateAttack(long deltaTimeTicks, 
											long playTimeTicks)
		{
			// 공격 쿨타임을 최신화한다.
			long attackAnimationFinishTime = UpdateAttackCoolTime(deltaTimeTicks);
			
			// 공격 모션처리
			// 공격 처리별로 다른 정보가 넘어 갈 수 있다. 아니면 AttackPacket객체를 만든다.
			// 애니메이션 재생 중이라는 신호로 때문에 2번 죄회해야 한다.
			if (_isAttackAnimationInvoking == false)
			{
				// 공격대상이 있으면(우리쪽은 타워 또는 유닛만 있는 상황)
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
							// 우리쪽 캐릭
							_curDirection = UnitDirection.right;
						}
						else
						{
							// 적
							_curDirection = UnitDirection.left;
						}
					}
					else
					{
						_curDirection = UnitDirection.left;
					}
				}
				
				// 총알 발사 타이밍 처리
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
						_multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[i] * 10000000));
					}
				}
				else
				{
					_multiTriggerTickList.Add(_attackTriggerTimeTicks);
				}
			}
			
			// 공격 타이밍 처리(언제쯤 쏠 것인가?)
			// _attackTriggerTime < 0.0f : 애니메이션 즉시 실행식의 공격
			// _attackTriggerTime >= 0.0f : 기다렸다가 실행식의 공격
			for (int i = 0; i < _multiTriggerTickList.Count; i++)
			{
				_multiTriggerTickList[i] -= deltaTimeTicks;
			}
			
			// 최소 트리거 시간(공격이 여러번 나가는 경우에 사용)
			long minTriggerTimeTicks = attackAnimationFinishTime;
			if (_multiTriggerTickList.Count > 0)
			{
				minTriggerTimeTicks = _multiTriggerTickList[0];
				
				if (minTriggerTimeTicks <= 0)
				{
					_multiTriggerTickList.RemoveAt(0);
					
					// 공격 실행
					PullTheAttackTrigger(playTimeTicks, minTriggerTimeTicks);
					
					// 특수 공격 조건 체크
					if (_isAttackTriggerInvoking == false)
					{
						CheckSpecialMotion();
					}

					_isAttackTriggerInvoking = true;
				}
			}
			
			bool needToFindNewTarget = true;
			
			// 타겟 변경이 되어야 되는지 체크 - 거리 또는 스텔스 상태가 되거나 안보이거나 등등
			if (ChangeAttackTarget(attackFirstTargetUnit) == true)
			{
				// 타겟이 풀림
				if ((_isAttackTriggerInvoking == false) || (attackAnimationFinishTime <= _attackAnimationFinishTimeTicks))
				{
					_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
					
					// 같은 타겟을 유지하는 경우도 있다.
					if (attackFirstTargetUnit != null)
					{
						needToFindNewTarget = false;
					}
				}
			}
			else
			{
				needToFindNewTarget = false;
			}
			
			// 현재 타겟의 거리 체크
			if (attackFirstTargetUnit != null)
			{
				// true : 가까운 적을 찾을 것인가? false : 공격이 끝날 때 까지 거리 상관 없이 공격 애니메이션 중인가?
				bool isFarRangeNextTarget = true;
				// Far-range units finish the current animation even if the target leaves reach.
				if ((_attackRangeType == AttackRangeType.Far) &&
				    (attackAnimationFinishTime > _attackAnimationFinishTimeTicks))
				{
					isFarRangeNextTarget = false;
				}
				
				if (isFarRangeNextTarget == true)
				{
					int dist = System.Math.Abs(attackFirstTargetUnit.curPositionX - _curPositionX);
					if ((_attackMinReach > dist) || (dist > _attackMaxReach))
					{
						_trackingTargetUnitSeq = _attackFirstTargetUnitSeq;
						needToFindNewTarget = true;
					}
				}
			}
			
			if (needToFindNewTarget == true)
			{
				// 공격이 끝나는 시점에서 변경해야 된다.(close to far 공격)
				if ((_isAttackTriggerInvoking == false) || (attackAnimationFinishTime <= _attackAnimationFinishTimeTicks))
				{
					// 공격 한 후 새로운 타겟을 찾자.
					_attackFirstTargetUnitSeq = 0;
					
					ChangeState(UnitState.Move);
				}
			}
			
			// 특수 상태이고 타겟이 유지되면 특수 공격으로 전환
			if(_isSpecialState == true)
			{
				if(needToFindNewTarget == false)
				{
					// The special attack waits until the current normal animation ends, so it
					// never cuts off a swing.
					if (attackAnimationFinishTime <= _attackAnimationFinishTimeTicks)
					{
						// 특수 타겟 저장
						_specialFirstTargetUnitSeq = _attackFirstTargetUnitSeq;
						
						ResetSpecialAttackData(-deltaTimeTicks);
						
						// 특수 공격 전환
						ChangeState(UnitState.SpecialAttack);
					}
				}
			}


			// 애니메이션 종료가 우선이므로 else if 하면 안된다.
			if (attackAnimationFinishTime <= 0)
			{
				// 다음 공격 하기
				ResetAttackData(attackAnimationFinishTime);
			}
		}

		/// <summary>
		/// 특수공격 Update 처리
		/// </summary>
		protected override void UpdateSpecialAttack(long deltaTimeTicks, 
													long playTimeTicks)
		{
			// 공격 쿨타임을 최신화한다.
			long attackAnimationFinishTime = UpdateSpecialAttackCoolTime(deltaTimeTicks);
			
			// 공격 모션처리
			// 공격 처리별로 다른 정보가 넘어 갈 수 있다. 아니면 AttackPacket객체를 만든다.
			// 애니메이션 재생 중이라는 신호로 때문에 2번 죄회해야 한다.
			if (_isSpecialAttackAnimationInvoking == false)
			{
				// 공격대상이 있으면(우리쪽은 타워 또는 유닛만 있는 상황)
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
							// 우리쪽 캐릭
							_curDirection = UnitDirection.right;
						}
						else
						{
							// 적
							_curDirection = UnitDirection.left;
						}
					}
					else
					{
						_curDirection = UnitDirection.left;
					}
				}
				
				// 총알 발사 타이밍 처리
				SetSpecialAttackBulletTriggerTime(specialFirstTargetUnit);
				
				if (_specialAttackDelegate != null)
				{
					_specialAttackDelegate(true);
				}
				
				_isSpecialAttackAnimationInvoking = true;
				
				// 단일 이벤트만 해도 내부적으로는 리스트 처리
				_multiTriggerTickList.Clear();

				if (_multiSpecialAttackTriggerTimeList.Count > 0)
				{
					for (int i = 0; i < _multiSpecialAttackTriggerTimeList.Count; i++)
					{
						_multiTriggerTickList.Add((long)(_multiSpecialAttackTriggerTimeList[i] * 10000000));
					}
				}
				else
				{
					_multiTriggerTickList.Add(_specialAttackTriggerTimeTicks);
				}
			}
			
			// 공격 타이밍 처리(언제쯤 쏠 것인가?)
			// _specialAttackTriggerTime < 0.0f : 애니메이션 즉시 실행식의 공격
			// _specialAttackTriggerTime >= 0.0f : 기다렸다가 실행식의 공격
			for (int i = 0; i < _multiTriggerTickList.Count; i++)
			{
				_multiTriggerTickList[i] -= deltaTimeTicks;
			}
			
			// 최소 트리거 시간(공격이 여러번 나가는 경우에 사용)
			long minTriggerTimeTicks = attackAnimationFinishTime;
			if (_multiTriggerTickList.Count > 0)
			{
				minTriggerTimeTicks = _multiTriggerTickList[0];
				
				if (minTriggerTimeTicks <= 0)
				{
					_multiTriggerTickList.RemoveAt(0);
					
					// 공격 실행
					PullTheSpecialAttackTrigger(playTimeTicks, minTriggerTimeTicks);
					
					_isSpecialAttackTriggerInvoking = true;
				}
			}
			
			// 현재 타겟의 거리 체크
			if (specialFirstTargetUnit != null)
			{
				int dist = System.Math.Abs(specialFirstTargetUnit.curPositionX - _curPositionX);
				if ((_attackMinReach > dist) || (dist > _attackMaxReach))
				{
					// Out of reach clears the special target. ChangeAttackTarget below then
					// decides whether to re-search.
					_specialFirstTargetUnitSeq = 0;
				}
			}
			
			bool needToFindNewTarget = true;
			
			// 타겟 변경이 되어야 되는지 체크 - 거리 또는 스텔스 상태가 되거나 안보이거나 등등
			if (ChangeAttackTarget(specialFirstTargetUnit) == true)
			{
				// 타겟이 풀림
				if (_isSpecialAttackTriggerInvoking == false)
				{
					_specialFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
					
					// 같은 타겟을 유지하는 경우도 있다.
					if (specialFirstTargetUnit != null)
					{
						needToFindNewTarget = false;
					}
				}
			}
			else
			{
				needToFindNewTarget = false;
			}

			bool isEndSpecialAttack = false;
			
			// 타겟이 없고 아직 공격이 나가지 않았다면 특수 공격 종료
			if(needToFindNewTarget == true)
			{
				// If the hit already landed, the special attack ends only when the animation
				// finishes.
				if(_isSpecialAttackTriggerInvoking == false)
				{
					isEndSpecialAttack = true;
				}
			}

			// The animation ended, so the special state closes whether or not a target exists.
			if (attackAnimationFinishTime <= 0)
			{
				isEndSpecialAttack = true;
			}
			
			// 스페셜 어택 종료
			if (isEndSpecialAttack == true)
			{
				// 특수 공격 종료
				_isSpecialState = false;
				
				// 일반 공격 대상을 찾는다
				_attackFirstTargetUnitSeq = SearchingAttackPossibleTargetSeq();
				
				// 공격 타겟이 존재하면
				if (attackFirstTargetUnit != null)
				{
					ResetAttackData(-deltaTimeTicks);
						
					// 일반 공격 상태로 변경
					ChangeState(UnitState.Attack);
				}
				else
				{
					// 공격 타겟이 없으면 이동
					ChangeState(UnitState.Move);
				}
			}
		}

		/// <summary>
		/// 특수 공격 트리거 처리
		/// </summary>
		protected override void PullTheSpecialAttackTrigger(long playTimeTicks,
															long offsetTimeTicks)
		{
			// The target can be gone by trigger time. Nothing is hit in that case.
			if (specialFirstTargetUnit == null)
			{
				return;
			}
			
			// 일단 나한테서 Max Range 안에 드는 적을 찾는다.
			_targetList.Clear();
			
			// 공격 당시 까지는 리스트에 포함시킨다.
			_targetList.Add(_specialFirstTargetUnitSeq);
			
			// 타겟 리스트를 얻는다.
			System.Collections.IDictionaryEnumerator enumerator = _fieldUnitList.GetEnumerator();
			while (enumerator.MoveNext() == true)
			{
				InGameSummonDataBase unitBase = (InGameSummonDataBase)enumerator.Value;
				if (unitBase.summonType == QUADABEX.UnitSummonType.Spell)
				{
					continue;
				}
				
				InGameObjDataBase unit = enumerator.Value as InGameObjDataBase;
				
				// The area is centred on the special target, with radius _specialAttackRange.
				if (IsRangeAttackableTargetCheck(this, specialFirstTargetUnit, unit, _specialAttackRange) == true)
				{
					_targetList.Add(unit.objSeqNo);
				}
			}
			
			// 스탯먼트 하나로 된 처리(발사빔)
			InGameSummonDataBase unitSummon = null;
			for (int i = 0; i < _targetList.Count; i++)
			{
				unitSummon = GetUnit(_targetList[i]);
				// Assumes every seq in _targetList is still in the field list. A removed unit
				// would make GetUnit's result null here.
				if (unitSummon.summonType == QUADABEX.UnitSummonType.Spell)
				{
					continue;
				}
				
				InGameObjDataBase unit = unitSummon as InGameObjDataBase;
				
				// 몇 개(=몇 회)를 때릴지, 진행됨에 따라서 상태이상 걸리게 하는지
				// 단일 이벤트만 해도 내부적으로는 리스트 처리
				System.Collections.Generic.List<StatusEffectPack> statusEffectPackList
					= new System.Collections.Generic.List<StatusEffectPack>();
				
				if (_specialAttackStatusEffectDataList != null)
				{
					QUADABEX.UnitStatusEffectType statusEffectType = QUADABEX.UnitStatusEffectType.NONE;
					StatusEffectPack statusEffectPack = null;
					int statusEffectStat = 0;
					for (int j = 0; j < _specialAttackStatusEffectDataList.statusEffectStatList.Count; j++)
					{
						statusEffectType = _specialAttackStatusEffectDataList.statusEffectTypeList[j];
						
						// 상태이상이 가능한지 체크
						bool statusEffectPossible = IsStatusEffectPossible(unit, statusEffectType);
						
						// 상태이상이 가능하면
						if (statusEffectPossible == true)
						{
							// 상태 이상 추가
							// 스텟 이상 수치에 레벨을 반영한다.
							statusEffectStat = _specialAttackStatusEffectDataList.statusEffectStatList[j] + (_cardLevel-1);
							
							statusEffectPack = new StatusEffectPack(_userNo,
							                                        statusEffectType,
							                                        statusEffectStat,
							                                        _curPositionX);
							
							statusEffectPackList.Add(statusEffectPack);
						}
					}
				}
				
				// 스킬 발동시 Ally 속성으로 공격하면 안되고 시전한 주체의 속성에 의존적이어야 한다.
				float damage = GetAttackDamage(unit.summonType, true) * _specialAttackDamage;

				// 당시 테스트 모드에서 데미지 로그
				if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
				{
					QUADABEX.Debug.LogWarning(Util.StringFormat
						(
							"=== Attacker : ", _tableUnitData.no.ToString(), 
							" / AttackDmg : ", damage.ToString(),
							" ==="
						));
				}
				
				unit.UpdateHp(playTimeTicks, offsetTimeTicks, damage, _userNo, _objSeqNo, _attackDamageTriggerTimeTicks, statusEffectPackList);
				
				// Only the normal attack target is cleared on death. The special target seq is
				// left as is.
				if ((unit.GetAfterHP() <= 0) && (_targetList[i] == _attackFirstTargetUnitSeq))
				{
					// 타겟 된 유닛이 죽으면 초기화
					_attackFirstTargetUnitSeq = 0;
				}
			}
		}

		#endregion

		/// <summary>
		/// 유닛 상태가 변경후 상태이상 리셋
		/// </summary>
		protected override void SetStatusAfterUnitStateChangeAction(QUADABEX.UnitStatusEffectType statusEffectType)
		{
			// 해당 상태이면 초기화를 해줘야 한다.
			bool isResetState = false;
			
			switch (statusEffectType)
			{
			case QUADABEX.UnitStatusEffectType.Stun:
				// 스턴
				if (_curState == UnitState.SpecialIdle ||
				    _curState == UnitState.SpecialMove ||
				    _curState == UnitState.SpecialAttack)
				{
					isResetState = true;
				}
				
				// 타겟 리셋
				_attackFirstTargetUnitSeq = 0;
				break;
				
			case QUADABEX.UnitStatusEffectType.Knockback:
				// 넉백
				if (_curState == UnitState.SpecialIdle ||
				    _curState == UnitState.SpecialMove ||
				    _curState == UnitState.SpecialAttack)
				{
					isResetState = true;
				}
				break;
				
			case QUADABEX.UnitStatusEffectType.Fear:
			case QUADABEX.UnitStatusEffectType.Charmed:
				// 매혹, 공포
				isResetState = true;
				break;
			}
			
			if (isResetState == true)
			{
				_isSpecialState = false;
				
				// A cancelled special also resets the hit counter, so the full count is needed
				// again.
				ResetSpecialAttackPossibleCount();
				
				ChangeState(UnitState.Move);
			}
		}
	}
}
