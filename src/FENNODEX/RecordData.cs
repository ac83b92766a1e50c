/*
 * Holds the summary of one finished battle as a serializable object that StorageReplay writes and
 * reads with BinaryFormatter: mode, owner, result, point, camp and tile counts, participants,
 * time, and the name of its battle data file. It is filled either all at once through the full
 * constructor, or field by field through the Set methods after the parameterless constructor.
 * Every value is exposed through a read-only property.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
    /// <summary>
    /// [Serializable] lets BinaryFormatter store the private fields by name, so renaming or
    /// retyping any of them stops earlier saved record files from loading. StorageReplay then gets
    /// null for those files and skips them.
    /// </summary>
    [System.Serializable]
    public class RecordData
    {
        private QUADABEX.BattleModeType _battleMode;
        private ulong _owner;
        private string _recordTime = string.Empty;
        private string _dataFileName = string.Empty;

        private QUADABEX.GameResult _result;
        /// <summary>
        /// Read through acquiredPoint and written by SetAcquiredPoint; the parameterless
        /// constructor leaves it at 0.
        /// </summary>
        private int _acquiredTrophy;	
        /// <summary>
        /// Each of the four byte counts holds 0 to 255.
        /// </summary>
        private byte _alliesCampDestroyCount;
        private byte _enemiesCampDestroyCount;
        private byte _alliesTileScore;
        private byte _enemiesTileScore;
        
        /// <summary>
        /// Both the full constructor and SetUserList keep the caller's dictionary itself rather
        /// than a copy, so later changes the caller makes to it show up here.
        /// </summary>
        private Dictionary<int, ReplayUserData> _userList;
        
        /// <summary>
        /// Starts with NONE mode and result, owner 0, zero counts and an empty user dictionary, so
        /// userList is not null before SetUserList is called.
        /// </summary>
        public RecordData()
		{
            _battleMode = QUADABEX.BattleModeType.NONE;
            _owner = 0;
            _result = QUADABEX.GameResult.NONE;

            _alliesCampDestroyCount = 0;
            _enemiesCampDestroyCount = 0;
            _alliesTileScore = 0;
            _enemiesTileScore = 0;

            _userList = new Dictionary<int, ReplayUserData>();
            
            _recordTime = string.Empty;
            _dataFileName = string.Empty;
		}

        /// <summary>
        /// The acquiredPoint_ argument lands in _acquiredTrophy; nothing checks userList_, so
        /// passing null makes userList return null.
        /// </summary>
        public RecordData(QUADABEX.BattleModeType battleMode_, ulong owner_, QUADABEX.GameResult result_, int acquiredPoint_, byte alliesCampDestroyCount_, byte enemiesCampDestroyCount_, byte alliesTileScore_, byte enemiesTileScore_, Dictionary<int, ReplayUserData> userList_, string recordTime_, string dataFileName_)
        {
            _battleMode = battleMode_;
            _owner = owner_;
            _result = result_;

            _acquiredTrophy = acquiredPoint_;
            
            _alliesCampDestroyCount = alliesCampDestroyCount_;
            _enemiesCampDestroyCount = enemiesCampDestroyCount_;
            _alliesTileScore = alliesTileScore_;
            _enemiesTileScore = enemiesTileScore_;
            
            _userList = userList_;
            
            _recordTime = recordTime_;
            _dataFileName = dataFileName_;
        }

        public QUADABEX.BattleModeType battleMode
        {
            get { return _battleMode; }
        }
        
        public ulong owner
        {
            get { return _owner; }
        }
        
        public QUADABEX.GameResult result
        {
            get { return _result; }
        }

        public int acquiredPoint
        {
            get { return _acquiredTrophy; }
        }

        public byte alliesCampDestroyCount
        {
            get { return _alliesCampDestroyCount; }
        }

        public byte enemiesCampDestroyCount
        {
            get { return _enemiesCampDestroyCount; }
        }

        public byte alliesTileScore
        {
            get { return _alliesTileScore; }
        }

        public byte enemiesTileScore
        {
            get { return _enemiesTileScore; }
        }

        public Dictionary<int, ReplayUserData> userList
        {
            get { return _userList; }
        }

        public string recordTime
        {
            get { return _recordTime; }
        }

        public string dataFileName
        {
            get { return _dataFileName; }
        }

        public void SetBattleMode(QUADABEX.BattleModeType battleMode_)
        {
            _battleMode = battleMode_;
        }

        public void SetOwner(ulong owner_)
        {
            _owner = owner_;
        }

        public void SetBattleResult(QUADABEX.GameResult result_)
        {
            _result = result_;
        }

        public void SetAcquiredPoint(int acquiredTrophy_)
        {
            _acquiredTrophy = acquiredTrophy_;
        }

        /// <summary>
        /// Allies and enemies are set as a pair in one call.
        /// </summary>
        public void SetCampDestroyCount(byte alliesCount, byte enemiesCount)
        {
            _alliesCampDestroyCount = alliesCount;
            _enemiesCampDestroyCount = enemiesCount;
        }

        public void SetTileScore(byte alliesScore, byte enemiesScore)
        {
            _alliesTileScore = alliesScore;
            _enemiesTileScore = enemiesScore;
        }

        public void SetUserList(Dictionary<int, ReplayUserData> userList_)
        {
            _userList = userList_;
        }

        public void SetRecordTime(string recordTime_)
        {
            _recordTime = recordTime_;
        }

        /// <summary>
        /// StorageReplay uses this name for both the record file and the battle data file, and
        /// SaveRecordDataLocal refuses to write when it is empty.
        /// </summary>
        public void SetBattleDataFileName(string fileName)
        {
            _dataFileName = fileName;
        }
    }
}
