namespace FENNODEX
{
	using QUADABEX;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using Debug = QUADABEX.Debug;

	/// <summary>
	/// 바나나가드 막사
	/// 공격 주기마다 바나나가드 생성
	/// </summary>
	public class InGameBuildingBananaGuardBarracksData : InGameBuildingData
	{
		/// <summary>
		/// Horizontal distance added to this building's X for each spawned minion, in position
		/// units: the table value times 1000, so 1.5 becomes 1500.
		/// </summary>
		private int _summonPosAddValue;
		/// <summary>
		/// Delay in ticks between the attack trigger and the minion spawn: the table value in
		/// seconds times TicksPerSecond, so 0.5 becomes 5,000,000 ticks.
		/// </summary>
		private long _cloneSummonTimeTicks;

		/// <summary>
		/// 생성자.
		/// </summary>
		public InGameBuildingBananaGuardBarracksData( ) : base( )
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
		public InGameBuildingBananaGuardBarracksData( SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX ) : base( fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX )
		{
			// propertyValueList must hold at least two entries convertible to float; index 0 is
			// the spawn offset and index 1 the spawn delay in seconds.
			this._summonPosAddValue = ( int )( Convert.ToSingle( this._tableUnitData.propertyValueList[ 0 ], System.Globalization.CultureInfo.InvariantCulture ) * 1000.0f );
			this._cloneSummonTimeTicks = ( long )( Convert.ToSingle( this._tableUnitData.propertyValueList[ 1 ], System.Globalization.CultureInfo.InvariantCulture ) * (float)TimeSpan.TicksPerSecond );
		}

		/// <summary>
		/// 유닛의 데이터를 Clone 합니다.
		/// </summary>
		protected override object CloneData( )
		{
			// Returns a blank instance only; Clone copies the barracks fields onto it after
			// base.Clone has filled the shared state.
			InGameBuildingBananaGuardBarracksData _data = new InGameBuildingBananaGuardBarracksData( );
			return _data;
		}

		/// <summary>
		/// 유닛의 데이터를 Clone 합니다.
		/// </summary>
		public override InGameSummonDataBase Clone( )
		{
			// base.Clone is expected to build the object through CloneData, so the cast to this
			// type succeeds and the two barracks fields can be copied.
			InGameSummonDataBase _data = ( InGameSummonDataBase )base.Clone( );
			InGameBuildingBananaGuardBarracksData _cloneUnitData = _data as InGameBuildingBananaGuardBarracksData;
			_cloneUnitData._summonPosAddValue = this._summonPosAddValue;
			_cloneUnitData._cloneSummonTimeTicks = this._cloneSummonTimeTicks;
			return _data;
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
			// While the summon animation is still playing, the offset stays positive and nothing
			// else happens this frame.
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

			// 연출이 끝나면 바로 공격 상태로 전환합니다.
			this.ResetAttackData( _summoningOffsetTimeTicks );
			this.ChangeState( UnitState.Attack );
		}

		/// <summary>
		/// 공격 처리 중
		/// </summary>
		/// <param name="deltaTimeTicks">프레임간의 틱.</param>
		/// <param name="playTimeTicks">배틀에서 진행된 틱.</param>
		protected override void UpdateAttack( long deltaTimeTicks, long playTimeTicks )
		{
			// Returns the cooldown left after this frame; zero or below means the cycle has ended.
			long _timeTicks = this.UpdateAttackCoolTime( deltaTimeTicks );

			// 공격 시작
			if( this._isAttackAnimationInvoking == false )
			{
				if( this._attackDelegate != null )
				{
					this._attackDelegate( );
				}

				// Trigger times are rebuilt once per attack cycle. Without the flag they would be
				// re-added every frame and never count down.
				this._isAttackAnimationInvoking = true;
				this._multiTriggerTickList.Clear( );
				if( this._multiAttackTriggerTimeList.Count > 0 )
				{
					for( int _idx = ( int )0; _idx < this._multiAttackTriggerTimeList.Count; ++_idx )
					{
						// Each configured trigger time in seconds becomes ticks, so 0.3 becomes
						// 3,000,000.
						this._multiTriggerTickList.Add( ( long )( this._multiAttackTriggerTimeList[_idx] * ( float )TimeSpan.TicksPerSecond ) );
					}
				}
				else
				{
					// With no multi-trigger times, a single trigger at the standard attack trigger
					// time is used.
					this._multiTriggerTickList.Add( this._attackTriggerTimeTicks );
				}
			}

			// 공격 중일 때 시간 체크 처리
			for( int _idx = ( int )0; _idx < this._multiTriggerTickList.Count; ++_idx )
			{
				this._multiTriggerTickList[_idx] -= deltaTimeTicks;
			}

			// At most one trigger fires per frame, and only the head of the list is checked, so
			// the list is expected to be in ascending order.
			long _pullTriggerTimeTickOffset = _timeTicks;
			if( this._multiTriggerTickList.Count > 0 )
			{
				_pullTriggerTimeTickOffset = this._multiTriggerTickList[0];

				if( _pullTriggerTimeTickOffset <= 0 )
				{
					this._multiTriggerTickList.RemoveAt( 0 );
					// The value at or below zero is passed on so the spawn time can make up for
					// the frame overshoot.
					this.PullTheAttackTrigger( playTimeTicks, _pullTriggerTimeTickOffset );
				}
			}

			// 공격 쿨타임 끝
			if( _timeTicks <= 0 )
			{
				// Resets the cycle for the next attack. The leftover negative ticks carry over so
				// the timing does not drift.
				this.ResetAttackData( _timeTicks );
			}
		}

		/// <summary>
		/// 공격이 실행되는 순간
		/// </summary>
		/// <param name="playTimeTicks">배틀에서 진행된 틱.</param>
		/// <param name="offsetTimeTicks">	오프셋 시간 틱( 공격 연출 후딜레이 틱!! )</param>
		protected override void PullTheAttackTrigger( long playTimeTicks, long offsetTimeTicks )
		{
			// Example: trigger at play time 100,000,000 with an overshoot of −200,000 and a
			// 5,000,000 delay gives a spawn at 104,800,000.
			long _startTick = playTimeTicks + offsetTimeTicks + this._cloneSummonTimeTicks;

			// Spawns on this building's line and on the next line, curLine + 1. No bound check is
			// made here.
			for( int _shootCount = 0; _shootCount < 2; ++_shootCount )
			{
				int _posX = this._curPositionX;
				LineType _lineType = this._curLine + _shootCount;
				int _tileNo = this._curTileNo;
				// On the side that is not the allied direction, X moves the other way and the tile
				// number is mirrored for the target line.
				if( this._teamDirection != StorageBattle.instance.alliesTeamDirection )
				{
					_posX -= this._summonPosAddValue;
					_tileNo = StageManager.instance.ReverseTileNo( _lineType, _tileNo );
				}
				else
				{
					_posX += this._summonPosAddValue;
				}

				// Looked up again for each of the two lines; if minionNo has no card, no minion
				// spawns.
				TableCardData _tableData = TableCard.GetData( this._tableUnitData.minionNo );
				if( _tableData != null )
				{
					List<SummonUnit> _summonUnitList = new List<SummonUnit>( );
					{
						for( int _linkIdx = ( int )0; _linkIdx < _tableData.unitLinkList.Count; ++_linkIdx )
						{
							// Each linked unit gets its own clone sequence number, taken from this
							// building, the user, the unit link and the play time.
							_summonUnitList.Add( new SummonUnit( StorageBattle.instance.GetCloneSeqNo( this.objSeqNo, this._userNo, _tableData.unitLinkList[_linkIdx], playTimeTicks ), _tableData.unitLinkList[_linkIdx], this._tableUnitStatData.minionLV, _tableData.unitSummonType, _tableData.summonCoolTime, _tableData.returnManaList[_linkIdx], _tableData.unitLinkStatList[_linkIdx] ) );
						}
					}

					string _soundName = string.Empty;
					float _soundDelay = 0.0f;

					switch( _tableData.unitSummonType )
					{
						case UnitSummonType.Mob:
						case UnitSummonType.Building:
						default:
							_soundName = _tableData.startUnitSound;
							break;

						case UnitSummonType.Spell:
							_soundName = _tableData.startEffectSound;
							break;
					}

					// The spawn is queued for startTick and is not created immediately.
					BattleController.instance.battleManager.PushUnitSpawnData( this._userNo, this._unitNo, _tableData.no, _startTick, _summonUnitList, this._tableUnitStatData.minionLV, _lineType, this._objSeqNo, _soundName, _soundDelay, _tileNo, UnitSpawnType.Clone, _posX );
				}
			}
		}
	}
}
