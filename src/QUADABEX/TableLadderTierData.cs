/*
 * Turns one tab-split row of strings into a read-only tier record: columns 0 to 21 are single
 * values and columns 22 to 60 fill ten lists in fixed groups. The constructor does all parsing
 * once. The getters then hand out the stored values and list objects. ChangeLocalizeData can later
 * swap in translated text for the two string fields that carry display text, so the record is
 * built first and localized after.
 */
using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One tier of 301_LadderTier: its points and rank rules, its lobby look, its castle and
    /// guardian cards, its shop slots, the units it shows and the training AIs it offers. Needs
    /// columns 0 to 60; a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableLadderTierData
    {
        protected int _no;
        protected LadderTier _ladderTier;
        protected string _tierNameString;
        protected int _leagueEndCalibrationTrophy;
        protected int _leagueTierReward;
        protected RankCalculationType _riseRankCalculationType;
        protected int _needLadderPoint;
        protected RankCalculationType _fallRankCalculationType;
        protected int _demotionLadderPoint;
        protected string _lobbyGuideCharacter;
        protected string _guideCharacterSound;
        protected string _scenarioPrefab;
        protected string _lobbyResourcePrefab;
        protected string _lobbyResourceName;
        protected string _lobbyResourceIPIcon;
        protected string _dioramaMapResourceRoute;
        protected string _dioramaMapResourceName;
        protected int _rewardShopItemNo;
        protected int _needTilePointForReward;
        protected int _winnerTileBonusRate;
        protected int _castleUnitNo;
        protected int _guardianUnitNo;
        protected List<int> _shopCardFixedDataList = new List<int>();
        protected List<int> _shopBoosterFixedDataList = new List<int>();
        protected List<int> _fixedDataIncreaseList = new List<int>();
        protected List<int> _shopCandyFixedDataList = new List<int>();
        protected List<int> _shopGoldFixedDataList = new List<int>();
        protected List<int> _shopBuffFixedDataList = new List<int>();
        protected List<int> _appearUnitList = new List<int>();
        protected List<int> _dioramaCardListList = new List<int>();
        protected List<int> _trainingAILinkList = new List<int>();
        protected List<int> _soundTableLinkList = new List<int>();

        /// <summary>
        /// Convert.ToInt32 and Convert.ToSingle throw FormatException on text that is not a number,
        /// so one bad cell stops the whole row. Enum casts are not range-checked: a column 1 value
        /// of "99" is kept as (LadderTier)99 even if no such member exists.
        /// </summary>
        public TableLadderTierData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _ladderTier = (LadderTier)Convert.ToInt32(splitData[1]);
            _tierNameString = splitData[2];
            _leagueEndCalibrationTrophy = Convert.ToInt32(splitData[3]);
            _leagueTierReward = Convert.ToInt32(splitData[4]);
            // Rising and falling each carry their own calculation type, and each is read next to
            // its own threshold: column 6 for rising and column 8 for falling. Keep each pair
            // adjacent if columns move.
            _riseRankCalculationType = (RankCalculationType)Convert.ToInt32(splitData[5]);
            _needLadderPoint = Convert.ToInt32(splitData[6]);
            _fallRankCalculationType = (RankCalculationType)Convert.ToInt32(splitData[7]);
            _demotionLadderPoint = Convert.ToInt32(splitData[8]);
            _lobbyGuideCharacter = splitData[9];
            _guideCharacterSound = splitData[10];
            _scenarioPrefab = splitData[11];
            _lobbyResourcePrefab = splitData[12];
            _lobbyResourceName = splitData[13];
            _lobbyResourceIPIcon = splitData[14];
            _dioramaMapResourceRoute = splitData[15];
            _dioramaMapResourceName = splitData[16];
            _rewardShopItemNo = Convert.ToInt32(splitData[17]);
            _needTilePointForReward = Convert.ToInt32(splitData[18]);
            _winnerTileBonusRate = Convert.ToInt32(splitData[19]);
            _castleUnitNo = Convert.ToInt32(splitData[20]);
            // The single values end at column 21 and the slot groups begin at 22, so inserting a
            // column here shifts every list group below.
            _guardianUnitNo = Convert.ToInt32(splitData[21]);
            // List columns are optional slots: "-1" marks an empty one and is skipped, so a
            // list holds only the filled slots, in column order.
            for (int i = 22; i <= 24; ++i)
            {
                // The skip test is an exact string compare, while Convert.ToInt32 trims
                // whitespace. A cell of " -1" is therefore added as the number -1. Because skipped
                // slots close up, cells "5", "-1", "7" in columns 22 to 24 give [5, 7]: index 1
                // then comes from column 24, not 23.
                if (splitData[i] != "-1")
                    _shopCardFixedDataList.Add(Convert.ToInt32(splitData[i]));
            }
            for (int i = 25; i <= 27; ++i)
            {
                if (splitData[i] != "-1")
                    _shopBoosterFixedDataList.Add(Convert.ToInt32(splitData[i]));
            }
            for (int i = 28; i <= 30; ++i)
            {
                if (splitData[i] != "-1")
                    _fixedDataIncreaseList.Add(Convert.ToInt32(splitData[i]));
            }
            for (int i = 31; i <= 33; ++i)
            {
                if (splitData[i] != "-1")
                    _shopCandyFixedDataList.Add(Convert.ToInt32(splitData[i]));
            }
            for (int i = 34; i <= 36; ++i)
            {
                if (splitData[i] != "-1")
                    _shopGoldFixedDataList.Add(Convert.ToInt32(splitData[i]));
            }
            for (int i = 37; i <= 39; ++i)
            {
                if (splitData[i] != "-1")
                    _shopBuffFixedDataList.Add(Convert.ToInt32(splitData[i]));
            }
            // This is the widest group, with ten columns (40 to 49), so the list holds up to ten
            // units. Anything pairing it by index with another list must allow for different
            // lengths.
            for (int i = 40; i <= 49; ++i)
            {
                if (splitData[i] != "-1")
                    _appearUnitList.Add(Convert.ToInt32(splitData[i]));
            }
            // Five columns (50 to 54), unlike the three-column shop groups above.
            for (int i = 50; i <= 54; ++i)
            {
                if (splitData[i] != "-1")
                    _dioramaCardListList.Add(Convert.ToInt32(splitData[i]));
            }
            for (int i = 55; i <= 57; ++i)
            {
                if (splitData[i] != "-1")
                    _trainingAILinkList.Add(Convert.ToInt32(splitData[i]));
            }
            // Column 60 is the highest index read anywhere in the constructor, which is why a row
            // needs 61 columns.
            for (int i = 58; i <= 60; ++i)
            {
                if (splitData[i] != "-1")
                    _soundTableLinkList.Add(Convert.ToInt32(splitData[i]));
            }
        }

        public int no { get { return _no; } }
        public LadderTier ladderTier { get { return _ladderTier; } }
        public string tierNameString { get { return _tierNameString; } }
        public int leagueEndCalibrationTrophy { get { return _leagueEndCalibrationTrophy; } }
        public int leagueTierReward { get { return _leagueTierReward; } }
        public RankCalculationType riseRankCalculationType { get { return _riseRankCalculationType; } }
        public int needLadderPoint { get { return _needLadderPoint; } }
        public RankCalculationType fallRankCalculationType { get { return _fallRankCalculationType; } }
        public int demotionLadderPoint { get { return _demotionLadderPoint; } }
        public string lobbyGuideCharacter { get { return _lobbyGuideCharacter; } }
        public string guideCharacterSound { get { return _guideCharacterSound; } }
        public string scenarioPrefab { get { return _scenarioPrefab; } }
        public string lobbyResourcePrefab { get { return _lobbyResourcePrefab; } }
        public string lobbyResourceName { get { return _lobbyResourceName; } }
        public string lobbyResourceIPIcon { get { return _lobbyResourceIPIcon; } }
        public string dioramaMapResourceRoute { get { return _dioramaMapResourceRoute; } }
        public string dioramaMapResourceName { get { return _dioramaMapResourceName; } }
        public int rewardShopItemNo { get { return _rewardShopItemNo; } }
        public int needTilePointForReward { get { return _needTilePointForReward; } }
        public int winnerTileBonusRate { get { return _winnerTileBonusRate; } }
        public int castleUnitNo { get { return _castleUnitNo; } }
        public int guardianUnitNo { get { return _guardianUnitNo; } }
        /// <summary>
        /// Each list getter returns the stored list itself. A caller that adds, removes or sorts
        /// its entries changes this tier for every other reader of the same record.
        /// </summary>
        public List<int> shopCardFixedDataList { get { return _shopCardFixedDataList; } }
        public List<int> shopBoosterFixedDataList { get { return _shopBoosterFixedDataList; } }
        public List<int> fixedDataIncreaseList { get { return _fixedDataIncreaseList; } }
        public List<int> shopCandyFixedDataList { get { return _shopCandyFixedDataList; } }
        public List<int> shopGoldFixedDataList { get { return _shopGoldFixedDataList; } }
        public List<int> shopBuffFixedDataList { get { return _shopBuffFixedDataList; } }
        public List<int> appearUnitList { get { return _appearUnitList; } }
        public List<int> dioramaCardListList { get { return _dioramaCardListList; } }
        public List<int> trainingAILinkList { get { return _trainingAILinkList; } }
        public List<int> soundTableLinkList { get { return _soundTableLinkList; } }

        /// <summary>
        /// Takes the text from the localized row, whose columns after the number are, in order:
        /// tierNameString, lobbyResourceName.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            // The localized row must supply at least two entries. A list with only one entry
            // throws ArgumentOutOfRangeException here, after the tier name has already been
            // replaced. Each call overwrites the previous text, and the original column values are
            // not kept anywhere to restore.
            _tierNameString = localizeString[0];
            // lobbyResourceName is a display string taken from column 13. Its neighbours,
            // lobbyResourcePrefab and lobbyResourceIPIcon, are left as read from the base row.
            _lobbyResourceName = localizeString[1];
        }
    }
}
