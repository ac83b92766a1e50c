/*
 * Holds one battle calendar entry. ConvertToData maps the response fields no, battleScheduleType,
 * startTime, endTime and roundIndex onto it, and returns null for a null response. UpdateData
 * later overwrites every field except the number from a newer copy of the same entry.
 */
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// One entry of the kingdom battle calendar: a season, a round or a deck-setting window, with
    /// its number, start and end (unix times in milliseconds, kept as the server's strings) and,
    /// for a round, its index within the season.
    /// </summary>
    public class KingdomScheduleData
    {
        private ulong _no = 0;
        private KingdomBattleScheduleType _battleScheduleType = KingdomBattleScheduleType.NONE;
        private string _startTime = string.Empty;
        private string _endTime = string.Empty;
        /// <summary>
        /// This is filled from every entry's roundIndex field, whatever the entry's type.
        /// </summary>
        private int _kingdomBattleRoundIndex = 0;

        public KingdomScheduleData(ulong no_, KingdomBattleScheduleType battleScheduleType_, string startTime_, string endTime_, int kingdomBattleRoundIndex_)
        {
            _no = no_;
            _battleScheduleType = battleScheduleType_;
            _startTime = startTime_;
            _endTime = endTime_;
            _kingdomBattleRoundIndex = kingdomBattleRoundIndex_;
        }

        public ulong no { get { return _no; } }
        public KingdomBattleScheduleType battleScheduleType { get { return _battleScheduleType; } }
        public string startTime { get { return _startTime; } }
        public string endTime { get { return _endTime; } }
        public int kingdomBattleRoundIndex { get { return _kingdomBattleRoundIndex; } }

        public static KingdomScheduleData ConvertToData(HTTPResponse res)
        {
            if (res == null)
            {
                return null;
            }

            return new KingdomScheduleData(res.DecodeUInt64("no"), (KingdomBattleScheduleType)res.DecodeInt("battleScheduleType"),
                                           res.DecodeStr("startTime"), res.DecodeStr("endTime"), res.DecodeInt("roundIndex"));
        }

        /// <summary>
        /// The number is the entry's identity: a copy with another number logs an error and changes
        /// nothing. Unlike the ranking data classes, the schedule type itself may change here,
        /// since it is copied along with the times and the round index.
        /// </summary>
        public void UpdateData(KingdomScheduleData kingdomScheduleData)
        {
            if (_no != kingdomScheduleData.no)
            {
                Debug.LogError("[KingdomScheduleData] UpdateData, _no is not equal.");
                return;
            }

            _battleScheduleType = kingdomScheduleData.battleScheduleType;
            _startTime = kingdomScheduleData.startTime;
            _endTime = kingdomScheduleData.endTime;
            _kingdomBattleRoundIndex = kingdomScheduleData.kingdomBattleRoundIndex;
        }
    }
}
