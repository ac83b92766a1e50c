/*
 * Turns one row of a table, already split into string cells, into a record of fixed game settings.
 * The constructor reads the cells by fixed position. Cells 0 to 58 become single values: most go
 * through Convert.ToInt32, five through Convert.ToSingle, six are cast to LadderTier, and cell 45
 * is kept as text. Cells 59 to 103 form fifteen triplets of unit number, level and quantity, and
 * each cell is appended to its own list unless it is "-1". Read-only properties then return the
 * stored values, and the three list properties hand out the live list objects.
 */
using System;
using System.Collections.Generic;

namespace QUADABEX{
    /// <summary>
    /// Has no setters and no methods beyond the constructor, so the scalar values are fixed once
    /// construction returns; only the contents of the three lists can change later, through the
    /// references the list properties return.
    /// </summary>
    public class TableInitTableData
    {
        /// <summary>
        /// Read from cell 0 with no check here for range or uniqueness against other rows.
        /// </summary>
        protected int _no;
        protected int _oneChannelLimitCount;
        protected int _channelAutoJoinLimitCount;
        protected int _channelMaxCount;
        protected int _chattingOverlapTimeLimit;
        protected int _chattingOverlapCount;
        protected int _chattingBlockTime;
        protected int _chattingStringLimitMin;
        protected int _chattingStringLimitMax;
        protected int _nickNameLimitMin;
        protected int _nickNameLimitMax;
        protected int _tutorialGiveItem;
        protected int _advertisementTutorialWinCount;
        protected int _initLadderPoint;
        protected int _initGold;
        protected int _initCandy;
        protected int _initWinCardTicket;
        protected int _plunderAddTicketLink;
        protected int _initKingdomBattleTicket;
        protected int _kingdomBattleAddTicket;
        protected int _initBmoGameCoin;
        protected int _bmoGameCoinAdd;
        protected int _middleLineWarningActivateLadderPoint;
        protected int _middleLineWarningActivateMaxCount;
        protected int _middleLineWarningActivateTime;
        /// <summary>
        /// All LadderTier fields are plain casts from int, and C# does not check enum casts, so a
        /// number outside the declared members is stored as an unnamed LadderTier value rather than
        /// rejected.
        /// </summary>
        protected LadderTier _reviewActivateCondition;
        protected int _snsConnectedAge;
        protected int _pingLimitTime;
        protected LadderTier _loseTrophyNotDecreaseTier;
        protected LadderTier _aIMatchingTierLimit;
        protected LadderTier _initTier;
        protected LadderTier _ladderTierLimit;
        protected int _maxLadderPoint;
        protected int _leagueCalculateTime;
        protected int _leagueJoinLimit;
        protected LadderTier _startLeague;
        protected LadderTier _endLeague;
        protected int _leagueMaxPoint;
        protected int _gameTipRotationTime;
        protected int _loadingImageRotationTime;
        protected int _userMaxLvLimit;
        protected int _nickNameChangeCandy;
        protected int _deckNameLimitMin;
        protected int _deckNameLimitMax;
        protected int _inGameStartVibration;
        /// <summary>
        /// The only setting kept as raw text: no trimming, parsing or null check is applied to cell
        /// 45.
        /// </summary>
        protected string _kingdomDeckName;
        protected int _deckCount;
        protected int _deckListCount;
        protected int _boosterPackSlotCount;
        protected int _advertisementLimitInfo;
        protected int _advertisementPackSlotCount;
        /// <summary>
        /// The float settings are parsed with Convert.ToSingle, which uses the current thread
        /// culture, so the accepted decimal separator depends on that culture.
        /// </summary>
        protected float _cardSummonReservationCost;
        protected int _heartBeatTime;
        protected float _boosterRightOffOpenTime;
        protected float _boosterRightOffOpenCandy;
        protected float _speechBubbleImgReExposure;
        protected float _plunderModeCardSelectTime;
        protected int _userStartEmoticon;
        protected int _inGameEmoticonLimitCount;
        /// <summary>
        /// The three unit lists are created at declaration, so they are never null; a row whose
        /// fifteen triplets are all "-1" leaves all three empty.
        /// </summary>
        protected List<int> _initUnitNoList = new List<int>();
        protected List<int> _initUnitLevelList = new List<int>();
        protected List<int> _initUnitQuantityList = new List<int>();
        
        /// <summary>
        /// Requires at least 104 cells, because the last index read is 103; a shorter array throws
        /// IndexOutOfRangeException, and cells past 103 are ignored. A FormatException or
        /// OverflowException from any Convert call propagates unchanged, so no half-filled instance
        /// is ever returned to the caller.
        /// </summary>
        public TableInitTableData(string[] splitData)
        {
            // Convert.ToInt32 returns 0 for a null string, throws FormatException for text that is
            // not an integer, and accepts leading and trailing whitespace, so a cell of " 7 "
            // parses as 7.
            _no = Convert.ToInt32(splitData[0]);
            _oneChannelLimitCount = Convert.ToInt32(splitData[1]);
            _channelAutoJoinLimitCount = Convert.ToInt32(splitData[2]);
            _channelMaxCount = Convert.ToInt32(splitData[3]);
            _chattingOverlapTimeLimit = Convert.ToInt32(splitData[4]);
            _chattingOverlapCount = Convert.ToInt32(splitData[5]);
            _chattingBlockTime = Convert.ToInt32(splitData[6]);
            _chattingStringLimitMin = Convert.ToInt32(splitData[7]);
            _chattingStringLimitMax = Convert.ToInt32(splitData[8]);
            _nickNameLimitMin = Convert.ToInt32(splitData[9]);
            _nickNameLimitMax = Convert.ToInt32(splitData[10]);
            _tutorialGiveItem = Convert.ToInt32(splitData[11]);
            _advertisementTutorialWinCount = Convert.ToInt32(splitData[12]);
            _initLadderPoint = Convert.ToInt32(splitData[13]);
            _initGold = Convert.ToInt32(splitData[14]);
            _initCandy = Convert.ToInt32(splitData[15]);
            _initWinCardTicket = Convert.ToInt32(splitData[16]);
            _plunderAddTicketLink = Convert.ToInt32(splitData[17]);
            _initKingdomBattleTicket = Convert.ToInt32(splitData[18]);
            _kingdomBattleAddTicket = Convert.ToInt32(splitData[19]);
            _initBmoGameCoin = Convert.ToInt32(splitData[20]);
            _bmoGameCoinAdd = Convert.ToInt32(splitData[21]);
            _middleLineWarningActivateLadderPoint = Convert.ToInt32(splitData[22]);
            _middleLineWarningActivateMaxCount = Convert.ToInt32(splitData[23]);
            _middleLineWarningActivateTime = Convert.ToInt32(splitData[24]);
            // Cell 25 is read as an integer first and only then cast, so a cell such as "3"
            // becomes LadderTier value 3, whatever member that is.
            _reviewActivateCondition = (LadderTier)Convert.ToInt32(splitData[25]);
            _snsConnectedAge = Convert.ToInt32(splitData[26]);
            _pingLimitTime = Convert.ToInt32(splitData[27]);
            _loseTrophyNotDecreaseTier = (LadderTier)Convert.ToInt32(splitData[28]);
            _aIMatchingTierLimit = (LadderTier)Convert.ToInt32(splitData[29]);
            _initTier = (LadderTier)Convert.ToInt32(splitData[30]);
            _ladderTierLimit = (LadderTier)Convert.ToInt32(splitData[31]);
            _maxLadderPoint = Convert.ToInt32(splitData[32]);
            _leagueCalculateTime = Convert.ToInt32(splitData[33]);
            _leagueJoinLimit = Convert.ToInt32(splitData[34]);
            _startLeague = (LadderTier)Convert.ToInt32(splitData[35]);
            _endLeague = (LadderTier)Convert.ToInt32(splitData[36]);
            _leagueMaxPoint = Convert.ToInt32(splitData[37]);
            _gameTipRotationTime = Convert.ToInt32(splitData[38]);
            _loadingImageRotationTime = Convert.ToInt32(splitData[39]);
            _userMaxLvLimit = Convert.ToInt32(splitData[40]);
            _nickNameChangeCandy = Convert.ToInt32(splitData[41]);
            _deckNameLimitMin = Convert.ToInt32(splitData[42]);
            _deckNameLimitMax = Convert.ToInt32(splitData[43]);
            _inGameStartVibration = Convert.ToInt32(splitData[44]);
            // Assigned without conversion, so whatever string sits in cell 45 is exactly what
            // kingdomDeckName later returns.
            _kingdomDeckName = splitData[45];
            _deckCount = Convert.ToInt32(splitData[46]);
            _deckListCount = Convert.ToInt32(splitData[47]);
            _boosterPackSlotCount = Convert.ToInt32(splitData[48]);
            _advertisementLimitInfo = Convert.ToInt32(splitData[49]);
            _advertisementPackSlotCount = Convert.ToInt32(splitData[50]);
            // Cell 51 is the first of five cells parsed as float; the others are 53 to 56, while
            // cell 52 between them is still read as an integer.
            _cardSummonReservationCost = Convert.ToSingle(splitData[51]);
            _heartBeatTime = Convert.ToInt32(splitData[52]);
            _boosterRightOffOpenTime = Convert.ToSingle(splitData[53]);
            _boosterRightOffOpenCandy = Convert.ToSingle(splitData[54]);
            _speechBubbleImgReExposure = Convert.ToSingle(splitData[55]);
            _plunderModeCardSelectTime = Convert.ToSingle(splitData[56]);
            _userStartEmoticon = Convert.ToInt32(splitData[57]);
            _inGameEmoticonLimitCount = Convert.ToInt32(splitData[58]);

            // Triplet k (k from 0 to 14) occupies cells 59+3k, 60+3k and 61+3k. The "-1" test is
            // an exact string comparison made before parsing, so " -1" or "-1.0" do not match. The
            // first of these would pass on to Convert.ToInt32 and be added as -1.
            if(splitData[59] != "-1")
            {
                _initUnitNoList.Add(Convert.ToInt32(splitData[59]));
            }
            if(splitData[60] != "-1")
            {
                _initUnitLevelList.Add(Convert.ToInt32(splitData[60]));
            }
            if(splitData[61] != "-1")
            {
                _initUnitQuantityList.Add(Convert.ToInt32(splitData[61]));
            }

            // Each list is filtered on its own, so the lists stay index-aligned only when every
            // triplet is either all "-1" or all set; every list keeps the order in which its cells
            // appear in the row.
            if(splitData[62] != "-1")
            {
                _initUnitNoList.Add(Convert.ToInt32(splitData[62]));
            }
            if(splitData[63] != "-1")
            {
                _initUnitLevelList.Add(Convert.ToInt32(splitData[63]));
            }
            if(splitData[64] != "-1")
            {
                _initUnitQuantityList.Add(Convert.ToInt32(splitData[64]));
            }

            if(splitData[65] != "-1")
            {
                _initUnitNoList.Add(Convert.ToInt32(splitData[65]));
            }
            if(splitData[66] != "-1")
            {
                _initUnitLevelList.Add(Convert.ToInt32(splitData[66]));
            }
            if(splitData[67] != "-1")
            {
                _initUnitQuantityList.Add(Convert.ToInt32(splitData[67]));
            }

            // Example of a partial triplet: cells 68, 69 and 70 holding "5", "-1" and "2" add 5 to
            // the unit number list and 2 to the quantity list but nothing to the level list, so
            // from then on the level at a given index belongs to a later unit.
            if(splitData[68] != "-1")
            {
                _initUnitNoList.Add(Convert.ToInt32(splitData[68]));
            }
            if(splitData[69] != "-1")
            {
                _initUnitLevelList.Add(Convert.ToInt32(splitData[69]));
            }
            if(splitData[70] != "-1")
            {
                _initUnitQuantityList.Add(Convert.ToInt32(splitData[70]));
            }

            if(splitData[71] != "-1")
            {
                _initUnitNoList.Add(Convert.ToInt32(splitData[71]));
            }
            if(splitData[72] != "-1")
            {
                _initUnitLevelList.Add(Convert.ToInt32(splitData[72]));
            }
            if(splitData[73] != "-1")
            {
                _initUnitQuantityList.Add(Convert.ToInt32(splitData[73]));
            }

            if(splitData[74] != "-1")
            {
                _initUnitNoList.Add(Convert.ToInt32(splitData[74]));
            }
            if(splitData[75] != "-1")
            {
                _initUnitLevelList.Add(Convert.ToInt32(splitData[75]));
            }
            if(splitData[76] != "-1")
            {
                _initUnitQuantityList.Add(Convert.ToInt32(splitData[76]));
            }

            if(splitData[77] != "-1")
            {
                _initUnitNoList.Add(Convert.ToInt32(splitData[77]));
            }
            if(splitData[78] != "-1")
            {
                _initUnitLevelList.Add(Convert.ToInt32(splitData[78]));
            }
            if(splitData[79] != "-1")
            {
                _initUnitQuantityList.Add(Convert.ToInt32(splitData[79]));
            }

            if(splitData[80] != "-1")
            {
                _initUnitNoList.Add(Convert.ToInt32(splitData[80]));
            }
            if(splitData[81] != "-1")
            {
                _initUnitLevelList.Add(Convert.ToInt32(splitData[81]));
            }
            if(splitData[82] != "-1")
            {
                _initUnitQuantityList.Add(Convert.ToInt32(splitData[82]));
            }

            if(splitData[83] != "-1")
            {
                _initUnitNoList.Add(Convert.ToInt32(splitData[83]));
            }
            if(splitData[84] != "-1")
            {
                _initUnitLevelList.Add(Convert.ToInt32(splitData[84]));
            }
            if(splitData[85] != "-1")
            {
                _initUnitQuantityList.Add(Convert.ToInt32(splitData[85]));
            }

            if(splitData[86] != "-1")
            {
                _initUnitNoList.Add(Convert.ToInt32(splitData[86]));
            }
            if(splitData[87] != "-1")
            {
                _initUnitLevelList.Add(Convert.ToInt32(splitData[87]));
            }
            if(splitData[88] != "-1")
            {
                _initUnitQuantityList.Add(Convert.ToInt32(splitData[88]));
            }

            if(splitData[89] != "-1")
            {
                _initUnitNoList.Add(Convert.ToInt32(splitData[89]));
            }
            if(splitData[90] != "-1")
            {
                _initUnitLevelList.Add(Convert.ToInt32(splitData[90]));
            }
            if(splitData[91] != "-1")
            {
                _initUnitQuantityList.Add(Convert.ToInt32(splitData[91]));
            }

            if(splitData[92] != "-1")
            {
                _initUnitNoList.Add(Convert.ToInt32(splitData[92]));
            }
            if(splitData[93] != "-1")
            {
                _initUnitLevelList.Add(Convert.ToInt32(splitData[93]));
            }
            if(splitData[94] != "-1")
            {
                _initUnitQuantityList.Add(Convert.ToInt32(splitData[94]));
            }

            if(splitData[95] != "-1")
            {
                _initUnitNoList.Add(Convert.ToInt32(splitData[95]));
            }
            if(splitData[96] != "-1")
            {
                _initUnitLevelList.Add(Convert.ToInt32(splitData[96]));
            }
            if(splitData[97] != "-1")
            {
                _initUnitQuantityList.Add(Convert.ToInt32(splitData[97]));
            }

            if(splitData[98] != "-1")
            {
                _initUnitNoList.Add(Convert.ToInt32(splitData[98]));
            }
            if(splitData[99] != "-1")
            {
                _initUnitLevelList.Add(Convert.ToInt32(splitData[99]));
            }
            if(splitData[100] != "-1")
            {
                _initUnitQuantityList.Add(Convert.ToInt32(splitData[100]));
            }

            // Last triplet, cells 101 to 103; this is why the row must have at least 104 cells
            // even when every unit slot is "-1".
            if(splitData[101] != "-1")
            {
                _initUnitNoList.Add(Convert.ToInt32(splitData[101]));
            }
            if(splitData[102] != "-1")
            {
                _initUnitLevelList.Add(Convert.ToInt32(splitData[102]));
            }
            if(splitData[103] != "-1")
            {
                _initUnitQuantityList.Add(Convert.ToInt32(splitData[103]));
            }
        }

        /// <summary>
        /// Each property returns its backing field directly, with no computation and no copy; the
        /// values stay as the constructor set them because nothing in the class writes to them
        /// again.
        /// </summary>
        public int no { get { return _no; } }
        public int oneChannelLimitCount { get { return _oneChannelLimitCount; } }
        public int channelAutoJoinLimitCount { get { return _channelAutoJoinLimitCount; } }
        public int channelMaxCount { get { return _channelMaxCount; } }
        public int chattingOverlapTimeLimit { get { return _chattingOverlapTimeLimit; } }
        public int chattingOverlapCount { get { return _chattingOverlapCount; }}
        public int chattingBlockTime { get { return _chattingBlockTime; }}
        public int chattingStringLimitMin { get { return _chattingStringLimitMin; } }
        public int chattingStringLimitMax { get { return _chattingStringLimitMax; } }
        public int nickNameLimitMin { get { return _nickNameLimitMin; } }
        public int nickNameLimitMax { get { return _nickNameLimitMax; } }
        public int tutorialGiveItem { get { return _tutorialGiveItem; } }
        public int advertisementTutorialWinCount { get { return _advertisementTutorialWinCount; } }
        public int initLadderPoint { get { return _initLadderPoint; } }
        public int initGold { get { return _initGold; } }
        public int initCandy { get { return _initCandy; } }
        public int initWinCardTicket { get { return _initWinCardTicket; } }
        public int plunderAddTicketLink { get { return _plunderAddTicketLink; } }
        public int initKingdomBattleTicket { get { return _initKingdomBattleTicket; } }
        public int kingdomBattleAddTicket { get { return _kingdomBattleAddTicket; } }
        public int initBmoGameCoin { get { return _initBmoGameCoin; } }
        public int bmoGameCoinAdd { get { return _bmoGameCoinAdd; } } 
        public int middleLineWarningActivateLadderPoint{ get { return _middleLineWarningActivateLadderPoint; } } 
        public int middleLineWarningActivateMaxCount { get { return _middleLineWarningActivateMaxCount; } } 
        public int middleLineWarningActivateTime { get { return _middleLineWarningActivateTime; } } 
        /// <summary>
        /// Returns the cast enum value as stored, which may be an unnamed LadderTier if the row
        /// held a number outside the enum's members.
        /// </summary>
        public LadderTier reviewActivateCondition { get { return _reviewActivateCondition; } }
        public int snsConnectedAge { get { return _snsConnectedAge; } }
        public int pingLimitTime { get { return _pingLimitTime; } }
        public LadderTier loseTrophyNotDecreaseTier { get { return _loseTrophyNotDecreaseTier; } }
        public LadderTier aIMatchingTierLimit { get { return _aIMatchingTierLimit; } }
        public LadderTier initTier { get { return _initTier; } }
        public LadderTier ladderTierLimit { get { return _ladderTierLimit; } }
        public int maxLadderPoint { get { return _maxLadderPoint; } } 
        public int leagueCalculateTime { get { return _leagueCalculateTime; } } 
        public int leagueJoinLimit { get { return _leagueJoinLimit; } } 
        public LadderTier startLeague { get { return _startLeague; } } 
        public LadderTier endLeague { get { return _endLeague; } } 
        public int leagueMaxPoint { get { return _leagueMaxPoint; } } 
        public int gameTipRotationTime { get { return _gameTipRotationTime; } } 
        public int loadingImageRotationTime { get { return _loadingImageRotationTime; } } 
        public int userMaxLvLimit { get { return _userMaxLvLimit; } } 
        public int nickNameChangeCandy { get { return _nickNameChangeCandy; } } 
        public int deckNameLimitMin { get { return _deckNameLimitMin; } } 
        public int deckNameLimitMax { get { return _deckNameLimitMax; } } 
        public int inGameStartVibration { get { return _inGameStartVibration; } } 
        /// <summary>
        /// Hands back the stored cell 45 reference unchanged, null included if the row held null
        /// there.
        /// </summary>
        public string kingdomDeckName { get { return _kingdomDeckName; } } 
        public int deckCount { get { return _deckCount; } } 
        public int deckListCount { get { return _deckListCount; } } 
        public int boosterPackSlotCount { get { return _boosterPackSlotCount; } }
        public int advertisementLimitInfo { get { return _advertisementLimitInfo; } }
        public int advertisementPackSlotCount { get { return _advertisementPackSlotCount; } }
        /// <summary>
        /// Float values come from culture-dependent parsing in the constructor and carry float
        /// precision, so a cell like "0.1" is held as the nearest float, not exactly 0.1.
        /// </summary>
        public float cardSummonReservationCost { get { return _cardSummonReservationCost; } }
        public int heartBeatTime { get { return _heartBeatTime; } }
        public float boosterRightOffOpenTime { get { return _boosterRightOffOpenTime; } }
        public float boosterRightOffOpenCandy { get { return _boosterRightOffOpenCandy; } }
        public float speechBubbleImgReExposure { get { return _speechBubbleImgReExposure; } }
        public float plunderModeCardSelectTime { get { return _plunderModeCardSelectTime; } }
        public int userStartEmoticon { get { return _userStartEmoticon; } }
        public int inGameEmoticonLimitCount { get { return _inGameEmoticonLimitCount; } }
        /// <summary>
        /// These three properties return the field references themselves, so a caller that adds or
        /// removes items changes the lists seen by every other user of this instance.
        /// </summary>
        public List<int> initUnitNoList { get { return _initUnitNoList; } } 
        public List<int> initUnitLevelList { get { return _initUnitLevelList; } } 
        public List<int> initUnitQuantityList { get { return _initUnitQuantityList; } } 
    }
}
