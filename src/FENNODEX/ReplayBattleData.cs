/*
 * Serializable containers for everything needed to play a battle back. ReplayBattleData holds the
 * mana value, seed, room tier and line layout, plus int-keyed lists of camp states, unit spawns
 * and emoticon uses. The two structs record each spawn and emoticon event with its tick value.
 * StorageReplay stores one ReplayBattleData per battle in its own compressed file, separate from
 * the RecordData summary, and reads it back only on request.
 */
using System.Collections.Generic;

namespace FENNODEX
{
    /// <summary>
    /// Fields are set only in the constructors and exposed read-only, so a spawn entry cannot be
    /// changed once built.
    /// </summary>
    [System.Serializable]
    public struct ReplayUnitSpawnData
    {
        private long _spawnTimeTicks;
        private QUADABEX.LineType _lineType;
        private byte _tileNo;
        private int _cardTableNo;

        public ReplayUnitSpawnData(long spawnTimeTicks_, QUADABEX.LineType lineType_, byte tileNo_, int cardTableNo_)
        {
            _spawnTimeTicks = spawnTimeTicks_;
            _lineType = lineType_;
            _tileNo = tileNo_;
            _cardTableNo = cardTableNo_;
        }

        /// <summary>
        /// Copies a UnitSpawnData field by field; in the default unchecked context the byte cast
        /// keeps only the low 8 bits of tileNo, so 300 would become 44.
        /// </summary>
        public ReplayUnitSpawnData(UnitSpawnData data)
            : this(data.spawnTimeTicks, data.lineType, (byte)data.tileNo, data.cardTableNo)
        {
        }

        public long spawnTimeTicks { get { return _spawnTimeTicks; } }
        public QUADABEX.LineType lineType { get { return _lineType; } }
        public byte tileNo { get { return _tileNo; } }
        public int cardTableNo { get { return _cardTableNo; } }
    }

    /// <summary>
    /// Records one emoticon use as a tick value and two byte values of 0 to 255 each, read-only
    /// after construction.
    /// </summary>
    [System.Serializable]
    public struct ReplayEmoticonData
    {
        private long _useTimeTicks;
        private byte _index;
        private byte _no;
        
        public ReplayEmoticonData(long useTimeTicks_, byte index_, byte no_)
        {
            _useTimeTicks = useTimeTicks_;
            _index = index_;
            _no = no_;
        }
        
        public long useTimeTicks { get { return _useTimeTicks; } }
        public byte index { get { return _index; } }
        public byte no { get { return _no; } }
    }

    [System.Serializable]
    public class ReplayBattleData
    {
        private float _mana;
        private ulong _seedID;
        private QUADABEX.LadderTier _roomStageTier;
        private ReplayLineData _lineData;
        private Dictionary<int, List<ReplayCampData>> _campDataList;
        private Dictionary<int, List<ReplayUnitSpawnData>> _unitSpawnDataList;
        private Dictionary<int, List<ReplayEmoticonData>> _emoticonDataList;

        /// <summary>
        /// lineData stays null until one of the SetLineData overloads runs, and _roomStageTier
        /// keeps its enum default; the three dictionaries start empty rather than null.
        /// </summary>
        public ReplayBattleData()
        {
            _mana = 0.0f;
            _seedID = 0;
            _lineData = null;
            _campDataList = new Dictionary<int, List<ReplayCampData>>();
            _unitSpawnDataList = new Dictionary<int, List<ReplayUnitSpawnData>>();
            _emoticonDataList = new Dictionary<int, List<ReplayEmoticonData>>();
        }

        public float mana{ get{ return _mana; }}
        public ulong seedID{ get{ return _seedID; }}
        public QUADABEX.LadderTier roomStageTier { get { return _roomStageTier; } }
        public ReplayLineData lineData{ get{ return _lineData; }}
        public Dictionary<int, List<ReplayCampData>> campDataList { get{ return _campDataList; } }
        public Dictionary<int, List<ReplayUnitSpawnData>> unitSpawnDataList { get{ return _unitSpawnDataList; } }
        public Dictionary<int, List<ReplayEmoticonData>> emoticonDataList { get{ return _emoticonDataList; } }

        public void SetMana(float mana_)
        {
            _mana = mana_;
        }

        public void SetSeedID(ulong seedID_)
        {
            _seedID = seedID_;
        }

        public void SetRoomStageTier(QUADABEX.LadderTier roomStageTier_)
        {
            _roomStageTier = roomStageTier_;
        }

        public void SetLineData(ReplayLineData lineData_)
        {
            _lineData = lineData_;
        }

        /// <summary>
        /// Builds a new ReplayLineData from the four Protocol line lists, replacing any line data
        /// set earlier.
        /// </summary>
        public void SetLineData(List<Protocol.Line> alliesScoreLine_, List<Protocol.Line> alliesFixedLine_, List<Protocol.Line> enemiesScoreLine_, List<Protocol.Line> enemiesFixedLine_)
        {
            _lineData = new ReplayLineData(alliesScoreLine_, alliesFixedLine_, enemiesScoreLine_, enemiesFixedLine_);
        }

        /// <summary>
        /// Replaces the whole dictionary with the caller's instance rather than merging, so entries
        /// in the previous one are dropped; the two setters below behave the same, and a null
        /// argument makes the property return null.
        /// </summary>
        public void SetCampData(Dictionary<int, List<ReplayCampData>> campDataList_)
        {
            _campDataList = campDataList_;
        }

        public void SetUnitSpawnDataList(Dictionary<int, List<ReplayUnitSpawnData>> unitSpawnDataList_)
        {
            _unitSpawnDataList = unitSpawnDataList_;
        }

        public void SetEmoticonDataList(Dictionary<int, List<ReplayEmoticonData>> emoticonDataList_)
        {
            _emoticonDataList = emoticonDataList_;
        }
    }
}
