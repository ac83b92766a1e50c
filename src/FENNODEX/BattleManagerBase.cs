/*
 * Runs the data side of a lane battle. Spawn requests queue in _spawnList; UpdateUnitSpawnData
 * turns each one into unit data on the seqNo-sorted _fieldUnitList and a create pack, and
 * InstantiateUnits later hands those packs to the drawing callback. UpdateBattleData advances
 * every field unit. It sends moving units through TileChangeLogic to the subclass's tile-change
 * request and removes dead ones after the pass. UpdateTileChangeCallbackList applies tile
 * ownership changes once they are due. LoadingComplete must run before ticking, because the
 * spawn-effect and tile-set callbacks it stores are invoked without null checks.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;
using QUADABEX;

namespace FENNODEX
{
	/// <summary>
	/// Subclasses supply battle setup, summon requests, the tile-change rule and request, and unit
	/// destruction. This base owns the shared queues, the field and the per-tick bookkeeping.
	/// </summary>
	public abstract class BattleManagerBase
	{
        /// <summary>
        /// Set to WAIT by InitializeBattleManager and by LoadingComplete; LoadingComplete leaves it
        /// unchanged once it is GAME_RESULT.
        /// </summary>
        protected PlayState _playState;
        protected long _addedDeltaTimeTicks;
        protected CardData _selectedCardData;
        
        /// <summary>
        /// Per line, the team that owns each tile by fixed placement; NONE_TD marks a tile that can
        /// change hands. TileChangeLogic uses its length as the bounds for both tile lists.
        /// </summary>
        protected Dictionary<LineType, List<TeamDirection>> _fixedTileList = new Dictionary<LineType, List<TeamDirection>>();
        /// <summary>
        /// Per line, the current owner of each tile. UpdateTileChangeCallbackList rewrites entries,
        /// and the tile and star counts read it.
        /// </summary>
        protected Dictionary<LineType, List<TeamDirection>> _tileList = new Dictionary<LineType, List<TeamDirection>>();

        /// <summary>
        /// Sorted by seqNo, so every pass over the field visits units in ascending sequence order
        /// and the update order is the same on every run.
        /// </summary>
        protected SortedDictionary<ulong, InGameSummonDataBase> _fieldUnitList
            = new SortedDictionary<ulong, InGameSummonDataBase>();
        /// <summary>
        /// Scratch list for the seqNos that die during one UpdateBattleData pass. Removal is
        /// deferred because a SortedDictionary cannot change while it is being enumerated.
        /// </summary>
        protected List<ulong> _removeUnitList = new List<ulong>();
        
        protected ulong _alliesCampSeqNo;
        protected ulong _enemiesCampSeqNo;

        /// <summary>
        /// Recounted from zero on every UpdateBattleData pass, so both counts reflect only the last
        /// tick.
        /// </summary>
        private int _alliesGuardianCount;
        private int _enemiesGuardianCount;

        /// <summary>
        /// Keeps the first create pack ever made for each seqNo and is only cleared by
        /// InitializeBattleManager, unlike the instantiate dictionary below.
        /// </summary>
        protected Dictionary<ulong, UnitCreatePack> _allUnitCreatePackDataDictioanry = new Dictionary<ulong, UnitCreatePack>();
        /// <summary>
        /// Packs waiting for InstantiateUnits. Adding a seqNo already present throws, so each unit
        /// must be instantiated (which clears this) before its seqNo spawns again.
        /// </summary>
        protected Dictionary<ulong, UnitCreatePack> _instantiateUnitDataDictionary = new Dictionary<ulong, UnitCreatePack>();

        /// <summary>
        /// Pending tile ownership changes. Processed from the front and only while the front entry
        /// is due, so entries are expected in changedTimeTicks order.
        /// </summary>
        protected List<ChangeTilePack> _tileChangeCallbackList = new List<ChangeTilePack>();
        /// <summary>
        /// Spawn requests, consumed front-first by UpdateUnitSpawnData. An entry that fails the
        /// spawn-time check stays at the front.
        /// </summary>
        protected List<UnitSpawnData> _spawnList = new List<UnitSpawnData>();

        /// <summary>
        /// Card numbers with a summon request still pending; AddRequestCardData,
        /// RemoveRequestCardNoAtFirst and IsSummonRequestAble treat it as a first-in, first-out
        /// queue without duplicates.
        /// </summary>
        protected List<ulong> _requestCardNoList = new List<ulong>();
        /// <summary>
        /// Defaults to ten times LogicTimer.TimeSpanTicksOneMilliSecond; OnInitialize replaces it
        /// with a positive configured asyncTime.
        /// </summary>
        protected long _frameAsyncTicks = LogicTimer.TimeSpanTicksOneMilliSecond * 10;
        /************************************************/

        // ally data
        protected Dictionary<TeamDirection, Dictionary<LineType, bool>> _placementDestroyedDictionary;

        //delegates
        protected OnDrawUnit _createUnitObjCallback;
        /// <summary>
        /// The view callbacks below are stored by LoadingComplete. The spawn-effect and tile-set
        /// callbacks are invoked without a null check, while the unit callback is checked.
        /// </summary>
        protected OnDrawSummonEffect _createSummonEffectObjCallback;
        protected OnDrawTile _createTileObjCallback;
        protected OnStartChangeTile _startChangeTileCallback;
        protected OnSetChangedTile _setChangedTileCallback;

        //ManaConsumeProcessor;
        protected Dictionary<TeamDirection, Dictionary<LineType, bool>> _consumeCheckList;

        //Attack Camp
        protected bool _isAlliesCampAttackPossible;
        /// <summary>
        /// Read through the public properties; InitializeBattleManager resets both to false.
        /// </summary>
        protected bool _isEnemiesCampAttackPossible;

        protected bool _isAlliesManaReturnEffectOn;
        protected bool _isEnemiesManaReturnEffectOn;

        //VarpData;
        protected float _increaseManaRatePerTick;                               // 진형 배치 마나 증가율
        protected float _increaseManaUnderOneMinRatePerTick;               // 1분내 마나 증가율

        protected BattleTimer _battleTimer = new BattleTimer();

        /// <summary>
        /// Keyed by the number of units summoned together; each list holds one offset per unit in
        /// that group, with x already scaled by 1000.
        /// </summary>
        protected Dictionary<int, List<Vector3>> _formation = new Dictionary<int, List<Vector3>>();

        #region Delegate for Network

        protected OnNormalGameResult _normalGameResultCallBack;
        protected OnReceiveEmoticon _receiveEmoticonCallback;

        #endregion

        #region property

        public PlayState playState { get { return _playState; } }
        public SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList { get { return _fieldUnitList; } }
        public CardData selectedCardData { get { return _selectedCardData; } set { _selectedCardData = value; } }
        public int alliesGuardianCount { get { return _alliesGuardianCount; } }
        public int enemiesGuardianCount { get { return _enemiesGuardianCount; } }
        public bool IsAlliesCampAttackPossible { get { return _isAlliesCampAttackPossible; } }
        public bool IsEnemiesCampAttackPossible { get { return _isEnemiesCampAttackPossible; } }

        public bool IsAlliesManaReturnEffectOn {
            get { return _isAlliesManaReturnEffectOn; }
            set { _isAlliesManaReturnEffectOn = value; }
        }

        public bool IsEnemiesManaReturnEffectOn {
            get { return _isEnemiesManaReturnEffectOn; }
            set { _isEnemiesManaReturnEffectOn = value; }
        }

        public BattleTimer battleTimer { get { return _battleTimer; } }

        public OnNormalGameResult gameResultCallBack { set { _normalGameResultCallBack = value; } }

        public OnReceiveEmoticon receiveEmoticonCallBack { set { _receiveEmoticonCallback = value; } }

        #endregion

        #region abstract

        protected abstract void SetBattleData(List<int> dummyUnits = null);
        public abstract void SetPlacementUnitList();
        public abstract bool RequestSummon(LineType lineType, int tileNo, IxviLio.ResponseDelegate summonCallback = null);
        public abstract void UpdateBattle();
        protected abstract bool IsTileChangeAble(LineType line, int tileNo, TeamDirection teamDirection);
        protected abstract void RequestTileChange(ulong userNo, LineType line, int tileNo, TeamDirection teamDirection, long currentTimeTicks);
        protected abstract void DestroyUnit(InGameObjDataBase objData, long playTimeTicks);

        #endregion

        /// <summary>
        /// C# runs the virtual OnInitialize here, so a derived override runs before the derived
        /// constructor's body and sees only that class's field initializers.
        /// </summary>
        public BattleManagerBase()
		{
            OnInitialize();
		}

		/// <summary>
		/// Loads the frame tick setting and builds _formation from the formation table, then clears
		/// the card selection and pending requests.
		/// </summary>
		protected virtual void OnInitialize()
		{
			/******************************************************************************/
			// Exception
			/******************************************************************************/
			if (GSingleton<PJConfigHandler>.instance.configData.asyncTime > 0)
			{
				// A zero or negative asyncTime keeps the default.
				_frameAsyncTicks = GSingleton<PJConfigHandler>.instance.configData.asyncTime;
			}
			QUADABEX.Debug.LogWarning("BattleManager _frameAsyncTime : " + _frameAsyncTicks);

			/******************************************************************************/
			// Unit Positon Data
			/******************************************************************************/
			var e = TableCardInGameFormation.GetSheet().GetEnumerator();
			// Each table row is one group size. The Z list is indexed with the X list's count, so
			// the two lists must be the same length. Add throws if a key repeats.
			while (e.MoveNext())
			{
				int key = (int)e.Key;
				TableCardInGameFormationData data = (TableCardInGameFormationData)e.Value;

				List<Vector3> formationList = new List<Vector3>();
				for (int i = 0; i < data.unitFormationXList.Count; ++i)
				{
					float posX = data.unitFormationXList[i];
					float posZ = data.unitFormationZList[i];
					Vector3 vcFormation = new Vector3(posX, 0, posZ);
					// Only x is scaled; for example, a table entry x 1.5, z 2 becomes (1500, 0,
					// 2).
					vcFormation.x *= 1000;

					formationList.Add(vcFormation);
				}
				_formation.Add(key, formationList);
			}

			/******************************************************************************/
			// Variable
			/******************************************************************************/
			_selectedCardData = null;
			_requestCardNoList.Clear();
		}

		/// <summary>
		/// Called once the scene has loaded. Stores the view callbacks first so SetBattleData and
		/// later ticks can draw.
		/// </summary>
		public void LoadingComplete(
			OnDrawUnit createUnitObjCallback
			, OnDrawSummonEffect createSummonEffectObjCallback
			, OnDrawTile createTileObjCallback
			, OnStartChangeTile startChangeTile
			, OnSetChangedTile setChangedTile
			, List<int> dummyUnits = null)
		{
            // A battle already at GAME_RESULT is not sent back to WAIT.
            if (_playState != PlayState.GAME_RESULT)
            {
                _playState = PlayState.WAIT;
            }

			_createUnitObjCallback = createUnitObjCallback;
			_createSummonEffectObjCallback = createSummonEffectObjCallback;
			_createTileObjCallback = createTileObjCallback;
			_startChangeTileCallback = startChangeTile;
			_setChangedTileCallback = setChangedTile;

			SetBattleData(dummyUnits);
		}
		
		/// <summary>
		/// Resets per-battle state so the manager can be reused. Both per-team dictionaries are
		/// rebuilt with a false entry for each team and line.
		/// </summary>
		public void InitializeBattleManager()
		{
			_tileList.Clear();

			_playState = PlayState.WAIT;

			_addedDeltaTimeTicks = 0;

			_fieldUnitList.Clear();
			_removeUnitList.Clear();

			_allUnitCreatePackDataDictioanry.Clear();
			_instantiateUnitDataDictionary.Clear();

			_tileChangeCallbackList.Clear();
			_spawnList.Clear();

			_selectedCardData = null;
			_requestCardNoList.Clear();
			_alliesCampSeqNo = 0;
			_enemiesCampSeqNo = 0;
			_alliesGuardianCount = 0;
			_enemiesGuardianCount = 0;

			_isAlliesCampAttackPossible = false;
			_isEnemiesCampAttackPossible = false;

			_isAlliesManaReturnEffectOn = false;
			_isEnemiesManaReturnEffectOn = false;

			_placementDestroyedDictionary = new Dictionary<TeamDirection, Dictionary<LineType, bool>>();
			_consumeCheckList = new Dictionary<TeamDirection, Dictionary<LineType, bool>>();
			// Walks TEAM_LEFT through TEAM_RIGHT inclusive by enum value, so every direction
			// between them gets entries; lines run from Top up to but not including Count.
			for (TeamDirection direction = TeamDirection.TEAM_LEFT; direction <= TeamDirection.TEAM_RIGHT; ++direction)
			{
				_placementDestroyedDictionary.Add(direction, new Dictionary<LineType, bool>());
				_consumeCheckList.Add(direction, new Dictionary<LineType, bool>());

				for (LineType line = LineType.Top; line < LineType.Count; ++line)
				{
					_placementDestroyedDictionary[direction].Add(line, false);
					_consumeCheckList[direction].Add(line, false);
				}
			}
		}

		/// <summary>
		/// Turns per-second rates into per-tick rates. For example, a rate of 3 per second with S
		/// ticks per second gives 3 / S per tick.
		/// </summary>
		public void SetBattleMana(float manaRate, float underOneMinManaRate)
		{
			_increaseManaRatePerTick = manaRate / (float)(LogicTimer.TimeSpanTicksOneSecond);
			_increaseManaUnderOneMinRatePerTick = underOneMinManaRate / (float)(LogicTimer.TimeSpanTicksOneSecond);
		}

		/// <summary>
		/// Counts tiles the team owns on every line, minus the fixed tiles for the ladder tier on
		/// that team's side. For example, 12 owned tiles with 3 fixed ally tiles gives 9. A
		/// direction that is neither the ally nor the enemy direction gets no subtraction.
		/// </summary>
		public int GetStarCount(TeamDirection teamDirection)
		{
			int count = 0;
			for (LineType line = LineType.Top; line < LineType.Count; ++line)
			{
				if (_tileList.ContainsKey(line) == false)
				{
					continue;
				}

				count += GetTileCount(teamDirection, line);
			}

			// 팀 발판 개수 빼기
			if (teamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection)
			{
				count -= TableStage.GetAlliesFixedTileCount(GSingleton<StorageBattle>.instance.ladderTier);
			}
			else if (teamDirection == GSingleton<StorageBattle>.instance.enemiesTeamDirection)
			{
				count -= TableStage.GetEnemiesFixedTileCount(GSingleton<StorageBattle>.instance.ladderTier);
			}

			return count;
		}

		/// <summary>
		/// Total tiles the team owns across all lines present in _tileList; a missing line adds
		/// nothing.
		/// </summary>
		public int GetTileCount(TeamDirection teamDirection)
		{
			int count = 0;
			for (LineType line = LineType.Top; line < LineType.Count; ++line)
			{
				if (_tileList.ContainsKey(line) == false)
				{
					continue;
				}

				count += GetTileCount(teamDirection, line);
			}
			return count;
		}

		/// <summary>
		/// Returns 0 when the line has no tile list yet.
		/// </summary>
		public int GetTileCount(TeamDirection teamDirection, LineType line)
		{
			int count = 0;

			if (_tileList.ContainsKey(line) == false)
			{
				return count;
			}

			for (int tileNo = 0; tileNo < _tileList[line].Count; ++tileNo)
			{
				if (_tileList[line][tileNo] != teamDirection)
				{
					continue;
				}

				++count;
			}

			return count;
		}

		/// <summary>
		/// Packs a line and a tile into one integer key; for example, line value 2 and tile 7 give
		/// 20007. Keys stay distinct only while tileNo is below 10000.
		/// </summary>
		protected int GetLineTileKey(LineType line, int tileNo)
		{
            return ((int)line * 10000) + tileNo;
		}

		/// <summary>
		/// Builds one line's initial ownership from the stage's tile count. Ally indices count from
		/// the start and enemy indices from the far end: with size 5, allies {0,1} and enemies {0},
		/// the result is ally, ally, none, none, enemy. If both claim a tile, the ally wins.
		/// </summary>
		protected List<TeamDirection> MakeTileState(int lineIdx, List<int> alliesTiles, List<int> enemiesTiles)
		{
			int size = TableStage.GetTileCountList(GSingleton<StageManager>.instance.curStageData.no)[lineIdx];

			List<TeamDirection> tileList = new List<TeamDirection>();
			for (int tileNo = 0; tileNo < size; ++tileNo)
			{
				TeamDirection direction = TeamDirection.NONE_TD;

				if (alliesTiles.Contains(tileNo))
				{
					direction = GSingleton<StorageBattle>.instance.alliesTeamDirection;
				}
				else if (enemiesTiles.Contains(size - 1 - tileNo))
				{
					direction = GSingleton<StorageBattle>.instance.enemiesTeamDirection;
				}
				tileList.Add(direction);
			}
			return tileList;
		}

		/// <summary>
		/// Decides, per moving unit per tick, whether to ask the subclass to flip the tile under
		/// it. The cheap table and ownership checks run before the subclass's IsTileChangeAble.
		/// Indexing _tileList with _fixedTileList's bounds relies on both lists having the same
		/// length for each line.
		/// </summary>
		private void TileChangeLogic(InGameObjDataBase data, long currentTimeTicks)
		{
			if (data.tableUnitData.moveSpeed <= 0)
			{// 이동 못하면 체크 안함
				return;
			}

			if (data.curTileNo < 0 || data.curTileNo >= _fixedTileList[data.curLine].Count)
			{// 타일 범위 밖은 바꿀 필요 없음
				return;
			}
			if(_fixedTileList[data.curLine][data.curTileNo] != TeamDirection.NONE_TD)
			{// 팀 지역은 바꿀 필요 없음
				return;
			}

			if (data.tileChanged == false)
			{// 타일을 변경하지 않은 상태면 바꿀 필요 없음
				return;
			}

			if (_tileList[data.curLine][data.curTileNo] == data.teamDirection)
			{// 같은 편 타일이면 바꿀 필요 없음
				return;
			}

			if (IsTileChangeAble(data.curLine, data.curTileNo, data.teamDirection) == false)
			{// 타일 변경 시도가 불가능하면 체크 안함
				return;
			}

			// The request only asks for the change; ownership changes later, when
			// UpdateTileChangeCallbackList processes a queued pack.
			RequestTileChange(data.userNo, data.curLine, data.curTileNo, data.teamDirection, currentTimeTicks);

			if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
			{
				int xPos = data.curPositionX;
				// The logged position is converted when the ally side is TEAM_LEFT, the same
				// convention UpdateTileChangeCallbackList uses for tile numbers.
				if (GSingleton<StorageBattle>.instance.alliesTeamDirection == TeamDirection.TEAM_LEFT) {
					xPos = GSingleton<StageManager>.instance.ConvertToEnemyPosition(data.curLine, xPos);
				}
				string text = Util.StringFormat("RequestTileChange ChangeTimeTicks : ",
					currentTimeTicks.ToString(),     "\t Unit Seq : ",
					data.objSeqNo.ToString(),        "\t UnitPositionX : ",
					xPos.ToString()
				);
				QUADABEX.Debug.LogSave(text);
			}
		}

		#region checker

		/// <summary>
		/// Throws KeyNotFoundException if the direction or line has no entry, for example before
		/// InitializeBattleManager has built the dictionary.
		/// </summary>
		public bool IsConsumePossible(TeamDirection direction, LineType line)
		{
            return _consumeCheckList[direction][line];
		}

		#endregion

		/// <summary>
		/// Queues a camp as a one-unit spawn with unit number 0 and spawn time -2. Because the time
		/// is not positive, the spawn-time check in UpdateUnitSpawnData skips it, and unit number 0
		/// makes UpdateDeckDataUserCard leave the deck alone. The camp goes on tile 0 of the line.
		/// </summary>
		protected void CreateCamp(UserData userData, LineType line, SummonUnit unit, int cardLevel)
		{
			int lineTileNo = 0;
			List<SummonUnit> campList = new List<SummonUnit>();
			campList.Add(unit);
			PushUnitSpawnData(userData.userNo, 0, -1, -2L, campList, cardLevel, line, 0, string.Empty, 0, lineTileNo);
		}

		// 1Tick
		virtual protected void UpdateBattleData(long deltaTimeTicks, long curTimeTicks, bool onlyData = false)
		{// 유닛들 데이터 업데이트. 하위에서 호출.
			// One pass over the field in seqNo order. Each unit's state advances, moving non-spell
			// units may request tile changes, dying units are collected, and guardians are
			// counted.
			var e = _fieldUnitList.GetEnumerator();
			_removeUnitList.Clear();
			_alliesGuardianCount = 0;
			_enemiesGuardianCount = 0;

			while (e.MoveNext())
			{
				InGameSummonDataBase data = e.Current.Value as InGameSummonDataBase;
				UnitState state = data.UpdateState(deltaTimeTicks, curTimeTicks);

				// Move!
				if (state == UnitState.Move || state == UnitState.SpecialMove)
				{
					if (data.summonType != UnitSummonType.Spell)
					{
						InGameObjDataBase objData = data as InGameObjDataBase;
						TileChangeLogic(objData, curTimeTicks);
					}
				}
				// Death
				else if ((int)state >= (int)UnitState.SelfDead)
				{
					ulong seqNo = e.Current.Key;
					_removeUnitList.Add(seqNo);

					InGameSummonDataBase delData = e.Current.Value as InGameSummonDataBase;
					if (delData.summonType != UnitSummonType.Spell && delData.isClone == false)
					{
						// Spells and clones leave the field without going through the subclass's
						// DestroyUnit.
						DestroyUnit(delData as InGameObjDataBase, curTimeTicks);
					}
				}

				//Guardian Count
				if(data.summonType == UnitSummonType.Guardian)
				{
					if(data.teamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection) {
						_alliesGuardianCount++;
					}
					if(data.teamDirection == GSingleton<StorageBattle>.instance.enemiesTeamDirection) {
						_enemiesGuardianCount++;
					}
				}
			}

			// Removal happens only after enumeration ends; ForceDead from the Destroy methods
			// takes effect here on the next pass.
			for (int i = 0; i < _removeUnitList.Count; ++i)
			{
				_fieldUnitList.Remove(_removeUnitList[i]);
			}
		}

		// 1Tick
		protected InGameObjDataBase UpdateUnitSpawnData(long deltaTimeTicks, long curTimeTicks, bool isProcessResync = false, System.Action<long> spawnTimeErrorAction = null)
		{// 유닛 생성. 데이터 먼저 만들고 오브젝트 생성.

			// Drains the spawn queue. Each entry becomes unit data plus a create pack, then the
			// spawn effect, the deck update and the removal from the queue follow in that order.
			while (true)
			{
				if (_spawnList.Count < 1)
				{
					break;
				}

				UnitSpawnData unitSpawnData = _spawnList[0];
				if(unitSpawnData.spawnType == UnitSpawnType.None) {
					// A positive spawn time already behind the current time stops the timer and
					// abandons the rest of the queue for this tick. Zero or negative times, and
					// non-None spawn types, skip the check.
					if (unitSpawnData.spawnTimeTicks > 0 && unitSpawnData.spawnTimeTicks < curTimeTicks)
					{// 디바이스 시간이 유저 타임 이하일 때 에러.
						_battleTimer.EndTimer();
						if (spawnTimeErrorAction != null)
						{
							spawnTimeErrorAction.Invoke(unitSpawnData.spawnTimeTicks);
							QUADABEX.Debug.LogError("[BattleManagerBase] UpdateUnitSpawnData, unitSpawnData.spawnTimeTicks lower than curTimeTicks. Processing spawnTimeErrorAction.");
						}
						else
						{
							GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
							  TableUIString.GetUIString(405),
							  TableContentsClientError.GetMessage(35),
							  TableUIString.GetUIString(311),
							  ChangeLoginScene);
							QUADABEX.Debug.LogError("[BattleManagerBase] UpdateUnitSpawnData, unitSpawnData.spawnTimeTicks lower than curTimeTicks");
						}
						return null;
					}
				}

				// Starts as Spell and ends up as the type of the last Unit or Building in the
				// group. Camp- and Guardian-only spawns therefore report Spell to the effect
				// callback.
				UnitSummonType unitSummonType = UnitSummonType.Spell;
                
				int summonCount = unitSpawnData.summonUnitList.Count;
				for (int i = 0; i < summonCount; ++i)
				{
					Vector3 vcOffsetPos = Vector3.zero;
					switch (unitSpawnData.summonUnitList[i].summonType)
					{
						case UnitSummonType.Unit:
							// Looks up the formation for the group size; for a group of 3, units 0
							// to 2 take _formation[3][0] to _formation[3][2]. A group size with no
							// table row throws KeyNotFoundException.
							vcOffsetPos = _formation[summonCount][i];
							unitSummonType = UnitSummonType.Unit;
							break;
						case UnitSummonType.Building:
							unitSummonType = UnitSummonType.Building;
							break;
						case UnitSummonType.Camp:
							// Camps and guardians get fixed x offsets of 15000 and 25000 instead
							// of a formation slot.
							vcOffsetPos += new Vector3(15 * 1000, 0, 0);
							break;
						case UnitSummonType.Guardian:
							vcOffsetPos += new Vector3(25 * 1000, 0, 0);
							break;
					}

					ulong seqNo = unitSpawnData.summonUnitList[i].seqNo;
					int tableNo = unitSpawnData.summonUnitList[i].tableNo;
					int statControlLinkNo = unitSpawnData.summonUnitList[i].statControlLinkNo;
					UnitSummonType summonType = unitSpawnData.summonUnitList[i].summonType;

					InGameSummonDataBase unitData = CreateUnitData(
						_fieldUnitList,
						seqNo, unitSpawnData, i, 
						GSingleton<StageManager>.instance.convertTileSize, (int)vcOffsetPos.x);

					// A failed create (an unknown create type) puts nothing on the field. A seqNo
					// already on the field makes Add throw.
					if (unitData != null)
					{
						_fieldUnitList.Add(seqNo, unitData);

						// Only a unit spawned alone gets a random Y position.
						bool isRandPosY = summonCount > 1 ? false : true;
						TableUnitData tempTableUnitData = unitData.tableUnitData;
						if (unitData.isAlly == false)
						{// 유닛인 경우 적 연결 번호가 있으면 적 연동 번호를 리소스에 넣는다.
							int enemyTableNo = tempTableUnitData.enemyUnitLink;
							if (enemyTableNo > 0)
							{
								tempTableUnitData = TableUnit.GetData(enemyTableNo);
							}
						}

						UnitCreatePack unitCreatePack = new UnitCreatePack(tempTableUnitData.resourceName, isRandPosY, vcOffsetPos);
						// 트레이닝 클리어 조건에 쓰이는 리스트
						if(_allUnitCreatePackDataDictioanry.ContainsKey(seqNo) == false) {
							_allUnitCreatePackDataDictioanry.Add(seqNo, unitCreatePack);
						}
						// 트레이닝 클리어 체크 후 즉각 유닛오브젝트 생성을 위한 데이터 리스트
						_instantiateUnitDataDictionary.Add(seqNo, unitCreatePack);
					}
				}

				// During a resync, the data is rebuilt without playing the summon effect.
				if (isProcessResync == false)
                {
					_createSummonEffectObjCallback(
						GSingleton<StorageBattle>.instance.IsAlly(unitSpawnData.userNo)
						, unitSpawnData.spawnType
						, unitSummonType
						, unitSpawnData.lineType
						, unitSpawnData.tileNo
					);
				}

				UpdateDeckDataUserCard(unitSpawnData);

				_spawnList.Remove(unitSpawnData);
			}
			return null;
		}

        /// <summary>
        /// Marks the spawned card as used in its owner's in-game deck. Spawns with unit number 0,
        /// such as camps, and clone or move spawns never consume a card. An unknown card is
        /// ignored.
        /// </summary>
        virtual protected void UpdateDeckDataUserCard(UnitSpawnData spawnData) {
			if (spawnData.unitNo == 0) {
				return;
			}

			if (spawnData.spawnType == UnitSpawnType.Clone || 
				spawnData.spawnType == UnitSpawnType.MoveToLeft || 
				spawnData.spawnType == UnitSpawnType.MoveToRight) {
				return;
			}

			var cardData = GSingleton<StorageBattle>.instance.GetCardData(spawnData.userNo, spawnData.unitNo);
			if (cardData != null)
			{
				var userData = GSingleton<StorageBattle>.instance.GetUserData(spawnData.userNo);
				userData.inGameUserData.inGameDeckData.UseCard(cardData);
			}
		}

		/// <summary>
		/// Picks the in-game data class from the unit table's create type. The default case logs a
		/// warning and returns null, which UpdateUnitSpawnData treats as nothing to place.
		/// </summary>
		private InGameSummonDataBase CreateUnitData(
			SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList,
			ulong objSeqNo, UnitSpawnData data, int summonUnitIdx,
			int tileSize, int offsetPosX
			)
		{
			InGameSummonDataBase unitData = null;
			QUADABEX.UnitCreateType unitCreateType = QUADABEX.TableUnit.GetCreateType(data.summonUnitList[summonUnitIdx].tableNo);
			switch (unitCreateType)
			{
				case QUADABEX.UnitCreateType.UnitCommon:
					unitData = new InGameUnitData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.CampCommon:
					unitData = new InGameCampData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.GuardCommon:
					unitData = new InGameGuardData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.SpellCommon:
					unitData = new InGameRangeSpellData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.BuildingCommon:
					unitData = new InGameBuildingData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;

				case QUADABEX.UnitCreateType.UnitBusinessMan:
					unitData = new InGameUnitBusinessManData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitIceKing:
					unitData = new InGameUnitIceKingData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitDukeOfNuts:
					unitData = new InGameUnitDukeOfNutsData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
                case QUADABEX.UnitCreateType.UnitSwordFin:
					unitData = new InGameUnitSwordFinData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
                case QUADABEX.UnitCreateType.UnitSkeleton:
					unitData = new InGameUnitSkeletonData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitPrincessBubblegum:
					unitData = new InGameUnitPrincessBubblegumData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitScorcher:
					unitData = new InGameUnitScorcherData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitGunter:
					unitData = new InGameUnitGunterData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.BuildingKingOfMars:
					unitData = new InGameBuildingKingOfMarsData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.BuildingSkeletonTomb:
					unitData = new InGameBuildingSkeletonTombData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.BuildingBananaGuardBarracks:
					unitData = new InGameBuildingBananaGuardBarracksData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.BuildingFireWolfBarracks:
					unitData = new InGameBuildingFireWolfBarracksData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitFireWolfPup:
					unitData = new InGameUnitFireWolfPupData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitMarceline:
					unitData = new InGameUnitMarcelinData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitEarlOfLemongrab:
					unitData = new InGameUnitEarlOfLemongrabData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitBlossom:
					unitData = new InGameUnitBlossomData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitMrGus:
					unitData = new InGameUnitMrGusData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitStevenQuartzUniverse:
					unitData = new InGameUnitStevenQuartzUniverseData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitUncleGrandpaRugby:
					unitData = new InGameUnitUncleGrandpaRugbyData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitBubbles:
					unitData = new InGameUnitBubblesData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitVambreWarriorMM:
					unitData = new InGameUnitVambreWarriorMMData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitProhyasWarriorBM:
					unitData = new InGameUnitProhyasWarriorBMData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
                case QUADABEX.UnitCreateType.UnitGwenTennyson:
                    unitData = new InGameUnitGwenTennysonData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
                    break;
                case QUADABEX.UnitCreateType.UnitXLR8:
                    unitData = new InGameUnitXLR8Data(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
                    break;
				case QUADABEX.UnitCreateType.UnitButtercup:
					unitData = new InGameUnitButterCup(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				// Moving Speed Spell
				case QUADABEX.UnitCreateType.SpellMovingSpeedIncreaseType:
					unitData = new InGameMovingSpellData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX, MovingValueType.Increase);
					break;
				case QUADABEX.UnitCreateType.SpellMovingSpeedDecreaseType:
					unitData = new InGameMovingSpellData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX, MovingValueType.Decrease);
					break;
				case QUADABEX.UnitCreateType.UnitIceBear:
					unitData = new InGameUnitIceBearData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitGrizzlyBear:
					unitData = new InGameUnitGrizzlyBearData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitPandaBear:
					unitData = new InGameUnitPandaBearData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				// Types with no class of their own run as the generic creator of their kind.
				case QUADABEX.UnitCreateType.UnitDeath:
					unitData = new InGameUnitDeathData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitSelfDestructiveness:
				case QUADABEX.UnitCreateType.UnitHPSelfDestructiveness:
				case QUADABEX.UnitCreateType.UnitSummonSelfDestructiveness:
				case QUADABEX.UnitCreateType.UnitNeptr:
				case QUADABEX.UnitCreateType.UnitRattleBalls:
				case QUADABEX.UnitCreateType.UnitPowerpuffGirls:
					unitData = new InGameUnitData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.SpellTileAbsorption:
				case QUADABEX.UnitCreateType.SpellChemicalXAntidote:
				case QUADABEX.UnitCreateType.SpellTheKeystoneOfBezel:
					unitData = new InGameRangeSpellData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				default:
					QUADABEX.Debug.LogWarning("Wrong unit create type : " + unitCreateType);
					break;
			}

			if (unitData != null && GSingleton<PJConfigHandler>.instance.IsReporterOn())
			{
				string text = Util.StringFormat("[BattleManagerBase] CreateUnitData, CreationTime : ", unitData.creationTimeTicks.ToString(),
				   "\tUnitTableNo : ", unitData.tableUnitData.no.ToString(),
				   "\tSequence : ", unitData.objSeqNo.ToString()
			   );
				QUADABEX.Debug.LogSave(text);
			}
			return unitData;
		}

		/// <summary>
		/// Applies tile ownership changes from the front of the queue while they are due. The first
		/// entry not yet due stops the loop, even if a later entry is due.
		/// </summary>
		protected void UpdateTileChangeCallbackList(long currentTimeTicks)
		{
			while (true)
			{
				if (_tileChangeCallbackList.Count < 1)
				{
					break;
				}

				ChangeTilePack tileChangePack = _tileChangeCallbackList[0];
				if (tileChangePack.changedTimeTicks > currentTimeTicks)
				{// 아직 변경시간 아님
					break;
				}

				// 변경
				TeamDirection direction = GSingleton<StorageBattle>.instance.GetUserData(tileChangePack.userNo).inGameUserData.teamDirection;
				_tileList[tileChangePack.lineType][tileChangePack.tileNo] = direction;

				// 콜백
				_setChangedTileCallback(tileChangePack.lineType, tileChangePack.tileNo, direction);

				if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
				{
					int tileNo = tileChangePack.tileNo;
					if (GSingleton<StorageBattle>.instance.alliesTeamDirection == TeamDirection.TEAM_LEFT) {
						tileNo = GSingleton<StageManager>.instance.ReverseTileNo(tileChangePack.lineType, tileChangePack.tileNo);
					}

					string text = Util.StringFormat("PlayTime : ", currentTimeTicks.ToString(),     "\tTileChange ChangeTimeTicks : ",
						tileChangePack.changedTimeTicks.ToString(),     "\tOwnerUserNo : ",
						tileChangePack.userNo.ToString(),     "\tLine : ",
						tileChangePack.lineType.ToString(),     "\tTileNo : ",
						tileNo.ToString()
					);
					QUADABEX.Debug.LogSave(text);
				}
				// The entry is removed only after the data change, the callback and the log, so an
				// exception in the callback leaves it queued.
				_tileChangeCallbackList.RemoveAt(0);
			}
		}

		/// <summary>
		/// Hands each pending create pack to the unit-draw callback and then clears the batch.
		/// Packs whose unit has already left the field, or any packs when no callback is set, are
		/// dropped.
		/// </summary>
		protected void InstantiateUnits()
		{
			if (_instantiateUnitDataDictionary.Count == 0)
			{
				return;
			}

			var e = _instantiateUnitDataDictionary.GetEnumerator();
			ulong key = 0;
			while (e.MoveNext())
			{
				key = e.Current.Key;
				UnitCreatePack unitCreatePack = e.Current.Value;

				// 유닛
				if (_fieldUnitList.ContainsKey(key) && _createUnitObjCallback != null)
				{
					_createUnitObjCallback(_fieldUnitList[key], unitCreatePack.resourceName, unitCreatePack.offsetPos, unitCreatePack.isRandPosY);
				}
			}
			_instantiateUnitDataDictionary.Clear();
		}

		/// <summary>
		/// Note the argument order: the constructor takes summonUnitList before spawnTimeTicks,
		/// unlike this method.
		/// </summary>
		public void PushUnitSpawnData(ulong userNo, ulong unitNo, int cardTableNo, long spawnTimeTicks,
		   List<SummonUnit> summonUnitList, int cardLevel, LineType line, ulong linkUnitSeqNo, string summonSoundName,
		   float summonSoundDelayTime, int tileId = 0, UnitSpawnType spawnType = UnitSpawnType.None, int positionX = 0)
		{
			UnitSpawnData unitSpawnData = new UnitSpawnData(userNo, unitNo, cardTableNo, summonUnitList, spawnTimeTicks,
				cardLevel, line, linkUnitSeqNo, summonSoundName, summonSoundDelayTime, tileId, spawnType, positionX
			);
			PushUnitSpawnData(unitSpawnData);
		}

		/// <summary>
		/// Virtual, so a subclass can intercept every queued spawn, including those from
		/// CreateCamp.
		/// </summary>
		virtual protected void PushUnitSpawnData(UnitSpawnData spawnData)
		{
			_spawnList.Add(spawnData);
		}

        /// <summary>
        /// Logs an error and returns null for a seqNo not on the field.
        /// </summary>
        public InGameSummonDataBase GetUnit(ulong unitSeq)
        {
            if (_fieldUnitList.ContainsKey(unitSeq) == false) {
				QUADABEX.Debug.LogError("[BattleManagerBase] GetUnit, _fieldUnitList not contain unit. seq= " + unitSeq);
                return null;
            }
            return _fieldUnitList[unitSeq];
        }

        #region DestroySomeType
        /// <summary>
        /// Marks every guardian dead. Spells are skipped before the cast, and the actual removal
        /// happens on the next UpdateBattleData pass.
        /// </summary>
        public void DestroyGuardian()
        {
            var e = _fieldUnitList.GetEnumerator();
            while (e.MoveNext())
            {
                if (e.Current.Value.summonType == UnitSummonType.Spell)
                {
                    continue;
                }

                InGameObjDataBase data = e.Current.Value as InGameObjDataBase;

                if (data.summonType == UnitSummonType.Guardian)
                {
                    data.ForceDead();
                }
            }
        }

        /// <summary>
        /// Marks every non-spell unit dead except guardians and camps, on both sides.
        /// </summary>
        public void DestroyFieldUnit()
        {
            var e = _fieldUnitList.GetEnumerator();
            while (e.MoveNext())
            {
                if (e.Current.Value.summonType == UnitSummonType.Spell)
                {
                    continue;
                }

                InGameObjDataBase data = e.Current.Value as InGameObjDataBase;

                if (data.summonType != UnitSummonType.Guardian
                    && data.summonType != UnitSummonType.Camp)
                {
                    data.ForceDead();
                }
            }
        }

        /// <summary>
        /// Same as DestroyFieldUnit, restricted to units whose isAlly is true.
        /// </summary>
        public void DestroyLeftFieldUnit()
        {
            var e = _fieldUnitList.GetEnumerator();
            while (e.MoveNext())
            {
                if (e.Current.Value.summonType == UnitSummonType.Spell)
                {
                    continue;
                }
                InGameObjDataBase data = e.Current.Value as InGameObjDataBase;
                if (data.isAlly == false)
                {
                    continue;
                }

                if (data.summonType != UnitSummonType.Guardian
                    && data.summonType != UnitSummonType.Camp)
                {
                    data.ForceDead();
                }
            }
        }

        /// <summary>
        /// Same as DestroyFieldUnit, restricted to units whose isAlly is false.
        /// </summary>
        public void DestroyRightFieldUnit()
        {
            var e = _fieldUnitList.GetEnumerator();
            while (e.MoveNext())
            {
                if (e.Current.Value.summonType == UnitSummonType.Spell)
                {
                    continue;
                }
                InGameObjDataBase data = e.Current.Value as InGameObjDataBase;
                if (data.isAlly == true)
                {
                    continue;
                }

                if (data.summonType != UnitSummonType.Guardian
                    && data.summonType != UnitSummonType.Camp)
                {
                    data.ForceDead();
                }
            }
        }

        /// <summary>
        /// isAlly names the losing side. All of that side's units die, including camps and
        /// guardians, while the winner's units other than camps are set idle.
        /// </summary>
        public void DestroyLoseFieldUnits(bool isAlly)
        {// 패배측의 유닛을 모두 지운다.
            var e = _fieldUnitList.GetEnumerator();
            while (e.MoveNext())
            {
                if (e.Current.Value.summonType == UnitSummonType.Spell)
                {
                    continue;
                }
                InGameObjDataBase data = e.Current.Value as InGameObjDataBase;
                if (isAlly)
                {
	              	if (data.isAlly)
	                {// 아군이 패배하면 아군 유닛은 전부 폭발!
	                    data.ForceDead();
	                }
	                else
	                {
	                    if (data.summonType != UnitSummonType.Camp)
	                    {
	                        data.ChangeStateIdle();
	                    }
                    }
                }
                else {
                    if (data.isAlly == false)
	                {// 적이 패배하면 적 유닛은 전부 폭발!
	                    data.ForceDead();
	                }
	                else
	                {
	                    if (data.summonType != UnitSummonType.Camp)
	                    {
	                        data.ChangeStateIdle();
	                    }
	                }
                }
            }
        }
        #endregion


		#region check requesting card

		/// <summary>
		/// Reads the selected card through the BattleController singleton's battle manager and
		/// queues its number only if it is not already pending. It returns false for a duplicate,
		/// and throws if no card is selected.
		/// </summary>
		public bool AddRequestCardData()
		{
			ulong cardNo = QUADABEX.MonoSingleton<BattleController>.instance.battleManager.selectedCardData.cardNo;
			bool res = true;
			for (int i = 0; i < _requestCardNoList.Count; ++i)
            {
				if (_requestCardNoList[i] == cardNo)
				{
					res = false;
					break;
				}
			}

			if (res)
			{
				_requestCardNoList.Add(cardNo);
			}
           
            return res;
		}

		/// <summary>
		/// Drops the oldest pending request; an empty queue is left as is.
		/// </summary>
		public void RemoveRequestCardNoAtFirst()
		{
			if (_requestCardNoList.Count > 0)
			{
				_requestCardNoList.RemoveAt(0);
			}
		}

		/// <summary>
		/// True only when no summon request is pending.
		/// </summary>
		public bool IsSummonRequestAble()
		{
			return _requestCardNoList.Count <= 0;
		}

		#endregion

		/// <summary>
		/// The popup callback used when a spawn falls behind the clock with no error action
		/// supplied. It resets in-game data before switching scenes.
		/// </summary>
		virtual protected void ChangeLoginScene()
		{
			// 인게임에서 사용한 모든 정보 초기화
			FENNODEXUtil.ResetInGameData();
			SceneChanger.ChangeScene(SceneList.Login, true);
		}

		/// <summary>
		/// Counts the lines marked destroyed for a team; a missing dictionary or team gives 0.
		/// </summary>
		public int GetPlacementDestroyedCount(TeamDirection teamDirection)
		{
			if (_placementDestroyedDictionary == null)
			{
				return 0;
			}

			if (_placementDestroyedDictionary.ContainsKey(teamDirection) == false)
			{
				return 0;
			}

			int count = 0;
			var e = _placementDestroyedDictionary[teamDirection].GetEnumerator();
			bool isDestroyed = false;
			while (e.MoveNext())
			{
				isDestroyed = e.Current.Value;
				if (isDestroyed)
				{ 
					++count;
				}
			}

			return count;
		}

		/// <summary>
		/// Creates the dictionary, team entry or line entry as needed, so it also works before
		/// InitializeBattleManager has built them.
		/// </summary>
		public void SetPlacementDestroyed(TeamDirection teamDirection, LineType line)
		{
			if (_placementDestroyedDictionary == null)
			{
				_placementDestroyedDictionary = new Dictionary<TeamDirection, Dictionary<LineType, bool>>();
			}

			if (_placementDestroyedDictionary.ContainsKey(teamDirection) == false)
			{
				_placementDestroyedDictionary.Add(teamDirection, new Dictionary<LineType, bool>());
			}

			if (_placementDestroyedDictionary[teamDirection].ContainsKey(line) == false)
			{
				_placementDestroyedDictionary[teamDirection].Add(line, true);
			}
			else
			{
				_placementDestroyedDictionary[teamDirection][line] = true;
			}
		}

		/// <summary>
		/// Marks every line from Top up to but not including Count.
		/// </summary>
		public void SetAllPlacementDestroyed(TeamDirection teamDirection)
		{
			for (LineType line = LineType.Top; line < LineType.Count; ++line)
			{
				SetPlacementDestroyed(teamDirection, line);
			}
		}

		#region delegate
		public delegate void OnGameStart(UserData allies, UserData enemies);
		public delegate void OnNormalGameResult(QUADABEX.GameResult resultType, double endTime, int gainLadderPoint, int gainShopItemNo, int gainTilePoint, int gainGold, QUADABEX.BattleModeType battleMode);
        public delegate void OnReceiveEmoticon(ulong userNo, int emoticonNo, int emoticonIdx);

		public delegate void OnDrawSummonEffect(bool isAlly, UnitSpawnType spawnType, UnitSummonType summonType, LineType lineNo, int tileNo);
		
		public delegate void OnDrawUnit(InGameSummonDataBase unitData, string unitResourceName, Vector3 vcOffsetPos, bool isRandPosY);
		public delegate void OnDrawTile(LineType lineType, List<TeamDirection> scoreTileList, List<TeamDirection> fixedTileList);
		public delegate void OnStartChangeTile(LineType lineType, int tileNo, TeamDirection direction);
		public delegate void OnSetChangedTile(LineType lineType, int tileNo, TeamDirection direction);

		/// <summary>
		/// A queued tile ownership change; changedTimeTicks is the tick at which
		/// UpdateTileChangeCallbackList applies it.
		/// </summary>
		public struct ChangeTilePack
		{
			public ChangeTilePack(ulong sequence_, ulong userNo_, LineType lineType_, int tileNo_, long changedTimeTicks_)
			{
				sequence = sequence_;
				userNo = userNo_;
				lineType = lineType_;
				tileNo = tileNo_;
				changedTimeTicks = changedTimeTicks_;
			}

			public ulong sequence { get; private set; }
			public ulong userNo { get; private set; }
			public LineType lineType { get; private set; }
			public int tileNo { get; private set; }
			public long changedTimeTicks { get; private set; }
		}

		/// <summary>
		/// Everything InstantiateUnits needs to draw one unit: the resource name, which may have
		/// been swapped for an enemy link, the random-Y flag and the offset.
		/// </summary>
		public struct UnitCreatePack
		{
			public UnitCreatePack(string resourceName_, bool isRandPosY_, Vector3 offsetPos_)
			{
				resourceName = resourceName_;
				isRandPosY = isRandPosY_;
				offsetPos = offsetPos_;
			}

			public string resourceName { get; private set; }
			public bool isRandPosY { get; private set; }
			public Vector3 offsetPos { get; private set; }
		}
		#endregion
	}
}
