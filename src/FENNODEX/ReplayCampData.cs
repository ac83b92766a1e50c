/*
 * Holds one camp entry of a replay as five values fixed when it is built: a QUADABEX.LineType line
 * and four integers. The properties are get-only and have no setters, so an instance cannot be
 * changed after construction.
 */
using System;
using UnityEngine;

namespace FENNODEX
{
    [Serializable]
    public class ReplayCampData
    {
        // field
        QUADABEX.LineType _line;
        int _tableNo;
        int _level;
        int _unitStatLinkNo;
        int _summonType;

        // constructor
        public ReplayCampData(QUADABEX.LineType line_, int tableNo_, int level_, int unitStatLinkNo_, int summonType_)
        {
            // Each argument is stored as given with no range or value checks, so a negative level
            // or table number passes through unchanged.
            _line = line_;
            _tableNo = tableNo_;
            _level = level_;
            _unitStatLinkNo = unitStatLinkNo_;
            _summonType = summonType_;
        }

        // property
        public QUADABEX.LineType line { get { return _line; } }
        public int tableNo { get { return _tableNo; } }
        public int level { get { return _level; } }
        public int unitStatLinkNo { get { return _unitStatLinkNo; } }
        public int summonType { get { return _summonType; } }
    }
}
