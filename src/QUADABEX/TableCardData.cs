/*
 * Parses one tab-split row of the card sheet, columns 0 to 37, into fields read through read-only
 * properties; TableCard builds one per row and keys it by no. Three five-column blocks become
 * lists that hold only the filled slots, so a list's indexes shift when an earlier slot is -1. The
 * five text fields come from the base row first and may later be replaced by ChangeLocalizeData
 * when TableCard loads a language sheet. The other fields do not change after construction.
 */
using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One card: what it costs and which units it summons, with the stat-control link of each unit
    /// and the mana it gives back. Needs columns 0 to 37; a shorter row throws
    /// IndexOutOfRangeException.
    /// </summary>
    public class TableCardData
    {
        protected int _no;
        protected string _name;
        protected CardRarity _rarity;
        protected CardPublicType _cardPublicType;
        protected IPType _iPType;
        protected UnitSummonType _unitSummonType;
        protected UnitLocationType _unitLocationType;
        protected int _summonCost;
        protected float _summonCoolTime;
        /// <summary>
        /// Each list fills from its own column block, so the counts can differ: unit slots 9 and 11
        /// filled gives two entries, while a stat block with only slot 14 filled gives one, so the
        /// lists need not line up by index.
        /// </summary>
        protected List<int> _unitLinkList = new List<int>();
        protected List<int> _unitLinkStatList = new List<int>();
        protected List<float> _returnManaList = new List<float>();
        protected int _unitInfo;
        protected int _table115Link;
        protected string _thumbnailResourceRoute;
        protected string _thumbnailResourceName;
        protected string _skillIconRoute;
        protected string _skillIconlResourceName;
        protected string _skillName;
        protected string _skillDescription;
        protected string _simpleDescription;
        protected string _unitFeature;
        protected string _startUnitSound;
        protected float _startUnitDelayTime;
        protected string _startEffectSound;
        protected float _startEffectDelayTime;

        public TableCardData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _name = splitData[1];
            _rarity = (CardRarity)Convert.ToInt32(splitData[2]);
            _cardPublicType = (CardPublicType)Convert.ToInt32(splitData[3]);
            _iPType = (IPType)Convert.ToInt32(splitData[4]);
            _unitSummonType = (UnitSummonType)Convert.ToInt32(splitData[5]);
            _unitLocationType = (UnitLocationType)Convert.ToInt32(splitData[6]);
            _summonCost = Convert.ToInt32(splitData[7]);
            // Convert.ToSingle parses with the current culture, so a decimal separator that
            // culture does not use can throw or be misread; in a culture with a comma decimal,
            // "1.5" can come out as 15.
            _summonCoolTime = Convert.ToSingle(splitData[8]);
            // List columns are optional slots: "-1" marks an empty one and is skipped, so a
            // list holds only the filled slots, in column order.
            for (int i = 9; i <= 13; ++i)
            {
                // The test compares raw text, so a cell such as " -1" or "-1.0" is parsed rather
                // than skipped, and "-1.0" throws in ToInt32.
                if (splitData[i] != "-1")
                    _unitLinkList.Add(Convert.ToInt32(splitData[i]));
            }
            for (int i = 14; i <= 18; ++i)
            {
                if (splitData[i] != "-1")
                    _unitLinkStatList.Add(Convert.ToInt32(splitData[i]));
            }
            for (int i = 19; i <= 23; ++i)
            {
                if (splitData[i] != "-1")
                    _returnManaList.Add(Convert.ToSingle(splitData[i]));
            }
            _unitInfo = Convert.ToInt32(splitData[24]);
            // TableCard.GetTable115Link returns this value after logging when the card number is
            // unknown.
            _table115Link = Convert.ToInt32(splitData[25]);
            _thumbnailResourceRoute = splitData[26];
            _thumbnailResourceName = splitData[27];
            _skillIconRoute = splitData[28];
            _skillIconlResourceName = splitData[29];
            _skillName = splitData[30];
            _skillDescription = splitData[31];
            _simpleDescription = splitData[32];
            _unitFeature = splitData[33];
            _startUnitSound = splitData[34];
            _startUnitDelayTime = Convert.ToSingle(splitData[35]);
            _startEffectSound = splitData[36];
            _startEffectDelayTime = Convert.ToSingle(splitData[37]);
        }

        public int no { get { return _no; } }
        public string name { get { return _name; } }
        public CardRarity rarity { get { return _rarity; } }
        public CardPublicType cardPublicType { get { return _cardPublicType; } }
        public IPType iPType { get { return _iPType; } }
        public UnitSummonType unitSummonType { get { return _unitSummonType; } }
        public UnitLocationType unitLocationType { get { return _unitLocationType; } }
        public int summonCost { get { return _summonCost; } }
        public float summonCoolTime { get { return _summonCoolTime; } }
        public List<int> unitLinkList { get { return _unitLinkList; } }
        public List<int> unitLinkStatList { get { return _unitLinkStatList; } }
        public List<float> returnManaList { get { return _returnManaList; } }
        public int unitInfo { get { return _unitInfo; } }
        public int table115Link { get { return _table115Link; } }
        public string thumbnailResourceRoute { get { return _thumbnailResourceRoute; } }
        public string thumbnailResourceName { get { return _thumbnailResourceName; } }
        public string skillIconRoute { get { return _skillIconRoute; } }
        public string skillIconlResourceName { get { return _skillIconlResourceName; } }
        public string skillName { get { return _skillName; } }
        public string skillDescription { get { return _skillDescription; } }
        public string simpleDescription { get { return _simpleDescription; } }
        public string unitFeature { get { return _unitFeature; } }
        public string startUnitSound { get { return _startUnitSound; } }
        public float startUnitDelayTime { get { return _startUnitDelayTime; } }
        public string startEffectSound { get { return _startEffectSound; } }
        public float startEffectDelayTime { get { return _startEffectDelayTime; } }

        /// <summary>
        /// Takes the text from the localized row, whose columns after the number are, in order:
        /// name, skillName, skillDescription, simpleDescription, unitFeature.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            // Indexes 0 to 4 must exist; a localized row with fewer than five text columns throws
            // ArgumentOutOfRangeException after the earlier fields were already overwritten, which
            // leaves the card partly localized.
            _name = localizeString[0];
            _skillName = localizeString[1];
            _skillDescription = localizeString[2];
            _simpleDescription = localizeString[3];
            _unitFeature = localizeString[4];
        }
    }
}
