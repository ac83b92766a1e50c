/*
 * Holds one user's membership in a kingdom: member type, daily and weekly battle counts, round and
 * total scores, join time and donation amounts. ConvertToData builds it from a server response.
 * Afterwards, only the member type and the score rank can change, through the two setters.
 */
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    public class KingdomUserData
    {
        public KingdomUserData(int memberType_, int dailyKingdomBattleCount_, int weeklyKingdomBattleCount_, int kingdomBattleRoundScore_, int kingdomBattleTotalScore_, string kingdomJoinTime_, int kingdomDonationQuantity_, int userDonationQuantity_)
        {
            // The cast keeps any int value, including one with no named KingdomMemberType member.
            _memberType = (KingdomMemberType)memberType_;
            _dailyKingdomBattleCount = dailyKingdomBattleCount_;
            _weeklyKingdomBattleCount = weeklyKingdomBattleCount_;
            _kingdomBattleRoundScore = kingdomBattleRoundScore_;
            _kingdomBattleTotalScore = kingdomBattleTotalScore_;
            _kingdomJoinTime = kingdomJoinTime_;
            _kingdomDonationQuantity = kingdomDonationQuantity_;
            _userDonationQuantity = userDonationQuantity_;
        }
        
        public KingdomMemberType memberType { get { return _memberType; } }
        public int dailyKingdomBattleCount { get { return _dailyKingdomBattleCount; } }
        public int weeklyKingdomBattleCount { get { return _weeklyKingdomBattleCount; } }
        public int kingdomBattleRoundScore { get { return _kingdomBattleRoundScore; } }
        public int kingdomBattleTotalScore { get { return _kingdomBattleTotalScore; } }
        public string kingdomJoinTime { get { return _kingdomJoinTime; } }
        public int kingdomDonationQuantity { get { return _kingdomDonationQuantity; } }
        public int userDonationQuantity { get { return _userDonationQuantity; } }
        /// <summary>
        /// The rank is not read from the response; it stays 0 until
        /// SetKingdomMemberKingdomScoreRank is called.
        /// </summary>
        public int kingdomMemberKingdomScoreRank { get { return _kingdomMemberKingdomScoreRank; } }

        public static KingdomUserData ConvertToData(HTTPResponse res)
        {
            // A null response gives null, not an empty object.
            if( res == null )
                return null;

            // Several response keys differ from the property names: type, dailyBattleCount,
            // weeklyBattleCount, roundScore, totalScore and joinTime.
            int memberType_ = res.DecodeInt("type");
            int dailyKingdomBattleCount_ = res.DecodeInt("dailyBattleCount");
            int weeklyKingdomBattleCount_ = res.DecodeInt("weeklyBattleCount");
            int kingdomBattleRoundScore_ = res.DecodeInt("roundScore");
            int kingdomBattleTotalScore_ = res.DecodeInt("totalScore");
            // The join time is kept as the response string and is not parsed.
            string kingdomJoinTime_ = res.DecodeStr("joinTime");
            int kingdomDonationQuantity_ = res.DecodeInt("kingdomDonationQuantity");
            int userDonationQuantity_ = res.DecodeInt("userDonationQuantity");

            var data = new KingdomUserData(memberType_, dailyKingdomBattleCount_, weeklyKingdomBattleCount_, kingdomBattleRoundScore_, kingdomBattleTotalScore_, kingdomJoinTime_, kingdomDonationQuantity_, userDonationQuantity_);

            return data;
        }

        public void SetKingdomMemberType(KingdomMemberType memberType_)
        {
            _memberType = memberType_;
        }

        public void SetKingdomMemberKingdomScoreRank(int rank)
        {
            _kingdomMemberKingdomScoreRank = rank;
        }

        private KingdomMemberType _memberType;
        private int _dailyKingdomBattleCount;
        private int _weeklyKingdomBattleCount;
        private int _kingdomBattleRoundScore;
        private int _kingdomBattleTotalScore;
        private string _kingdomJoinTime = string.Empty;
        private int _kingdomDonationQuantity;
        private int _userDonationQuantity;
        private int _kingdomMemberKingdomScoreRank;
    }
}
