/*
 * Turns one tab-split sheet row into a lobby speech-bubble record: five single columns become an
 * int or enum values, and six two-column pairs fill per-bubble lists. Each list is filled on its
 * own, so a "-1" in one pair but not in another leaves lists of different lengths, and pairing by
 * index then no longer lines up. After construction, TableContentsExplanation.ReloadStringSheet
 * passes the localized row to ChangeLocalizeData, which overwrites the bubble texts in place. The
 * properties return the stored lists themselves, so a caller that edits one changes the row held
 * by the table.
 */
using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One lobby speech bubble: when and from which tier it shows, its order, and per bubble
    /// (paired by index) the kind, start time, time shown, position and text. Needs columns 0 to
    /// 16; a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableContentsExplanationData
    {
        protected int _no;
        protected SpeechBubbleImgOnType _speechBubbleOnType;
        protected SpeechBubbleImgConditionType _speechBubbleImgCondition;
        protected LadderTier _speechBubbleTierLimit;
        protected int _speechBubbleImgFlow;
        protected List<SpeechBubbleImgType> _speechBubbleImgTypeList = new List<SpeechBubbleImgType>();
        protected List<float> _speechBubbleImgPlayTimeList = new List<float>();
        protected List<float> _speechBubbleImgExposureList = new List<float>();
        protected List<float> _speechBubbleImgXLocationList = new List<float>();
        protected List<float> _speechBubbleImgYLocationList = new List<float>();
        protected List<string> _speechBubbleImgStringList = new List<string>();

        public TableContentsExplanationData(string[] splitData)
        {
            // Convert.ToInt32 throws FormatException on a cell that is not a whole number, such as
            // an empty column, and that stops the whole table load.
            _no = Convert.ToInt32(splitData[0]);
            // A cast to an enum does not check that the number names a defined member; an unknown
            // number is kept as it is.
            _speechBubbleOnType = (SpeechBubbleImgOnType)Convert.ToInt32(splitData[1]);
            _speechBubbleImgCondition = (SpeechBubbleImgConditionType)Convert.ToInt32(splitData[2]);
            _speechBubbleTierLimit = (LadderTier)Convert.ToInt32(splitData[3]);
            _speechBubbleImgFlow = Convert.ToInt32(splitData[4]);
            // List columns are optional slots: "-1" marks an empty one and is skipped, so a
            // list holds only the filled slots, in column order.
            for (int i = 5; i <= 6; ++i)
            {
                // The skip test is an exact string match, so a cell such as " -1" is not skipped
                // and goes to the parser instead.
                if (splitData[i] != "-1")
                    _speechBubbleImgTypeList.Add((SpeechBubbleImgType)Convert.ToInt32(splitData[i]));
            }
            for (int i = 7; i <= 8; ++i)
            {
                // Convert.ToSingle reads the cell with the current culture, so whether "1.5"
                // parses as one and a half depends on that culture's decimal separator.
                if (splitData[i] != "-1")
                    _speechBubbleImgPlayTimeList.Add(Convert.ToSingle(splitData[i]));
            }
            for (int i = 9; i <= 10; ++i)
            {
                if (splitData[i] != "-1")
                    _speechBubbleImgExposureList.Add(Convert.ToSingle(splitData[i]));
            }
            for (int i = 11; i <= 12; ++i)
            {
                if (splitData[i] != "-1")
                    _speechBubbleImgXLocationList.Add(Convert.ToSingle(splitData[i]));
            }
            for (int i = 13; i <= 14; ++i)
            {
                if (splitData[i] != "-1")
                    _speechBubbleImgYLocationList.Add(Convert.ToSingle(splitData[i]));
            }
            for (int i = 15; i <= 16; ++i)
            {
                // Base texts are stored as written; only the localized texts have "\n" escapes
                // turned into line breaks, in ReloadStringSheet.
                if (splitData[i] != "-1")
                    _speechBubbleImgStringList.Add(splitData[i]);
            }
        }

        public int no { get { return _no; } }
        public SpeechBubbleImgOnType speechBubbleOnType { get { return _speechBubbleOnType; } }
        public SpeechBubbleImgConditionType speechBubbleImgCondition { get { return _speechBubbleImgCondition; } }
        public LadderTier speechBubbleTierLimit { get { return _speechBubbleTierLimit; } }
        public int speechBubbleImgFlow { get { return _speechBubbleImgFlow; } }
        public List<SpeechBubbleImgType> speechBubbleImgTypeList { get { return _speechBubbleImgTypeList; } }
        public List<float> speechBubbleImgPlayTimeList { get { return _speechBubbleImgPlayTimeList; } }
        public List<float> speechBubbleImgExposureList { get { return _speechBubbleImgExposureList; } }
        public List<float> speechBubbleImgXLocationList { get { return _speechBubbleImgXLocationList; } }
        public List<float> speechBubbleImgYLocationList { get { return _speechBubbleImgYLocationList; } }
        public List<string> speechBubbleImgStringList { get { return _speechBubbleImgStringList; } }

        /// <summary>
        /// Takes the text from the localized row, whose columns after the number are, in order:
        /// speechBubbleImgStringList.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            // Because the loop stops at the shorter count, a localized row with fewer columns
            // leaves the later base texts in place, and extra columns are ignored. With two bubble
            // texts and one localized column, only index 0 is replaced.
            for (int i = 0; i < _speechBubbleImgStringList.Count && i < localizeString.Count; ++i)
                _speechBubbleImgStringList[i] = localizeString[i];
        }
    }
}
