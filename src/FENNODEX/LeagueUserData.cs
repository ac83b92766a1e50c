/*
 * Holds a player's league standing in three sets of tier, rank and season score (current, previous
 * and maximum). It also holds the current, previous and last-rewarded league numbers and a flag
 * saying whether a reward may be requested. ConvertToData builds the record from a dictionary with
 * one response value per field. UpdateData copies a newer record over an existing one, so every
 * holder of the reference sees the change. Nothing here compares or derives values; each field is
 * taken as received.
 */
namespace FENNODEX
{
    using UnityEngine;
    using System.Collections.Generic;
    using QUADABEX;

    public class LeagueUserData
    {
        /// <summary>
        /// The prev and max fields below repeat tier, rank and score for the previous and maximum
        /// standing.
        /// </summary>
        private LadderTier _leagueTier;
        public LadderTier leagueTier { get { return _leagueTier; } }

        private int _rank = 0;
        public int rank { get { return _rank; } }

        private int _seasonScore = 0;
        public int seasonScore { get { return _seasonScore; } }

        private LadderTier _prevLeagueTier;
        public LadderTier prevLeagueTier { get { return _prevLeagueTier; } }

        private int _prevRank = 0;
        public int prevRank { get { return _prevRank; } }

        private int _prevSeasonScore = 0;
        public int prevSeasonScore { get { return _prevSeasonScore; } }

        private LadderTier _maxLeagueTier;
        public LadderTier maxLeagueTier { get { return _maxLeagueTier; } }

        private int _maxRank = 0;
        public int maxRank { get { return _maxRank; } }

        private int _maxSeasonScore = 0;
        public int maxSeasonScore { get { return _maxSeasonScore; } }

        /// <summary>
        /// League numbers are 64-bit and read with DecodeInt64, while tiers, ranks and scores are
        /// 32-bit.
        /// </summary>
        private long _currentLeagueNo = 0;
        public long currentLeagueNo { get { return _currentLeagueNo; } }

        private long _prevLeagueNo = 0;
        public long prevLeagueNo { get { return _prevLeagueNo; } }

        private long _lastRewardLeagueNo = 0;
        public long lastRewardLeagueNo { get { return _lastRewardLeagueNo; } }

        /// <summary>
        /// Read from the ableToRequestReward key; only the constructor and UpdateData set it.
        /// </summary>
        private bool _isAbleToRequestReward = false;
        public bool isAbleToRequestReward { get { return _isAbleToRequestReward; } }

        /// <summary>
        /// Assigns each argument to its field with no checks. Several neighbouring parameters share
        /// a type, so callers must pass values in exactly this order.
        /// </summary>
        public LeagueUserData
        (
            LadderTier leagueTier_,
            int rank_,
            int seasonScore_,
            LadderTier prevLeagueTier_,
            int prevRank_,
            int prevSeasonScore_,
            LadderTier maxLeagueTier_,
            int maxRank_,
            int maxSeasonScore_,
            long currentLeagueNo_,
            long prevLeagueNo_,
            long lastRewardLeagueNo_,
            bool isAbleToRequestReward_
        )
        {
            _leagueTier = leagueTier_;
            _rank = rank_;
            _seasonScore = seasonScore_;
            _prevLeagueTier = prevLeagueTier_;
            _prevRank = prevRank_;
            _prevSeasonScore = prevSeasonScore_;
            _maxLeagueTier = maxLeagueTier_;
            _maxRank = maxRank_;
            _maxSeasonScore = maxSeasonScore_;
            _currentLeagueNo = currentLeagueNo_;
            _prevLeagueNo = prevLeagueNo_;
            _lastRewardLeagueNo = lastRewardLeagueNo_;
            _isAbleToRequestReward = isAbleToRequestReward_;
        }

        /// <summary>
        /// Looks up and decodes each field by key. The dictionary indexer throws
        /// KeyNotFoundException if a key is absent, so the dictionary must carry all thirteen keys.
        /// Returns null only for a null dictionary.
        /// </summary>
        public static LeagueUserData ConvertToData(Dictionary<string, HTTPResponse> responseDictionary)
        {
            if (null == responseDictionary)
            {
                return null;
            }

            // Tier integers are cast to LadderTier without validation, so unknown values are kept
            // as they are.
            LadderTier leagueTier = (LadderTier)responseDictionary["leagueTier"].DecodeInt();
            int rank = responseDictionary["rank"].DecodeInt();
            int seasonScore = responseDictionary["seasonScore"].DecodeInt();
            LadderTier prevLeagueTier = (LadderTier)responseDictionary["prevLeagueTier"].DecodeInt();
            int prevRank = responseDictionary["prevRank"].DecodeInt();
            int prevSeasonScore = responseDictionary["prevSeasonScore"].DecodeInt();
            LadderTier maxLeagueTier = (LadderTier)responseDictionary["maxLeagueTier"].DecodeInt();
            int maxRank = responseDictionary["maxRank"].DecodeInt();
            int maxSeasonScore = responseDictionary["maxSeasonScore"].DecodeInt();
            // The key read here is currLeagueNo, which differs from the field name.
            long currentLeagueNo = responseDictionary["currLeagueNo"].DecodeInt64();
            long prevLeagueNo = responseDictionary["prevLeagueNo"].DecodeInt64();
            long lastRewardLeagueNo = responseDictionary["lastRewardLeagueNo"].DecodeInt64();
            bool isAbleToRequestReward = responseDictionary["ableToRequestReward"].DecodeBool();

            LeagueUserData leagueUserData = new LeagueUserData
            (
                leagueTier,
                rank,
                seasonScore,
                prevLeagueTier,
                prevRank,
                prevSeasonScore,
                maxLeagueTier,
                maxRank,
                maxSeasonScore,
                currentLeagueNo,
                prevLeagueNo,
                lastRewardLeagueNo,
                isAbleToRequestReward
            );

            return leagueUserData;
        }

        /// <summary>
        /// Copies every field from the given record and ignores a null argument without logging.
        /// Unlike the other UpdateData methods in this namespace, it makes no identity check before
        /// copying.
        /// </summary>
        public void UpdateData(LeagueUserData leagueUserData_)
        {
            if (null == leagueUserData_)
            {
                return;
            }

            _leagueTier = leagueUserData_.leagueTier;
            _rank = leagueUserData_.rank;
            _seasonScore = leagueUserData_.seasonScore;
            _prevLeagueTier = leagueUserData_.prevLeagueTier;
            _prevRank = leagueUserData_.prevRank;
            _prevSeasonScore = leagueUserData_.prevSeasonScore;
            _maxLeagueTier = leagueUserData_.maxLeagueTier;
            _maxRank = leagueUserData_.maxRank;
            _maxSeasonScore = leagueUserData_.maxSeasonScore;
            _currentLeagueNo = leagueUserData_.currentLeagueNo;
            _prevLeagueNo = leagueUserData_.prevLeagueNo;
            _lastRewardLeagueNo = leagueUserData_.lastRewardLeagueNo;
            _isAbleToRequestReward = leagueUserData_.isAbleToRequestReward;
        }
    }
}
