using System;
using System.Collections;
using System.Collections.Generic;
using Protocol;
using QUADABEX;
using IxviLio;

namespace FENNODEX
{
   /// <summary>
   /// Sealed multiplayer variant of BattleManagerBase; the tile, field-unit, spawn and placement
   /// collections it fills from packets and snapshots are inherited members.
   /// </summary>
   public sealed class MultiBattleManager : BattleManagerBase{

      /// <summary>
      /// Reset at each GameStart response and filled by PlunderCard responses; readers get this
      /// same object through plunderSelectData and see its fields change in place.
      /// </summary>
      private PlunderSelectPack _plunderSelectData = new PlunderSelectPack();

      public PlunderSelectPack plunderSelectData{
         get { return _plunderSelectData; }
      }

      //Cards
      private OnPlunderSelect _plunderSelectCallBack;

      //Field
      private const long TILE_CHANGE_ADJUST_TIME = 10000000;	
      private Dictionary<int, TeamDirection> _clientTileChangeStatusDictionary = new Dictionary<int, TeamDirection>();

      /// <summary>
      /// Must be set before OpenPlunderSelectView runs, because that method invokes the callback
      /// without a null check and would throw NullReferenceException.
      /// </summary>
      public OnPlunderSelect plunderSelectCallBack
      {
         set{ _plunderSelectCallBack = value; }
      }

      //Deck
      private IxviLio.ResponseDelegate _responseSummon;//Receiver Legacy, Summon Response

      //Time
      private long _tileChangeClientSequence = 0;					//client에서 tileChange 요청을 보낼 때마다 1씩 증가
      /// <summary>
      /// 10,000,000 ticks, one second at the 10,000-ticks-per-millisecond scale used when
      /// converting SpawnTime; it is both the deadline added to a queued tile change and the
      /// closing window in which tile changes are no longer queued or sent.
      /// </summary>
      private const long TILE_CHANGE_LIMIT_TIME = 10000000;

      //Result
      private bool _isLeaveServer = false;
      /// <summary>
      /// Maps a user number to that user's position in the matching reply's user list; it keys
      /// every per-user replay collection, so a user number missing from it makes those lookups
      /// throw KeyNotFoundException.
      /// </summary>
      private Dictionary<ulong,int> _userIndexList = new Dictionary<ulong,int>();	
      /// <summary>
      /// Built by SetRoomUserData, completed by ResponseGameStart and CheckBattleResult, and set to
      /// null once CheckBattleResult has saved it.
      /// </summary>
      private ReplayData _saveToReplayData;

      public Dictionary<ulong,int> userIndexList
      {
         // Returns the live dictionary, so callers see and can change the manager's own mapping.
         get{ return _userIndexList; }
      }

       public ReplayData saveToReplayData
       {
            get{ return _saveToReplayData; }
       }
       /// <summary>
       /// Discards any record in progress; SetRoomUserData calls it first so each battle starts
       /// with an empty ReplayData.
       /// </summary>
       public void ResetSaveToReplayData()
       {
            _saveToReplayData = new ReplayData();
       }

       /// <summary>
       /// The join reply's players, in its order, are the user indexes; the replay record starts
       /// with them as its users and this user as its owner.
       /// </summary>
       private void SetRoomUserData(Response.MatchingRes matching)
       {
            ResetSaveToReplayData();
            Dictionary<int, ReplayUserData> replayUserList = new Dictionary<int, ReplayUserData>();
            for (int i = 0; i < matching.Users.Count; i++)
            {
               Protocol.User user = matching.Users[i];
               if (user.UserType == UserType.OBSERVER)
                  continue;

               // i also counts skipped observers, so indexes can have gaps: users [player,
               // observer, player] give indexes 0 and 2. Add throws on a repeated user number,
               // which is why OnInitialize replaces the dictionary before a new battle fills it.
               _userIndexList.Add(user.UserNo, i);
               replayUserList.Add(i, new ReplayUserData(user, matching.Kingdoms.Find(kingdom => kingdom.KingdomNo == user.KingdomNo), StorageBattle.instance.battleMode));
            }

            RecordData recordData = new RecordData();
            // The local user is the record's owner; the user list holds both players keyed by the
            // same indexes as _userIndexList.
            recordData.SetOwner(StorageBattle.instance.myUserNo);
            recordData.SetUserList(replayUserList);
            _saveToReplayData.SetRecordData(recordData);
            _saveToReplayData.SetBattleData(new ReplayBattleData());
       }
      /// <summary>
      /// _resultRes and _isResultComplete are set together by a successful GameResult response and
      /// cleared together at the end of CheckBattleResult.
      /// </summary>
      private Response _resultRes = null;
      private bool _isResultComplete = false;
      /// <summary>
      /// Becomes true at the end of ResponseGameStart, once camp, seed and line data are in the
      /// replay; while it is false CheckBattleResult does not save a replay.
      /// </summary>
      private bool _isReplaySavePossible = false;

      //BattleData Sync.
      private const int BATTLE_SYNC_DATA_MAX_COUNT = 2;
      /// <summary>
      /// Counted in fixed simulation steps of _frameAsyncTicks each, not in frames; steps run while
      /// _isProcessBattleSync is set are not counted.
      /// </summary>
      private const int NEXT_SAVE_BATTLE_SYNC_DATA_COUNT = 1200;

      /// <summary>
      /// Per user index, the summons and emoticons gathered for the replay; snapshots copy them and
      /// a resync restores them together with the rest of the state.
      /// </summary>
      private Dictionary<int, List<ReplayUnitSpawnData>> _toSaveUnitSummonReplayDataList = new Dictionary<int, List<ReplayUnitSpawnData>>();
      private Dictionary<int, List<ReplayEmoticonData>> _toSaveEmoticonReplayDataList = new Dictionary<int, List<ReplayEmoticonData>>();

      /// <summary>
      /// Snapshot slots; OnInitialize tops the list up to BATTLE_SYNC_DATA_MAX_COUNT entries and
      /// the save step in UpdateBattle overwrites the entry with the smallest playTimeTicks.
      /// </summary>
      private List<BattleSyncData> _battleSyncDataList = new List<BattleSyncData>(BATTLE_SYNC_DATA_MAX_COUNT);
      private int _nextSaveBattleSyncDataTimeCount = 0;
      /// <summary>
      /// Set by the UpdateUnitSpawnData callback in UpdateBattleData together with
      /// _battleResyncTimeTicks; UpdateBattle checks it after every fixed step and runs
      /// ProcessBattleResync with that time as the restore condition.
      /// </summary>
      private bool _isNeedBattleResync = false;
      private long _battleResyncTimeTicks = 0;
      /// <summary>
      /// True from SetBattleData on a reconnect or from ProcessBattleResync until the next
      /// UpdateBattle pass that runs the fixed-step loop; while set, tile-change and destroy
      /// requests are not sent, snapshots are not saved and the ping check is skipped.
      /// </summary>
      private bool _isProcessBattleSync = false;
      /// <summary>
      /// Snapshot of the battle state at one simulated time, written by its SetBattleSyncData and
      /// read back by the manager's SetBattleSyncData during a resync. A slot whose _playTimeTicks
      /// is long.MaxValue can never be restored, because that value is never below the restore
      /// condition.
      /// </summary>
      private class BattleSyncData
      {
         #region Variable
         /// <summary>
         /// Compared with the handler's current battle token on restore, so a snapshot taken under
         /// a different token is skipped.
         /// </summary>
         private string _battleToken = string.Empty;
         private long _playTimeTicks = long.MaxValue;		//MultiBattleManager, 배틀경과시간 PlayTimeTicks에 싱크를 맞춘다.

         private ulong _appliedResponsePacketSequence = 0;	//어플리케이션중 Response.Seq 패킷 중, 최종적으로 Process된 패킷의 Sequence
         /// <summary>
         /// Tile ownership per line, one TeamDirection per tile index, in the same layout as the
         /// manager's _tileList.
         /// </summary>
         private Dictionary<LineType, List<TeamDirection>> _tileList = new Dictionary<LineType, List<TeamDirection>>();
         private PlayState _playState = PlayState.NONE;
         private Dictionary<ulong, InGameSummonDataBase> _fieldUnitDictionary = new Dictionary<ulong, InGameSummonDataBase>();
         private List<ulong> _removeUnitList = new List<ulong>();
         private Dictionary<ulong, BattleManagerBase.UnitCreatePack> _instantiateUnitDataDictionary = new Dictionary<ulong, BattleManagerBase.UnitCreatePack>();
         private List<BattleManagerBase.ChangeTilePack> _tileChangeCallbackList = new List<BattleManagerBase.ChangeTilePack>();
         private List<UnitSpawnData> _spawnList = new List<UnitSpawnData>();
         private ulong _alliesCampSeqNo = 0;
         private ulong _enemiesCampSeqNo = 0;
         private Dictionary<TeamDirection,Dictionary<LineType,bool>> _placementDestroyedDictionary = new Dictionary<TeamDirection,Dictionary<LineType, bool>>();
         private Dictionary<TeamDirection,Dictionary<LineType,bool>> _consumeCheckList = new Dictionary<TeamDirection,Dictionary<LineType, bool>>();
         private bool _isAlliesCampAttackPossible = false;
         private bool _isEnemiesCampAttackPossible = false;
         private bool _isAlliesManaReturnEffectOn = false;
         private bool _isEnemiesManaReturnEffectOn = false;
         /// <summary>
         /// Holds StorageBattle's clone number at save time; restored through
         /// StorageBattle.SetCloneSeqNo.
         /// </summary>
         private int _cloneSequence = 0;
         private Dictionary<int, TeamDirection> _clientTileChangeStatusDictionary = new Dictionary<int, TeamDirection>();
         private long _tileChangeClientSequence = 0;

         private Dictionary<int, List<ReplayUnitSpawnData>> _toSaveUnitSummonReplayDataList = new Dictionary<int, List<ReplayUnitSpawnData>>();
         private Dictionary<int, List<ReplayEmoticonData>> _toSaveEmoticonReplayDataList = new Dictionary<int, List<ReplayEmoticonData>>();

         /// <summary>
         /// The local user's deck order and hand position, restored into inGameDeckData so card
         /// draws continue from the same point after a resync.
         /// </summary>
         private List<int> _userCardOrderList = new List<int>();
         private int _userCardHandOrder = -1;

         #endregion

         #region Propery
         public string battleToken { get { return _battleToken; } }
         public long playTimeTicks { get { return _playTimeTicks; } }
         public ulong appliedResponsePacketSequence { get { return _appliedResponsePacketSequence; } }
         public Dictionary<LineType, List<TeamDirection>> tileList { get { return _tileList; } }
         public PlayState playState { get { return _playState; } }
         public Dictionary<ulong, InGameSummonDataBase> fieldUnitList { get { return _fieldUnitDictionary; } }
         public List<ulong> removeUnitList { get { return _removeUnitList; } }
         public Dictionary<ulong, BattleManagerBase.UnitCreatePack> instantiateUnitDataDictionary { get { return _instantiateUnitDataDictionary; } }
         public List<BattleManagerBase.ChangeTilePack> tileChangeCallbackList { get { return _tileChangeCallbackList; } }
         public List<UnitSpawnData> spawnList { get { return _spawnList; } }
         public ulong alliesCampSeqNo { get { return _alliesCampSeqNo; } }
         public ulong enemiesCampSeqNo { get { return _enemiesCampSeqNo; } }
         public Dictionary<TeamDirection, Dictionary<LineType, bool>> placementDestroyedDictionary { get { return _placementDestroyedDictionary; } }
         public Dictionary<TeamDirection, Dictionary<LineType, bool>> consumeCheckList { get { return _consumeCheckList; } }
         public bool isAlliesCampAttackPossible { get { return _isAlliesCampAttackPossible; } }
         public bool isEnemiesCampAttackPossible { get { return _isEnemiesCampAttackPossible; } }
         public bool isAlliesManaReturnEffectOn { get { return _isAlliesManaReturnEffectOn; } }
         public bool isEnemiesManaReturnEffectOn { get { return _isEnemiesManaReturnEffectOn; } }
         public int cloneSequence { get { return _cloneSequence; } }
         public Dictionary<int, TeamDirection> clientTileChangeStatusDictionary { get { return _clientTileChangeStatusDictionary; } }
         public long tileChangeClientSequence { get { return _tileChangeClientSequence; } }
         public Dictionary<int, List<ReplayUnitSpawnData>> toSaveUnitSummonReplayDataList { get { return _toSaveUnitSummonReplayDataList; } }
         public Dictionary<int, List<ReplayEmoticonData>> toSaveEmoticonReplayDataList { get { return _toSaveEmoticonReplayDataList; } }
         public List<int> userCardOrderList { get { return _userCardOrderList; } }
         public int userCardHandOrder { get { return _userCardHandOrder;}}
         #endregion

         #region Method
         /// <summary>
         /// Marks the slot unusable for restores: long.MaxValue fails the playTimeTicks &lt;
         /// condition test for any condition.
         /// </summary>
         public void ResetPlayTimeTicks()
         {
            _playTimeTicks = long.MaxValue;
         }

         /// <summary>
         /// Copies the manager's live state into this snapshot. Field units and spawn entries are
         /// stored through Clone; unit create packs, tile change packs and replay entries are added
         /// as they are. Maps of lists or inner maps are updated per key in place, so a key missing
         /// from the source keeps its previous value here.
         /// </summary>
         public void SetBattleSyncData(string battleToken_, long playTimeTicks_, ulong appliedResponsePacketSequence_, Dictionary<LineType, List<TeamDirection>> tileList_, 
                      PlayState playState_, SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList_, List<ulong> removeUnitList_, 
                      Dictionary<ulong, BattleManagerBase.UnitCreatePack> instantiateUnitDataDictionary_, List<BattleManagerBase.ChangeTilePack> tileChangeCallbackList_, 
                      List<UnitSpawnData> spawnList_, ulong alliesCampSeqNo_, ulong enemiesCampSeqNo_, Dictionary<TeamDirection, Dictionary<LineType, bool>> placementDestroyedDictionary_, 
                      Dictionary<TeamDirection, Dictionary<LineType, bool>> consumeCheckList_, bool isAlliesCampAttackPossible_, bool isEnemiesCampAttackPossible_, 
                      bool isAlliesManaReturnEffectOn_, bool isEnemiesManaReturnEffectOn_, int cloneSequence_, Dictionary<int, TeamDirection> clientTileChangeStatusDictionary_, 
                      long tileChangeClientSequence_, Dictionary<int, List<ReplayUnitSpawnData>> toSaveUnitSummonReplayDataList_, 
                      Dictionary<int, List<ReplayEmoticonData>> toSaveEmoticonReplayDataList_, List<int> userCardHandOrderList_, int userCardHandOrder_)
         {
            _battleToken = battleToken_;
            _playTimeTicks = playTimeTicks_;
            _appliedResponsePacketSequence = appliedResponsePacketSequence_;
            Debug.LogWarning("[BattleSyncData] SaveBattleSyncData, Save seq= " + _appliedResponsePacketSequence);

            IDictionaryEnumerator dictionaryEnumerator = null;

            //tileList_
            dictionaryEnumerator = (IDictionaryEnumerator)tileList_.GetEnumerator();
            LineType lineType = LineType.NONE;
            List<TeamDirection> prevTileTeamStateList = null;
            while (dictionaryEnumerator.MoveNext())
            {
               lineType = (LineType)dictionaryEnumerator.Key;
               prevTileTeamStateList = dictionaryEnumerator.Value as List<TeamDirection>;

               if (!_tileList.ContainsKey(lineType))
               {
                  // A new line gets a copied list; an existing line is overwritten index by index,
                  // which expects the source list to be no longer than the stored one, or the
                  // indexer throws ArgumentOutOfRangeException.
                  _tileList.Add(lineType, new List<TeamDirection>(prevTileTeamStateList));
               }
               else
               {
                  for (int i = 0; i < prevTileTeamStateList.Count; i++)
                  {
                     _tileList[lineType][i] = prevTileTeamStateList[i];
                  }
               }
            }
            _playState = playState_;

            //fieldUnitList_
            _fieldUnitDictionary.Clear();
            dictionaryEnumerator = (IDictionaryEnumerator)fieldUnitList_.GetEnumerator();
            ulong seqNo = 0;
            InGameSummonDataBase inGameSummonDataBase = null;
            while (dictionaryEnumerator.MoveNext())
            {
               seqNo = (ulong)dictionaryEnumerator.Key;
               inGameSummonDataBase = dictionaryEnumerator.Value as InGameSummonDataBase;
               // Stored through Clone rather than as the live object, so later simulation steps
               // act on a different instance than the saved one.
               _fieldUnitDictionary.Add(seqNo,inGameSummonDataBase.Clone());
            }

            _removeUnitList.Clear();
            for (int i = 0; i < removeUnitList_.Count; i++)
            {
               _removeUnitList.Add(removeUnitList_[i]);
            }

            //instantiateUnitDataDictionary_
            _instantiateUnitDataDictionary.Clear();
            dictionaryEnumerator = (IDictionaryEnumerator)instantiateUnitDataDictionary_.GetEnumerator();
            ulong objSeqNo = 0;
            while (dictionaryEnumerator.MoveNext())
            {
               objSeqNo = (ulong)dictionaryEnumerator.Key;
               BattleManagerBase.UnitCreatePack unitCreatePack = (BattleManagerBase.UnitCreatePack)dictionaryEnumerator.Value ;
               _instantiateUnitDataDictionary.Add( objSeqNo, unitCreatePack );
            }

            _tileChangeCallbackList.Clear();
            for (int i = 0; i < tileChangeCallbackList_.Count; i++)
            {
               BattleManagerBase.ChangeTilePack prevChangeTilePack = tileChangeCallbackList_[i];
               _tileChangeCallbackList.Add(prevChangeTilePack);
            }

            _spawnList.Clear();
            for (int i = 0; i < spawnList_.Count; i++)
            {
               UnitSpawnData unitSpawnData = spawnList_[i];
               _spawnList.Add(unitSpawnData.Clone());
            }

            _alliesCampSeqNo = alliesCampSeqNo_;
            _enemiesCampSeqNo = enemiesCampSeqNo_;


            //placementDestroyedDictionary_
            dictionaryEnumerator = (IDictionaryEnumerator)placementDestroyedDictionary_.GetEnumerator();
            TeamDirection teamDir = TeamDirection.NONE_TD;
            Dictionary<LineType,bool> destroyedStatus = null; 
            while (dictionaryEnumerator.MoveNext())
            {
               teamDir = (TeamDirection)dictionaryEnumerator.Key;
               destroyedStatus = dictionaryEnumerator.Value as Dictionary<LineType,bool>;
               
               if (!_placementDestroyedDictionary.ContainsKey(teamDir))
               {
                  // The first save for a team copies its whole line map; later saves assign each
                  // line's flag from the source.
                  _placementDestroyedDictionary.Add(teamDir,new Dictionary<LineType, bool>(destroyedStatus));
               }
               else
               {
                  IDictionaryEnumerator dictionaryEnumerator_1 = (IDictionaryEnumerator)destroyedStatus.GetEnumerator();

                  LineType lineType1 = LineType.NONE;
                  bool isDestroyed = false;
                  while (dictionaryEnumerator_1.MoveNext())
                  {
                     lineType1 = (LineType)dictionaryEnumerator_1.Key;
                     isDestroyed = (bool)dictionaryEnumerator_1.Value;
                     _placementDestroyedDictionary[teamDir][lineType1] = isDestroyed;
                  }
               }
            }

            //consumeCheckList_
            dictionaryEnumerator = (IDictionaryEnumerator)consumeCheckList_.GetEnumerator();
            TeamDirection teamDir1 = TeamDirection.NONE_TD;
            Dictionary<LineType,bool> prevConsumeCheckList_ = null; 
            while (dictionaryEnumerator.MoveNext())
            {
               teamDir1 = (TeamDirection)dictionaryEnumerator.Key;
               prevConsumeCheckList_ = dictionaryEnumerator.Value as Dictionary<LineType,bool>;
               
               if (!_consumeCheckList.ContainsKey(teamDir1))
               {
                  _consumeCheckList.Add(teamDir1,new Dictionary<LineType, bool>(prevConsumeCheckList_));
               }
               else
               {
                  IDictionaryEnumerator dictionaryEnumerator_1 = (IDictionaryEnumerator)prevConsumeCheckList_.GetEnumerator();

                  LineType lineType1 = LineType.NONE;
                  bool _isConsume = false;
                  while (dictionaryEnumerator_1.MoveNext())
                  {
                     lineType1 = (LineType)dictionaryEnumerator_1.Key;
                     _isConsume = (bool)dictionaryEnumerator_1.Value;
                     _consumeCheckList[teamDir1][lineType1] = _isConsume;
                  }
               }
            }

            _isAlliesCampAttackPossible = isAlliesCampAttackPossible_;
            _isEnemiesCampAttackPossible = isEnemiesCampAttackPossible_;
            _isAlliesManaReturnEffectOn = isAlliesManaReturnEffectOn_;
            _isEnemiesManaReturnEffectOn = isEnemiesManaReturnEffectOn_;

            // At the call in UpdateBattle this is StorageBattle.instance.cloneNo, not a field of
            // the manager.
            _cloneSequence = cloneSequence_;

            _clientTileChangeStatusDictionary.Clear();
            dictionaryEnumerator = (IDictionaryEnumerator)clientTileChangeStatusDictionary_.GetEnumerator();
            int keyValue = 0;
            TeamDirection changeValue = TeamDirection.NONE_TD;
            while (dictionaryEnumerator.MoveNext())
            {
               keyValue = (int)dictionaryEnumerator.Key;
               changeValue = (TeamDirection)dictionaryEnumerator.Value;
               _clientTileChangeStatusDictionary.Add(keyValue,changeValue);
            }
            // Saved with the tile request map so replayed tile changes continue numbering from the
            // snapshot's value.
            _tileChangeClientSequence = tileChangeClientSequence_;

            dictionaryEnumerator = (IDictionaryEnumerator)toSaveUnitSummonReplayDataList_.GetEnumerator();
            int userIndex = 0;
            List<ReplayUnitSpawnData> toSaveReplayUnitSpawnDataList_ = null;
            while (dictionaryEnumerator.MoveNext())
            {
               userIndex = (int)dictionaryEnumerator.Key;
               toSaveReplayUnitSpawnDataList_ = dictionaryEnumerator.Value as List<ReplayUnitSpawnData>;
               // Each user's list is cleared and refilled so it ends equal to the source list;
               // user indexes absent from the source keep their earlier entries.
               if(!_toSaveUnitSummonReplayDataList.ContainsKey(userIndex))
               {
                  _toSaveUnitSummonReplayDataList.Add(userIndex,new List<ReplayUnitSpawnData>());
               }
               else
               {
                  _toSaveUnitSummonReplayDataList[userIndex].Clear();
               }

               for(int i = 0; i < toSaveReplayUnitSpawnDataList_.Count; i++)
               {
                  _toSaveUnitSummonReplayDataList[userIndex].Add(toSaveReplayUnitSpawnDataList_[i]);
               }
            }
            
            dictionaryEnumerator = (IDictionaryEnumerator)toSaveEmoticonReplayDataList_.GetEnumerator();
            List<ReplayEmoticonData> toSaveReplayEmoticonDataList_ = null;
            while (dictionaryEnumerator.MoveNext())
            {
               userIndex = (int)dictionaryEnumerator.Key;
               toSaveReplayEmoticonDataList_ = dictionaryEnumerator.Value as List<ReplayEmoticonData>;
               if(!_toSaveEmoticonReplayDataList.ContainsKey(userIndex))
               {
                  _toSaveEmoticonReplayDataList.Add(userIndex,new List<ReplayEmoticonData>());
               }
               else
               {
                  _toSaveEmoticonReplayDataList[userIndex].Clear();
               }

               for(int i = 0; i < toSaveReplayEmoticonDataList_.Count; i++)
               {
                  _toSaveEmoticonReplayDataList[userIndex].Add(toSaveReplayEmoticonDataList_[i]);
               }
            }

            // Copied element by element so later reordering of the live deck list does not change
            // the snapshot's list.
            _userCardOrderList.Clear();
            for (int i = 0; i < userCardHandOrderList_.Count; i++)
            {
               _userCardOrderList.Add(userCardHandOrderList_[i]);
            }
            _userCardHandOrder = userCardHandOrder_;
         }
         #endregion
      }

      /// <summary>
      /// Ping threshold compared in CheckCurrentPing with the larger of current and average ping;
      /// the default 1000 is replaced by pingLimitTime from init table row 1 when that row exists.
      /// </summary>
      private int _pingLimitTime = 1000;
      private bool _isPingLimit = false;

      private List<KeyValuePair<PacketType, Response>> _loadingResponsePacketList = new List<KeyValuePair<PacketType, Response>>();             //로딩중 패킷들을 한시적으로 가지고 있는다
      private List<KeyValuePair<PacketType, Response>> _battleResponsePacketList = new List<KeyValuePair<PacketType, Response>>();             //배틀중 패킷들을 한시적으로 가지고 있는다
      /// <summary>
      /// Response sequence numbers already handled, used to drop resent packets; a Seq of 0 is
      /// never recorded, so such packets are processed each time they arrive.
      /// </summary>
      private List<ulong> _gainSeqList = new List<ulong>();
      private ulong _appliedResponsePacketSequence = 0;                                            //배틀중 Response.Seq 패킷 중, 최종적으로 Process된 패킷의 Sequence.

      /// <summary>
      /// True while the ping is over the limit or a resync is running, covering both cases in which
      /// requests may stall.
      /// </summary>
      public bool isInGameWarning{

         get { return _isPingLimit || _isProcessBattleSync; }
      }

      /// <summary>
      /// Resets per-battle state and hooks the network handler: received packets go to
      /// KeepServerPacket and are buffered until SetBattleData resets that delegate, notifications
      /// go to NotificateMessageReceiver, and a server leave only sets a flag that UpdateBattle
      /// turns into a popup.
      /// </summary>
      protected override void OnInitialize()
      {
         base.OnInitialize();
         _clientTileChangeStatusDictionary.Clear();
         _tileChangeClientSequence = 0L;
         _userIndexList = new Dictionary<ulong, int>();
         _resultRes = null;
         _isResultComplete = false;
         _isReplaySavePossible = false;

         // Slots are kept between battles; the list only grows to BATTLE_SYNC_DATA_MAX_COUNT, and
         // each slot's time is then reset so no snapshot from an earlier battle can be restored.
         for (int i = _battleSyncDataList.Count; i < BATTLE_SYNC_DATA_MAX_COUNT; i++)
         {
            _battleSyncDataList.Add(new BattleSyncData());
         }
         for (int i = 0; i < _battleSyncDataList.Count; i++)
         {
            _battleSyncDataList[i].ResetPlayTimeTicks();
         }
         _nextSaveBattleSyncDataTimeCount = 0;
         _isNeedBattleResync = false;
         _battleResyncTimeTicks = 0L;
         _isProcessBattleSync = false;

         _battleResponsePacketList.Clear();
         _appliedResponsePacketSequence = 0;

         _isPingLimit = false;
         // Table row 1 is read for the ping limit; a missing row leaves the previous value in
         // place.
         TableInitTableData initData = TableInitTable.GetData(1);
         if(initData != null)
         {
            _pingLimitTime = initData.pingLimitTime;
         }

         _loadingResponsePacketList.Clear();
         NetSingleton<PVPNetHandler_Clone>.instance.SetProcessReceivedMessageDelegate(KeepServerPacket);
         NetSingleton<PVPNetHandler_Clone>.instance.SetNotifyDelegate(NotificateMessageReceiver);
         NetSingleton<PVPNetHandler_Clone>.instance.SetLeaveServerAction(LeaveServerAction);
      }

      /// <summary>
      /// Builds the replay user list, then drains the packets buffered during loading through the
      /// normal receiver before detaching the buffer delegate. A reconnect in the kReceive state
      /// starts in resync mode. The game start request is skipped when the play state is already
      /// GAME_RESULT.
      /// </summary>
      protected override void SetBattleData(List<int> dummyUnits = null)
      {
         SetRoomUserData(NetSingleton<PVPNetHandler_Clone>.instance.matching);
         // Read before the buffered packets are processed, so their handling already sees resync
         // mode when reconnecting.
         _isProcessBattleSync = (NetSingleton<PVPNetHandler_Clone>.instance.reconnectProcessState == TCPHandler.ReconnectProcessState.kReceive);         //이 시점을 기점으로 처리하여도 상관없습니다.

         // Processed in arrival order; each passes through the error and duplicate checks and is
         // stored like a live packet, so it can be replayed by a later resync.
         for (int i = 0; i < _loadingResponsePacketList.Count; i++)
         {
            KeyValuePair<PacketType, Response> tempPacketResponse = _loadingResponsePacketList[i];
            NotificateMessageReceiver (tempPacketResponse.Key, tempPacketResponse.Value);
         }
         _loadingResponsePacketList.Clear();
         NetSingleton<PVPNetHandler_Clone>.instance.ResetProcessReceivedMessageDelegate();

         Debug.Log ("[MultiBattleManager] SetBattleData, _playState : " + _playState);
         if (_playState != PlayState.GAME_RESULT) {
            RequestGameStart ();
         }
      }

      /// <summary>
      /// Returns false without sending when the handler is frozen, the local mana is below the
      /// selected card's cost, or AddRequestCardData refuses; for example mana 3.5 against cost 4
      /// returns false. Mana is not deducted here: the UnitSummon response sets it from CurrMana.
      /// </summary>
      public override bool RequestSummon(LineType lineType, int tileNo, IxviLio.ResponseDelegate summonCallback = null)
      {
         if(NetSingleton<PVPNetHandler_Clone>.instance.isFreeze)		//서버가 프리즈되었을 때, 서버는 아무런 응답도 내려보낼 수 없는 상태입니다. 따라서 클라이언트 단에서 이 상황을 인지하여 먼저 막아봅니다.
         {
            return false;
         }

         int cost = TableCard.GetSummonCost(_selectedCardData.tableNo);
         if(StorageBattle.instance.GetMyUserData().inGameUserData.mana < cost)
         {
            return false;
         }

         if(!MonoSingleton<BattleController>.instance.battleManager.AddRequestCardData())
         {
            return false;
         }


         // Only the latest callback is kept; it is invoked for the UnitSummon response and for
         // SUMMON_FAILED or SUMMON_NOT_ENOUGH_MANA errors, whichever arrives.
         _responseSummon = summonCallback;
         Request request = new Request();
         request.UnitSummon = new Request.UnitSummonReq();
         request.UnitSummon.CardNo = _selectedCardData.cardNo;
         request.UnitSummon.TableNo = _selectedCardData.tableNo;
         // LineType values start at 1 while the protocol's LineIdx starts at 0, so LineType value
         // 2 is sent as 1; responses add the 1 back.
         request.UnitSummon.LineIdx = (int)lineType-1;
         request.UnitSummon.TileIdx = tileNo;
         NetSingleton<PVPNetHandler_Clone>.instance.Send(PacketType.UnitSummon, request);

         return true;
      }
      
      /// <summary>
      /// StartTime goes out as 0, and LastPacketSeq carries the handler's reconnectLastSeqNo; any
      /// Responses the reply carries are replayed in ResponseGameStart.
      /// </summary>
      private void RequestGameStart()
      {
         Request request = new Request();
         request.GameStart = new Request.GameStartReq();
         request.GameStart.StartTime = 0;
         request.GameStart.LastPacketSeq = NetSingleton<PVPNetHandler_Clone>.instance.reconnectLastSeqNo;
         Debug.LogErrorOnLocal("REQUEST GAME START, LastSeq= " + NetSingleton<PVPNetHandler_Clone>.instance.reconnectLastSeqNo);
         NetSingleton<PVPNetHandler_Clone>.instance.Send(PacketType.GameStart, request);
      }

      /// <summary>
      /// Shows the stored result and saves the replay; does nothing until both the result callback
      /// and _resultRes exist. Win or Lose comes from comparing WinTeamDir with the team of the
      /// first ally and of the first enemy; if it matches neither, the result stays Draw.
      /// </summary>
      private void CheckBattleResult()
      {
         if(_normalGameResultCallBack == null)
            return;

         if(_resultRes == null)
            return;

         BattleModeType modeType = (BattleModeType)_resultRes.GameResult.BattleType;
         GameResult result = GameResult.Draw;
         if (StorageBattle.instance.GetAlliesUserList()[0].inGameUserData.teamDirection == _resultRes.GameResult.WinTeamDir) {
            result = GameResult.Win;
         } else if (StorageBattle.instance.GetEnemiesList () [0].inGameUserData.teamDirection == _resultRes.GameResult.WinTeamDir) {
            result = GameResult.Lose;
         }
         Debug.LogWarning (" _resultRes.GameResult.LadderPointDelta : " + _resultRes.GameResult.LadderPointDelta);

         switch(result)
         {
         case GameResult.Win:
            // The flag follows the camp-destroy handling in ProcessingResponseData: false when
            // this side won, true when it lost; a Draw destroys nothing.
            DestroyLoseFieldUnits(false);
            break;
         case GameResult.Lose:
            DestroyLoseFieldUnits(true);
            break;
         }

         _normalGameResultCallBack.Invoke(result,_resultRes.GameResult.EndTime,_resultRes.GameResult.LadderPointDelta, _resultRes.GameResult.ShopItemNo, _resultRes.GameResult.TilePoint, _resultRes.GameResult.GoldRewardQty, modeType);

         // A positive play time means the battle actually ran, so the end direction is flagged for
         // the storage.
         if(_battleTimer.playTimeTicks > 0)
         {
            StorageBattle.instance.isEndDirection = true;
         }

         // Camp-destroy counts are written enemy side first, then allies, while tile scores are
         // allies first, then enemies. The file name is the UTC time as a 14-digit yyyyMMddHHmmss
         // string.
         if(_isReplaySavePossible && _saveToReplayData != null)	//데이터 저장 성공여부 관계없이 이루어질 수 있도록
         {
            _saveToReplayData.recordData.SetBattleMode(modeType);
            _saveToReplayData.recordData.SetBattleResult(result);
            _saveToReplayData.recordData.SetAcquiredPoint(_resultRes.GameResult.LadderPointDelta);
            _saveToReplayData.recordData.SetCampDestroyCount((byte)GetPlacementDestroyedCount(StorageBattle.instance.enemiesTeamDirection),(byte)GetPlacementDestroyedCount(StorageBattle.instance.alliesTeamDirection));
            _saveToReplayData.recordData.SetTileScore((byte)GetStarCount(StorageBattle.instance.alliesTeamDirection),(byte)GetStarCount(StorageBattle.instance.enemiesTeamDirection));
            _saveToReplayData.recordData.SetRecordTime(System.DateTime.UtcNow.ToString());
            string fileNameDate = System.DateTime.UtcNow.ToString("yyyyMMddHHmmss");
            _saveToReplayData.recordData.SetBattleDataFileName(fileNameDate);

            _saveToReplayData.battleData.SetUnitSpawnDataList(_toSaveUnitSummonReplayDataList);
            _saveToReplayData.battleData.SetEmoticonDataList(_toSaveEmoticonReplayDataList);
            
            StorageReplay.instance.SaveReplayData(_saveToReplayData);
            // Cleared after saving, so ReplayDataUpload returns at once until SetRoomUserData
            // builds a new record.
            _saveToReplayData = null;
         }

         _resultRes = null;
         _isResultComplete = false;
      }
      
      /// <summary>
      /// Asks for an upload token for this battle's record and uploads the battle data file only
      /// inside the token callback; returns at once when no replay record exists, which is the case
      /// once CheckBattleResult has saved it.
      /// </summary>
      private void ReplayDataUpload(ReplayShareType shareType,string fileName)
      {
         if (_saveToReplayData == null)
            return;

         GameInfoNetManager.instance.RequestReplayUploadToken( NetSingleton<PVPNetHandler_Clone>.instance.battleToken,shareType, _saveToReplayData.recordData, delegate (string token)
               {
					ReplayNetManager.instance.RequestReplayBattleDataUpload( fileName ,token);
               });


      }

      /// <summary>
      /// Per-frame driver, in this order: result display, leave popup, server time gap and ping
      /// checks, fixed-step simulation with snapshot and resync handling, then the timeout request.
      /// Once the result can be shown, the result branch returns before anything else runs.
      /// </summary>
      public override void UpdateBattle()
      {
         if(StorageBattle.instance.playMode != PlayMode.MULTI)
            return;

         if(_normalGameResultCallBack == null)
            return;

         if(_isResultComplete)
         {
            bool callResultdirectly = false;
            // For a cold game the result waits until server time passes the converted EndTime; for
            // other end types it waits for the timer to end or for the connection to drop.
            if(_resultRes.GameResult.EndType == GameEndType.COLDGAME)
            {
               long end_time = _battleTimer.ConvertMakeTime(_resultRes.GameResult.EndTime);
               callResultdirectly = (_battleTimer.GetServerTimeTicks() > end_time);
            }

            if(callResultdirectly || _battleTimer.timerState == BattleTimer.TimerState.End || !NetSingleton<PVPNetHandler_Clone>.instance.isConnecting)
            {
               _playState = PlayState.GAME_RESULT;
               MonoSingleton<FieldSummonObjManager>.instance.DestroyAllSummonObj();
               CheckBattleResult();
               return;
            }
         }

         // The flag is cleared after opening the popup, so it opens once per leave; it is not
         // shown when the result is already on screen.
         if(_isLeaveServer && MonoSingleton<BattleController>.instance.battleManager.playState != PlayState.GAME_RESULT)
         {
            string message = TableContentsClientError.GetMessage(28);
            string yesText = TableUIString.GetUIString(311);
            string title = TableUIString.GetUIString(405);
            GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,title, message,yesText,ChangeLoginScene,string.Empty,null);
            _isLeaveServer = false;
         }

         _battleTimer.SetServerGapTime (NetSingleton <PVPNetHandler_Clone>.instance.GetAverageServerGapTimeTicks()); // 클라의 시스템 시간을 기준으로 
         CheckCurrentPing ();

         // Nothing below runs before the game start response sets the play state, after the
         // result, or while disconnected.
         if (playState == PlayState.NONE || _playState == PlayState.GAME_RESULT)
            return;
         if( !NetSingleton<PVPNetHandler_Clone>.instance.isConnecting)
            return;

         long addTimeTicks = 0;
         // Returns the current play time and, through addTimeTicks, the ticks elapsed since the
         // previous call.
         long curPlayTimeTicks = _battleTimer.UpdateTimer(out addTimeTicks,false);

         _addedDeltaTimeTicks += addTimeTicks;
         // Fixed-step loop: with a step of 100, 250 accumulated ticks and a current time of 1000,
         // the steps run at 850 and 950 and 50 ticks carry over. The strict comparison leaves
         // exactly one step's worth pending: 200 accumulated runs one step and keeps 100.
         if(_addedDeltaTimeTicks > _frameAsyncTicks)
         {
            long updateTimeTicks = 0L;
            while(_addedDeltaTimeTicks > _frameAsyncTicks)
            {
               _addedDeltaTimeTicks-=_frameAsyncTicks;
               updateTimeTicks = curPlayTimeTicks-_addedDeltaTimeTicks;
               UpdateBattleData(_frameAsyncTicks,updateTimeTicks);

               // A resync replaces the state in the middle of the loop, so the remaining steps,
               // unit instantiation and the snapshot save are skipped this frame and the step
               // counter restarts from zero.
               if(_isNeedBattleResync)
               {
                  ProcessBattleResync(_battleResyncTimeTicks);
                  _isNeedBattleResync=false;
                  _battleResyncTimeTicks = 0L;
                  _nextSaveBattleSyncDataTimeCount = 0;

                  return;
               }
               else
               {
                  UpdateTileChangeCallbackList(updateTimeTicks);
                  if(!_isProcessBattleSync)
                  {
                     _nextSaveBattleSyncDataTimeCount++;
                  }
               }
            }
            InstantiateUnits();

            // Snapshot save after InstantiateUnits, so the saved instantiate map reflects units
            // already placed this frame.
            if(!_isProcessBattleSync && _nextSaveBattleSyncDataTimeCount >= NEXT_SAVE_BATTLE_SYNC_DATA_COUNT)
            {
               _nextSaveBattleSyncDataTimeCount = 0;
               BattleSyncData battleSyncData = null;
               long smallPlayTimeTicks = long.MaxValue;
               // Picks the slot with the smallest playTimeTicks, keeping the first one on ties; a
               // reset slot holds long.MaxValue.
               for (int i = 0; i < _battleSyncDataList.Count; i++)
               {
                  if(battleSyncData == null)
                  {
                     battleSyncData = _battleSyncDataList[i];
                     smallPlayTimeTicks = battleSyncData.playTimeTicks;
                  }
                  else
                     if(smallPlayTimeTicks > _battleSyncDataList[i].playTimeTicks)
                     {
                        battleSyncData = _battleSyncDataList[i];
                        smallPlayTimeTicks = battleSyncData.playTimeTicks;
                     }
               }
               UserData userData = StorageBattle.instance.GetMyUserData();

               // updateTimeTicks is the time of the last step run this frame, matching the state
               // being copied.
               battleSyncData.SetBattleSyncData(NetSingleton<PVPNetHandler_Clone>.instance.battleToken,updateTimeTicks,_appliedResponsePacketSequence,_tileList,_playState,
                                                _fieldUnitList,_removeUnitList,_instantiateUnitDataDictionary,_tileChangeCallbackList,_spawnList,_alliesCampSeqNo,
                                                _enemiesCampSeqNo,_placementDestroyedDictionary,_consumeCheckList,_isAlliesCampAttackPossible,_isEnemiesCampAttackPossible,
                                                _isAlliesManaReturnEffectOn,_isEnemiesManaReturnEffectOn,StorageBattle.instance.cloneNo,_clientTileChangeStatusDictionary,
                                                _tileChangeClientSequence,_toSaveUnitSummonReplayDataList,_toSaveEmoticonReplayDataList,userData.inGameUserData.inGameDeckData.cardOrderList,userData.inGameUserData.inGameDeckData.curHandOrder);
               if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
               {
                  Debug.LogSave("[MultiBattleManager] UpdateBattle, SaveBattleSyncData. Time= " + updateTimeTicks);
                  Debug.LogWarning ("[MultiBattleManager] UpdateBattle, SaveBattleSyncData.");
               }
            }
            // Leaving resync mode stops the timer, resets its client sync time and tells the
            // handler the battle entry is complete.
            if(_isProcessBattleSync)
            {
               Debug.LogWarning("[MultiBattleManager] UpdateBattle, _isProcessBattleSync release. TCPHandler state= " + NetSingleton<PVPNetHandler_Clone>.instance.reconnectProcessState);
               _isProcessBattleSync = false;
               _battleTimer.StopTimer();
               _battleTimer.ResetClientSyncTime ();
               NetSingleton<PVPNetHandler_Clone>.instance.BattleEnterComplete();
            }
         }

         // Timer expiry sends a TIMEOUT result request; EndTimer changes the timer state that this
         // check tests.
         if(_battleTimer.leftTimeTicks <= 0 && _battleTimer.timerState == BattleTimer.TimerState.Playing) 
         {
            _battleTimer.EndTimer();
            Debug.LogWarning("-------------------------------Time Out---");
            RequestGameResult(0, Protocol.GameEndType.TIMEOUT);
         }
      }

      #region VoteTile List (보팅 리스트)

      /// <summary>
      /// Refuses only a repeat of this client's last request for the tile toward the same team; a
      /// tile never requested, or last requested for the other team, is allowed.
      /// </summary>
      protected override bool IsTileChangeAble(LineType line, int tileNo, TeamDirection teamDirection)
      {
         int lineTileKey = GetLineTileKey(line,tileNo);
         if(_clientTileChangeStatusDictionary.ContainsKey(lineTileKey) && _clientTileChangeStatusDictionary[lineTileKey] == teamDirection)
         {
            return false;
         }
         return true;
      }

      /// <summary>
      /// Records the request, fires the local start callback, then queues and sends it unless the
      /// battle is in its final limit window. The pack is queued and the sequence advanced even
      /// while resyncing or after the result, but nothing is sent in those cases.
      /// </summary>
      protected override void RequestTileChange(ulong userNo,LineType line,int tileNo, TeamDirection teamDirection, long currentTimeTicks)
      {
         int lineTileKey = GetLineTileKey(line,tileNo);
         if(!_clientTileChangeStatusDictionary.ContainsKey(lineTileKey))
         {
            _clientTileChangeStatusDictionary.Add(lineTileKey,teamDirection);
         }
         else
         {
            _clientTileChangeStatusDictionary[lineTileKey] = teamDirection;
         }

         _startChangeTileCallback(line,tileNo,teamDirection);				//클라이언트 TileChange Event 를 준다
         // Final-window check: with a total of 180 s and the one-second limit, a request at 179.5
         // s returns here after the start callback but is neither queued nor sent.
         if(_battleTimer.totalTimeTicks - TILE_CHANGE_LIMIT_TIME <= currentTimeTicks)		//(totalTime - limit) <= curTime
         {
            return;
         }

         // The pack's time is a deadline one limit-time ahead, which UpdateBattle passes to
         // UpdateTileChangeCallbackList along with each step's time.
         BattleManagerBase.ChangeTilePack changeTilePack = new BattleManagerBase.ChangeTilePack(0,userNo,line,tileNo,currentTimeTicks+TILE_CHANGE_LIMIT_TIME);
         _tileChangeCallbackList.Add(changeTilePack);
         // Incremented before the sync and result checks, so replayed and late requests advance it
         // as well; the server receives this counter in ChangeTime instead of a clock time.
         _tileChangeClientSequence+=1;

         if(_isProcessBattleSync)
         {
            return;
         }

         if(_isResultComplete)
         {
            return;
         }

         int convertTileNo = tileNo;
         // Tile numbers are mirrored with ReverseTileNo when the local side is TEAM_LEFT;
         // TileChange responses apply the same mirroring before logging.
         if(StorageBattle.instance.alliesTeamDirection == TeamDirection.TEAM_LEFT)
         {
            convertTileNo = StageManager.instance.ReverseTileNo(line,tileNo);
         }

         Request request = new Request();
         request.TileChange = new Request.TileChangeReq();
         request.TileChange.LineIdx = (int)line-1;
         request.TileChange.TileIdx = convertTileNo;
         request.TileChange.OwnerUserNo = userNo;
         request.TileChange.ChangeTime = _tileChangeClientSequence;
         NetSingleton<PVPNetHandler_Clone>.instance.Send(PacketType.TileChange, request );
         
         if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
         {
            string logMessage = Util.StringFormat("RequestTileChange _tileChangeClientSequence : ",_tileChangeClientSequence.ToString(),"\tOwnerUserNo : ",userNo.ToString(),"\tLine : ",line.ToString(),"\tConvertTileNo : ",convertTileNo.ToString());
            Debug.LogSave(logMessage);
         }
      }

      #endregion VoteTile List (보팅 리스트)
      
      #region[루틴 : 0]

      #region Time Update : 타임을 업데이트

      /// <summary>
      /// Runs the base step, then spawn processing that may request a resync, then local mana
      /// regeneration; only the local user's mana grows here, the opponent's comes from server
      /// packets.
      /// </summary>
      protected override void UpdateBattleData(long deltaTimeTicks, long curTimeTicks,bool onlyData = false)
      {
         base.UpdateBattleData(deltaTimeTicks,curTimeTicks,onlyData);

         //UnitSpawn
         UpdateUnitSpawnData(deltaTimeTicks,curTimeTicks,_isProcessBattleSync,(spawnTimeTicks) =>
            {
               _isNeedBattleResync = true;
               _battleResyncTimeTicks = spawnTimeTicks;
            });
         
         
         float curMana = StorageBattle.instance.GetMyUserData().inGameUserData.mana;

         if(_battleTimer.leftTimeSecond < StageManager.instance.curStageData.inGameBattleBurningTime)
         {
            // Burning rate applies once fewer seconds remain than the stage's burning time; the
            // gain is ticks times the per-tick rate, e.g. 10,000 ticks at a rate of 0.00002 adds
            // 0.2 mana.
            curMana += (float)deltaTimeTicks * _increaseManaUnderOneMinRatePerTick;
         }
         else
         {
            curMana += (float)deltaTimeTicks * _increaseManaRatePerTick;
         }

         // Mana is capped at 10: 9.8 plus a gain of 0.5 gives 10.3, stored as 10.
         if(curMana > 10.0f)
         {
            curMana = 10.0f;
         }
         StorageBattle.instance.GetMyUserData().inGameUserData.SetManaValue(curMana);
      }
      #endregion Time Update : 타임을 업데이트
      #endregion[루틴 : 0]

      #region[루틴 : 1]

      #region OpenPlunderSelect : 플렌더 선택 화면
      public void OpenPlunderSelectView(double endCheckTime, BattleModeType battleMode ,bool isWin,List<CardData> cardList,System.Action endCallback)
      {
         _plunderSelectCallBack(endCheckTime,battleMode,isWin,cardList,endCallback);
      }
      #endregion OpenPlunderSelect : 플렌더 선택 화면

      #region Request PlunderCard
      /// <summary>
      /// The server's reply arrives as a PlunderCard response, which updates plunderSelectData.
      /// </summary>
      public void RequestPlunderCard(int plunderCardTableNo)
      {
         Request request = new Request();
         request.PlunderCard = new Request.PlunderCardReq();
         request.PlunderCard.PlunderCardTableNo = plunderCardTableNo;
         NetSingleton<PVPNetHandler_Clone>.instance.Send(PacketType.PlunderCard, request );
      }
      #endregion Request PlunderCard

      #region Request Emoticon
      // The server sends it back to both players as PacketType.Emoticon.
      public void RequestEmoticon(int emoticonTableNo, int emoticonIdx)
      {
         Request request = new Request();
         request.Emoticon = new Request.EmoticonReq();
         request.Emoticon.EmoticonTableNo = emoticonTableNo;
         request.Emoticon.EmoticonIdx = emoticonIdx;
         NetSingleton<PVPNetHandler_Clone>.instance.Send(PacketType.Emoticon, request );
      }
      #endregion Request Emoticon
      #endregion[루틴 : 1]

      #region[루틴 : 2]

      #region Request GameResult : 게임 결과를 요구
      /// <summary>
      /// Sends nothing once a successful result has been stored; the request carries only the end
      /// type.
      /// </summary>
      private void RequestGameResult(ulong winUserNo, GameEndType resultType)
      {
         if(_isResultComplete)
            return;

         Request request = new Request();
         request.GameResult = new Request.GameResultReq();
         request.GameResult.EndType = resultType;
         NetSingleton<PVPNetHandler_Clone>.instance.Send(PacketType.GameResult, request );
      }
      #endregion Request GameResult : 게임 결과를 요구
      #endregion[루틴 : 2]

      #region[루틴 : 3]

		#region NotUsed
		public override void SetPlacementUnitList()
		{

		}


		#endregion NotUsed
	  #endregion[루틴 : 3]

	  #region[루틴 : 4]
	  #region[TAG_]
	  #region Response GameStart : 게임 시작의 응답을 받았을 때
	  /// <summary>
	  /// Starts or resumes the battle from the server's GameStart reply: sets the timer, mana,
	  /// tiles, camps and both decks, and fills the replay's line, camp and seed data. When not
	  /// reprocessing during a resync it also replays packets missed while disconnected and
	  /// finishes the reconnect handshake.
	  /// </summary>
	  private void ResponseGameStart(Response res, bool isProcessResync)
      {
         Debug.LogErrorOnLocal("[MultiBattleManager] ResponseGameStart");

         _plunderSelectData.Reset();

         switch(res.GameStart.Status)
         {
         // A cancelled start disconnects, clears in-game data and goes to the lobby; any status
         // other than CANCEL or SUCCEED is only logged and returns.
         case GameStatus.CANCEL:
            NetSingleton<PVPNetHandler_Clone>.instance.DisconnectServer();
            FENNODEXUtil.ResetInGameData();
            SceneChanger.ChangeScene(SceneList.Lobby,true);
            return;
         case GameStatus.SUCCEED:
            // Timer start time, battle length and total pause come from the reply; the client sync
            // time is then taken from the current UTC time.
            _battleTimer.SetTimer(res.GameStart.StartTime,StageManager.instance.curStageData.inGameBattleTime);
            _battleTimer.SetAdjustPauseTime( res.GameStart.TotalPauseDuration );
            _playState = PlayState.PLAYING;
			_battleTimer.SetClientSyncTime (DateTime.UtcNow);
            break;
         default:
            Debug.LogWarning("[MultiBattleManager] ResponseGameStart, res.GameStart.Status= " + res.GameStart.Status);
            return;
         }

         // The server's mana replaces the local value and becomes the replay's starting mana.
         StorageBattle.instance.GetMyUserData().inGameUserData.SetManaValue(res.GameStart.Mana);
         Debug.LogWarning("[MultiBattleManager] ResponseGameStart, mana = " + res.GameStart.Mana);
         _saveToReplayData.battleData.SetMana(res.GameStart.Mana);

         TeamDirection userTeamDirection = res.GameStart.Team;
         // Tiles are built only when none exist, so a repeated GameStart after a reconnect keeps
         // the current tile state and tile objects.
         if(_tileList.Count <= 0)
         {
            _tileList.Clear();
            _fixedTileList.Clear();

            List<Line> alliesLines = res.GameStart.AlliesLines;
            List<Line> alliesFixedLines = res.GameStart.AlliesFixedLines;
            List<Line> enemiesLines = res.GameStart.EnemiesLines;
            List<Line> enemiesFixedLines = res.GameStart.EnemiesFixedLines;

            Line alliesLine = null;
            Line enemiesLine = null;
            for (int i = 0; i < alliesLines.Count; i++)
            {
               alliesLine = alliesLines[i];
               // Each ally line is paired with the enemy line that has the same LineIdx, and the
               // two tile index lists are merged into one ownership list.
               for (int j = 0; j < enemiesLines.Count; j++)
               {
                  if(alliesLine.LineIdx == enemiesLines[j].LineIdx)
                  {
                     enemiesLine = enemiesLines[j];
                     break;
                  }
               }
               LineType lineType = (LineType)(alliesLine.LineIdx + 1);
               List<TeamDirection> teamDirectionList = MakeTileState(alliesLine.LineIdx,alliesLine.TileIdxs,enemiesLine.TileIdxs);
               _tileList.Add(lineType,teamDirectionList);
            }//for

            Line alliesFixedline = null;
            Line enemiesFixedLine = null;
            for (int i = 0; i < alliesFixedLines.Count; i++)
            {
               alliesFixedline = alliesFixedLines[i];
               for (int j = 0; j < enemiesFixedLines.Count; j++)
               {
                  if(alliesFixedline.LineIdx == enemiesFixedLines[j].LineIdx)
                  {
                     enemiesFixedLine = enemiesFixedLines[j];
                     break;
                  }
               }
               LineType lineType = (LineType)(alliesFixedline.LineIdx + 1);
               List<TeamDirection> teamDirectionList = MakeTileState(alliesFixedline.LineIdx,alliesFixedline.TileIdxs,enemiesFixedLine.TileIdxs);
               _fixedTileList.Add(lineType,teamDirectionList);
            }//for

            // Every LineType from Top up to Count must now be in both tile maps, or the indexer
            // throws KeyNotFoundException.
            for(LineType lindType = LineType.Top; lindType < LineType.Count; lindType++)
            {
               _createTileObjCallback(lindType, _tileList[lindType], _fixedTileList[lindType]);
            }
         }

         _saveToReplayData.battleData.SetLineData(res.GameStart.AlliesLines,res.GameStart.AlliesFixedLines,res.GameStart.EnemiesLines,res.GameStart.EnemiesFixedLines);

         #region ally camp unit instantiate
         List<Unit> allyCampUnits = res.GameStart.AlliesUnits;

         Unit swapUnit = null;
         // Bubble sort by UnitSeq, largest first; position i then becomes LineType i+1. Example:
         // sequence numbers 5, 9, 7 end as 9, 7, 5.
         for (int i = 0; i < allyCampUnits.Count; i++)
         {
            for (int j = 0; j < allyCampUnits.Count - 1; j++)
            {
               if(allyCampUnits[j].UnitSeq < allyCampUnits[j+1].UnitSeq)
               {
                  swapUnit = allyCampUnits[j+1];
                  allyCampUnits[j+1] = allyCampUnits[j];
                  allyCampUnits[j] = swapUnit;
               }
            }
         }

         // Both decks are shuffled with this same value, the room seed plus the server's start
         // time, which is also saved in the replay.
         ulong seedID = StorageBattle.instance.roomSeedID + (ulong)res.GameStart.StartTime;


         UserData allyUserData = StorageBattle.instance.GetMyUserData();
         allyUserData.inGameUserData.inGameDeckData.ResetCardOrderList();
         allyUserData.inGameUserData.inGameDeckData.ResetCurHandOrder();
         allyUserData.inGameUserData.inGameDeckData.ShuffleCard(seedID);


         // The local user must be in _userIndexList from SetRoomUserData, or this lookup throws.
         int userIndex = _userIndexList[allyUserData.userNo];

         Dictionary<int, List<ReplayCampData>> dicRefCampData = new Dictionary<int, List<ReplayCampData>>();
         for (int i = 0; i < allyCampUnits.Count; i++)
         {
            UnitSummonType unitSummonType = (UnitSummonType)allyCampUnits[i].SummonType;

            // Only the unit whose summon type is Camp sets the camp sequence number that
            // camp-destroy responses look up in _fieldUnitList.
            if(unitSummonType == UnitSummonType.Camp)
            {
               _alliesCampSeqNo = allyCampUnits[i].UnitSeq;
            }
            CreateCamp(allyUserData, (LineType)(i+1), new SummonUnit(allyCampUnits[i],(UnitSummonType)allyCampUnits[i].SummonType),allyCampUnits[i].Level);
            if(!dicRefCampData.ContainsKey(userIndex))
            {
               dicRefCampData.Add(userIndex, new List<ReplayCampData>());
            }
            ReplayCampData tmpReplayCampData = new ReplayCampData((LineType)(i+1), allyCampUnits[i].TableNo, allyCampUnits[i].Level, allyCampUnits[i].UnitLinkStat, allyCampUnits[i].SummonType);
            dicRefCampData[userIndex].Add(tmpReplayCampData); 
            
         }
         #endregion

         #region enemy camp unit instantiate
         List<Unit> enemiesCampUnits = res.GameStart.EnemiesUnits;

         swapUnit = null;
         for (int i = 0; i < enemiesCampUnits.Count; i++)
         {
            for (int j = 0; j < enemiesCampUnits.Count - 1; j++)
            {
               if(enemiesCampUnits[j].UnitSeq < enemiesCampUnits[j+1].UnitSeq)
               {
                  swapUnit = enemiesCampUnits[j+1];
                  enemiesCampUnits[j+1] = enemiesCampUnits[j];
                  enemiesCampUnits[j] = swapUnit;
               }
            }
         }


         // The first enemy in the storage list is treated as the single opponent for deck
         // shuffling and replay camp data.
         UserData enemiesUserData = StorageBattle.instance.GetEnemiesList()[0];
         enemiesUserData.inGameUserData.inGameDeckData.ResetCardOrderList();
         enemiesUserData.inGameUserData.inGameDeckData.ResetCurHandOrder();
         enemiesUserData.inGameUserData.inGameDeckData.ShuffleCard(seedID);

         userIndex = _userIndexList[enemiesUserData.userNo];
         for (int i = 0; i < enemiesCampUnits.Count; i++)
         {
            UnitSummonType unitSummonType = (UnitSummonType)enemiesCampUnits[i].SummonType;

            if(unitSummonType == UnitSummonType.Camp)
            {
               _enemiesCampSeqNo = enemiesCampUnits[i].UnitSeq;
            }
            CreateCamp(enemiesUserData, (LineType)(i+1), new SummonUnit(enemiesCampUnits[i], (UnitSummonType)enemiesCampUnits[i].SummonType),enemiesCampUnits[i].Level);
            if(!dicRefCampData.ContainsKey(userIndex))
            {
               dicRefCampData.Add(userIndex, new List<ReplayCampData>());
            }
            ReplayCampData tmpReplayCampData = new ReplayCampData((LineType)(i+1), enemiesCampUnits[i].TableNo, enemiesCampUnits[i].Level, enemiesCampUnits[i].UnitLinkStat, enemiesCampUnits[i].SummonType);
            dicRefCampData[userIndex].Add(tmpReplayCampData); 
         }
         #endregion

         // Camp data for both users goes into one map keyed by user index, ally first, then enemy.
         _saveToReplayData.battleData.SetCampData(dicRefCampData);
         _saveToReplayData.battleData.SetSeedID(seedID);
         _saveToReplayData.battleData.SetRoomStageTier(StorageBattle.instance.ladderTier); 
         _isReplaySavePossible = true;
         Debug.LogWarning("Start Game Data Initialize Complete.");

         //##################################################################
         UpdateUnitSpawnData(0,0,false);
         // A zero-time spawn update followed by instantiation places pending units on the field
         // before any replayed packets are processed.
         InstantiateUnits();

         if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
         {
            Debug.ClearLogSave();
         }

         // Skipped when reprocessing during a resync: the embedded and held packets already sit in
         // _battleResponsePacketList from their first pass.
         if(!isProcessResync)
         {
            if(res.GameStart.Responses != null) //자신 혹은 상대가 Disconnect 된 동안의 패킷을 재생
            {
               ResponseData tempResponseData = null;
               for (int i = 0; i < res.GameStart.Responses.Count; i++)
               {
                  tempResponseData = res.GameStart.Responses[i];
                  NotificateMessageReceiver(tempResponseData.Type, tempResponseData.Data);
               }
            }

            // Packets the handler held while the reconnect was in progress are processed after the
            // ones embedded in the reply.
            for (int i = 0; i < NetSingleton<PVPNetHandler_Clone>.instance.packetResponseWhenReconnectProcessList.Count; i++)
            {
               KeyValuePair<PacketType,Response> tempPacketResponse = NetSingleton<PVPNetHandler_Clone>.instance.packetResponseWhenReconnectProcessList[i];
               NotificateMessageReceiver(tempPacketResponse.Key,tempPacketResponse.Value);
            }
            NetSingleton<PVPNetHandler_Clone>.instance.ReleaseReconnectReceiveState();

            // A fresh entry completes the handshake immediately; a battle reconnect restarts the
            // timer, and the handshake completes when UpdateBattle leaves resync mode.
            if(!NetSingleton<PVPNetHandler_Clone>.instance.isReconnectingBattle)
            {
               _battleTimer.ResetClientSyncTime ();
               NetSingleton<PVPNetHandler_Clone>.instance.BattleEnterComplete();
            }
            else
            {
               _battleTimer.RestartTimer ();
            }
         }
      }
	  #endregion Response GameStart : 게임 시작의 응답을 받았을 때
	  #region DestroyUnit : 유닛 제거
	  /// <summary>
	  /// Updates local camp and placement state for camps and guardians, then reports the
	  /// destruction to the server unless resyncing. A consumed unit is reported as RETURN_MANA
	  /// under its owner; any other unit is reported under its last attacker.
	  /// </summary>
	  protected override void DestroyUnit(InGameObjDataBase objData, long playTimeTicks)
      {
         DestroyType destroyType = objData.isConsume ? DestroyType.RETURN_MANA : DestroyType.NONE;
         // Milliseconds from ticks: 12,345,678 ticks gives 1234.
         long convertedTime = playTimeTicks / 10000;
         switch(objData.summonType)
         {
         case UnitSummonType.Camp:
         case UnitSummonType.Guardian:
            // Losing a camp or guardian opens the owner's side to camp attack: an ally's loss sets
            // the allies flag, an enemy's loss the enemies flag.
            if(StorageBattle.instance.IsAlly(objData.userNo))
            {
               _isAlliesCampAttackPossible = true;
            }
            else
            {
               _isEnemiesCampAttackPossible = true;
            }
            _consumeCheckList[objData.teamDirection][objData.curLine] = true;

            SetPlacementDestroyed(objData.teamDirection,objData.curLine);

            // For camps and guardians DestroyTime carries the unit's sequence number instead of a
            // time.
            convertedTime = (long)objData.objSeqNo;
            if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
            {
               string logMessage = Util.StringFormat("[DestroyUnit] PlayTime : ",playTimeTicks.ToString(),"\tuserNo : ",objData.userNo.ToString(),"\tsummonType : ",objData.summonType.ToString(),"\tUnitSeq : ",objData.objSeqNo.ToString());
               Debug.LogSave(logMessage);
            }
            break;
         }

         // Local state above has already changed; during a resync only the request is withheld, as
         // replaying would otherwise send it a second time.
         if(_isProcessBattleSync)
         {
            return;
         }

         Request request = new Request();
         PacketType packetType = PacketType.DestroyUnit;
         request.DestroyUnit = new Request.DestroyUnitReq();
         if(destroyType == DestroyType.RETURN_MANA)
         {
            request.DestroyUnit.DestroyUserNo = objData.userNo;
         }
         else
         {
            request.DestroyUnit.DestroyUserNo = objData.lastAttackerUserNo;
         }
         request.DestroyUnit.UnitSeq = objData.objSeqNo;
         request.DestroyUnit.DestroyType = destroyType;
         request.DestroyUnit.DestroyTime = convertedTime;

         NetSingleton<PVPNetHandler_Clone>.instance.Send(packetType, request );
      }
	  #endregion DestroyUnit : 유닛 제거
	  #endregion [TAG_]

	  #region PushUnitSpawnData : 유닛 스폰정보를 저장
	  protected override void PushUnitSpawnData(UnitSpawnData spawnData)
      {
         base.PushUnitSpawnData(spawnData);
      }
      #endregion PushUnitSpawnData : 유닛 스폰정보를 저장

      #region UpdateDeckDataUserCard : 카드 사용됨
      /// <summary>
      /// Runs the base deck update, then records the spawn for the replay.
      /// </summary>
      protected override void UpdateDeckDataUserCard(UnitSpawnData spawnData)
      {
         base.UpdateDeckDataUserCard(spawnData);
         ReplayDataSaveToUnitSpawnData(spawnData);
      }
      #endregion UpdateDeckDataUserCard : 카드 사용됨

      /// <summary>
      /// Records a spawn under its user's index; spawns with unitNo 0 and Clone, MoveToLeft or
      /// MoveToRight spawns are left out of the replay. A user number missing from _userIndexList
      /// throws KeyNotFoundException.
      /// </summary>
      private void ReplayDataSaveToUnitSpawnData(UnitSpawnData spawnData)
      {
         if(spawnData.unitNo == 0 )
            return;

         if(spawnData.spawnType == UnitSpawnType.Clone || spawnData.spawnType == UnitSpawnType.MoveToLeft || spawnData.spawnType == UnitSpawnType.MoveToRight)
         {
            return;
         }

         ReplayUnitSpawnData tmpUnitSpawnData = new ReplayUnitSpawnData(spawnData);

         if(!_toSaveUnitSummonReplayDataList.ContainsKey(_userIndexList[spawnData.userNo]))
         {
            _toSaveUnitSummonReplayDataList.Add(_userIndexList[spawnData.userNo],new List<ReplayUnitSpawnData>());
         }
         _toSaveUnitSummonReplayDataList[_userIndexList[spawnData.userNo]].Add(tmpUnitSpawnData);
      }
      
	  #region[TAG_]
	  #region KeepServerPacket : 배틀 시작 전 Network 패킷을 임시로 저장
	  /// <summary>
	  /// Returns true so the handler treats the packet as consumed; the list is drained by
	  /// SetBattleData.
	  /// </summary>
	  private bool KeepServerPacket(Protocol.PacketType packetType, Protocol.Response res)
      {
         _loadingResponsePacketList.Add(new KeyValuePair<PacketType, Response>(packetType, res));
         Debug.Log("[MultiBattleManager] KeepServerPacket, packetType= " + packetType);
         return true;
      }
      #endregion KeepServerPacket : 배틀 시작 전 Network 패킷을 임시로 저장

      #region private NotificateMessageReceiver : [INGAME] 이벤트 메시지 Net Receiver
      //KeeveServerPacket 이후에 호출이 되는 Callback입니다. 따라서 Loading시 KeepServerPacket에서 쌓은 버퍼의 처리를 위해 Sequence에 대한 처리가 필요합니다.
      private bool NotificateMessageReceiver(PacketType packetType, Response res)
      {
         // Order: error codes, duplicate check, processing, storing. A handled error returns true
         // without being stored or recording its Seq; a Seq already seen is dropped, e.g. Seq 42
         // arriving again after a reconnect resend.
         Debug.LogWarning("[MultiBattleManager] NotificateMessageReceiver, packetType= " + packetType + ", sequence= " + res.Seq + ", isProcessBattleSync= " + _isProcessBattleSync);

         if(CheckErrorCode(res))
         {
            Debug.LogWarning("Check Error Code : " + res);
            return true;
         }

         //PacketType.GameStart는 중복 수신 가능함.
         if(res.Seq > 0 && _gainSeqList.Contains(res.Seq))
         {
            Debug.LogErrorOnLocal("_gainSeqList contain seq. Seq= " + res.Seq);
            return true;
         }
         if(res.Seq > 0)
         {
            _gainSeqList.Add(res.Seq);
         }

         // Only packets a handler accepted are kept for resync replay and advance the applied
         // sequence; unhandled types return false and are not stored.
         if(ProcessingResponseData(packetType, res, false))
         {
            _battleResponsePacketList.Add(new KeyValuePair<PacketType, Response>(packetType, res));

            //Reconnect를 위하여, 최종적으로 Process된 패킷의 Seq를 갱신
            if(res.Seq > _appliedResponsePacketSequence)
            {
               _appliedResponsePacketSequence = res.Seq;
               Debug.LogWarning("[MultiBattleManager] NotificateReceiver, Seq Update= " + _appliedResponsePacketSequence);
            }

            return true;
         }
         else
            return false;
      }

	  #endregion private NotificateMessageReceiver : [INGAME] 이벤트 메시지 Net Receiver

	  #region ProcessingResponseData : Response(네트워크로부터 받아온 서버 패킷). 1개의 Response를 처리합니다(성공시 true반환)
	  /// <summary>
	  /// Applies one response. isProcessResync is true when ProcessBattleResync or a resync
	  /// GameStart replays it; then the summon and emoticon UI callbacks are skipped while state
	  /// changes still happen. Returns false only for packet types it does not handle.
	  /// </summary>
	  private bool ProcessingResponseData(PacketType packetType, Response res, bool isProcessResync)
      {
         if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
         {
            string logMessage = "[MultiBattleManager] ProcessingResponseData, packetType= " + packetType + "\tSeq= " + res.Seq;
            Debug.LogSave(logMessage);
         }

         switch(packetType)
         {
         case PacketType.GameStart:
            ResponseGameStart(res, isProcessResync);
            return true;
         case PacketType.UnitSummon:
            if(!isProcessResync && _responseSummon != null)
            {
               _responseSummon(res);
            }

            // Mana is taken from the server only for the local user's summons; the opponent's mana
            // is not tracked here.
            if(res.UnitSummon.UserNo == StorageBattle.instance.myUserNo)
            {
               StorageBattle.instance.GetMyUserData().inGameUserData.SetManaValue(res.UnitSummon.CurrMana);
               Debug.LogWarning("[MultiBattleManager] NotificateMessageReceiver, PacketType.UnitSummon mana = " + res.UnitSummon.CurrMana);
            }

            // SpawnTime is in milliseconds: 65,000 becomes 650,000,000 ticks.
            long serverTimeTicks = res.UnitSummon.SpawnTime * 10000;

            CardData cardData = StorageBattle.instance.GetCardData(res.UnitSummon.UserNo, res.UnitSummon.CardNo);
            // A missing card returns true, so the packet still counts as processed and is stored.
            if(cardData == null)
            {
               Debug.LogError("[MultiBattleManager] NotificateMessageReceiver to PacketType.UnitSummon cardData is null...");
               return true;
            }

            List<SummonUnit> summonUnitList = new List<SummonUnit>();
            float returnMana = 0.0f;
            // Each unit's return mana is read from returnManaList at the index where its TableNo
            // appears in unitLinkList.
            for (int i = 0; i < res.UnitSummon.Units.Count; i++)
            {
               for (int j = 0; j < cardData.cardTableData.unitLinkList.Count; j++)
               {
                  if(cardData.cardTableData.unitLinkList[j] == res.UnitSummon.Units[i].TableNo)
                  {
                     returnMana = cardData.cardTableData.returnManaList[j];
                     break;
                  }
               }
               summonUnitList.Add(new SummonUnit(res.UnitSummon.Units[i],cardData.cardTableData.unitSummonType, cardData.cardTableData.summonCoolTime, returnMana));
            }


            string preEffectSound = string.Empty;
            float preDelayTime = 0.0f;
            // Spells use the card's start effect sound and delay; every other summon type uses the
            // start unit sound and delay.
            switch(cardData.cardTableData.unitSummonType)
            {
            case UnitSummonType.Spell:
               preEffectSound = cardData.cardTableData.startEffectSound;
               preDelayTime = cardData.cardTableData.startEffectDelayTime;
               break;
            default:
               preEffectSound = cardData.cardTableData.startUnitSound;
               preDelayTime = cardData.cardTableData.startUnitDelayTime;
               break;
            }

            // The spawn is queued at the server time with the protocol's 0-based line index
            // converted back to LineType.
            PushUnitSpawnData(res.UnitSummon.UserNo,res.UnitSummon.CardNo,cardData.tableNo,serverTimeTicks,summonUnitList,cardData.level,(LineType)(res.UnitSummon.LineIdx+1),0,preEffectSound,preDelayTime,res.UnitSummon.TileIdx,UnitSpawnType.None,0);
            Debug.LogWarning("[MultiBattleManager] PacketType.UnitSummon, sequence= " + res.Seq + ", SpawnTime= " + serverTimeTicks + ", TileIdx= " + res.UnitSummon.TileIdx + " CardNo= " + res.UnitSummon.CardNo);
            return true;
         // Changes no state here and only logs when the reporter is on, yet returns true so the
         // packet is stored and its Seq applied.
         case PacketType.TileChange:
            if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
            {
               LineType lineType = (LineType)(res.TileChange.LineIdx+1);
               int tileNo = res.TileChange.TileIdx;
               TeamDirection teamDirection = StorageBattle.instance.GetUserData(res.TileChange.OwnerUserNo).inGameUserData.teamDirection;

               if(StorageBattle.instance.alliesTeamDirection == TeamDirection.TEAM_LEFT)
               {
                  tileNo = StageManager.instance.ReverseTileNo(lineType,res.TileChange.TileIdx);
               }
               Debug.LogWarning("[MultiBattleManager] PacketType.TileChange, sequence= " + res.Seq + ", ChangedTime= " + res.TileChange.ChangedTime + ", TileNo= " + tileNo);
            }
            return true;
         case PacketType.GameResult:
            Debug.LogWarning("res.GameResult.Status : " + res.GameResult.Status);
            // Only a successful result is acted on; the reward gold is added to the user's stored
            // gold right away.
            if(res.GameResult.Status == GameStatus.SUCCEED)
            {
               if(res.GameResult.Status != GameStatus.CANCEL)
               {
                  GSingleton<StorageUser>.instance.SetGoldInfo(GSingleton<StorageUser>.instance.gold + (ulong)res.GameResult.GoldRewardQty);
               }

               Debug.LogWarning(" res.GameResult.LadderPointDelta : " + res.GameResult.LadderPointDelta);
               Debug.LogWarning("[MultiBattleManager] NotificateMessageReceiver, PacketType.GameResult. Total average ping time= " + NetSingleton<PVPNetHandler_Clone>.instance.GetTotalAveragePingTime());
               // Stored for UpdateBattle, which shows it once timing allows;
               // SetLeadToDisconnect(true) is passed to the handler at the same time.
               _resultRes = res;
               _isResultComplete = true;
               NetSingleton<PVPNetHandler_Clone>.instance.SetLeadToDisconnect(true);
            }
            return true;
         case PacketType.PlunderCard:
            // The table number is taken on every reply; quantity and gold are filled only when the
            // server marks the pick as selected.
            _plunderSelectData.selectCardTableNo = res.PlunderCard.PlunderCardTableNo;
            if(res.PlunderCard.Selected)
            {
               _plunderSelectData.isSelectComplete = true;
               _plunderSelectData.cardQty = res.PlunderCard.PlunderCardQty;
               _plunderSelectData.exchangeGold = res.PlunderCard.ExchangeGold;
               Debug.Log("[MultiBattleManager] NotificateMessageReceiver, Server plunderCardQty : " + res.PlunderCard.PlunderCardQty + " / gold : " + res.PlunderCard.ExchangeGold);
            }
            return true;
         case PacketType.DestroyUnit:
            UnitSummonType unitSummonType = (UnitSummonType)res.DestroyUnit.SummonType;
            // ReturnMana is set as that user's mana value, not added to it.
            if(res.DestroyUnit.ReturnMana > 0.0f)
            {
               UserData returnUserData = StorageBattle.instance.GetUserData(res.DestroyUnit.ReturnUserNo);
               returnUserData.inGameUserData.SetManaValue(res.DestroyUnit.ReturnMana);
            }

            Debug.LogWarning("unitType : " + unitSummonType);
            switch(unitSummonType)
            {
            case UnitSummonType.Camp:
               // If an ally destroyed a camp, the enemy camp falls: its destroy effect runs if it
               // is still on the field, every enemy placement is marked destroyed and enemy units
               // are cleared; otherwise the same happens to the allies. Either way a COLDGAME
               // result is requested.
               if(StorageBattle.instance.IsAlly(res.DestroyUnit.DestroyUserNo))
               {
                  if(_fieldUnitList.ContainsKey(_enemiesCampSeqNo))
                  {
                     InGameObjDataBase inGameObjDataBase = _fieldUnitList[_enemiesCampSeqNo] as InGameObjDataBase;
                     InGameCampData inGameCampData = inGameObjDataBase as InGameCampData;
                     inGameCampData.ExcuteCampDestroy();
                  }
                  SetAllPlacementDestroyed(StorageBattle.instance.enemiesTeamDirection);
                  DestroyLoseFieldUnits(false);
               }
               else
               {
                  if(_fieldUnitList.ContainsKey(_alliesCampSeqNo))
                  {
                     InGameObjDataBase inGameObjDataBase = _fieldUnitList[_alliesCampSeqNo] as InGameObjDataBase;
                     InGameCampData inGameCampData = inGameObjDataBase as InGameCampData;
                     inGameCampData.ExcuteCampDestroy();
                  }
                  SetAllPlacementDestroyed(StorageBattle.instance.alliesTeamDirection);
                  DestroyLoseFieldUnits(true);
               }
               Debug.LogWarning("###################### Game Result ######################## win user : " + res.DestroyUnit.DestroyUserNo);
               RequestGameResult(res.DestroyUnit.DestroyUserNo,GameEndType.COLDGAME);
               break;
            case UnitSummonType.Guardian:
               // Marks the guardian's line destroyed for the side opposite the destroyer, provided
               // the unit is still in _fieldUnitList.
               if(StorageBattle.instance.IsAlly(res.DestroyUnit.DestroyUserNo))
               {
                  if(_fieldUnitList.ContainsKey(res.DestroyUnit.UnitSeq))
                  {
                     SetPlacementDestroyed(StorageBattle.instance.enemiesTeamDirection, _fieldUnitList[res.DestroyUnit.UnitSeq].curLine);
                  }
               }
               else
               {
                  if(_fieldUnitList.ContainsKey(res.DestroyUnit.UnitSeq))
                  {
                     SetPlacementDestroyed(StorageBattle.instance.alliesTeamDirection, _fieldUnitList[res.DestroyUnit.UnitSeq].curLine);						
                  }
               }
               break;
            }
            return true;
         case PacketType.Emoticon:
            if(!isProcessResync && _receiveEmoticonCallback != null)
            {
               _receiveEmoticonCallback(res.Emoticon.UserNo,res.Emoticon.EmoticonTableNo,res.Emoticon.EmoticonIdx);
            }

            // Recorded for the replay even during a resync, where only the UI callback is skipped.
            int userIndex = _userIndexList[res.Emoticon.UserNo];
            if(!_toSaveEmoticonReplayDataList.ContainsKey(userIndex))
            {
               _toSaveEmoticonReplayDataList.Add(userIndex,new List<ReplayEmoticonData>());
            }
            // The table number and index are cut to bytes, so values above 255 wrap: 300 is stored
            // as 44.
            _toSaveEmoticonReplayDataList[userIndex].Add(new ReplayEmoticonData(_battleTimer.playTimeTicks,(byte)res.Emoticon.EmoticonIdx,(byte)res.Emoticon.EmoticonTableNo));
            return true;
         case PacketType.Leave:
            Debug.LogWarning(TableUIString.GetUIString(737) + "Leave User : " + res.Leave.UserNo);
            MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(737), 0.75f);
            return true;
         default:
            return false;
         }
      }
	  #endregion ProcessingResponseData : Response(네트워크로부터 받아온 서버 패킷). 1개의 Response를 처리합니다(성공시 true반환)

	  #region CheckErrorCode : 에러 코드가 들어 왔을때
	  /// <summary>
	  /// Returns true when the error is handled here and the receiver should stop;
	  /// NETWORK_BAD_CONDITION, ABUSING_DOUBT and any other code return false, so the response
	  /// continues through duplicate checking and processing.
	  /// </summary>
	  private bool CheckErrorCode(Response res)
      {
         bool isNotify = false;
         switch(res.Error)
         {
         case ErrorCode.GAMESTART_FAILED:
         case ErrorCode.GAMERESULT_FAILED:
         case ErrorCode.PLUNDERCARD_FAILED:
         case ErrorCode.UNHANDLED:
            string message = TablePvpServerError.GetMessage((int)res.Error);
            string yesText = TableUIString.GetUIString(311);
            string title = TableUIString.GetUIString(405);
            // Start, result, plunder and unhandled failures end the battle through a popup whose
            // confirm button loads the login scene.
            GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,title, message, yesText, delegate()
                  {
                     SceneChanger.ChangeScene(SceneList.Login, true);
                  }, string.Empty,null);
            isNotify = true;
            break;
         case ErrorCode.SUMMON_FAILED:
         case ErrorCode.SUMMON_NOT_ENOUGH_MANA:
            if(_responseSummon != null)
            {
               _responseSummon(res);
            }
            MonoSingleton<ToastMessage>.instance.SetMessage(TablePvpServerError.GetMessage((int)res.Error), 0.75f);
            isNotify = true;
            break;
         case ErrorCode.TILECHANGE_FAILED:		//: 시간을 못 맞추고 전송 했을 때 
         case ErrorCode.PLUNDERCARD_WRONG_PICK:
            MonoSingleton<ToastMessage>.instance.SetMessage(TablePvpServerError.GetMessage((int)res.Error), 0.75f);
            isNotify = true;
            break;
         case ErrorCode.TILECHANGE_ALREADY_VOTING:
         case ErrorCode.TILECHANGE_ALREADY_CHANGED:
            //중복 voting: 서버에 한번 요청이 들어온 상태, 클라이언트는 counting 하지 않음..
            isNotify = true;
            break;
         case ErrorCode.DESTROYUNIT_FAILED:
            isNotify = true;
            break;
         case ErrorCode.NETWORK_BAD_CONDITION:
            break;
         case ErrorCode.ABUSING_DOUBT: //어뷰징 킥
            break;
         default:
            break;
         }
         return isNotify;
      }
	  #endregion CheckErrorCode : 에러 코드가 들어 왔을때
	  #endregion [TAG_]

	  #region [TAG_] 서버와 연결해제
	  /// <summary>
	  /// Runs from the network handler; only the flag is set here and UpdateBattle shows the popup.
	  /// </summary>
	  private void LeaveServerAction()
      {
         this._isLeaveServer = true;
      }

      /// <summary>
      /// Disconnects from the battle server before the base scene change.
      /// </summary>
      protected override void ChangeLoginScene()
      {
         NetSingleton<PVPNetHandler_Clone>.instance.DisconnectServer();
         base.ChangeLoginScene();
      }
      #endregion [TAG_] 서버와 연결해제

      #region CheckCurrentPing : 핑 체크( 프레임이 버벅이거나 서버 응답속도 일때)
      /// <summary>
      /// Freezes the handler when ping is over the limit and unfreezes it when it falls back under.
      /// Example: current ping 1200 and average 800 against a limit of 1000 use 1200 and freeze;
      /// the next check with both under 1000 sees the state change and unfreezes.
      /// </summary>
      private void CheckCurrentPing()
      {
         if(_isProcessBattleSync) {
            return;
         }
         bool preIsLimitPing = _isPingLimit;
         double curPingTime = NetSingleton<PVPNetHandler_Clone>.instance.GetPingTime();                      //허수일 가능성이 존재함. 다른 기기 시간영향 ==> 따라서 평균으로 관리
         double averagePingTime = NetSingleton<PVPNetHandler_Clone>.instance.GetAveragePingTime();
         double localMaxPingTime = curPingTime > averagePingTime ? curPingTime : averagePingTime;
         _isPingLimit = localMaxPingTime > this._pingLimitTime;

         if(_isPingLimit && !NetSingleton<PVPNetHandler_Clone>.instance.isFreeze)
         {
            NetSingleton<PVPNetHandler_Clone>.instance.SetFreeze();
            Debug.LogErrorOnLocal("[MultiBattleManager] CheckCurrentPing, FREEZE");
         }
         else if(preIsLimitPing != _isPingLimit)
         {
            NetSingleton<PVPNetHandler_Clone>.instance.SetUnFreeze();
            Debug.LogErrorOnLocal("[MultiBattleManager] CheckCurrentPing, UNFREEZE");
         }
      }
      #endregion CheckCurrentPing : 핑 체크( 프레임이 버벅이거나 서버 응답속도 일때)
      #endregion[루틴 : 4]

      #region [TAG_] 배틀 싱크 (이하 함수를 참조하여 배틀 싱크를 맞춥니다)
      /// <summary>
      /// Restores the latest snapshot earlier than playTimeTicksCondition from the current battle
      /// and returns true, giving back its applied sequence. With no such snapshot it reinitializes
      /// the manager, zeroes the clone number and tile request state, clears the replay lists and
      /// returns false with a sequence of 0.
      /// </summary>
      private bool SetBattleSyncData(long playTimeTicksCondition, out ulong appliedResponsePacketSequence)
      {
         BattleSyncData tempBattleSyncData = null;
         BattleSyncData battleSyncData = null;
         long smallPlayTimeTicks = 0;
         for (int i = 0; i < _battleSyncDataList.Count; i++)
         {
            tempBattleSyncData = _battleSyncDataList[i];

            //ExpectedResult, 배틀 재접속 전의 마지막 데이터
            //_battleToken이 다를 경우 패스
            if(tempBattleSyncData.playTimeTicks >= playTimeTicksCondition || string.Compare(tempBattleSyncData.battleToken, NetSingleton<PVPNetHandler_Clone>.instance.battleToken) != 0)
            {
               continue;
            }

            // Among the remaining slots the latest one wins: with slots at 50 s and 80 s and a
            // condition of 90 s, 80 s is used; with a condition of 60 s, 50 s is used.
            if(battleSyncData == null)
            {
               battleSyncData = tempBattleSyncData;
               smallPlayTimeTicks = battleSyncData.playTimeTicks;
            }
            else
               if(smallPlayTimeTicks < tempBattleSyncData.playTimeTicks)
               {
                  battleSyncData = tempBattleSyncData;
                  smallPlayTimeTicks = battleSyncData.playTimeTicks;
               }
         }

         bool isUseBattleSyncData = (battleSyncData != null);
         appliedResponsePacketSequence = 0;
         if(isUseBattleSyncData)
         {
            //##################################################################################################################
            IDictionaryEnumerator dictionaryEnumerator = null;
            // The timer's play time is set back to the snapshot time before the state is copied
            // in.
            _battleTimer.SetPlayTime(battleSyncData.playTimeTicks);

            appliedResponsePacketSequence = battleSyncData.appliedResponsePacketSequence;

            //##################################################################################################################
            //tileList_
            dictionaryEnumerator = (IDictionaryEnumerator)battleSyncData.tileList.GetEnumerator();
            LineType lineType = LineType.NONE;
            List<TeamDirection> teamDirectionList = null;
            while (dictionaryEnumerator.MoveNext())
            {
               lineType = (LineType)dictionaryEnumerator.Key;
               teamDirectionList = dictionaryEnumerator.Value as List<TeamDirection>;

               if(!_tileList.ContainsKey(lineType))
               {
                  _tileList.Add(lineType,new List<TeamDirection>(teamDirectionList));
               }

               // Each tile is written back and reported through the changed-tile callback so its
               // display matches the restored owner.
               for (int i = 0; i < teamDirectionList.Count; i++)
               {
                  _tileList[lineType][i] = teamDirectionList[i];
                  _setChangedTileCallback(lineType,i,teamDirectionList[i]);
               }
            }

            //##################################################################################################################
            _playState = battleSyncData.playState;
            // Leftover step ticks are dropped so the fixed-step loop restarts cleanly from the
            // snapshot time.
            _addedDeltaTimeTicks = 0;
            _fieldUnitList.Clear();
            _instantiateUnitDataDictionary.Clear();

            //fieldUnitList_
            dictionaryEnumerator = (IDictionaryEnumerator)battleSyncData.fieldUnitList.GetEnumerator();
            ulong seqNo = 0;
            InGameSummonDataBase inGameSummonDataBase = null;
            while (dictionaryEnumerator.MoveNext())
            {
               seqNo = (ulong)dictionaryEnumerator.Key;
               inGameSummonDataBase = dictionaryEnumerator.Value as InGameSummonDataBase;

               // The snapshot's unit is cloned again so the snapshot stays unchanged and can be
               // restored a second time; a known create pack for the unit is queued for
               // instantiation.
               _fieldUnitList.Add(seqNo,inGameSummonDataBase.Clone());
               //_instantiateUnitDataDictionary에 있으면 그것도 계산해서 다시 넣어주기.
               if(_allUnitCreatePackDataDictioanry.ContainsKey(seqNo))
               {
                  BattleManagerBase.UnitCreatePack tempUnitCreatePack = _allUnitCreatePackDataDictioanry[seqNo];
                  _instantiateUnitDataDictionary.Add(seqNo,tempUnitCreatePack);
               }
            }

            //##################################################################################################################
            _removeUnitList.Clear();
            for (int i = 0; i < battleSyncData.removeUnitList.Count; i++)
            {
               _removeUnitList.Add(battleSyncData.removeUnitList[i]);
            }

            //instantiateUnitDataDictionary_ , 재싱크의 경우이기 때문에 따로 저장하였음
            dictionaryEnumerator = (IDictionaryEnumerator)battleSyncData.instantiateUnitDataDictionary.GetEnumerator();
            ulong objSeqNo = 0;
            while (dictionaryEnumerator.MoveNext())
            {
               objSeqNo = (ulong)dictionaryEnumerator.Key;
               BattleManagerBase.UnitCreatePack unitCreatePack = (BattleManagerBase.UnitCreatePack)dictionaryEnumerator.Value ;
               _instantiateUnitDataDictionary.Add( objSeqNo, unitCreatePack );
            }

            //##################################################################################################################
            //_tileChangeCallbackList 은 _battleTimer.playTimeTick 기반임
            _tileChangeCallbackList.Clear();
            BattleManagerBase.ChangeTilePack changeTilePack = default;
            for (int i = 0; i < battleSyncData.tileChangeCallbackList.Count; i++)
            {
               changeTilePack = battleSyncData.tileChangeCallbackList[i];
               _tileChangeCallbackList.Add(changeTilePack);
            }


            //##################################################################################################################
            _spawnList.Clear();
            UnitSpawnData unitSpawnData = default;
            for (int i = 0; i < battleSyncData.spawnList.Count; i++)
            {
               unitSpawnData = battleSyncData.spawnList[i];
               _spawnList.Add(unitSpawnData.Clone());
            }

            _alliesCampSeqNo = battleSyncData.alliesCampSeqNo;
            _enemiesCampSeqNo = battleSyncData.enemiesCampSeqNo;

            //##################################################################################################################
            //placementDestroyedDictionary
            dictionaryEnumerator = (IDictionaryEnumerator)battleSyncData.placementDestroyedDictionary.GetEnumerator();
            TeamDirection teamDir = TeamDirection.NONE_TD;
            Dictionary<LineType,bool> destroyedStatus = null; 
            while (dictionaryEnumerator.MoveNext())
            {
               teamDir = (TeamDirection)dictionaryEnumerator.Key;
               destroyedStatus = dictionaryEnumerator.Value as Dictionary<LineType,bool>;

               if(!_placementDestroyedDictionary.ContainsKey(teamDir))
               {
                  _placementDestroyedDictionary.Add(teamDir,new Dictionary<LineType, bool>(destroyedStatus));
               }
               else
               {
                  IDictionaryEnumerator dictionaryEnumerator_1 = (IDictionaryEnumerator)destroyedStatus.GetEnumerator();
                  LineType lineType1 = LineType.NONE;
                  bool isDestroyed = false;
                  while (dictionaryEnumerator_1.MoveNext())
                  {
                     lineType1 = (LineType)dictionaryEnumerator_1.Key;
                     isDestroyed = (bool)dictionaryEnumerator_1.Value;
                     _placementDestroyedDictionary[teamDir][lineType1] = isDestroyed;
                  }
               }
            }

            dictionaryEnumerator = (IDictionaryEnumerator)battleSyncData.consumeCheckList.GetEnumerator();
            TeamDirection teamDir1 = TeamDirection.NONE_TD;
            Dictionary<LineType,bool> prevConsumeCheckList_ = null; 
            while (dictionaryEnumerator.MoveNext())
            {
               teamDir1 = (TeamDirection)dictionaryEnumerator.Key;
               prevConsumeCheckList_ = dictionaryEnumerator.Value as Dictionary<LineType,bool>;

               if(!_consumeCheckList.ContainsKey(teamDir1))
               {
                  _consumeCheckList.Add(teamDir1,new Dictionary<LineType, bool>(prevConsumeCheckList_));
               }
               else
               {
                  IDictionaryEnumerator dictionaryEnumerator_1 = (IDictionaryEnumerator)prevConsumeCheckList_.GetEnumerator();
                  LineType lineType1 = LineType.NONE;
                  bool _isConsume = false;
                  while (dictionaryEnumerator_1.MoveNext())
                  {
                     lineType1 = (LineType)dictionaryEnumerator_1.Key;
                     _isConsume = (bool)dictionaryEnumerator_1.Value;
                     _consumeCheckList[teamDir1][lineType1] = _isConsume;
                  }
               }
            }
            _isAlliesCampAttackPossible = battleSyncData.isAlliesCampAttackPossible;
            _isEnemiesCampAttackPossible = battleSyncData.isEnemiesCampAttackPossible;
            _isAlliesManaReturnEffectOn = battleSyncData.isAlliesManaReturnEffectOn;
            _isEnemiesManaReturnEffectOn = battleSyncData.isEnemiesManaReturnEffectOn;

            // The clone counter goes back to its saved value so clone numbers assigned after the
            // snapshot are issued again in the same order.
            StorageBattle.instance.SetCloneSeqNo( battleSyncData.cloneSequence );

            _clientTileChangeStatusDictionary.Clear();
            dictionaryEnumerator = (IDictionaryEnumerator)battleSyncData.clientTileChangeStatusDictionary.GetEnumerator();
            int keyValue = 0;
            TeamDirection changeValue = TeamDirection.NONE_TD;
            while (dictionaryEnumerator.MoveNext())
            {
               keyValue = (int)dictionaryEnumerator.Key;
               changeValue = (TeamDirection)dictionaryEnumerator.Value;
               _clientTileChangeStatusDictionary.Add(keyValue,changeValue);
            }
            _tileChangeClientSequence = battleSyncData.tileChangeClientSequence;

            dictionaryEnumerator = (IDictionaryEnumerator)battleSyncData.toSaveUnitSummonReplayDataList.GetEnumerator();
            int userIndex = 0;
            List<ReplayUnitSpawnData> toSaveReplayUnitSpawnDataList_ = null;
            while (dictionaryEnumerator.MoveNext())
            {
               userIndex = (int)dictionaryEnumerator.Key;
               toSaveReplayUnitSpawnDataList_ = dictionaryEnumerator.Value as List<ReplayUnitSpawnData>;
               if(!_toSaveUnitSummonReplayDataList.ContainsKey(userIndex))
               {
                  _toSaveUnitSummonReplayDataList.Add(userIndex,new List<ReplayUnitSpawnData>());
               }
               else
               {
                  _toSaveUnitSummonReplayDataList[userIndex].Clear();
               }

               for(int i = 0; i < toSaveReplayUnitSpawnDataList_.Count; i++)
               {
                  _toSaveUnitSummonReplayDataList[userIndex].Add(toSaveReplayUnitSpawnDataList_[i]);
               }
            }
            
            dictionaryEnumerator = (IDictionaryEnumerator)battleSyncData.toSaveEmoticonReplayDataList.GetEnumerator();
            List<ReplayEmoticonData> toSaveReplayEmoticonDataList_ = null;
            while (dictionaryEnumerator.MoveNext())
            {
               userIndex = (int)dictionaryEnumerator.Key;
               toSaveReplayEmoticonDataList_ = dictionaryEnumerator.Value as List<ReplayEmoticonData>;
               if(!_toSaveEmoticonReplayDataList.ContainsKey(userIndex))
               {
                  _toSaveEmoticonReplayDataList.Add(userIndex,new List<ReplayEmoticonData>());
               }
               else
               {
                  _toSaveEmoticonReplayDataList[userIndex].Clear();
               }

               for(int i = 0; i < toSaveReplayEmoticonDataList_.Count; i++)
               {
                  _toSaveEmoticonReplayDataList[userIndex].Add(toSaveReplayEmoticonDataList_[i]);
               }
            }

            // The local deck order and hand position return to the snapshot so draws repeat from
            // the same point.
            UserData userData = StorageBattle.instance.GetMyUserData();
            userData.inGameUserData.inGameDeckData.SetCardOrderList(battleSyncData.userCardOrderList);
            userData.inGameUserData.inGameDeckData.SetCurHandOrder(battleSyncData.userCardHandOrder);
         }
         else
         {
            // Without a snapshot the whole battle is replayed from the stored packets, so state is
            // reset to its initial form first.
            InitializeBattleManager();
            StorageBattle.instance.SetCloneSeqNo( 0 );

            _clientTileChangeStatusDictionary.Clear();
            _tileChangeClientSequence = 0L;

            _toSaveUnitSummonReplayDataList.Clear();
            _toSaveEmoticonReplayDataList.Clear();
         }

         return isUseBattleSyncData;
      }

      /// <summary>
      /// Rebuilds the battle after a late spawn: freezes the handler, stops the timer at time 0,
      /// removes every summon object, restores a snapshot and reprocesses stored packets, then
      /// restarts the timer. _isProcessBattleSync stays set until UpdateBattle's next fixed-step
      /// pass clears it.
      /// </summary>
      private void ProcessBattleResync(long playTimeTicksCondition)
      {
         _isProcessBattleSync = true;
         NetSingleton<PVPNetHandler_Clone>.instance.SetFreeze();

         _battleTimer.StopTimer();
         _battleTimer.SetPlayTime(0L);
         MonoSingleton<FieldSummonObjManager>.instance.RemoveAllSummonObj();

         ulong appliedResponsePacketSequence = 0;
         bool isUseBattleSyncData = SetBattleSyncData(playTimeTicksCondition, out appliedResponsePacketSequence);
         if(GSingleton<PJConfigHandler>.instance.IsReporterOn()) {
            string logMessage = "[MultiBattleManager] ProcessBattleResync, isUseBattleSyncData= " + isUseBattleSyncData + ", appliedResponsePacketSequence= " + appliedResponsePacketSequence;
            Debug.LogErrorOnLocal(logMessage);
            Debug.LogSave(logMessage);
         }

         PacketType tempPacketType = PacketType.None;
         Response tempResponse = null;
         // Reprocesses stored packets in stored order: with a snapshot only those whose Seq is
         // above its applied sequence, without one all of them, including any stored GameStart.
         for (int i = 0; i < _battleResponsePacketList.Count; i++)
         {
            tempPacketType = _battleResponsePacketList[i].Key;
            tempResponse = _battleResponsePacketList[i].Value;

            //BattleSync를 맞춘 경우, Resonse.Seq <= appliedResponsePacketSequence인 Response는 어플리케이션에 반영된 Response입니다. 따라서 스킵합니다.
            if(isUseBattleSyncData && tempResponse.Seq <= appliedResponsePacketSequence)
               continue;

            if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
            {
               Debug.LogWarning("[MultiBattleManager] ProcessBattleResync, Packet process. tempResponse.Seq= " + tempResponse.Seq + " / " + _battleResponsePacketList.Count);
               Debug.LogWarning("- PacketType= " + tempPacketType);
            }

            if(!ProcessingResponseData(tempPacketType, tempResponse, true))
            {
               Debug.LogError("[MultiBattleManager] ProcessBattleResynce, Packet process not complete. PacketType= " + tempPacketType);
            }
         }

         // The client sync time is taken now, after reprocessing, before the timer restarts.
         _battleTimer.SetClientSyncTime (DateTime.UtcNow);
         _battleTimer.RestartTimer ();
      }
      #endregion [TAG_] 배틀 싱크 (이하 함수를 참조하여 배틀 싱크를 맞춥니다)

      /// <summary>
      /// Result of the plunder pick as reported by the server; isSelectComplete turns true only
      /// when a reply marks the pick as selected.
      /// </summary>
      public class PlunderSelectPack
      {
         public bool isSelectComplete;
         public int selectCardTableNo;
         public int cardQty;
         public int exchangeGold;

         public PlunderSelectPack()
         {
         }

         public void Reset()
         {
            isSelectComplete = false;
            selectCardTableNo = 0;
            cardQty = 0;
            exchangeGold = 0;
         }
      }

      /// <summary>
      /// Signature of the callback that OpenPlunderSelectView forwards its arguments to unchanged.
      /// </summary>
      public delegate void OnPlunderSelect(double endCheckTime, BattleModeType battleMode,bool isWin,List<CardData> cardList,System.Action endCallBack);
   }
}
