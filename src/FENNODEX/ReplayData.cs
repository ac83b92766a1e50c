/*
 * Pairs a battle's RecordData summary with its optional ReplayBattleData and a flag telling
 * whether battle data exists.
 */
using System;

namespace FENNODEX
{
    [System.Serializable]
    public class ReplayData
    {
        private RecordData _recordData;
        private ReplayBattleData _battleData;
        private bool _hasBattleData = true;
        
        public ReplayData()
        {   
            _recordData = null;
            _battleData = null;
            _hasBattleData = false;
        }

        public RecordData recordData { get { return _recordData; } }
        public ReplayBattleData battleData { get { return _battleData; } }
        public bool hasBattleData
        {
            get { return _hasBattleData; }
        }

        public void SetRecordData(RecordData recordData_)
        {
            _recordData = recordData_;
        }

        public void SetBattleData(ReplayBattleData battleData_)
        {
            _hasBattleData = (battleData_ == null ? false : true);
            _battleData = battleData_;
        }

        /// <summary>
        /// Sets the flag apart from battleData, so hasBattleData can be true while battleData is
        /// null, as after StorageReplay.LoadLocalDataList.
        /// </summary>
        public void SetHasBattleData(bool hasBattleData_)
        {
            _hasBattleData = hasBattleData_;
        }
    }
}
