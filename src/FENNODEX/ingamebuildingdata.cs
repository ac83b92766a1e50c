namespace FENNODEX
{
	using QUADABEX;
	using Protocol;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using Debug = QUADABEX.Debug;

	/// <summary>
	/// 건물 배틀 데이터.
	/// 사용법 : 오브젝트를 생성할 때 ( 한프레임 해당 오브젝트를 만든 다음 다음 프레임부터 동작 )
	/// </summary>
	public class InGameBuildingData : InGameObjDataBase
	{
		/// <summary>
		/// Set to the creation time, so health loss starts when the summon finishes and not while
		/// it is playing.
		/// </summary>
		private long _prevDecreaseTimeTicks;		// HP 감소 전의 경과 시간(틱)
		private float _hpDecreaseRate;				// 초당 HP 감소량

		/// <summary>
		/// 생성자.
		/// </summary>
		public InGameBuildingData( ) : base( )
		{
		}

		/// <summary>
		/// 생성자.
		/// </summary>
		/// <param name="fieldUnitList">해당 배틀에서 사용 되는 시퀀스별 유닛 딕셔너리</param>
		/// <param name="objSeqNo">시퀀스 번호.</param>
		/// <param name="data">Data.</param>
		/// <param name="summonUnitIdx">Summon unit index.</param>
		/// <param name="tileSize">Tile size.</param>
		/// <param name="offsetPosX">Offset position x.</param>
		public InGameBuildingData( SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX ) : base( fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX )
		{
			// The user for data.userNo must exist. Direction decides which tile numbering and
			// which half-tile shift apply.
			TeamDirection _unitAtkDir = StorageBattle.instance.GetUserData( data.userNo ).inGameUserData.teamDirection;
			if( StorageBattle.instance.alliesTeamDirection == _unitAtkDir )
			{
				this._curTileNo = data.tileNo;

				List<UserData> _enemyData = StorageBattle.instance.GetEnemiesList( );
				// Assumes at least one enemy; an empty enemy list throws here.
				this._lastAttackerUserNo = _enemyData[0].userNo;

				// 소환 위치를 타일 크기의 절반만큼 보정합니다.
				this._curPositionX -= ( int )( tileSize * 0.5f );
			}
			else
			{
				// Enemy tile numbers are mirrored on their own line. With 10 tiles, tile 2 becomes
				// 10 − 2 − 1 = 7. Lines are 1-based.
				int _tileCount = StageManager.instance.curStageData.tileCountList[( int )this._curLine - 1];
				this._curTileNo = _tileCount - data.tileNo - 1;
				this._lastAttackerUserNo = StorageBattle.instance.myUserNo;

				// 소환 위치를 타일 크기의 절반만큼 보정합니다.
				this._curPositionX += ( int )( tileSize * 0.5f );
			}

			// 체력 감소 관련 값 초기화
			this._prevDecreaseTimeTicks = this._creationTimeTicks;	// 소환 시점 기준
			// Health lost per second over the building's lifetime: 1000 base HP over 20 seconds
			// gives 50 per second. A lifetime of zero gives infinity or NaN in float.
			this._hpDecreaseRate = this._tableUnitStatData.baseHp / this._tableUnitData.buildingLifeTime;
		}

		/// <summary>
		/// 유닛의 데이터를 Clone 합니다.
		/// </summary>
		protected override object CloneData( )
		{
			InGameBuildingData _data = new InGameBuildingData( );
			return _data;
		}


		/// <summary>
		/// 유닛의 데이터를 Clone 합니다.
		/// </summary>
		public override InGameSummonDataBase Clone( )
		{
			InGameSummonDataBase _data = ( InGameSummonDataBase )base.Clone( );
			InGameBuildingData _cloneUnitData = _data as InGameBuildingData;
			// Copying the last decay time keeps the clone's health loss continuous and avoids a
			// loss for the whole elapsed time.
			_cloneUnitData._prevDecreaseTimeTicks = this._prevDecreaseTimeTicks;
			_cloneUnitData._hpDecreaseRate = this._hpDecreaseRate;

			return _data;
		}

		/// <summary>
		/// 프레임 무브
		/// </summary>
		/// <param name="deltaTimeTicks">프레임간의 틱.</param>
		/// <param name="playTimeTicks">배틀에서 진행된 틱.</param>
		protected override void FrameMove( long deltaTimeTicks, long playTimeTicks )
		{
			// Runs after the state update, so health loss applies in every state, including
			// summoning and attack.
			base.FrameMove( deltaTimeTicks, playTimeTicks );

			// 체력 감소
			this.ReduceLifeTime( playTimeTicks );
		}

		/// <summary>
		/// 서칭 기능 ( 스펠은 서칭 대상이 아님 )
		/// </summary>
		protected override ulong SearchingAttackPossibleTargetSeq( )
		{
			// A feared or charmed building picks no target. The returned 0 means "no target", and
			// the target delegate is not called.
			if( this.HasStatusEffectByEffectType( UnitStatusEffectType.Fear ) == true ||
				this.HasStatusEffectByEffectType( UnitStatusEffectType.Charmed ) == true )
			{
				return 0;
			}

			this._targetList.Clear( );

			// 공격 계열의 유닛이 아니며 서치 기능을 사용하지 않는 유닛들!!
			if( this._attackMaxReach <= 0 )
			{
				// Buildings with no attack reach never search; 0 again means no target.
				return 0;
			}

			int _atkDist = int.MaxValue;

			// 딕셔너리
			IDictionaryEnumerator _enum = ( IDictionaryEnumerator )this._fieldUnitList.GetEnumerator( );
			InGameObjDataBase _targetUnit = null;
			while( _enum.MoveNext( ) )
			{
				InGameSummonDataBase _inGameBase = ( InGameSummonDataBase )_enum.Value;
				if( _inGameBase.summonType == UnitSummonType.Spell )
				{
					continue;
				}

				InGameObjDataBase _unit = _enum.Value as InGameObjDataBase;
				// Spells are already excluded above. The cast assumes every non-spell entry is an
				// InGameObjDataBase.
				if( IsAttackableMainTargetCheck( this, _unit ) == false )
				{
					continue;
				}

				// 거리 구하기
				int _dist = Mathf.Abs( _unit.curPositionX - this._curPositionX );
				// 공격 사거리를 체크 합니다. ( 최소, 최대 사거리 값이랑 비교 )
				if( _dist < this._attackMinReach || this._attackMaxReach < _dist )
				{
					// The range check is inclusive at both ends, on horizontal distance only.
					continue;
				}

				// 거리순
				if( _atkDist > _dist )
				{
					// Strict comparison: when distances are equal, the first unit in key order
					// (ascending seqNo) is kept.
					_atkDist = _dist;

					_targetUnit = _unit;
				}
			}

			ulong _tempTargetSeq = 0;
			if( _targetUnit != null )
			{
				_tempTargetSeq = _targetUnit.objSeqNo;
			}

			if( this._setAttackTargetDelegate != null )
			{
				// Called even when no target was found, passing 0 so the listener can clear its
				// target.
				this._setAttackTargetDelegate( _tempTargetSeq );
			}

			return _tempTargetSeq;
		}

		/// <summary>
		/// 체력 감소
		/// </summary>
		/// <param name="playTimeTicks">배틀에서 진행된 틱.</param>
		private void ReduceLifeTime( long playTimeTicks )
		{
			long _deltaTimeTicks = playTimeTicks - this._prevDecreaseTimeTicks;

			// 배틀 진행시간이 증가하지 않았을 경우 리턴한다.
			if( _deltaTimeTicks <= 0 )
			{
				// Returns when play time has not advanced. The decay timestamp moves only forward,
				// so no time is counted twice.
				return;
			}

			// 경과 시간 갱신
			this._prevDecreaseTimeTicks = playTimeTicks;

			// 이전 갱신으로부터의 경과 시간(초) * 초당 감소량 만큼 체력 감소
			float _reduceHp = this._hpDecreaseRate * ( _deltaTimeTicks / ( float )TimeSpan.TicksPerSecond );
			// Both the post-damage HP and the current HP are lowered by the same amount so they
			// stay in step.
			this.AdjustAfterHP( -_reduceHp );
			this.AdjustCurrentHP( -_reduceHp );
		}

		/// <summary>
		/// 소환 연출 전 처리( UI 동작 전에 처리되는 것들을 적시 )
		/// </summary>
		protected override void OnPreSummoning( )
		{
			// 건물은 소환 등장 할 때 속도를 0으로 설정합니다.
			this._speed = 0;

			base.OnPreSummoning( );
		}

		/// <summary>
		/// 소환 연출 중 처리
		/// </summary>
		/// <param name="deltaTimeTicks">프레임간의 틱.</param>
		/// <param name="playTimeTicks">배틀에서 진행된 틱.</param>
		protected override void UpdateSummoning( long deltaTimeTicks, long playTimeTicks )
		{
			// 연출이 끝났는지 체크합니다.( 연출이 끝나면 오프셋이 0 이하가 됩니다. )
			long _summoningOffsetTimeTicks = ( this._creationTimeTicks - playTimeTicks );
			if( _summoningOffsetTimeTicks > 0 )
			{
				return;
			}

			// 리포터가 켜져 있으면 로그를 남깁니다.
			if( PJConfigHandler.instance.IsReporterOn( ) )
			{
				string _debugText = Util.StringFormat( "PlayTime : ", playTimeTicks.ToString( ), "\tUnitSeq : ", this._objSeqNo.ToString( ), "\tUpdateSummoning Off Set : ", _summoningOffsetTimeTicks.ToString( ) );
				Debug.LogSave( _debugText );
			}

			// 특수회피 상태 초기화
			this._isSpecialState = false;

			// 연출이 끝나면 첫 공격 받을 타겟이랑 대상 타겟들을 찾습니다.
			UnitState _state = UnitState.Move;
			// A building that lands with no target in range goes to Move, which for a building
			// means waiting and searching again.
			this._attackFirstTargetUnitSeq = this.SearchingAttackPossibleTargetSeq( );
			if( this.attackFirstTargetUnit != null )
			{
				_state = UnitState.Attack;
			}

			switch( _state )
			{
				case UnitState.Move:
					if( PJConfigHandler.instance.IsReporterOn( ) )
					{
						string _debugText = Util.StringFormat( "PlayTime : ", playTimeTicks.ToString( ), "\tUnitSeq : ", this._objSeqNo.ToString( ), "\tMove" );
						Debug.LogSave( _debugText );
					}
					break;

				case UnitState.Attack:
					// Carries the overshoot from the end of the animation into the first cooldown.
					this.ResetAttackData( _summoningOffsetTimeTicks );

					if( PJConfigHandler.instance.IsReporterOn( ) )
					{
						string _debugText = Util.StringFormat( "PlayTime : ", playTimeTicks.ToString( ), "\tUnitSeq : ", this._objSeqNo.ToString( ), "\tAttack Target : ", this._attackFirstTargetUnitSeq.ToString( ) );
						Debug.LogSave( _debugText );
					}
					break;
			}

			this.ChangeState( _state );
		}

		/// <summary>
		/// 이동()!
		/// </summary>
		protected override void OnMove( )
		{
			this.ResetSpeed( );

			base.OnMove( );
		}

		/// <summary>
		/// 이동 처리 중
		/// </summary>
		/// <param name="deltaTimeTicks">프레임간의 틱.</param>
		/// <param name="playTimeTicks">배틀에서 진행된 틱.</param>
		protected override void UpdateMove( long deltaTimeTicks, long playTimeTicks )
		{
			// 공격 속도가 있는 건물만 타겟을 검색합니다.
			if( this._tableUnitData.attackSpeed > 0 )
			{
				this._attackFirstTargetUnitSeq = this.SearchingAttackPossibleTargetSeq( );
				if( this.attackFirstTargetUnit != null )
				{
					// Uses −deltaTimeTicks as the overshoot: the target is found this frame, so
					// this frame's time counts toward the attack.
					this.ResetAttackData( -deltaTimeTicks );
					this.ChangeState( UnitState.Attack );
				}
			}
		}

		/// <summary>
		/// 사망!
		/// </summary>
		protected override void OnDead( )
		{
			// Setting speed to zero before base.OnDead keeps a dead building from moving.
			this._speed = 0;          // Speed도 0으로 추가

			base.OnDead( );
		}
	}
}
