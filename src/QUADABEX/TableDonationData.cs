/*
 * Turns one tab-split row of the donation sheet into a read-only record. Columns 0 to 4 are parsed
 * as integers, three of them cast to enums, and columns 5 to 35 are read as seven slot groups into
 * lists. Only the constructor writes the fields; TableDonation builds one record per row and keys
 * it by no. Empty slots are dropped group by group, so lists paired by index stay aligned only
 * when the same slots are left empty in each group.
 */
using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// Donation rules of one kind and tier: the daily limit, the wait between requests, per rarity
    /// the count and rewards (paired by index), and what a request may ask for. Needs columns 0 to
    /// 35; a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableDonationData
    {
        protected int _no;
        protected DonationType _donationType;
        protected LadderTier _ladderTier;
        protected int _dailyDonationCardLimit;
        protected int _nextDonationTime;
        /// <summary>
        /// Each list is created here, so a group whose slots are all "-1" leaves an empty list,
        /// never null.
        /// </summary>
        protected List<CardRarity> _donationRarityList = new List<CardRarity>();
        protected List<int> _donationMaxCountList = new List<int>();
        protected List<int> _kingdomExpList = new List<int>();
        protected List<int> _playerExpList = new List<int>();
        protected List<int> _rewardGoldList = new List<int>();
        protected List<CardRarity> _requestRarityList = new List<CardRarity>();
        protected List<int> _requestCountList = new List<int>();

        public TableDonationData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            // Casting an int to an enum never checks that it is a defined member, so an unknown
            // number is kept as is. A non-numeric cell throws FormatException.
            _donationType = (DonationType)Convert.ToInt32(splitData[1]);
            _ladderTier = (LadderTier)Convert.ToInt32(splitData[2]);
            _dailyDonationCardLimit = Convert.ToInt32(splitData[3]);
            _nextDonationTime = Convert.ToInt32(splitData[4]);
            // List columns are optional slots: "-1" marks an empty one and is skipped, so a
            // list holds only the filled slots, in column order.
            for (int i = 5; i <= 9; ++i)
            {
                // This is an exact text match: a cell such as " -1" or "-01" is not skipped but
                // parsed as -1 and added. Example: cells 5 to 9 of "3, 4, -1, -1, -1" give [3, 4].
                if (splitData[i] != "-1")
                    _donationRarityList.Add((CardRarity)Convert.ToInt32(splitData[i]));
            }
            for (int i = 10; i <= 14; ++i)
            {
                if (splitData[i] != "-1")
                    _donationMaxCountList.Add(Convert.ToInt32(splitData[i]));
            }
            for (int i = 15; i <= 19; ++i)
            {
                if (splitData[i] != "-1")
                    _kingdomExpList.Add(Convert.ToInt32(splitData[i]));
            }
            for (int i = 20; i <= 24; ++i)
            {
                if (splitData[i] != "-1")
                    _playerExpList.Add(Convert.ToInt32(splitData[i]));
            }
            for (int i = 25; i <= 29; ++i)
            {
                if (splitData[i] != "-1")
                    _rewardGoldList.Add(Convert.ToInt32(splitData[i]));
            }
            // The request groups have three slots each (columns 30 to 32 and 33 to 35), not five.
            for (int i = 30; i <= 32; ++i)
            {
                if (splitData[i] != "-1")
                    _requestRarityList.Add((CardRarity)Convert.ToInt32(splitData[i]));
            }
            for (int i = 33; i <= 35; ++i)
            {
                if (splitData[i] != "-1")
                    _requestCountList.Add(Convert.ToInt32(splitData[i]));
            }
        }

        public int no { get { return _no; } }
        public DonationType donationType { get { return _donationType; } }
        public LadderTier ladderTier { get { return _ladderTier; } }
        public int dailyDonationCardLimit { get { return _dailyDonationCardLimit; } }
        public int nextDonationTime { get { return _nextDonationTime; } }
        /// <summary>
        /// The getters hand out the lists themselves, not copies, so a caller that changes one
        /// changes the record shared through TableDonation.
        /// </summary>
        public List<CardRarity> donationRarityList { get { return _donationRarityList; } }
        public List<int> donationMaxCountList { get { return _donationMaxCountList; } }
        public List<int> kingdomExpList { get { return _kingdomExpList; } }
        public List<int> playerExpList { get { return _playerExpList; } }
        public List<int> rewardGoldList { get { return _rewardGoldList; } }
        public List<CardRarity> requestRarityList { get { return _requestRarityList; } }
        public List<int> requestCountList { get { return _requestCountList; } }
    }
}
