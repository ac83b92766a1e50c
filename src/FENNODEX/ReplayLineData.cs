/*
 * Turns four lists of protocol lines into four dictionaries: score lines and fixed lines, for
 * allies and for enemies. Each dictionary maps a line index to its list of tile indices. They are
 * built once in the constructor and read through get-only properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    [Serializable]
    public class ReplayLineData
    {
        // field
        private Dictionary<int, List<int>> _alliesScoreLine;
        private Dictionary<int, List<int>> _alliesFixedLine;
        private Dictionary<int, List<int>> _enemiesScoreLine;
        private Dictionary<int, List<int>> _enemiesFixedLine;

        // constructor
        public ReplayLineData(List<Protocol.Line> alliesScoreLine_, List<Protocol.Line> alliesFixedLine_, List<Protocol.Line> enemiesScoreLine_, List<Protocol.Line> enemiesFixedLine_ )
        {
            _alliesScoreLine = MakeLineData(alliesScoreLine_);
            _alliesFixedLine = MakeLineData(alliesFixedLine_);   
            _enemiesScoreLine = MakeLineData(enemiesScoreLine_);   
            _enemiesFixedLine = MakeLineData(enemiesFixedLine_);   
        }

        /// <summary>
        /// Builds one map by walking the list in order. Dictionary.Add throws ArgumentException if
        /// two entries share a LineIdx, so each list must hold unique line indices. A null list
        /// throws at lineList.Count.
        /// </summary>
        private Dictionary<int, List<int>> MakeLineData(List<Protocol.Line> lineList)
        {
            Dictionary<int, List<int>> _data = new Dictionary<int, List<int>>();
            // The stored value is the entry's own TileIdxs list object, so editing a tile list
            // through the dictionary also edits the protocol line.
            for (int i = 0; i < lineList.Count; ++i)
                _data.Add(lineList[i].LineIdx, lineList[i].TileIdxs);

            return _data;
        }

        // property
        public Dictionary<int, List<int>> alliesScoreLine { get { return _alliesScoreLine; } }
        public Dictionary<int, List<int>> alliesFixedLine { get { return _alliesFixedLine; } }
        public Dictionary<int, List<int>> enemiesScoreLine { get { return _enemiesScoreLine; } }
        public Dictionary<int, List<int>> enemiesFixedLine { get { return _enemiesFixedLine; } }

    }
}
