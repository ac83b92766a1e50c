/*
 * Parses one tab-split row of the AI calibration sheet into eight integers, set once in the
 * constructor and read through read-only properties; TableAICalibration builds one per row and
 * keys it by no.
 */
using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// Level offsets an AI row adds to its castle, guardians and cards of each rarity. Needs
    /// columns 0 to 7; a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableAICalibrationData
    {
        protected int _no;
        protected int _aICastleLv;
        protected int _aIGuardianLv;
        protected int _aINormalLv;
        protected int _aIRareLv;
        /// <summary>
        /// This name lacks the Lv suffix the other levels have; it holds the column 5 offset.
        /// </summary>
        protected int _aIUltimate;
        protected int _aIHeroLv;
        protected int _aILegendLv;

        public TableAICalibrationData(string[] splitData)
        {
            // Convert.ToInt32 throws FormatException on a non-numeric cell, such as an empty one,
            // which makes the whole table constructor fail.
            _no = Convert.ToInt32(splitData[0]);
            _aICastleLv = Convert.ToInt32(splitData[1]);
            _aIGuardianLv = Convert.ToInt32(splitData[2]);
            _aINormalLv = Convert.ToInt32(splitData[3]);
            _aIRareLv = Convert.ToInt32(splitData[4]);
            _aIUltimate = Convert.ToInt32(splitData[5]);
            _aIHeroLv = Convert.ToInt32(splitData[6]);
            _aILegendLv = Convert.ToInt32(splitData[7]);
        }

        public int no { get { return _no; } }
        public int aICastleLv { get { return _aICastleLv; } }
        public int aIGuardianLv { get { return _aIGuardianLv; } }
        public int aINormalLv { get { return _aINormalLv; } }
        public int aIRareLv { get { return _aIRareLv; } }
        public int aIUltimate { get { return _aIUltimate; } }
        public int aIHeroLv { get { return _aIHeroLv; } }
        public int aILegendLv { get { return _aILegendLv; } }
    }
}
